// Stand-in for the Android billing SDK (Java class pay.unity.UnityPayAbuse): nothing is charged.
// Every charge is answered unpaid, "0,<payid>", to the handle that setHandleName gave;
// only a test's own call may set paid, which makes it answer "1,<payid>".
using System;
using com.unity3d.player;

namespace pay.unity
{
    public class UnityPayAbuse
    {
        public static bool paid = false;
        public static string handle;

        public static void onCreate(object activity)
        {
            Console.WriteLine("[billing SDK] created");
        }

        public static void setHandleName(string name)
        {
            handle = name;
            Console.WriteLine("[billing SDK] handle: " + name);
        }

        public static void doCharge(int payid)
        {
            Console.WriteLine("[billing SDK] charge " + payid + ": " + (paid ? "paid" : "unpaid"));
            UnityPlayer.UnitySendMessage(handle, "handleResult", (paid ? "1," : "0,") + payid);
        }

        public static void doCharge(int payid, string product)
        {
            Console.WriteLine("[billing SDK] charge " + product);
            doCharge(payid);
        }
    }
}
