// Tests of jobs J11–J21: the home screen and menus, the playground, scene slides, tutorials and instructions.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Creates a named object at x and adds an Animator to it, for the playground parts whose
    /// animations the tests check.
    /// </summary>
    static GameObject Anim(string name, float x = 0) { var go = Obj(name, x); go.AddComponent<Animator>(); return go; }
    /// <summary>
    /// Expected bobbing height for an object resting at y: a swing of half a unit at angular rate 2
    /// against game time. For example, at Time.time = π/4 the sine is 1, so Bob(1) gives 1.5.
    /// </summary>
    static float Bob(float y) => y + .5f * Mathf.Sin(2 * Time.time);

    /// <summary>
    /// The title starts at zero scale and grows to full size. The two objects leave one after the
    /// other, so after 0.5 s the first has moved while the second still sits at its start. Both end
    /// up bobbing at their end positions, and the particles start only once all of this has
    /// finished.
    /// </summary>
    [Fact]
    public void J11_HomeManager_TitlePopsObjsBounceInTurnParticlesPlay()
    {
        var home = Add<HomeManager>();
        home.isTitleAnim = true;
        home.Title = Obj("Title", 0, 2);
        home.moveObjs = new[] { Obj("A", -5, -5), Obj("B", 5, -5) };
        home.endPoses = new[] { Obj("EndA", -2, 1), Obj("EndB", 2, 1) };
        home.nextMoveObjDelayies = new[] { 1f, 1f };
        home.particleP = Obj("Particles");
        var ps = new[] { Add<ParticleSystem>("P0", 0, 0, home.particleP), Add<ParticleSystem>("P1", 0, 0, home.particleP) };
        Host.Frame();
        Assert.Equal(Vector3.zero, home.Title.transform.localScale);
        Host.Run(0.5f);
        Assert.NotEqual(-5, home.moveObjs[0].transform.position.x);
        Near(new Vector3(5, -5, 0), home.moveObjs[1].transform.position);
        Assert.DoesNotContain(ps, p => p.isPlaying);
        Host.Run(2.5f);
        Near(Vector3.one, home.Title.transform.localScale);
        Near(new Vector3(0, Bob(2), 0), home.Title.transform.position);
        Near(new Vector3(-2, Bob(1), 0), home.moveObjs[0].transform.position);
        Near(new Vector3(2, Bob(1), 0), home.moveObjs[1].transform.position);
        Assert.Contains(ps, p => p.isPlaying);
        // Particles stopped by hand are playing again within a quarter second, so the manager
        // keeps replaying them.
        foreach (var p in ps) p.Stop();
        Host.Run(0.25f);
        Assert.Contains(ps, p => p.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J12_MenuManager_DressesBobsAndLoadsAfterClick()
    {
        Settings();
        var menu = Add<MenuManager>();
        menu.isAnimationOn = true;
        menu.levelNames = new[] { "Kitchen", "Bedroom" };
        menu.btns = new[] { Obj("B0", 0, 1), Obj("B1", 0, 1) };
        menu.Model1Parts = Imgs(2, "Part");
        var hat = Spr(300, 200);
        var kept = menu.Model1Parts[1].GetComponent<Image>().sprite;
        // The dress array is static, so clearing it keeps values from other tests out. Only slot 0
        // gets a sprite, so part 1 must keep its own.
        Array.Clear(CommonManager.dress);
        CommonManager.dress[0] = hat;
        Host.Run(1);
        Assert.Same(hat, menu.Model1Parts[0].GetComponent<Image>().sprite);
        // The dressed part takes the sprite's 300 by 200 size.
        Assert.Equal(new Vector2(300, 200), ((RectTransform)menu.Model1Parts[0].transform).sizeDelta);
        Assert.Same(kept, menu.Model1Parts[1].GetComponent<Image>().sprite);
        Transform b0 = menu.btns[0].transform, b1 = menu.btns[1].transform;
        // Dividing the offset from y = 1 by the sine gives the bob amplitude, which must lie
        // between 0.2 and 0.25. The opposite signs show that the two buttons swing in opposite
        // phase.
        Assert.InRange((b0.position.y - 1) / -Mathf.Sin(Time.time), 0.2f, 0.25f);
        Assert.InRange((b1.position.y - 1) / Mathf.Sin(Time.time), 0.2f, 0.25f);
        menu.LoadLevel(1);
        Assert.True(Played("click"));
        // After the click the scene changes only between 0.25 and 0.35 s. Meanwhile button 0 keeps
        // moving and the clicked button 1 holds still.
        float y0 = b0.position.y, y1 = b1.position.y;
        Host.Run(0.25f);
        Assert.Equal("", Host.ActiveScene);
        Assert.NotEqual(y0, b0.position.y);
        Assert.Equal(y1, b1.position.y);
        Host.Run(0.1f);
        Assert.Equal("Bedroom", Host.ActiveScene);
    }

    /// <summary>
    /// With isAnimationOn left unset, the button stays where it was placed, yet LoadLevel still
    /// changes the scene within 0.35 s.
    /// </summary>
    [Fact]
    public void J12_MenuManager_Rule_WithoutAnimationButtonsStayAndLoadStillWorks()
    {
        Settings();
        var menu = Add<MenuManager>();
        menu.levelNames = new[] { "Kitchen" };
        menu.btns = new[] { Obj("B0", 0, 1) };
        Host.Run(1);
        Near(new Vector3(0, 1, 0), menu.btns[0].transform.position);
        menu.LoadLevel(0);
        Host.Run(0.35f);
        Assert.Equal("Kitchen", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J13_MiniGamesMenu_ShowsStarsAndLoadsChosenGame()
    {
        // Set before the first frame, when the star text is filled.
        PlayerPrefs.SetInt("StarCount", 7);
        var menu = Add<MiniGamesMenu>();
        menu.star_txt = Txt();
        menu.MiniGamesLevels = new[] { "", "Puzzle" };
        Host.Frame();
        Assert.Equal("7", menu.star_txt.text);
        // Loading is delayed: there is still no scene at 0.25 s, and the chosen scene is active by
        // 0.35 s.
        menu.PlayMiniGames(1);
        Host.Run(0.25f);
        Assert.Equal("", Host.ActiveScene);
        Host.Run(0.1f);
        Assert.Equal("Puzzle", Host.ActiveScene);
    }

    /// <summary>
    /// Empty names at index 0 of both arrays load nothing, and the star text reads 0 when no
    /// StarCount was set here. A story game loads the same way a mini game does.
    /// </summary>
    [Fact]
    public void J13_MiniGamesMenu_Rule_StoryGamesAndEmptyNames()
    {
        var menu = Add<MiniGamesMenu>();
        menu.star_txt = Txt();
        menu.MiniGamesLevels = new[] { "" };
        menu.StoryGamesLevels = new[] { "", "Story" };
        menu.PlayMiniGames(0);
        menu.PlayStoryGames(0);
        Host.Run(0.5f);
        Assert.Equal("", Host.ActiveScene);
        Assert.Equal("0", menu.star_txt.text);
        menu.PlayStoryGames(1);
        Host.Run(0.5f);
        Assert.Equal("Story", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J14_MenuText_LoadsSceneByBuildIndex()
    {
        // Build indices count from zero, so index 2 picks "Shop", and the load completes within
        // one frame.
        Host.BuildOrder("Home", "Menu", "Shop");
        var text = Add<MenuText>();
        text.indexToLoad = 2;
        text.LoaderThing();
        Host.Frame();
        Assert.Equal("Shop", Host.ActiveScene);
    }

    [Fact]
    public void J15_HospitalMenu_SlidesCyclesPhotosUnlocksPopupButtonLoads()
    {
        // The test expects an object with this name under a Canvas to be hidden and moved to local
        // zero on the first frame.
        var ad = Obj("housead300x250", 3, 3, Obj("Canvas"));
        var h = Add<HospitalMenu>();
        h.popup = Obj("Popup");
        h.popupImg = Img("PopupImg");
        h.photo = Img("Photo");
        h.panel = Obj("Panel");
        h.panelPos = new[] { Obj("From", 0, -10), Obj("To", 0, 0) };
        h.btns = Imgs(3, "Btn");
        // CanvasGroups let the test read each button's interactable and blocksRaycasts flags; at
        // first none of them blocks raycasts.
        foreach (var b in h.btns) b.AddComponent<CanvasGroup>();
        h.popupSprs = new[] { Spr(), Spr(), Spr() };
        h.sceneNames = new[] { "Doctor", "Dentist" };
        Host.Frame();
        Assert.False(ad.activeSelf || h.popup.activeSelf);
        Assert.Equal(Vector3.zero, ad.transform.localPosition);
        Assert.DoesNotContain(h.btns, b => b.GetComponent<CanvasGroup>().blocksRaycasts);
        Near(new Vector3(0, -10, 0), h.panel.transform.position);
        // The panel slides from y = -10 to 0 within 1.3 s.
        Host.Run(1.3f);
        Near(Vector3.zero, h.panel.transform.position);
        // Photo clicks step through popupSprs in order and wrap after the last, so the fourth
        // click shows sprite 0 again.
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            h.PhotoClick();
            Assert.Same(h.popupSprs[i], h.photo.GetComponent<Image>().sprite);
        }
        h.ChoosePopup();
        Assert.True(h.popup.activeSelf);
        // ChoosePopup picks one sprite, and its index n decides the single button that becomes
        // both interactable and raycast-blocking.
        int n = Array.IndexOf(h.popupSprs, h.popupImg.GetComponent<Image>().sprite);
        Assert.InRange(n, 0, 2);
        for (int i = 0; i < 3; i++)
        {
            var group = h.btns[i].GetComponent<CanvasGroup>();
            Assert.Equal(i == n, group.interactable && group.blocksRaycasts);
        }
        h.LoadScene(1);
        Host.Frame();
        Assert.Equal("Dentist", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J16_PlayGroundMenu_SavesLevelAndLoadsPlayGround()
    {
        // Starting from a different id proves that LoadPlayLevel overwrote the static value.
        CommonManager.playLevelId = 2;
        Add<PlayGroundMenu>().LoadPlayLevel(1);
        Host.Frame();
        Assert.Equal(1, CommonManager.playLevelId);
        Assert.Equal("PlayGroundPlay", Host.ActiveScene);
    }

    /// <summary>
    /// Builds a playground for the given level. The static id is set before the component is added,
    /// so its first frame sees it. Animators and levels share GameObjects, so anims[i] and
    /// levels[i] belong to the same level.
    /// </summary>
    static PlayGround Playground(int level)
    {
        CommonManager.playLevelId = level;
        Cam();
        Settings();
        var p = Add<PlayGround>();
        p.anims = Enumerable.Range(0, 3).Select(i => Add<Animator>("Level" + i)).ToArray();
        p.levels = p.anims.Select(a => Off(a.gameObject)).ToArray();
        // The cat sits at x = -5 and the slide at x = 5; the drop positions below are judged
        // against these.
        p.cat = Off(Obj("Cat", -5));
        p.animCat = Anim("AnimCat");
        p.animSlide = Anim("Slide", 5);
        p.hand = Off(Obj("Hand"));
        p.doneBtn = Off(Obj("Done"));
        Host.Frame();
        return p;
    }

    /// <summary>
    /// Drags the cat to the pointer at x. The cat must follow to three decimal places before the
    /// drop is released.
    /// </summary>
    static void DropCat(PlayGround p, float x)
    {
        p.BeginDrag(p.cat);
        Host.PointAt(new Vector3(x, 0, 0));
        p.OnDrag();
        Assert.Equal(x, p.cat.transform.position.x, 3);
        p.EndDragCat();
    }

    [Fact]
    public void J17_PlayGround_CatDroppedOnSlideRides()
    {
        // A drop at x = 4, near the slide, hides the cat and hand, plays both ride animations and
        // the slide sound, and puts the cat back at its start. After 1.9 to 2.1 s the cat, hand
        // and done button return and the riding object hides.
        var p = Playground(2);
        Assert.True(p.levels[2].activeSelf && p.cat.activeSelf && p.hand.activeSelf);
        Assert.False(p.levels[0].activeSelf || p.animCat.activeSelf);
        DropCat(p, 4);
        Assert.False(p.cat.activeSelf || p.hand.activeSelf);
        Assert.True(Playing(p.animCat, "Anim") && Playing(p.animSlide, "Anim") && Played("slide"));
        Near(new Vector3(-5, 0, 0), p.cat.transform.position);
        Host.Run(1.9f);
        Assert.False(p.cat.activeSelf || p.doneBtn.activeSelf);
        Host.Run(0.2f);
        Assert.True(p.cat.activeSelf && p.hand.activeSelf && p.doneBtn.activeSelf);
        Assert.False(p.animCat.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J17_PlayGround_Rule_FarDropSendsCatBack()
    {
        var p = Playground(2);
        // A drop at x = 1.9 leaves the cat visible at x = -5 and starts no ride, sound or done
        // button, even after 2.5 s.
        DropCat(p, 1.9f);
        Assert.True(p.cat.activeSelf);
        Near(new Vector3(-5, 0, 0), p.cat.transform.position);
        Host.Run(2.5f);
        Assert.False(Playing(p.animSlide, "Anim") || Played("slide") || p.doneBtn.activeSelf);
    }

    [Fact]
    public void J17_PlayGround_Rule_OtherLevelHasNoCatSeesawFreezesIt()
    {
        // Level 1 hides the cat props. Moving the seesaw slider sets that level's animator speed
        // to 0 and shows the done button, while level 2's animator keeps speed 1.
        var p = Playground(1);
        Assert.True(p.levels[1].activeSelf);
        Assert.False(p.levels[2].activeSelf || p.cat.activeSelf || p.hand.activeSelf || p.doneBtn.activeSelf);
        var slider = Add<Slider>();
        slider.value = 0.5f;
        p.SeesawControl(slider);
        Assert.Equal(0, p.anims[1].speed);
        Assert.True(Playing(p.levels[1], "Anim") && p.doneBtn.activeSelf);
        Assert.Equal(1, p.anims[2].speed);
    }

    /// <summary>
    /// Builds the slide with a 1070 by 800 texture and its Image disabled, so the tests can see
    /// when switching turns the Image on.
    /// </summary>
    static sceneSlide Slide()
    {
        Cam();
        var holder = Obj("SlideCanvas");
        var s = Add<sceneSlide>("Slide", 0, 0, holder);
        s.gameObject.AddComponent<Image>().enabled = false;
        s.gameObject.AddComponent<Animator>();
        s.txture = new Texture2D(1070, 800);
        s.slideImg = Obj("SlideImg", 0, 0, holder);
        s.Txt = Txt();
        return s;
    }

    [Fact]
    public void J18_SceneSwitch_SlidesOverTheNextScene()
    {
        var s = Slide();
        var sw = Add<SceneSwitch>();
        Host.Frame();
        // At the 1280 pixel width the slide image scales by 1280 / 1070, about 1.196, and the text
        // starts with that width.
        Assert.Equal(1280 / 1070.0, s.slideImg.transform.localScale.x, 1e-4);
        Assert.StartsWith("Screen Width: 1280 / ", s.Txt.text);
        sw.loadLevelRight("Park");
        // The Image stays off until the next scene has loaded.
        Assert.False(s.GetComponent<Image>().enabled);
        Host.Frame();
        Assert.Equal("Park", Host.ActiveScene);
        // After the load the slide survives and the switch is gone; the slide then shows and plays
        // SlideLeft over the new scene.
        Assert.True(s != null && sw == null);
        Assert.True(s.GetComponent<Image>().enabled && Playing(s.gameObject, "SlideLeft"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J18_sceneSlide_Rule_NarrowScreenAndSwitchInNextScene()
    {
        // On an 800 pixel screen the scale becomes 1070 / 800 = 1.3375, the inverse ratio.
        Host.ScreenSize(800, 600);
        var s = Slide();
        SceneSwitch next = null;
        Host.Scene("Park", () => next = Add<SceneSwitch>());
        Host.Frame();
        Assert.Equal(1070 / 800.0, s.slideImg.transform.localScale.x, 1e-4);
        s.loadLevelRight("Park");
        Host.Frame();
        // A switch created in the new scene can go left, and the surviving slide then plays
        // SlideRight.
        next.loadLevelLeft("Zoo");
        Host.Frame();
        Assert.Equal("Zoo", Host.ActiveScene);
        Assert.True(Playing(s.gameObject, "SlideRight"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J19_BackOut_EscapeGoesToMiniGameMenu()
    {
        // Nothing loads before the key is pressed; Escape then loads MiniGameMenu within a frame.
        Add<BackOut>();
        Host.Frame();
        Assert.Equal("", Host.ActiveScene);
        Host.Key(KeyCode.Escape, true);
        Host.Frame();
        Assert.Equal("MiniGameMenu", Host.ActiveScene);
    }

    [Fact]
    public void J20_TutorialControl_FirstVisitShowsLaterVisitsEnterCat()
    {
        CommonManager.catScreenPos = "center";
        GameObject tutorial = null, cat = null;
        Host.Scene("Kitchen", () =>
        {
            Cam();
            Settings();
            cat = Img("Cat");
            cat.AddComponent<Animator>();
            var b = cat.AddComponent<CatBehaviour>();
            b.EnterRight = true;
            b.centerPos = Obj("Center");
            b.LeftPos = Obj("Left", -8);
            b.RightPos = Obj("Right", 8);
            tutorial = Add<TutorialControl>("Tutorial").gameObject;
        });
        // The first load shows the tutorial, stores 1 under the scene's name and keeps the cat
        // from entering. The second load hides the tutorial, and within 0.6 s the cat logs "Cat
        // Enter" and plays Walking.
        SceneManager.LoadScene("Kitchen");
        Host.Frames(2);
        Assert.True(tutorial.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Kitchen"));
        Host.Run(1);
        Assert.DoesNotContain("Cat Enter", Host.Output);
        SceneManager.LoadScene("Kitchen");
        Host.Frames(2);
        Assert.False(tutorial.activeSelf);
        Host.Run(0.6f);
        Assert.Contains("Cat Enter", Host.Output);
        Assert.True(Playing(cat, "Walking"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Sets the tutorial flag on the settings object, starts the panel and both pages as given by
    /// Off, and picks page 1.
    /// </summary>
    static Instructions Instr(bool tutorial)
    {
        Settings().isTutorial = tutorial;
        var ins = Add<Instructions>();
        ins.MinigameIns = Off(Obj("Ins"));
        ins.InstrArry = new[] { Off(Obj("I0")), Off(Obj("I1")) };
        ins.LevelID = 1;
        return ins;
    }

    [Fact]
    public void J21_Instructions_TutorialPausesUntilPlay()
    {
        var paused = Add<GamePaused>();
        var ins = Instr(true);
        // The instructions appear only between 0.25 and 0.35 s. Then time stops, GamePaused is
        // flagged and only the page at LevelID is shown. PlayBtn restores a time scale of 1 and
        // clears both.
        Host.Run(0.25f);
        Assert.False(ins.MinigameIns.activeSelf);
        Host.Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(paused.isGamePaused && ins.MinigameIns.activeSelf && ins.InstrArry[1].activeSelf);
        Assert.False(ins.InstrArry[0].activeSelf);
        ins.PlayBtn();
        Assert.Equal(1, Time.timeScale);
        Assert.False(paused.isGamePaused || ins.MinigameIns.activeSelf);
    }

    [Fact]
    public void J21_Instructions_Rule_TutorialOffAndNoGamePaused()
    {
        // With the tutorial off, nothing shows and time keeps running.
        var ins = Instr(false);
        Host.Run(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ins.MinigameIns.activeSelf || ins.InstrArry[1].activeSelf);
        // Turning the flag on and adding a second Instructions with LevelID left at its default
        // shows page 0. Time stops even though no GamePaused exists, and the new component's
        // PlayBtn hides the shared panel.
        SettingsManager.Instance.isTutorial = true;
        var other = Add<Instructions>();
        other.MinigameIns = ins.MinigameIns;
        other.InstrArry = ins.InstrArry;
        Host.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(ins.InstrArry[0].activeSelf);
        other.PlayBtn();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ins.MinigameIns.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
