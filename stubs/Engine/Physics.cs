// Stand-in for the game engine (UnityEngine): plain 2D physics (bodies move by velocity and gravity,
// overlapping colliders raise enter messages, point raycasts) and the few 3D pieces the scripts use.
// There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        internal Vector2 force;

        // Of unit mass: an impulse changes the velocity at once; a force is applied at the next physics step.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force; else this.force += force;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * transform.lossyScale.x, offset.y * transform.lossyScale.y);
        // Half extents of the world box; circles override Overlaps.
        internal Vector2 Half(Vector2 size) => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
        internal abstract Vector2 HalfSize { get; }
        internal virtual float Radius => -1;
        internal Vector2 DefaultSize
        {
            get { var sr = GetComponent<SpriteRenderer>(); return sr != null && sr.sprite != null ? (Vector2)sr.sprite.bounds.size : Vector2.one; }
        }

        internal bool Contains(Vector2 p)
        {
            Vector2 d = p - Center;
            if (Radius >= 0) return d.magnitude <= Radius;
            return Math.Abs(d.x) <= HalfSize.x && Math.Abs(d.y) <= HalfSize.y;
        }

        /// <summary>
        /// Rotation is ignored: boxes stay axis-aligned whatever the transform's rotation, unlike
        /// Unity's colliders, which turn with it.
        /// </summary>
        internal bool Overlaps(Collider2D o)
        {
            if (Radius >= 0 && o.Radius >= 0) return (Center - o.Center).magnitude <= Radius + o.Radius;
            if (Radius >= 0 || o.Radius >= 0)
            {
                Collider2D circle = Radius >= 0 ? this : o, box = Radius >= 0 ? o : this;
                Vector2 c = circle.Center, b = box.Center, h = box.HalfSize;
                var nearest = new Vector2(Mathf.Clamp(c.x, b.x - h.x, b.x + h.x), Mathf.Clamp(c.y, b.y - h.y, b.y + h.y));
                return (c - nearest).magnitude <= circle.Radius;
            }
            Vector2 dd = Center - o.Center;
            return Math.Abs(dd.x) <= HalfSize.x + o.HalfSize.x && Math.Abs(dd.y) <= HalfSize.y + o.HalfSize.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2? _size;
        public Vector2 size { get => _size ?? DefaultSize; set => _size = value; }
        internal override Vector2 HalfSize => Half(size);
    }

    /// <summary>
    /// The capsule is handled as a plain box of its size, without the rounded ends a Unity capsule
    /// has.
    /// </summary>
    public sealed class CapsuleCollider2D : Collider2D
    {
        Vector2? _size;
        public Vector2 size { get => _size ?? DefaultSize; set => _size = value; }
        internal override Vector2 HalfSize => Half(size);
    }

    // Its shape is taken as the box around the sprite.
    public sealed class PolygonCollider2D : Collider2D
    {
        internal override Vector2 HalfSize => Half(DefaultSize);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        float? _radius;
        public float radius { get => _radius ?? DefaultSize.x / 2; set => _radius = value; }
        internal override Vector2 HalfSize => new Vector2(Radius, Radius);
        internal override float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => World.Active<Collider2D>().Where(c => c.enabled).ToList();

        // The collider under the point; where several are, the newest (2D physics has no depth).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = Colliders().LastOrDefault(c => c.Contains(origin));
            return new RaycastHit2D { collider = hit };
        }

        internal static void Step(float dt)
        {
            foreach (var rb in World.Active<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt + rb.force * dt;
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            var cols = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if (ra == null && rbb == null || ra == rbb) continue;
                    if (ra != null && !ra.simulated || rbb != null && !rbb.simulated) continue;
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only enter messages are sent; staying in an overlap or leaving it sends
                    // nothing, where Unity also sends the Stay and Exit messages.
                    if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                    else
                    {
                        // Body types are not checked, so two Kinematic bodies, or a Kinematic and
                        // a Static one, also get collision messages, which Unity gives only with
                        // full kinematic contacts turned on.
                        Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        // Goes to the collider's object and to its body's object, disabled behaviours too.
        static void Send(Collider2D to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            var rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>()) World.Call(mb, message, arg, true);
        }
    }

    public enum ForceMode { Force, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        // Of unit mass.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        internal BoxCollider boxCollider;
        public Transform transform => boxCollider != null ? boxCollider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Step(float dt)
        {
            foreach (var rb in World.Active<Rigidbody>())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
        }

        // The nearest box the ray enters (boxes are axis-aligned).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in World.Active<BoxCollider>())
            {
                Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(box.center, s);
                Vector3 h = new Vector3(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y), Math.Abs(box.size.z * s.z)) / 2;
                float tmin = 0, tmax = float.MaxValue;
                bool hit = true;
                for (int k = 0; k < 3 && hit; k++)
                {
                    float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
                    float d = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
                    float lo = (k == 0 ? c.x - h.x : k == 1 ? c.y - h.y : c.z - h.z), hi = (k == 0 ? c.x + h.x : k == 1 ? c.y + h.y : c.z + h.z);
                    if (Math.Abs(d) < 1e-9) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                    hit = tmin <= tmax;
                }
                if (hit && tmin < best)
                {
                    best = tmin;
                    hitInfo = new RaycastHit { boxCollider = box };
                }
            }
            return best < float.MaxValue;
        }
    }
}
