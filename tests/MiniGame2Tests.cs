// Tests of jobs J77-J92: the platform, runner, river, rock and tree mini-games, the slime match and the phone remote.
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Wireless_Remote;
using Xunit;
using static WirelessInputController;

/// <summary>
/// Puts the second group of mini-game components through the shared GameTest host. Each test builds
/// a small scene with Obj, Drawn, Box and Body, moves time on with Host.Frame, Frames or Run, and
/// feeds input through Tap, Host.Acceleration, Host.Key, Host.Axis or the DeviceData fields. It
/// then asserts positions, velocities, child counts, texts and TopPanelUI totals. The builders
/// Runner, River, Rock, Trees and Computer wire a component's public fields to made-up objects, and
/// the numbers the tests assert come from those objects' sizes and positions. The constructor
/// clears the shared phone and webcam state, so one test's tilt, touches or camera frame cannot
/// leak into the next.
/// </summary>
public class MiniGame2Tests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset runs before each one: no tilt,
    /// gyro or touches, no pending webcam frame, the webcam service marked not ready and no device
    /// chosen.
    /// </summary>
    public MiniGame2Tests()
    {
        DeviceData.AcceleroData = DeviceData.GyroData = Vector3.zero;
        DeviceData.TouchData = new WirelessTouch[0];
        DeviceData.WebcamTexture = null;
        WebcamServiceReady = false;
        currentWebcamDevice = null;
    }

    // A 1 by 1 sprite with a box collider, a trigger if asked.
    static GameObject Box(string name, float x, float y, bool trigger = false, string tag = "Untagged")
    {
        var go = Drawn(name, x, y);
        // The trigger flag decides whether touching this box is reported as a trigger or as a
        // solid collision. Stars, petrol, floor and balloons below pass true; blocks, logs and
        // walls stay solid.
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// A body with zero gravity stays where the test placed it, so any velocity asserted later
    /// comes from the component under test and not from falling.
    /// </summary>
    static Rigidbody2D Body(GameObject go)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        return rb;
    }

    [Fact]
    public void J77_ColliderActivator_ColliderOnOnlyWhilePlayerAbove()
    {
        // The player starts two units above the platform at y 0, and its tag is set because the
        // platform looks for the player by that tag.
        var player = Obj("Cat", 0, 2); player.tag = "Player";
        var box = Box("Platform", 0, 0).GetComponent<BoxCollider2D>();
        box.gameObject.AddComponent<ColliderActivator>();
        // With the player well above, the platform's collider is expected to be on. At y 0.4,
        // almost level with the platform, it is expected to be off, so the cut-off height lies
        // between those two.
        Host.Frame();
        Assert.True(box.enabled);
        player.transform.position = new Vector3(0, 0.4f, 0);
        Host.Frame();
        Assert.False(box.enabled);
    }

    static MoveControl2 Mover(float y)
    {
        // The mover is active from the start, with end markers at x 5 and x -5; J78 relies on its
        // default direction and speed.
        var m = Drawn("Platform", 0, y).AddComponent<MoveControl2>();
        m.rightEnd = Obj("R", 5); m.leftEnd = Obj("L", -5); m.isActive = true;
        return m;
    }

    [Fact]
    public void J78_MoveControl2_RunsRightAndWrapsOrIsRemovedBelowTheEnd()
    {
        var m = Mover(1);
        var low = Mover(0);
        // Within 0.6 seconds the mover at y 1 is expected to pass the right end and reappear just
        // past the left end, between -5.5 and -5. The mover at y 0 is expected to be destroyed,
        // which == null reports for a destroyed Unity object.
        Host.Run(0.6f);
        Assert.InRange(m.transform.position.x, -5.5f, -5f);
        Assert.True(low == null);
    }

    [Fact]
    public void J78_MoveControl2_Rule_LeftRunBobSwayAndInactive()
    {
        var left = Mover(1); left.isRight = false; left.isLeft = true;
        // f has no sideways direction and floats both ways at speed 0.5 over distance 1. The
        // asserts trace it from (0, 1) to (-1, 2) after two frames, (-1, 1.5) after three and
        // (-0.5, 1) after four.
        var f = Mover(1); f.isRight = false; f.isFloatingVertical = f.isFloatingHorizontal = true; f.floatSpeed = 0.5f; f.floatDistance = 1;
        // still has its float flag on but isActive off, and it is expected to stay exactly at its
        // start (0, 1).
        var still = Mover(1); still.isActive = false; still.isFloatingVertical = true;
        Host.Frames(2);
        Near(new Vector3(-1, 2, 0), f.transform.position);
        Host.Frame();
        Near(new Vector3(-1, 1.5f, 0), f.transform.position);
        Host.Frame();
        Near(new Vector3(-0.5f, 1, 0), f.transform.position);
        // Another 0.55 seconds should carry the leftward mover past the left end and wrap it to
        // just right of the right end, between 5 and 5.5.
        Host.Run(0.55f);
        Assert.InRange(left.transform.position.x, 5f, 5.5f);
        Near(new Vector3(0, 1, 0), still.transform.position);
    }

    [Fact]
    public void J79_JumpCatControl_TiltMovesLandingBouncesStarCollected()
    {
        var top = MiniTop();
        // The cat's 1-high box spans y 0.4 to 1.4 and overlaps the platform box at y -0.5 to 0.5,
        // so the two are in contact from the first frame.
        var cat = Box("Cat", 0, 0.9f); cat.tag = "Player";
        var rb = cat.AddComponent<Rigidbody2D>();
        var jc = cat.AddComponent<JumpCatControl>();
        // The manager is disabled, so Unity calls none of its own updates; here it only supplies
        // the platformList the cat searches.
        jc.jumpMngr = Add<JumpManager>(); jc.jumpMngr.enabled = false;
        jc.starParticle = Add<ParticleSystem>();
        var old = Box("Old", 0, 9, tag: "Platform").AddComponent<ColliderActivator>();
        var pl = Box("Platform", 0, 0, tag: "Platform").AddComponent<ColliderActivator>();
        // old starts as the current platform so the landing can be seen moving that flag over to
        // pl.
        old.isCurPlatform = true;
        jc.jumpMngr.platformList.AddRange(new[] { old, pl });
        // The star trigger sits at the cat's height 2.5 to the right, where the rightward tilt
        // from the next line carries the cat within eight frames.
        var star = Box("Star", 2.5f, 0.9f, true, "Star");
        Host.Acceleration(new Vector3(1, 0, 0));
        Host.Frames(8);
        // Eight frames of tilt (1, 0, 0) should move the cat to between 2.6 and 2.7, just past the
        // star.
        Assert.InRange(cat.transform.position.x, 2.6f, 2.7f);
        Assert.True(pl.isCurPlatform && !old.isCurPlatform);
        Assert.True(Played("jump"));
        Assert.InRange(rb.velocity.y, 5f, 6.25f);
        Assert.True(star == null);
        Assert.Equal(1, top.curStar);
        // The star effect is expected to be moved to the collected star's spot and started.
        Near(new Vector3(2.5f, 0.9f, 0), jc.starParticle.transform.position); Assert.True(jc.starParticle.isPlaying);
        Assert.Empty(Host.Errors);
    }

    // The runner's scene: block templates 0-3 (widths 1-4) under the blocks' parent, the cat high above them.
    static LittleRunner Runner()
    {
        MiniTop();
        var r = Add<LittleRunner>();
        r.myCam = Cam();
        // The cat starts at y 20, far above the block templates at y 0 to -3. Its zero gravity
        // keeps it there until the runner sets a velocity.
        r.Cat = Obj("Cat", 0, 20); r.catRigid = Body(r.Cat);
        r.runCat = Obj(); r.JumpCat = Obj(); r.idleCat = Obj();
        // One object is both the background template and the last background. J81 later expects
        // the template hidden and LastBG at local x 52.16 after a restart.
        r.BGparent = Obj("BGs"); r.LastBG = r.BGprefab = Obj("BG Block1", 0, 0, r.BGparent);
        r.BlocksParent = Obj("Blocks");
        r.BlocksPrefab = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Template i sits at y -i and its collider is i + 1 wide. That gives widths 1 to 4,
            // and each template's y equals 1 minus its width, the rule J80 checks on spawned
            // blocks.
            var b = r.BlocksPrefab[i] = Obj(i == 0 ? "Start_Block" : "B", 0, -i, r.BlocksParent);
            b.AddComponent<BoxCollider2D>().size = new Vector2(i + 1, 1);
            Imgs(4, "Star", Obj("Stars", 0, 0, b));
            // Templates are hidden, but they stay children of BlocksParent and count toward its
            // child totals.
            b.SetActive(false);
        }
        r.LastBlock = r.BlocksPrefab[0];
        r.Starparent = Obj("StarParent"); r.LastStar = Obj(); r.Stars = new[] { Obj("S", 0, 2) };
        r.countDownTxt = Txt();
        return r;
    }

    [Fact]
    public void J80_LittleRunner_CountsDownThenRunsAndJumpsOnTap()
    {
        var r = Runner();
        Host.Frame();
        // The first frame lays out the course. The blocks' parent holds 9 children, the four
        // templates plus five placed blocks, and the star parent 15 new stars, since the star
        // template has no parent.
        Assert.Equal(9, r.BlocksParent.transform.childCount);
        Assert.Equal(15, r.Starparent.transform.childCount);
        // A tap during the countdown must not launch the cat: its velocity is still zero 1.1
        // seconds later.
        Tap(0, 0);
        Host.Run(1.1f);
        Assert.Equal("3", r.countDownTxt.text);
        Assert.Equal(Vector2.zero, r.catRigid.velocity);
        // The countdown shows 3 at about 1.1 seconds and 1 at about 3.1. By 4.1 it is blank and
        // the run has started.
        Host.Run(2);
        Assert.Equal("1", r.countDownTxt.text);
        Host.Run(1);
        Assert.True(r.isStarted && r.runCat.activeSelf);
        Assert.Equal("", r.countDownTxt.text);
        Assert.True(r.Cat.transform.position.x > 0.3f);
        // The camera is expected at 20 units left of and below the cat and 10 behind it.
        Near(r.Cat.transform.position + new Vector3(-20, -20, -10), r.myCam.transform.position);
        Tap(0, 0);
        // The jump velocity (5, 6) is checked before any further frame, so the runner applies it
        // while handling the tap itself.
        Assert.Equal(new Vector2(5, 6), r.catRigid.velocity);
        Assert.True(r.JumpCat.activeSelf && !r.runCat.activeSelf);
        Assert.True(Played("jump"));
        Host.Run(3);
        Assert.Equal(1, TopPanelUI.Instance.curScore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J80_LittleRunner_Rule_BlockSpawnManagerFillsAfterAWideBlockWithAGap()
    {
        var r = Runner();
        Host.Frame();
        // Seeding after the first frame makes the forty spawns below repeatable, so their widths
        // and gaps stay the same on every run.
        Random.InitState(3);
        for (int i = 0; i < 40; i++) r.BlockSpawnManager();
        // Children 8 to 48: child 8 is the last block of the opening layout and 9 to 48 are the
        // forty new ones, so every pair checked includes a new block.
        var b = Enumerable.Range(8, 41).Select(i => r.BlocksParent.transform.GetChild(i)).ToArray();
        for (int i = 1; i < b.Length; i++)
        {
            float wa = b[i - 1].GetComponent<BoxCollider2D>().size.x, wb = b[i].GetComponent<BoxCollider2D>().size.x;
            // The free space between neighbours is the distance between centres minus half of each
            // width. For example, widths 4 and 2 with centres at 0 and 5 give 5 - 3 = 2.
            float gap = b[i].localPosition.x - b[i - 1].localPosition.x - (wa + wb) / 2;
            // A block is 2 wide exactly when the one before it is 4 wide, and only there may a gap
            // of 2, 3 or 4 appear; every other pair sits flush.
            Assert.Equal(wa == 4, wb == 2);
            Assert.Equal(1 - wb, b[i].localPosition.y);
            if (wb == 2) Assert.Contains(gap, new[] { 2f, 3f, 4f });
            else Assert.Equal(0, gap);
        }
    }

    [Fact]
    public void J81_RunnerCatCollision_BlocksObstaclesStarsPetrolAndFloor()
    {
        var r = Runner();
        var top = TopPanelUI.Instance;
        // isGrounded is cleared so the frame below must set it again through the contact with the
        // solid Block.
        r.isGrounded = false;
        r.Cat.AddComponent<BoxCollider2D>();
        var c = r.Cat.AddComponent<RunnerCatCollision>();
        c.little = r; c.burst = Add<ParticleSystem>();
        c.StarPart = Add<AudioSource>().gameObject.AddComponent<ParticleSystem>();
        c.PetrolPart = Add<AudioSource>().gameObject.AddComponent<ParticleSystem>();
        c.car = Add<hillcar>(); c.car.star_txt = Txt();
        // Every box sits on the cat at (0, 20), so all six contacts are handled in the single
        // frame that follows.
        Box("Block", 0, 20);
        var obs = Box("OBS", 0, 20);
        var star = Box("star", 0, 20, true);
        var petrol = Box("petrol", 0, 20, true);
        var rot = Box("rotatingStar", 0, 20, true);
        Box("Floor", 0, 20, true);
        Host.Frame();
        Assert.True(r.isGrounded);
        Assert.True(obs == null && c.burst.isPlaying && Played("burst"));
        // One obstacle hit is expected to leave curLife at 1 and destroy the obstacle.
        Assert.Equal(1, top.curLife);
        Assert.False(star.activeSelf || petrol.activeSelf);
        Assert.True(c.StarPart.isPlaying && c.PetrolPart.isPlaying);
        Assert.Equal("1", c.car.star_txt.text);
        Assert.True(rot == null);
        Assert.Equal(1, top.curStar);
        // The star parent is expected to hold 16 children, one more than the 15 the opening layout
        // made in J80.
        Assert.Equal(16, r.Starparent.transform.childCount);
        Assert.Equal(0, c.car.petrol);
        // Petrol falls to 0 and the game-over panel opens, showing the one star collected.
        Assert.True(GameOver.Instance.Panel.activeSelf);
        Assert.Equal("1", GameOver.Instance.star_txt.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J81_RunnerCatCollision_Rule_FallingBelowRestartsTheRunner()
    {
        var r = Runner();
        r.Cat.AddComponent<RunnerCatCollision>().little = r;
        // 4.2 seconds takes the runner past its countdown, so the fall below happens during a run.
        Host.Run(4.2f);
        r.Cat.transform.position = new Vector3(3, -6, 0);
        Host.Frame();
        // The death is expected to be printed only once, even though the cat was below the limit
        // when the frame ran.
        Assert.Single(Host.Output, "dead");
        Assert.Equal(new Vector3(0, 20, 0), r.Cat.transform.position);
        Assert.False(r.isStarted);
        Assert.Equal(-1, TopPanelUI.Instance.curLife);
        Assert.True(GameOver.Instance.Panel.activeSelf);
        // The restart is expected to rebuild the backgrounds to four children, hide the template
        // and leave LastBG at local x 52.16. The blocks return to the 9 of a fresh layout.
        Assert.Equal(4, r.BGparent.transform.childCount);
        Assert.False(r.BGprefab.activeSelf);
        Assert.Equal(52.16f, r.LastBG.transform.localPosition.x, 3);
        Assert.Equal(9, r.BlocksParent.transform.childCount);
        // After another countdown the runner starts again, and no second "dead" appears.
        Host.Run(4.2f);
        Assert.True(r.isStarted);
        Assert.Single(Host.Output, "dead");
    }

    static RiverJump River()
    {
        MiniTop(); Cam();
        var r = Add<RiverJump>();
        // The cat starts at (-4, 0) without gravity, so only the jump code changes its velocity.
        r.player = Drawn("Cat", -4, 0); r.playerRig = Body(r.player);
        r.dummy = Obj("Dummy"); r.woodP = Obj("Woods");
        // The log template is 2 wide at (-6, -1) and carries a hidden Star child, which a log may
        // later show.
        r.woodObj = Drawn("Wood", -6, -1, 2); Obj("Star", 0, 0, r.woodObj).SetActive(false);
        r.crocodileObj = Drawn("Croc", -6, -1, 2);
        r.idleCat = Obj(); r.jumpCat = Obj(); r.barders = Imgs(5);
        r.rivers = new[] { Drawn("River", 0, -1, 20) };
        r.timerTxt = Txt();
        return r;
    }

    [Fact]
    public void J82_RiverJump_TapSingleJumpsAndLandingScores()
    {
        var r = River();
        Host.Frame();
        // The first frame is expected to lay six or seven logs, the first centred at (-3.5, -1).
        Assert.InRange(r.woodList.Count, 6, 7);
        Near(new Vector3(-3.5f, -1, 0), r.woodList[0].transform.position);
        // The cat is marked landed before the tap, so the tap counts as a jump from a log.
        r.PlayerGrounded();
        Tap(0, 0);
        Host.Run(1.2f);
        Assert.Contains("single tap", Host.Output);
        // A single jump is expected to shift the logs' parent and the river left by the same 2.94
        // and set the upward speed to 350/60, about 5.83.
        Assert.Equal(-2.94f, r.woodP.transform.position.x, 3);
        Assert.Equal(-2.94f, r.rivers[0].transform.position.x, 3);
        Assert.Equal(350f / 60, r.playerRig.velocity.y, 3);
        Assert.True(r.jumpCat.activeSelf && Played("jump"));
        // Landing again is expected to score 1 and swap the jump picture back to the idle one.
        r.PlayerGrounded();
        Assert.Equal(1, TopPanelUI.Instance.curScore);
        Assert.True(r.idleCat.activeSelf && !r.jumpCat.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J82_RiverJump_Rule_TwoTapsWithinAFifthOfASecondDoubleJump()
    {
        var r = River();
        Host.Frame();
        Tap(0, 0);
        // The tap is logged as a single tap, but with no landing before it the logs do not move.
        Host.Run(1);
        Assert.Contains("single tap", Host.Output);
        Assert.Equal(0, r.woodP.transform.position.x);
        r.PlayerGrounded();
        // Three taps in the same frame are read as a double tap. The logs then shift 5.87, about
        // twice the single 2.94, and the upward speed is 500/60.
        Tap(0, 0); Tap(0, 0); Tap(0, 0);
        Host.Run(1.5f);
        Assert.Contains("Double tap", Host.Output);
        Assert.Equal(-5.87f, r.woodP.transform.position.x, 3);
        Assert.Equal(500f / 60, r.playerRig.velocity.y, 3);
        r.PlayerGrounded();
        Assert.Equal(2, TopPanelUI.Instance.curScore);
    }

    [Fact]
    public void J82_RiverJump_Rule_FallingBelowRestartsVibratesAndCostsALife()
    {
        var r = River();
        Host.Frame();
        // Dropping the cat to y -6 in the frame below is expected to log GO, vibrate, cost a life,
        // put the cat back at (-4, 0) and rebuild the logs with the first again at (-3.5, -1).
        r.player.transform.position = new Vector3(-4, -6, 0);
        Host.Frame();
        Assert.Contains("GO", Host.Output);
        Assert.Contains("Handheld.Vibrate", Host.Output);
        Assert.Equal(1, TopPanelUI.Instance.curLife);
        Near(new Vector3(-4, 0, 0), r.player.transform.position);
        Assert.Equal(r.woodList.Count, r.woodP.transform.childCount);
        Near(new Vector3(-3.5f, -1, 0), r.woodList[0].transform.position);
    }

    [Fact]
    public void J83_CollideControl_ActsByIdOnWhatItMeets()
    {
        var top = MiniTop();
        var marks = Imgs(4, "Mark");
        CollideControl Ctl(int id)
        {
            // Controller id sits at x = id * 10, so each one meets only the objects placed at its
            // own x: 0, 10 or 20.
            var c = Box("Ctl", id * 10, 0).AddComponent<CollideControl>();
            c.id = id; c.myRig = Body(c.gameObject); c.steps = new[] { new UnityEvent(), new UnityEvent() };
            return c;
        }
        var c0 = Ctl(0); var c1 = Ctl(1); var c2 = Ctl(2);
        // Each listener hides a mark when its step event fires, so four hidden marks prove that
        // all four steps ran.
        Host.Listen(c0.steps[0], marks[0], "SetActive", false);
        Host.Listen(c1.steps[0], marks[1], "SetActive", false);
        Host.Listen(c2.steps[0], marks[2], "SetActive", false);
        Host.Listen(c2.steps[1], marks[3], "SetActive", false);
        c1.starP = Add<ParticleSystem>();
        // The balloon meets controller 0, the log, crocodile and star meet controller 1, and the
        // wall and bat meet controller 2.
        Box("Balloon", 0, 0, true);
        Box("Log", 10, 0, tag: "Platform");
        var croc = Box("Croc", 10, 0, tag: "Crocodile");
        var star = Box("S", 10, 0, true, "Star");
        Box("WallL", 20, 0);
        Box("Bat1", 20, 0);
        Host.Frames(2);
        Assert.All(marks, m => Assert.False(m.activeSelf));
        Assert.True(Played("burst") && Played("clip 3"));
        // Meeting the crocodile is expected to switch its collider off. The log gives controller 1
        // an upward speed of 350/60, and the star is destroyed and counted with its effect
        // playing.
        Assert.False(croc.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(350f / 60, c1.myRig.velocity.y, 3);
        Assert.True(star == null && c1.starP.isPlaying);
        Assert.Equal(1, top.curStar);
        Assert.Empty(Host.Errors);
    }

    // The rock game's scene: the rock template "Rock1" (its third child a star) and the first background.
    static RockJump Rock()
    {
        MiniTop();
        var r = Add<RockJump>();
        r.myCam = Cam();
        r.rockParent = Obj("Rocks");
        r.lstRock = r.rockPrefab = Obj("Rock1", 0, -2, r.rockParent);
        // Of the rock template's three parts, the third is hidden; the layout may show it as a
        // star.
        Imgs(3, "Part", r.rockPrefab)[2].SetActive(false);
        r.BGparent = Obj("BGs"); r.BGprefab = Obj("BG Block1", 0, 0, r.BGparent);
        r.Player = Box("Cat", 0, 0); Body(r.Player);
        r.starInfo = Txt();
        return r;
    }

    [Fact]
    public void J84_RockJump_LaysOutRocksTapsPushUpToThreeTimesCameraFollows()
    {
        var r = Rock();
        Host.Frame();
        // The first frame is expected to leave the template plus ten more rocks and three
        // backgrounds, with the last rock beyond x 27.
        Assert.Equal(11, r.rockParent.transform.childCount);
        Assert.Equal(3, r.BGparent.transform.childCount);
        Assert.True(r.lstRock.transform.position.x > 27);
        // Four taps are expected to stop counting at three, and the cat's velocity is (2, 5).
        for (int i = 0; i < 4; i++) Tap(0, 0);
        Assert.Equal(3, r.touchCount);
        Assert.Equal(new Vector2(2, 5), r.Player.GetComponent<Rigidbody2D>().velocity);
        var p = r.Player.transform.position;
        // The camera follows 4 units ahead of the cat at height 0 and z -10.
        Near(new Vector3(p.x + 4, 0, -10), r.myCam.transform.position);
        // Adding a star updates the star text to 1 and adds 1 star and 10 points to the top panel.
        r.addStarAndUpdate();
        Assert.Equal("1", r.starInfo.text);
        Assert.Equal(1, TopPanelUI.Instance.curStar);
        Assert.Equal(10, TopPanelUI.Instance.curScore);
    }

    [Fact]
    public void J85_StarCollision_LandResetsTapsStarCollectedFallDiesOnce()
    {
        var r = Rock();
        var top = TopPanelUI.Instance;
        var sc = r.Player.AddComponent<StarCollision>();
        sc.rock = r; sc.bottomBound = Obj("Bottom", 0, -6);
        // The cat starts with three taps used and not grounded, so the landing on the solid Land
        // box must clear both.
        r.touchCount = 3; r.isGrounded = false;
        var star = Box("star", 0, 0, true);
        Box("Land", 0, 0);
        Host.Frame();
        Assert.Equal(0, r.touchCount);
        Assert.True(r.isGrounded);
        Assert.True(star == null);
        Assert.Equal("1", r.starInfo.text);
        r.touchCount = 2;
        // Dropping the cat to y -7, below the bound at -6, is expected to put it back at the
        // origin, clear its taps, vibrate once, cost a life and add a rock.
        r.Player.transform.position = new Vector3(5, -7, 0);
        Host.Frame();
        Assert.Equal(Vector3.zero, r.Player.transform.position);
        Assert.Equal(0, r.touchCount);
        Assert.Single(Host.Output, "Handheld.Vibrate");
        Assert.Equal(1, top.curLife);
        Assert.True(Played("burst"));
        Assert.Equal(12, r.rockParent.transform.childCount);
        // With isCatDead set, a second fall below the bound leaves curLife unchanged.
        r.isCatDead = true;
        r.Player.transform.position = new Vector3(0, -7, 0);
        Host.Frame();
        Assert.Equal(1, top.curLife);
    }

    static TreeRunner Trees()
    {
        MiniTop();
        var t = Add<TreeRunner>();
        t.CatModel = Obj("Cat"); t.catmodelRigidbody = Body(t.CatModel);
        // The camera starts at (0, 1), and J86 expects it to keep that height while it follows the
        // cat.
        t.MyCam = Cam(0, 1);
        t.BGparent = Obj(); t.LastBG = t.BGprefab = Obj("BGprefab", 0, 0, t.BGparent);
        t.TreeParent = Obj(); t.LastTree = t.TreePrefab = Obj("TreePrefab", 0, 0, t.TreeParent);
        t.CoinParent = Obj(); t.coins = new[] { Obj("Coin", 0, 1) };
        t.BlockstParent = Obj(); t.RightPos = Obj("R", 10); t.lastdummyTree = Obj("T", 5);
        // The log obstacle is tagged Finish. Its second child, Under, holds the polygon collider
        // that a slide switches off.
        var log = Obj("Log", 0, -1); log.tag = "Finish";
        Obj("Top", 0, 0, log); Obj("Under", 0, 0, log).AddComponent<PolygonCollider2D>();
        t.Obstacles = new[] { log }; t.TreeObstacles = new[] { Obj("Tree") };
        t.ScoreCardText = Txt(); t.running = Obj(); t.sliding = Obj(); t.jumping = Obj();
        t.jumpSnd = Add<AudioSource>(); t.swipeSnd = Add<AudioSource>();
        return t;
    }

    /// <summary>
    /// Each Finish-tagged object's child 1 is read, so only objects laid out like the log in Trees
    /// fit here.
    /// </summary>
    static bool[] LogColliders() => GameObject.FindGameObjectsWithTag("Finish").Select(g => g.transform.GetChild(1).GetComponent<PolygonCollider2D>().enabled).ToArray();

    [Fact]
    public void J86_TreeRunner_LaysOutRunsAndSwipesSlideOrJump()
    {
        var t = Trees();
        Host.Frame();
        // The first frame is expected to lay three backgrounds, four trees and fifteen obstacles
        // and coins.
        Assert.Equal(3, t.BGparent.transform.childCount);
        Assert.Equal(4, t.TreeParent.transform.childCount);
        Assert.Equal(15, t.BlockstParent.transform.childCount);
        Assert.Equal(15, t.CoinParent.transform.childCount);
        Host.Run(3);
        var x = t.CatModel.transform.position.x;
        // After 3 seconds the cat is expected near x 18, about 6 units a second from x 0, with the
        // camera 4 ahead at height 1.
        Assert.InRange(x, 17.9f, 18.2f);
        Near(new Vector3(x + 4, 1, -10), t.MyCam.transform.position);
        Assert.Equal(1, TopPanelUI.Instance.curScore);
        // A slide is expected to switch every log's lower collider off, then back on one second
        // later, returning to the running picture.
        t.SwipeDown();
        Assert.All(LogColliders(), Assert.False);
        Assert.True(t.sliding.activeSelf && t.swipeSnd.isPlaying);
        Host.Run(1);
        Assert.All(LogColliders(), Assert.True);
        Assert.True(t.running.activeSelf && !t.sliding.activeSelf);
        // The short frame runs before the swipe up, and the jump then sets an upward speed of
        // 400/60 and plays the jump sound.
        Host.Frame(1f / 120); t.SwipeUp();
        Assert.True(t.jumping.activeSelf && t.jumpSnd.isPlaying);
        Assert.Equal(400f / 60, t.catmodelRigidbody.velocity.y, 3);
        t.coinStarCollect();
        Assert.Equal("1", t.ScoreCardText.text);
    }

    [Fact]
    public void J86_TreeRunner_Rule_JumpCancelsTheSlideResetAndBlocksSwipesInTheAir()
    {
        var t = Trees();
        Host.Frame();
        t.SwipeDown();
        // Jumping during a slide is expected to switch the log colliders back on at once rather
        // than after the slide's second.
        t.SwipeUp();
        Assert.All(LogColliders(), Assert.True);
        Host.Run(1);
        Assert.True(t.jumping.activeSelf && !t.running.activeSelf);
        // In the air a swipe down changes nothing: the colliders stay on and the slide picture
        // stays hidden.
        t.SwipeDown();
        Assert.All(LogColliders(), Assert.True);
        Assert.False(t.sliding.activeSelf);
        // Only after grounded() does a swipe up start a new jump.
        t.grounded();
        t.SwipeUp();
        Assert.True(t.jumping.activeSelf && !t.running.activeSelf);
    }

    [Fact]
    public void J87_PlayerOneSlime_JoystickKeysAndJumpMoveThePlayer()
    {
        PlayerOneSlime p;
        using (Host.Build())
        {
            p = Add<PlayerOneSlime>("P1", 0, -2);
            p.idleCat = Obj(); p.runCat = Obj(); p.jumpCat = Obj(); p.forceSpeed = 8;
            Body(p.gameObject);
            // The joystick pushes right, so five frames move the player from x 0 to exactly 1.
            Add<VirtualJoystick>().InputDirection = new Vector2(1, 0);
        }
        var rb = p.GetComponent<Rigidbody2D>();
        Host.Frames(5);
        float x = p.transform.position.x;
        Assert.Equal(1, x, 3);
        // The joystick is cleared so the keyboard axis alone decides the next five frames, which
        // must move the player left.
        VirtualJoystick.v.InputDirection = Vector2.zero;
        Host.Axis("Horizontal", -1);
        Host.Frames(5);
        Assert.True(p.transform.position.x < x);
        p.moveRight();
        Assert.True(p.runCat.activeSelf && !p.idleCat.activeSelf);
        p.stopMove();
        Assert.True(p.idleCat.activeSelf && !p.runCat.activeSelf);
        // W jumps with the player's forceSpeed of 8.
        Host.Key(KeyCode.W, true);
        Host.Frame();
        Assert.Equal(8, rb.velocity.y, 3);
        // jumpHit in the air leaves the speed at 8. Once grounded it adds another 8 to the current
        // speed, so 8 + 8 = 16.
        p.jumpHit();
        Assert.Equal(8, rb.velocity.y, 3);
        p.isGrounded = true;
        p.jumpHit();
        Assert.Equal(16, rb.velocity.y, 3);
        Assert.True(p.jumpCat.activeSelf && !p.idleCat.activeSelf);
    }

    static PlayerTwoSlime Computer(float ballX)
    {
        using (Host.Build())
        {
            var ball = Obj("Ball", ballX, -2);
            // The ball at height -2 knows the net at (0, 0) as its centre, and the computer player
            // starts at (8, -2) on the right side.
            ball.AddComponent<Ball>().centerPos = Obj("Net", 0, 0);
            var p = Add<PlayerTwoSlime>("P2", 8, -2);
            p.ball = ball; p.forceSpeed = 8;
            Body(p.gameObject);
            return p;
        }
    }

    [Fact]
    public void J88_PlayerTwoSlime_ChasesTheBallAndKicksOncePerApproach()
    {
        var p = Computer(3);
        var rb = p.GetComponent<Rigidbody2D>();
        // With the ball at x 3, twenty frames should bring the computer to between 3.5 and 4.5 and
        // give it one kick of upward speed 8.
        Host.Frames(20);
        Assert.InRange(p.transform.position.x, 3.5f, 4.5f);
        Assert.Equal(8, rb.velocity.y, 3);
        // Moving it back and clearing its speed starts a new approach, and within six frames it is
        // expected to kick again.
        rb.velocity = Vector2.zero;
        p.transform.position = new Vector3(8, -2, 0);
        Host.Frames(6);
        Assert.Equal(8, rb.velocity.y, 3);
    }

    [Fact]
    public void J88_PlayerTwoSlime_Rule_StaysOffTheFarSideAndUpJumpsOnlyGrounded()
    {
        var p = Computer(-3);
        var rb = p.GetComponent<Rigidbody2D>();
        // With the ball on the far side at x -3 and the player raised to y 0, ten frames with
        // UpArrow held must not move it at all.
        p.transform.position = new Vector3(8, 0, 0);
        Host.Key(KeyCode.UpArrow, true);
        Host.Frames(10);
        Assert.Equal(new Vector3(8, 0, 0), p.transform.position);
        // Back at ground height -2, UpArrow is expected to jump with speed 8.
        p.transform.position = new Vector3(8, -2, 0);
        Host.Key(KeyCode.UpArrow, true);
        Host.Frame();
        Assert.Equal(8, rb.velocity.y, 3);
    }

    [Fact]
    public void J89_BallController_TiltRollsTheBall()
    {
        var b = Add<BallController>();
        b.myRig = b.gameObject.AddComponent<Rigidbody>(); b.myRig.useGravity = false;
        // Two frames of tilt are expected to give velocity (0.4, 0, -0.2): twice the tilt's x in x
        // and twice its y in z.
        DeviceData.AcceleroData = new Vector3(0.2f, -0.1f, 0.7f);
        Host.Frames(2);
        Near(new Vector3(0.4f, 0, -0.2f), b.myRig.velocity);
    }

    [Fact]
    public void J90_CameraController_GyroTurnsTheCamera()
    {
        var c = Cam();
        c.gameObject.AddComponent<CameraController>();
        // The camera's Euler angles are expected to take the gyro values directly.
        DeviceData.GyroData = new Vector3(10, 20, 30);
        Host.Frame();
        Near(new Vector3(10, 20, 30), c.transform.eulerAngles);
    }

    static byte[] Png(int w, int h)
    {
        // Only the letters P, N and G and the low bytes of width and height are written. They sit
        // where a PNG header's big-endian width and height end, so w and h must stay below 256.
        var b = new byte[24];
        b[1] = (byte)'P'; b[2] = (byte)'N'; b[3] = (byte)'G'; b[19] = (byte)w; b[23] = (byte)h;
        return b;
    }

    [Fact]
    public void J91_ExampleCameraScript_ChosenCameraFramesLoadIntoTheMaterial()
    {
        var s = Add<ExampleCameraScript>();
        s.currentCamera = ExampleCameraScript.CurrentCamera.frontCamera;
        s.cubeMaterial = new Material();
        // After one frame the front device is chosen and a 64-wide frame reaches the material. A
        // second, 16 by 8 frame replaces the texture.
        DeviceData.WebcamTexture = Png(64, 32);
        Host.Frame();
        Assert.Equal("front", currentWebcamDevice.name);
        Assert.Equal(64, s.cubeMaterial.mainTexture.width);
        DeviceData.WebcamTexture = Png(16, 8);
        Host.Frame();
        Assert.Equal(8, s.cubeMaterial.mainTexture.height);
    }

    [Fact]
    public void J92_ExampleInputScript_TouchPicksDragsAtDepthAndDrops()
    {
        Cam();
        Add<ExampleInputScript>();
        var cube = Obj("Cube");
        cube.AddComponent<BoxCollider>();
        cube.transform.position = new Vector3(2, 1, 3);
        // Each call sends one touch with the given phase and screen position, then runs a frame so
        // the script can react.
        void Touch(TouchPhase phase, float x, float y)
        {
            DeviceData.TouchData = new[] { new WirelessTouch { phase = phase, position = new Vector2(x, y) } };
            Host.Frame();
        }
        // A touch at (0, 0) does not land on the cube, so the move that follows leaves the cube
        // where it was.
        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Moved, 640, 360);
        Near(new Vector3(2, 1, 3), cube.transform.position);
        // A touch at (784, 432) picks the cube. Moving to (640, 360) then places it at (0, 0)
        // while keeping its depth of 3.
        Touch(TouchPhase.Began, 784, 432);
        Touch(TouchPhase.Moved, 640, 360);
        Near(new Vector3(0, 0, 3), cube.transform.position);
        // After the touch ends, a later move no longer drags the cube.
        Touch(TouchPhase.Ended, 640, 360);
        Touch(TouchPhase.Moved, 1280, 720);
        Near(new Vector3(0, 0, 3), cube.transform.position);
    }
}
