/*
 * Lists the enhanced-practice chapters. When one is picked, it is selected at once if its purchase
 * block, or the all-blocks purchase, is recorded in PlayerPrefs; otherwise the purchase prompt for
 * that block is shown. The pick is kept in fields so that BilingOverResult can copy it into Utils,
 * refresh the title panel and destroy the list, either right away or after a purchase.
 */
using UnityEngine;

/// <summary>
/// 强化练习的章节列表 (Prefabs/billingchooseBg); 未购买的章节显示购买提示
/// </summary>
public class PowerChooseWhichOne : MonoBehaviour
{
    public GameObject bilingChoose;     //购买提示, 开始时隐藏

    private int chooseIndex;
    private string chooseTitle;
    private string chooseEx;

    public void NewTitle()
    {
        chooseWhichOneClick.ListChapters(transform, "powerEnhanced", ChooseTitle);
    }

    private void ChooseTitle(int index, string title, string ex)
    {
        chooseIndex = index;
        chooseTitle = title;
        chooseEx = ex;
        //每十个章节一个购买块, 70以后都是块7
        int block = index < 70 ? index / 10 : 7;
        // A block counts as bought when the stored string equals its key with a lower-case first
        // letter. "BuyVolumeFour_44" unlocks every block.
        if (PlayerPrefs.GetString("BuyVolumeFour_44").Equals("buyVolumeFour_44") || PlayerPrefs.GetString("BuyVolumeFour_" + block).Equals("buyVolumeFour_" + block))
        {
            BilingOverResult();
        }
        else
        {
            bilingChoose.SetActive(true);
            bilingChoose.GetComponent<BilingChoose>().ShowBilingChoose(block);
            Utils.payInCompute = PayStyle.CHOOSE;
        }
    }

    /// <summary>
    /// 选中章节 (购买成功后由 BilingControl 发来), 关闭列表
    /// </summary>
    public void BilingOverResult()
    {
        Utils.topicTitle = chooseTitle;
        Utils.topicTitleEx = chooseEx;
        Utils.topicTitleIndex = chooseIndex;
        GameObject.Find("titlePanel").GetComponent<TitleChoose>().RefreshVolumeChoose();
        Destroy(gameObject);
    }
}
