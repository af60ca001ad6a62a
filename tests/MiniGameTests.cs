// Tests of the mini-games, jobs J65–J76.
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Puts the first group of mini-game managers through the shared GameTest host. Each test seeds
/// Random where the layout is random, builds the manager's scene from named objects, runs frames or
/// seconds, and checks positions against the camera's view bounds of ±8.89 by ±5. Builders such as
/// Archer, Buddy, Galaxy and Jump wire each manager's public fields. Shoot, Drag and Point drive
/// the pointer through press, move and release, because the managers read input one frame at a
/// time. Totals are read from TopPanelUI.Instance, and restarts are checked through the GameOver
/// panel or the count of scene builds.
/// </summary>
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Makes n objects with the same name, parent and position, in order.
    /// </summary>
    static GameObject[] Objs(int n, string name = "Obj", GameObject parent = null, float x = 0, float y = 0) =>
        Enumerable.Range(0, n).Select(i => Obj(name, x, y, parent)).ToArray();

    static GameObject Kid(GameObject go, int i) => go.transform.GetChild(i).gameObject;

    /// <summary>
    /// Compares only x and y to two decimal places, so depth and small rounding do not count.
    /// </summary>
    static void At(float x, float y, GameObject go)
    {
        Assert.Equal(x, go.transform.position.x, 2);
        Assert.Equal(y, go.transform.position.y, 2);
    }

    // Bottom-left, bottom-right, top-right, top-left and centre of the screen seen by Cam().
    static void Corners(GameObject[] m)
    {
        // Marker i must sit at the i-th point in order: four corners, then the centre.
        float[] x = { -8.89f, 8.89f, 8.89f, -8.89f, 0 }, y = { -5, -5, 5, 5, 0 };
        for (int i = 0; i < 5; i++) At(x[i], y[i], m[i]);
    }

    // A bow at (0, -3) aiming straight up at the bull's eye (0, 3) of a board 2 wide.
    static ArcherManager Archer()
    {
        Cam();
        var a = Add<ArcherManager>();
        a.BowLineRenderer = Add<LineRenderer>();
        a.mainBE = Obj("BullsEye");
        a.smallBSpos = Obj("Small", 0, 0, a.mainBE);
        a.ArcherBoard = Drawn("Board", 0, 3, 2, 2);
        // Two bull's-eye sets sit at the board's height of 3.
        a.BullsEyeSet = Objs(2, "Set", null, 0, 3);
        a.BullsEyeZoom = Obj("Zoom", 5, 0);
        a.LargeBSpos = Obj("Large", 5, 0, a.BullsEyeZoom);
        var bow = a.BowAndArrow = Obj("BowAndArrow", 0, -3);
        // The bow and the arrow's end point have colliders so a pointer press over them can pick
        // them.
        a.Bow = Obj("Bow", -1, -3, bow); a.Bow.AddComponent<BoxCollider2D>();
        a.bowupPos = Obj("Up", -1, -2, bow); a.BowDownPos = Obj("Down", -1, -4, bow);
        a.ArrowEndpos = Obj("ArrowEndPos", 0, -3, bow); a.ArrowEndpos.AddComponent<BoxCollider2D>();
        a.ArrowStartpos = Obj("Start", 0, -3, bow); a.ArrowHitpos = Obj("Hit", 0, 3, bow);
        a.Arrowpos = Obj("Tip", 0, -3, a.ArrowEndpos);
        a.NextBtn = Obj("Next"); a.score = Txt(); a.lifePoints = Objs(3, "Life");
        return a;
    }

    // Drags the bow to aim d right of the bull's eye, then draws the string and lets go.
    static void Shoot(ArcherManager a, float d, System.Action drawn = null)
    {
        // Pressing on the bow and releasing at x d + 2.5 is expected to move the bow-and-arrow to
        // x d, as J65 checks with d 0.1.
        Host.PointAt(a.Bow.transform.position); Host.Press(); Host.Frame();
        Host.PointAt(new Vector3(d + 2.5f, -3)); Host.Frame(); Host.Release(); Host.Frame();
        // Holding the arrow's end and pulling 0.4 to the right over two frames draws the string.
        // The callback runs while it is still held, before the release fires the shot.
        Host.PointAt(a.ArrowEndpos.transform.position); Host.Press(); Host.Frame();
        Host.PointAt(a.ArrowEndpos.transform.position + Vector3.right * 0.4f); Host.Frames(2);
        drawn?.Invoke();
        Host.Release(); Host.Frame(); Host.Run(1.1f);
    }

    [Fact]
    public void J65_ArcherManager_DrawnShotNearTheBullsEyeScoresFifty()
    {
        var t = MiniTop(); var a = Archer();
        Host.Frame();
        Shoot(a, 0.1f, () =>
        {
            // While drawn, the bow line has three points with the middle one at x 0.5. After the
            // shot it drops back to two.
            Assert.Equal(3, a.BowLineRenderer.positionCount);
            Assert.Equal(0.5f, a.BowLineRenderer.GetPosition(1).x, 3);
        });
        Assert.Equal(0.1f, a.BowAndArrow.transform.position.x, 3);
        Assert.Equal(2, a.BowLineRenderer.positionCount);
        // A shot 0.1 off centre scores 50 and 5 stars, opens the zoom and the next button, and
        // hides the bow. ResetLevel reverses that.
        Assert.Equal("50", a.score.text);
        Assert.Equal(50, t.curScore); Assert.Equal(5, t.curStar);
        Assert.True(a.NextBtn.activeSelf && a.BullsEyeZoom.activeSelf);
        Assert.False(a.BowAndArrow.activeSelf);
        a.ResetLevel();
        Assert.True(a.BowAndArrow.activeSelf); Assert.False(a.NextBtn.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J65_ArcherManager_Rule_ScoreByDistanceThreeMissesReload()
    {
        int builds = 0; ArcherManager a = null; TopPanelUI t = null;
        // The scene builder counts how often it runs, so a reload can be told apart from a reset.
        Host.Scene("Archery", () => { builds++; t = MiniTop(); a = Archer(); });
        SceneManager.LoadScene("Archery"); Host.Frames(2);
        // Aims and expected points pair up: 0.25 gives 25, 0.35 gives 15, 0.5 gives 10, 0.55 gives
        // 5, and 1 misses for 0.
        float[] aim = { 0.25f, 0.35f, 0.5f, 0.55f, 1, 1, 1 };
        int[] score = { 25, 15, 10, 5, 0, 0, 0 };
        int sum = 0;
        for (int i = 0; i < aim.Length; i++)
        {
            Shoot(a, aim[i]);
            sum += score[i];
            Assert.Equal(sum, t.curScore);
            // Misses 4, 5 and 6 hide life points 2, 1 and 0 in turn.
            if (i >= 4) Assert.False(a.lifePoints[6 - i].activeSelf);
            // The last miss is not reset here, so the game-over state can be checked before the
            // reset below.
            if (i < 6) { a.ResetLevel(); Host.Frame(); }
        }
        Assert.Equal(-1, t.curLife);
        Assert.True(GameOver.Instance.Panel.activeSelf);
        var first = a;
        // A reset after three misses is expected to reload the scene: the builder has run twice
        // and the first manager is destroyed.
        a.ResetLevel(); Host.Frame();
        Assert.Equal(2, builds);
        Assert.True(first == null);
    }

    [Fact]
    public void J66_BaloonBurst_BalloonsRiseEveryPointFourSeconds()
    {
        Random.InitState(3); Cam();
        var b = Add<BaloonBurst>();
        b.barders = Objs(5, "Barder");
        var prefab = Drawn("Balloon", 0, 0); prefab.AddComponent<Rigidbody2D>();
        Drawn("Food", 0, 0, 0.5f, 0.5f, prefab).SetActive(false); prefab.SetActive(false);
        b.baloonObjs = new[] { prefab }; b.foodSpr = new[] { Spr(), Spr() };
        b.balloonParent = Obj("Balloons").transform;
        b.BalloonBlast = new[] { Add<ParticleSystem>(), Add<ParticleSystem>() }; b.BombBlast2 = Add<ParticleSystem>();
        // 12.25 seconds at one balloon per 0.4 seconds gives 12.25 / 0.4 = 30.6, so 30 balloons.
        Host.Run(12.25f);
        Corners(b.barders);
        Assert.Equal(30, b.balloonList.Count);
        foreach (var o in b.balloonList)
        {
            Assert.Equal(b.balloonParent, o.transform.parent);
            // Each balloon starts within 0.5 of the screen's sides and rises under a gravity scale
            // between -0.2 and -0.1.
            Assert.InRange(o.transform.position.x, -8.39f, 8.39f);
            Assert.InRange(o.GetComponent<Rigidbody2D>().gravityScale, -0.2f, -0.1f);
            var food = Kid(o, 0);
            // A balloon named 99 carries no food. Any other name is an index into foodSpr, and its
            // food shows that sprite.
            Assert.Equal(o.name != "99", food.activeSelf);
            if (food.activeSelf) Assert.Same(b.foodSpr[int.Parse(o.name)], food.GetComponent<SpriteRenderer>().sprite);
        }
        // With seed 3, between 16 and 24 of the 30 balloons are expected to carry food.
        Assert.InRange(b.balloonList.Count(o => o.name != "99"), 16, 24);
        Assert.True(b.balloonList[0].transform.position.y > -9);
        // Each pop effect is expected to move to its balloon's position and play.
        b.balloonPopEffect(1); b.BombBlast(b.balloonList[2]);
        Assert.True(b.BalloonBlast[1].isPlaying && b.BombBlast2.isPlaying);
        Assert.Equal(b.balloonList[1].transform.position, b.BalloonBlast[1].transform.position);
        Assert.Equal(b.balloonList[2].transform.position, b.BombBlast2.transform.position);
    }

    [Fact]
    public void J67_Bounds_MarkersAtCornersAndCentre()
    {
        Cam();
        var b = Add<Bounds>(); b.bounds = Objs(5);
        Host.Frame();
        Corners(b.bounds);
    }

    // Seed 35 (the default) gives level 1 the first pattern: Y at 0 and 19, R at 17 and 20, B at 15 and 24, G at 12 and 16,
    // on a 5x5 board of tiles at (column, -row).
    static BuddyConnect Buddy(int seed = 35)
    {
        // Cam(2, -2) centres the view on tile 12, the middle of the 5 by 5 board.
        Random.InitState(seed); MiniTop(); Cam(2, -2);
        Add<Bounds>("WorldBorder").bounds = Objs(5);
        var c = Add<BuddyConnect>();
        c.ConnectBox = Obj("Box"); c.RunObj = Obj("Run"); c.nextBtn = Obj("Next");
        // Four fixed children start under CharParent, and level setup adds one character per
        // pattern end.
        c.CharParent = Obj("Chars"); Objs(4, "Fixed", c.CharParent);
        c.LineTrail = Obj("Trail"); c.LineTrail.AddComponent<LineRenderer>(); c.LineTrail.tag = "Finish";
        // Tile i sits at column i % 5 and row -(i / 5); tile 12, for example, is at (2, -2).
        c.BoxPositions = Enumerable.Range(0, 25).Select(i => Obj("Tile", i % 5, -(i / 5))).ToArray();
        // Character templates wait at (20, 20), away from the board.
        c.PlayCharsPrefab = Objs(4, "Char", null, 20, 20);
        foreach (var o in c.BoxPositions) o.AddComponent<BoxCollider2D>();
        foreach (var o in c.PlayCharsPrefab) o.AddComponent<CircleCollider2D>();
        c.playerColor = new[] { Color.white, Color.black, Color.clear, Color.white };
        c.connect_txt = Txt(); c.level_txt = Txt();
        Host.Run(0.35f);
        return c;
    }

    /// <summary>
    /// Points at the centre of a tile using the same layout as BoxPositions.
    /// </summary>
    static void Point(int tile) => Host.PointAt(new Vector3(tile % 5, -(tile / 5)));

    // Presses on the first tile, moves over the others and lets go on the last.
    static void Drag(params int[] path)
    {
        for (int i = 0; i < path.Length; i++)
        {
            Point(path[i]);
            // The first tile is pressed, the middle ones are only moved over, and the last is
            // where the press is released.
            if (i == 0) Host.Press(); else if (i == path.Length - 1) Host.Release();
            Host.Frame();
        }
    }

    [Fact]
    public void J68_BuddyConnect_FourFixedLinesShowTheNextButton()
    {
        var c = Buddy(); var t = TopPanelUI.Instance;
        // The level adds eight characters, two for each of four colours, to the four fixed
        // children, giving 12. The tile under a character, such as 12, is hidden.
        Assert.Equal(12, c.CharParent.transform.childCount);
        Assert.False(c.BoxPositions[12].activeSelf);
        Assert.Equal("0 / 4", c.connect_txt.text);
        // Tiles 12 and 16 hold the same colour, and 11 joins them. That fixes a line worth 10
        // points and 1 star, leaves the trail empty and turns off the end character's collider.
        Drag(12, 11, 16);
        Assert.Equal(10, t.curScore); Assert.Equal(1, t.curStar);
        Assert.Equal("1 / 4", c.connect_txt.text);
        Assert.Equal(0, c.LineTrail.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(4, GameObject.Find("LINE").GetComponent<LineRenderer>().positionCount);
        Assert.False(GameObject.Find("CHAR-3-16").GetComponent<CircleCollider2D>().enabled);
        // The remaining pairs are joined: 17 to 20, 0 to 19 along the top and right edges, and 15
        // to 24 through the rest. With all four fixed the score is 40 and the next button shows.
        Drag(17, 22, 21, 20); Drag(0, 1, 2, 3, 4, 9, 14, 19); Drag(15, 10, 5, 6, 7, 8, 13, 18, 23, 24);
        Assert.Equal("4 / 4", c.connect_txt.text);
        Assert.Equal(40, t.curScore);
        Assert.True(c.nextBtn.activeSelf);
        // The next level clears the drawn lines, resets the counter and builds a new set of
        // characters.
        c.nextLevel(); Host.Frame();
        Assert.Equal("2", c.level_txt.text);
        Assert.Equal("0 / 4", c.connect_txt.text);
        Assert.False(c.nextBtn.activeSelf);
        Assert.Null(GameObject.Find("LINE"));
        Assert.Equal(12, c.CharParent.transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J68_BuddyConnect_Rule_OnlyAdjacentFreeTilesAndItsPairFixALine()
    {
        var c = Buddy(); var t = TopPanelUI.Instance;
        var line = c.LineTrail.GetComponent<LineRenderer>();
        // Tile 10 is not next to tile 0, so nothing is drawn until the path steps through 5.
        Point(0); Host.Press(); Host.Frame();
        Point(10); Host.Frame();
        Assert.Equal(0, line.positionCount);
        // Going 0, 5, 10 and back to 5 still leaves four trail points.
        Point(5); Host.Frame(); Point(10); Host.Frame(); Point(5); Host.Frame();
        Assert.Equal(4, line.positionCount);
        // Releasing on tile 15, which is not the pair's other end, clears the trail without fixing
        // a line.
        Point(15); Host.Release(); Host.Frame();
        Assert.Equal(0, line.positionCount);
        // A drag straight from 0 to 19 prints a reset with code 2. The diagonal drag from 16 to 12
        // prints code 1.
        Drag(0, 19);
        Assert.Contains("2 Reset", Host.Output);
        Drag(16, 12);
        Assert.Contains("1 Reset", Host.Output);
        // Ending on the empty tile 11 fixes nothing: the score stays 0 and the counter stays at 0
        // / 4.
        Drag(12, 11);
        Assert.Equal(0, t.curScore); Assert.Equal("0 / 4", c.connect_txt.text);
        Drag(0, 1, 2, 3, 4, 9, 14, 19);
        Assert.Equal("1 / 4", c.connect_txt.text);
        // After a restart the fixed line is gone and the character at 19 can be picked again.
        c.restartLevel(); Host.Frame();
        Assert.Equal("0 / 4", c.connect_txt.text);
        Assert.Null(GameObject.Find("LINE"));
        Assert.True(GameObject.Find("CHAR-0-19").GetComponent<CircleCollider2D>().enabled);
        // Seed 14 gives a layout where tile 0 is free, so the red pair at 5 and 3 can be joined
        // through it.
        Host.Reset(); c = Buddy(14); // level 1 is the second pattern: R at 3 and 5, tile 0 free
        Drag(5, 0, 1, 2, 3);
        Assert.Equal("1 / 4", c.connect_txt.text);
    }

    [Fact]
    public void J69_brickDummy_BalloonsBoardBounceScoreAndLives()
    {
        Random.InitState(3); var t = MiniTop(); Cam();
        var b = Add<brickDummy>();
        b.Ball = Obj("Ball");
        var cat = Obj("Cat", 0, -2, b.Ball); var body = cat.AddComponent<Rigidbody2D>(); body.gravityScale = 0;
        b.Board = Obj("Board", 0, -4); b.BaloonParent = Obj("Balloons");
        b.Ballons = new[] { Obj("B", -8, 0), Obj("B", 8, 1), Obj("B", 0, 4) };
        foreach (var o in b.Ballons) o.SetActive(false);
        b.lifePoint = Objs(3, "Life"); b.brickScore = Txt();
        Host.Frames(2);
        // Two frames are expected to place ten balloons under BaloonParent, each at least 1.82
        // from every other.
        Assert.Equal(10, b.balloonList.Count);
        Assert.Equal(10, b.BaloonParent.transform.childCount);
        foreach (var o in b.balloonList)
            Assert.All(b.balloonList.Where(p => p != o), p => Assert.True(o.getDistance(p) >= 1.82f));
        // Refilling with six balloons left leaves six. With five left it refills to ten.
        b.balloonList.RemoveRange(0, 4);
        b.extraBallon();
        Assert.Equal(6, b.balloonList.Count);
        b.balloonList.RemoveAt(0);
        b.extraBallon();
        Assert.Equal(10, b.balloonList.Count);
        // The board follows the pointer's x less 1.5 while pressed: x 3 gives 1.5 and x 5 gives
        // 3.5, with its height fixed at -4.
        Host.PointAt(new Vector3(3, 0)); Host.Press(); Host.Frame();
        At(1.5f, -4, b.Board);
        Host.PointAt(new Vector3(5, 2)); Host.Frame(); Host.Release();
        At(3.5f, -4, b.Board);
        // A normal bounce sets the cat's upward speed to 20/60 and clears the flag. An edge bounce
        // sets 120/60.
        b.isBounced = true; Host.Frames(2);
        Assert.False(b.isBounced);
        Assert.Equal(20f / 60, body.velocity.y, 3);
        b.isEdged = true; Host.Frames(2);
        Assert.Equal(120f / 60, body.velocity.y, 3);
        b.BrickScore(); b.BrickScore();
        Assert.Equal("2", b.brickScore.text);
        b.Ball.SetActive(false); body.velocity = Vector2.zero;
        // Losing the ball hides the last life point and costs a life. After 0.55 seconds the board
        // and cat are back in place and the ball is active again.
        b.lifeOut();
        Assert.False(b.lifePoint[2].activeSelf);
        Assert.True(Played("burst"));
        Assert.Equal(1, t.curLife);
        Host.Run(0.55f);
        At(0, -4, b.Board); At(0, -2, cat);
        Assert.True(b.Ball.activeSelf);
        Assert.Empty(Host.Errors);
    }

    static GameObject Car(string name)
    {
        var c = Obj(name, 0, 0);
        // Each car has three drawn parts, and Lane checks that every part has the lane's sorting
        // layer.
        for (int i = 0; i < 3; i++) Drawn("Part", 0, 0, 1, 1, c);
        return c;
    }

    static void Lane(GameObject car, string layer) =>
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(layer, Kid(car, i).GetComponent<SpriteRenderer>().sortingLayerName));

    [Fact]
    public void J70_cliffDash_CarsSpawnInLanesPastTheRightEdge()
    {
        Random.InitState(1); var t = MiniTop(); Cam();
        var d = Add<cliffDash>();
        d.Border = Objs(5); d.playerCar = Car("Player");
        d.CarupPos = Obj("Up", 0, 1); d.CarDownPos = Obj("Down", 0, -2);
        d.Cars = new[] { Car("Car") }; d.Cars[0].SetActive(false);
        d.Carparent = Obj("Cars"); Objs(6, "Fixed", d.Carparent);
        Host.Frame();
        Corners(d.Border);
        // The player car sits 3 in from the left edge (-8.89 + 3 = -5.89) in the up lane at y 1.
        At(-5.89f, 1, d.playerCar); Lane(d.playerCar, "up");
        Host.Run(3.1f);
        // 3.1 seconds add two cars after the six fixed children. Each appears at x 15.89, 7 past
        // the right edge, at its lane's height, with the lane name upper case and the layer lower
        // case.
        Assert.Equal(8, d.Carparent.transform.childCount);
        for (int i = 6; i < 8; i++)
        {
            var car = Kid(d.Carparent, i);
            At(15.89f, car.name == "UP" ? 1 : -2, car);
            Lane(car, car.name.ToLower());
        }
        // By this point the run is expected to have given 2 stars and 1 point.
        Assert.Equal(2, t.curStar);
        Assert.Equal(1, t.curScore);
        d.CarMoveDown();
        At(-5.89f, -2, d.playerCar); Lane(d.playerCar, "down"); Assert.Equal("DOWN", d.carlane);
        d.CarMoveUp();
        At(-5.89f, 1, d.playerCar); Lane(d.playerCar, "up"); Assert.Equal("UP", d.carlane);
        // A restart is expected to cost a life and remove the spawned cars. One second later one
        // new car has appeared.
        d.CliffDashRestart(); Host.Frame();
        Assert.Equal(1, t.curLife);
        Assert.Equal(6, d.Carparent.transform.childCount);
        Host.Run(1);
        Assert.Equal(7, d.Carparent.transform.childCount);
        Assert.Empty(Host.Errors);
    }

    // An asteroid or enemy: a body, a circle, five hidden parts (pieces and flames) and a laser_beam going left.
    static GameObject Foe(string name, float x = 0, float y = 0)
    {
        var f = Drawn(name, x, y);
        f.AddComponent<CircleCollider2D>(); f.AddComponent<Rigidbody2D>().isKinematic = true;
        // Every foe moves left at speed 2 toward x -12, so tests that place foes by hand keep them
        // near their spot for a frame.
        var l = f.AddComponent<laser_beam>();
        l.isRight = false; l.isLeft = true; l.speed = 2; l.leftEnd = Obj("L", -12);
        foreach (var p in Objs(5, "Part", f)) p.SetActive(false);
        return f;
    }

    static GameObject Laser(float x, float y, bool hit = false)
    {
        var l = Drawn("Laser", x, y, 1, 0.2f);
        var b = l.AddComponent<laser_beam>(); b.rightEnd = Obj("R", 12); b.leftEnd = Obj("L", -12);
        // When hit is true the capsule is a trigger, so it reports touching a foe instead of
        // colliding with it.
        l.AddComponent<CapsuleCollider2D>().isTrigger = hit; l.AddComponent<AudioSource>().clip = Clip("laser");
        return l;
    }

    static GalaxyShooter Galaxy()
    {
        Random.InitState(5); MiniTop();
        var g = Add<GalaxyShooter>("GalaxyManager");
        g.myCam = Cam(); g.galaxy = Obj("Galaxy"); g.playerShip = Obj("Ship"); g.healthBar = Obj("Health");
        g.starBG = Obj("StarBG");
        foreach (var s in Objs(3, "Stars", g.starBG)) s.AddComponent<Animator>();
        g.astroidsPrefab = new[] { Foe("Astroid") }; g.Enemy = Foe("Enemy");
        g.astroidsPrefab[0].SetActive(false); g.Enemy.SetActive(false);
        return g;
    }

    [Fact]
    public void J71_GalaxyShooter_SpawnsAndEndsTheGameAtLowHealth()
    {
        var g = Galaxy(); var t = TopPanelUI.Instance;
        Host.Frame();
        // The first frame is expected to read the view bounds and put the ship 2.2 in from the
        // left edge at x -6.69.
        Assert.Equal(-8.89f, g.leftBound, 2); Assert.Equal(8.89f, g.rightBound, 2);
        Assert.Equal(-5, g.bottomBound, 2); Assert.Equal(5, g.topBound, 2);
        At(-6.69f, 0, g.playerShip);
        Host.Run(2.05f);
        // By 2.05 seconds an asteroid named ASTROIDS is under the galaxy, moving, and at x 13 to
        // 13.89. By about 4 seconds an enemy has appeared.
        var rock = GameObject.Find("ASTROIDS");
        Assert.Equal(g.galaxy.transform, rock.transform.parent);
        Assert.True(rock.GetComponent<laser_beam>().isActive);
        Assert.InRange(rock.transform.position.x, 13, 13.89f);
        Host.Run(2);
        Assert.NotNull(GameObject.Find("ENEMY"));
        // Health 0.6 shows as a bar scale of 0.6. Health 0.1 empties the bar, stops the star
        // animations, costs a life and opens the game-over panel.
        g.health = 0.6f; g.healthUpdate(); Host.Run(0.55f);
        Assert.Equal(0.6f, g.healthBar.transform.localScale.x, 3);
        g.health = 0.1f; g.healthUpdate();
        Assert.Equal(0, g.healthBar.transform.localScale.x);
        Assert.All(Enumerable.Range(0, 3), i => Assert.False(Kid(g.starBG, i).GetComponent<Animator>().enabled));
        Assert.Equal(-1, t.curLife);
        Assert.True(GameOver.Instance.Panel.activeSelf);
        // After game over the galaxy's children are cleared and no new ones spawn in the next six
        // seconds.
        Host.Frame();
        Assert.Equal(0, g.galaxy.transform.childCount);
        Host.Run(6);
        Assert.Equal(0, g.galaxy.transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J72_RocketShooter_FiresLasersAndLosesHealthWhenHit()
    {
        var g = Galaxy();
        var r = g.playerShip.AddComponent<RocketShooter>();
        g.playerShip.AddComponent<BoxCollider2D>().isTrigger = true;
        g.playerShip.AddComponent<Rigidbody2D>().isKinematic = true;
        // The laser template is hidden, and fired copies are added under the galaxy.
        r.Galaxy = g.galaxy; r.laser = Laser(-5, 0); r.laser.SetActive(false);
        Host.Frame();
        var first = Kid(g.galaxy, 0);
        // The first shot is active and moving but its capsule is not yet a trigger. About 0.1
        // seconds after the second shot appears at 0.4 seconds, its capsule is a trigger.
        Assert.True(first.activeSelf && first.GetComponent<laser_beam>().isActive);
        Assert.False(first.GetComponent<CapsuleCollider2D>().isTrigger);
        Assert.True(Played("laser"));
        Host.Run(0.4f);
        Assert.Equal(2, g.galaxy.transform.childCount);
        Host.Run(0.12f);
        Assert.True(Kid(g.galaxy, 1).GetComponent<CapsuleCollider2D>().isTrigger);
        // Objects at the ship's spot cost health only by name: Rock costs none, and ASTROIDS and
        // ENEMY each cost 0.2.
        Foe("Rock", -6.8f, 0); Host.Frame();
        Assert.Equal(1, g.health);
        Foe("ASTROIDS", -6.8f, 0); Host.Frame();
        Assert.Equal(0.8f, g.health, 3);
        Foe("ENEMY", -6.8f, 0); Host.Frame();
        Assert.Equal(0.6f, g.health, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J73_EnemyShooter_FiresEveryPointFourSeconds()
    {
        var g = Galaxy();
        var e = Add<EnemyShooter>("Shooter", 5, 0);
        e.Galaxy = g.galaxy; e.laser = Laser(-5, 0); e.laser.SetActive(false);
        // The first shot fires on the first frame and the next two at 0.4 and 0.8 seconds, giving
        // three active lasers.
        Host.Frame();
        Assert.Equal(1, g.galaxy.transform.childCount);
        Host.Run(0.81f);
        Assert.Equal(3, g.galaxy.transform.childCount);
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(Kid(g.galaxy, i).GetComponent<laser_beam>().isActive));
    }

    [Fact]
    public void J74_laser_beam_MovesBreaksAsteroidsAndDropsEnemies()
    {
        var g = Galaxy(); var t = TopPanelUI.Instance;
        var shot = Laser(11, 4); shot.GetComponent<laser_beam>().isActive = true;
        var rock = Foe("ASTROIDS"); var foe = Foe("ENEMY", 0, -3); var far = Foe("ASTROIDS", 7, 3);
        Laser(0, 0, true); Laser(0, -3, true); Laser(7, 3, true);
        Host.Frame();
        // An active shot moves right 10/60 in one frame and is destroyed within the next 0.1
        // seconds.
        Assert.Equal(11 + 10f / 60, shot.transform.position.x, 3);
        // The hit asteroid is expected to turn clear, lose its collider, show its first two pieces
        // and give 10 points.
        Assert.Equal(Color.clear, rock.GetComponent<SpriteRenderer>().color);
        Assert.False(rock.GetComponent<CircleCollider2D>().enabled);
        Assert.True(Kid(rock, 0).activeSelf && Kid(rock, 1).activeSelf);
        Assert.Equal(10, t.curScore);
        var body = foe.GetComponent<Rigidbody2D>();
        // The hit enemy becomes a dynamic body spinning at 40, shows parts 2 to 4, gives a star
        // and then falls below -3.
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType); Assert.Equal(40, body.angularVelocity);
        Assert.All(Enumerable.Range(2, 3), i => Assert.True(Kid(foe, i).activeSelf));
        Assert.Equal(1, t.curStar);
        // The asteroid at (7, 3) is expected untouched even with a laser on it.
        Assert.Equal(Color.white, far.GetComponent<SpriteRenderer>().color);
        Assert.True(far.GetComponent<CircleCollider2D>().enabled);
        Host.Run(0.1f);
        Assert.True(shot == null);
        Assert.True(foe.transform.position.y < -3);
        var f = Foe("ENEMY", -3, 0); f.GetComponent<laser_beam>().isFloating = true;
        float lo = 0, hi = 0;
        // Over 400 frames the floating enemy is expected to bob between about 1.5 above the bottom
        // bound and 2 below the top bound.
        for (int i = 0; i < 400; i++)
        {
            Host.Frame();
            lo = Mathf.Min(lo, f.transform.position.y); hi = Mathf.Max(hi, f.transform.position.y);
        }
        Assert.InRange(hi, g.topBound - 2, g.topBound - 1.97f);
        Assert.InRange(lo, g.bottomBound + 1.47f, g.bottomBound + 1.5f);
    }

    [Fact]
    public void J75_JetCat_LaidOutThenATapFliesTheCatRight()
    {
        Random.InitState(2); var t = MiniTop();
        var j = Add<JetCat>(); j.myCam = Cam();
        j.BGprefab = j.LastBG = Obj("BG"); j.BGparent = Obj("BGs");
        j.floorPrefab = j.lastfloorBG = Obj("Floor", 0, -4); j.floorParent = Obj("Floors");
        j.RightPos = Obj("Right", 5, 0); j.ObejectParent = Obj("Objects"); j.Starparent = Obj("Stars");
        j.Trees = new[] { Obj("Tree", 0, -3) }; j.Branches = new[] { Obj("Branch", 0, 3) }; j.Stars = new[] { Obj("Star", 2, 1) };
        j.TomCat = Obj("Cat"); j.rigidBody2dcat = j.TomCat.AddComponent<Rigidbody2D>();
        j.HealthBar = Obj("Health"); j.StarScoreText = Txt();
        Host.Frame();
        Assert.False(j.BGprefab.activeSelf || j.floorPrefab.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            // Backgrounds are spaced 39.7 apart in local x. Floors are spaced 39.8 apart in world
            // x at height -4.
            Assert.Equal(39.7f * i, j.BGparent.transform.GetChild(i).localPosition.x, 3);
            At(39.8f * i, -4, Kid(j.floorParent, i));
        }
        Assert.Equal(10, j.ObejectParent.transform.childCount);
        // The first of ten objects is a tree at RightPos x 5, height -3.
        At(5, -3, Kid(j.ObejectParent, 0));
        Assert.Equal(30, j.Starparent.transform.childCount);
        // Thirty stars are laid out with gaps of 2 to 4 between neighbours.
        for (int i = 1; i < 30; i++)
            Assert.InRange(Kid(j.Starparent, i).transform.position.x - Kid(j.Starparent, i - 1).transform.position.x, 2, 4);
        // A press held for half a short frame gives the cat an upward speed of 200/60.
        Host.PointAt(Vector3.zero); Host.Press(); Host.Frame(1f / 120); Host.Release();
        Assert.Equal(200f / 60, j.rigidBody2dcat.velocity.y, 3);
        Host.Run(2.5f);
        // 2.5 seconds of flight is expected to bring the cat to x 7.4 to 7.6, with the camera 4
        // ahead, and to score 1.
        Assert.InRange(j.TomCat.transform.position.x, 7.4f, 7.6f);
        Assert.Equal(j.TomCat.transform.position.x + 4, j.myCam.transform.position.x, 3);
        Assert.Equal(1, t.curScore);
        j.jetCatScore();
        Assert.Equal("1", j.StarScoreText.text);
        // A restart refills the health bar's scale to (0, 1, 1), and no points are added in the
        // next three seconds.
        j.JetCatRestart();
        Assert.Equal(new Vector3(0, 1, 1), j.HealthBar.transform.localScale);
        int score = t.curScore;
        Host.Run(3);
        Assert.Equal(score, t.curScore);
    }

    static JumpManager Jump()
    {
        Random.InitState(4); MiniTop();
        var m = Add<JumpManager>();
        m.myCamera = Cam().gameObject;
        m.player = Drawn("Player", 0, -3); m.player.tag = "Player";
        m.cloud = Drawn("Cloud", 0, 0, 2, 1); m.cloud.SetActive(false);
        m.cloudP = Obj("Clouds"); m.platformP = Obj("Platforms"); m.barderP = Obj("Barders");
        m.barders = Objs(5, "Barder", m.barderP);
        m.pps = Objs(5, "Column").Select(o => o.transform).ToArray();
        var p = Drawn("Platform", 0, 0, 2, 0.4f);
        // The platform template moves but not to the right, and its activator holds a hidden Star
        // child that a platform may show.
        p.AddComponent<BoxCollider2D>(); p.AddComponent<MoveControl2>().isRight = false;
        var ca = p.AddComponent<ColliderActivator>(); ca.star = Obj("Star", 0, 0, p); ca.star.SetActive(false);
        p.SetActive(false);
        m.platformObjs = new[] { p };
        m.skys = new[] { Drawn("Sky", 0, 0, 18, 10) }; m.skyTops = new[] { Obj("Top", 0, 5, m.skys[0]) };
        // The first platform is placed at y -4, the height J76 counts upward from.
        m.cloudSprs = new[] { Spr() }; m.scoreTxt = Txt(); m.platformFirstPos = new Vector3(0, -4, 0);
        // The builder runs one frame, so every caller gets the laid-out level.
        Host.Frame();
        return m;
    }

    [Fact]
    public void J76_JumpManager_PassingTheCentreScrollsAddsAndScores()
    {
        var m = Jump(); var t = TopPanelUI.Instance;
        Corners(m.barders);
        // The five columns are spaced 3.1556 apart, starting at x -7.889.
        for (int i = 0; i < 5; i++) Assert.Equal(-7.889f + 3.1556f * i, m.pps[i].position.x, 2);
        Assert.Equal(5, m.cloudList.Count);
        Assert.Equal(5, m.platformList.Count);
        // Each platform sits 1.5 to 2.5 above the one before and one column to either side. For
        // example, x 0 is in column (0 + 7.889) / 3.1556 = 2.5, read as 2.
        float y = -4, step = m.screenXPoints[1] - m.screenXPoints[0];
        int col = 0;
        foreach (var p in m.platformList)
        {
            var pos = p.transform.position;
            Assert.InRange(pos.y - y, 1.5f, 2.5f);
            int c = (int)((pos.x - m.screenXPoints[0]) / step);
            Assert.Equal(1, System.Math.Abs(c - col));
            y = pos.y; col = c;
        }
        // Moving the player to y 0.5 starts the camera and adds one platform and one cloud. It
        // shows 10 points and adds 1 to the top panel.
        m.player.transform.position = new Vector3(0, 0.5f, 0); Host.Frame();
        Assert.True(m.isCameraMove);
        Assert.Equal(6, m.platformList.Count); Assert.Equal(6, m.cloudList.Count);
        Assert.Equal("10", m.scoreTxt.text); Assert.Equal(1, t.curScore);
        // After 0.75 seconds the camera has stopped between y 1.6 and 1.9. Half a second later
        // nothing more is scored or added.
        Host.Run(0.75f);
        Assert.False(m.isCameraMove);
        Assert.InRange(m.myCamera.transform.position.y, 1.6f, 1.9f);
        Host.Run(0.5f);
        Assert.Equal("10", m.scoreTxt.text); Assert.Equal(6, m.platformList.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J76_JumpManager_Rule_WrapRemoveBelowAndRestartOnFall()
    {
        var m = Jump(); var t = TopPanelUI.Instance;
        var low = m.platformList[0];
        // A platform at -6 is destroyed and dropped from the list. A sky at -16 is moved up to y
        // 3.
        low.transform.position = new Vector3(0, -6);
        m.skys[0].transform.position = new Vector3(0, -16);
        // A player past the left edge at -9.5 is expected to wrap to the right edge 8.89, and past
        // the right edge to wrap to -8.89.
        m.player.transform.position = new Vector3(-9.5f, -3);
        Host.Frame();
        Assert.True(low == null); Assert.Equal(4, m.platformList.Count);
        Assert.Equal(3, m.skys[0].transform.position.y, 3);
        At(8.89f, -3, m.player);
        m.player.transform.position = new Vector3(9.5f, -3); Host.Frame();
        At(-8.89f, -3, m.player);
        // Falling to -6 costs a life, puts the player back at (0, -3) and rebuilds five platforms
        // and five clouds.
        m.player.transform.position = new Vector3(0, -6); Host.Frame();
        Assert.Equal(1, t.curLife);
        At(0, -3, m.player);
        Assert.Equal(5, m.platformP.transform.childCount); Assert.Equal(5, m.cloudP.transform.childCount);
        Assert.Equal(5, m.platformList.Count);
    }
}
