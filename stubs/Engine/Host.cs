// Stand-in only: the host's part, which the editor and the player play in the engine. The example and
// the tests use it to build scenes, play frames, give input and wire events as a scene file does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace StandIn
{
    public static class Host
    {
        sealed class BuildScope : IDisposable { public void Dispose() => World.EndBuild(); }

        // Clears every object, scene, timer, input, preference and record.
        public static void Reset() => World.Reset();

        // Objects made inside the scope wake together at its end, as a loaded scene's objects do.
        public static IDisposable Build() { World.building++; return new BuildScope(); }

        public static void Scene(string name, Action build) => World.scenes[name] = build;
        public static void BuildOrder(params string[] names) { World.buildOrder.Clear(); World.buildOrder.AddRange(names); }

        public static void Frame(float seconds = 1f / 60) => World.Step(seconds);
        public static void Frames(int count, float seconds = 1f / 60) { for (int i = 0; i < count; i++) World.Step(seconds); }
        public static void Run(float total, float seconds = 1f / 60) { for (float t = 0; t < total - 1e-4f; t += seconds) World.Step(seconds); }

        public static void Pointer(Vector2 screen) => Input.mousePosition = screen;
        // Points at a world position through the main camera.
        public static void PointAt(Vector3 world) => Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        public static void Press(int button = 0) { Input.held[button] = true; Input.down[button] = true; }
        public static void Release(int button = 0) { Input.held[button] = false; Input.up[button] = true; }
        public static void Key(KeyCode key, bool down) { if (down) { Input.keys.Add(key); Input.keysDown.Add(key); } else Input.keys.Remove(key); }
        public static void Axis(string name, float value) => Input.axes[name] = value;
        public static void Acceleration(Vector3 value) => Input.acceleration = value;
        public static void ScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void Platform(RuntimePlatform platform) => Application.platform = platform;

        // A persistent listener, as a scene file wires one.
        public static void Listen(UnityEventBase e, UnityEngine.Object target, string method, object arg = null) => e.AddPersistent(target, method, arg);

        public static string ActiveScene => World.activeScene;
        public static IReadOnlyList<string> Output => World.output;
        public static IReadOnlyList<string> Errors => World.errors;
        public static IReadOnlyList<AudioClip> Played => World.played;
    }
}
