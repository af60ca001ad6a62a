/*
 * Exercises the plugin layer against a scripted engine host: the loading screen and its null
 * variant, the single-network ad handler, the notification toggle, the UI base components and the
 * reward ad manager. Small recording classes take the place of the ad network, the notification
 * handler and the abstract UI bases, so each test can compare exact sequences of calls. Private
 * fields are filled by reflection through Set before frames run. Time moves only through Host
 * frame calls, each given a step such as 0.5, so the frame counts set the expected progress and
 * visibility. HeyzapHandler.Instance and WelbeVelManager are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using WelbeVel.Ads.Api;
using WelbeVel.Ads.Impl;
using WelbeVel.Analytics.Api;
using WelbeVel.LoadingScreen.Api;
using WelbeVel.Notifications.Api;
using WelbeVel.Notifications.UI;
using WelbeVel.UI.Api;
using Xunit;
using LS = WelbeVel.LoadingScreen.Impl.LoadingScreen;

public class PluginTests : GameTest
{
#pragma warning disable CS0067
    // An ad network that only records the calls; the test raises its events.
    class Net : IAdNetwork, IAdNetworkFactory
    {
        /// <summary>
        /// Every method appends a fixed label, with the tag after a space for the tagged overloads,
        /// so tests can compare the exact order of network calls.
        /// </summary>
        public List<string> Calls = new List<string>();
        /// <summary>
        /// The class never raises these events itself, hence the suppressed unused-event warning;
        /// Raise fires them by name.
        /// </summary>
        public event Action<string> OnBannerAdLoaded, OnBannerAdError, OnInterstitialAdAvailable, OnInterstitialAdFetchFailed,
            OnInterstitialAdShow, OnInterstitialAdShowFailed, OnInterstitialAdHide, OnRewardedVideoAdAvailable, OnRewardedVideoAdFetchFailed,
            OnRewardedVideoAdShow, OnRewardedVideoAdShowFailed, OnRewardedVideoAdHide, OnRewardedVideoAdResultComplete;
        /// <summary>
        /// Returns the same object, so a factory lookup under any name and arguments yields this
        /// recorder.
        /// </summary>
        public IAdNetwork GetService(string name, params object[] args) => this;
        public void ShowBannerAd() => Calls.Add("banner");
        public void HideBannerAd() => Calls.Add("hide banner");
        public void ShowInterstitialAd() => Calls.Add("show i");
        public void ShowInterstitialAd(string tag) => Calls.Add("show i " + tag);
        public void PreloadInterstitialAd() => Calls.Add("preload i");
        public void PreloadInterstitialAd(string tag) => Calls.Add("preload i " + tag);
        public void ShowRewardedVideoAds() => Calls.Add("show v");
        public void ShowRewardedVideoAds(string tag) => Calls.Add("show v " + tag);
        public void PreloadRewardedVideoAd() => Calls.Add("preload v");
        public void PreloadRewardedVideoAd(string tag) => Calls.Add("preload v " + tag);
    }
#pragma warning restore CS0067

    /// <summary>
    /// Tests set On directly, while Sets counts only writes through SetEnabledState; this lets the
    /// toggle tests tell a display refresh from a write.
    /// </summary>
    class Notes : INotificationHandler
    {
        public bool On; public int Sets;
        public bool GetEnabledState() => On;
        public void SetEnabledState(bool isEnabled) { On = isEnabled; Sets++; }
    }

    /// <summary>
    /// Btn counts OnClick and Tgl records each value passed to OnValueChanged, so tests can see
    /// whether the base still delivers input, and in which order relative to its public events.
    /// </summary>
    class Btn : ButtonBase { public int Clicks; protected override void OnClick() => Clicks++; }
    class Tgl : ToggleBase { public List<bool> Got = new List<bool>(); protected override void OnValueChanged(bool isOn) => Got.Add(isOn); }
    class Pic : ImageBase { }

    /// <summary>
    /// Writes a private instance field by name through reflection; a misspelled name makes GetField
    /// return null, so the call throws a NullReferenceException.
    /// </summary>
    static void Set(object o, string name, object v) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);

    // The persistent loading screen with its canvas, black overlay and background (hidden), started.
    static LS Screen(out GameObject[] parts)
    {
        // Each child is created inactive, stored in the private field of the same name and
        // returned in that order: parts[0] is the canvas, parts[1] the black overlay and parts[2]
        // the background.
        var ls = Add<LS>("LoadingScreen");
        parts = new[] { "_canvas", "_blackOverlay", "_background" }.Select(n =>
        {
            var p = Obj(n, parent: ls.gameObject);
            p.SetActive(false);
            Set(ls, n, p);
            return p;
        }).ToArray();
        // This frame lets the component run its start-up before the test calls it.
        Host.Frame(0.5f);
        return ls;
    }

    [Fact]
    public void J04_WelbeVelManager_BuildsTheDefaultServices()
    {
        var screen = new NullLoadingScreen();
        // Handing an instance to the handler is expected to fill its private fields with the
        // default scene loader, ad handler and analytics; the asserts also check that the manager
        // uses the same ad handler and analytics objects.
        WelbeVelManager.LoadingScreenHandler.SetLoadingScreenInstance(screen);
        var ads = F(screen, "_adHandler");
        Assert.IsType<SceneLoader>(F(screen, "_sceneLoader"));
        Assert.IsType<SingleAdvertisementHandler>(ads);
        Assert.Same(HeyzapHandler.Instance, F(ads, "_interstitialAd"));
        Assert.Same(ads, F(WelbeVelManager.Advertisement, "_adHandler"));
        Assert.Same(WelbeVelManager.AnalyticsHandler, F(screen, "_analyticsHandler"));
        // The default analytics writes to output, which is how the log line is observed.
        WelbeVelManager.AnalyticsHandler.LogScreen("Shop");
        Assert.Contains("Analytics - LogScreen Shop", Host.Output);
        Assert.IsType<NullLocalNotificationService>(F(WelbeVelManager.NotificationHandler, "_localNotification"));
        Assert.IsType<NullRemoteNotificationService>(F(WelbeVelManager.NotificationHandler, "_remoteNotification"));
    }

    [Fact]
    public void J05_LoadingScreen_ShowsLoadsHidesAndDropsASecondRequest()
    {
        var ls = Screen(out var p);
        var ads = new List<string>();
        Action<string> failed = ads.Add;
        // The handler is shared, so this subscription is removed after the frames; the single
        // 'default' entry means one failed interstitial show, tagged default, during the load.
        HeyzapHandler.Instance.OnInterstitialAdShowFailed += failed;
        ls.LoadSceneAndShowLoadingScreen("Kitchen", true);
        // Issued while Kitchen is still loading, so it is dropped: Bathroom is never logged.
        ls.LoadSceneAndShowLoadingScreen("Bathroom", true);
        Assert.All(p, x => Assert.True(x.activeSelf));
        Host.Frames(3, 0.5f);
        HeyzapHandler.Instance.OnInterstitialAdShowFailed -= failed;
        Assert.Equal("Kitchen", Host.ActiveScene);
        Assert.Equal(100f, ls.Progress);
        Assert.Contains("Analytics - LogScreen Kitchen", Host.Output);
        Assert.Equal(new[] { "default" }, ads);
        // Once the scene is loaded the background is off, while the canvas and overlay stay up for
        // three more 0.5 steps and go off on the fourth.
        Assert.False(p[2].activeSelf);
        Host.Frames(3, 0.5f);
        Assert.True(p[0].activeSelf && p[1].activeSelf);
        Host.Frame(0.5f);
        Assert.False(p[0].activeSelf || p[1].activeSelf);
        Assert.DoesNotContain("Analytics - LogScreen Bathroom", Host.Output);
        // A load without the screen changes the scene in one frame and leaves the canvas off.
        ls.LoadSceneWithoutLoadingScreen("Garden");
        Host.Frame();
        Assert.Equal("Garden", Host.ActiveScene);
        Assert.False(p[0].activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J05_LoadingScreen_Rule_NoAdUnlessAskedAndNewRequestsOnlyAfterTheEnd()
    {
        var ls = Screen(out var p);
        var net = new Net();
        ls.Init(new SceneLoader(), new SingleAdvertisementHandler(net), WelbeVelManager.AnalyticsHandler);
        // false asks for no ad; the fake request that follows arrives while this load runs and is
        // dropped, so progress stays 0 instead of the 50 a one-second fake load would show.
        ls.LoadSceneAndShowLoadingScreen("Kitchen", false);
        ls.ShowFakeLoadingScreen(1, false);
        Assert.Equal(0f, ls.Progress);
        // Seven steps end the load; no untagged interstitial show is recorded, and a new request
        // is accepted again.
        Host.Frames(7, 0.5f);
        Assert.False(p[0].activeSelf);
        Assert.DoesNotContain("show i", net.Calls);
        ls.LoadSceneAndShowLoadingScreen("Garden", false);
        Assert.True(p[0].activeSelf);
    }

    [Fact]
    public void J05_LoadingScreen_Rule_AdWaitEndsOnCloseOrAfterTwoSeconds()
    {
        var ls = Screen(out var p);
        var net = new Net();
        ls.Init(new SceneLoader(), new SingleAdvertisementHandler(net), WelbeVelManager.AnalyticsHandler);
        // Without a close event the overlay is still on after three plus seven 0.5 steps and off
        // after one more.
        ls.ShowFakeLoadingScreen(1, true);
        Host.Frames(3, 0.5f);
        Assert.Contains("show i", net.Calls);
        Host.Frames(7, 0.5f);
        Assert.True(p[1].activeSelf);
        Host.Frame(0.5f);
        Assert.False(p[1].activeSelf);
        ls.ShowFakeLoadingScreen(1, true);
        Host.Frames(3, 0.5f);
        // Raising the hide event shortens the wait: the overlay is off after three plus five steps
        // instead of eleven.
        Raise(net, "OnInterstitialAdHide");
        Host.Frames(4, 0.5f);
        Assert.True(p[1].activeSelf);
        Host.Frame(0.5f);
        Assert.False(p[1].activeSelf);
    }

    [Fact]
    public void J06_LoadingScreen_FakeLoadProgressFollowsTimeThenHides()
    {
        var ls = Screen(out var p);
        ls.ShowFakeLoadingScreen(2, false);
        // Each 0.5 step of a two-second fake load adds 0.5 / 2 = 25 percent, and the first read
        // already holds one step: 25, 50, 75, 100, an overshoot to 125, then 100.
        var seen = new List<float> { ls.Progress };
        for (int i = 0; i < 5; i++) { Host.Frame(0.5f); seen.Add(ls.Progress); }
        Assert.Equal(new float[] { 25, 50, 75, 100, 125, 100 }, seen);
        // The background goes off when progress is done; canvas and overlay then follow the same
        // three-then-one pattern as a real load.
        Assert.False(p[2].activeSelf);
        Host.Frames(3, 0.5f);
        Assert.True(p[1].activeSelf);
        Host.Frame(0.5f);
        Assert.False(p[0].activeSelf || p[1].activeSelf);
    }

    [Fact]
    public void J06_LoadingScreen_Rule_ShortFakeLoadsCountAsOneSecond()
    {
        var ls = Screen(out _);
        // Read before any frame, progress holds one 0.5 step: 0.5 / 1 = 50 shows the 0.25 was
        // raised to one second, since 0.25 would give 200.
        ls.ShowFakeLoadingScreen(0.25f, false);
        Assert.Equal(50f, ls.Progress);
    }

    [Fact]
    public void J07_NullLoadingScreen_RequestsAnAdLogsAndLoadsSingle()
    {
        var net = new Net();
        var screen = new NullLoadingScreen();
        screen.Init(new SceneLoader(), new SingleAdvertisementHandler(net), WelbeVelManager.AnalyticsHandler);
        // An object in the current scene, checked afterwards to prove the load replaces the scene.
        var old = Obj("OldScene");
        screen.LoadSceneAndShowLoadingScreen("Kitchen", true);
        Assert.Contains("show i", net.Calls);
        Assert.Contains("Analytics - LogScreen Kitchen", Host.Output);
        Host.Frame();
        Assert.Equal("Kitchen", Host.ActiveScene);
        // Unity's overloaded equality reports a destroyed object as null, so the single-mode load
        // destroyed OldScene.
        Assert.True(old == null);
        screen.LoadSceneWithoutLoadingScreen("Garden");
        Host.Frame();
        Assert.Equal("Garden", Host.ActiveScene);
        // Counted after both loads, which together recorded exactly two untagged shows.
        Assert.Equal(2, net.Calls.Count(c => c == "show i"));
    }

    [Fact]
    public void J08_SingleAdvertisementHandler_ShowsAndReportsEachEventOnce()
    {
        var net = new Net();
        // Constructing the handler preloads both ad kinds, which is why the expected calls start
        // with the untagged preloads.
        var ads = new SingleAdvertisementHandler(net);
        var got = new List<string>();
        ads.ShowInterstitialAd("shop", () => got.Add("closed"), () => got.Add("failed"));
        // Each event is raised twice: show failures reach the failure callback both times, the
        // close callback runs once, and the six raises add just two tagged preloads.
        foreach (var e in new[] { "OnInterstitialAdShowFailed", "OnInterstitialAdFetchFailed", "OnInterstitialAdHide" }) { Raise(net, e); Raise(net, e); }
        ads.ShowRewardedVideoAd(() => got.Add("won"), () => got.Add("v closed"), () => got.Add("v failed"));
        // Rewarded failures report each time, the result and the close once each, and the untagged
        // show leads to untagged preloads.
        foreach (var e in new[] { "OnRewardedVideoAdShowFailed", "OnRewardedVideoAdFetchFailed", "OnRewardedVideoAdResultComplete", "OnRewardedVideoAdHide" }) { Raise(net, e); Raise(net, e); }
        ads.ShowBannerAd();
        ads.HideBannerAd();
        Assert.Equal(new[] { "failed", "failed", "closed", "v failed", "v failed", "won", "v closed" }, got);
        Assert.Equal(new[] { "preload i", "preload v", "show i shop", "preload i shop", "preload i shop", "show v", "preload v", "preload v", "banner", "hide banner" }, net.Calls);
    }

    [Fact]
    public void J08_SingleAdvertisementHandler_Rule_TagChoosesTheCallOnlyFetchFailureOrCloseReloadsAndACloseEndsTheCall()
    {
        var net = new Net();
        var ads = new SingleAdvertisementHandler(net);
        net.Calls.Clear();
        var got = new List<string>();
        ads.ShowInterstitialAd(() => got.Add("i closed"), () => got.Add("i failed"));
        // The close ends the call, so the fetch failure raised after it reaches no callback.
        Raise(net, "OnInterstitialAdHide"); Raise(net, "OnInterstitialAdFetchFailed");
        // Null callbacks are accepted; the later fetch failure runs without them.
        ads.ShowInterstitialAd(null, null);
        Raise(net, "OnInterstitialAdFetchFailed");
        ads.ShowRewardedVideoAd("bonus", () => got.Add("won"), () => got.Add("closed"), () => got.Add("failed"));
        Raise(net, "OnRewardedVideoAdShowFailed");
        // The result arrives after the close, and with the call ended it yields no reward.
        Raise(net, "OnRewardedVideoAdHide"); Raise(net, "OnRewardedVideoAdResultComplete");
        Assert.Equal(new[] { "show i", "preload i", "show i", "preload i", "show v bonus", "preload v bonus" }, net.Calls);
        Assert.Equal(new[] { "i closed", "failed", "closed" }, got);
    }

    [Fact]
    public void J08_SingleAdvertisementHandler_Rule_ForwardsEveryNetworkEvent()
    {
        var net = new Net();
        var ads = new SingleAdvertisementHandler(net);
        // Every public event of the handler gets a listener prefixed with its own name, and the
        // same-named network event is raised twice, so the expected list proves each event is
        // forwarded with its message, in order, to its own listeners only.
        var events = typeof(SingleAdvertisementHandler).GetEvents();
        var got = new List<string>();
        foreach (var e in events) e.AddEventHandler(ads, (Action<string>)(m => got.Add(e.Name + m)));
        foreach (var e in events) { Raise(net, e.Name, "!"); Raise(net, e.Name, "?"); }
        Assert.Equal(13, events.Length);
        Assert.Equal(events.SelectMany(e => new[] { e.Name + "!", e.Name + "?" }), got);
    }

    // A notification toggle over the handler, woken as its scene loads.
    static NotificationToggleButton Toggle(Notes notes)
    {
        // The field is set before the build block is disposed, so the handler is in place when the
        // button wakes with its scene.
        using (Host.Build())
        {
            var button = Add<NotificationToggleButton>();
            Set(button, "_notificationsHandler", notes);
            return button;
        }
    }

    [Fact]
    public void J09_NotificationToggleButton_ShowsAndWritesTheHandlersState()
    {
        var notes = new Notes();
        var button = Toggle(notes);
        // The toggle shows the handler's off state without writing it; a user change then writes
        // once.
        Assert.False(button.ToggleComponent.isOn);
        Assert.Equal(0, notes.Sets);
        button.ToggleComponent.isOn = true;
        Assert.True(notes.On);
        Assert.Equal(1, notes.Sets);
    }

    [Fact]
    public void J09_NotificationToggleButton_Rule_ReEnableShowsTheCurrentStateWithoutWritingIt()
    {
        var notes = new Notes();
        var button = Toggle(notes);
        // The state changes while the button is inactive; re-enabling shows it but Sets stays 0,
        // so the refresh is not fed back as a write.
        button.gameObject.SetActive(false);
        notes.On = true;
        button.gameObject.SetActive(true);
        Assert.True(button.ToggleComponent.isOn);
        Assert.Equal(0, notes.Sets);
    }

    [Fact]
    public void J10_UIBases_StateClickToggleTextAndImage()
    {
        var button = Add<Btn>();
        var states = new List<bool>();
        var clicks = new List<int>();
        button.OnStateChanged += states.Add;
        button.OnClickedEvent += () => clicks.Add(button.Clicks);
        // SetState(false) also disables the component and the next Toggle enables it again, giving
        // the states true, false, true.
        button.Toggle();
        button.SetState(false);
        Assert.False(button.enabled);
        button.Toggle();
        Assert.True(button.enabled && button.State);
        Assert.Equal(new[] { true, false, true }, states);
        // Both paths run OnClick before OnClickedEvent, so the event sees the counts 1 and 2.
        button.Click();
        button.ButtonComponent.onClick.Invoke();
        Assert.Equal(new[] { 1, 2 }, clicks);

        var toggle = Add<Tgl>();
        var told = new List<int>();
        toggle.OnValueChangedEvent += on => told.Add(toggle.Got.Count);
        // Unity's Toggle starts on, so switching it off is a change; Got already holds the value
        // when the public event fires.
        toggle.ToggleComponent.isOn = false;
        Assert.Equal(new[] { false }, toggle.Got);
        Assert.Equal(new[] { 1 }, told);

        var text = Add<TextBase>();
        text.SetText("Hi");
        Assert.Equal("Hi", text.TextComponent.text);
        var pic = Add<Pic>();
        var sprite = Spr();
        pic.SetSprite(sprite);
        Assert.Same(sprite, pic.ImageComponent.sprite);
    }

    [Fact]
    public void J10_UIBases_Rule_OffStateDropsTheListenersAndOnAddsThemOnce()
    {
        var button = Add<Btn>();
        var toggle = Add<Tgl>();
        // While off, both components drop their listeners, so input reaches neither override.
        button.SetState(false);
        toggle.SetState(false);
        button.ButtonComponent.onClick.Invoke();
        toggle.ToggleComponent.isOn = false;
        Assert.Equal(0, button.Clicks);
        Assert.Empty(toggle.Got);
        // Turning on adds each listener once: one invoke gives one click and one change one value,
        // where duplicates would double them.
        button.SetState(true);
        toggle.SetState(true);
        button.ButtonComponent.onClick.Invoke();
        toggle.ToggleComponent.isOn = true;
        Assert.Equal(1, button.Clicks);
        Assert.Equal(new[] { true }, toggle.Got);
    }

    [Fact]
    public void J28_RewardAdsManager_NoVideoPopupThenPlayAndCompletionRewards()
    {
        // With no video available, RewardVideoPlay opens the second popup and the block screen;
        // closing it still tries the video, which fails with tag default, and a completion on the
        // shared network pays OnVideoComplete once.
        var m = Manager();
        int done = 0;
        m.OnVideoComplete = () => done++;
        m.RewardVideoPlay();
        Assert.True(m.AdPopups[1].activeSelf && m.blockScreen.activeSelf);
        Assert.False(m.AdPopups[0].activeSelf);
        m.CloseAndPlayAdVideo();
        Assert.False(m.AdPopups[1].activeSelf || m.blockScreen.activeSelf);
        Assert.Contains("RewardAd - RewardedVideoAdShowFailed - adTag default", Host.Output);
        Raise(HeyzapHandler.Instance, "OnRewardedVideoAdResultComplete", "default");
        Assert.Equal(1, done);
    }

    [Fact]
    public void J28_RewardAdsManager_Rule_AnAvailableVideoShowsTheVideoPopup()
    {
        var m = Manager();
        // Once a video is reported available the first popup opens instead, and closing it hides
        // the block screen too.
        Raise(HeyzapHandler.Instance, "OnRewardedVideoAdAvailable", "default");
        m.RewardVideoPlay();
        Assert.True(m.AdPopups[0].activeSelf && m.blockScreen.activeSelf);
        Assert.False(m.AdPopups[1].activeSelf);
        m.CloseRewardAdPopup();
        Assert.False(m.AdPopups[0].activeSelf || m.blockScreen.activeSelf);
    }

    [Fact]
    public void J28_RewardAdsManager_Rule_ASecondManagerInALaterSceneGoes()
    {
        var m = Manager();
        RewardAdsManager second = null;
        // The manager made in Shop is destroyed after the load, while the first survives as the
        // instance and the only object tagged RewardManager.
        Host.Scene("Shop", () => second = Manager());
        SceneManager.LoadScene("Shop");
        Host.Frames(2);
        Assert.True(m != null);
        Assert.True(second == null);
        Assert.Same(m, RewardAdsManager.Instance);
        Assert.Single(GameObject.FindGameObjectsWithTag("RewardManager"));
    }
}
