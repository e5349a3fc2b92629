using UnityEngine;

/// <summary>
/// 购买面板 (Prefabs/buyPanel)
/// </summary>
public class BuyPrint : MonoBehaviour
{
    private int data;

    public void ShowBuyPanel(int index)
    {
        data = index;
        Utils.bilingIndex = index;
    }

    //购买, 支付结果由 BilingControl 接收 (按 Utils.bilingIndex 记录)
    public void BuyBtn()
    {
        Utils.bilingIndex = data;
        AndroidManager.GetInstance().BuyVolume(data);
    }

    public void CloseBtn()
    {
        Destroy(gameObject);
    }
}
