/*
 * Drives the game scripts from a console, standing in for the engine. Main chooses the data
 * directory (the first argument, or "data" under the working directory), builds the scene, runs
 * one frame, then reads lines until input ends or "quit" arrives. Run splits each line into words,
 * hands it to Command, then advances the engine by one 0.1 s frame, so each command sees what the
 * previous one caused. Exceptions from a command or a frame are printed, and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the scripts. Builds the title scene, then reads typed
/// commands, one a line, running a frame of 0.1 s after each (see README).
/// </summary>
public static class Program
{
    const float Frame = 0.1f;

    public static void Main(string[] args)
    {
        // Set before Scene.Build, so scripts that save files while starting up already write into
        // this directory.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        Console.WriteLine("files go to " + Application.persistentDataPath);
        Scene.Build();
        // The built scene gets its first frame before any command is read.
        Step();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Runs one command and a frame after it; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return true;
        }
        if (w[0] == "quit")
        {
            return false;
        }
        try
        {
            Command(w, line);
        }
        catch (Exception e)
        {
            // Reflection calls wrap what the invoked method throws in an outer exception, so the
            // inner message is the one that names the real problem.
            Console.WriteLine("Exception: " + (e.InnerException ?? e).Message);
        }
        // The frame still runs after a failed command, so the engine keeps advancing.
        Step();
        return true;
    }

    static void Step()
    {
        try
        {
            EngineLoop.Step(Frame);
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e.Message);
        }
    }

    static void Command(string[] w, string line)
    {
        switch (w[0])
        {
            case "set":
                FieldInfo field = typeof(Utils).GetField(w[1]);
                // The value is everything after the second word, so it may contain spaces: "set
                // name a b" assigns "a b". The field must be public and static on Utils, because
                // GetField finds public members only and SetValue is given no instance.
                string value = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)[2];
                field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType));
                break;
            case "click":
                GameObject target = Find(w[1]);
                // An optional fourth word becomes the single int argument: "click X M 3" calls
                // M(3) on the first script of X that has a public method M.
                object[] args = w.Length > 3 ? new object[] { int.Parse(w[3]) } : new object[0];
                MonoBehaviour script = target.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(w[2]) != null);
                if (script == null)
                {
                    throw new ArgumentException("no script on " + w[1] + " has a method " + w[2]);
                }
                script.GetType().GetMethod(w[2]).Invoke(script, args);
                break;
            case "press":
                Find(w[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "toggle":
                Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                break;
            case "wait":
                // Runs round(t / 0.1) − 1 frames, because Run adds one more after the command. For
                // example, "wait 1" runs 9 frames here plus 1 = 10 frames, which is 1 s. "wait 0"
                // still gets the single frame from Run.
                for (int i = 1; i < Math.Round(float.Parse(w[1]) / Frame); i++)
                {
                    Step();
                }
                break;
            case "show":
                foreach (GameObject g in EngineLoop.ActiveObjects().Where(g => g.GetComponent<Text>() != null))
                {
                    // Newlines are escaped so that each Text stays on one output line.
                    Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text.Replace("\n", "\\n"));
                }
                break;
            case "mistakes":
                // Takes every recorded chapter of mistakes, switches to error mode and sets
                // topicNum to the total number of wrong questions across those chapters.
                Utils.SelectedDataList = new List<ErrorData>(Utils.errorDataList);
                Utils.isError = true;
                Utils.topicNum = Utils.SelectedDataList.Sum(e => e.errorRecordList.Count);
                Console.WriteLine(Utils.topicNum + " mistakes");
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static GameObject Find(string name)
    {
        // GameObject.Find only sees active objects, so hidden views cannot be reached by name.
        GameObject g = GameObject.Find(name);
        if (g == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return g;
    }
}
