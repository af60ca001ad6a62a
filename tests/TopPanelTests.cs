/*
 * Exercises the top panel, the in-app store, dressup rewards and the static helpers of
 * CommonManager, judging each by saved PlayerPrefs, active flags, text fields and host output.
 * Top, Store and Dressup build objects as a scene would hold them, and Pay sends a product from an
 * initialized Unity IAP store straight into Purchaser.ProcessPurchase, so purchase routing runs
 * without a real payment. Most tests run a host frame before acting; the Purchaser start test
 * shows prices appear only after it. Purchaser keeps its store controller in a static field, which
 * Store clears by reflection on every call.
 */
using System.Linq;
using System.Reflection;
using CompleteProject;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TopPanelTests : GameTest
{
    // The top panel as a scene holds it.
    static TopPanelUI Top(bool mini = true)
    {
        using (Host.Build())
        {
            var t = Add<TopPanelUI>("TopPanel");
            // The Canvas is the panel's first child, which the coin-claim test finds as the holder
            // of the flying coins' Parent.
            Obj("Canvas", parent: t.gameObject);
            t.life = Obj("Life"); t.level = Obj("Level"); t.score = Obj("Score");
            t.IAP_Panel = Obj("IAP"); t.outOfPanel = Obj("OutOf");
            t.heart = Imgs(3, "Heart");
            t.panels = new[] { Obj("Main"), Obj("Mini") };
            t.score_txt = Txt(); t.level_txt = Txt(); t.star_txt1 = Txt(); t.star_txt2 = Txt();
            // One argument sets all four flags: Top(false) gives the main-game panel with level,
            // life and score parts off, Top() the mini-game one with all of them on.
            t.IsMiniGame = t.isLevel = t.isLife = t.isScore = mini;
            t.removeAdsBtn = Btn("NoAds"); t.unlockall_btn = Btn("UnlockAll");
            // The coin image at (-4, 4) is the target that claimed coins fly toward.
            t.coinPrefab = Img("Coin", -4, 4);
            // A single event, so RewardUnlocks[0] exists for the unlock tests to listen on.
            t.RewardUnlocks = new[] { new UnityEvent() };
            return t;
        }
    }

    // A button that takes drags, with the ObjManager that rewards and items carry.
    static GameObject Btn(string name, float x = 0, GameObject parent = null)
    {
        var go = Img(name, x, 0, parent);
        go.AddComponent<CanvasGroup>();
        // The ObjManager holds the button itself and a one-slot parts array; reward prices are set
        // on it later by the tests that need them.
        var m = go.AddComponent<ObjManager>();
        m.btn = go; m.myParts = new GameObject[1];
        return go;
    }

    static PurchaseCoins Store()
    {
        // Clearing the private static controller makes each store start uninitialized, which the
        // restore test needs for its first message.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        using (Host.Build())
        {
            var go = Obj("Store");
            // Five price texts, one for each coin pack, which the start test expects to be
            // rewritten after a frame.
            go.AddComponent<Purchaser>().PrizeTxts = Enumerable.Range(0, 5).Select(i => Txt("Price" + i)).ToArray();
            var c = go.AddComponent<PurchaseCoins>();
            c.buyBtns = Imgs(5, "Buy"); c.info_txt = Txt("Info");
            c.removeAdsBtn = Btn("StoreNoAds"); c.unlockall_btn = Btn("StoreUnlock");
            return c;
        }
    }

    /// <summary>
    /// A bare listener whose job is to capture the IStoreController handed over by initialization;
    /// it completes any purchase it is given and ignores failures.
    /// </summary>
    sealed class Shop : IStoreListener
    {
        public IStoreController store;
        public void OnInitialized(IStoreController c, IExtensionProvider e) => store = c;
        public void OnInitializeFailed(InitializationFailureReason r) { }
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs a) => PurchaseProcessingResult.Complete;
        public void OnPurchaseFailed(Product p, PurchaseFailureReason r) { }
    }

    // The store paid: the product of that id, from an initialized store, reaches the Purchaser.
    static void Pay(PurchaseCoins c, string id)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(id, ProductType.Consumable);
        var shop = new Shop();
        // Pay reads shop.store right after this call, so OnInitialized must already have run when
        // Initialize returns.
        UnityPurchasing.Initialize(shop, builder);
        // The event goes to the component's ProcessPurchase, not to Shop's, so the Purchaser's own
        // routing by product id is what runs.
        c.GetComponent<Purchaser>().ProcessPurchase(new PurchaseEventArgs(shop.store.products.WithID(id)));
    }

    /// <summary>
    /// The saved star total, or 500 when the key is absent.
    /// </summary>
    static int Stars => PlayerPrefs.GetInt("StarCount", 500);

    [Fact]
    public void J22_TopPanelUI_ScoreStarsAndLevelAreKeptAndSaved()
    {
        // High score 30 and 10 stars are in place before the scene loads, so the first checks read
        // them back.
        PlayerPrefs.SetInt("HighScoreArcher", 30);
        PlayerPrefs.SetInt("StarCount", 10);
        TopPanelUI t = null;
        GamePaused pause = null;
        // This callback builds the Archer scene's contents when it loads; two frames then pass
        // before the star text is read.
        Host.Scene("Archer", () => { Settings(); t = Top(); pause = Add<GamePaused>(); pause.tag = "GamePaused"; });
        SceneManager.LoadScene("Archer");
        Host.Frames(2);
        Assert.Equal("10", t.star_txt1.text);
        t.updateScore(20);
        // 20 is below the saved 30, so the high score stays 30 while the pause panel gets the
        // score 20.
        Assert.Equal((30, 20, 30), (PlayerPrefs.GetInt("HighScoreArcher"), pause.score, pause.highScore));
        t.updateScore(20);
        // Scores add up: a second 20 makes 40, which beats 30, so the saved high score, the pause
        // panel and the score text all become 40.
        Assert.Equal((40, 40, "40"), (PlayerPrefs.GetInt("HighScoreArcher"), pause.highScore, t.score_txt.text));
        t.addStar(3);
        // Stars go 10 + 3 = 13 in PlayerPrefs and both star texts, while curStar holds only the 3
        // added here.
        Assert.Equal((13, 3, "13", "13"), (Stars, t.curStar, t.star_txt1.text, t.star_txt2.text));
        Assert.True(Played("star"));
        t.removeStar(5);
        // 13 − 5 = 8.
        Assert.Equal((8, "8"), (Stars, t.star_txt2.text));
        t.UpdateLevel(2);
        Assert.Equal("2", t.level_txt.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J22_TopPanelUI_Rule_HeartsDimAndGameOverBelowZeroLives()
    {
        var over = Add<GameOver>();
        over.Panel = Obj("GameOverPanel"); over.Panel.SetActive(false);
        over.star_txt = Txt();
        Settings();
        var t = Top();
        Host.Frame();
        t.addStar(4);
        float[] Alphas() => t.heart.Select(h => h.getAlpha()).ToArray();
        t.RemoveLife(1);
        // Each lost life dims one more heart to 0.5, starting from the last of the three.
        Assert.Equal(new[] { 1, 1, 0.5f }, Alphas());
        t.RemoveLife(1);
        Assert.Equal(new[] { 1, 0.5f, 0.5f }, Alphas());
        Assert.False(over.Panel.activeSelf);
        // The third loss dims the first heart too and opens the game-over panel, whose star text
        // shows 4, the stars added at the start.
        t.RemoveLife(1);
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, Alphas());
        Assert.True(over.Panel.activeSelf);
        Assert.Equal("4", over.star_txt.text);
    }

    [Fact]
    public void J22_TopPanelUI_Rule_StartShowsThePanelAndPartsByFlags()
    {
        // These buttons are not assigned to the panel, yet after a frame in the main game the
        // reward button is hidden and the design button sits where it was.
        var reward = Obj("Reward Btn", 3, 2);
        var design = Obj("Design Btn", -3, 2);
        var main = Top(false);
        Host.Frame();
        Assert.Equal((true, false), (main.panels[0].activeSelf, main.panels[1].activeSelf));
        Assert.False(reward.activeSelf);
        Assert.True(design.transform.position == reward.transform.position);
        var mini = Top();
        // The flags change after Top() but before the frame, and the result follows the new
        // values: level shown, score and life hidden.
        mini.isScore = mini.isLife = false;
        Host.Frame();
        Assert.Equal((false, true), (mini.panels[0].activeSelf, mini.panels[1].activeSelf));
        Assert.Equal((true, false, false), (mini.level.activeSelf, mini.score.activeSelf, mini.life.activeSelf));
    }

    [Fact]
    public void J23_TopPanelUI_NavigationPauseAndStorePanel()
    {
        var pause = Add<GamePaused>();
        pause.tag = "GamePaused";
        pause.Panel = Obj("PausePanel"); pause.Panel.AddComponent<Animator>();
        Settings();
        var t = Top();
        Host.Frame();
        t.PauseGame();
        Assert.True(Playing(pause.Panel, "movein"));
        t.StoreBtnClick();
        // Opening the store in a mini game stops time and marks the game paused as well as showing
        // the store panel.
        Assert.Equal((0f, true, true), (Time.timeScale, pause.isGamePaused, t.IAP_Panel.activeSelf));
        t.closeIAPPanel();
        // Closing it restores time scale 1 and clears the pause.
        Assert.Equal((1f, false, false), (Time.timeScale, pause.isGamePaused, t.IAP_Panel.activeSelf));
        t.openOutOfPanel();
        Assert.True(t.outOfPanel.activeSelf);
        t.openIAPPanel();
        // Opening the store from the out-of panel closes that panel and pauses again.
        Assert.Equal((true, false, 0f, true), (t.IAP_Panel.activeSelf, t.outOfPanel.activeSelf, Time.timeScale, pause.isGamePaused));
        // Each navigation call changes the active scene only after a frame.
        t.GoToHome(); Host.Frame();
        Assert.Equal("Bedroom", Host.ActiveScene);
        t.GoToStoryWorld(); Host.Frame();
        Assert.Equal("StoryLevel", Host.ActiveScene);
        t.GoToMiniGames(); Host.Frame();
        Assert.Equal("MiniGameMenu", Host.ActiveScene);
    }

    [Fact]
    public void J23_TopPanelUI_Rule_StoreStopsTheCatOutsideMiniGames()
    {
        // With no GamePaused instance and a main-game panel, the store stops the cat walking
        // instead of stopping time.
        GamePaused.Instance = null;
        var t = Top(false);
        var cat = Add<CatBehaviour>();
        t.StoreBtnClick();
        Assert.Equal((false, true, 1f), (cat.isWalkable, t.IAP_Panel.activeSelf, Time.timeScale));
        t.closeIAPPanel();
        Assert.True(cat.isWalkable);
        t.openIAPPanel();
        Assert.False(cat.isWalkable);
    }

    [Fact]
    public void J23_TopPanelUI_Rule_VibrateOnlyWithTheSettingOn()
    {
        var s = Settings();
        var t = Top();
        t.vibrate();
        Assert.DoesNotContain("Handheld.Vibrate", Host.Output);
        s.isVibrate = true;
        t.vibrate();
        Assert.Contains("Handheld.Vibrate", Host.Output);
    }

    [Fact]
    public void J23_TopPanelUI_Rule_AwakeDisablesTheBoughtButtons()
    {
        var t = Top();
        Assert.True(Drags(t.removeAdsBtn) && Drags(t.unlockall_btn));
        // Each bought flag turns off dragging on its own button only; the panel is rebuilt after
        // each change so the flags are read again.
        PlayerPrefs.SetInt("GAME_NOADS", 1);
        t = Top();
        Assert.Equal((false, true), (Drags(t.removeAdsBtn), Drags(t.unlockall_btn)));
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        t = Top();
        Assert.Equal((false, false), (Drags(t.removeAdsBtn), Drags(t.unlockall_btn)));
    }

    [Fact]
    public void J24_TopPanelUI_ClaimCoinsFliesCopiesFromTheButton()
    {
        PlayerPrefs.SetInt("StarCount", 100);
        Settings();
        var t = Top();
        Host.Frame();
        var btn = Img("BuyBtn", 3, -2);
        // 25 stars go straight to the saved total, 100 + 25 = 125, while copies of the coin image
        // fly from the button.
        t.claimCoins(btn, 25);
        Assert.Equal(125, Stars);
        var parent = GameObject.Find("Parent");
        // The flying copies sit under an object named Parent inside the panel's Canvas.
        Assert.Same(t.transform.GetChild(0), parent.transform.parent);
        var coins = Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).ToArray();
        // The number of copies varies, so only a range is checked; each starts within 2 on x and
        // 0.5 on y of the button at (3, -2).
        Assert.InRange(coins.Length, 6, 14);
        Assert.All(coins, c => Assert.True(c.name == "Coins" && Mathf.Abs(c.transform.position.x - 3) <= 2 && Mathf.Abs(c.transform.position.y + 2) <= 0.5f));
        // Distances to the coin target are taken now and again after ten frames; every copy must
        // have closed in.
        var before = coins.Select(c => Vector3.Distance(c.transform.position, t.coinPrefab.transform.position)).ToArray();
        Host.Frames(10);
        Assert.All(coins.Select((c, i) => Vector3.Distance(c.transform.position, t.coinPrefab.transform.position) < before[i]), Assert.True);
        // A second later Parent is destroyed, which Unity's overloaded == reports as null.
        Host.Run(1);
        Assert.True(parent == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J24_TopPanelUI_Rule_UnlockWithCoinsNeedsEnoughStars()
    {
        PlayerPrefs.SetInt("StarCount", 50);
        var t = Top();
        Host.Frame();
        var unlocked = Obj("Unlocked");
        // Listen turns the event into unlocked.SetActive(false), so unlocked staying active means
        // the reward event did not fire.
        Host.Listen(t.RewardUnlocks[0], unlocked, "SetActive", false);
        var reward = Btn("Reward");
        reward.GetComponent<ObjManager>().rewardPrice = 60;
        // Price 60 exceeds the 50 stars: nothing is spent, the event stays silent and the out-of
        // panel opens.
        t.UnlockDressupReardWithCoin(reward);
        Assert.Equal((50, true, true), (Stars, unlocked.activeSelf, t.outOfPanel.activeSelf));
        t.outOfPanel.SetActive(false);
        reward.GetComponent<ObjManager>().rewardPrice = 40;
        // Price 40 fits: 50 − 40 = 10 stars remain, the star text follows and the event fires.
        t.UnlockDressupReardWithCoin(reward);
        Assert.Equal((10, "10", false, false), (Stars, t.star_txt1.text, unlocked.activeSelf, t.outOfPanel.activeSelf));
    }

    [Fact]
    public void J25_CommonManager_CoinsAndLevelStrings()
    {
        // 50 − 20 = 30 coins.
        CommonManager.AddCoins(50);
        CommonManager.RemoveCoins(20);
        Assert.Equal(30, PlayerPrefs.GetInt("CoinCount"));
        // AddLevels appends one '0' per level, so 3 gives '000'; UpdateLevels sets the character
        // at an index to '1', so index 1 and then two more levels give '01000', and index 4 gives
        // '01001'.
        CommonManager.AddLevels("Levels", 3);
        Assert.Equal("000", PlayerPrefs.GetString("Levels"));
        CommonManager.UpdateLevels("Levels", 1);
        CommonManager.AddLevels("Levels", 2);
        Assert.Equal("01000", PlayerPrefs.GetString("Levels"));
        CommonManager.UpdateLevels("Levels", 4);
        Assert.Equal("01001", PlayerPrefs.GetString("Levels"));
    }

    [Fact]
    public void J26_Purchaser_StartPricesTheProductsAndEveryBuyFails()
    {
        // The static price text shows on the first label until a frame runs; afterwards every
        // label reads a space followed by 0.
        Purchaser.price1Txt = "old";
        var c = Store();
        var p = c.GetComponent<Purchaser>();
        Assert.Equal("old", p.PrizeTxts[0].text);
        Host.Frame();
        Assert.Contains("OnInitialized: PASS", Host.Output);
        Assert.All(p.PrizeTxts, x => Assert.Equal(" 0", x.text));
        // All seven buy calls fail while purchasing is unavailable, each logging its product id in
        // call order and one FAILED line.
        p.Buy2000Coins(); p.Buy7500Coins(); p.Buy17500Coins(); p.Buy35000Coins(); p.Buy50000Coins(); p.BuyNoAds(); p.BuyUnlockAll();
        var ids = new[] { "coins_pack1", "coins_pack2", "coins_pack3", "coins_pack4", "coins_pack5", "no_ads", "unlock_all" };
        Assert.Equal(ids.Select(id => "OnPurchaseFailed: FAIL. Product: '" + id + "', PurchaseFailureReason: PurchasingUnavailable"),
            Host.Output.Where(l => l.StartsWith("OnPurchaseFailed")));
        Assert.Equal(7, Host.Output.Count(l => l == "Inside Purchase Manager : FAILED"));
    }

    [Fact]
    public void J26_Purchaser_Rule_ProcessPurchaseRoutesByProduct()
    {
        PlayerPrefs.SetInt("StarCount", 0);
        Settings();
        Top();
        var c = Store();
        Host.Frame();
        // coins_pack1 adds 2000 stars and coins_pack5 adds 50000, giving 52000.
        Pay(c, "coins_pack1");
        Assert.Equal(2000, Stars);
        Pay(c, "coins_pack5");
        Assert.Equal(52000, Stars);
        // An unknown id changes no stars, logs the unrecognized product and ends with the FAILED
        // line.
        Pay(c, "gems");
        Assert.Equal(52000, Stars);
        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: 'gems'", Host.Output);
        Assert.Equal("Inside Purchase Manager : FAILED", Host.Output.Last());
        // no_ads sets only GAME_NOADS; unlock_all then sets GAME_UNLOCK.
        Pay(c, "no_ads");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("GAME_NOADS"), PlayerPrefs.GetInt("GAME_UNLOCK")));
        Pay(c, "unlock_all");
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_UNLOCK"));
    }

    [Fact]
    public void J26_Purchaser_Rule_RestoreOnlyOnAppleDevices()
    {
        var p = Store().GetComponent<Purchaser>();
        // Before the first frame the store is not initialized; after it, restore is refused on the
        // default LinuxPlayer platform and starts once the platform is an iPhone, logging that it
        // continues with False.
        p.RestorePurchases();
        Assert.Equal("RestorePurchases FAIL. Not initialized.", Host.Output.Last());
        Host.Frame();
        p.RestorePurchases();
        Assert.Equal("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Host.Output.Last());
        Host.Platform(RuntimePlatform.IPhonePlayer);
        p.RestorePurchases();
        Assert.Contains("RestorePurchases started ...", Host.Output);
        Assert.StartsWith("RestorePurchases continuing: False", Host.Output.Last());
    }

    [Fact]
    public void J27_PurchaseCoins_BuyButtonsAskTheirPurchaserBuy()
    {
        var c = Store();
        Host.Frame();
        // buyCoins picks the pack by coin amount: 7500 is pack 2 and 35000 pack 4, while 100
        // matches none and logs nothing, so four purchases and four FAILED lines remain.
        c.buyCoins(7500); c.buyCoins(35000); c.buyCoins(100); c.buyNoAds(); c.buyUnlockAll();
        Assert.Equal(new[] { "coins_pack2", "coins_pack4", "no_ads", "unlock_all" }.Select(id => "Purchasing product asychronously: '" + id + "'"),
            Host.Output.Where(l => l.StartsWith("Purchasing product")));
        Assert.Equal(4, Host.Output.Count(l => l == "Inside Purchase Manager : FAILED"));
    }

    [Fact]
    public void J27_PurchaseCoins_Rule_PaidPurchasesClaimCoinsAndSaveUnlocks()
    {
        PlayerPrefs.SetInt("StarCount", 0);
        Settings();
        var t = Top();
        var c = Store();
        Host.Frame();
        // A paid 7500-coin pack updates the saved total and the star text and starts the coin
        // flight under Parent.
        Pay(c, "coins_pack2");
        Assert.Equal((7500, "7500"), (Stars, t.star_txt1.text));
        Assert.NotNull(GameObject.Find("Parent"));
        // no_ads shows its message and stops dragging only on the remove-ads button; unlock_all
        // then stops the unlock-all button.
        Pay(c, "no_ads");
        Assert.Equal((1, "Ads Removed Successfully.", false, true),
            (PlayerPrefs.GetInt("GAME_NOADS"), c.info_txt.text, Drags(c.removeAdsBtn), Drags(c.unlockall_btn)));
        Pay(c, "unlock_all");
        Assert.Equal((1, "Unlocked All Successfully.", false), (PlayerPrefs.GetInt("GAME_UNLOCK"), c.info_txt.text, Drags(c.unlockall_btn)));
        Assert.Empty(Host.Errors);
    }

    // Items "0", "1", "2"; rewards 1 and 2 cost 30 and 40, free as the scene holds them.
    static RewardDressup Dressup()
    {
        // Reward index i is saved under 'Hat' plus i: the tests preset Hat1 and read back Hat0 and
        // Hat1.
        Settings();
        var r = Add<RewardDressup>();
        r.rewardName = "Hat"; r.rewardIds = new[] { 1, 2 }; r.coinPrice = new[] { 30, 40 }; r.rewardChecks = new[] { 1, 1 };
        r.rewardBtnsParent = Obj("Locks");
        var panel = Obj("Panel");
        // Items sit 2 apart on x under one panel; the locks start under Locks.
        r.RewardObjBtns = Enumerable.Range(0, 3).Select(i => Btn(i.ToString(), i * 2, panel)).ToArray();
        r.rewardBtns = Enumerable.Range(0, 2).Select(i => Btn("Lock" + i, 0, r.rewardBtnsParent)).ToArray();
        // Each lock gets a Text child that becomes its price label.
        foreach (var b in r.rewardBtns) Add<Text>("Price", parent: b);
        r.particles = new[] { Add<ParticleSystem>(), Add<ParticleSystem>() };
        return r;
    }

    [Fact]
    public void J29_RewardDressup_LocksAndUnlockWithStars()
    {
        // Hat1 preset marks the second reward bought, so only the first lock shows.
        PlayerPrefs.SetInt("Hat1", 1);
        PlayerPrefs.SetInt("StarCount", 100);
        var r = Dressup();
        var t = Top();
        // Coin unlocks complete through the top panel's event, wired here to CompleteFromCoin.
        Host.Listen(t.RewardUnlocks[0], r, "CompleteFromCoin");
        Host.Frame();
        r.RewardCheck();
        GameObject hat = r.RewardObjBtns[1], lockBtn = r.rewardBtns[0];
        Assert.Equal((true, false), (lockBtn.activeSelf, r.rewardBtns[1].activeSelf));
        // The first lock is named after reward id 1, labeled with its 30-star price and placed
        // over item 1 under the same parent, and that item no longer drags.
        Assert.Equal(("Reward1", "30", 30), (lockBtn.name, lockBtn.transform.GetChild(0).GetComponent<Text>().text, lockBtn.GetComponent<ObjManager>().rewardPrice));
        Assert.Same(hat.transform.parent, lockBtn.transform.parent);
        Assert.True(lockBtn.transform.position == hat.transform.position);
        Assert.Equal((true, false, true), (Drags(r.RewardObjBtns[0]), Drags(hat), Drags(r.RewardObjBtns[2])));
        // Buying it costs 30 of 100 stars, saves Hat0, hides the lock, returns it to Locks, frees
        // item 1 and plays the second particle system at the item.
        r.ChooseCuRewardBtn(lockBtn);
        Assert.Equal((70, 1), (Stars, PlayerPrefs.GetInt("Hat0")));
        Assert.Equal((false, true), (lockBtn.activeSelf, Drags(hat)));
        Assert.Same(r.rewardBtnsParent.transform, lockBtn.transform.parent);
        Assert.True(r.particles[1].isPlaying && r.particles[1].transform.position == hat.transform.position);
        Assert.True(Played("reveal"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J29_RewardDressup_Rule_UnlockAllBoughtFreesTheRewards()
    {
        // A bought unlock-all hides every lock and leaves every item draggable.
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        var r = Dressup();
        Host.Frame();
        r.RewardCheck();
        Assert.All(r.rewardBtns, b => Assert.False(b.activeSelf));
        Assert.All(r.RewardObjBtns, b => Assert.True(Drags(b)));
    }

    [Fact]
    public void J29_RewardDressup_Rule_TestingOrVideoUnlocks()
    {
        var ads = Manager();
        var r = Dressup();
        Host.Frame();
        r.RewardCheck();
        GameObject first = r.rewardBtns[0], second = r.rewardBtns[1];
        // Without testing mode UnlockReward leaves the lock; with it the lock opens at once and
        // Hat0 is saved.
        r.UnlockReward(first);
        Assert.True(first.activeSelf);
        r.isTesting = true;
        r.UnlockReward(first);
        Assert.Equal((false, 1), (first.activeSelf, PlayerPrefs.GetInt("Hat0")));
        r.isTesting = false;
        // Otherwise the unlock waits on a rewarded video: the lock stays until the ad is closed
        // and the completion event is raised, which then saves Hat1 and frees item 2.
        r.UnlockReward(second);
        r.PlayVideoAds();
        Assert.True(second.activeSelf && ads.AdPopups[1].activeSelf);
        ads.CloseAndPlayAdVideo();
        Raise(HeyzapHandler.Instance, "OnRewardedVideoAdResultComplete", "default");
        Assert.Equal((false, 1, true), (second.activeSelf, PlayerPrefs.GetInt("Hat1"), Drags(r.RewardObjBtns[2])));
        ads.OnVideoComplete = null; // the network outlives this scene; no later test's completion reaches it
    }

    [Fact]
    public void J30_MoreButtonClick_ClickShowsMoreGames()
    {
        Add<MoreGamesManager>("MoreGamesManager");
        var more = Add<MoreButtonClick>();
        Host.Frame();
        // A bare pointer click makes the more-games manager log its message.
        more.OnPointerClick(new PointerEventData(null));
        Assert.Contains("MoreGamesManager: would show the more-games screen", Host.Output);
    }

    static FlowerParticle Flower()
    {
        using (Host.Build())
        {
            var f = Add<FlowerParticle>("Flowers");
            f.tag = "Respawn";
            f.FlowerP = new[] { Add<ParticleSystem>("P0", parent: f.gameObject), Add<ParticleSystem>("P1", parent: f.gameObject) };
            return f;
        }
    }

    [Fact]
    public void J31_FlowerParticle_HiddenKeptAcrossLoadsOnlyOnceAndPlayed()
    {
        // Particles start hidden; a second copy is built, and after the next scene load only the
        // first survives.
        var f = Flower();
        Assert.All(f.FlowerP, p => Assert.False(p.gameObject.activeSelf));
        var second = Flower();
        SceneManager.LoadScene("Bedroom");
        Host.Frame();
        Assert.True(f != null && second == null);
        f.PlayFlowerParticle();
        Assert.All(f.FlowerP, p => Assert.True(p.gameObject.activeSelf && p.isPlaying));
    }

    [Fact]
    public void J32_CommonManager_CreateGameObjectAndGenerateMoney()
    {
        var till = Obj("Till", 2, 1);
        var note = Img("Note");
        note.AddComponent<ObjManager>();
        note.SetScale(0.5f);
        note.SetActive(false);
        // Arguments are template, sprite, world position, parent, id 7, 50 and group 2: the copy
        // is named 7, active though the template is off, keeps scale 0.5 and gets half the 200×100
        // sprite size.
        var made = CommonManager.CreateGameObject(note, Spr(200, 100), new Vector3(3, 4, 0), till.transform, 7, 50, 2);
        Assert.Equal(("7", true, 0.5f), (made.name, made.activeSelf, made.transform.localScale.x));
        Assert.Same(till.transform, made.transform.parent);
        Assert.True(made.transform.position == new Vector3(3, 4, 0));
        var m = made.GetComponent<ObjManager>();
        Assert.Equal((7, 2), (m.myID, m.myGroup));
        Assert.Equal(new Vector2(100, 50), made.GetComponent<RectTransform>().sizeDelta);
        var sprs = new[] { Spr(), Spr(), Spr() };
        // 27 is paid from the largest value down: 10, 10, 5, 1, 1; each note's group and sprite
        // follow its value's index, and all land within 1.5 of the till.
        var money = CommonManager.GenerateMoney(27, note, sprs, new[] { 1, 5, 10 }, till.transform);
        Assert.Equal(new[] { "10", "10", "5", "1", "1" }, money.Select(o => o.name));
        Assert.Equal(new[] { 2, 2, 1, 0, 0 }, money.Select(o => o.GetComponent<ObjManager>().myGroup));
        Assert.Equal(new[] { sprs[2], sprs[2], sprs[1], sprs[0], sprs[0] }, money.Select(o => o.GetComponent<Image>().sprite));
        Assert.All(money, o => Assert.True(Vector3.Distance(o.transform.position, till.transform.position) < 1.5f));
    }

    [Fact]
    public void J32_CommonManager_Rule_SpritesEyesAndRandomOrder()
    {
        var img = Img();
        // 100 keeps the sprite's 200×100 size; SetSpriteG with null extras gives 130×65, 0.65 of
        // it.
        CommonManager.SetSprite(img, Spr(200, 100), 100);
        Assert.Equal(new Vector2(200, 100), img.GetComponent<RectTransform>().sizeDelta);
        CommonManager.SetSpriteG(img, Spr(200, 100), null, null, null);
        Assert.Equal(new Vector2(130, 65), img.GetComponent<RectTransform>().sizeDelta);
        var eyes = img.AddComponent<Animator>();
        eyes.Play("Blink");
        // EyeControl replaces the running Blink with Open.
        CommonManager.EyeControl(eyes, "Open");
        Assert.True(Playing(img, "Open"));
        // The array comes back as a shuffle of 0 to 4, so only its sorted contents are checked.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, CommonManager.GenerateRandArray1(new int[5], 5).OrderBy(i => i));
    }

    [Fact]
    public void J33_CommonManager_CheckHeightShrinksAndStacksButtons()
    {
        // checkHeight reads these static fields; the panel is 300 high.
        CommonManager.panel3 = Obj("Panel3");
        CommonManager.panel3.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 300);
        CommonManager.resize = Obj("Resize");
        CommonManager.parentStartY = 10;
        CommonManager.Btns = Imgs(3, "Btn");
        // Three buttons shrink to 70 with a 3.25 gap: the first centre is at −35, each next one
        // 73.25 lower, and resize moves to 10 − 3.25 = 6.75.
        CommonManager.checkHeight();
        var rects = CommonManager.Btns.Select(b => b.GetComponent<RectTransform>()).ToArray();
        Assert.All(rects, r => Assert.Equal(new Vector2(70, 70), r.sizeDelta));
        Assert.Equal(3.25f, CommonManager.btnSpace, 3);
        Assert.Equal(new[] { -35f, -108.25f, -181.5f }, rects.Select(r => r.anchoredPosition.y));
        Assert.Equal(10 - 3.25f, CommonManager.resize.transform.localPosition.y, 3);
        CommonManager.Btns = Imgs(2, "Small");
        // Two buttons keep 100: the second centre is at −50 − 100 − gap = −150 − gap.
        CommonManager.checkHeight();
        Assert.Equal(new Vector2(100, 100), CommonManager.Btns[1].GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(-150 - CommonManager.btnSpace, CommonManager.Btns[1].transform.localPosition.y, 3);
    }
}
