/*
 * Fills its own transform with one button per chapter of the current question type. When a button
 * is pressed, it stores that chapter in Utils, refreshes the title panel and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节选择列表 (Prefabs/chooseBG): 当前题型的每个章节一个按钮
/// </summary>
public class chooseWhichOneClick : MonoBehaviour
{
    public void NewTitle()
    {
        // Any type other than Written and Conversion lists the "volume" chapters.
        string type = "volume";
        if (Utils.myCalTye == MyCalculationType.Written)
        {
            type = "written";
        }
        else if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            type = "unitConversion";
        }
        ListChapters(transform, type, ChooseTitle);
    }

    /// <summary>
    /// 列出题型 type 的每个章节 (一个带文字和按钮的子物体, 名字 chapter_索引), 点击时交给 choose
    /// </summary>
    public static void ListChapters(Transform list, string type, System.Action<int, string, string> choose)
    {
        // The number of '|'-separated parts in the type's Text entry is the unit count.
        int unitCount = LocaleManager.getLiteral(type + "Text").Split('|').Length;
        for (int unit = 0; unit < unitCount; unit++)
        {
            string[] titles = LocaleManager.getLiteral(type + "Text_" + unit).Split('|');
            string[] exs = LocaleManager.getLiteral(type + "EX_" + unit).Split('|');
            for (int i = 0; i < titles.Length; i++)
            {
                int index = unit * 10 + i;
                string title = titles[i];
                // The EX entry must have at least as many parts as the titles, or this index
                // throws.
                string ex = exs[i];
                GameObject item = new GameObject("chapter_" + index);
                item.transform.SetParent(list, false);
                item.AddComponent<Text>().text = title;
                // index, title and ex are fresh for each iteration, so each button reports its own
                // chapter.
                item.AddComponent<Button>().onClick.AddListener(() => choose(index, title, ex));
            }
        }
    }

    //选中章节, 回到标题界面
    private void ChooseTitle(int index, string title, string ex)
    {
        Utils.topicTitle = title;
        Utils.topicTitleEx = ex;
        Utils.topicTitleIndex = index;
        // This runs before Destroy, and GameObject.Find sees only active objects, so titlePanel
        // must be active here.
        GameObject.Find("titlePanel").GetComponent<TitleChoose>().RefreshVolumeChoose();
        Destroy(gameObject);
    }
}
