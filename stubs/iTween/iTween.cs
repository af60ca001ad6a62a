// Stand-in for the iTween tween package, which no registry serves: own code for the few tweens the game
// uses. A tween is a component on the object it changes; each frame's Update moves it on by Time.deltaTime
// along its ease, and when the time is up the completion method (with its parameter) goes to the target
// by SendMessage. A new tween of the same kind on an object replaces the running one.
using System;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBounce, spring }

    string kind;
    Vector3[] points;
    float time, elapsed;
    EaseType ease;
    bool loop;
    Action<Vector3> apply;
    GameObject target;
    string onComplete;
    object param;

    // Moves the object from where it is through the points in turn; a looping move starts over at the end.
    public static void MoveTo(GameObject obj, Vector3[] path, float time, EaseType ease = EaseType.linear, bool loop = false,
        GameObject target = null, string onComplete = null, object param = null)
    {
        var points = new Vector3[path.Length + 1];
        points[0] = obj.transform.position;
        path.CopyTo(points, 1);
        Add(obj, "move", points, time, ease, loop, v => obj.transform.position = v, target, onComplete, param);
    }

    public static void ScaleTo(GameObject obj, Vector3 scale, float time, GameObject target = null, string onComplete = null)
    {
        Add(obj, "scale", new[] { obj.transform.localScale, scale }, time, EaseType.linear, false, v => obj.transform.localScale = v, target, onComplete, null);
    }

    // Fades the alpha of the object's UI graphic.
    public static void FadeTo(GameObject obj, float alpha, float time)
    {
        Graphic g = obj.GetComponent<Graphic>();
        Add(obj, "fade", new[] { new Vector3(g.color.a, 0, 0), new Vector3(alpha, 0, 0) }, time, EaseType.linear, false,
            v => { Color c = g.color; c.a = v.x; g.color = c; }, null, null, null);
    }

    // Sends each value to the target's onUpdate method.
    public static void ValueTo(GameObject obj, float from, float to, float time, GameObject target, string onUpdate, string onComplete = null)
    {
        Add(obj, "value", new[] { new Vector3(from, 0, 0), new Vector3(to, 0, 0) }, time, EaseType.linear, false,
            v => target.SendMessage(onUpdate, v.x), target, onComplete, null);
    }

    // Ends the object's tweens where they are, without their completion.
    public static void Stop(GameObject obj)
    {
        foreach (iTween t in obj.GetComponents<iTween>()) t.Halt();
    }

    static void Add(GameObject obj, string kind, Vector3[] points, float time, EaseType ease, bool loop, Action<Vector3> apply,
        GameObject target, string onComplete, object param)
    {
        foreach (iTween old in obj.GetComponents<iTween>())
            if (old.kind == kind) old.Halt();
        iTween t = obj.AddComponent<iTween>();
        t.kind = kind; t.points = points; t.time = time; t.ease = ease; t.loop = loop; t.apply = apply;
        t.target = target; t.onComplete = onComplete; t.param = param;
    }

    void Halt()
    {
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (loop && elapsed >= time) elapsed %= time;
        float t = Mathf.Clamp01(elapsed / time);
        apply(At(Ease(t)));
        if (t < 1) return;
        Halt();
        if (target != null && onComplete != null) target.SendMessage(onComplete, param);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            // Lands at 0.2, 0.6 and 1, each bounce lower than the last.
            case EaseType.easeOutBounce: return 1 - Mathf.Abs(Mathf.Cos(2.5f * Mathf.PI * t)) * (1 - t) * (1 - t);
            // Overshoots, swings back and settles.
            case EaseType.spring: return 1 - (1 - t) * (1 - t) * (1 - t) * Mathf.Cos(3 * Mathf.PI * t);
            default: return t;
        }
    }

    // The point at share p of the path's length.
    Vector3 At(float p)
    {
        float total = 0;
        for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
        float d = p * total;
        for (int i = 1; i < points.Length; i++)
        {
            float len = Vector3.Distance(points[i - 1], points[i]);
            if (d <= len || i == points.Length - 1) return len == 0 ? points[i] : Vector3.LerpUnclamped(points[i - 1], points[i], d / len);
            d -= len;
        }
        return points[0];
    }
}
