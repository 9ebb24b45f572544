// Stand-in for the game engine's 2D physics: bodies, colliders, contacts and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public float angularVelocity;
        [NonSerialized] Vector2 v;
        [NonSerialized] internal bool sleeping;

        public Vector2 velocity { get => v; set { v = value; sleeping = false; } }
        public void Sleep() { v = Vector2.zero; sleeping = true; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, whereas Unity reads them from the project's tag
        /// and layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ColliderMap" };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(i => i >= 0).Sum(i => 1 << i);
    }

    /// <summary>
    /// Bodies fall under gravity and move by their velocity each fixed step. A body's collider that
    /// overlaps a trigger sends OnTriggerEnter2D once; one that overlaps a solid collider is pushed
    /// out, stops moving into it, slides with friction on what it stands on, and sends
    /// OnCollisionEnter2D on the first contact and OnCollisionStay2D while it lasts. Shapes are
    /// axis-aligned; rotation is not simulated.
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float friction = 0.4f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggered = new HashSet<(Collider2D, Collider2D)>();

        struct Shape
        {
            public bool circle;
            public Vector2 center, half;
            public float radius;
            public Vector2 min => center - half;
            public Vector2 max => center + half;
        }

        internal static void Clear()
        {
            touching.Clear();
            triggered.Clear();
        }

        static List<Collider2D> Colliders() =>
            Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        static Shape ShapeOf(Collider2D c)
        {
            var s = c.transform.lossyScale;
            var p = c.transform.position;
            var shape = new Shape { center = new Vector2(p.x + c.offset.x * s.x, p.y + c.offset.y * s.y) };
            if (c is CircleCollider2D circle)
            {
                shape.circle = true;
                shape.radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
            else if (c is BoxCollider2D box)
                shape.half = new Vector2(Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2);
            return shape;
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            // Only colliders on objects without a Rigidbody2D are treated as obstacles, so two
            // moving bodies pass through each other here, whereas Unity makes dynamic bodies
            // collide with one another.
            var statics = colliders.Where(c => c.GetComponent<Rigidbody2D>() == null).ToList();
            var events = new List<(GameObject target, string message, object argument)>();
            var nowTouching = new HashSet<(Collider2D, Collider2D)>();
            var nowTriggered = new HashSet<(Collider2D, Collider2D)>();
            // A sleeping body is skipped until its velocity is set, whereas Unity also wakes a
            // sleeping body when something hits it or a force is applied.
            var bodies = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.sleeping).ToList();
            foreach (var body in bodies)
            {
                var v = body.velocity + gravity * body.gravityScale * dt;
                var t = body.transform;
                t.position += (Vector3)(v * dt);
                foreach (var own in colliders.Where(c => c.gameObject == body.gameObject))
                    foreach (var other in statics)
                    {
                        var shape = ShapeOf(own);
                        if (!Overlap(shape, ShapeOf(other), out var normal, out var target, out var point)) continue;
                        var pair = (own, other);
                        if (own.isTrigger || other.isTrigger)
                        {
                            nowTriggered.Add(pair);
                            if (triggered.Contains(pair)) continue;
                            events.Add((own.gameObject, "OnTriggerEnter2D", other));
                            events.Add((other.gameObject, "OnTriggerEnter2D", own));
                            continue;
                        }
                        var offset = shape.center - (Vector2)t.position;
                        t.position = new Vector3(target.x - offset.x, target.y - offset.y, t.position.z);
                        float into = Vector2.Dot(v, normal);
                        if (into < 0) v -= normal * into;
                        if (normal.y > 0.7f)
                        {
                            float slow = friction * Math.Abs(gravity.y * body.gravityScale) * dt;
                            v.x = Math.Abs(v.x) <= slow ? 0 : v.x - Math.Sign(v.x) * slow;
                        }
                        nowTouching.Add(pair);
                        var message = touching.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        var contacts = new[] { new ContactPoint2D { point = point } };
                        events.Add((own.gameObject, message, new Collision2D { gameObject = other.gameObject, collider = other, contacts = contacts }));
                        events.Add((other.gameObject, message, new Collision2D { gameObject = own.gameObject, collider = own, contacts = contacts }));
                    }
                body.velocity = v;
            }
            // A pair that no longer overlaps is simply dropped from these sets, so
            // OnCollisionExit2D and OnTriggerExit2D are never sent and a lasting trigger overlap
            // gets no OnTriggerStay2D, unlike Unity, which sends all three.
            touching = nowTouching;
            triggered = nowTriggered;
            foreach (var (target, message, argument) in events) Engine.SendMessage(target, message, argument);
        }

        /// <summary>
        /// Whether a overlaps b; if so, the normal pushing a out of b, where a's centre goes
        /// (exactly on b's face when the normal is along an axis), and the contact point on b.
        /// </summary>
        static bool Overlap(Shape a, Shape b, out Vector2 normal, out Vector2 target, out Vector2 point)
        {
            normal = target = point = Vector2.zero;
            if (a.circle && b.circle)
            {
                var d = a.center - b.center;
                float dist = d.magnitude;
                if (dist >= a.radius + b.radius) return false;
                normal = dist > 0 ? d / dist : Vector2.up;
                target = b.center + normal * (a.radius + b.radius);
                point = b.center + normal * b.radius;
                return true;
            }
            if (!a.circle && !b.circle)
            {
                float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                if (ox <= 0 || oy <= 0) return false;
                normal = ox < oy ? new Vector2(Math.Sign(a.center.x - b.center.x), 0) : new Vector2(0, Math.Sign(a.center.y - b.center.y));
                if (normal.x == 0 && normal.y == 0) normal = Vector2.up;
                target = a.center + normal * Math.Min(ox, oy);
                point = new Vector2((Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) / 2, (Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) / 2);
                return true;
            }
            if (!a.circle)
            {
                // A box against a circle: the circle's answer, turned round.
                if (!Overlap(b, a, out normal, out var circleTarget, out point)) return false;
                normal = -normal;
                target = a.center + normal * (circleTarget - b.center).magnitude;
                return true;
            }
            var c = a.center;
            var q = new Vector2(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y));
            if (q.x != c.x || q.y != c.y)
            {
                var d = c - q;
                float dist = d.magnitude;
                if (dist >= a.radius) return false;
                normal = d / dist;
                point = q;
                if (d.x == 0) { normal = new Vector2(0, Math.Sign(d.y)); target = new Vector2(c.x, q.y + normal.y * a.radius); }
                else if (d.y == 0) { normal = new Vector2(Math.Sign(d.x), 0); target = new Vector2(q.x + normal.x * a.radius, c.y); }
                else target = q + normal * a.radius;
                return true;
            }
            // The centre is inside the box: out through the nearest face.
            float left = c.x - b.min.x, right = b.max.x - c.x, down = c.y - b.min.y, up = b.max.y - c.y;
            float least = Math.Min(Math.Min(left, right), Math.Min(down, up));
            if (least == up) { normal = Vector2.up; point = new Vector2(c.x, b.max.y); }
            else if (least == down) { normal = Vector2.down; point = new Vector2(c.x, b.min.y); }
            else if (least == left) { normal = new Vector2(-1, 0); point = new Vector2(b.min.x, c.y); }
            else { normal = new Vector2(1, 0); point = new Vector2(b.max.x, c.y); }
            target = point + normal * a.radius;
            return true;
        }

        /// <summary>The nearest collider of the masked layers along the ray; one the ray starts in is hit at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hit = new RaycastHit2D();
            float best = distance;
            foreach (var c in Colliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                var s = ShapeOf(c);
                float? at = s.circle ? RayCircle(origin, dir, s) : RayBox(origin, dir, s);
                if (at == null || at > best) continue;
                best = at.Value;
                // Only the collider is filled in, so the hit's point, normal and distance stay at
                // their defaults, unlike Unity, which reports all of them.
                hit = new RaycastHit2D { collider = c };
            }
            return hit;
        }

        static float? RayBox(Vector2 o, Vector2 d, Shape s)
        {
            float near = 0, far = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? s.min.x : s.min.y, hi = axis == 0 ? s.max.x : s.max.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return null;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }

        static float? RayCircle(Vector2 o, Vector2 d, Shape s)
        {
            var m = o - s.center;
            float b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - s.radius * s.radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return null;
            return -b - (float)Math.Sqrt(disc);
        }
    }
}
