/*
 * Tests ad pacing and playback on the scene each test builds. Results are read from what the ad
 * code logs, or from whether the AdTest panel is active. Trigger captures the console output of
 * one InterstitialAdManager.Trigger call, so an ad counts as shown when that output holds the
 * shown line. Seconds pass only through Engine.Step. VideoTests shares one VideoAd, first loaded
 * in its static constructor, across its tests.
 */
using System.Collections.Generic;
using miretor;
using UnityEngine;
using Xunit;

public class AdTests : SceneTest
{
    private const string Shown = "[AdSDK] interstitial shown";

    private static string Trigger()
    {
        return Logged(InterstitialAdManager.Instance.Trigger);
    }

    [Fact]
    public void InterstitialPacingStartsAfterLevelOneOnTheFirstLaunchAndShowsAnAd()
    {
        // With level one complete and current, the board event starts the pacing. Fifty-one
        // seconds later, one Trigger loads, shows and closes an ad, in that order.
        Archive.Instance.completeLevel = 1;
        Level.currentLevel = 1;
        SEventSystem.Instance.Publish("on_destroy_items");

        Assert.DoesNotContain(Shown, Trigger());
        Engine.Step(51f);
        string log = Trigger();
        Assert.InRange(log.IndexOf("[AdSDK] interstitial loaded"), 0, log.IndexOf(Shown));
        Assert.Contains("> 插屏广告 < 关闭", log);
    }

    [Fact]
    public void InterstitialPacingAtTheEdges()
    {
        InterstitialAdManager.Instance.Init();
        // Trace: 49 s after Init, two triggers show nothing, and 2 s more (51 s) is enough. After
        // that show 119 s is not enough, while after Reset 121 s is.
        Engine.Step(49f);
        Assert.DoesNotContain(Shown, Trigger() + Trigger());
        Engine.Step(2f);
        Assert.Contains(Shown, Trigger());

        Engine.Step(119f);
        Assert.DoesNotContain(Shown, Trigger());
        InterstitialAdManager.Instance.Reset();
        Engine.Step(121f);
        // With the ad loaded by hand first, the Trigger that shows it logs no load.
        AdSDK.interstitialAd.loadInterstitialAd(null);
        string log = Trigger();
        Assert.Contains(Shown, log);
        Assert.DoesNotContain("loaded", log);

        // Remote value interstitial at 0, or debug mode, makes Trigger log nothing at all.
        Singleton<RedEnvelopeHelper>.instance.SetConfig("interstitial", 0);
        Assert.Equal("", Trigger());
        Singleton<RedEnvelopeHelper>.instance.SetConfig("interstitial", 1);
        InitScript.Instance.IsDebug = true;
        Assert.Equal("", Trigger());
        InitScript.Instance.IsDebug = false;
        Engine.Step(51f);
        Assert.DoesNotContain(Shown, Trigger());

        // The setting is put back to 2 because SceneTest.Dispose leaves remote values as they are.
        Singleton<RedEnvelopeHelper>.instance.SetConfig("n", 3);
        Assert.DoesNotContain(Shown, Trigger());
        Singleton<RedEnvelopeHelper>.instance.SetConfig("n", 2);
    }

    [Fact]
    public void TestInterstitialShowsAdTestOnTheSecondTriggerAfter30Seconds()
    {
        // AdTest starts inactive and GameObject.Find skips inactive objects, so it is reached
        // through Transform.Find.
        GameObject adTest = GameObject.Find("CanvasPopup").transform.Find("AdTest").gameObject;
        InterstitialAd.Instance.Init();
        InterstitialAd.Instance.Trigger();
        Assert.False(adTest.activeSelf);
        Engine.Step(31f);
        InterstitialAd.Instance.Trigger();
        Assert.True(adTest.activeSelf);
    }

    [Fact]
    public void TestInterstitialPacingAtTheEdges()
    {
        GameObject adTest = GameObject.Find("CanvasPopup").transform.Find("AdTest").gameObject;
        InterstitialAd.Instance.Init();
        Engine.Step(29f);
        InterstitialAd.Instance.Trigger();
        InterstitialAd.Instance.Trigger();
        Assert.False(adTest.activeSelf);

        InterstitialAd.Instance.Reset();
        Engine.Step(599f);
        InterstitialAd.Instance.Trigger();
        Assert.False(adTest.activeSelf);
        InterstitialAd.Instance.Reset();
        Engine.Step(601f);
        InterstitialAd.Instance.Trigger();
        Assert.True(adTest.activeSelf);
    }
}

public class VideoTests : SceneTest
{
    private static readonly List<string> calls = new List<string>();
    private static readonly VideoAd video = new VideoAd();

    // The listener keeps the callbacks of the first load only: this is the process's first.
    static VideoTests()
    {
        video.loadVideo(() => calls.Add("loaded"), () => calls.Add("load failed"));
    }

    [Fact]
    public void VideoPlaysWithItsCallbacksAndAdjustEventsThenLoadsAgain()
    {
        video.loadVideo();
        Assert.True(video.isReady() && VideoAd.IsLoaded);
        calls.Clear();
        string log = Logged(() => video.showVideo(() => calls.Add("complete"), () => calls.Add("close"), () => calls.Add("reward")));
        // A play runs complete, reward, close, then the static constructor's load callback for the
        // next ad.
        Assert.Equal(new[] { "complete", "reward", "close", "loaded" }, calls);
        Assert.InRange(log.IndexOf("[Adjust] event VedioAds_ImpressionAll"), 0, log.IndexOf("[Adjust] event VedioAds_SuccessAll"));
        Assert.True(video.isReady());

        video.cleanad();
        Assert.False(video.isReady());
        calls.Clear();
        // Once cleaned, a show raises no callback and only logs the play failure.
        log = Logged(() => video.showVideo(() => calls.Add("complete"), () => calls.Add("close")));
        Assert.Empty(calls);
        Assert.Contains("onRewardedVideoAdPlayFail", log);
    }

    [Fact]
    public void LaterLoadsKeepTheFirstCallbacksAndACloseReloadsOnlyWhenNoneIsReady()
    {
        video.cleanad();
        calls.Clear();
        video.loadVideo(() => calls.Add("later loaded"));
        Assert.Equal(new[] { "loaded" }, calls);

        calls.Clear();
        video.showVideo(null, () => video.loadVideo());
        // One loaded is expected although the close handler loads as well.
        Assert.Equal(new[] { "loaded" }, calls);
    }
}
