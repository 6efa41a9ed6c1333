// Stand-in for the game engine (not the engine): plain 2D physics. Every collider is an axis-aligned
// box in world space; bodies move axis by axis and stop flush against what they hit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    /// <summary>Mass 1. Dynamic: gravity, drag, forces and collisions; Kinematic: velocity only; Static: still.</summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1, drag;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        internal Vector2 force;

        /// <summary>Applied at the next step, then cleared.</summary>
        public void AddForce(Vector2 force) { this.force += force; }
    }

    public class Collider2D : Behaviour {
        static int count;
        internal int id = ++count;
        public bool isTrigger, usedByEffector;
        public Vector2 offset;

        internal virtual Vector2 localCenter => offset;
        internal virtual Vector2 localSize => Vector2.zero;

        /// <summary>World box: position plus offset, both scaled by the transform's lossy scale.</summary>
        public Bounds bounds {
            get {
                Vector3 p = transform.position, s = transform.lossyScale;
                Vector2 c = localCenter, size = localSize;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
            }
        }
        public bool OverlapPoint(Vector2 point) => bounds.Contains(point);
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        internal override Vector2 localSize => size;
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override Vector2 localSize => new Vector2(radius * 2, radius * 2);
    }

    public class CapsuleCollider2D : Collider2D {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 localSize => size;
    }

    /// <summary>Its box is the box of its points (offsets from the object's position).</summary>
    public class PolygonCollider2D : Collider2D {
        public Vector2[] points = new Vector2[0];
        Vector2 min => points.Length == 0 ? Vector2.zero : new Vector2(points.Min(p => p.x), points.Min(p => p.y));
        Vector2 max => points.Length == 0 ? Vector2.zero : new Vector2(points.Max(p => p.x), points.Max(p => p.y));
        internal override Vector2 localCenter => offset + (min + max) / 2;
        internal override Vector2 localSize => max - min;
    }

    /// <summary>What the receiver touched: the other side's collider, its object and its body.</summary>
    public class Collision2D {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;

        static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static int[] layerIgnore = new int[32];
        const float eps = 1e-4f;

        internal static void reset() {
            ignored.Clear(); triggers.Clear(); contacts.Clear();
            Array.Clear(layerIgnore, 0, 32);
            queriesHitTriggers = true;
            gravity = new Vector2(0, -9.81f);
        }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) {
            if (!a || !b) throw new ArgumentNullException(!a ? "collider1" : "collider2");
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            if (ignore) { layerIgnore[layer1] |= 1 << layer2; layerIgnore[layer2] |= 1 << layer1; } else { layerIgnore[layer1] &= ~(1 << layer2); layerIgnore[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (layerIgnore[layer1] & (1 << layer2)) != 0;

        static bool meet(Collider2D a, Collider2D b) => !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && !ignored.Contains((a, b));
        static (Collider2D, Collider2D) pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);
        static bool overlap(Bounds a, Bounds b) => a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        static bool touch(Bounds a, Bounds b) => a.min.x <= b.max.x + eps && b.min.x <= a.max.x + eps && a.min.y <= b.max.y + eps && b.min.y <= a.max.y + eps;

        /// <summary>Enabled colliders on live, active objects.</summary>
        static List<Collider2D> colliders() =>
            Host.objects.Where(go => go.live && go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
        static bool valid(Collider2D c) => c && c.enabled && c.gameObject.live && c.gameObject.activeInHierarchy;

        class Shape { public Collider2D col; public Rigidbody2D body; public Bounds box; }

        internal static void step(float dt) {
            var shapes = colliders().Select(c => new Shape { col = c, body = c.attachedRigidbody, box = c.bounds }).ToList();
            // Lower bodies move first, so a body resting on another moves after the one that carries it.
            var bodies = Host.objects.Where(go => go.live && go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody2D>()).Where(b => !b.destroyed)
                .OrderBy(b => b.transform.position.y).ToList();
            var hits = new List<(Collider2D, Collider2D)>();
            foreach (var rb in bodies) {
                var force = rb.force;
                rb.force = Vector2.zero;
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                if (dynamic) rb.velocity = (rb.velocity + (gravity * rb.gravityScale + force) * dt) * (1 / (1 + rb.drag * dt));
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                var own = dynamic ? shapes.Where(s => s.body == rb && !s.col.isTrigger).ToList() : new List<Shape>();
                var others = own.Count == 0 ? own : shapes.Where(s => s.body != rb && !s.col.isTrigger && s.col.gameObject != rb.gameObject).ToList();
                for (int axis = 0; axis < 2; axis++) {
                    float d = (axis == 0 ? rb.velocity.x : rb.velocity.y) * dt;
                    if (d == 0) continue;
                    bool up = d > 0;
                    var stops = new List<(Collider2D, Collider2D)>();
                    foreach (var o in own)
                        foreach (var s in others) {
                            // Across the move the boxes must overlap; along it, o must start outside s.
                            bool across = axis == 0 ? o.box.min.y < s.box.max.y - eps && s.box.min.y < o.box.max.y - eps
                                                    : o.box.min.x < s.box.max.x - eps && s.box.min.x < o.box.max.x - eps;
                            if (!across || !meet(o.col, s.col)) continue;
                            float oMin = axis == 0 ? o.box.min.x : o.box.min.y, oMax = axis == 0 ? o.box.max.x : o.box.max.y;
                            float sMin = axis == 0 ? s.box.min.x : s.box.min.y, sMax = axis == 0 ? s.box.max.x : s.box.max.y;
                            if (up ? oMax > sMin + eps : oMin < sMax - eps) continue;
                            float room = up ? sMin - oMax : sMax - oMin;
                            if (up ? room > d + 1e-6f : room < d - 1e-6f) continue;
                            if (up ? room < d - 1e-6f : room > d + 1e-6f) stops.Clear();
                            d = up ? Math.Min(d, room) : Math.Max(d, room);
                            stops.Add((o.col, s.col));
                        }
                    var move = axis == 0 ? new Vector3(d, 0, 0) : new Vector3(0, d, 0);
                    rb.transform.position += move;
                    foreach (var o in own) o.box.center += move;
                    if (stops.Count > 0) {
                        // Stopped by a body that moves on the same way, it goes on at that body's speed.
                        var by = stops.Select(p => p.Item2.attachedRigidbody).FirstOrDefault(b => b != null);
                        float v = by == null ? 0 : axis == 0 ? by.velocity.x : by.velocity.y;
                        if (up ? v < 0 : v > 0) v = 0;
                        if (axis == 0) rb.velocity.x = v; else rb.velocity.y = v;
                        hits.AddRange(stops);
                    }
                }
            }

            // Collisions: the first contact of a pair is sent to both objects.
            var enters = new List<(Collider2D, Collider2D)>();
            foreach (var h in hits) if (contacts.Add(pair(h.Item1, h.Item2))) enters.Add(h);
            // Pairs that stop touching are dropped with no message, and nothing is sent while a
            // pair stays in contact; Unity also sends OnCollisionStay2D and OnCollisionExit2D.
            contacts.RemoveWhere(p => !valid(p.Item1) || !valid(p.Item2) || !touch(p.Item1.bounds, p.Item2.bounds) || !meet(p.Item1, p.Item2));
            foreach (var (a, b) in enters) {
                Host.sendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = b.attachedRigidbody });
                Host.sendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = a.attachedRigidbody });
            }

            // Triggers: pairs overlapping now against pairs overlapping at the last step.
            foreach (var s in shapes) s.box = s.col.bounds;
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++) {
                var a = shapes[i];
                if (a.body == null) continue;
                for (int j = 0; j < shapes.Count; j++) {
                    var b = shapes[j];
                    if (b.body != null && j <= i) continue;
                    if (!a.col.isTrigger && !b.col.isTrigger) continue;
                    if (a.body == b.body || a.col.gameObject == b.col.gameObject) continue;
                    if (meet(a.col, b.col) && overlap(a.box, b.box)) now.Add(pair(a.col, b.col));
                }
            }
            // Only enter and exit messages come from this diff; Unity also sends OnTriggerStay2D
            // for every overlapping pair at each step.
            var exits = triggers.Where(p => !now.Contains(p)).ToList();
            var entered = now.Where(p => !triggers.Contains(p)).ToList();
            triggers = now;
            foreach (var (a, b) in exits) {
                if (a.gameObject) Host.sendAll(a.gameObject, "OnTriggerExit2D", b);
                if (b.gameObject) Host.sendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in entered) {
                Host.sendAll(a.gameObject, "OnTriggerEnter2D", b);
                Host.sendAll(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        /// <summary>Colliders the queries see: on a layer in the mask; triggers only with queriesHitTriggers.</summary>
        static IEnumerable<Collider2D> query(int layerMask) =>
            colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));

        /// <summary>The nearest box the ray enters; a ray starting inside a box hits it at its origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) {
            var dir = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in query(layerMask)) {
                var b = c.bounds;
                float tMin = 0, tMax = distance;
                var normal = -dir;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++) {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (v == 0) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v)); }
                    tMax = Math.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss || tMin >= best.distance) continue;
                best = new RaycastHit2D { collider = c, point = origin + dir * tMin, normal = normal, distance = tMin };
            }
            if (best.collider == null) best.distance = 0;
            return best;
        }

        /// <summary>
        /// The angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the
        /// query box by it.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1) {
            var box = new Bounds(point, size);
            return query(layerMask).FirstOrDefault(c => overlap(box, c.bounds));
        }
        /// <summary>
        /// This tests the circle's bounding square, so points near its corners count as overlapping
        /// even though Unity's circle test would reject them.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => OverlapBox(point, new Vector2(radius * 2, radius * 2), 0, layerMask);
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => query(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
    }
}
