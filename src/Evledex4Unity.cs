/*
 * Forwards game requests for ads, icons, sharing and payments to two Java classes through Unity's
 * Android bridge, and keeps small pieces of game state in PlayerPrefs and static fields. Instance
 * creates the single object lazily and runs Init, which resolves the Java classes and the current
 * activity, initialises both, and creates the AdVideoCallBack and PayCallback GameObjects whose
 * names it hands to the Java side. Static iconName and pushName record what was last asked to be
 * shown, and iconName gates the touch checks. The remaining methods are game helpers for bike
 * prizes, loading images, daily bonuses, reward multipliers and unlocked cars.
 */
using UnityEngine;
using System.Collections;
using System;

public class Evledex4Unity
{

    private readonly string AndroidAdClassName = "com.sdkUnity.UnityApiAbuse";
    private readonly string AndroidPayClassName = "pay.unity.UnityPayAbuse";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";

    private static Evledex4Unity mInstance;
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mAndroidGameObj;
    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;


    /// <summary>
    /// When true, full-screen and video ads are skipped and Pay stores its arguments for
    /// AdPayCallback.SetCallback to echo back; it is read-only and false here.
    /// </summary>
    public static readonly bool debug = false;
    /// <summary>
    /// PlayerPrefs key whose nonzero value suppresses banner and full-screen ads; video ads are not
    /// gated by it.
    /// </summary>
    public static readonly string AD_FREE = "AdFree";
    /// <summary>
    /// Going through Instance matters, because a plain new object never runs Init and its Java
    /// handles stay null.
    /// </summary>
    public static Evledex4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Evledex4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }



    void Init()
    {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if(mActivity == null)
        {
            using(AndroidJavaClass playerClass = new AndroidJavaClass(UnityPlayerName)){
                mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        // The activity is passed to both init calls, which are skipped if the lookup returned
        // null.
        if(mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", new object[] { mActivity });
        if(mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", new object[] { mActivity });
        if(mWindow == null && mActivity != null)
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        // The ad callback object's name is registered with the activity, while the pay object's
        // name is passed to setHandleName without it.
        GameObject go = new GameObject();
        go.name = "AdVideoCallBack";
        SetHandleName(go.name);
        go.AddComponent<AdVideoCallBack>();

        GameObject go1 = new GameObject();
        go1.name = "PayCallback";

        if(mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName",go1.name);
        // Adding AdPayCallback runs its Awake, which makes this component AdPayCallback.Instance
        // and keeps it across scene loads.
        go1.AddComponent<AdPayCallback>();
    }

    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", new object[] { mActivity, name });
    }

    public void ShowBanner(string position)
    {
        if (PlayerPrefs.GetInt(AD_FREE, 0) == 0)
        {
            Debug.Log("+++ ShowBanner: " + position);
            mAndroidAdClass.CallStatic("showBanner", new object[] { mActivity, position });
        }
    }

    public void ShareFB()
    {
        // The key is the local date in yyyyMMdd form, so the flag stored under it allows one share
        // call per calendar day; a second call that day only shows a toast.
        string key = DateTime.Now.ToString("yyyyMMdd");
        Debug.Log("+++ Now Time:" + key);
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            PlayerPrefs.SetInt(key, 1);
            Debug.Log("+++ ShareFB");
            mAndroidAdClass.CallStatic("shareFb", new object[] { mActivity });
        }
        else
        {
            Toast("Had shared today");
        }
    }

    public void CloseBanner()
    {
        Debug.Log("+++ CloseBanner:");
        mAndroidAdClass.CallStatic("closeBannerAd", new object[] { mActivity });
    }

    public void ShowFullScreenAd(string type)
    {
        if (PlayerPrefs.GetInt(AD_FREE, 0) == 0)
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            if (!debug)
                mAndroidAdClass.CallStatic("showFullAd", new object[] { mActivity, type });
        }
    }

    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        if (!debug)
            mAndroidAdClass.CallStatic("showVideo", new object[] { mActivity, type });
    }

    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", new object[] { mActivity, "Are you sure to exit game?" });
        }
    }

    public void Pay(int payid)
    {
        Debug.Log("+++ pay id: " + payid);
        // In debug mode the id is kept so AdPayCallback.SetCallback can return it without a real
        // charge.
        if (debug)
            AdPayCallback._id = payid;
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("doCharge", new object[] { payid });
    }

    public void Pay(string payStr)
    {
        // The matching index becomes the pay id, so "product_3" charges id 2; an unknown string
        // charges nothing.
        for (int i = 0; i < AdPayCallback.product.Length; i++)
        {
            if (payStr.Equals(AdPayCallback.product[i]))
                Pay(i, AdPayCallback.product[i]);
        }
    }

    public void Pay(int payid, string payStr)
    {
        Debug.Log("+++ pay id: " + payid);
        Debug.Log("+++ pay str: " + payStr);
        if (debug)
        {
            AdPayCallback._id = payid;
            AdPayCallback._pay = payStr;
        }
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("doCharge", new object[] { payid, payStr });
    }

    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", new object[] { msg });
    }


    public static int gameReward = 1;
    public static string iconName = "";
    public static string pushName = "";
    
    public void ShowPushPicture(string imgName, string position, int x, int y, int w, int h)
    {
        Debug.Log("+++ ShowPushPicture:" + imgName);
        pushName = imgName;
        mAndroidAdClass.CallStatic("showLargeIcon", new object[] { imgName, position, x, y, w, h });
    }

    public void HidePushPicture()
    {
        Debug.Log("+++ HidePushPicture");
        pushName = "";
        mAndroidAdClass.CallStatic("hiddenLargeIcon", new object[] {});
    }


    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        Debug.Log("+++ ShowVideoIcon:" + imgName);
        iconName = imgName;
        mAndroidAdClass.CallStatic("showVideoIcon", new object[] { imgName, position, x, y, w, h, animation });
    }

    public void HideVideoIcon()
    {
        Debug.Log("+++ HideVideoIcon");
        iconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon", new object[] { });
    }


    /// <summary>
    /// Hides the native icon but keeps iconName, so CheckInVideoIconArea still queries Java for
    /// touches.
    /// </summary>
    public void PartHideViideoIcon()
    {
        Debug.Log("+++ Part hide icon");
        mAndroidAdClass.CallStatic("hiddenVideoIcon", new object[] { });
    }

    public bool CheckInVideoIconArea()
    {
        // With no icon recorded it returns false; only the first touch in its Began phase is sent,
        // so a press is tested once, in screen pixels.
        if (iconName.Equals(""))
            return false;
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", new object[] { x, y });
                Debug.Log("*** CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
                return flag;
            }
        return false;
    }

    private static readonly float cd = 60.0f;
    private static float lastIcon = 0.0f;
    /// <summary>
    /// Returns true at most once per 60 seconds of real time; lastIcon starts at 0, so the first
    /// true needs more than 60 s since startup, e.g. true at 61 s, then false until after 121 s.
    /// </summary>
    public bool IfShowIcon()
    {
        if (Time.realtimeSinceStartup - lastIcon > cd)
        {
            lastIcon = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }


    public void GetIntegralWallInfo()
    {

        int car4 = PlayerPrefs.GetInt("car4", 0);
        int car5 = PlayerPrefs.GetInt("car5", 0);
        int car6 = PlayerPrefs.GetInt("car6", 0);
        int car7 = PlayerPrefs.GetInt("car7", 0);
        // The car4 to car7 values are paired with labels 2 to 5, so car5 = 1 with the others 0
        // sends "2_0,3_1,4_0,5_0".
        string str = "2_" + car4 + ",3_" + car5 + ",4_" + car6 + ",5_" + car7;
        Debug.Log("+++ Send IntegralWall Info:" + str);
        mAndroidAdClass.CallStatic("checkIntegralWall", new object[] { str });
    }

  
    public string currentIntegral = "";
    public void ShowDoubleIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        Debug.Log("+++ ShowDoubleIcon:" + imgName);
        // currentIntegral gates CheckVideoIconClickDouble; nothing in this class clears it.
        currentIntegral = imgName;
        mAndroidAdClass.CallStatic("showDoubleIcon", new object[] { imgName, position, x, y, w, h, animation });
    }

    public void ShowIntegralWall()
    {
        Debug.Log("+++ showIntegralWall");
        mAndroidAdClass.CallStatic("showIntegralWall", new object[] { });
    }

    public bool CheckVideoIconClickDouble()
    {
        if(currentIntegral == "")
            return false;
        if (Input.touchCount > 0)
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClickDouble", new object[] { x, y });
                Debug.Log("+++ checkVideoIconClickDouble : x: " + x + " y: " + y + "flag: " + flag);
                return flag;
            }
        return false;
    }

    private string prefs_str1 = "prize1";
    private string prefs_str2 = "prize2";
    private readonly string PRIZE_NAME1 = "TENDER LOVE";
    private readonly string PRIZE_NAME2 = "RAGE ROVER";
    public void ShowWeaponIcon()
    {
        string weapon1 = "bike4_icon";
        string weapon2 = "bike10_icon";
        int prize1 = PlayerPrefs.GetInt(prefs_str1, 3);
        int prize2 = PlayerPrefs.GetInt(prefs_str2, 5);
        // Prize counts default to 3 and 5; the first prize's icon shows until its count reaches 0,
        // then the second's, and the count is appended, e.g. "bike4_icon3"; with both at 0 nothing
        // is shown.
        if (prize1 > 0)
        {
            ShowVideoIcon(weapon1 + prize1);
        }
        else if (prize2 > 0)
        {
            ShowVideoIcon(weapon2 + prize2);
        }
    }

    public void VideoCallback_Weapon(Action act)
    {
        int prize1 = PlayerPrefs.GetInt(prefs_str1, 3);
        int prize2 = PlayerPrefs.GetInt(prefs_str2, 5);
        // Each watched video lowers the active counter: from 3 it saves 2, toasts "left:2" and
        // shows "bike4_icon2"; stepping from 1 to 0 runs act and hides the icon; with both
        // counters at 0 nothing happens.
        if (prize1 > 1)
        {
            PlayerPrefs.SetInt(prefs_str1, prize1 - 1);
            Instance.Toast("The bike " + PRIZE_NAME1 + " left:" + (prize1 - 1) + " to unlock!");
            Instance.ShowWeaponIcon();
        }
        else if (prize1 == 1)
        {
            PlayerPrefs.SetInt(prefs_str1, prize1 - 1);
            act();
            HideVideoIcon();
        }
        else if (prize2 > 1)
        {
            PlayerPrefs.SetInt(prefs_str2, prize2 - 1);
            Instance.Toast("The bike " + PRIZE_NAME2 + " left:" + (prize2 - 1) + " to unlock!");
            Instance.ShowWeaponIcon();
        }
        else if (prize2 == 1)
        {
            PlayerPrefs.SetInt(prefs_str2, prize2 - 1);
            act();
            HideVideoIcon();
        }
    }
    
    public bool startShow = false;
    public bool stopShow = false;
    private string loadingImg1 = "loading1_icon";
    private string loadingImg2 = "loading2_icon";
    /// <summary>
    /// These only set the public flags, which other code reads.
    /// </summary>
    public void StartShowLoading()
    {
        this.startShow = true;
        this.stopShow = false;
    }
    public void StopShowLoading()
    {
        this.startShow = false;
        this.stopShow = true;
    }
    public void ShowLoadingImg()
    {
        // Steps loading1_icon to loading2_icon; once loading2 is shown further calls change
        // nothing, and any non-loading icon is replaced by loading1.
        if (!iconName.Contains("loading"))
        {
            ShowVideoIcon(loadingImg1);
        }
        else
        {
            if (iconName.Equals(loadingImg1))
                ShowVideoIcon(loadingImg2);
        }
    }

    public static long GetLocalTime()
    {
        // Both operands are local times, so the difference counts seconds from the epoch as
        // converted by the current time zone.
        System.DateTime mTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        return (long)(System.DateTime.Now - mTime).TotalSeconds;
    }
    public static long GetFakeServerTime()
    {
        DateTime origin = new DateTime(1970, 1, 1);
        // Ticks are 100 ns units, so dividing by 10,000,000 gives seconds; local now against an
        // unconverted epoch means the zone offset is included.
        return (System.DateTime.Now.Ticks - origin.Ticks) / 10000000;
    }

    public bool IsCanShowDailyBonus()
    {
        // After seven claims it never shows again; with no stored date it shows; otherwise it
        // shows whenever the calendar date differs from the stored one, however few hours have
        // passed.
        if (PlayerPrefs.GetInt("BonusDay", 0) > 6)
            return false;
        System.DateTime nowTime = System.DateTime.Now;
        string dateTimeString = PlayerPrefs.GetString("DateTime", "");
        if (dateTimeString == "")
            return true;
        System.DateTime oldTime = System.DateTime.Parse(dateTimeString);
        return (nowTime.Year != oldTime.Year || nowTime.Month != oldTime.Month || nowTime.Day != oldTime.Day);
    }
    public int GetDailyBonusDay()
    {
        return PlayerPrefs.GetInt("BonusDay", 0);
    }
    public void SetDailyBonusDayAndTime()
    {
        // Call this after granting a bonus: it stores the claim time and raises the claim count
        // read by GetDailyBonusDay.
        PlayerPrefs.SetString("DateTime", System.DateTime.Now.ToString());
        int bonusDay = PlayerPrefs.GetInt("BonusDay", 0);
        bonusDay++;
        PlayerPrefs.SetInt("BonusDay", bonusDay);
    }


    private string lockIcon = "";
    public void LockCurrentIcon()
    {
        Debug.Log("+++ Lock icon:" + iconName);
        // The locked name stays set after UnlockCurrentIcon, so later unlocks re-show the same
        // icon.
        lockIcon = iconName;
    }

    public void UnlockCurrentIcon()
    {
        Debug.Log("+++ Show lock icon:" + iconName);
        if (!lockIcon.Equals(""))
            ShowVideoIcon(lockIcon);
    }

    public IEnumerator IEShowDelayIcon(string str)
    {
        // This class is not a MonoBehaviour, so a component must start this with StartCoroutine;
        // after 60 s the "coin_main" prefix picks the coin_main layout in ShowVideoIcon.
        yield return new WaitForSeconds(60.0f);
        Instance.ShowVideoIcon("coin_main" + str);
    }
    public bool OnBtnClick(GameObject button)
    {
        string buttonName = button.name;
        Debug.Log("+ _ + Click " + buttonName);
        // Returns false for three named buttons and true for every other name.
        switch (buttonName)
        {
            case "Button - Social":
                return false;
            case "Button - Syncronize":
                return false;
            case "chatButton":
                return false;
            default:
                return true;
        }
    }

    public void ShowVideoRewardDlg(string words, int coin)
    {
        // words is joined to the format string before formatting, so braces inside words are read
        // as format items; "You got " with 50 gives "You got 50".
        Toast(string.Format(words + "{0}", coin));
    }

    public void ShowVideoIcon(string imgName)
    {
        // The first substring match picks the position code and rectangle, so "coin_main2" gets
        // "36" at 8,13 sized 300 by 103, while loading and bike icons fall through to "14".
        if (imgName.Contains("coin_icon"))
        {
            ShowVideoIcon(imgName, "34", 10, 1, 300, 103, false);
        }
        else if (imgName.Contains("gold_icon"))
        {
            ShowVideoIcon(imgName, "35", 10, 1, 300, 103, false);
        }
        else if (imgName.Contains("coin_main"))
        {
            ShowVideoIcon(imgName, "36", 8, 13, 300, 103, false);
        }
        else if (imgName.Contains("car1_icon") || imgName.Contains("car9_icon"))
        {
            ShowVideoIcon(imgName, "19", 90, 15, 246, 111, false);
        }
        else
        {
            ShowVideoIcon(imgName, "14", 50, 100, 680, 110, false);
        }
    }

    public void ShowPushPicture(string imgName)
    {
        // Only names containing penta_icon are shown; other names are ignored and pushName is
        // unchanged.
        if (imgName.Contains("penta_icon"))
            ShowPushPicture(imgName, "33", 50, 50, 763, 475);
    }

    public bool ClickTheSDKImg(string img)
    {
        // Exact name match, whereas ClickVagueImg accepts a substring; both call Java through
        // CheckInVideoIconArea on a new touch.
        if (CheckInVideoIconArea())
            return img == iconName;
        else
            return false;
    }

    public bool ClickVagueImg(string img)
    {
        if (CheckInVideoIconArea())
            return iconName.Contains(img);
        else
            return false;
    }

    public void PrintChild(Transform trans)
    {
        string ch = "";
        foreach(Transform t in trans)
        {
            ch += t.name + "\n";
        }
        Debug.Log("+++ GameObject " + trans.name + " children:" + ch);
    }

    public void PrintObjectComponents(GameObject go)
    {
        Component[] components = go.GetComponentsInChildren<Component>();
        string coms = "";
        foreach (Component component in components)
        {
            coms += component.GetType() + "\n";
        }
        Debug.Log("+++ GameObject " + go.name + " Components:" + coms);
    }

    public void HideGameObjectByName(GameObject go, string[] name)
    {
        // Only direct children are checked, not deeper descendants.
        foreach (Transform t in go.transform)
        {
            foreach (string s in name)
            {
                if (s.Equals(t.name))
                {
                    Debug.Log("+++ Hide child:"+s);
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    public void RandomMulty()
    {
        // Range(1, 11) yields 1 to 10, so 1 to 7 give reward 1 (70 percent) and 8 to 10 give 4 (30
        // percent).
        if (UnityEngine.Random.Range(1, 11) < 8)
        {
            gameReward = 1;
        }
        else
        {
            gameReward = 4;
        }
    }
    public string SetText(string text, string value, string returnText)
    {
        if (text.Equals(value))
            return returnText;
        else
            return text;
    }
    public int GetMaxCarIndex(int index)
    {
        // Keeps the highest index seen: with 3 stored, index 5 saves and returns 5, while index 2
        // returns 3.
        int max = PlayerPrefs.GetInt("UnlockCar", 0);
        if (index > max)
        {
            PlayerPrefs.SetInt("UnlockCar", index);
            return index;
        }
        else
        {
            return max;
        }
    }
}
