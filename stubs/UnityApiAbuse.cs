// Stand-in for the Android ad SDK (Java class com.sdkUnity.UnityApiAbuse): no ads are fetched or drawn.
// Each call prints one line and keeps what would be on screen in public static fields;
// a video counts as watched at once and is reported to the handle that setHandleName gave.
using System;
using com.unity3d.player;

namespace com.sdkUnity
{
    public class Icon
    {
        public string name;
        public string position;
        public int x, y, w, h;

        public bool Contains(float px, float py)
        {
            return px >= x && px <= x + w && py >= y && py <= y + h;
        }

        public override string ToString()
        {
            return name + " at " + position + " (" + x + "," + y + " " + w + "x" + h + ")";
        }
    }

    public class UnityApiAbuse
    {
        public static string handle;
        public static string banner;
        public static string fullAd;
        public static string exitDialog;
        public static string alert;
        public static string integralWall;
        public static bool integralWallShown;
        public static int shares;
        public static Icon videoIcon;
        public static Icon doubleIcon;
        public static Icon pushPicture;

        private static void Print(string line)
        {
            Console.WriteLine("[ad SDK] " + line);
        }

        private static Icon Show(string kind, string name, string position, int x, int y, int w, int h)
        {
            Icon icon = new Icon { name = name, position = position, x = x, y = y, w = w, h = h };
            Print(kind + " shown: " + icon);
            return icon;
        }

        public static void init(object activity)
        {
            Print("init");
        }

        public static void setHandleName(object activity, string name)
        {
            handle = name;
            Print("handle: " + name);
        }

        public static void showBanner(object activity, string position)
        {
            banner = position;
            Print("banner shown: " + position);
        }

        public static void closeBannerAd(object activity)
        {
            banner = null;
            Print("banner closed");
        }

        public static void showFullAd(object activity, string type)
        {
            fullAd = type;
            Print("full-screen ad shown: " + type);
        }

        public static void showVideo(object activity, string type)
        {
            Print("video watched: " + type);
            UnityPlayer.UnitySendMessage(handle, "handleResult", "1," + type);
        }

        public static void shareFb(object activity)
        {
            shares++;
            Print("shared");
        }

        public static void showExitDialog(object activity, string message)
        {
            exitDialog = message;
            Print("exit dialog: " + message);
        }

        public static void showAlertDialog(string message)
        {
            alert = message;
            Print("toast: " + message);
        }

        public static void showLargeIcon(string name, string position, int x, int y, int w, int h)
        {
            pushPicture = Show("push picture", name, position, x, y, w, h);
        }

        public static void hiddenLargeIcon()
        {
            pushPicture = null;
            Print("push picture hidden");
        }

        public static void showVideoIcon(string name, string position, int x, int y, int w, int h, bool animation)
        {
            videoIcon = Show("video icon", name, position, x, y, w, h);
        }

        public static void hiddenVideoIcon()
        {
            videoIcon = null;
            Print("video icon hidden");
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return videoIcon != null && videoIcon.Contains(x, y);
        }

        public static void checkIntegralWall(string info)
        {
            integralWall = info;
            Print("integral wall info: " + info);
        }

        public static void showDoubleIcon(string name, string position, int x, int y, int w, int h, bool animation)
        {
            doubleIcon = Show("double icon", name, position, x, y, w, h);
        }

        public static void showIntegralWall()
        {
            integralWallShown = true;
            Print("integral wall shown");
        }

        public static bool checkVideoIconClickDouble(float x, float y)
        {
            return doubleIcon != null && doubleIcon.Contains(x, y);
        }
    }
}
