/*
 * Tests the bridge between the game and its ad, analytics, ranking and home-key SDKs, seen through
 * the java and sdk lines they write to Out. Launch initialises each SDK, and home-key events
 * decide whether the next focus return shows an interstitial. CallBackManager stores CallBackInfo
 * objects under string keys, and ad callback commands address them by key. A final group checks
 * shared helpers: events, singletons, the timer, button tints, the camera anchor and camera shake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStub;
using Xunit;

public class SdkTests : GameTest
{
    // SDK bridge
    [Fact]
    public void SdkStartsAndShowsAnInterstitialOnResumeAfterTheHomeKey()
    {
        Launch();
        // A plain focus cycle with no home-key event shows no interstitial.
        Run("wait 0.1", "focus off", "focus on");
        foreach (string start in new[] { "umeng: start", "vungle: init", "TJHomeWatcherReceiver.Init()", "TJBatmobi.Init(", "TJBusinessReceiver.Init()", "TJGooglePlay.Init()" })
            Assert.Contains(start, Out);
        Assert.DoesNotContain("ShowInterstitial", Out);
        // After Homekey the first focus return unregisters the receiver and shows one
        // interstitial. The second cycle adds none.
        Run("homekey Homekey", "focus off", "focus on", "focus off", "focus on");
        Assert.Contains("java: com.tj.sdk.TJHomeWatcherReceiver.UnregisterHomeKeyReceiver()", Out);
        const string interstitial = "java: com.tj.sdk.TJFacebookAD.ShowInterstitial(id";
        // Splitting Out on the marker yields one more part than there are occurrences, so the
        // count is the length minus 1.
        Assert.Equal(1, Out.Split(interstitial).Length - 1);
        // ActivitySwitch arms it again, so one more cycle brings the count to 2.
        Run("homekey ActivitySwitch", "focus off", "focus on");
        Assert.Equal(2, Out.Split(interstitial).Length - 1);
        bool rewarded = false;
        CallBackInfo info = new CallBackInfo();
        info.Add(TJVungle.ADResult.ShowSuccess.ToString(), () => rewarded = true);
        // The ShowSuccess action runs before ShowIncentivized returns.
        TJSDK.ShowIncentivized(info);
        Assert.True(rewarded);
        TJSDK.ShowRanking("Level_1");
        TJSDK.ShowBanner(true);
        Assert.Contains("java: com.tj.sdk.TJGooglePlay.ShowLeaderboards(Level_1)", Out);
        Assert.Contains("java: com.tj.sdk.TJFacebookAD.ShowBanner(True)", Out);
    }

    [Fact]
    public void AdCallbacksRunTheirKeysResultAndClearOnlyWhenDone()
    {
        Launch();
        Run("wait 0.1");
        List<string> got = new List<string>();
        CallBackInfo info = new CallBackInfo();
        info.Set(CallBackManager.ADResult.开始展示.ToString(), () => got.Add("start"));
        info.Set(CallBackManager.ADResult.关闭.ToString(), () => got.Add("close"));
        string key = CallBackManager.Set(info);
        // Each command is type|event|key. The second OnDismissed adds nothing, and the key no
        // longer returns info, so the entry is cleared on close.
        Run("adcallback Interstitial|StartShow|" + key, "adcallback Interstitial|OnDismissed|" + key, "adcallback Interstitial|OnDismissed|" + key);
        Assert.Equal(new[] { "start", "close" }, got);
        Assert.NotSame(info, CallBackManager.Get(key, false));
        string other = CallBackManager.Set(info);
        // Get with false leaves the entry in place. The plain Get returns it once and then removes
        // it.
        Assert.Same(info, CallBackManager.Get(other, false));
        Assert.Same(info, CallBackManager.Get(other));
        Assert.NotSame(info, CallBackManager.Get(other));
        Run("adcallback Banner|OnError|no fill");
        Assert.Contains("error = no fill", Out);
    }

    [Fact]
    public void HomeKeyAndActivitySwitchReachTheListenersButLockDoesNot()
    {
        Launch();
        int heard = 0;
        TJHomeWatcherReceiver.OnHomekey += () => heard++;
        // Only Homekey and ActivitySwitch raise OnHomekey. Lock and Assist do not, which gives 2.
        Run("homekey Lock", "homekey ActivitySwitch", "homekey Homekey", "homekey Assist");
        Assert.Equal(2, heard);
    }

    [Fact]
    public void RewardedVideoOffAndroidSucceedsAtOnceWithoutAnAd()
    {
        // Off Android the reward runs at once and nothing is logged for vungle.
        Engine.platform = RuntimePlatform.WindowsEditor;
        bool rewarded = false;
        CallBackInfo info = new CallBackInfo();
        info.Add(TJVungle.ADResult.ShowSuccess.ToString(), () => rewarded = true);
        TJSDK.ShowIncentivized(info);
        Assert.True(rewarded);
        Assert.DoesNotContain("vungle", Out);
    }

    // Helpers: events, singletons, timer, button colours, camera anchor
    [Fact]
    public void HelpersEventsSingletonsTimerButtonsAndAnchor()
    {
        Launch();
        Run("wait 4");
        int revived = 0;
        GameEvent.Instance.Revive += () => revived++;
        // Raising the event through Singleton<GameEvent> reaches a handler added through
        // GameEvent.Instance.
        Singleton<GameEvent>.Instance.revive();
        Assert.Equal(1, revived);
        GameCenterMgr ranks = MonoSingleton<GameCenterMgr>.Instance;
        bool done = false;
        // A 0.5 s delay has not fired after 0.3 s but has fired after 0.6 s.
        Timer.DelayToDo(() => done = true, 0.5f);
        Run("wait 0.3");
        Assert.False(done);
        Run("wait 0.3");
        Assert.True(done);
        tk2dUIItem share = Get<tk2dUIItem>("shareBtn");
        tk2dSprite background = Get<tk2dSprite>("btnBG");
        // Pressing tints btnBG to red 0.95, compared to 3 decimal places, and releasing restores
        // white.
        share.Down();
        Assert.Equal(0.95f, background.color.r, 3);
        share.Up();
        Assert.Equal(Color.white, background.color);
        Assert.Same(Get<tk2dCamera>("MainCamera"), Get<tk2dCameraAnchor>("Anchor").anchorCamera);
        Run("press NewUI EnterSelectLevel", "wait 1", "click levelBtns0", "wait 1.5");
        // The GameCenterMgr instance is the same object after entering a level.
        Assert.Same(ranks, MonoSingleton<GameCenterMgr>.Instance);
    }

    [Fact]
    public void CameraShakesAroundItsRestAndSettlesBack()
    {
        Level(1);
        CameraMove_zh cam = CameraMove_zh.Instance;
        Vector3 rest = cam.transform.position;
        // After 0.1 s the camera is off its rest position by less than 0.71. After 0.2 s more it
        // is exactly back at rest.
        cam.ShakeCamera(0.5f, 0.1f);
        Run("wait 0.1");
        Assert.NotEqual(rest, cam.transform.position);
        Assert.InRange(Vector3.Distance(rest, cam.transform.position), 0f, 0.71f);
        Run("wait 0.2");
        Assert.Equal(rest, cam.transform.position);
    }
}
