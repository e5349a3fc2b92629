/*
 * Sets up each test. Output goes to a buffer the tests read, and persistentDataPath points at a
 * new temporary folder that Dispose deletes. The static state in PlayerPrefs, Utils and the stub
 * billing is reset before the scene is built. Helpers turn choices, key presses and file reads
 * into the example's text commands or into parsed JSON. Tests run one at a time because all of
 * this state is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh title scene, as the example builds it, with its own data folder; the
/// typed commands of the example drive it.
/// </summary>
public abstract class AppTest : IDisposable
{
    private StringWriter output = new StringWriter();
    private TextWriter console = Console.Out;

    protected AppTest()
    {
        Console.SetOut(output);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "apptest_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        // PlayerPrefs and Utils are static and outlive a test, so every run starts from the same
        // values.
        PlayerPrefs.DeleteAll();
        UnityPlayerActivity.SetPaidForTest(false);
        Utils.volumeIndex = 0;
        Utils.isError = false;
        Utils.isMusic = true;
        Utils.payInCompute = PayStyle.CHOOSE;
        Utils.myCalTye = MyCalculationType.VerticalCalculationType;
        Utils.practiceDataList = new List<PracticeRecordData>();
        Utils.errorDataList = new List<ErrorData>();
        Scene.Build();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected string Output { get { return output.ToString(); } }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>Grade, type and chapter chosen on the title screen, with a question count.</summary>
    protected static void Choose(int grade, MyCalculationType type, int chapter, int count)
    {
        Run("set classIndex " + grade, "set myCalTye " + type, "click titlePanel TitleContorlValue 0");
        // Chapter 0 keeps whatever chapter the title click leaves; any other chapter is pressed in
        // the list, whose buttons are named chapter_ plus the index.
        if (chapter != 0)
        {
            Run("click titlePanel KnowledgeChooseClick", "press chapter_" + chapter);
        }
        Run("set topicNum " + count);
    }

    protected static string Text(string name)
    {
        return Scene.Get<Text>(name).text;
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>Types on the view's keypad, label by label, as its buttons do.</summary>
    protected static void Type(string view, string[] keys, string answer)
    {
        foreach (char c in answer)
        {
            // The label's position in keys picks the button: 0 is InputText and 3 is InputText_3.
            // A label not in keys gives -1 and so InputText_-1.
            int i = Array.IndexOf(keys, c.ToString());
            Run("click " + view + " " + (i == 0 ? "InputText" : "InputText_" + i));
        }
    }

    protected static bool MarkedRight()
    {
        return Scene.Get<Image>("rightOrWrongImage").sprite.name == "right";
    }

    protected static JsonElement ReadJson(string file)
    {
        // A leading byte-order mark is stripped first, because JsonDocument.Parse does not accept
        // it in a string.
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, file)).TrimStart('\uFEFF')).RootElement;
    }

    protected static string[] Records(JsonElement entry, string list)
    {
        return entry.GetProperty(list).EnumerateArray().Select(e => e.GetString()).ToArray();
    }
}
