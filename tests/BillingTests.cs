/*
 * Checks paid features under the stub billing, which refuses purchases unless SetPaidForTest(true)
 * is called. Printing a locked chapter opens the buy panel, while a stored purchase key or a
 * restored purchase lets printing go ahead. Buying from the chapter list either keeps the list
 * open or stores the key and takes the chapter.
 */
using System.IO;
using com.unity3d.player;
using UnityEngine;
using Xunit;
using static MyCalculationType;

public class BillingTests : AppTest
{
    static bool Printed()
    {
        return File.Exists(Path.Combine(Application.persistentDataPath, "print.txt"));
    }

    [Theory]
    [InlineData(5, 0)]
    [InlineData(35, 3)]
    [InlineData(75, 7)]
    public void PaidPrint_UnboughtBlock_OpensBuyPanel_PurchaseRefused(int chapter, int block)
    {
        Choose(4, Billing, 0, 5);
        Run("set topicTitleIndex " + chapter, "click titlePanel PrintTheMathTitle");
        Assert.True(Active("buyPanel(Clone)"));
        // The block is the chapter's tens digit, its unit: 5 gives 0, 35 gives 3 and 75 gives 7.
        Assert.Equal(block, Utils.bilingIndex);
        Assert.Contains("[Umeng] print Billing_4_" + chapter, Output);
        Run("click buyPanel(Clone) BuyBtn");
        Assert.Contains("[Billing] buy " + block + ": unpaid", Output);
        // A refused purchase leaves bilingIndex at 100 and the panel open, and nothing prints.
        Assert.Equal(100, Utils.bilingIndex);
        Assert.True(Active("buyPanel(Clone)"));
        Assert.False(Printed());
        Run("click buyPanel(Clone) CloseBtn");
        Assert.False(Active("buyPanel(Clone)"));
    }

    [Theory]
    [InlineData("3")]
    [InlineData("44")]
    public void PaidPrint_BoughtBlockOrAll_Prints(string bought)
    {
        // Stored before the scene is used; either key lets chapter 35 print without the buy panel.
        PlayerPrefs.SetString("BuyVolumeFour_" + bought, "buyVolumeFour_" + bought);
        Choose(4, Billing, 0, 5);
        Run("set topicTitleIndex 35", "click titlePanel PrintTheMathTitle");
        Assert.True(Printed());
        Assert.False(Active("buyPanel(Clone)"));
    }

    [Fact]
    public void RestoredPurchase_UnlocksItsBlock()
    {
        // A restored purchase of block 0 unlocks the default chapter, whose print text starts with
        // grade, chapter title and type.
        UnityPlayer.UnitySendMessage("BilingControl", "ReplenishmentPayResult", "0");
        Choose(4, Billing, 0, 5);
        Run("click titlePanel PrintTheMathTitle");
        Assert.StartsWith("4/加法运算定律/Billing/", File.ReadAllText(Path.Combine(Application.persistentDataPath, "print.txt")));
    }

    [Fact]
    public void ChapterList_LockedChapterOffersItsBlock_RefusedStaysLocked()
    {
        Choose(4, Billing, 0, 5);
        Run("click titlePanel KnowledgeChooseClick");
        // The purchase offer appears only once a locked chapter is pressed.
        Assert.False(Active("bilingChoose"));
        Run("press chapter_1");
        Assert.Equal("6", Text("price"));
        Assert.Equal(PayStyle.CHOOSE, Utils.payInCompute);
        Run("click bilingChoose BillingTheUnitOrVolume");
        Assert.Equal("billingchooseBG", GameObject.Find("buyPanel(Clone)").transform.parent.name);
        Run("click buyPanel(Clone) BuyBtn");
        Assert.True(Active("billingchooseBG"));
        // When the purchase is refused, the chapter is not taken: the index stays 0 and no key is
        // stored.
        Assert.Equal(0, Utils.topicTitleIndex);
        Assert.False(PlayerPrefs.HasKey("BuyVolumeFour_0"));
    }

    [Fact]
    public void ChapterList_PaidPurchase_StoresKeyAndTakesTheChapter()
    {
        UnityPlayerActivity.SetPaidForTest(true);
        Choose(4, Billing, 0, 5);
        Run("click titlePanel KnowledgeChooseClick", "press chapter_2", "click bilingChoose BillingTheUnitOrVolume", "click buyPanel(Clone) BuyBtn");
        Assert.Equal("buyVolumeFour_0", PlayerPrefs.GetString("BuyVolumeFour_0"));
        Assert.Equal("isOK", PlayerPrefs.GetString("isBuyAds"));
        Assert.False(Active("billingchooseBG"));
        Assert.Equal(2, Utils.topicTitleIndex);
        Assert.Equal("单元测试", Text("chooseText"));
        // Taking a chapter resets the count: it is 10 after the unit test in chapter 2, and 5
        // after chapter 1 below.
        Assert.Equal(10, Utils.topicNum);

        Run("click titlePanel KnowledgeChooseClick", "press chapter_1");
        Assert.False(Active("billingchooseBG"));
        Assert.Equal("乘法运算定律", Utils.topicTitle);
        Assert.Equal(5, Utils.topicNum);
    }
}
