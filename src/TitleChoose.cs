/*
 * Drives a Unity selection screen that keeps the chosen topic title, its numeric index and a
 * question count in static fields on Utils, and shows a shortened title and the count in two Text
 * labels. Picking a title through TitleContorlValue fills these fields from localized text, chosen
 * by Utils.myCalTye, Utils.volumeIndex and Utils.classIndex. RefreshVolumeChoose later resets the
 * count to the first value of a set picked by class and title index. TopicNumChooseClick opens a
 * count panel whose toggle labels come from the same sets, and ToggleNumChooseClick parses the
 * chosen label back into Utils.topicNum. SetComputeViewActive and PrintTheMathTitle then use this
 * state, and TitleContorlValue must run before them because only it assigns CanvasView.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TitleChoose : MonoBehaviour
{
    //记录知识点的索引,科目的类型
    private int currentTitleIndex;

    //默认当前章节显示
    public Text chooseText;

    //章节选择弹出框
    public GameObject chooseTexture;

    //默认题目数量
    public Text topicNumText;

    //选择题目数量的单选按钮
    public Toggle[] toggleNum;

    //题目数量弹出框
    public GameObject topicNum;

    //题目数量选择事件
    private int[] usuallyNum_oc = { 10, 20, 30, 40 };
    /// <summary>
    /// Each count set holds four values read by toggle position, so toggleNum must have no more
    /// than four toggles or the label loops throw IndexOutOfRangeException. The _oc sets serve
    /// VerticalCalculationType, and danYuanNum_oc and qiMoNum_oc are chosen only for the title
    /// indices listed in Refresh_Calculation and TopicNum_Calculation.
    /// </summary>
    private int[] danYuanNum_oc = { 20, 40, 60, 100 };
    private int[] qiMoNum_oc = { 40, 60, 80, 120 };

    /// <summary>
    /// Sets for Written, read in Refresh_Written and TopicNum_Written; danYuanNum_wc applies only
    /// to the listed indices of classes 4 and 5.
    /// </summary>
    private int[] usuallyNum_wc = { 10, 20, 30, 40 };
    private int[] danYuanNum_wc = { 20, 40, 60, 100 };

    /// <summary>
    /// Sets for Conversion; danYuanNum_unit applies only to the listed indices of classes 3 and 4,
    /// and every other case gets usuallyNum_unit.
    /// </summary>
    private int[] usuallyNum_unit = { 10, 20, 30, 40 };
    private int[] danYuanNum_unit = { 20, 40, 60, 100 };

    /// <summary>
    /// Sets for Billing; both are read only when classIndex is 4, so the count is not refreshed for
    /// Billing in any other class.
    /// </summary>
    private int[] usuallyNum_power = { 5, 10, 15, 20 };
    private int[] danYuanNum_power = { 10, 20, 30, 40 };

    /// <summary>
    /// Root canvas that new panels are parented to. It is looked up by name only in
    /// TitleContorlValue, so KnowledgeChooseClick and SetComputeViewActive throw
    /// NullReferenceException if they run before any title has been picked.
    /// </summary>
    private GameObject CanvasView;
    //章节选择事件
    public void TitleContorlValue(int index)
    {
        currentTitleIndex = index;
        // Fills the title label and the Utils topic fields first. The canvas lookup after it
        // repeats on every call, so CanvasView follows whichever object named Canvas exists at
        // that moment.
        chooseTitleText();
        CanvasView = GameObject.Find("Canvas");
        Debug.Log("currentTitleIndex:" + index);

    }

    private void chooseTitleText()
    {
        // Dispatches on the practice type; any other value leaves the labels and the Utils topic
        // fields unchanged.
        if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            ChooseCalculationWay();
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            ChooseWrittenWay();
        }
        else if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            ChooseUnitWay();
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            ChoosePowerWay();
        }
    }

    //选择竖式随机口算
    private void ChooseCalculationWay()
    {
        string volume;
        string ex;
        // Volume index 0 uses the fixed keys ending in 0 and title index 0; any other volume index
        // takes the key suffix from a per-class table.
        if (Utils.volumeIndex == 0)
        {
            // Split('|')[0] keeps only the text before the first '|', or the whole string if it
            // has no '|'.
            volume = LocaleManager.getLiteral("volumeText_0").Split('|')[0];
            ex = LocaleManager.getLiteral("volumeEX_0").Split('|')[0];
            ChooseTitleWay(volume, ex, usuallyNum_oc[0] + "", 0, usuallyNum_oc[0]);

        }
        else
        {
            // Utils.volumeSize_1 is indexed by classIndex - 1, so class 1 reads element 0 and
            // classIndex must be at least 1. If that element is 3, the keys become volumeText_3
            // and volumeEX_3 and the stored title index is 3 * 10 = 30.
            volume = LocaleManager.getLiteral("volumeText_"+Utils.volumeSize_1[Utils.classIndex - 1]).Split('|')[0];
            ex = LocaleManager.getLiteral("volumeEX_" + Utils.volumeSize_1[Utils.classIndex - 1]).Split('|')[0];
            ChooseTitleWay(volume, ex, usuallyNum_oc[0] + "", Utils.volumeSize_1[Utils.classIndex - 1] * 10, usuallyNum_oc[0]);
        }
    }
    //选择笔算速算
    private void ChooseWrittenWay()
    {
        string volume;
        string ex;
        if (Utils.volumeIndex == 0)
        {
            // Same scheme as ChooseCalculationWay, but with the written keys and the
            // Utils.writtenSize table.
            volume = LocaleManager.getLiteral("writtenText_0").Split('|')[0];
            ex = LocaleManager.getLiteral("writtenEX_0").Split('|')[0];
            ChooseTitleWay(volume, ex, usuallyNum_wc[0] + "", 0, usuallyNum_wc[0]);

        }
        else
        {
            // Example: if writtenSize[classIndex - 1] is 2, the keys writtenText_2 and writtenEX_2
            // are read and the title index becomes 20.
            volume = LocaleManager.getLiteral("writtenText_" + Utils.writtenSize[Utils.classIndex - 1]).Split('|')[0];
            ex = LocaleManager.getLiteral("writtenEX_" + Utils.writtenSize[Utils.classIndex - 1]).Split('|')[0];
            ChooseTitleWay(volume, ex, usuallyNum_wc[0] + "", Utils.writtenSize[Utils.classIndex - 1] * 10, usuallyNum_wc[0]);

        }
        
    }
    //选择单位换算
    private void ChooseUnitWay()
    {

      
        // Conversion ignores volume and class here and always starts from the keys ending in 0,
        // with title index 0.
        string volume = LocaleManager.getLiteral("unitConversionText_0").Split('|')[0];
        string ex = LocaleManager.getLiteral("unitConversionEX_0").Split('|')[0];

        // The starting count is usuallyNum_unit[0], which is 10, shown in the label and stored
        // alike.
        ChooseTitleWay(volume, ex, usuallyNum_unit[0] + "", 0, usuallyNum_unit[0]);
    }
    //选择强化练习
    private void ChoosePowerWay()
    {
        
        // Like Conversion, Billing starts from the fixed keys ending in 0 and title index 0.
        string volume = LocaleManager.getLiteral("powerEnhancedText_0").Split('|')[0];
        string ex = LocaleManager.getLiteral("powerEnhancedEX_0").Split('|')[0];

        // Billing counts go in steps of five, starting at 5.
        ChooseTitleWay(volume, ex, usuallyNum_power[0] + "", 0, usuallyNum_power[0]);
      
    }

    //选择标题的题目
    private void ChooseTitleWay(string volume,string ex,string textNum,int index,int num)
    {
        // Only the label is shortened. The full title goes to Utils.topicTitle, and the Refresh
        // methods shorten it again the same way. A 10-character title shows its first 8 characters
        // plus "...", while an 8-character title shows whole.
        if (volume.Length > 8)
        {
            chooseText.text = volume.Substring(0, 8) + "...";
        }
        else
        {
            chooseText.text = volume;
        }
        // The label shows textNum while Utils.topicNum takes num; every caller passes the same
        // first count for both, so they agree.
        topicNumText.text = textNum;
        Utils.topicTitle = volume;
        Utils.topicTitleEx = ex;
        // The stored title index is what the Refresh, TopicNum, Statistics and print paths compare
        // against their index lists.
        Utils.topicTitleIndex = index;
        Utils.topicNum = num;
    }

    //章节选择
    public void KnowledgeChooseClick()
    {
        // Billing opens the billingchooseBg prefab, driven by PowerChooseWhichOne; every other
        // type opens chooseBG, driven by chooseWhichOneClick. Both call NewTitle right after
        // creation and close the count panel, so the two popups are not open together.
        if (Utils.myCalTye == MyCalculationType.Billing)
        {
            GameObject _titleVolume = (GameObject)Instantiate(Resources.Load("Prefabs/billingchooseBg"));
            // Passing false keeps the prefab's local layout under the canvas instead of its world
            // position; the scale is then forced back to 1.
            _titleVolume.transform.SetParent(CanvasView.transform, false);
            _titleVolume.transform.localScale = new Vector3(1, 1, 1);
            // The rename replaces the "(Clone)" suffix Unity adds to instantiated objects.
            _titleVolume.name = "billingchooseBG";
            _titleVolume.GetComponent<PowerChooseWhichOne>().NewTitle();
            //隐藏题目数量
            topicNum.SetActive(false);
        }
        else
        {
            GameObject _titleVolume = (GameObject)Instantiate(Resources.Load("Prefabs/chooseBG"));
            _titleVolume.transform.SetParent(CanvasView.transform, false);
            _titleVolume.transform.localScale = new Vector3(1, 1, 1);
            _titleVolume.name = "chooseBG";
            _titleVolume.GetComponent<chooseWhichOneClick>().NewTitle();
            //隐藏题目数量
            topicNum.SetActive(false);
        }
       
    }

    //刷新章节选择
    public void RefreshVolumeChoose()
    {
        // The dispatch order differs from chooseTitleText but covers the same four types; any
        // other type changes nothing.
        if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            Refresh_Calculation();
        }
        else if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            Refresh_Conversion();
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            Refresh_Written();
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            Refresh_Power();
        }
    }

    /// <summary>
    /// Resets the count to the first value of the set that matches class and title index, then
    /// shortens the title again. Class 2 with title index 30 picks qiMoNum_oc, so the count becomes
    /// 40. Class 2 with index 7 picks danYuanNum_oc and gives 20. Any other class-2 index gives 10.
    /// </summary>
    private void Refresh_Calculation()
    {
        if (Utils.classIndex == 1)
        {
            // These index lists must match those in TopicNum_Calculation for the same class, or
            // the default count and the offered toggle values disagree.
            if (Utils.topicTitleIndex.Equals(3) || Utils.topicTitleIndex.Equals(16) || Utils.topicTitleIndex.Equals(25) || Utils.topicTitleIndex.Equals(33) || Utils.topicTitleIndex.Equals(54)
                || Utils.topicTitleIndex.Equals(62) || Utils.topicTitleIndex.Equals(79))
            {
                Utils.topicNum = danYuanNum_oc[0];
                topicNumText.text = danYuanNum_oc[0] + "";
            }
            else if (Utils.topicTitleIndex.Equals(40))
            {
                Utils.topicNum = qiMoNum_oc[0];
                topicNumText.text = qiMoNum_oc[0] + "";
            }
            else
            {
                Utils.topicNum =usuallyNum_oc[0];
                topicNumText.text = usuallyNum_oc[0] + "";
            }
        }
        else if (Utils.classIndex == 2)
        {
            if (Utils.topicTitleIndex.Equals(7) || Utils.topicTitleIndex.Equals(12) || Utils.topicTitleIndex.Equals(22) || Utils.topicTitleIndex.Equals(51) || Utils.topicTitleIndex.Equals(64))
            {
                Utils.topicNum = danYuanNum_oc[0];
                topicNumText.text = danYuanNum_oc[0] + "";
            }
            else if (Utils.topicTitleIndex.Equals(30) || Utils.topicTitleIndex.Equals(90))
            {
                Utils.topicNum = qiMoNum_oc[0];
                topicNumText.text = qiMoNum_oc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_oc[0];
                topicNumText.text = usuallyNum_oc[0] + "";
            }
        }
        else if (Utils.classIndex == 3)
        {
            if (Utils.topicTitleIndex.Equals(4) || Utils.topicTitleIndex.Equals(15) || Utils.topicTitleIndex.Equals(24) || Utils.topicTitleIndex.Equals(52)
                || Utils.topicTitleIndex.Equals(64) || Utils.topicTitleIndex.Equals(73))
            {
                Utils.topicNum = danYuanNum_oc[0];
                topicNumText.text = danYuanNum_oc[0] + "";
            }
            else if (Utils.topicTitleIndex.Equals(40) || Utils.topicTitleIndex.Equals(80))
            {
                Utils.topicNum = qiMoNum_oc[0];
                topicNumText.text = qiMoNum_oc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_oc[0];
                topicNumText.text = usuallyNum_oc[0] + "";
            }
        }
        else if (Utils.classIndex == 4)
        {
            if (Utils.topicTitleIndex.Equals(7) || Utils.topicTitleIndex.Equals(26))
            {
                Utils.topicNum = danYuanNum_oc[0];
                topicNumText.text = danYuanNum_oc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_oc[0];
                topicNumText.text = usuallyNum_oc[0] + "";
            }
        }
        else if (Utils.classIndex == 5)
        {
            // Class 5 has no special indices and always uses usuallyNum_oc.
            Utils.topicNum = usuallyNum_oc[0];
            topicNumText.text = usuallyNum_oc[0] + "";
        }
        else if (Utils.classIndex == 6)
        {
            if (Utils.topicTitleIndex.Equals(5) || Utils.topicTitleIndex.Equals(13) || Utils.topicTitleIndex.Equals(23))
            {
                Utils.topicNum = danYuanNum_oc[0];
                topicNumText.text = danYuanNum_oc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_oc[0];
                topicNumText.text = usuallyNum_oc[0] + "";
            }
        }

        // A classIndex outside 1–6 skips every branch above, so the count stays as it was and only
        // the title label is refreshed. Utils.topicTitle must be non-null here, since its Length
        // is read.
        if (Utils.topicTitle.Length > 8)
        {
            chooseText.text = Utils.topicTitle.Substring(0, 8) + "...";
        }
        else
        {
            chooseText.text = Utils.topicTitle;
        }
    }

    /// <summary>
    /// Class 3 with index 16 or 23 gives danYuanNum_unit[0] = 20, and class 4 needs index 2 for 20.
    /// Every other case, including any other class, gives 10.
    /// </summary>
    private void Refresh_Conversion()
    {

        if (Utils.classIndex == 3 )
        {
            if (Utils.topicTitleIndex.Equals(16) || Utils.topicTitleIndex.Equals(23))
            {
                Utils.topicNum = danYuanNum_unit[0];
                topicNumText.text = danYuanNum_unit[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_unit[0];
                topicNumText.text = usuallyNum_unit[0] + "";
            }
        }
        else if (Utils.classIndex == 4 )
        {
            if (Utils.topicTitleIndex.Equals(2))
            {
                Utils.topicNum = danYuanNum_unit[0];
                topicNumText.text = danYuanNum_unit[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_unit[0];
                topicNumText.text = usuallyNum_unit[0] + "";
            }
        }
        else
        {
            Utils.topicNum = usuallyNum_unit[0];
            topicNumText.text = usuallyNum_unit[0] + "";
        }

        if (Utils.topicTitle.Length > 8)
        {
            chooseText.text = Utils.topicTitle.Substring(0, 8) + "...";
        }
        else
        {
            chooseText.text = Utils.topicTitle;
        }
    }

    /// <summary>
    /// Only class 4 resets the count; for any other class topicNum and its label keep their
    /// previous values and only the title is refreshed. For example, index 32 gives
    /// danYuanNum_power[0] = 10, and index 5 gives usuallyNum_power[0] = 5.
    /// </summary>
    private void Refresh_Power()
    { 
        
        if (Utils.classIndex == 4 )
        {
            if (Utils.topicTitleIndex.Equals(2) || Utils.topicTitleIndex.Equals(32) || Utils.topicTitleIndex.Equals(52))
            {
                Utils.topicNum = danYuanNum_power[0];
                topicNumText.text = danYuanNum_power[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_power[0];
                topicNumText.text = usuallyNum_power[0] + "";
            }
        }

        if (Utils.topicTitle.Length > 8)
        {
            chooseText.text = Utils.topicTitle.Substring(0, 8) + "...";
        }
        else
        {
            chooseText.text = Utils.topicTitle;
        }
    }


    /// <summary>
    /// Classes 3 and 6 always get usuallyNum_wc, and classes 4 and 5 get danYuanNum_wc for their
    /// listed indices. Any other class leaves the count unchanged.
    /// </summary>
    private void Refresh_Written()
    {

        if (Utils.classIndex == 6)
        {
            Utils.topicNum = usuallyNum_wc[0];
            topicNumText.text = usuallyNum_wc[0] + "";
        }
        else if (Utils.classIndex == 4)
        {
            if (Utils.topicTitleIndex.Equals(4) || Utils.topicTitleIndex.Equals(14))
            {
                Utils.topicNum = danYuanNum_wc[0];
                topicNumText.text = danYuanNum_wc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_wc[0];
                topicNumText.text = usuallyNum_wc[0] + "";
            }
        }
        else if (Utils.classIndex == 5)
        {
            if (Utils.topicTitleIndex.Equals(6) || Utils.topicTitleIndex.Equals(14))
            {
                Utils.topicNum = danYuanNum_wc[0];
                topicNumText.text = danYuanNum_wc[0] + "";
            }
            else
            {
                Utils.topicNum = usuallyNum_wc[0];
                topicNumText.text = usuallyNum_wc[0] + "";
            }
        }
        else if (Utils.classIndex == 3)
        {
            Utils.topicNum = usuallyNum_wc[0];
            topicNumText.text = usuallyNum_wc[0] + "";
        }

        if (Utils.topicTitle.Length > 8)
        {
            chooseText.text = Utils.topicTitle.Substring(0, 8) + "...";
        }
        else
        {
            chooseText.text = Utils.topicTitle;
        }
    }

    //题目数量的选择
    public void TopicNumChooseClick()
    {
           Debug.Log("Utils.topicTitleIndex:" + Utils.topicTitleIndex);
        // The panel is shown and its labels are filled in the same call, so it is first drawn with
        // the new labels.
        topicNum.SetActive(true);
        if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            TopicNum_Calculation();
        }
        else if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            TopicNum_Conversion();
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            TopicNum_Written();
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            TopicNum_Power();
        }

       
    }

    /// <summary>
    /// Writes count-set values to the toggle labels by position: toggle i shows element i of the
    /// set. For class 1 with title index 40, the toggles read 40, 60, 80 and 120. The index lists
    /// for each class repeat those of Refresh_Calculation.
    /// </summary>
    private void TopicNum_Calculation()
    {
        if (Utils.classIndex == 1)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(3) || Utils.topicTitleIndex.Equals(16) || Utils.topicTitleIndex.Equals(25) || Utils.topicTitleIndex.Equals(33) || Utils.topicTitleIndex.Equals(54)
                    || Utils.topicTitleIndex.Equals(62) || Utils.topicTitleIndex.Equals(79))
                {
                    // The condition does not depend on i, so every toggle in one call draws from
                    // the same set.
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_oc[i] + "";
                }
                else if (Utils.topicTitleIndex.Equals(40))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = qiMoNum_oc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                }

            }
        }
        else if (Utils.classIndex == 2)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(7) || Utils.topicTitleIndex.Equals(12) || Utils.topicTitleIndex.Equals(22) || Utils.topicTitleIndex.Equals(51) || Utils.topicTitleIndex.Equals(64))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_oc[i] + "";
                }
                else if (Utils.topicTitleIndex.Equals(30) || Utils.topicTitleIndex.Equals(90))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = qiMoNum_oc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                }
            }
        }
        else if (Utils.classIndex == 3)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(4) || Utils.topicTitleIndex.Equals(15) || Utils.topicTitleIndex.Equals(24) || Utils.topicTitleIndex.Equals(52)
                    || Utils.topicTitleIndex.Equals(64) || Utils.topicTitleIndex.Equals(73))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_oc[i] + "";
                }
                else if (Utils.topicTitleIndex.Equals(40) || Utils.topicTitleIndex.Equals(80))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = qiMoNum_oc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                }
            }
        }
        else if (Utils.classIndex == 4)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(7) || Utils.topicTitleIndex.Equals(26))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_oc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                }
            }
        }
        else if (Utils.classIndex == 5)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                
            }
        }
        else if (Utils.classIndex == 6)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(5) || Utils.topicTitleIndex.Equals(13) || Utils.topicTitleIndex.Equals(23))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_oc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_oc[i] + "";
                }
            }
        }
    }

    /// <summary>
    /// Class 3 with index 16 or 23, and class 4 with index 2, show 20, 40, 60 and 100; everything
    /// else shows 10, 20, 30 and 40.
    /// </summary>
    private void TopicNum_Conversion()
    {

        if (Utils.classIndex == 3)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(16) ||Utils.topicTitleIndex.Equals(23))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_unit[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_unit[i] + "";
                }
            }
        }
        else if (Utils.classIndex == 4 )
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(2))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_unit[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_unit[i] + "";
                }
            }
        }
        else
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {

                toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_unit[i] + "";

            }
        }
    }

    /// <summary>
    /// Only class 4 relabels; for other classes the toggles keep whatever labels an earlier call
    /// gave them. Index 2, 32 or 52 shows 10, 20, 30 and 40, and other indices show 5, 10, 15 and
    /// 20.
    /// </summary>
    private void TopicNum_Power()
    {
        if (Utils.classIndex == 4)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(2) || Utils.topicTitleIndex.Equals(32) || Utils.topicTitleIndex.Equals(52))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_power[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_power[i] + "";
                }
            }
        }
    }

    /// <summary>
    /// Classes outside 3–6 leave the labels as they were.
    /// </summary>
    private void TopicNum_Written()
    {

        if (Utils.classIndex == 3)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_wc[i] + "";
            }
        }
        else if (Utils.classIndex == 4)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(4) || Utils.topicTitleIndex.Equals(14))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_wc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_wc[i] + "";
                }
            }
        }
        else if (Utils.classIndex == 5)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {
                if (Utils.topicTitleIndex.Equals(6) || Utils.topicTitleIndex.Equals(14))
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = danYuanNum_wc[i] + "";
                }
                else
                {
                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_wc[i] + "";
                }
            }
        }
        else if(Utils.classIndex == 6)
        {
            for (int i = 0; i < toggleNum.Length; i++)
            {

                    toggleNum[i].GetComponentInChildren<Text>().text = usuallyNum_wc[i] + "";
                
            }
        }

    }

        //确认选择题目数量
        public void ToggleNumChooseClick()
    {

        // Scans every toggle. If several are on, the last one wins; if none is on, the count and
        // label stay unchanged while the panel still closes.
        string mText = "";
        for (int i = 0; i < toggleNum.Length; i++)
        {
            if (toggleNum[i].isOn)
            {
                mText = toggleNum[i].GetComponentInChildren<Text>().text;
                topicNumText.text = mText;
                //赋值
                Utils.topicNum = int.Parse(mText);
                Debug.Log("toggleNum:" + i + ";mText:" + mText);

            }
        }
        topicNum.SetActive(false);
    }

    //开始选题
    public void SetComputeViewActive()
    {
        //友盟统计
        Statistics();

        // Needs an AudioSource on this GameObject; GetComponent returns null without one, and Play
        // then throws.
        if (Utils.isMusic == true)
        {
            this.gameObject.GetComponent<AudioSource>().Play();
        }

        // The prefab is picked by class, so classIndex 3 loads Prefabs/computePanel_3.
        // Resources.Load returns null for a missing prefab and Instantiate then throws, so a
        // prefab must exist for each class that reaches this call.
        GameObject _computePanel = (GameObject)Instantiate(Resources.Load("Prefabs/computePanel_"+Utils.classIndex));
        _computePanel.transform.SetParent(CanvasView.transform, false);
        // Position and scale are reset after parenting, so the panel sits at the canvas origin at
        // unit size.
        _computePanel.transform.localPosition = new Vector3(0, 0, 0);
        _computePanel.transform.localScale = new Vector3(1, 1, 1);
        _computePanel.name = "computePanel";
    }


    private void Statistics()
    {
        // Builds an event tag from a type prefix, the class and the title index: Conversion, class
        // 3, index 16 gives "Con_3_16". Types not listed fall back to the "Cal_" prefix.
        string str = "";
        if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            str = "Con_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            str = "Cal_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            str = "Write_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            str = "Billing_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else
        {
            str = "Cal_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }

        // Sent under the "calculation" event; PrintTheMathTitle builds the same tag and sends it
        // under "print".
        AndroidManager.GetInstance().Umeng("calculation", str);
    }

    //打印
    public void PrintTheMathTitle()
    {
        // Builds a folder prefix from class, full title and type: class 2, title T and Written
        // give "2/T/Write/". Every branch overwrites the initial value.
        string dirc = Utils.topicTitle;
        if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            dirc = Utils.classIndex + "/" + Utils.topicTitle + "/Con/";
        }
        else if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            dirc = Utils.classIndex + "/" + Utils.topicTitle + "/Cal/";
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            dirc = Utils.classIndex + "/" + Utils.topicTitle + "/Write/";
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            dirc = Utils.classIndex + "/" + Utils.topicTitle + "/Billing/";
        }
        else
        {
            dirc = Utils.classIndex + "/" + Utils.topicTitle+ "/Cal/";
        }


        // Each class uses its own QuestionMethod class, whose CerateTopicInfo result is appended
        // to the prefix and passed to the printer. If classIndex is outside 1–6, nothing is
        // printed, but the "print" statistic below is still sent.
        string path = "/";
        if (Utils.classIndex == 1)
        {
            QuestionMethod_1 _QM_1 = new QuestionMethod_1();
            path = dirc + _QM_1.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);

            AndroidManager.GetInstance().PrintTheTitle(path);
           
        }
        else if (Utils.classIndex == 2)
        {
            
            QuestionMethod_2 _QM_2 = new QuestionMethod_2();
            path = dirc + _QM_2.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);
            AndroidManager.GetInstance().PrintTheTitle(path);
              Debug.Log(path);
        }
        else if (Utils.classIndex == 3)
        {
            QuestionMethod_3 _QM_3 = new QuestionMethod_3();
            path = dirc + _QM_3.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);
            AndroidManager.GetInstance().PrintTheTitle(path);
            Debug.Log(path);
        }
        else if (Utils.classIndex == 4)
        {
            QuestionMethod_4 _QM_4 = new QuestionMethod_4();
            // Only class 4 has a Billing path. It sets the payment context to printing and routes
            // through IsBiling, which may show a purchase panel instead of printing.
            if (Utils.myCalTye == MyCalculationType.Billing)
            {
                Utils.payInCompute = PayStyle.PRINT;
                path = dirc + _QM_4.CerateTopicInfoBiling(Utils.topicTitleIndex, Utils.topicNum);
                IsBiling(path);
                Debug.Log(path);
            }
            else
            {
                path = dirc + _QM_4.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);
                AndroidManager.GetInstance().PrintTheTitle(path);
                Debug.Log(path);
            }
        }
        else if (Utils.classIndex == 5)
        {
            QuestionMethod_5 _QM_5 = new QuestionMethod_5();
            path = dirc + _QM_5.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);
            AndroidManager.GetInstance().PrintTheTitle(path);
            Debug.Log(path);
        }
        else if (Utils.classIndex == 6)
        {
            QuestionMethod_6 _QM_6 = new QuestionMethod_6();
            path = dirc + _QM_6.CerateTopicInfo(Utils.topicTitleIndex, Utils.topicNum);
            AndroidManager.GetInstance().PrintTheTitle(path);
            Debug.Log(path);
        }



       

        // Same tag scheme as Statistics, repeated here for the print event.
        string str = "";
        if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            str = "Con_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.VerticalCalculationType)
        {
            str = "Cal_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.Written)
        {
            str = "Write_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            str = "Billing_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }
        else
        {
            str = "Cal_" + Utils.classIndex + "_" + Utils.topicTitleIndex;
        }

        AndroidManager.GetInstance().Umeng("print", str);


    }

    private void IsBiling(string info)
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so this check fails
        // until the key holds exactly the matching text. When it passes, printing goes ahead for
        // any title index.
        if (PlayerPrefs.GetString("BuyVolumeFour_44").Equals("buyVolumeFour_44"))
        {
            AndroidManager.GetInstance().PrintTheTitle(info);
        }
        else
        {
            // Otherwise the title index picks a group by tens: 0–9 gives 0, 32 gives 3, 65 gives
            // 6, and 70 or above gives 7. A negative index also falls into group 0.
            if (Utils.topicTitleIndex < 10)
            {
                CeateBilingPanel(0, info);
                 
            }
            else if (Utils.topicTitleIndex >= 10 && Utils.topicTitleIndex < 20)
            {
                CeateBilingPanel(1, info);
            }
            else if (Utils.topicTitleIndex >= 20 && Utils.topicTitleIndex < 30)
            {
                CeateBilingPanel(2, info);
            }
            else if (Utils.topicTitleIndex >= 30 && Utils.topicTitleIndex < 40)
            {
                CeateBilingPanel(3, info);
            }
            else if (Utils.topicTitleIndex >= 40 && Utils.topicTitleIndex < 50)
            {
                CeateBilingPanel(4, info);
            }
            else if (Utils.topicTitleIndex >= 50 && Utils.topicTitleIndex < 60)
            {
                CeateBilingPanel(5, info);
            }
            else if (Utils.topicTitleIndex >= 60 && Utils.topicTitleIndex < 70)
            {
                CeateBilingPanel(6, info);
            }
            else
            {
                CeateBilingPanel(7, info);
            }
        }

    }

    /// <summary>
    /// Prints only when the group's key holds matching text: for group 3, key BuyVolumeFour_3 must
    /// hold buyVolumeFour_3, which differs only in the case of its first letter. Otherwise it opens
    /// the purchase panel for that group, and the path is not printed in this call.
    /// </summary>
    private void CeateBilingPanel(int index,string str)
    {
        string s2 = "BuyVolumeFour_";
        string title1 = "buyVolumeFour_";
        if (!PlayerPrefs.GetString(s2 + index).Equals(title1 + index))
        {
            GameObject buyPanel = (GameObject)Instantiate(Resources.Load("Prefabs/buyPanel"));
            // Setting the parent property keeps the world position, so local position and scale
            // are reset right after. The canvas is found by name here, so this path does not
            // depend on CanvasView.
            buyPanel.transform.parent = GameObject.Find("Canvas").transform;
            buyPanel.transform.localPosition = new Vector3(0, 0, 0);
            buyPanel.transform.localScale = new Vector3(1, 1, 1);
            buyPanel.GetComponent<BuyPrint>().ShowBuyPanel(index);
        }
        else
        {
            AndroidManager.GetInstance().PrintTheTitle(str);
        }
    }

    private void OnDisable()
    {
        // Closing the count panel when this component is disabled means it is not still open when
        // the component is enabled again.
        topicNum.SetActive(false);
    }
}
