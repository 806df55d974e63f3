// Stand-in for Unity's 2D physics: Rigidbody2D velocity and angular velocity move their transform
// each frame; active colliders whose world bounds overlap get OnTriggerEnter2D (and
// OnTriggerExit2D when they part) when one of them is a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 LocalSize => Vector2.one;
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = LocalSize;
                var center = transform.TransformPoint(offset);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
        public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
    }
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
    }
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }
    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2 LocalSize
        {
            get
            {
                if (points == null || points.Length == 0) return Vector2.zero;
                float w = points.Max(p => System.Math.Abs(p.x)) * 2, h = points.Max(p => System.Math.Abs(p.y)) * 2;
                return new Vector2(w, h);
            }
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D() { Engine.FixedStepping += Step; }
        /// <summary>Makes sure the physics step is hooked into the frame loop.</summary>
        public static void Init() { }


        static void Step()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                var t = rb.transform;
                // Velocity moves the transform directly, with no gravity, mass, drag or collision
                // response, unlike Unity, where a new Rigidbody2D is dynamic and falls under
                // gravity.
                if (rb.velocity != Vector2.zero) t.position += (Vector3)(rb.velocity * Time.deltaTime);
                if (rb.angularVelocity != 0) t.Rotate(0, 0, rb.angularVelocity * Time.deltaTime, Space.World);
            }
            var cols = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var bounds = cols.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Any pair with a trigger reports, with no Rigidbody2D needed, whereas Unity
                    // sends trigger messages only when at least one of the two has a Rigidbody2D.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    // Overlap is tested on axis-aligned bounds, so circles and polygons act as
                    // boxes, unlike Unity, which tests the shapes themselves.
                    if (bounds[i].Intersects(bounds[j])) now.Add(Key(a, b));
                }
            foreach (var pair in now.ToList())
                if (!touching.Contains(pair)) Contact(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.ToList())
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Contact(pair, "OnTriggerExit2D");
            touching.Clear();
            foreach (var p in now) touching.Add(p);
        }
        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Contact((Collider2D a, Collider2D b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
            if (message == "OnTriggerEnter2D" && (!self.enabled || !other.gameObject.activeInHierarchy)) return;
            foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
                Engine.Send(mb, message, other); // Unity sends these to disabled scripts too
        }
    }
}
