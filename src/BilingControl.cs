/*
 * Records payment results in PlayerPrefs. On success it stores a key/value pair built from
 * Utils.bilingIndex, sets the isBuyAds flag and, in the CHOOSE flow, sends BilingOverResult to the
 * billingchooseBG object. On failure it sets Utils.bilingIndex to 100 and, in the PRINT flow,
 * destroys computePanel. ReplenishmentPayResult stores the same kind of pair for an index given as
 * a string.
 */
using UnityEngine;

public class BilingControl : MonoBehaviour
{

    private static BilingControl _instance;

    public static BilingControl GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BilingControl();
        }
        return _instance;
    }

    /// <summary>
    /// 支付成功提示
    /// </summary>
    /// <param name="strLog"></param>
    public void UsuallyPayResultSuccess(string strLog)
    {
        Debug.Log(strLog);
        string payKey = "BuyVolumeFour_" + Utils.bilingIndex;
        string payValue = "buyVolumeFour_" + Utils.bilingIndex;
        PlayerPrefs.SetString(payKey, payValue);
        // The HasKey check means an existing isBuyAds value is never overwritten.
        if (!PlayerPrefs.HasKey("isBuyAds"))
        {
            PlayerPrefs.SetString("isBuyAds", "isOK");
        }
        if (Utils.payInCompute == PayStyle.CHOOSE)
        {
            GameObject.Find("billingchooseBG").SendMessage("BilingOverResult");
        }
    }

    /// <summary>
    /// 支付失败提示
    /// </summary>
    /// <param name="strLog"></param>
    public void UsuallyPayResultFail(string strLog)
    {
        Debug.Log(strLog);
        Utils.bilingIndex = 100;//这可能是一个重要的设定，支付失败的时候作为一个判定的依据
        if (Utils.payInCompute == PayStyle.PRINT)
        {
            Destroy(GameObject.Find("computePanel"));
        }
    }

    /// <summary>
    /// 补充包完成
    /// </summary>
    /// <param name="payIndex"></param>
    public void ReplenishmentPayResult(string payIndex)
    {
        // Example: index "3" stores key BuyVolumeFour_3 with value buyVolumeFour_3, matching the
        // success path for bilingIndex 3.
        string payKey = "BuyVolumeFour_" + payIndex;
        string payValue = "buyVolumeFour_" + payIndex;
        PlayerPrefs.SetString(payKey, payValue);
    }
}
