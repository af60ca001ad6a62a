// The tests' one helper: a fresh engine for each test, and the few objects a job needs, made as a scene holds them.
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest() { Host.Reset(); Time.timeScale = 1; }

    // An object at (x, y), under a parent if one is given.
    protected static GameObject Obj(string name = "Obj", float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(string name = null, float x = 0, float y = 0, GameObject parent = null) where T : Component =>
        Obj(name ?? typeof(T).Name, x, y, parent).AddComponent<T>();

    // A UI object showing an image.
    protected static GameObject Img(string name = "Img", float x = 0, float y = 0, GameObject parent = null)
    {
        var go = Obj(name, x, y, parent);
        go.AddComponent<Image>().sprite = Spr();
        return go;
    }

    protected static GameObject[] Imgs(int count, string name = "Img", GameObject parent = null) =>
        Enumerable.Range(0, count).Select(i => Img(name + i, i, 0, parent)).ToArray();

    protected static Text Txt(string name = "Text") => Add<Text>(name);

    // A sprite of w by h pixels, 100 pixels a unit.
    protected static Sprite Spr(int w = 100, int h = 100) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    // An object drawn with a sprite of w by h units.
    protected static GameObject Drawn(string name, float x, float y, float w = 1, float h = 1, GameObject parent = null)
    {
        var go = Obj(name, x, y, parent);
        go.AddComponent<SpriteRenderer>().sprite = Spr((int)(w * 100), (int)(h * 100));
        return go;
    }

    protected static Camera Cam(float x = 0, float y = 0)
    {
        var cam = Add<Camera>("Main Camera", x, y);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(x, y, -10);
        return cam;
    }

    protected static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    // The "SettingPanel" with its sources and clips; clip n is named "clip n".
    protected static SettingsManager Settings()
    {
        var s = Add<SettingsManager>("SettingPanel");
        s.soundSource = s.gameObject.AddComponent<AudioSource>();
        s.particleSource = s.gameObject.AddComponent<AudioSource>();
        s.clips = Enumerable.Range(0, 20).Select(i => Clip("clip " + i)).ToArray();
        s.particleClips = Enumerable.Range(0, 20).Select(i => Clip("loop " + i)).ToArray();
        s.btnClickClip = Clip("click"); s.dropClip = Clip("drop"); s.revealClip = Clip("reveal"); s.levelFinishClip = Clip("finish");
        s.starClip = Clip("star"); s.jumpClip = Clip("jump"); s.burstClip = Clip("burst"); s.slideClip = Clip("slide");
        return s;
    }

    // A mini-game's top panel (level, score, lives), with the settings (vibration on) and a hidden game-over panel.
    protected static TopPanelUI MiniTop()
    {
        Settings().isVibrate = true;
        var over = Add<GameOver>();
        over.Panel = Obj("GameOver"); over.Panel.SetActive(false); over.star_txt = Txt();
        var t = Add<TopPanelUI>("Top_Panel");
        t.IsMiniGame = t.isLevel = t.isLife = t.isScore = true;
        t.life = Obj("Life"); t.level = Obj("Level"); t.score = Obj("Score");
        t.heart = Imgs(3, "Heart"); t.panels = new[] { Obj(), Obj() };
        t.score_txt = Txt(); t.level_txt = Txt(); t.star_txt1 = t.star_txt2 = Txt();
        return t;
    }

    protected static bool On(GameObject go) => go.activeSelf;
    protected static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    // Whether the object takes drags, as EnableDrag sets it.
    protected static bool Drags(GameObject go) => go.GetComponent<CanvasGroup>().interactable;
    protected static GameObject[] Kids(GameObject parent) => Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).ToArray();
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

    protected static bool Playing(GameObject go, string state) => go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    protected static bool Played(string clip) => Host.Played.Any(c => c != null && c.name == clip);

    // A non-public field of an object.
    protected static object F(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    // Raises a network's event through its backing delegate.
    protected static void Raise(object net, string ev, string tag = "t") => ((Action<string>)F(net, ev))?.Invoke(tag);

    // The reward-ads manager with its video and no-video popups and block screen, hidden.
    protected static RewardAdsManager Manager()
    {
        var go = Obj("RewardManager");
        go.tag = "RewardManager";
        var m = go.AddComponent<RewardAdsManager>();
        m.AdPopups = new[] { Obj("VideoPopup"), Obj("NoVideoPopup") };
        m.blockScreen = Obj("Block");
        foreach (var p in m.AdPopups.Append(m.blockScreen)) p.SetActive(false);
        return m;
    }

    // Presses and releases at a world point, a frame each.
    protected static void Tap(float x, float y)
    {
        Host.PointAt(new Vector3(x, y, 0));
        Host.Press(); Host.Frame();
        Host.Release(); Host.Frame();
    }
}
