// Stand-in for Unity's 2D physics: Rigidbody2D velocity and angular velocity move their transform
// each frame; active colliders whose world bounds overlap get OnTriggerEnter2D (and
// OnTriggerExit2D when they part) when one of them is a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 linearVelocity { get => velocity; set => velocity = value; }
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public float drag, angularDrag;
        public bool isKinematic;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyType2D bodyType;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? f / mass : f / mass * Time.deltaTime;
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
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
        public bool IsTouching(Collider2D other) => Physics2D.Overlaps(this, other);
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
    public sealed class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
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
    public sealed class EdgeCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int GetMask(params string[] names) => -1;
        public static int NameToLayer(string name) => 0;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static Physics2D() { Engine.FixedStepping += Step; }
        /// <summary>Makes sure the physics step is hooked into the frame loop.</summary>
        public static void Init() { }

        internal static bool Overlaps(Collider2D a, Collider2D b) => a.bounds.Intersects(b.bounds);

        static void Step()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                var t = rb.transform;
                if (rb.velocity != Vector2.zero) t.position += (Vector3)(rb.velocity * Time.deltaTime);
                if (rb.angularVelocity != 0 && !rb.freezeRotation) t.Rotate(0, 0, rb.angularVelocity * Time.deltaTime, Space.World);
            }
            var cols = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var bounds = cols.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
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
                Engine.SendTo(mb, message, other); // Unity sends these to disabled scripts too
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D best = default;
            float bestD = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                var b = c.bounds;
                for (float d = 0; d <= System.Math.Min(distance, 50); d += 0.05f)
                {
                    var p = origin + direction.normalized * d;
                    if (b.Contains(p)) { if (d < bestD) { bestD = d; best = new RaycastHit2D { collider = c, point = p, distance = d }; } break; }
                }
            }
            return best;
        }
        public static Collider2D OverlapPoint(Vector2 p) => Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.bounds.Contains(p));
        public static Collider2D[] OverlapCircleAll(Vector2 p, float r) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.bounds.Intersects(new Bounds(p, new Vector3(r * 2, r * 2, 0)))).ToArray();
    }
}
