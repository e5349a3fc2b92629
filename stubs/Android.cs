// Stand-in for the app's Android side, reached through the engine's Java bridge as
// com.unity3d.player.UnityPlayer.currentActivity: analytics and ads log what they get, the print
// service writes the text it is given to a file, and billing answers every purchase unpaid.
using System.IO;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>The Android side's message to a scene object, as Unity delivers it.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject.Find(objectName).SendMessage(methodName, message);
        }
    }

    public class UnityPlayerActivity
    {
        /// <summary>The scene object that receives purchase results.</summary>
        public const string BillingReceiver = "BilingControl";

        private static bool paid;

        /// <summary>For tests only: makes later purchases answer paid.</summary>
        public static void SetPaidForTest(bool value)
        {
            paid = value;
        }

        public void Umeng(string eventId, string value)
        {
            Debug.Log("[Umeng] " + eventId + " " + value);
        }

        public void ShowAD(int kind)
        {
            Debug.Log("[AD] " + kind);
        }

        public void PrintTheTitle(string info)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "print.txt"), info);
            Debug.Log("[Print] " + info);
        }

        public void BuyVolume(int index)
        {
            Debug.Log("[Billing] buy " + index + (paid ? ": paid" : ": unpaid"));
            UnityPlayer.UnitySendMessage(BillingReceiver, paid ? "UsuallyPayResultSuccess" : "UsuallyPayResultFail", "pay " + index);
        }
    }
}
