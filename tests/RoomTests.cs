// Tests of jobs J34-J44: the cat in its rooms, their window, door, food popup and fridge, and the cleaning games.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the cat's room scripts (cat, window, door, food popup, fridge and the cleaning and
/// drag-and-drop games) by building small scenes from helper-made objects, stepping frames or
/// simulated seconds through Host, and driving pointer input or public handlers. Each test then
/// checks positions, local scales, animator states, played sounds, PlayerPrefs values and active or
/// enabled flags. The static builders fix the coordinates the assertions rely on, so moving an
/// object in a builder changes the expected numbers in every test that uses it. The drag helpers
/// always point at the object first, then call begin, call the move handler once per listed point,
/// and finally call end if one is given.
/// </summary>
public class RoomTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each Fact, so Settings() and Cam() run again before every
    /// test.
    /// </summary>
    public RoomTests() { Settings(); Cam(); }

    /// <summary>
    /// The xUnit precision overload rounds both values to 2 decimals, so 4.999 passes for 5 but
    /// 4.98 does not.
    /// </summary>
    static void At(GameObject g, float x, float y) { Assert.Equal(x, g.transform.position.x, 2); Assert.Equal(y, g.transform.position.y, 2); }
    /// <summary>
    /// The local x scale is read two ways: as the cat's facing (1 right, -1 left) and as the fill
    /// or grow amount of bars, popups and the food runner.
    /// </summary>
    static float X(GameObject g) => g.transform.localScale.x;
    /// <summary>
    /// Only Image.enabled is checked, not the active flag, so an object can stay active and still
    /// count as hidden; the cat and the bed swap this way.
    /// </summary>
    static bool Shown(GameObject g) => g.GetComponent<Image>().enabled;
    /// <summary>
    /// Gives the object an Animator for the script under test to drive.
    /// </summary>
    static GameObject An(string n) { var g = Obj(n); g.AddComponent<Animator>(); return g; }
    /// <summary>
    /// The bottle test reads this CanvasGroup's alpha.
    /// </summary>
    static GameObject Cg(string n, float x = 0) { var g = Img(n, x); g.AddComponent<CanvasGroup>(); return g; }
    /// <summary>
    /// With enabled false the cat's Update never runs, so tests set isBathing by hand and nothing
    /// else changes it.
    /// </summary>
    static CatBehaviour Bather() { var c = Add<CatBehaviour>(); c.enabled = false; return c; }

    // Moves the pointer to each (x, y) in turn and calls the drag trigger's move handler.
    static void Move(Action on, params float[] xy) { for (int i = 0; i < xy.Length; i += 2) { Host.PointAt(new Vector3(xy[i], xy[i + 1])); on(); } }

    // The scene's drag trigger: begin on the object, move through the points, end (if given).
    static void Drag(GameObject obj, Action<GameObject> begin, Action on, Action end, params float[] xy) { Host.PointAt(obj.transform.position); begin(obj); Move(on, xy); end?.Invoke(); }

    // A room: the floor, the cat at (0, -2) and its centre (0), left (-8) and right (8) markers.
    static CatBehaviour Cat(string level)
    {
        // A 20 by 4 box centred at (0, -3) covers x -10..10 and y -5..-1, so taps at y -3 hit the
        // floor while a tap at (-5, 3) misses it.
        Obj("Floor", 0, -3).AddComponent<BoxCollider2D>().size = new Vector2(20, 4);
        var g = Obj("Cat", 0, -2);
        g.AddComponent<Image>(); g.AddComponent<Animator>(); g.AddComponent<CapsuleCollider2D>();
        // Zero gravity keeps the cat at y -2 between frames instead of letting it fall onto the
        // floor.
        g.AddComponent<Rigidbody2D>().gravityScale = 0;
        var c = g.AddComponent<CatBehaviour>();
        c.LevelName = level;
        // The markers at x -8, 0 and 8 are the start, stop and exit points that the J36 assertions
        // check.
        c.centerPos = Obj("Center", 0, -2); c.LeftPos = Obj("Left", -8, -2); c.RightPos = Obj("Right", 8, -2);
        return c;
    }

    // Presses just above the cat's middle, drags it to (x, y) and lets go, a frame each.
    static void DragCat(CatBehaviour c, float x, float y)
    {
        // Pressing 0.3 above the pivot lands on the cat's collider; press, move and release each
        // get their own frame so the script sees them in separate updates.
        Host.PointAt(c.transform.position + new Vector3(0, 0.3f)); Host.Press(); Host.Frame();
        Host.PointAt(new Vector3(x, y)); Host.Frame();
        Host.Release(); Host.Frame();
    }

    // The bed's sleeping cat at (5, 0), hidden, with its sleep bubble.
    static GameObject Bed()
    {
        // The bed image starts disabled and is only shown once the cat falls asleep.
        var bed = Img("Cat On Bed", 5); bed.GetComponent<Image>().enabled = false;
        // The bubble is the bed's only child, which is why tests fetch it with Kids(bed)[0].
        Off(Obj("Bubble", 0, 0, bed));
        return bed;
    }

    [Fact]
    public void J34_CatBehaviour_TapOnFloorWalksTapElsewhereTurnsTouchAngers()
    {
        var c = Cat("Bedroom"); var g = c.gameObject;
        // The first frame runs Start, which leaves the cat Idle.
        Host.Frame();
        Assert.True(Playing(g, "Idle"));
        // A tap on the floor at x 5 makes the cat walk to the right (scale 1); after 20 frames it
        // has stopped within half a unit of the tap.
        Tap(5, -3);
        Assert.True(Playing(g, "Walking") && X(g) == 1);
        Host.Frames(20);
        Assert.True(Playing(g, "Idle")); Assert.InRange(g.transform.position.x, 4.5f, 5);
        // A tap off the floor at x -5 only turns the cat to face left; it does not move.
        Tap(-5, 3);
        Assert.True(X(g) == -1 && Playing(g, "Idle")); Assert.InRange(g.transform.position.x, 4.5f, 5);
        // Touching plays clip 14 plus one of clips 10 to 12 and one of three angry states, and the
        // cat is back to Idle within 2.6 s.
        c.TouchCat();
        Assert.True(Played("clip 14")); Assert.Contains(new[] { 10, 11, 12 }, i => Played("clip " + i));
        Assert.Contains(new[] { "Angry1", "Angry2", "Angry3" }, s => Playing(g, s));
        Host.Run(2.6f);
        Assert.True(Playing(g, "Idle"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J34_CatBehaviour_Rule_NotWalkableIgnoresTaps()
    {
        // isWalkable is cleared before the first frame, so Start already sees it.
        var g = Cat("Bedroom").gameObject; g.GetComponent<CatBehaviour>().isWalkable = false;
        Host.Frame();
        Tap(-5, -3); Host.Frames(10);
        // The cat keeps its start position and its right-facing scale after the ignored tap.
        At(g, 0, -2); Assert.True(X(g) == 1 && Playing(g, "Idle"));
    }

    [Fact]
    public void J35_CatBehaviour_DroppedOnToiletSitsAndReturnsNearTubBathes()
    {
        var c = Cat("Bathroom"); var g = c.gameObject;
        // The seat is at (5, -1), so the drop at (4.5, -1) lands half a unit from it.
        Obj("ToiletSeat", 5, -1);
        c.tubCat = Off(Obj("Tub", -5, -1)); c.tubCatDust = Img("TubDust");
        Host.Frame();
        // The cat snaps onto the seat, and its Rigidbody2D and collider are switched off while it
        // sits.
        DragCat(c, 4.5f, -1);
        Assert.True(Played("clip 15") && Playing(g, "ToiletSit")); At(g, 5, -1);
        Assert.False(g.GetComponent<Rigidbody2D>().simulated || g.GetComponent<CapsuleCollider2D>().enabled);
        // Touching during the sit does not end it: the cat is still sitting at 3.85 s and is back
        // at the centre marker with physics restored by 3.95 s.
        c.TouchCat();
        Host.Run(3.85f);
        Assert.True(Playing(g, "ToiletSit"));
        Host.Run(0.1f);
        At(g, 0, -2); Assert.True(Playing(g, "Idle") && g.GetComponent<Rigidbody2D>().simulated && g.GetComponent<CapsuleCollider2D>().enabled);
        // A drop at (-4, -1), one unit from the tub at (-5, -1), starts a bath: the tub is shown,
        // the cat image is hidden and the tub dust is at alpha 0.
        DragCat(c, -4, -1);
        Assert.True(On(c.tubCat) && c.isBathing && !Shown(g) && c.tubCatDust.getAlpha() == 0);
        c.wokeUpCatFromBath();
        Assert.True(!On(c.tubCat) && !c.isBathing && Shown(g));
    }

    [Fact]
    public void J35_CatBehaviour_DroppedNearBedSleepsBubbleFollowsWindowWakes()
    {
        var c = Cat("Bedroom"); var g = c.gameObject; var bed = Bed(); var bubble = Kids(bed)[0];
        Host.Frame();
        // A drop at (1, 0) is 4 units from the bed at x 5, too far to sleep, so the cat only plays
        // DragDrop and returns to Idle by 0.6 s.
        DragCat(c, 1, 0);
        Assert.True(Playing(g, "DragDrop") && !c.isSleeping);
        Host.Run(0.6f);
        Assert.True(Playing(g, "Idle"));
        // A drop at (4, 0), one unit from the bed, puts the cat to sleep: the bed image is shown
        // and the cat image is hidden.
        DragCat(c, 4, 0);
        Assert.True(c.isSleeping && Shown(bed) && !Shown(g));
        // While the cat sleeps a floor tap does not move it, so it stays where it was dropped.
        Tap(-5, -3); Host.Frames(10); At(g, 4, 0);
        // An argument of 1 shows the sleep bubble and 0 hides it; J37 drives the same change
        // through the shutter.
        c.windowCloseCheck(1);
        Assert.True(On(bubble));
        c.windowCloseCheck(0);
        Assert.False(On(bubble));
        c.wokeUpCat();
        Assert.True(!c.isSleeping && !Shown(bed) && Shown(g));
    }

    [Fact]
    public void J36_CatBehaviour_WalksInFromLeftToCentreThenOut()
    {
        // catScreenPos is static and is read when the cat starts, so it must be set before the cat
        // is built and the first frame runs.
        CommonManager.catScreenPos = "left";
        var c = Cat("Bedroom"); var g = c.gameObject; c.isStartEnter = true;
        var entered = Obj("Entered"); var gone = Obj("Gone");
        // Each listener deactivates its marker object, so an inactive marker means the event
        // fired.
        Host.Listen(c.OnEntryWalkComplete, entered, "SetActive", false);
        Host.Listen(c.OnExitRoom, gone, "SetActive", false);
        Host.Frame();
        At(g, 8, -2);
        Host.Run(1);
        // One second in, the cat walks right and is one to two units inside the left marker.
        Assert.True(Playing(g, "Walking") && X(g) == 1); Assert.InRange(g.transform.position.x, -7, -6);
        Host.Run(3);
        // On reaching the centre the cat fires OnEntryWalkComplete and records "center" as its
        // screen position.
        At(g, 0, -2); Assert.True(Playing(g, "Idle") && !On(entered)); Assert.Equal("center", CommonManager.catScreenPos);
        c.GetAwayFromRoom(); Host.Frame();
        // OnExitRoom has not fired when the walk starts; it fires only once the cat reaches the
        // left marker about 3.1 s later.
        Assert.True(Playing(g, "Walking") && X(g) == -1 && On(gone));
        Host.Run(3.1f);
        At(g, -8, -2); Assert.False(On(gone));
    }

    [Fact]
    public void J36_CatBehaviour_Rule_EntrySideFromScreenPosForcedOrNoneAtCentre()
    {
        // Two cats in one scene: a enters from the right because of SetEntryPoint("right"), b from
        // the left because of ForceLeft.
        var a = Cat("Bedroom"); a.isStartEnter = true; a.SetEntryPoint("right");
        var b = Cat("Bedroom"); b.isStartEnter = true; b.ForceLeft = true;
        Host.Run(1);
        Assert.True(X(a.gameObject) == -1 && X(b.gameObject) == 1);
        Assert.InRange(a.transform.position.x, 6, 7); Assert.InRange(b.transform.position.x, -7, -6);
        Host.Run(3); a.GetAwayFromRoom(); Host.Run(3.1f);
        // After leaving, a stands on the right marker facing right, the same side it entered from.
        At(a.gameObject, 8, -2); Assert.Equal(1, X(a.gameObject));
        a.SetEntryPoint("center");
        // Although this cat is moved to x 3, it starts at the centre marker and stays Idle once
        // SetEntryPoint("center") has been called.
        var d = Cat("Bathroom").gameObject; d.GetComponent<CatBehaviour>().isStartEnter = true; d.transform.position = new Vector3(3, -2);
        Host.Run(1);
        At(d, 0, -2); Assert.True(Playing(d, "Idle"));
    }

    [Fact]
    public void J37_WindowControl_ShutterTogglesWindowAndLightTellsCatSaves()
    {
        var c = Cat("Bedroom"); var bubble = Kids(Bed())[0];
        var w = Add<WindowControl>(); w.window = An("Window"); w.Light = An("Light");
        Host.Frame();
        // With no window state stored yet, the window starts closed and the light on.
        Assert.True(Playing(w.window, "WindowClose") && Playing(w.Light, "LightOn"));
        // The cat is put to sleep first so that toggling the shutter also toggles its bubble.
        DragCat(c, 4, 0);
        w.OpenCloseShutter();
        // An open window shows the bubble and stores 0 under WindowBedroom; a closed one stores 1.
        Assert.True(Playing(w.window, "WindowOpen") && Playing(w.Light, "LightOff") && On(bubble) && PlayerPrefs.GetInt("WindowBedroom") == 0);
        // A second control built now starts open, which shows it reads the stored value on its
        // first frame.
        var w2 = Add<WindowControl>(); w2.window = An("Window2"); w2.Light = An("Light2");
        Host.Frame();
        Assert.True(Playing(w2.window, "WindowOpen") && Playing(w2.Light, "LightOff"));
        w.OpenCloseShutter();
        Assert.True(Playing(w.window, "WindowClose") && Playing(w.Light, "LightOn") && !On(bubble) && PlayerPrefs.GetInt("WindowBedroom") == 1);
    }

    [Fact]
    public void J38_DoorOpenControl_OpenDoorAlternatesSpritesWithDropSound()
    {
        // The two sprites are 100 and 300 wide, so the image width shows which one is current.
        var d = Img("Door").AddComponent<DoorOpenControl>(); d.DoorSpr = new[] { Spr(100, 200), Spr(300, 200) };
        var img = d.GetComponent<Image>();
        // The first call takes sprite 1 and the second goes back to sprite 0; each call resizes
        // the image to its sprite's width and plays "drop".
        d.OpenDoor();
        Assert.True(img.sprite == d.DoorSpr[1] && img.rectTransform.sizeDelta.x == 300);
        d.OpenDoor();
        Assert.True(img.sprite == d.DoorSpr[0] && img.rectTransform.sizeDelta.x == 100);
        Assert.Equal(2, Host.Played.Count(a => a.name == "drop"));
    }

    [Fact]
    public void J39_FoodPopup_OpensWithBlockerAndCloses()
    {
        var f = Add<FoodPopup>(); f.FoodPop = Obj("Menu"); f.blockBG = Off(Obj("Block"));
        // The menu starts at scale 0 with the blocker shown, and grows to 1 within 0.8 s.
        f.OpenFoodMenu();
        Assert.True(X(f.FoodPop) == 0 && On(f.blockBG));
        Host.Run(0.8f);
        Assert.Equal(1, X(f.FoodPop), 3);
        // Closing hides the blocker at once, and the menu shrinks back to 0 over the next 0.8 s.
        f.closeFoodPop();
        Assert.False(On(f.blockBG));
        Host.Run(0.8f);
        Assert.Equal(0, X(f.FoodPop), 3);
    }

    // A fridge holding the counts, enabled as its scene loads; cat at (3, 0), food runner at (-3, 0).
    static FridgeStorage Fridge(params int[] counts)
    {
        FridgeStorage f;
        using (Host.Build())
        {
            f = Add<FridgeStorage>("Fridge");
            f.TableParent = Obj("Table"); f.NextBtn = Obj("Next"); f.PrevBtn = Obj("Prev"); f.CatPlayer = Obj("CatPlayer");
            f.MainCat = An("MainCat"); f.MainCat.transform.position = new Vector3(3, 0); f.RunObj = Img("Run", -3);
            f.PrefabObj = Img("Tile", 0, -4); Obj("Icon", 0, 0, f.PrefabObj); Add<Text>("Count", 0, 0, f.PrefabObj);
            f.scroll = Add<ScrollRect>(); f.scroll.content = Img("Content").GetComponent<RectTransform>();
            // One blank sprite per count, so index i's tile and the food runner can be matched to
            // stockSpr[i].
            f.stockSpr = counts.Select(_ => Spr()).ToArray();
            // Counts are added on top of anything already stored under FridgeStockCount<i>, and a
            // count of 0 still goes through addStockToFridge.
            for (int i = 0; i < counts.Length; i++) f.addStockToFridge(i, counts[i]);
        }
        return f;
    }

    [Fact]
    public void J40_FridgeStorage_TilesFromStockFoodOnCatIsEaten()
    {
        // The stored 2 plus the added 3 gives index 2 a stock of 5.
        PlayerPrefs.SetInt("FridgeStockCount2", 2);
        var f = Fridge(0, 2, 3); var tiles = Kids(f.TableParent);
        Assert.True(!On(f.CatPlayer) && !On(f.NextBtn) && !On(f.PrevBtn) && On(f.MainCat));
        // Tiles are named "<index>-<count>"; index 0 holds nothing, so it gets no tile.
        Assert.Equal(new[] { "1-2", "2-5" }, tiles.Select(t => t.name));
        // The count text is the tile's second child, after the icon.
        Assert.Equal("5", Kids(tiles[1])[1].GetComponent<Text>().text);
        Host.Frame();
        // Dropping index 2's tile at (3.5, 0), half a unit from the cat, sends the runner with
        // that food onto the cat, starts the eating animation and lowers the stored stock from 5
        // to 4.
        Drag(tiles[1], f.BeginDragFood, f.OnDragFood, f.EndDragFood, 3.5f, 0);
        Assert.Same(f.stockSpr[2], f.RunObj.GetSprite());
        Assert.True(Playing(f.MainCat, "CatEating") && Played("loop 8")); At(f.RunObj, 3, 0);
        Assert.Equal(4, PlayerPrefs.GetInt("FridgeStockCount2"));
        // The tiles are rebuilt a frame later, so Kids is fetched again.
        Host.Frame(); tiles = Kids(f.TableParent);
        Assert.Equal(new[] { "1-2", "2-4" }, tiles.Select(t => t.name));
        // A second drop while the cat is still eating leaves FridgeStockCount1 at 2 and the runner
        // on the cat.
        Drag(tiles[0], f.BeginDragFood, f.OnDragFood, f.EndDragFood, 3, 0);
        Assert.Equal(2, PlayerPrefs.GetInt("FridgeStockCount1")); At(f.RunObj, 3, 0);
        // After 3 s the cat is idle, the particles have stopped and the runner is back at (-3, 0)
        // at scale 0.6.
        Host.Run(3);
        Assert.True(Playing(f.MainCat, "CatIdle") && !SettingsManager.Instance.particleSource.isPlaying);
        At(f.RunObj, -3, 0); Assert.Equal(0.6f, X(f.RunObj), 3);
    }

    [Fact]
    public void J40_FridgeStorage_Rule_MissReturnsScrollPastThreeRemoveAndClose()
    {
        var f = Fridge(1, 1, 1, 1);
        Host.Frame();
        // With four tiles the view starts at the left end, so only Next is shown.
        Assert.True(!On(f.PrevBtn) && On(f.NextBtn));
        f.ScrollFood(0); Host.Frame();
        Assert.True(On(f.PrevBtn) && On(f.NextBtn));
        // Three more forward steps reach the end, which hides Next.
        f.ScrollFood(0); f.ScrollFood(0); f.ScrollFood(0); Host.Frame();
        Assert.True(On(f.PrevBtn) && !On(f.NextBtn));
        // A drop at (0, 3) misses the cat at (3, 0), so the runner returns and the stock stays 1.
        Drag(Kids(f.TableParent)[0], f.BeginDragFood, f.OnDragFood, f.EndDragFood, 0, 3);
        At(f.RunObj, -3, 0); Assert.Equal(1, PlayerPrefs.GetInt("FridgeStockCount0"));
        f.removeStockFromFridge(3, 1); Host.Frame();
        // Once three tiles remain, the scroll is set to 1 and both buttons are hidden.
        Assert.True(Kids(f.TableParent).Length == 3 && f.scroll.horizontalNormalizedPosition == 1 && !On(f.PrevBtn) && !On(f.NextBtn));
        f.ScrollFood(1);
        // A step back from 1 lands on 0.75, a step of 0.25.
        Assert.Equal(0.75f, f.scroll.horizontalNormalizedPosition);
        f.closeFridge();
        Assert.True(On(f.CatPlayer) && !On(f.MainCat));
        // Re-enabling the fridge rebuilds its tiles from the stored counts, without index 3.
        f.gameObject.SetActive(false); f.gameObject.SetActive(true); Host.Frame();
        Assert.Equal(new[] { "0-1", "1-1", "2-1" }, Kids(f.TableParent).Select(t => t.name));
    }

    // A tool limited to -5..5 both ways, with dust at (1, 0) and (4, 3), while a cat bathes.
    static dragLimitControl Limits()
    {
        // The bathing cat is built first so the tool can see a bath in progress; the J41 rule test
        // later clears this through CatBehaviour.Instance.
        Bather().isBathing = true;
        var d = Add<dragLimitControl>();
        d.hand = Obj("Hand"); d.loader = Obj("Loader"); d.bar = Obj("Bar"); d.flush = An("Flush");
        d.dust = new[] { Img("D0", 1), Img("D1", 4, 3) };
        // With isResetPosition set, the tool goes back to where it started when the drag ends.
        d.leftL = d.downL = -5; d.rightL = d.upL = 5; d.cleanHitValue = 1.5f; d.fadeValue = 0.5f; d.isResetPosition = true;
        // One frame so the control's start-up runs before any drag.
        Host.Frame();
        return d;
    }

    [Fact]
    public void J41_dragLimitControl_ToolFadesDustWhileCatBathesLoaderHiddenWhenClean()
    {
        var d = Limits(); var tool = Img("Tool");
        Drag(tool, d.BeginDragObj, d.DragObj, null, 1, 0);
        // The first pass at (1, 0) hides the hand and fades D0 by 0.5; of a total alpha of 2, that
        // is 0.25 of the bar.
        Assert.False(On(d.hand)); Assert.Equal(0.5f, d.dust[0].getAlpha(), 3); Assert.Equal(0.25f, X(d.bar), 3);
        Move(d.DragObj, 1, 0, 4, 3);
        // D0 reaches 0 and D1 drops to 0.5, so 1.5 of 2 is cleaned and the bar reads 0.75 while
        // the loader shows.
        Assert.True(On(d.loader)); Assert.Equal(0.75f, X(d.bar), 3);
        Move(d.DragObj, 4, 3);
        // With all dust at alpha 0, the loader hides and the bar resets to 0.01.
        Assert.True(!On(d.loader) && d.dust.getAlpha() == 0); Assert.Equal(0.01f, X(d.bar), 3);
    }

    [Fact]
    public void J41_dragLimitControl_Rule_ToolKeptInsideLimitsNoCleaningOutOfBath()
    {
        var d = Limits(); CatBehaviour.Instance.isBathing = false;
        var tool = Img("Tool"); var outside = Img("Outside", 6);
        // The point (7, 9) lies outside the -5..5 box, so the tool stops at 4.9 on both axes, and
        // no dust fades because the cat is not bathing.
        Drag(tool, d.BeginDragObj, d.DragObj, null, 1, 0, 7, 9);
        At(tool, 4.9f, 4.9f); Assert.Equal(1, d.dust[0].getAlpha());
        d.EndDragObj(); At(tool, 0, 0);
        // A tool that starts at x 6, already past the right limit, is not moved by the drag.
        Drag(outside, d.BeginDragObj, d.DragObj, null, 1, 0);
        At(outside, 6, 0);
    }

    [Fact]
    public void J41_dragLimitControl_FlushPlaysOncePer275Seconds()
    {
        var d = Limits();
        d.FlushClick();
        Assert.True(Playing(d.flush, "Anim"));
        // A click at 0.8 s plays AnimR; the click at 2.8 s plays Anim again, and only two of the
        // three clicks play clip 5.
        Host.Run(0.8f); d.FlushClick();
        Assert.True(Playing(d.flush, "AnimR"));
        Host.Run(2); d.FlushClick();
        Assert.True(Playing(d.flush, "Anim")); Assert.Equal(2, Host.Played.Count(a => a.name == "clip 5"));
    }

    // A tool at (0, 0) with dust at (2, 0), (4, 0) ...; done counts OnComplete.
    static CleanToolControl Tool(int dusts, out Func<int> done)
    {
        var t = Cg("Tool").AddComponent<CleanToolControl>();
        t.hand = Off(Obj("Hand")); t.loader = Off(Obj("Loader")); t.bar = Obj("Bar"); t.arrow = Off(Obj("Arrow"));
        // Dust i stands at x 2i, so one dust sits at (2, 0) and two dusts add one at (4, 0).
        t.dust = Enumerable.Range(1, dusts).Select(i => Img("Dust", 2 * i)).ToArray();
        t.hitValue = 1; t.fadeValue = 0.5f;
        // The counter n is captured by both lambdas, so done() reports how many times OnComplete
        // has fired.
        int n = 0; t.OnComplete.AddListener(() => n++); done = () => n;
        return t;
    }

    /// <summary>
    /// BeginDrag takes no argument, so the lambda drops the object that Drag passes in.
    /// </summary>
    static void DragTool(CleanToolControl t, Action end, params float[] xy) => Drag(t.gameObject, _ => t.BeginDrag(), t.onDrag, end, xy);

    [Fact]
    public void J42_CleanToolControl_ToolFadesDustFillsBarThenCompletes()
    {
        // With a popup assigned, StartCleanTool only shows the popup and does not start cleaning.
        var p = Tool(1, out _); p.myPopup = Off(Obj("Popup"));
        p.StartCleanTool();
        Assert.True(On(p.myPopup) && !p.isCleanStart);
        var t = Tool(2, out var done); Off(t.gameObject);
        t.StartCleanTool();
        Assert.True(On(t.gameObject) && On(t.hand) && t.isCleanStart);
        DragTool(t, null, 2, 0);
        // The first rub fades dust 0 by 0.5, which is 0.25 of the total alpha of 2.
        Assert.True(!On(t.hand) && On(t.loader) && Played("loop 0") && t.dust[0].getAlpha() == 0.5f); Assert.Equal(0.25f, X(t.bar), 3);
        Move(t.onDrag, 2, 0, 4, 0, 4, 0);
        // After four rubs both dusts are at 0: the tool fires OnComplete once, stops cleaning and
        // no longer takes drags.
        Assert.True(done() == 1 && !On(t.loader) && !t.isCleanStart && !Drags(t.gameObject));
        At(t.gameObject, 0, 0); Assert.Equal(0.01f, X(t.bar), 3);
    }

    [Fact]
    public void J42_CleanToolControl_Rule_PlusModeAddsOnlyWhileCatBathes()
    {
        // In plus mode the rub moves alpha from dust1 onto dust, so dust starts at 0 and dust1 at
        // full alpha.
        var t = Tool(1, out var done); t.isPlusMode = true; t.dust[0].setAlpha(0);
        t.dust1 = new[] { Img("Dust1", 2) };
        var cat = Bather(); t.cat = cat.gameObject;
        t.StartCleanTool();
        DragTool(t, null, 2, 0);
        // The rub adds nothing while the cat is not bathing.
        Assert.Equal(0, t.dust[0].getAlpha());
        cat.isBathing = true;
        Move(t.onDrag, 2, 0);
        // Each rub moves 0.5 across, so after one rub both are at 0.5 and the bar reads 0.5.
        Assert.True(t.dust[0].getAlpha() == 0.5f && t.dust1[0].getAlpha() == 0.5f && X(t.bar) == 0.5f);
        Move(t.onDrag, 2, 0);
        Assert.True(done() == 1 && t.dust[0].getAlpha() == 1 && t.dust1[0].getAlpha() == 0);
    }

    [Fact]
    public void J42_CleanToolControl_Rule_RigidDustDropsAfterRubbingToolHides()
    {
        // isLastHide makes the tool fade out after completing, as checked at the end.
        var t = Tool(2, out var done); t.isRigBodyMode = t.isLastHide = true;
        foreach (var g in t.dust) g.AddComponent<Rigidbody2D>().simulated = false;
        // The first fallen object starts inactive so its later appearance can be seen.
        t.dust1 = new[] { Off(Obj("Fallen")), Obj("Fallen") };
        Host.Frame();
        t.StartCleanTool();
        DragTool(t, null, 2, 0, 2, 0);
        // Two rubs at (2, 0) are not yet enough to release the dust.
        Assert.False(t.dust[0].GetComponent<Rigidbody2D>().simulated);
        Move(t.onDrag, 2, 0);
        // The third rub starts the dust's physics and brings the bar to 0.5.
        Assert.True(t.dust[0].GetComponent<Rigidbody2D>().simulated && X(t.bar) == 0.5f);
        Host.Run(0.6f);
        // At 0.6 s the fallen object is shown and the dust is still active; by 1.6 s the dust is
        // gone.
        Assert.True(On(t.dust1[0]) && On(t.dust[0]));
        Host.Run(1);
        Assert.False(On(t.dust[0]));
        Move(t.onDrag, 4, 0, 4, 0, 4, 0);
        // On completion the tool fades to alpha 0 but stays active, and it is switched off about a
        // second later.
        Assert.True(done() == 1 && t.gameObject.getAlpha() == 0 && On(t.gameObject));
        Host.Run(1.1f);
        Assert.False(On(t.gameObject));
    }

    [Fact]
    public void J42_CleanToolControl_ShampooAnimatesOverPastesThenFingerRubsPasteAndBlood()
    {
        var t = Tool(0, out var done); t.cleanId = 1; t.hitValue = 2;
        // The pastes start at scale 0 under a non-interactable group, so they can neither be seen
        // nor dragged until the shampoo animation ends.
        t.shamppastParent = Obj("Pastes", 0, 3); t.shamppastParent.AddComponent<CanvasGroup>().interactable = false;
        t.bloodParent = Obj("Bloods", 0, 3);
        for (int i = 0; i < 2; i++) { Img("Paste", 2 * i - 1, 3, t.shamppastParent).transform.localScale = Vector3.zero; Img("Blood", 2 * i - 1, 3, t.bloodParent); }
        t.animShamp = Obj("AnimShamp"); t.runObj = Obj("Finger");
        var bottle = Cg("Bottle", -4);
        t.StartCleanTool();
        Drag(bottle, t.BeginDragShamp, t.onDragShamp, t.EndDragShamp, 0, 3);
        var cg = bottle.GetComponent<CanvasGroup>();
        // The bottle hides (alpha 0) and jumps back to its start at (-4, 0) while animShamp plays.
        Assert.True(Played("drop") && On(t.animShamp)); Assert.Equal(0, cg.alpha); At(bottle, -4, 0);
        Host.Run(2.3f);
        var pastes = Kids(t.shamppastParent);
        // After the animation cleanId moves from 1 to 2, the bottle shows again, the pastes become
        // draggable and grow to scale 1, and the arrow points at the first paste at (-1, 3).
        Assert.True(!On(t.animShamp) && cg.alpha == 1 && t.cleanId == 2 && On(t.arrow) && Drags(t.shamppastParent) && done() == 0);
        Assert.Equal(1, X(pastes[1]), 3); At(t.arrow, -1, 3);
        Drag(t.runObj, _ => t.BeginDragfinger(), t.onDragFinger, t.EndDragFinger, -1, 3, -1, 3, 1, 3);
        // Rubbing both pastes with the finger hides the finger and arrow and shows the loader, but
        // does not complete yet.
        Assert.True(!On(t.runObj) && !On(t.arrow) && done() == 0 && On(t.loader));
        Move(t.onDragFinger, 1, 3);
        // One more rub completes, clearing every paste and blood to alpha 0.
        Assert.True(done() == 1 && pastes.getAlpha() == 0 && Kids(t.bloodParent).getAlpha() == 0);
    }

    [Fact]
    public void J42_CleanToolControl_ZoomRevealsDustItems()
    {
        // In zoom mode the dusts start invisible and are revealed one per ended drag.
        var t = Tool(2, out var done); t.cleanId = 5; t.dust.setAlpha(0); t.rewP = Add<ParticleSystem>("Reward");
        t.StartCleanTool();
        DragTool(t, t.EndDragZoom, 2, 0);
        // Ending a drag on dust 0 deactivates it, plays the reward particles and the reveal sound,
        // and fills the bar to 0.5, one of two items.
        Assert.True(!On(t.dust[0]) && On(t.dust[1]) && t.rewP.isPlaying && Played("reveal") && X(t.bar) == 0.5f && On(t.loader) && done() == 0);
        // The reward particles are moved to the revealed dust at (2, 0).
        At(t.rewP.gameObject, 2, 0);
        DragTool(t, t.EndDragZoom, 4, 0);
        Assert.True(!On(t.dust[1]) && done() == 1);
    }

    // Items at (-6, 0), (-6, 2) for places (3, 0), (3, 3); then objects 1 (spray) and 0 (dust) to clean.
    static CleaningManager Cleaning()
    {
        var m = Add<CleaningManager>();
        m.secondStick = Obj("S"); m.MinuteStick = Obj("M"); m.HourStick = Obj("H");
        m.cleanObjPanel = Obj("Panel"); m.popup = Obj("Popup"); m.handArrow = Off(Obj("Hand"));
        m.loader = Obj("Loader"); m.bar = Obj("Bar"); m.dragCountText = Txt(); m.StarParticle = Add<ParticleSystem>("Star");
        m.DragObjects = new[] { Img("Item", -6), Img("Item", -6, 2) };
        m.DragHit = new[] { Obj("Hit", 3), Obj("Hit", 3, 3) };
        m.DragEndObjs = new[] { Obj("End", 3), Obj("End", 3, 3) };
        m.dragItemsSeperator = new[] { "1", "1" };
        // CleanHit has two null entries, so only the CleanObjects themselves are used as targets.
        m.CleanObjects = Imgs(2, "Clean"); m.CleanHit = new GameObject[2];
        m.CleanParticle = new[] { Add<ParticleSystem>(), Add<ParticleSystem>() };
        // The spray at (2, 0) starts invisible, while dust1 at the same spot starts at full alpha.
        m.sprayWater = new[] { Img("Spray", 2) }; m.sprayWater[0].setAlpha(0); m.dust1 = new[] { Img("Dust", 2) };
        m.cleaningOrder = "10";
        return m;
    }

    [Fact]
    public void J43_CleaningManager_ClockItemsPlacedThenObjectsCleanedInOrder()
    {
        var m = Cleaning(); var done = Obj("Done"); var o = m.CleanObjects;
        // Each placement drags an item to one point and ends there.
        Action<int, float, float> place = (i, x, y) => Drag(m.DragObjects[i], m.beginDragItems, m.onDragItems, m.EndDragItems, x, y);
        Host.Listen(m.onCompleteCleaning, done, "SetActive", false);
        Host.Frame();
        // The hour hand is compared by the direction it sends "up", which avoids a false mismatch
        // between two quaternions that describe the same rotation; Unity's Vector3 == allows a
        // small tolerance.
        Assert.True(m.HourStick.transform.rotation * Vector3.up == Quaternion.Euler(0, 0, -DateTime.Now.Hour * 30) * Vector3.up);
        Assert.True(On(m.handArrow) && !On(o[0]) && !On(m.DragEndObjs[0]));
        // A drop at (3.5, 0) is half a unit from slot 0: the item hides, its end object shows, and
        // stars and the reveal sound play.
        place(0, 3.5f, 0);
        Assert.True(!On(m.handArrow) && !On(m.DragObjects[0]) && On(m.DragEndObjs[0]) && m.StarParticle.isPlaying && Played("reveal"));
        Assert.Equal("1/15", m.dragCountText.text);
        // Item 1 dropped on slot 0's place does not count and returns to (-6, 2).
        place(1, 3.5f, 0);
        Assert.Equal("1/15", m.dragCountText.text); At(m.DragObjects[1], -6, 2);
        place(1, 3, 3.5f);
        // The second placement brings in clean object 1 first, since the order string starts with
        // 1.
        Assert.Equal("2/15", m.dragCountText.text); Assert.True(On(o[1]) && !On(o[0]));
        Drag(o[1], m.BeginClean, m.onDrag, m.EndClean, 2, 0, 2, 0, 2, 0, 2, 0);
        // Four rubs fill the bar to 0.8, and a fifth finishes object 1.
        Assert.True(On(m.loader) && !On(o[0])); Assert.Equal(0.8f, X(m.bar), 3);
        Drag(o[1], m.BeginClean, m.onDrag, m.EndClean, 2, 0);
        // Object 0 is shown next, and the done marker is still active, so onCompleteCleaning has
        // not fired.
        Assert.True(!On(o[1]) && !On(m.loader) && On(o[0]) && On(done));
        Drag(o[0], m.BeginClean, m.onDrag, null, 2, 0);
        // Dust cleaning only completes after many rubs; 200 calls with no end drag bring dust1
        // down to 0.02 or below and fire the completion.
        for (int i = 0; i < 200; i++) m.onDrag();
        Assert.True(!On(o[0]) && !On(done) && m.dust1[0].getAlpha() <= 0.02f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J43_CleaningManager_Rule_IconModeOffersOneIconAtATimeAndAnOrderMayNameOneObject()
    {
        // Setting isDragObjAtStart false skips the placement stage and goes straight to cleaning.
        var m = Cleaning(); m.isDragObjAtStart = false; m.isIconClean = true; m.cleanIconBtn = Imgs(2, "Icon");
        Host.Frame();
        var icon = m.cleanIconBtn;
        // Only the icon for object 1, the first in the order "10", accepts drags.
        Assert.True(On(m.cleanObjPanel) && Drags(icon[1]) && !Drags(icon[0]));
        m.EnableObj(1);
        Drag(m.CleanObjects[1], m.BeginClean, m.onDrag, m.EndClean, 2, 0, 2, 0, 2, 0, 2, 0, 2, 0);
        // Once object 1 is cleaned, the drag moves to icon 0.
        Assert.True(!On(m.CleanObjects[1]) && Drags(icon[0]) && !Drags(icon[1]));
        // An order with a single object: cleaning object 1 alone must finish without errors.
        var one = Cleaning(); one.isDragObjAtStart = false; one.cleaningOrder = "1";
        Host.Frame();
        Drag(one.CleanObjects[1], one.BeginClean, one.onDrag, one.EndClean, 2, 0, 2, 0, 2, 0, 2, 0, 2, 0);
        Assert.False(On(one.CleanObjects[1])); Assert.Empty(Host.Errors);
    }

    // Two items at (-6, 0) and (-6, 2) for the slots (3, 0) and (3, 4).
    static DragAndDropManager Dnd()
    {
        // The manager's CanvasGroup is what Drags reads when checking whether the game still takes
        // input.
        var m = Add<DragAndDropManager>(); m.gameObject.AddComponent<CanvasGroup>();
        m.DragObjects = new[] { Img("Item", -6), Img("Item", -6, 2) };
        m.DragHit = new[] { Obj("Hit", 3), Obj("Hit", 3, 4) };
        // The end objects are built at the origin.
        m.DragEndObjects = new[] { Img("End"), Img("End") };
        m.ItemSeparator = new[] { "1", "1" };
        m.dragCountText = Txt(); m.dragPopup = Off(Obj("Popup")); m.StarParticle = Add<ParticleSystem>();
        return m;
    }

    static void DragItem(DragAndDropManager m, int i, float x, float y) => Drag(m.DragObjects[i], m.beginDragItems, m.onDragItems, m.EndDragItems, x, y);

    [Fact]
    public void J44_DragAndDropManager_ItemsOnSlotsShowEndObjectsCountThenComplete()
    {
        // The two dustbin poses are out at x 8 and in at x 3; the slots move in at the start and
        // back out at the end.
        var m = Dnd(); m.isStartMove = m.isEndMove = true; m.dustbinMovePoses = new[] { Obj("Out", 8), Obj("In", 3) };
        var done = Obj("Done"); Host.Listen(m.onCompleteDrag, done, "SetActive", false);
        // After 1.1 s the end objects are hidden, the popup is shown and the items accept drags.
        Host.Run(1.1f);
        Assert.True(!On(m.DragEndObjects[0]) && On(m.dragPopup) && Drags(m.DragObjects[0]));
        Host.Run(1);
        At(m.DragHit[0], 3, 0);
        // A drop at (5, 0), two units from slot 0, still counts, hides the popup and becomes
        // curEndObj.
        DragItem(m, 0, 5, 0);
        Assert.True(On(m.DragEndObjects[0]) && !On(m.DragObjects[0]) && !On(m.dragPopup));
        Assert.Same(m.DragEndObjects[0], DragAndDropManager.curEndObj); Assert.Equal("1/2", m.dragCountText.text);
        // A drop at (-1, 4) is four units from slot 1 and misses, so the item returns to (-6, 2).
        DragItem(m, 1, -1, 4);
        At(m.DragObjects[1], -6, 2); Assert.Equal(1, m.CompletedItems);
        DragItem(m, 1, 3, 3);
        // The second placement completes: onCompleteDrag fires and the manager stops taking drags.
        Assert.Equal("2/2", m.dragCountText.text); Assert.False(On(done) || Drags(m.gameObject));
        Host.Run(1);
        // A second later slot 0 has moved back out to x 8.
        At(m.DragHit[0], 8, 0);
    }

    [Fact]
    public void J44_DragAndDropManager_Rule_WrongSlotFreezeModeFridgeColour()
    {
        // Slot 0's end object is made black to show the colour change the Fridge level applies on
        // a drop.
        var m = Dnd(); m.isFreezeMode = m.CustomEndMode = true; m.LevelName = "Fridge";
        m.DragEndObjects[0].GetComponent<Image>().color = Color.black;
        Host.Run(1.1f);
        // Item 1 on slot 0 is the wrong slot, so it neither counts nor freezes.
        DragItem(m, 1, 3, 0);
        Assert.True(m.CompletedItems == 0 && !m.isFreeze);
        DragItem(m, 0, 3, 0);
        // The right item on slot 0 sets isFreeze and turns its end object white.
        Assert.True(m.isFreeze && m.DragEndObjects[0].GetComponent<Image>().color == Color.white);
        DragItem(m, 1, 3, 4);
        // While isFreeze is set, a right drop is counted but its end object stays hidden.
        Assert.True(m.CompletedItems == 1 && !On(m.DragEndObjects[1]));
        m.isFreeze = false;
        DragItem(m, 1, 3, 4);
        // With isFreeze cleared, the same drop is counted again and its end object is shown.
        Assert.True(m.CompletedItems == 2 && On(m.DragEndObjects[1]));
    }

    [Fact]
    public void J44_DragAndDropManager_BoxOpensAndClosesDropsCountOnlyClosed()
    {
        var m = Dnd(); m.LevelName = "PlayRoom"; m.box = Img("Box"); m.boxSprs = new[] { Spr(), Spr() };
        Host.Run(1.1f);
        // The first BoxControl opens the box: sprite 0 and a click sound.
        m.BoxControl();
        Assert.True(!m.isBoxClose && m.box.GetSprite() == m.boxSprs[0] && Played("click"));
        DragItem(m, 0, 3, 0);
        // A drop into the open box is not counted, and the item goes back to (-6, 0).
        Assert.Equal(0, m.CompletedItems); At(m.DragObjects[0], -6, 0);
        m.BoxControl();
        Assert.True(m.isBoxClose && m.box.GetSprite() == m.boxSprs[1]);
        // Once the box is closed again (sprite 1), the same drop counts.
        DragItem(m, 0, 3, 0);
        Assert.Equal(1, m.CompletedItems);
    }
}
