// Stand-in for the game engine (UnityEngine): the runtime that the host drives. It wakes behaviours,
// plays frames (Start, Update, invokes, coroutines, physics, end-of-frame destroys and scene loads),
// copies objects as a prefab copy does, and fills serialized fields as the engine's serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner; internal readonly string method; internal float due; internal readonly float rate;
            internal Invocation(MonoBehaviour owner, string method, float due, float rate) { this.owner = owner; this.method = method; this.due = due; this.rate = rate; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> buildOrder = new List<string>();
        internal static readonly List<string> output = new List<string>(), errors = new List<string>();
        internal static readonly List<AudioClip> played = new List<AudioClip>();
        internal static string activeScene = "";
        internal static int building, frame;

        internal static void Write(string line) { output.Add(line); Console.WriteLine(line); }

        // ---- messages ----
        static MethodInfo Find(Type t, string name, bool withArg)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == 0 || withArg && m.GetParameters().Length == 1)) return m;
            return null;
        }

        // Calls a message as the engine does: an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var m = Find(mb.GetType(), name, withArg);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            errors.Add(e.ToString());
            Write(e.GetType().Name + ": " + e.Message);
        }

        // ---- activation ----
        internal static void Wake(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool all)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                if (all || c.gameObject.activeSelfFlag)
                    foreach (var g in Tree(c.gameObject, all)) yield return g;
        }

        internal static void ActivationChanged(GameObject root, bool nowActive)
        {
            foreach (var go in Tree(root, false).ToList())
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                {
                    if (nowActive && !go.activeInHierarchy || !nowActive && go.activeInHierarchy) break;
                    if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
                    else if (mb.awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
        }

        // Ends a scene build: wakes every active behaviour that has not woken yet, in creation order.
        internal static void EndBuild()
        {
            if (--building > 0) return;
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var mb in go.GetComponents<MonoBehaviour>())
                        if (!mb.awoken && go.activeInHierarchy) Wake(mb);
        }

        // ---- serialized fields ----
        static bool IsEngineType(Type t) => t.Assembly == typeof(World).Assembly;

        static IEnumerable<FieldInfo> Fields(Type t, bool all)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (all || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        internal static void FillSerializedDefaults(Component c)
        {
            if (IsEngineType(c.GetType())) return;
            foreach (var f in Fields(c.GetType(), false))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                // A field of a plain serializable class is left null here, while Unity's
                // serializer gives it a new instance.
                if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // ---- copies ----
        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            building++;
            try
            {
                var copy = CopyTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        foreach (var f in Fields(from.GetType(), IsEngineType(from.GetType())))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                copy.name = src.name + "(Clone)";
                copy.transform.position = placed ? position : src.transform.position;
                copy.transform.rotation = placed ? rotation : src.transform.rotation;
                return map[original];
            }
            finally { EndBuild(); }
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.activeSelfFlag = src.activeSelfFlag;
            if (src.transform is RectTransform srt) go.transform.BecomeRect().sizeDelta = srt.sizeDelta;
            var t = go.transform;
            t.localPos = src.transform.localPos; t.localRot = src.transform.localRot; t.localScl = src.transform.localScl;
            map[src] = go; map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                FillSerializedDefaults(n);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = t; t.children.Add(cc.transform);
            }
            return go;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Remap(e, map));
                    return list;
                case UnityEventBase ev:
                    var copy = (UnityEventBase)Activator.CreateInstance(ev.GetType());
                    foreach (var p in ev.persistent) copy.persistent.Add(((Object)Remap(p.target, map), p.method, p.arg));
                    return copy;
                default: return v;
            }
        }

        // ---- destroys ----
        internal static void QueueDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        /// <summary>
        /// A Transform passed here is only marked destroyed and its object lives on; Unity refuses
        /// to destroy a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    foreach (var g in Tree(go, false).ToList())
                        foreach (var mb in g.GetComponents<MonoBehaviour>())
                            if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                foreach (var g in Tree(go, true).ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c, false);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (alone && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            if (alone) c.gameObject.components.Remove(c);
            c.destroyed = true;
            if (c is MonoBehaviour m) { m.CancelInvoke(); m.StopAllCoroutines(); }
        }

        // ---- coroutines ----
        internal static void Stop(Coroutine c) { c.done = true; coroutines.Remove(c); }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.done) return;
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (!more || c.owner.destroyed)
                {
                    Stop(c);
                    foreach (var w in c.waiters.ToList()) Advance(w);
                    return;
                }
                object y = c.routine.Current;
                if (y is IEnumerator nested) y = c.owner.StartCoroutine(nested);
                c.waitingOn = y;
                c.yieldFrame = frame;
                if (y is Coroutine child)
                {
                    if (child.done) continue;
                    child.waiters.Add(c);
                }
                else if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c) => c.waitingOn switch
        {
            Coroutine _ => false,
            WaitForEndOfFrame _ => false,
            WaitForSeconds _ => Time.time >= c.resumeAt,
            AsyncOperation op => op.isDone && c.yieldFrame < frame,
            _ => c.yieldFrame < frame,
        };

        // ---- the frame ----
        // The components of a kind on active objects, as they are now.
        internal static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

        internal static void Step(float dt)
        {
            frame++;
            // The host's dt is used whole. Unity also caps deltaTime at Time.maximumDeltaTime, so
            // a long host step moves time further here.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var mb in Active<MonoBehaviour>())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }

            Physics2D.Step(Time.deltaTime);
            Physics.Step(Time.deltaTime);

            foreach (var mb in Active<MonoBehaviour>())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");

            foreach (var inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }

            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c)) Advance(c);

            foreach (var c in coroutines.ToList())
                if (!c.done && c.waitingOn is WaitForEndOfFrame) Advance(c);

            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }

            foreach (var load in loads.ToList()) { loads.Remove(load); Load(load.name, load.mode, load.op); }

            Input.EndFrame();
        }

        // Replaces the scene: what DontDestroyOnLoad did not keep goes, the registered objects come.
        static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            // In Single mode, a name with no registered build still clears the scene. Unity
            // refuses a scene missing from the build settings and keeps the current one.
            if (mode == LoadSceneMode.Single)
                foreach (var go in objects.ToList())
                    if (go.transform.parentT is null && !go.keepOnLoad) DestroyNow(go);
            // The loaded name becomes the active scene in Additive mode too, while Unity leaves
            // the active scene as it was.
            activeScene = name;
            if (scenes.TryGetValue(name, out var build))
            {
                building++;
                try { build(); } finally { EndBuild(); }
            }
            if (op != null) { op.isDone = true; op.progress = 1; }
        }

        internal static void Reset()
        {
            building++;
            foreach (var go in objects.ToList()) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; }
            building = 0;
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); loads.Clear(); scenes.Clear(); buildOrder.Clear();
            output.Clear(); errors.Clear(); played.Clear();
            activeScene = ""; frame = 0;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.Reset();
            Screen.width = 1280; Screen.height = 720;
            PlayerPrefs.DeleteAll();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Physics2D.touching.Clear();
        }
    }
}
