// Stand-in for the Unity engine's 2D physics, plain: bodies keep velocity, gravityScale, bodyType and constraints;
// the fixed step applies gravity and velocity and stops a dynamic body at solid colliders, one axis at a time (a
// body moving sideways pushes a dynamic one in its way; one standing on a box slows by friction 0.4).
// Colliders are boxes (a rotated box counts as the box around it). Overlap and raycast queries answer from the
// boxes; trigger and collision messages (Enter/Stay/Exit 2D) go out when boxes start or stop touching (a collision
// only when one of the bodies is dynamic).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Step never turns a body by angularVelocity and never applies drag or angularDrag, as
        /// Unity does; these fields only keep what the code sets.
        /// </summary>
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag, angularDrag;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }
        /// <summary>
        /// The transform is set at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
        /// <summary>
        /// Sleep and WakeUp do nothing and IsAwake always answers true, unlike Unity, where a
        /// sleeping body reports false until it is woken.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
        public bool IsAwake() { return true; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        /// <summary>
        /// Only x and y are tested; Unity's Bounds.Contains also checks z.
        /// </summary>
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        public Bounds bounds
        {
            get
            {
                Vector2 s = LocalSize, o = offset;
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                for (int i = 0; i < 4; i++)
                {
                    var local = new Vector3(o.x + (i % 2 == 0 ? -s.x : s.x) / 2, o.y + (i < 2 ? -s.y : s.y) / 2, 0);
                    Vector3 w = transform.TransformPoint(local);
                    minX = Math.Min(minX, w.x); maxX = Math.Max(maxX, w.x); minY = Math.Min(minY, w.y); maxY = Math.Max(maxY, w.y);
                }
                return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0), new Vector3(maxX - minX, maxY - minY, 0));
            }
        }
        public bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
        public bool IsTouching(Collider2D other) { return Physics2D.Touching(this, other); }
        internal override void OnEnabledChanged() { if (!enabled) Physics2D.ColliderGone(this); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override Vector2 LocalSize { get { return size; } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint2D GetContact(int i) { return contacts[i]; }
        public int contactCount { get { return contacts.Length; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal, centroid;
        public float distance, fraction;
        public Collider2D collider;
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>
        /// GetMask and NameToLayer always give 0 in this stub, while Unity sets the bit of each
        /// named layer and gives -1 for a name that is not defined; a mask built here matches no
        /// collider in InMask.
        /// </summary>
        public static int GetMask(params string[] names) { return 0; }
        public static int NameToLayer(string name) { return 0; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers = true;
        /// <summary>Contact tolerance: boxes closer than this touch.</summary>
        const float Skin = 0.01f;

        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        /// <summary>The project's layer collision matrix: a body passing a one-way channel (13) skips its collider (10);
        /// the characters (11) pass through each other.</summary>
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)> { (10, 13), (11, 11) };
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset() { colliders.Clear(); bodies.Clear(); contacts.Clear(); }
        internal static void ComponentAdded(Component c)
        {
            if (c is Collider2D col && !colliders.Contains(col)) colliders.Add(col);
            if (c is Rigidbody2D rb && !bodies.Contains(rb)) bodies.Add(rb);
        }
        internal static void ComponentRemoved(Component c)
        {
            if (c is Collider2D col) { colliders.Remove(col); ColliderGone(col); }
            if (c is Rigidbody2D rb) bodies.Remove(rb);
        }
        internal static void ColliderGone(Collider2D col)
        {
            foreach (var key in contacts.Keys.Where(k => k.Item1 == col || k.Item2 == col).ToArray())
            {
                Notify(key.Item1, key.Item2, contacts[key], "Exit");
                contacts.Remove(key);
            }
        }

        public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            var key = (Math.Min(a, b), Math.Max(a, b));
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int a, int b) { return ignoredLayers.Contains((Math.Min(a, b), Math.Max(a, b))); }

        static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy; }
        static bool Solid(Collider2D c) { return Live(c) && !c.isTrigger; }
        static bool Overlap(Bounds a, Bounds b, float skin)
        {
            return a.min.x < b.max.x + skin && b.min.x < a.max.x + skin && a.min.y < b.max.y + skin && b.min.y < a.max.y + skin;
        }
        internal static bool Touching(Collider2D a, Collider2D b) { return Live(a) && Live(b) && Overlap(a.bounds, b.bounds, Skin); }
        static bool Collide(Collider2D a, Collider2D b) { return !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

        internal static void Step(float dt)
        {
            foreach (var rb in bodies.ToArray())
            {
                if (rb.destroyed || !rb.simulated || !rb.gameObject.inScene || !rb.gameObject.activeInHierarchy) continue;
                if (rb.bodyType == RigidbodyType2D.Static) { rb.velocity = Vector2.zero; continue; }
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity = new Vector2(rb.velocity.x, 0);
                Move(rb, rb.velocity.x * dt, 0);
                // Standing on a solid box, a body's sideways speed falls by the default material's friction (0.4).
                float fall = rb.velocity.y;
                if (Move(rb, fall * dt, 1) && fall < 0)
                    rb.velocity = new Vector2(Mathf.MoveTowards(rb.velocity.x, 0, 0.4f * Math.Abs(gravity.y * rb.gravityScale) * dt), 0);
            }
            Exchange();
        }

        /// <summary>Moves a body along one axis; a dynamic body stops at the first solid box in its way (moving sideways,
        /// after pushing a dynamic one in it); true when a box stopped it.</summary>
        static bool Move(Rigidbody2D rb, float d, int axis)
        {
            if (d == 0) return false;
            bool stopped = false;
            var own = rb.GetComponentsInChildren<Collider2D>().Where(c => Solid(c) && c.attachedRigidbody == rb).ToArray();
            if (rb.bodyType == RigidbodyType2D.Dynamic && own.Length > 0)
            {
                foreach (var mine in own)
                {
                    Bounds a = mine.bounds;
                    foreach (var other in colliders)
                    {
                        if (!Solid(other) || other.attachedRigidbody == rb || !Collide(mine, other)) continue;
                        Bounds b = other.bounds;
                        // Only boxes that overlap on the other axis and lie ahead on this one block the move.
                        int otherAxis = 1 - axis;
                        if (!(a.min[otherAxis] < b.max[otherAxis] - Skin && b.min[otherAxis] < a.max[otherAxis] - Skin)) continue;
                        // A body moving sideways pushes a dynamic body in its way as far as that one can go.
                        float gap = d > 0 ? b.min[axis] - a.max[axis] : b.max[axis] - a.min[axis];
                        if (axis == 0 && Dynamic(other.attachedRigidbody) && gap * Math.Sign(d) >= -Skin && Math.Abs(gap) < Math.Abs(d))
                        {
                            Move(other.attachedRigidbody, d - gap, axis);
                            b = other.bounds;
                        }
                        if (d > 0 && b.min[axis] >= a.max[axis] - Skin) d = Math.Min(d, b.min[axis] - a.max[axis]);
                        else if (d < 0 && b.max[axis] <= a.min[axis] + Skin) d = Math.Max(d, b.max[axis] - a.min[axis]);
                    }
                }
                float v = axis == 0 ? rb.velocity.x : rb.velocity.y;
                stopped = Math.Abs(d) < Math.Abs(v * Time.fixedDeltaTime) - 1e-5f;
                if (stopped)
                    rb.velocity = axis == 0 ? new Vector2(0, rb.velocity.y) : new Vector2(rb.velocity.x, 0);
            }
            var p = rb.transform.position;
            p[axis] += d;
            rb.transform.position = p;
            return stopped;
        }

        static bool Dynamic(Rigidbody2D rb) { return rb != null && rb.bodyType == RigidbodyType2D.Dynamic; }

        /// <summary>Sends Enter/Stay/Exit for the pairs of boxes that touch, when one of them has a body (a dynamic one
        /// for a collision).</summary>
        static void Exchange()
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var live = colliders.Where(Live).ToArray();
            for (int i = 0; i < live.Length; i++)
            {
                var a = live[i];
                Bounds boundsA = a.bounds;
                var bodyA = a.attachedRigidbody;
                for (int j = i + 1; j < live.Length; j++)
                {
                    var b = live[j];
                    var bodyB = b.attachedRigidbody;
                    if (bodyA == null && bodyB == null) continue;
                    if (bodyA != null && bodyA == bodyB) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB)) continue;
                    if (!Collide(a, b)) continue;
                    if (!Overlap(boundsA, b.bounds, trigger ? 0 : Skin)) continue;
                    now[(a, b)] = trigger;
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var pair in now) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before) if (!now.ContainsKey(pair.Key)) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.destroyed || self.gameObject.destroyed) return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            // Each collision carries one contact at the other box's centre, with the normal
            // pointing from that centre to this one; Unity reports the real touching points and
            // surface normals.
            object arg = trigger ? (object)other : new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = other.attachedRigidbody,
                relativeVelocity = (other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector2.zero) - (self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector2.zero),
                contacts = new[] { new ContactPoint2D { point = other.bounds.center, normal = ((Vector2)(self.bounds.center - other.bounds.center)).normalized } }
            };
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && !mb.destroyed && go.activeInHierarchy) Engine.Send(mb, message, arg);
        }

        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger); }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) { return OverlapBoxAll(point, size, angle, AllLayers); }
        /// <summary>
        /// The angle is ignored, so the box stays axis-aligned, where Unity rotates it by that
        /// angle.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            var box = new Bounds(point, size);
            return colliders.Where(c => Live(c) && InMask(c, layerMask) && Overlap(box, c.bounds, 0)).ToArray();
        }
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = AllLayers) { return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault(); }
        /// <summary>
        /// A square around the circle is tested, so its corners count as inside, unlike Unity's
        /// round test.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers) { return OverlapBoxAll(point, new Vector2(radius * 2, radius * 2), 0, layerMask); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers) { return OverlapCircleAll(point, radius, layerMask).FirstOrDefault(); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers) { return OverlapBoxAll(point, Vector2.zero, 0, layerMask).FirstOrDefault(); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask);
        }
        /// <summary>
        /// A square of side 2 × radius is swept instead of a circle, so near a corner a hit comes
        /// sooner than Unity would report it.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, new Vector2(radius * 2, radius * 2), direction, distance, layerMask).FirstOrDefault();
        }
        /// <summary>
        /// The angle is ignored here, as in OverlapBoxAll.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, size, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>Sweeps a box (a point for size zero) along the direction; hits sorted by distance.</summary>
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in colliders)
            {
                if (!Live(c) || !InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min - (Vector3)(size / 2), max = b.max + (Vector3)(size / 2);
                float tmin = 0, tmax = distance;
                Vector2 normal = -dir;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = origin[axis], d = dir[axis];
                    if (Math.Abs(d) < 1e-8f) { if (o < min[axis] || o > max[axis]) hit = false; continue; }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) { tmin = t1; normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d)); }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) hit = false;
                }
                if (!hit) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = tmin, point = origin + dir * tmin, normal = normal, fraction = float.IsInfinity(distance) ? 0 : tmin / distance, centroid = origin + dir * tmin });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
