// Tests of jobs J45-J64: the kitchen, doctor, story, tailor and money mini-games, and the small animation and input helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests drive each mini-game script by calling its public handlers directly, with the pointer
/// placed through Host, then check active state, alpha, positions and the clips played.
/// </summary>
public class KitchenTests : GameTest, IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so after the base constructor resets Host every
    /// test starts with a SettingPanel, whose clips are named as in Settings, and a camera tagged
    /// MainCamera, which J56 and Stitch read through Camera.main.
    /// </summary>
    public KitchenTests() { Settings(); Cam(); }
    /// <summary>
    /// Runs after each test, so a test fails if anything reached Host.Errors during it, even when
    /// all its assertions passed.
    /// </summary>
    public void Dispose() => Assert.Empty(Host.Errors);

    // A UI object that can fade, take drags and animate.
    static GameObject U(float x = 0, float y = 0, string n = "u", GameObject parent = null)
    {
        var g = Img(n, x, y, parent);
        // Drags, Anim and Playing read the CanvasGroup and Animator added here, so only objects
        // made this way, or given those components, can be checked with them.
        g.AddComponent<CanvasGroup>(); g.AddComponent<Animator>();
        return g;
    }

    /// <summary>
    /// Object i sits at x = i, so Us(3) gives objects at (0,0), (1,0) and (2,0), for arrays whose
    /// positions don't matter.
    /// </summary>
    static GameObject[] Us(int n) => Enumerable.Range(0, n).Select(i => U(i)).ToArray();
    /// <summary>
    /// Each Spr call makes a new sprite, so the entries are distinct and tests tell them apart by
    /// identity, as J55 does with Array.IndexOf.
    /// </summary>
    static Sprite[] Sprs(int n) => Enumerable.Range(0, n).Select(i => Spr()).ToArray();

    // The script with every object field filled, as the scene wires it.
    static T Make<T>() where T : Component
    {
        var c = Add<T>();
        // Type.GetFields without flags lists only public fields; arrays and fields of other types
        // are left for the test to set, and each filled object is named after its field.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null) f.SetValue(c, U(0, 0, f.Name));
        return c;
    }

    static void Off(params GameObject[] gs) { foreach (var g in gs) g.SetActive(false); }
    static bool Anim(GameObject g) => g.GetComponent<Animator>().enabled;
    static void Pt(float x, float y) => Host.PointAt(new Vector3(x, y));
    static void Pt(GameObject g) => Host.PointAt(g.transform.position);
    /// <summary>
    /// Only x and y are compared, each to two decimals, so z and tiny drift are ignored.
    /// </summary>
    static void Pos(GameObject g, float x, float y) { Assert.Equal(x, g.transform.position.x, 2); Assert.Equal(y, g.transform.position.y, 2); }
    static void Pos(GameObject g, GameObject at) => Pos(g, at.transform.position.x, at.transform.position.y);
    /// <summary>
    /// The listener is added in code rather than as a serialized call.
    /// </summary>
    static UnityEvent Ev(UnityAction a) { var e = new UnityEvent(); e.AddListener(a); return e; }

    static GameObject Coin()
    {
        // An inactive object carrying ObjManager, given as the money template; J59 reads
        // ObjManager.myGroup from the children that appear under parentObj.
        var c = U(); c.AddComponent<ObjManager>(); c.SetActive(false);
        return c;
    }

    [Fact]
    public void J45_DragControl_StoveAndMixerStepsThenFinalGroup()
    {
        var d = Make<DragControl>();
        // btn is moved to (-5,3) so the arrow's later position can be checked against it.
        d.groups = Us(2); d.btn.transform.position = new Vector3(-5, 3);
        int steps = 0; d.Steps = new[] { Ev(() => steps++) };
        Off(d.fryP, d.loader, d.arrow, d.nextBtn, d.moreBtn);
        Host.Frame();
        d.StoveControl();
        // Starting the stove is expected to play particle clip 4, which Settings names loop 4.
        Assert.True(On(d.fryP) && On(d.loader) && Played("loop 4"));
        Host.Run(2.5f);
        // At 2.5 s the bar's x scale should read 0.5 to one decimal; by 5.1 s the loader is gone
        // and the arrow sits on btn at (-5,3).
        Assert.Equal(0.5f, d.bar.transform.localScale.x, 1);
        Host.Run(2.6f);
        Assert.False(On(d.loader)); Assert.True(On(d.arrow)); Pos(d.arrow, -5, 3);
        // A second StoveControl call closes the fry panel and fires Steps[0] once.
        d.StoveControl();
        Assert.False(On(d.fryP)); Assert.Equal(1, steps);
        // The ninth mixer item starts inactive; 5.1 s after MixerControl item 7 is expected fully
        // faded out and item 8 fully visible.
        d.mixerItems = Us(9); d.mixerItems[8].SetActive(false);
        d.MixerControl();
        Host.Run(5.1f);
        Assert.Equal(0, d.mixerItems[7].getAlpha(), 2); Assert.Equal(1, d.mixerItems[8].getAlpha(), 2);
        d.MixerControl();
        Assert.Equal(2, steps);
        // ShowFinalGroup hides groups[0] at once, and the next and more buttons and the finish
        // clip follow within 2.1 s.
        d.ShowFinalGroup();
        Assert.False(On(d.groups[0]));
        Host.Run(2.1f);
        Assert.True(On(d.nextBtn) && On(d.moreBtn) && Played("finish"));
    }

    [Fact]
    public void J45_DragControl_Rule_HandsWetThenRinseInsideTheirBoxes()
    {
        var d = Make<DragControl>();
        d.levelName = "HandWash";
        var h = new[] { U(-1, -4, "0"), U(-2, -4, "1") };
        // Each drop is a child of its hand and placed on it, so the drops move with the hands.
        d.drop = new[] { U(-1, -4, "d0", h[0]), U(-2, -4, "d1", h[1]) };
        d.white = Us(2); d.dust = Us(2); d.drop.setAlpha(0);
        d.Steps = new[] { new UnityEvent(), new UnityEvent() };
        Host.Frame();
        Assert.True(On(d.arrow));
        d.TaControl();
        Assert.True(Played("loop 1") && On(d.loader));
        // A drag toward (5,0) straight after the first TaControl must leave hand 0 at its start
        // (-1,-4).
        d.BeginDragHand(h[0]); Pt(5, 0); d.DragHand();
        Pos(h[0], -1, -4);
        h[0].transform.position = new Vector3(1, -4);
        // Rub drags hand 0 toward (5,0) and hand 1 toward (-5,0) with 110 DragHand calls each; the
        // hands are expected to stop at x = ±2.9, y = -1.6 rather than reach the pointer.
        void Rub() { for (int i = 0; i < 2; i++) { d.BeginDragHand(h[i]); Pt(5 - 10 * i, 0); for (int k = 0; k < 110; k++) d.DragHand(); } }
        Rub();
        Pos(h[0], 2.9f, -1.6f); Pos(h[1], -2.9f, -1.6f);
        // After the first rub d.drop.getAlpha() reads 2 for the two drops, the loader is hidden
        // and Clean end is logged.
        Assert.Equal(2, d.drop.getAlpha(), 1); Assert.False(On(d.loader)); Assert.True(On(d.arrow));
        Assert.Contains("Clean end", Host.Output);
        // Two more TaControl calls and a second rub bring the drops and the second white overlay
        // back to alpha 0.
        d.TaControl(); d.TaControl(); Rub();
        Assert.Equal(0, d.drop.getAlpha(), 1); Assert.Equal(0, d.white[1].getAlpha(), 1); Assert.False(On(d.loader));
    }

    [Fact]
    public void J45_DragControl_Rule_DropsCountWithin4()
    {
        var d = Make<DragControl>();
        // With the target at (5,0), a drop at x = 0.5 is 4.5 away and must be refused, while x =
        // 1.5 is 3.5 away and must count; the limit tested is 4.
        d.targetObj.transform.position = new Vector3(5, 0);
        Off(d.targetObj, d.doneBtn, d.arrow);
        Host.Frame();
        var cap = U(-5, 0, "Cap");
        d.BeginDragRunObj(cap);
        // Picking up hides the cap at alpha 0, and runObj shows the cap's sprite while it is
        // dragged.
        Assert.Equal(0, cap.getAlpha()); Assert.Same(cap.GetSprite(), d.runObj.GetSprite());
        Pt(0.5f, 0); d.DragRunObj(); d.EndDragCap();
        // A refused drop shows the cap again at full alpha and hides runObj and the target.
        Assert.True(On(cap)); Assert.False(On(d.targetObj) || On(d.runObj)); Assert.Equal(1, cap.getAlpha());
        d.BeginDragRunObj(cap); Pt(1.5f, 0); d.DragRunObj(); d.EndDragCap();
        Assert.False(On(cap)); Assert.True(On(d.targetObj) && On(d.arrow) && Played("drop"));
        var dish = U(-5, 0, "Dish");
        // The dish goes straight onto the target at (5,0), which brings up the done button.
        d.BeginDragRunObj(dish); Pt(5, 0); d.DragRunObj(); d.EndDragDish();
        Assert.True(On(d.doneBtn));
    }

    [Fact]
    public void J46_FryManager_StoveFriesEachPieceThenNextTool()
    {
        var f = Make<FryManager>();
        f.fryObjs = Us(2); f.fryDummyObjs = Us(2); f.arrows = Us(2);
        // Fry pieces start invisible and inactive and their dummies unanimated, so StoveControl's
        // effects can be seen.
        f.fryObjs.setAlpha(0); f.fryObjs.Active(false); f.fryDummyObjs.EnableAnimation(false);
        int next = 0; f.NextStep = Ev(() => next++);
        Off(f.fryP, f.arrow, f.dragTool1, f.doneBtn, f.nextBtn, f.moreBtn);
        Host.Frame();
        f.StoveControl();
        // StoveControl shows the panel, activates the pieces and starts the dummies' animation,
        // with particle clip 4.
        Assert.True(On(f.fryP) && On(f.fryObjs[1]) && Anim(f.fryDummyObjs[0]) && Played("loop 4"));
        Host.Run(3.1f);
        Assert.True(On(f.arrow));
        f.EnableMeatClick();
        // 40 clicks on piece 0 hide its arrow and fill the bar to 0.5 but fire no step; 20 clicks
        // on piece 1 then fire NextStep once, hide the loader and lock piece 1 against drags.
        for (int i = 0; i < 40; i++) f.MeatClick(0);
        Assert.False(On(f.arrows[0])); Assert.Equal(0.5f, f.bar.transform.localScale.x, 2); Assert.Equal(0, next);
        for (int i = 0; i < 20; i++) f.MeatClick(1);
        Assert.Equal(1, next); Assert.False(On(f.loadbar) || Drags(f.fryObjs[1]));
        f.StoveControl();
        Assert.False(On(f.fryP)); Assert.True(On(f.dragTool1));
        // These three calls end the level: the log line Dish Cooked, the done, next and more
        // buttons, and the finish clip.
        f.DishCooked(); f.ShowDoneBtn(); f.LevelFinished1();
        Assert.Contains("Dish Cooked", Host.Output);
        Assert.True(On(f.doneBtn) && On(f.nextBtn) && On(f.moreBtn) && Played("finish"));
    }

    static MixingManager Mix()
    {
        var m = Make<MixingManager>();
        // Table items sit at x = -3, -1, 1, 3 (i*2 - 3) on y = 3 and the bowl at (0,-3);
        // ItemSeperator {2,2} makes two sets of two items.
        m.TableItems = Enumerable.Range(0, 4).Select(i => U(i * 2 - 3, 3)).ToArray();
        m.BowlItems = Us(4); m.BowlItemsAnim = new GameObject[4]; m.DragItems = new GameObject[4];
        m.ItemSeperator = new[] { 2, 2 }; m.soundIds = new[] { 0, 1, 2, 3 }; m.AnimTime = new float[] { 1, 1, 1, 1 }; m.MixingToolID = 3;
        m.Bowl.transform.position = new Vector3(0, -3);
        Host.Frame(); Host.Run(1.1f);
        return m;
    }

    static void Put(MixingManager m, int i, float x = 0)
    {
        // Each Put waits 1.05 s, then drops item i at (x,-3); the default x = 0 is on the bowl,
        // and x = 3 is three units to its side.
        Host.Run(1.05f);
        m.BeginDragItems(m.TableItems[i]); Pt(x, -3); m.onDragItems(); m.DropItems();
    }

    [Fact]
    public void J47_MixingManager_AskedItemsIntoTheBowlSetBySetThenComplete()
    {
        var m = Mix(); m.groups = Us(2);
        int done = 0; m.OnComplete = Ev(() => done++);
        Off(m.MixPart, m.AD, m.nextBtn, m.moreBtn);
        Put(m, 0);
        // The first item shows bowl item 0 at alpha 0 and plays particle clip 0, as soundIds[0] is
        // 0.
        Assert.True(On(m.BowlItems[0]) && Played("loop 0")); Assert.Equal(0, m.BowlItems[0].getAlpha(), 2);
        Put(m, 1);
        // After the second item, bowl item 0 is at full alpha while table item 2, of the second
        // set, is still at scale 0.
        Assert.Equal(1, m.BowlItems[0].getAlpha(), 2); Assert.Equal(0, m.TableItems[2].transform.localScale.x);
        Put(m, 2); Put(m, 3);
        // Once all four are in, item 0 has shrunk to 0 and item 3 stands at scale 1; MixPart
        // shows, but OnComplete fires only within the 3 s that follow.
        Assert.Equal(0, m.TableItems[0].transform.localScale.x, 2); Assert.Equal(1, m.TableItems[3].transform.localScale.x, 2);
        Assert.True(On(m.MixPart)); Assert.Equal(0, done);
        Host.Run(3);
        Assert.Equal(1, done); Assert.Equal(0, m.BowlItems[0].getAlpha(), 2);
        m.ShowFinalGroup();
        Host.Run(2.1f);
        Assert.True(On(m.AD) && On(m.nextBtn) && On(m.moreBtn) && Played("finish"));
    }

    [Fact]
    public void J47_MixingManager_Rule_WrongOrFarDropGoesBack_SkipAndCustomSet()
    {
        // skipObjects "1" keeps bowl item 1 hidden when item 1 goes in, and custom mode halts
        // after the first set until ProceedOncustomEvent.
        var m = Mix(); m.isCustomMode = true; m.skipObjects = "1";
        m.CustomEvent = new[] { new UnityEvent() };
        // The custom event calls hideObjAndShowPanel on the manager, as a scene would wire it.
        Host.Listen(m.CustomEvent[0], m, "hideObjAndShowPanel");
        Off(m.Panel);
        // Item 1 out of turn and item 0 three units from the bowl both fail: askID stays 0 and the
        // items return to (-1,3) and (-3,3).
        Put(m, 1); Put(m, 0, 3);
        Assert.Equal(0, m.askID); Assert.False(On(m.BowlItems[0])); Pos(m.TableItems[1], -1, 3); Pos(m.TableItems[0], -3, 3);
        Put(m, 0); Put(m, 1);
        Assert.False(On(m.BowlItems[1])); Assert.Equal(1, m.askID);
        Host.Run(1.05f);
        // After the first set the panel shows and table item 2 stays hidden with askID at 1; only
        // ProceedOncustomEvent moves on to 2 and shows the next set at full scale.
        Assert.True(On(m.Panel)); Assert.False(On(m.TableItems[2])); Assert.Equal(1, m.askID);
        m.ProceedOncustomEvent();
        Assert.Equal(2, m.askID);
        Host.Run(1.05f);
        Assert.True(On(m.TableItems[2]) && On(m.TableItems[3])); Assert.Equal(1, m.TableItems[2].transform.localScale.x, 2);
    }

    static PieCut Pie()
    {
        var p = Make<PieCut>();
        p.animKnifeP.transform.SetParent(U().transform);
        p.pieces = Us(2); p.animKnifePos = Us(2); p.pieceEndPoses = new[] { U(3, 3), U(-3, 3) };
        p.knife.transform.position = new Vector3(9, 0);
        Off(p.doneBtn, p.animKnifeP);
        Host.Frame();
        return p;
    }

    [Fact]
    public void J48_PieCut_KnifeCutsEachPieceIntoPlaceThenDone()
    {
        var p = Pie();
        // The knife, starting at (9,0), dropped at (8,0) is refused and comes back at full alpha;
        // drops at (2,0) cut.
        p.BeginDragRunObj(p.knife); Pt(8, 0); p.DragRunObj(); p.EndDragKnife();
        Assert.True(On(p.knife)); Assert.False(On(p.animKnifeP)); Assert.Equal(1, p.knife.getAlpha());
        for (int i = 0; i < 2; i++)
        {
            p.BeginDragRunObj(p.knife); Pt(2, 0); p.DragRunObj(); p.EndDragKnife();
            // Each cut hides the knife and plays PieKnifeAnim; 2.8 s later piece i is on its end
            // pose, and the knife returns only after the first of the two cuts.
            Assert.False(On(p.knife)); Assert.True(On(p.animKnifeP) && Playing(p.animKnife, "PieKnifeAnim"));
            Host.Run(2.8f);
            Pos(p.pieces[i], p.pieceEndPoses[i]); Assert.Equal(i == 0, On(p.knife));
        }
        Assert.True(On(p.doneBtn) && Played("finish"));
    }

    [Fact]
    public void J48_PieCut_BowlEnablesPiecesThenPlateFills()
    {
        // piecesP1 starts locked so the test can see the bowl step unlock it within 3.1 s.
        var p = Pie(); p.piecesP1.EnableDrag(false);
        Off(p.animKnife, p.pieces[0], p.pieces[1]);
        var bowl = U(5, 0, "Bowl");
        p.BeginDragRunObj(bowl); Pt(1, 0); p.DragRunObj(); p.EndDragBowl();
        Assert.False(On(bowl)); Assert.True(On(p.animKnife));
        Host.Run(3.1f);
        Assert.True(Drags(p.piecesP1)); Assert.False(On(p.animKnifeP));
        // A piece dropped at x = 3 is refused and stays shown; the two dropped at x = 1 are taken
        // and hidden, after which pieces[1] and the done button appear.
        foreach (var x in new[] { 3f, 1, 1 })
        {
            var pc = U(5, 0); p.BeginDragRunObj(pc); Pt(x, 0); p.DragRunObj(); p.EndDragPiece();
            Assert.Equal(x > 2, On(pc));
        }
        Assert.True(On(p.pieces[1]) && On(p.doneBtn));
    }

    [Fact]
    public void J49_PotatoMachine_PotatoesHandMachineThenPasteFills()
    {
        var m = Make<PotatoMachine>();
        m.potatos = new[] { U(-5, 0), U(-5, 1) }; m.machinepotatos = Us(2);
        m.machinePotatoP.transform.position = new Vector3(0, 2);
        m.machineHandEnd.transform.position = new Vector3(3, -2);
        // Potatoes start at x = -5, the machine's potato slot is at (0,2), the hand's end at
        // (3,-2), the animated machine at (0,-3) and the draggable machine at (5,5).
        m.animMachine.transform.position = new Vector3(0, -3); m.machine.transform.position = new Vector3(5, 5);
        m.past.setAlpha(0); m.machine.EnableDrag(false);
        Off(m.machinepotatos[0], m.machinepotatos[1], m.machineHand, m.machineHandEnd, m.animMachine, m.nextBtn, m.moreBtn);
        Host.Frame();
        // A potato dropped at (-1,-3), away from the slot, comes back at full alpha and fills
        // nothing.
        m.BeginDragRunObj(m.potatos[0]); Pt(-1, -3); m.DragRunObj(); m.EndDragPotato();
        Assert.True(On(m.potatos[0])); Assert.Equal(1, m.potatos[0].getAlpha()); Assert.False(On(m.machinepotatos[0]));
        foreach (var pt in m.potatos) { m.BeginDragRunObj(pt); Pt(0, 2); m.DragRunObj(); m.EndDragPotato(); }
        Assert.True(On(m.machinepotatos[1]) && On(m.machineHand));
        m.BeginDragRunObj(m.machineHand); Pt(3, -2); m.DragRunObj(); m.EndDragHand();
        Assert.True(On(m.machineHandEnd) && Drags(m.machine));
        // Dropped at (0,3) the machine returns to (5,5); at (0,-1), two units above animMachine,
        // it is taken and replaced by the animation.
        m.BeginDragObj(m.machine); Pt(0, 3); m.DragObj(); m.EndDragObjMachine();
        Pos(m.machine, 5, 5);
        m.BeginDragObj(m.machine); Pt(0, -1); m.DragObj(); m.EndDragObjMachine();
        Assert.False(On(m.machine)); Assert.True(On(m.animMachine));
        // The paste's alpha is 0.5 after 2 s and 1 by 4.1 s, when the animation hides and the
        // level ends.
        Host.Run(2);
        Assert.Equal(0.5f, m.past.getAlpha(), 1);
        Host.Run(2.1f);
        Assert.Equal(1, m.past.getAlpha()); Assert.False(On(m.animMachine));
        Assert.True(On(m.nextBtn) && On(m.moreBtn) && Played("finish"));
    }

    [Fact]
    public void J50_Fever_MeterSpongeTabletsEyeDropsThenOintment()
    {
        var f = Make<Fever>();
        f.rewP = Add<ParticleSystem>(); f.tabletSpr = Spr(); f.tablet.name = "0";
        f.eyeReds = new[] { U(-1, 4), U(1, 4) };
        f.animMeter.transform.position = new Vector3(4, 0); f.redHead.transform.position = new Vector3(-4, 0);
        Off(f.oilment, f.animMeter, f.meaterLoader);
        Host.Frame();
        // D drags an object onto another's position and runs the given end handler; Bar reads the
        // meter loader's fill.
        void D(GameObject o, GameObject to, Action end) { f.BeginDragRunObj(o); Pt(to); f.DragRunObj(); end(); }
        float Bar() => f.meaterBar.GetComponent<Image>().fillAmount;
        // The meter held on the head is refused; only on animMeter does it start the reading.
        D(f.meter, f.redHead, f.EndDragMeter);
        Assert.True(On(f.meter)); Assert.Equal(1, f.meter.getAlpha()); Assert.False(On(f.meaterLoader));
        D(f.meter, f.animMeter, f.EndDragMeter);
        Assert.False(On(f.meter)); Assert.True(On(f.animMeter) && On(f.meaterLoader));
        Host.Run(4.1f);
        // After 4.1 s the fill is 0.9; the sponge then brings it to 0.75 and the head's red to
        // alpha 0.
        Assert.Equal(0.9f, Bar(), 2); Assert.False(On(f.animMeter));
        D(f.spanch, f.redHead, f.EndDragSpanch);
        Host.Run(5.1f);
        Assert.Equal(0, f.redHead.getAlpha(), 2); Assert.Equal(0.75f, Bar(), 2); Assert.False(On(f.spanch));
        // Each of three tablets lowers the fill by 0.25, to 0.5, 0.25 and 0, after which the
        // tablet and loader go and the reward particles play.
        for (int i = 0; i < 3; i++)
        {
            D(f.tablet, f.animMeter, f.EndDragTablet);
            Assert.Same(f.tabletSpr, f.runObj.GetSprite()); Assert.Equal(1, f.tablet.getAlpha());
            Host.Run(3.1f);
            Assert.Equal(0.5f - i * 0.25f, Bar(), 2);
        }
        Assert.False(On(f.tablet) || On(f.meaterLoader)); Assert.True(f.rewP.isPlaying);
        D(f.drop, f.eyeReds[0], f.EndDragDrops);
        Host.Run(2.1f);
        // A second drop on the same eye is refused: the drop stays, eye 1 stays red and the
        // ointment waits; only treating eye 1 brings the ointment.
        D(f.drop, f.eyeReds[0], f.EndDragDrops);
        Assert.True(On(f.drop)); Assert.False(On(f.oilment)); Assert.Equal(1, f.eyeReds[1].getAlpha());
        D(f.drop, f.eyeReds[1], f.EndDragDrops);
        Host.Run(2.1f);
        Assert.True(On(f.oilment)); Assert.Equal(0, f.eyeReds[0].getAlpha() + f.eyeReds[1].getAlpha(), 2);
    }

    [Fact]
    public void J51_Scan_BoardAnimatesThenXrayThenCatLeaves()
    {
        var s = Make<Scan>();
        s.animObjs = Us(2); s.animObjs.EnableAnimation(false);
        // face is a child of board, and FromDone is expected to play BoardAnimR on it.
        var face = U(0, 0, "face", s.board);
        s.btn.transform.position = new Vector3(2, 2);
        Off(s.arrow, s.board, s.xraySetup);
        Host.Frame();
        s.EnableBtn();
        Assert.True(On(s.arrow)); Pos(s.arrow, 2, 2);
        s.ShowBoard();
        Assert.True(On(s.board) && !On(s.arrow) && Played("click"));
        // The board's animations run in turn: animObjs[0] stopped by 2.9 s, animObjs[1] running by
        // 3.1 s and stopped by 6.1 s, when the x-ray setup shows.
        Host.Run(2.9f);
        Assert.False(Anim(s.animObjs[0]));
        Host.Run(0.2f);
        Assert.True(Anim(s.animObjs[1]));
        Host.Run(3);
        Assert.False(Anim(s.animObjs[1])); Assert.True(On(s.xraySetup));
        var cat = Add<CatBehaviour>("Cat", 1, 0);
        // The cat's own script is disabled and ForceLeft is set; FromDone must still set it
        // walking from (1,0) to LeftPos at (-8,0) within 3.1 s.
        cat.enabled = false; cat.gameObject.AddComponent<Animator>();
        cat.ForceLeft = true; cat.centerPos = Obj("c", 1, 0); cat.LeftPos = Obj("l", -8, 0);
        s.FromDone();
        Assert.True(Playing(face, "BoardAnimR") && Playing(cat.gameObject, "Walking"));
        Assert.False(On(s.doneBtn) || On(s.xraySetup));
        Host.Run(3.1f);
        Pos(cat.gameObject, -8, 0);
    }

    [Fact]
    public void J52_HandWash_StartHidesTheHouseAd()
    {
        // The object's name is its only link to HandWash; after the first frame it must be hidden
        // and at local position zero.
        var ad = Obj("housead300x250", 3, 3);
        Add<HandWash>();
        Host.Frame();
        Assert.False(On(ad)); Assert.Equal(Vector3.zero, ad.transform.localPosition);
    }

    [Fact]
    public void J53_StoryRoomManager_BookPopupReadAndTypewriter()
    {
        var s = Make<StoryRoomManager>();
        // book at (-3,0) and popupBook at (3,0) let the arrow's moves between them be checked.
        s.book.transform.position = new Vector3(-3, 0); s.popupBook.transform.position = new Vector3(3, 0);
        s.btns = Us(2); s.txtBox = Txt(); s.bookSprs = new[] { Spr(), Spr(200, 100) };
        Off(s.btns[1], s.nextBtn);
        Host.Frame();
        s.EnableBook();
        Pos(s.arrow, -3, 0);
        s.ShowPopup();
        Pos(s.arrow, 3, 0); Assert.False(Drags(s.book));
        Host.Run(1.1f);
        Assert.Equal(1, s.popup.transform.localScale.x, 2);
        s.StartRead();
        // StartRead shows the second book sprite, 200 by 100 pixels, and the popup book's width is
        // expected to match at 200.
        Assert.Same(s.bookSprs[1], s.popupBook.GetSprite()); Assert.Equal(200, s.popupBook.GetComponent<RectTransform>().sizeDelta.x);
        Assert.True(On(s.btns[1])); Assert.False(On(s.arrow));
        // The typewriter is reached by SendMessage: a at once, ab at 0.15 s, abc by 0.25 s, and
        // the next button only by 0.35 s.
        s.gameObject.SendMessage("wordTypewritter", "abc");
        Assert.Equal("a", s.txtBox.text);
        Host.Run(0.15f);
        Assert.Equal("ab", s.txtBox.text);
        Host.Run(0.1f);
        Assert.Equal("abc", s.txtBox.text); Assert.False(On(s.nextBtn));
        Host.Run(0.1f);
        Assert.True(On(s.nextBtn));
        // SetNative, also sent by message, leaves the popup taking neither drags nor raycasts.
        s.gameObject.SendMessage("SetNative");
        Assert.False(Drags(s.popup) || s.popup.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void J54_Popupchange_NextSpeakerGetsTheTypewriterThenNothing()
    {
        var p = Add<Popupchange>();
        p.popup = Img(); p.lips = new[] { Add<LipControl>(), Add<LipControl>() }; p.popupSpr = Sprs(2);
        // With characterOrder {1,0} the first call picks lips[1] and popupSpr[1] and the second
        // lips[0] and popupSpr[0]; a third call, past the end of the order, leaves speaker 0 in
        // place.
        p.characterOrder = new[] { 1, 0 }; p.type = Add<Typewritter>();
        p.checkCharacter();
        Assert.Same(p.lips[1], p.type.lipCtrl); Assert.Same(p.popupSpr[1], p.popup.GetSprite());
        p.checkCharacter(); p.checkCharacter();
        Assert.Same(p.lips[0], p.type.lipCtrl); Assert.Same(p.popupSpr[0], p.popup.GetSprite());
    }

    [Fact]
    public void J55_LipControl_ScriptedMouthStepsFramesAndStops()
    {
        var l = Img().AddComponent<LipControl>();
        l.sprs0 = Sprs(3); l.sprs1 = Sprs(3); l.isScriptControl = true;
        // Two mouth positions, the second at (2,2) with scale 2; the mouth starts on the first.
        l.myPos = new[] { Obj("p0", 1, 1), Obj("p1", 2, 2) }; l.myPos[1].transform.localScale = new Vector3(2, 2, 2);
        Sprite Shown() => l.GetComponent<Image>().sprite;
        Host.Frame();
        Pos(l.gameObject, 1, 1);
        l.StartAnim();
        var seen = new List<int>();
        // Over 80 frames the shown sprite's index in sprs0 is recorded only when it changes; the
        // first nine changes must swing 0, 1, 2, 1, 0, 1, 2, 1, 0.
        for (int i = 0; i < 80; i++)
        {
            Host.Frame();
            int k = Array.IndexOf(l.sprs0, Shown());
            if (seen.Count == 0 || seen[^1] != k) seen.Add(k);
        }
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1, 2, 1, 0 }, seen.Take(9));
        // Under script control, stopping returns the mouth to frame 0 within 0.5 s.
        l.StopAnimation();
        Host.Run(0.5f);
        Assert.Same(l.sprs0[0], Shown());
        // SetSprite(1) switches to sprs1 and SetPosition(1) moves the mouth to (2,2) at scale 2;
        // 0.15 s in, frame 1 shows.
        l.SetSprite(1); l.SetPosition(1); l.StartAnim();
        Host.Run(0.15f);
        Assert.Same(l.sprs1[1], Shown()); Pos(l.gameObject, 2, 2); Assert.Equal(2, l.transform.localScale.x);
        // Without script control the frames carry on after StopAnimation: 0.1 s later sprs1[2]
        // shows.
        l.isScriptControl = false; l.StopAnimation();
        Host.Run(0.1f);
        Assert.Same(l.sprs1[2], Shown());
    }

    [Fact]
    public void J56_ChooseFabric_ColourTapeMarkerLinesTwoCutsFinish()
    {
        // commonVar is static, so each test sets the fields it relies on rather than trusting an
        // earlier test.
        commonVar.DressMode = 2; commonVar.charNo = 0;
        var c = Make<ChooseFabric>();
        var blue = new Color(0, 0, 1);
        c.colors = new[] { Color.black, blue }; c.myCamera = Camera.main.gameObject;
        c.Ar = Us(3); c.nextBtn = Us(2); c.title = Us(2);
        c.cutPart = new[] { Add<ParticleSystem>(), Add<ParticleSystem>() }; c.flower1 = Add<ParticleSystem>(); c.flower2 = Add<ParticleSystem>();
        Off(c.fabricFull, c.next, c.high1, c.high2, c.line1, c.line2, c.cut1, c.cut2, c.cloth1E, c.cloth3E, c.moreBtn, c.nextBtn[0], c.Ar[1]);
        Host.Frame();
        // Choosing colour 1 in mode 2 records it in colorNo and clothColor and tints cloth2 blue.
        c.chooseColor(1);
        Assert.True(On(c.fabricFull) && On(c.next)); Assert.Equal(blue, c.cloth2.GetComponent<Image>().color);
        Assert.Equal(1, commonVar.colorNo); Assert.Equal(blue, commonVar.clothColor);
        c.nextMode();
        Assert.True(On(c.dragItems) && On(c.Ar[0]) && Drags(c.tape));
        // The tape follows the pointer to (2,2); on release it hides, tape2 shows and the tape is
        // put back at (0,0).
        c.beginDragObj(c.tape); Pt(2, 2); c.onDragObj();
        Pos(c.tape, 2, 2);
        c.endDragObj();
        Assert.False(On(c.tape)); Assert.True(On(c.tape2)); Pos(c.tape, 0, 0);
        Host.Run(1.6f);
        Assert.True(On(c.Ar[1]));
        c.markerOpen();
        Assert.True(On(c.high1) && Played("clip 6"));
        // Line moves Host.Pointer from (100,100) to dx units right across one drag and releases.
        void Line(GameObject o, float dx) { Host.Pointer(new Vector2(100, 100)); c.startDragPos(o); Host.Pointer(new Vector2(100 + dx, 100)); c.dragPos(o); c.endDragPos(); }
        // A 10-unit stroke draws nothing; two 50-unit strokes draw the first and second lines,
        // which unlocks the scissors.
        Line(c.markerD, 10);
        Assert.False(On(c.high2));
        Line(c.markerD, 50);
        Assert.True(On(c.high2) && On(c.line1));
        Line(c.markerD, 50);
        Assert.True(On(c.line2) && On(c.Ar[2]) && Drags(c.scissor));
        c.ScissorOpen();
        Assert.True(Anim(c.line1)); Assert.False(On(c.scissor));
        // Each 50-unit scissor stroke makes one cut; 1.7 s after the first, cloth1 gives way to
        // cloth1E and cloth3 and the cut particles go, and after the second, cloth3E, the buttons
        // and flower1 end the level.
        Line(c.scissorD, 50);
        Assert.True(On(c.cut1));
        Host.Run(1.7f);
        Assert.True(On(c.cloth1E) && On(c.cloth3)); Assert.False(On(c.cloth1) || On(c.cut1) || On(c.cutPart[0].gameObject) || On(c.cutPart[1].gameObject));
        Line(c.scissorD, 50);
        Host.Run(1.7f);
        Assert.True(On(c.cloth3E) && On(c.moreBtn) && On(c.nextBtn[0]) && c.flower1.isPlaying); Assert.False(On(c.cloth3) || On(c.dragItems));
    }

    static StitchLevel Stitch()
    {
        var s = Make<StitchLevel>();
        s.myCamera = Camera.main.gameObject; s.nextBtn = Us(3);
        // threadColor holds Color32 values, so J57 casts to Color to compare.
        s.needleSp = Sprs(2); s.threadSp = Sprs(2); s.threadColor = new[] { new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255) };
        s.particle = Add<ParticleSystem>(); s.flower1 = Add<ParticleSystem>(); s.flower2 = Add<ParticleSystem>();
        s.shirt.EnableDrag(false); s.pant.EnableDrag(false);
        s.machine.EnableAnimation(false); s.shirt.EnableAnimation(false);
        Off(s.shirt, s.pant, s.shirt2, s.pant2, s.needle, s.thread, s.G2, s.nextBtn[0], s.nextBtn[1], s.nextBtn[2]);
        Host.Frame();
        return s;
    }

    static void Pick(StitchLevel s, string name)
    {
        // Pick drags a fresh object named name from (-3,0) to (0,0), checks it followed the
        // pointer and expects EndDrag to return it; the name is the only thing that differs
        // between picks.
        var o = U(-3, 0, name);
        s.BeginDrag(o); Pt(0, 0); s.onDrag();
        Pos(o, 0, 0);
        s.EndDrag();
        Pos(o, -3, 0);
    }

    [Fact]
    public void J57_StitchLevel_NeedleThreadMachineSewsTheShirt()
    {
        // Shirt mode for character 2, with black cloth and a clear second colour.
        commonVar.DressMode = 2; commonVar.charNo = 2; commonVar.clothColor = Color.black; commonVar.clothColor2 = Color.clear;
        var s = Stitch();
        // The shirt shows, with shirt2 in clothColor and pant in clothColor2.
        Assert.True(On(s.shirt)); Assert.Equal(Color.black, s.shirt2.GetComponent<Image>().color); Assert.Equal(Color.clear, s.pant.GetComponent<Image>().color);
        Pick(s, "2");
        // The first pick chooses the needle: name 2 gives needleSp[1] and swaps group G1 for G2;
        // the second, name 1, gives threadSp[0] and colours mark6 red.
        Assert.Same(s.needleSp[1], s.needle.GetSprite()); Assert.True(On(s.needle) && On(s.G2)); Assert.False(On(s.G1));
        Pick(s, "1");
        Assert.Same(s.threadSp[0], s.thread.GetSprite()); Assert.Equal((Color)s.threadColor[0], s.mark6.GetComponent<Image>().color);
        Assert.True(Drags(s.shirt)); Assert.False(On(s.panel));
        // With both chosen the shirt takes a drag; releasing it starts the sewing animations and
        // particle clip 10.
        s.BeginDrag(s.shirt); s.EndDrag();
        Assert.True(Anim(s.shirt) && Anim(s.machine) && Played("loop 10"));
        Host.Run(5.1f);
        // 5.1 s later sewing is over: shirt2 and nextBtn[2] show, and DressMode has moved from 2
        // to 3.
        Assert.False(On(s.shirt) || On(s.machineFull) || Anim(s.machine)); Assert.True(On(s.shirt2) && On(s.nextBtn[2]));
        Assert.Equal(3, commonVar.DressMode);
    }

    [Fact]
    public void J57_StitchLevel_Rule_TrousersInTheColourChosenThenHome()
    {
        // In mode 3 the chosen colour goes to colorNo2, and Stitch then shows the trousers tinted
        // with it.
        commonVar.DressMode = 3; commonVar.charNo = 2;
        var c = Make<ChooseFabric>();
        var green = new Color(0, 1, 0);
        c.colors = new[] { green };
        Host.Frame();
        c.chooseColor(0);
        Assert.Equal(0, commonVar.colorNo2);
        var s = Stitch();
        Assert.True(On(s.pant)); Assert.Equal(green, s.pant2.GetComponent<Image>().color);
        // Picking names 1 then 2 also leaves the trousers draggable.
        Pick(s, "1"); Pick(s, "2");
        Assert.True(Drags(s.pant));
        s.BeginDrag(s.pant); s.EndDrag();
        // The trousers take longer than the shirt: still shown at 5.2 s and gone by 5.4 s, when
        // pant2 and nextBtn[1] show.
        Host.Run(5.2f);
        Assert.True(On(s.pant));
        Host.Run(0.2f);
        Assert.False(On(s.pant)); Assert.True(On(s.pant2) && On(s.nextBtn[1]));
    }

    [Fact]
    public void J58_MoneyManager_DrawerMoneyBillBoxThenCharacterLeaves()
    {
        // Character 1 and a saved Money of 15 are static or stored state, so they are set before
        // the manager starts.
        CommonManager.curCharId = 1; PlayerPrefs.SetInt("Money", 15);
        var eye = Img("eye").AddComponent<EyeBlinkControl>();
        var m = Make<MoneyManager>();
        m.settingsMngr = SettingsManager.Instance; m.eyeBlinkCtrl = eye; m.partcle = Add<ParticleSystem>(); m.barTxt = Txt();
        m.charPoses = eye.myPos = new[] { Obj("c0"), Obj("c1", 4, 4) }; m.charSprs = new[] { Spr(), Spr(300, 500) };
        m.moneyObj = Coin(); m.rsVals = new[] { 1, 5, 10 }; m.moeneySprs = Sprs(3);
        m.moneyies = new[] { U(6, 0), U(6, 2), U(6, -2) }; m.parentObj = U().transform;
        m.pos2.transform.position = new Vector3(0, -3); m.box.transform.position = new Vector3(3, -3);
        m.character.transform.position = new Vector3(-4, 0); m.endPos.transform.position = new Vector3(-8, 0);
        m.dragBill.AddComponent<ObjManager>();
        Off(m.bill, m.dragBill, m.box, m.boxDragBill, m.nextBtn, m.moreBtn);
        Host.Frame();
        // The eye moves to myPos[1] at (4,4) and the character takes charSprs[1]; the bar text
        // must be a whole amount from 15.00 to 24.00.
        Pos(eye.gameObject, 4, 4); Assert.Same(m.charSprs[1], m.character.GetSprite()); Assert.Matches(@"^(1[5-9]|2[0-4])\.00$", m.barTxt.text);
        var k = Kids(m.parentObj.gameObject);
        // Two bills are laid out under parentObj, locked until the drawer opens.
        Assert.Equal(2, k.Length); Assert.False(Drags(m.parentObj.gameObject));
        m.AnimDra();
        Host.Run(0.6f);
        // 0.6 s after AnimDra the drawer is at pos2 (0,-3) and the bills take drags.
        Pos(m.dra, m.pos2); Assert.True(Drags(m.parentObj.gameObject));
        var start = k[0].transform.localPosition;
        // A bill dropped at (0,4) returns to its start and stays shown; dropped at (5,0) each is
        // placed and hidden, bill 0 ending on moneyies[2] at (6,-2).
        m.BeginDrag(k[0]); Pt(0, 4); m.OnDrag(); m.HitTest();
        Assert.Equal(start, k[0].transform.localPosition); Assert.True(On(k[0]));
        foreach (var p in k) { m.BeginDrag(p); Pt(5, 0); m.OnDrag(); m.HitTest(); }
        Pos(k[0], m.moneyies[2]); Assert.False(On(k[0]) || On(k[1])); Assert.True(Drags(m.dra) && Played("reveal"));
        m.AnimDra();
        Host.Run(1.6f);
        // 1.6 s after the drawer's second AnimDra, dragBill has replaced bill and the box shows.
        Assert.True(On(m.dragBill) && On(m.box)); Assert.False(On(m.bill));
        // dragBill dropped far off at (-8,8) comes back to (0,0); dropped on the box it is hidden
        // and boxDragBill shows.
        m.BeginDrag(m.dragBill); Pt(-8, 8); m.OnDrag(); m.HitTest1();
        Pos(m.dragBill, 0, 0);
        m.BeginDrag(m.dragBill); Pt(m.box); m.OnDrag(); m.HitTest1();
        Assert.True(On(m.boxDragBill) && Drags(m.box)); Assert.False(On(m.dragBill));
        // The box handed to the character sends it to endPos (-8,0) within 1.1 s and ends the
        // level.
        m.BeginDrag(m.box); Pt(m.character); m.OnDrag(); m.HitTest2();
        Host.Run(1.1f);
        Pos(m.character, -8, 0); Assert.True(On(m.nextBtn) && On(m.moreBtn) && Played("finish"));
    }

    [Fact]
    public void J59_MoneyManagerDra_OpenPlaceWhileOpenCloseComplete()
    {
        PlayerPrefs.SetInt("Money", 15);
        var m = Make<MoneyManagerDra>();
        m.parentObj = U().transform; m.settingsMngr = SettingsManager.Instance; m.partcle = Add<ParticleSystem>();
        m.moneyObj = Coin(); m.rsVals = new[] { 1, 5, 10 }; m.moeneySprs = Sprs(3);
        m.moneyies = new[] { U(3, 0), U(3, 2), U(3, -2) };
        int done = 0; m.OnComplete = Ev(() => done++);
        Off(m.nextBtn, m.moreBtn, m.hAd);
        Host.Frame();
        var k = Kids(m.parentObj.gameObject);
        // Put drops a bill on the slot that its ObjManager.myGroup names.
        void Put(GameObject p) { m.BeginDrag(p); Pt(m.moneyies[p.GetComponent<ObjManager>().myGroup]); m.OnDrag(); m.HitTest(); }
        var at = k[0].transform.position;
        Put(k[0]);
        // Before the drawer opens a bill cannot be placed and keeps its position.
        Assert.Equal(at, k[0].transform.position);
        m.DraControl();
        Assert.True(Playing(m.dra, "Open")); Assert.False(On(m.arrow));
        Host.Run(1.4f);
        // Opening takes between 1.4 and 1.6 s: only after it do the bills unlock and the drawer's
        // animator switch off.
        Assert.False(Drags(m.parentObj.gameObject));
        Host.Run(0.2f);
        Assert.True(Drags(m.parentObj.gameObject)); Assert.False(Anim(m.dra));
        Put(k[0]);
        // A placed bill becomes a child of the drawer, the first on moneyies[2]; the drawer is
        // draggable only once both bills are placed.
        Assert.Same(m.dra.transform, k[0].transform.parent); Pos(k[0], m.moneyies[2]); Assert.False(Drags(m.dra));
        Put(k[1]);
        Assert.True(Drags(m.dra) && On(m.arrow));
        m.DraControl();
        Assert.True(Playing(m.dra, "Close"));
        // Closing plays Close; 1.6 s later OnComplete has fired once and the manager's object is
        // inactive.
        Host.Run(1.6f);
        Assert.Equal(1, done); Assert.False(On(m.gameObject));
        m.LevelEnd1();
        Assert.True(On(m.nextBtn) && On(m.moreBtn) && On(m.hAd) && Played("finish"));
    }

    [Fact]
    public void J60_AnimControl_BeginAndEndFireTheirSteps()
    {
        var a = Add<AnimControl>();
        var log = "";
        a.steps = new[] { Ev(() => log += "b"), Ev(() => log += "e") };
        a.AnimBegin(); a.AnimEnd();
        Assert.Equal("be", log);
    }

    [Fact]
    public void J61_ObjAnimControl_PlaySoundPlaysClipN()
    {
        var o = Add<ObjAnimControl>();
        Host.Frame();
        // PlaySound(3) plays clips[3] of the SettingPanel, which Settings names clip 3.
        o.PlaySound(3);
        Assert.True(Played("clip 3"));
    }

    [Fact]
    public void J62_Floating_BobsAboutItsStartHeight()
    {
        var f = Add<Floating>("F", 1, 2);
        Host.Run(2);
        // Height follows 2 + 0.5 sin(0.7 t); near t = 2, sin 1.4 ≈ 0.985 gives y ≈ 2.49, inside
        // 2.4 to 2.5, while x stays 1.
        Assert.Equal(2 + 0.5f * Mathf.Sin(0.7f * Time.time), f.transform.position.y, 3);
        Assert.InRange(f.transform.position.y, 2.4f, 2.5f); Assert.Equal(1, f.transform.position.x);
    }

    static void Swipe(float dx, float dy)
    {
        // Swipe presses at pointer (400,300) for one frame and releases at dx, dy from it on the
        // next.
        Host.Pointer(new Vector2(400, 300)); Host.Press(); Host.Frame();
        Host.Pointer(new Vector2(400 + dx, 300 + dy)); Host.Release(); Host.Frame();
    }

    [Fact]
    public void J63_SwipeControl_EachDirectionFiresItsEvent()
    {
        var s = Add<SwipeControl>();
        s.Left = s.Right = s.Up = s.Down = true;
        var t = Us(4);
        var ev = new[] { s.SwipeLeft, s.SwipeRight, s.SwipeUp, s.SwipeDown };
        // Each direction's event hides its own target through a wired SetActive(false) call.
        for (int i = 0; i < 4; i++) Host.Listen(ev[i], t[i], "SetActive", false);
        // A left swipe of (-100,20), mostly sideways, hides only the left target; the right, up
        // and even a 10-unit down swipe then hide the rest.
        Swipe(-100, 20);
        Assert.Equal(new[] { false, true, true, true }, t.Select(On));
        Swipe(100, -40); Swipe(30, 100); Swipe(0, -10);
        Assert.DoesNotContain(true, t.Select(On));
    }

    [Fact]
    public void J63_SwipeControl_Rule_DiagonalZeroUnwiredOrOffFireNothing()
    {
        var s = Add<SwipeControl>();
        s.Up = s.Right = true;
        var t = U(); int code = 0;
        Host.Listen(s.SwipeUp, t, "SetActive", false); Host.Listen(s.SwipeLeft, t, "SetActive", false);
        // SwipeRight gets only a listener added in code, and the test expects it never to run, so
        // code stays 0.
        s.SwipeRight.AddListener(() => code++);
        // Diagonal (100,100), zero, right and left swipes (Left is off) must not hide t, nor may
        // an up swipe while isDetecting is false.
        Swipe(100, 100); Swipe(0, 0); Swipe(100, 0); Swipe(-100, 0);
        s.isDetecting = false;
        Swipe(0, 100);
        Assert.True(On(t)); Assert.Equal(0, code);
        s.isDetecting = true;
        Swipe(0, 100);
        Assert.False(On(t));
    }

    [Fact]
    public void J64_MoveObjectSwipe_FollowsThePressedPointerWithAnAxisLocked()
    {
        // Both start at (1,2); with lockX, m keeps x = 1 and follows y to -3, with lockY, y keeps
        // y = 2 and follows x to 4, and after release both stay put.
        var m = Add<MoveObjectSwipe>("M", 1, 2);
        var y = Add<MoveObjectSwipe>("Y", 1, 2);
        m.lockX = true; y.lockY = true;
        Host.Run(0.4f);
        Host.Press(); Pt(4, -3); Host.Frame();
        Pos(m.gameObject, 1, -3); Pos(y.gameObject, 4, 2);
        Host.Release(); Pt(5, 5); Host.Frame();
        Pos(m.gameObject, 1, -3);
    }
}
