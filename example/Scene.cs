/*
 * Builds by hand the objects the scripts expect. This is the canvas with the title panel and its
 * four toggles, a root BilingControl object, and factories registered under the "Prefabs/..."
 * paths that the scripts load. View adds a script and fills that script's public fields through
 * reflection. Panel puts a practice view and an error view under a ShowPanel_3. Build calls
 * EngineLoop.Reset before it creates anything.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor holds for this code: the title scene and the prefabs, with the fields the editor
/// would set. Used by the example and the tests.
/// </summary>
public static class Scene
{
    //keypad labels of each view, in btnArray order
    static string[] digits = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };
    /// <summary>
    /// keys_2 is the digits array itself, not a copy. In keys_3_error the empty label at index 11
    /// moves "&gt;", "&lt;" and "=" one position later than in keys_3, where they sit at 11–13.
    /// </summary>
    public static string[] keys_2 = digits;
    public static string[] keys_2_error = Concat(digits, ">", "<", "=");
    public static string[] keys_3 = Concat(digits, "—", ">", "<", "=");
    public static string[] keys_3_error = Concat(digits, "—", "", ">", "<", "=");
    public static string[] keys_5 = Concat(digits, ".", "%", ":", "x");

    public static void Build()
    {
        EngineLoop.Reset();
        GameObject canvas = new GameObject("Canvas");
        GameObject title = Child(canvas, "titlePanel");
        title.AddComponent<AudioSource>();
        TitleChoose titleChoose = title.AddComponent<TitleChoose>();
        titleChoose.chooseText = Child(title, "chooseText").AddComponent<Text>();
        titleChoose.topicNumText = Child(title, "topicNumText").AddComponent<Text>();
        titleChoose.topicNum = Child(title, "topicNum");
        titleChoose.toggleNum = new Toggle[4];
        // The four toggles, toggle_0 to toggle_3, each get a Text child. Their parent topicNum is
        // hidden just after, so GameObject.Find cannot reach them until something shows topicNum.
        for (int i = 0; i < 4; i++)
        {
            GameObject toggle = Child(titleChoose.topicNum, "toggle_" + i);
            titleChoose.toggleNum[i] = toggle.AddComponent<Toggle>();
            Child(toggle, "toggleText_" + i).AddComponent<Text>();
        }
        titleChoose.topicNum.SetActive(false);
        new GameObject("BilingControl").AddComponent<BilingControl>();

        Resources.RegisterPrefab("Prefabs/chooseBG", () => View<chooseWhichOneClick>("chooseBG", null));
        Resources.RegisterPrefab("Prefabs/buyPanel", () => View<BuyPrint>("buyPanel", null));
        Resources.RegisterPrefab("Prefabs/overPanel", () => new GameObject("overPanel"));
        // bilingChoose already exists at this point because View created a child for that
        // GameObject field. Here it gets the BilingChoose script and its "price" Text.
        Resources.RegisterPrefab("Prefabs/billingchooseBg", () =>
        {
            GameObject list = View<PowerChooseWhichOne>("billingchooseBg", null);
            GameObject offer = list.GetComponent<PowerChooseWhichOne>().bilingChoose;
            offer.AddComponent<BilingChoose>()._text = Child(offer, "price").AddComponent<Text>();
            return list;
        });
        Resources.RegisterPrefab("Prefabs/computePanel_2", () => Panel("computePanel_2",
            View<NumCompute>("numCompute", keys_2, "remainNum", "num_1", "num_3", "inputNum", "time", "tips", "titleTips"),
            View<ErrorCompute>("errorCompute", keys_2_error, "remainNum", "num_1", "num_3", "num_5", "inputNum", "time")));
        // The grade-3 practice view keeps its number texts under titleObj and tipsObj rather than
        // directly on the view.
        Resources.RegisterPrefab("Prefabs/computePanel_3", () =>
        {
            GameObject practice = View<Compute_3>("numCompute", keys_3, "remainNum", "time", "inputNum", "titleTips");
            GameObject titleObj = Child(practice, "titleObj");
            GameObject tipsObj = Child(practice, "tipsObj");
            Texts(titleObj, "num_1", "num_3", "num_5");
            Texts(tipsObj, "tips_left", "tips_right");
            return Panel("computePanel_3", practice,
                View<ErrorCompute_3>("errorCompute", keys_3_error, "remainNum", "num_1", "num_3", "num_5", "inputNum", "time"));
        });
        Resources.RegisterPrefab("Prefabs/computePanel_5", () => Panel("computePanel_5",
            View<Compute_5>("numCompute", keys_5, "remainNum", "num_1", "inputNum", "time", "tips", "titleTips"),
            View<ErrorCompute_5>("errorCompute", keys_5, "remainNum", "num_1", "inputNum", "time")));
    }

    /// <summary>An active object of the scene by name, or its script of type T.</summary>
    public static T Get<T>(string name)
    {
        // Throws NullReferenceException when no active object has that name.
        return GameObject.Find(name).GetComponent<T>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale rather than its world
        // ones.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void Texts(GameObject parent, params string[] names)
    {
        foreach (string name in names)
        {
            Child(parent, name).AddComponent<Text>();
        }
    }

    /// <summary>The practice panel: ShowPanel_3 with its two views and the draft board, all hidden.</summary>
    static GameObject Panel(string name, GameObject practice, GameObject error)
    {
        // All three views are parented under the panel and start hidden, so ShowPanel_3 decides
        // which one is visible.
        GameObject panel = new GameObject(name);
        ShowPanel_3 show = panel.AddComponent<ShowPanel_3>();
        show.numCompute = practice;
        show.errorCompute = error;
        show.draftPanel = new GameObject("draftPanel");
        foreach (GameObject view in new[] { practice, error, show.draftPanel })
        {
            view.transform.SetParent(panel.transform, false);
            view.SetActive(false);
        }
        return panel;
    }

    /// <summary>
    /// An object with script T and an AudioSource, its named Texts, and the script's public fields set
    /// as the editor would: a GameObject field is a child of that name (hidden, but computeBg), the
    /// keypad labels go to btnArray.
    /// </summary>
    static GameObject View<T>(string name, string[] keys, params string[] texts) where T : MonoBehaviour, new()
    {
        GameObject view = new GameObject(name);
        view.AddComponent<AudioSource>();
        T script = view.AddComponent<T>();
        Texts(view, texts);
        // Only public instance fields declared on T itself are filled; inherited fields stay
        // unset.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(GameObject))
            {
                GameObject child = Child(view, field.Name);
                child.AddComponent<Image>();
                // A "fraction" field gets "up" and "down" slots, each with a Button and a Text.
                if (field.Name == "fraction")
                {
                    foreach (string slot in new[] { "up", "down" })
                    {
                        GameObject s = Child(child, slot);
                        s.AddComponent<Button>();
                        s.AddComponent<Text>();
                    }
                }
                // Every child made for a GameObject field starts hidden, except one named
                // computeBg.
                child.SetActive(field.Name == "computeBg");
                field.SetValue(script, child);
            }
            else if (field.Name == "btnArray")
            {
                Text[] labels = new Text[keys.Length];
                GameObject keypad = Child(view, "keypad");
                for (int i = 0; i < keys.Length; i++)
                {
                    labels[i] = Child(keypad, "key_" + i).AddComponent<Text>();
                    labels[i].text = keys[i];
                }
                field.SetValue(script, labels);
            }
        }
        return view;
    }

    static string[] Concat(string[] first, params string[] rest)
    {
        // The result keeps first's order followed by rest's order: Concat(digits, ">") has 11
        // entries with ">" last.
        string[] all = new string[first.Length + rest.Length];
        first.CopyTo(all, 0);
        rest.CopyTo(all, first.Length);
        return all;
    }
}
