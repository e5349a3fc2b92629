/*
 * Shows one entry of a fixed eight-item string table for a chosen index. Later it spawns a
 * purchase panel prefab under billingchooseBG and passes that stored index to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BilingChoose : MonoBehaviour
{

    public Text _text;

    private int data;

    private string[] price_4 = new string[] { "6", "3", "3", "6", "3", "6", "3", "3" };

    /// <summary>
    /// 购买单位转换/容量换算
    /// </summary>
    public void BillingTheUnitOrVolume()
    {
        GameObject buy = Instantiate(Resources.Load<GameObject>("Prefabs/buyPanel"));
        buy.transform.parent = GameObject.Find("billingchooseBG").transform;
        buy.transform.localScale = new Vector3(1f, 1f, 1f);
        // Uses the index from the last ShowBilingChoose call, or 0 if there was none.
        buy.GetComponent<BuyPrint>().ShowBuyPanel(data);
    }

    /// <summary>
    ///展示选择界面
    /// </summary>
    /// <param name="num"></param>
    public void ShowBilingChoose(int num)
    {
        // num must be 0 to 7, or the array lookup throws.
        _text.text = price_4[num];
        data = num;
    }
}
