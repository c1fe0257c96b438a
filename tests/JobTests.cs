/*
 * xUnit tests drive Evledex4Unity against the SDK and engine classes in stubs/ and read back what
 * the SDK classes kept in their static fields. Ad and pay answers come back in the same call: the
 * SDK class calls UnitySendMessage, which finds the callback component by its game object name and
 * invokes handleResult. Engine state, SDK fields and prefs are static and outlive a test, so
 * parallel runs are off and each test starts by wiping PlayerPrefs and the paid flag. The SDK
 * fields are not reset, so some tests clear a field or hide the icon before asserting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.sdkUnity;
using pay.unity;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for every test, so this field and the constructor run before
    /// each one.
    /// </summary>
    private readonly Evledex4Unity bridge = Evledex4Unity.Instance;

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        // Billing answers unpaid unless a test turns this on.
        UnityPayAbuse.paid = false;
    }

    private static void TouchAt(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        // Replaces the whole touch list, so touchCount is 1 and GetTouch(0) is this touch.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
    }

    [Fact]
    public void StartHandsTheCallbackObjectsToBothSdks()
    {
        // Nothing is called first, so the handles must already be set once the bridge has been
        // obtained.
        Assert.Equal("AdVideoCallBack", UnityApiAbuse.handle);
        Assert.Equal("PayCallback", UnityPayAbuse.handle);
        Assert.Equal("AdVideoCallBack", AdVideoCallBack.Instance.gameObject.name);
        Assert.Equal("PayCallback", AdPayCallback.Instance.gameObject.name);
    }

    [Fact]
    public void BannerAndFullScreenAdShowUnlessAdFree()
    {
        bridge.ShowBanner("top");
        bridge.ShowFullScreenAd("pause");
        Assert.Equal("top", UnityApiAbuse.banner);
        Assert.Equal("pause", UnityApiAbuse.fullAd);
        bridge.CloseBanner();
        Assert.Null(UnityApiAbuse.banner);

        // Cleared by hand: the field still holds "pause" from above, which would hide whether the
        // ad-free call showed anything.
        UnityApiAbuse.fullAd = null;
        // With AD_FREE at 1 both calls are expected to show nothing, so the banner closed above
        // stays null.
        PlayerPrefs.SetInt(Evledex4Unity.AD_FREE, 1);
        bridge.ShowBanner("top");
        bridge.ShowFullScreenAd("pause");
        Assert.Null(UnityApiAbuse.banner);
        Assert.Null(UnityApiAbuse.fullAd);
    }

    [Fact]
    public void RewardedVideoRunsTheGameCallbackOnce()
    {
        int runs = 0;
        AdVideoCallBack.Instance.SetCallback(() => runs++);
        // An empty result and a first field of "0" both leave the action stored, so runs stays 0.
        AdVideoCallBack.Instance.handleResult("");
        AdVideoCallBack.Instance.handleResult("0,coin");
        Assert.Equal(0, runs);
        // The video SDK reports "1,coin" at once; the first report runs and clears the action, so
        // the second show finds none and runs stays 1.
        bridge.ShowVideoAd("coin");
        bridge.ShowVideoAd("coin");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void BikesUnlockOnTheirLastVideo()
    {
        int unlocked = 0;
        bridge.ShowWeaponIcon();
        Assert.Equal("bike4_icon3", UnityApiAbuse.videoIcon.name);
        // The icon's last digit follows the videos still needed: icon3, then left:2 after one
        // video, icon1 after two, and the third unlocks the bike and hides the icon.
        bridge.VideoCallback_Weapon(() => unlocked++);
        Assert.Equal("The bike TENDER LOVE left:2 to unlock!", UnityApiAbuse.alert);
        bridge.VideoCallback_Weapon(() => unlocked++);
        Assert.Equal("bike4_icon1", UnityApiAbuse.videoIcon.name);
        bridge.VideoCallback_Weapon(() => unlocked++);
        Assert.Equal(1, unlocked);
        Assert.Null(UnityApiAbuse.videoIcon);

        bridge.ShowWeaponIcon();
        Assert.Equal("bike10_icon5", UnityApiAbuse.videoIcon.name);
        // With prize2 set to 2, the test expects one video to leave 1 and the third call to unlock
        // the bike, so unlocked reaches 2.
        PlayerPrefs.SetInt("prize2", 2);
        bridge.VideoCallback_Weapon(() => unlocked++);
        Assert.Equal("The bike RAGE ROVER left:1 to unlock!", UnityApiAbuse.alert);
        bridge.VideoCallback_Weapon(() => unlocked++);
        bridge.VideoCallback_Weapon(() => unlocked++);
        Assert.Equal(2, unlocked);
        Assert.Null(UnityApiAbuse.videoIcon);
    }

    [Fact]
    public void PayByIdRunsTheCallbackOnlyWhenPaid()
    {
        int bought = -1;
        AdPayCallback.Instance.SetCallback((int id) => bought = id);
        // Unpaid, the SDK answers "0,4", which must not run the action; an empty result must not
        // either.
        bridge.Pay(4);
        AdPayCallback.Instance.handleResult("");
        Assert.Equal(-1, bought);
        UnityPayAbuse.paid = true;
        // Paid, "1,4" comes back and the action gets 4.
        bridge.Pay(4);
        Assert.Equal(4, bought);
    }

    [Fact]
    public void PayByProductNameHandsBothCallbacksWhatWasBought()
    {
        int index = -1;
        string name = null;
        UnityPayAbuse.paid = true;
        AdPayCallback.Instance.SetCallback((int id) => index = id);
        // The string action does not replace the int action: both are expected to fire for one
        // purchase.
        AdPayCallback.Instance.SetCallback((string product) => name = product);
        // product_11 is expected to give no index, product_3 index 2 and its name.
        bridge.Pay("product_11");
        Assert.Equal(-1, index);
        bridge.Pay("product_3");
        Assert.Equal(2, index);
        Assert.Equal("product_3", name);
    }

    [Fact]
    public void ShareOnceADay()
    {
        int shares = UnityApiAbuse.shares;
        // Only the first share of the day reaches the SDK; the second is answered with a toast.
        bridge.ShareFB();
        bridge.ShareFB();
        Assert.Equal(shares + 1, UnityApiAbuse.shares);
        Assert.Equal("Had shared today", UnityApiAbuse.alert);
    }

    [Fact]
    public void ExitGameAsksForTheExitDialog()
    {
        bridge.ExitGame();
        Assert.Equal("Are you sure to exit game?", UnityApiAbuse.exitDialog);
    }

    [Fact]
    public void ToastsShowTheirWords()
    {
        bridge.Toast("Hello");
        Assert.Equal("Hello", UnityApiAbuse.alert);
        bridge.ShowVideoRewardDlg("You got coins: ", 50);
        Assert.Equal("You got coins: 50", UnityApiAbuse.alert);
    }

    [Theory]
    [InlineData("coin_icon2", "34")]
    [InlineData("gold_icon", "35")]
    [InlineData("coin_main1", "36")]
    [InlineData("car1_icon", "19")]
    [InlineData("car9_icon", "19")]
    [InlineData("bike4_icon3", "14")]
    public void VideoIconPlaceFollowsItsName(string name, string position)
    {
        // Each name is expected to pick the SDK position shown beside it; car1_icon and car9_icon
        // share one.
        bridge.ShowVideoIcon(name);
        Assert.Equal(name, Evledex4Unity.iconName);
        Assert.Equal(position, UnityApiAbuse.videoIcon.position);
    }

    [Fact]
    public void TouchCountsOnlyWhenItBeginsInsideTheShownIcon()
    {
        // The icon rectangle from this show is expected to hold (100, 50) but not (400, 50).
        bridge.ShowVideoIcon("coin_icon1");
        TouchAt(100, 50);
        Assert.True(bridge.CheckInVideoIconArea());
        // ClickTheSDKImg needs the exact shown name, while ClickVagueImg is expected to match
        // coin_icon1 from coin_icon.
        Assert.True(bridge.ClickTheSDKImg("coin_icon1"));
        Assert.False(bridge.ClickTheSDKImg("coin_icon"));
        Assert.True(bridge.ClickVagueImg("coin_icon"));
        // Same point, but a Moved touch does not count: only a touch that begins does.
        TouchAt(100, 50, TouchPhase.Moved);
        Assert.False(bridge.CheckInVideoIconArea());
        TouchAt(400, 50);
        Assert.False(bridge.ClickVagueImg("coin_icon"));

        // A partial hide keeps iconName but stops touches counting; a full hide empties the name.
        bridge.PartHideViideoIcon();
        Assert.Equal("coin_icon1", Evledex4Unity.iconName);
        TouchAt(100, 50);
        Assert.False(bridge.CheckInVideoIconArea());
        bridge.HideVideoIcon();
        Assert.Equal("", Evledex4Unity.iconName);
        Assert.False(bridge.CheckInVideoIconArea());
    }

    [Fact]
    public void LockedIconComesBackOnUnlock()
    {
        bridge.ShowVideoIcon("gold_icon");
        // UnlockCurrentIcon is expected to bring back the locked gold_icon in place of coin_main.
        bridge.LockCurrentIcon();
        bridge.ShowVideoIcon("coin_main");
        bridge.UnlockCurrentIcon();
        Assert.Equal("gold_icon", UnityApiAbuse.videoIcon.name);
    }

    [Fact]
    public void IconsWaitAMinute()
    {
        // Under a minute since startup, so no icon; two minutes back allows one, and an immediate
        // second call is refused.
        Assert.False(bridge.IfShowIcon());
        Time.startup = DateTime.Now.AddMinutes(-2);
        Assert.True(bridge.IfShowIcon());
        Assert.False(bridge.IfShowIcon());

        // Hidden first, since the icon field may still hold an icon from earlier in this test.
        bridge.HideVideoIcon();
        // Stepped by hand: the first MoveNext yields the wait with no icon yet, the second ends
        // after showing coin_main with the given suffix.
        IEnumerator delay = bridge.IEShowDelayIcon("2");
        Assert.True(delay.MoveNext());
        Assert.IsType<WaitForSeconds>(delay.Current);
        Assert.Null(UnityApiAbuse.videoIcon);
        Assert.False(delay.MoveNext());
        Assert.Equal("coin_main2", UnityApiAbuse.videoIcon.name);
    }

    [Fact]
    public void PushPictureOnlyForPentaIcons()
    {
        // coin_icon is expected to show nothing; penta_icon1 shows at "33" and is remembered until
        // hidden.
        bridge.ShowPushPicture("coin_icon");
        Assert.Null(UnityApiAbuse.pushPicture);
        bridge.ShowPushPicture("penta_icon1");
        Assert.Equal("33", UnityApiAbuse.pushPicture.position);
        Assert.Equal("penta_icon1", Evledex4Unity.pushName);
        bridge.HidePushPicture();
        Assert.Null(UnityApiAbuse.pushPicture);
        Assert.Equal("", Evledex4Unity.pushName);
    }

    [Fact]
    public void IntegralWallInfoAndDoubleIcon()
    {
        PlayerPrefs.SetInt("car4", 1);
        PlayerPrefs.SetInt("car6", 1);
        bridge.GetIntegralWallInfo();
        // The pairs 2_1 and 4_1 line up with car4 and car6 being set, so each index is the car
        // number less 2.
        Assert.Equal("2_1,3_0,4_1,5_0", UnityApiAbuse.integralWall);
        bridge.ShowIntegralWall();
        Assert.True(UnityApiAbuse.integralWallShown);

        // Icon.Contains includes its edges, so this icon covers x 0 to 100 and y 0 to 50: (50, 25)
        // hits and (150, 25) misses.
        bridge.ShowDoubleIcon("double_icon", "20", 0, 0, 100, 50, false);
        TouchAt(50, 25);
        Assert.True(bridge.CheckVideoIconClickDouble());
        TouchAt(150, 25);
        Assert.False(bridge.CheckVideoIconClickDouble());
    }

    [Fact]
    public void LoadingShowsItsTwoImagesInTurn()
    {
        bridge.StartShowLoading();
        Assert.True(bridge.startShow && !bridge.stopShow);
        bridge.HideVideoIcon();
        bridge.ShowLoadingImg();
        Assert.Equal("loading1_icon", UnityApiAbuse.videoIcon.name);
        // Successive calls are expected to switch between loading1_icon and loading2_icon.
        bridge.ShowLoadingImg();
        Assert.Equal("loading2_icon", UnityApiAbuse.videoIcon.name);
        bridge.StopShowLoading();
        Assert.True(bridge.stopShow && !bridge.startShow);
    }

    [Fact]
    public void DailyBonusOnceADayForSevenDays()
    {
        // After the bonus is taken the day is 1 and a second show is refused; a DateTime a day or
        // a year old allows it again up to day 6, and day 7 ends the bonus.
        Assert.True(bridge.IsCanShowDailyBonus());
        bridge.SetDailyBonusDayAndTime();
        Assert.Equal(1, bridge.GetDailyBonusDay());
        Assert.False(bridge.IsCanShowDailyBonus());
        // Stored as DateTime.ToString() text, the form the bridge is expected to read back.
        PlayerPrefs.SetString("DateTime", DateTime.Now.AddDays(-1).ToString());
        PlayerPrefs.SetInt("BonusDay", 6);
        Assert.True(bridge.IsCanShowDailyBonus());
        PlayerPrefs.SetString("DateTime", DateTime.Now.AddYears(-1).ToString());
        Assert.True(bridge.IsCanShowDailyBonus());
        PlayerPrefs.SetInt("BonusDay", 7);
        Assert.False(bridge.IsCanShowDailyBonus());
    }

    [Fact]
    public void SocialButtonsAreFilteredOut()
    {
        // Names about social, sync or chat are expected to be refused and other buttons accepted.
        Assert.False(bridge.OnBtnClick(new GameObject { name = "Button - Social" }));
        Assert.False(bridge.OnBtnClick(new GameObject { name = "Button - Syncronize" }));
        Assert.False(bridge.OnBtnClick(new GameObject { name = "chatButton" }));
        Assert.True(bridge.OnBtnClick(new GameObject { name = "Button - Play" }));
    }

    [Fact]
    public void SceneInspectionListsAndHidesChildren()
    {
        GameObject root = new GameObject { name = "root" };
        GameObject a = new GameObject { name = "a" };
        GameObject b = new GameObject { name = "b" };
        a.transform.SetParent(root.transform);
        b.transform.SetParent(root.transform);
        // b gets a MonoBehaviour besides its Transform, so root's component list over its children
        // holds three Transforms and one MonoBehaviour.
        b.AddComponent<MonoBehaviour>();
        // The stub's Debug.Log writes to Console, so the output is captured here and restored
        // before the asserts.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        bridge.PrintChild(root.transform);
        bridge.PrintObjectComponents(root);
        Console.SetOut(console);
        Assert.Contains("GameObject root children:a\nb\n", output.ToString());
        Assert.Contains("GameObject root Components:UnityEngine.Transform\nUnityEngine.Transform\nUnityEngine.Transform\nUnityEngine.MonoBehaviour\n", output.ToString());

        // Only b, named in the list, is expected to be deactivated.
        bridge.HideGameObjectByName(root, new[] { "b" });
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
    }

    [Fact]
    public void GameHelpers()
    {
        HashSet<int> rewards = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            // Over 200 draws the rewards are expected to be exactly 1 and 4, each seen at least
            // once.
            bridge.RandomMulty();
            rewards.Add(Evledex4Unity.gameReward);
        }
        Assert.Equal(new HashSet<int> { 1, 4 }, rewards);
        // SetText is expected to swap the text only when it equals the second argument.
        Assert.Equal("Done", bridge.SetText("Go", "Go", "Done"));
        Assert.Equal("Stop", bridge.SetText("Stop", "Go", "Done"));
        Assert.Equal(3, bridge.GetMaxCarIndex(3));
        Assert.Equal(3, bridge.GetMaxCarIndex(1));

        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // GetFakeServerTime is expected to be local time shifted by this UTC offset in seconds;
        // both are checked within two seconds of now.
        long offset = (long)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
        Assert.InRange(Evledex4Unity.GetLocalTime(), now - 2, now + 2);
        Assert.InRange(Evledex4Unity.GetFakeServerTime() - offset, now - 2, now + 2);
    }
}
