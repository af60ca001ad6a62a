// Stand-in for the game engine (UnityEngine): time, screen, input, cameras, saved preferences, the log,
// the application and scene loading. Values that a device or the player would give are set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        // Scales deltaTime, and so invokes and WaitForSeconds.
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public enum KeyCode { W, UpArrow, Escape }

    public static class Input
    {
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        // Down and up edges last one frame.
        internal static void EndFrame() { Array.Clear(down); Array.Clear(up); keysDown.Clear(); }
        internal static void Reset()
        {
            EndFrame(); Array.Clear(held); keys.Clear(); axes.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => World.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic: the screen's height spans twice orthographicSize; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        internal Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3((local.x / w + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        /// <summary>
        /// The ray starts at z 0, on the camera's own plane; Unity starts it on the camera's near
        /// clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => World.Write(message?.ToString() ?? "Null");
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only writes a line, and the run goes on; a Unity player would close here.
        /// </summary>
        public static void Quit() => World.Write("Application.Quit");
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes a line; Unity makes a handheld device vibrate.
        /// </summary>
        public static void Vibrate() => World.Write("Handheld.Vibrate");
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    // Loads take effect at the end of the frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = World.activeScene, buildIndex = World.buildOrder.IndexOf(World.activeScene) };
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(World.buildOrder[sceneBuildIndex]);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => World.loads.Add((sceneName, mode, null));
        /// <summary>
        /// The operation finishes, with progress set to 1, when the frame's queued loads are
        /// handled; a Unity async load runs on over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            World.loads.Add((sceneName, mode, op));
            return op;
        }
    }
}
