/*
 * Creates one shared instance on first use. Its constructor looks up the Unity player's current
 * Android activity once, and each method then calls the Java method of the same name on that
 * activity with its arguments.
 */
using UnityEngine;

/// <summary>
/// 与Android端的桥: 友盟统计, 广告, 打印, 购买
/// </summary>
public class AndroidManager
{
    private static AndroidManager _instance;

    /// <summary>
    /// Fetched once in the constructor and reused by every call.
    /// </summary>
    private AndroidJavaObject currentActivity;

    public static AndroidManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidManager();
        }
        return _instance;
    }

    private AndroidManager()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    //友盟统计
    public void Umeng(string eventId, string value)
    {
        currentActivity.Call("Umeng", eventId, value);
    }

    //广告 0 提前结束, 1 练习结束
    public void ShowAD(int kind)
    {
        currentActivity.Call("ShowAD", kind);
    }

    //打印
    public void PrintTheTitle(string info)
    {
        currentActivity.Call("PrintTheTitle", info);
    }

    //购买, 结果由 BilingControl 接收
    public void BuyVolume(int index)
    {
        currentActivity.Call("BuyVolume", index);
    }
}
