// The start: does the host's part and no more. It registers one room scene made of the game's own
// classes (the cat, its floor, the camera and the SettingPanel), loads it, taps the floor, plays frames
// and prints what the cat did.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Registers a bedroom scene through the BuildRoom callback, loads it and reports the cat's start
/// position and animator state. It then presses at a floor point, releases after one frame and
/// prints each frame where the cat's state or facing changes, over 30 frames. State reads animator
/// layer 0 and reports only "Idle", "Walking" or "nothing".
/// </summary>
public static class Example
{
    public static void Main()
    {
        Host.Reset();
        Host.Scene("Bedroom", BuildRoom);
        SceneManager.LoadScene("Bedroom");
        Host.Frames(2);

        var cat = GameObject.Find("Cat");
        Console.WriteLine("Scene " + Host.ActiveScene + ": the cat stands at " + (Vector2)cat.transform.position + ", playing " + State(cat) + ".");

        var tap = new Vector3(5, -3, 0);
        Console.WriteLine("Tap on the floor at " + (Vector2)tap + ".");
        Host.PointAt(tap);
        Host.Press();
        // The text built below always contains ", facing", so it never equals this empty start and
        // frame 1 always prints.
        string last = "";
        for (int frame = 1; frame <= 30; frame++)
        {
            Host.Frame();
            // Releasing after the first frame makes the press last exactly one frame.
            if (frame == 1) Host.Release();
            // The facing comes from the sign of localScale.x; a scale of exactly 0 counts as left.
            string now = State(cat) + ", facing " + (cat.transform.localScale.x > 0 ? "right" : "left");
            if (now == last) continue;
            Console.WriteLine("Frame " + frame + ": the cat is at " + (Vector2)cat.transform.position + ", playing " + now + ".");
            last = now;
        }
    }

    static string State(GameObject cat)
    {
        var info = cat.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        foreach (var s in new[] { "Idle", "Walking" })
            if (info.IsName(s)) return s;
        return "nothing";
    }

    static void BuildRoom()
    {
        // The MainCamera tag lets Camera.main find this camera; z = -10 keeps it in front of the z
        // = 0 plane.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        var settings = new GameObject("SettingPanel").AddComponent<SettingsManager>();
        settings.soundSource = settings.gameObject.AddComponent<AudioSource>();

        var floor = new GameObject("Floor");
        floor.transform.position = new Vector3(0, -3, 0);
        // Centred at (0, -3) with size 20 by 4, the collider spans x -10 to 10 and y -5 to -1, so
        // the tap at (5, -3) lands inside it.
        floor.AddComponent<BoxCollider2D>().size = new Vector2(20, 4);

        var cat = new GameObject("Cat");
        cat.transform.position = new Vector3(0, -2, 0);
        cat.AddComponent<Image>();
        cat.AddComponent<Animator>();
        var behaviour = cat.AddComponent<CatBehaviour>();
        // This matches the scene name registered in Main.
        behaviour.LevelName = "Bedroom";
        // All three markers sit at the cat's height of y = -2, at x -8, 0 and 8.
        behaviour.centerPos = Marker("Center", 0);
        behaviour.LeftPos = Marker("Left", -8);
        behaviour.RightPos = Marker("Right", 8);
    }

    static GameObject Marker(string name, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, -2, 0);
        return go;
    }
}
