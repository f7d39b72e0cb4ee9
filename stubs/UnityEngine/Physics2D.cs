// Stands in for Unity's 2D physics (Box2D): bodies under gravity resting on colliders, collision and
// trigger messages, overlap/ray/box queries. Axis-aligned boxes and circles, one step per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has a Static body type, which this stub lacks.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// This value is never read by Integrate, so bodies here never turn by themselves, unlike
        /// Unity, which applies angular velocity each step.
        /// </summary>
        public float angularVelocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2? m_MoveTo;
        [NonSerialized] internal float? m_RotateTo;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        internal override void OnAttached() { if (!gameObject.m_IsAsset) Physics2D.s_Bodies.Add(this); }
        internal override void OnDetached() { Physics2D.s_Bodies.Remove(this); }
        internal bool Live { get { return !m_Destroyed && m_GameObject.IsLive; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D rb = t.m_GameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Aabb WorldAabb();
        internal virtual bool IsCircle { get { return false; } }
        // m_GameObject's own transform: a destroyed object's collider still ends its contacts.
        internal virtual Vector2 Center { get { return m_GameObject.m_Transform.TransformPoint(offset); } }
        internal virtual float WorldRadius { get { return 0f; } }

        internal bool OverlapsCircle(Vector2 c, float r)
        {
            if (IsCircle)
            {
                float rr = WorldRadius + r;
                return (Center - c).sqrMagnitude <= rr * rr;
            }
            Aabb a = WorldAabb();
            float px = Mathf.Clamp(c.x, a.minX, a.maxX), py = Mathf.Clamp(c.y, a.minY, a.maxY);
            float dx = c.x - px, dy = c.y - py;
            return dx * dx + dy * dy <= r * r;
        }

        internal override void OnAttached() { if (!gameObject.m_IsAsset) Physics2D.s_Colliders.Add(this); }
        internal override void OnDetached() { Physics2D.s_Colliders.Remove(this); }
        internal bool Live { get { return m_EnableCalled && !m_Destroyed; } }
    }

    internal struct Aabb
    {
        public float minX, minY, maxX, maxY;
        public bool Overlaps(Aabb o, float eps) { return minX <= o.maxX + eps && o.minX <= maxX + eps && minY <= o.maxY + eps && o.minY <= maxY + eps; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The result is the axis-aligned box around the four transformed corners, so a rotated box
        /// collides and is hit as that larger upright box, unlike Unity, which keeps the box
        /// oriented.
        /// </summary>
        internal override Aabb WorldAabb()
        {
            Transform t = m_GameObject.m_Transform;
            Matrix4x4 m = t.localToWorldMatrix;
            Vector2 h = size * 0.5f;
            Aabb a = new Aabb { minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue };
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = m.MultiplyPoint3x4(new Vector3(offset.x + ((i & 1) == 0 ? -h.x : h.x), offset.y + ((i & 2) == 0 ? -h.y : h.y), 0));
                a.minX = Math.Min(a.minX, p.x); a.maxX = Math.Max(a.maxX, p.x);
                a.minY = Math.Min(a.minY, p.y); a.maxY = Math.Max(a.maxY, p.y);
            }
            return a;
        }
    }

    /// <summary>
    /// Only the other collider is carried here, while Unity's Collision2D also reports contacts,
    /// relative velocity, the rigidbody and otherCollider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }

    /// <summary>
    /// Only distance and collider are filled here, while Unity's RaycastHit2D also reports point,
    /// normal, fraction and centroid.
    /// </summary>
    public struct RaycastHit2D
    {
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody2D rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
        static readonly HashSet<long> s_IgnorePairs = new HashSet<long>();
        static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        internal static void ResetState()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Pairs.Clear();
            s_IgnorePairs.Clear();
            Array.Clear(s_IgnoreLayers, 0, s_IgnoreLayers.Length);
            gravity = new Vector2(0f, -9.81f);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            s_IgnoreLayers[layer1, layer2] = ignore;
            s_IgnoreLayers[layer2, layer1] = ignore;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        sealed class Pair
        {
            public Collider2D a, b;
            public bool trigger;
        }

        // ---- simulation ----

        internal static void Step()
        {
            Simulate(Time.deltaTime);
        }

        public static bool Simulate(float dt)
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders) if (c.Live) live.Add(c);
            Dictionary<Collider2D, Rigidbody2D> bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in live)
            {
                Rigidbody2D rb = c.attachedRigidbody;
                bodyOf[c] = rb != null && rb.Live ? rb : null;
            }
            if (dt > 0f)
            {
                foreach (Rigidbody2D rb in s_Bodies.ToArray())
                {
                    if (!rb.Live) continue;
                    Integrate(rb, dt);
                }
                foreach (Rigidbody2D rb in s_Bodies.ToArray())
                {
                    if (!rb.Live || rb.bodyType != RigidbodyType2D.Dynamic) continue;
                    Resolve(rb, live, bodyOf);
                }
            }
            UpdateContacts(live, bodyOf);
            return true;
        }

        /// <summary>
        /// Velocity here comes only from gravity and the caller, with no gravity scale, mass or
        /// drag as in Unity, and a pending move target replaces that step's velocity move.
        /// </summary>
        static void Integrate(Rigidbody2D rb, float dt)
        {
            Transform t = rb.transform;
            if (rb.bodyType == RigidbodyType2D.Dynamic)
            {
                rb.velocity += gravity * dt;
            }
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity = new Vector2(rb.velocity.x, 0);
            Vector3 p = t.position;
            if (rb.m_MoveTo.HasValue)
            {
                Vector2 to = rb.m_MoveTo.Value;
                rb.m_MoveTo = null;
                t.position = new Vector3(to.x, to.y, p.z);
            }
            else if (rb.velocity != Vector2.zero)
            {
                t.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
            }
            if (rb.m_RotateTo.HasValue)
            {
                t.eulerAngles = new Vector3(0, 0, rb.m_RotateTo.Value);
                rb.m_RotateTo = null;
            }
        }

        static bool Collides(Collider2D a, Collider2D b)
        {
            if (s_IgnoreLayers[a.gameObject.layer & 31, b.gameObject.layer & 31]) return false;
            return s_IgnorePairs.Count == 0 || !s_IgnorePairs.Contains(Key(a, b));
        }

        /// <summary>
        /// Overlaps are pushed apart along the axis of least penetration, and the velocity into the
        /// contact is zeroed, with no friction or bounce, unlike Unity's physics materials.
        /// Example: 0.2 deep on x and 0.05 deep on y moves the body 0.05 on y.
        /// </summary>
        static void Resolve(Rigidbody2D rb, List<Collider2D> live, Dictionary<Collider2D, Rigidbody2D> bodyOf)
        {
            for (int iter = 0; iter < 4; iter++)
            {
                bool moved = false;
                foreach (Collider2D a in live)
                {
                    if (a.isTrigger || bodyOf[a] != rb || !a.Live) continue;
                    Aabb aa = a.WorldAabb();
                    foreach (Collider2D b in live)
                    {
                        if (b.isTrigger || !b.Live || bodyOf[b] == rb || !Collides(a, b)) continue;
                        Aabb bb = b.WorldAabb();
                        if (!aa.Overlaps(bb, 0f)) continue;
                        float left = aa.maxX - bb.minX, right = bb.maxX - aa.minX, down = aa.maxY - bb.minY, up = bb.maxY - aa.minY;
                        float px = left < right ? -left : right;
                        float py = down < up ? -down : up;
                        Rigidbody2D other = bodyOf[b];
                        float share = other != null && other.bodyType == RigidbodyType2D.Dynamic ? 0.5f : 1f;
                        Vector3 pos = rb.transform.position;
                        if (Math.Abs(px) < Math.Abs(py))
                        {
                            if (Math.Abs(px) < 1e-6f) continue;
                            rb.transform.position = new Vector3(pos.x + px * share, pos.y, pos.z);
                            if (px * rb.velocity.x < 0f) rb.velocity = new Vector2(0f, rb.velocity.y);
                        }
                        else
                        {
                            if (Math.Abs(py) < 1e-6f) continue;
                            rb.transform.position = new Vector3(pos.x, pos.y + py * share, pos.z);
                            if (py * rb.velocity.y < 0f) rb.velocity = new Vector2(rb.velocity.x, 0f);
                        }
                        aa = a.WorldAabb();
                        moved = true;
                    }
                }
                if (!moved) break;
            }
        }

        static bool Touching(Collider2D a, Collider2D b, float eps)
        {
            if (a.IsCircle && b.IsCircle)
            {
                float r = a.WorldRadius + b.WorldRadius + eps;
                return (a.Center - b.Center).sqrMagnitude <= r * r;
            }
            if (a.IsCircle) return b.OverlapsCircle(a.Center, a.WorldRadius + eps);
            if (b.IsCircle) return a.OverlapsCircle(b.Center, b.WorldRadius + eps);
            return a.WorldAabb().Overlaps(b.WorldAabb(), eps);
        }

        static void UpdateContacts(List<Collider2D> live, Dictionary<Collider2D, Rigidbody2D> bodyOf)
        {
            Dictionary<long, Pair> now = new Dictionary<long, Pair>();
            int n = live.Count;
            Aabb[] boxes = new Aabb[n];
            for (int i = 0; i < n; i++) boxes[i] = live[i].WorldAabb();
            int[] order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (x, y) => boxes[x].minX != boxes[y].minX ? boxes[x].minX.CompareTo(boxes[y].minX) : x.CompareTo(y));
            const float eps = 0.01f;
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (boxes[j].minX > boxes[i].maxX + eps) break;
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D bodyA = bodyOf[a], bodyB = bodyOf[b];
                    if (bodyA != null && bodyA == bodyB) continue;
                    if (bodyA == null && bodyB == null) continue;
                    if (!Collides(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        bool dynA = bodyA != null && bodyA.bodyType == RigidbodyType2D.Dynamic;
                        bool dynB = bodyB != null && bodyB.bodyType == RigidbodyType2D.Dynamic;
                        if (!dynA && !dynB) continue;
                    }
                    if (!Touching(a, b, trigger ? 0f : eps)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider2D s = a; a = b; b = s; }
                    now[Key(a, b)] = new Pair { a = a, b = b, trigger = trigger };
                }
            }
            Dictionary<long, Pair> old = s_Pairs;
            s_Pairs = now;
            foreach (KeyValuePair<long, Pair> kv in old)
            {
                Pair p;
                if (now.TryGetValue(kv.Key, out p) && p.trigger == kv.Value.trigger) continue;
                Pair e = kv.Value;
                if (e.trigger) SendTrigger(e.a, e.b, "OnTriggerExit2D");
                else SendCollision(e.a, e.b, "OnCollisionExit2D");
            }
            List<long> keys = new List<long>(now.Keys);
            foreach (long k in keys)
            {
                Pair p = now[k];
                Pair o;
                bool existed = old.TryGetValue(k, out o) && o.trigger == p.trigger;
                if (p.trigger) SendTrigger(p.a, p.b, existed ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else SendCollision(p.a, p.b, existed ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
        }

        static void SendTrigger(Collider2D a, Collider2D b, string message)
        {
            Send(a, message, b);
            Send(b, message, a);
        }

        static void SendCollision(Collider2D a, Collider2D b, string message)
        {
            Send(a, message, MakeCollision(a, b));
            Send(b, message, MakeCollision(b, a));
        }

        /// <summary>
        /// The self argument is ignored in this stub, while Unity's Collision2D reports the
        /// receiving collider as otherCollider.
        /// </summary>
        static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Collision2D c = new Collision2D();
            c.collider = other;
            return c;
        }

        static void Send(Collider2D target, string message, object arg)
        {
            if (target.m_Destroyed || target.m_GameObject.m_Destroyed) return;
            GameObject go = target.m_GameObject;
            Engine.SendMessage(go, message, arg, SendMessageOptions.DontRequireReceiver, false);
            Rigidbody2D rb = target.attachedRigidbody;
            if (rb != null && rb.m_GameObject != go) Engine.SendMessage(rb.m_GameObject, message, arg, SendMessageOptions.DontRequireReceiver, false);
        }

        // ---- queries ----

        static bool Accept(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            if (!c.Live) return false;
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            float z = c.transform.position.z;
            return z >= minDepth && z <= maxDepth;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            foreach (Collider2D c in s_Colliders.ToArray())
                if (Accept(c, layerMask, minDepth, maxDepth) && c.OverlapsCircle(point, radius)) return c;
            return null;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders.ToArray())
                if (Accept(c, layerMask, minDepth, maxDepth) && c.OverlapsCircle(point, radius)) r.Add(c);
            return r.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] all = Cast(origin, Vector2.zero, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 d = end - start;
            return Raycast(start, d, d.magnitude, layerMask, minDepth, maxDepth);
        }
        /// <summary>
        /// The angle argument is ignored in this stub, so the swept box always stays upright,
        /// unlike Unity, which rotates the box by that angle.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance,
                                           int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] all = Cast(origin, size * 0.5f, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        /// Sweeps a box of half-size `half` (zero for a ray) along direction; hits sorted by distance.
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            bool noDir = direction.sqrMagnitude < 1e-12f;
            // Infinite or very long casts are cut to 1e6 units here, while Unity sweeps without
            // that cap.
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            foreach (Collider2D c in s_Colliders.ToArray())
            {
                if (!Accept(c, layerMask, minDepth, maxDepth)) continue;
                float t;
                if (c.IsCircle && half == Vector2.zero)
                {
                    if (!RayCircle(origin, dir, c.Center, c.WorldRadius, out t)) continue;
                }
                else
                {
                    Aabb a = c.WorldAabb();
                    a.minX -= half.x; a.maxX += half.x; a.minY -= half.y; a.maxY += half.y;
                    if (!RayBox(origin, dir, a, out t)) continue;
                }
                if (t > distance || (noDir && t > 0f)) continue;
                RaycastHit2D h = new RaycastHit2D();
                h.collider = c;
                h.distance = t;
                hits.Add(h);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool RayBox(Vector2 o, Vector2 d, Aabb a, out float t)
        {
            t = 0f;
            if (o.x >= a.minX && o.x <= a.maxX && o.y >= a.minY && o.y <= a.maxY) return true;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oo = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? a.minX : a.minY, hi = axis == 0 ? a.maxX : a.maxY;
                if (Math.Abs(dd) < 1e-9f)
                {
                    if (oo < lo || oo > hi) return false;
                    continue;
                }
                float t1 = (lo - oo) / dd, t2 = (hi - oo) / dd;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) tmin = t1;
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            t = tmin;
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            Vector2 m = o - c;
            t = 0f;
            if (m.sqrMagnitude <= r * r) return true;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0f;
        }
    }
}
