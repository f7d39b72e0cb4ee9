// Stands in for Unity's 2D physics (Box2D): bodies under gravity resting on colliders, collision and
// trigger messages, overlap/ray/box queries. Axis-aligned boxes and circles, one step per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool simulated = true;
        public bool useAutoMass;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyInterpolation2D interpolation;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public Vector2 centerOfMass;
        [NonSerialized] internal Vector2 m_Force;
        [NonSerialized] internal Vector2? m_MoveTo;
        [NonSerialized] internal float? m_RotateTo;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
        public Vector2 position { get { return transform.position; } set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0, 0, value); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / Math.Max(mass, 1e-4f);
            else m_Force += force;
        }
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { if (mode == ForceMode2D.Impulse) angularVelocity += torque / Math.Max(mass, 1e-4f); }
        public void MovePosition(Vector2 p) { m_MoveTo = p; }
        public void MoveRotation(float angle) { m_RotateTo = angle; }
        public void Sleep() { }
        public void WakeUp() { }
        public bool IsSleeping() { return false; }
        public bool IsAwake() { return true; }
        public bool IsTouching(Collider2D c) { return Physics2D.IsTouchingBody(this, c); }
        internal override void OnAttached() { if (!gameObject.m_IsAsset) Physics2D.s_Bodies.Add(this); }
        internal override void OnDetached() { Physics2D.s_Bodies.Remove(this); }
        internal bool Live { get { return !m_Destroyed && simulated && m_GameObject.IsLive; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public PhysicsMaterial2D sharedMaterial;
        public float density = 1f;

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
        public Bounds bounds
        {
            get
            {
                Aabb a = WorldAabb();
                Bounds b = new Bounds();
                b.SetMinMax(new Vector3(a.minX, a.minY, transform.position.z), new Vector3(a.maxX, a.maxY, transform.position.z));
                return b;
            }
        }
        public bool OverlapPoint(Vector2 p) { return OverlapsCircle(p, 0f); }
        public bool IsTouching(Collider2D other) { return Physics2D.IsTouching(this, other); }
        public bool IsTouchingLayers() { return IsTouchingLayers(-1); }
        public bool IsTouchingLayers(int layerMask) { return Physics2D.IsTouchingLayers(this, layerMask); }
        public ColliderDistance2D Distance(Collider2D other)
        {
            Aabb a = WorldAabb(), b = other.WorldAabb();
            float dx = Math.Max(0, Math.Max(a.minX - b.maxX, b.minX - a.maxX));
            float dy = Math.Max(0, Math.Max(a.minY - b.maxY, b.minY - a.maxY));
            ColliderDistance2D d = new ColliderDistance2D();
            d.distance = (float)Math.Sqrt(dx * dx + dy * dy);
            d.isValid = true;
            return d;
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

    public struct ColliderDistance2D
    {
        public float distance;
        public bool isValid;
        public bool isOverlapped { get { return distance < 0f; } }
    }

    internal struct Aabb
    {
        public float minX, minY, maxX, maxY;
        public bool Overlaps(Aabb o, float eps) { return minX <= o.maxX + eps && o.minX <= maxX + eps && minY <= o.maxY + eps && o.minY <= maxY + eps; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;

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

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle { get { return true; } }
        internal override float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
        internal override Aabb WorldAabb()
        {
            Vector2 c = Center;
            float r = WorldRadius;
            return new Aabb { minX = c.x - r, minY = c.y - r, maxX = c.x + r, maxY = c.y + r };
        }
    }

    /// A polygon is treated as the box around its points.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public int pathCount { get { return 1; } set { } }
        public Vector2[] GetPath(int index) { return points; }
        public void SetPath(int index, Vector2[] p) { points = p; }
        internal override Aabb WorldAabb()
        {
            Aabb a = new Aabb { minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue };
            foreach (Vector2 q in points)
            {
                Vector3 p = transform.TransformPoint(q + offset);
                a.minX = Math.Min(a.minX, p.x); a.maxX = Math.Max(a.maxX, p.x);
                a.minY = Math.Min(a.minY, p.y); a.maxY = Math.Max(a.maxY, p.y);
            }
            if (points.Length == 0) { Vector3 p = transform.position; a = new Aabb { minX = p.x, maxX = p.x, minY = p.y, maxY = p.y }; }
            return a;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public bool enabled { get { return true; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public int contactCount { get { return contacts == null ? 0 : contacts.Length; } }
        public ContactPoint2D GetContact(int index) { return contacts[index]; }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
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
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
        static readonly HashSet<long> s_IgnorePairs = new HashSet<long>();
        static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public static bool callbacksOnDisable = true;
        public static bool autoSimulation = true;

        internal static void ResetState()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Pairs.Clear();
            s_IgnorePairs.Clear();
            Array.Clear(s_IgnoreLayers, 0, s_IgnoreLayers.Length);
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            s_IgnoreLayers[layer1, layer2] = ignore;
            s_IgnoreLayers[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoreLayers[layer1, layer2]; }
        public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            long k = Key(a, b);
            if (ignore) s_IgnorePairs.Add(k); else s_IgnorePairs.Remove(k);
        }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) { return s_IgnorePairs.Contains(Key(a, b)); }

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
            float dt = Time.deltaTime;
            if (!autoSimulation) return;
            Simulate(dt);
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

        static void Integrate(Rigidbody2D rb, float dt)
        {
            Transform t = rb.transform;
            if (rb.bodyType == RigidbodyType2D.Dynamic)
            {
                Vector2 acc = gravity * rb.gravityScale + rb.m_Force / Math.Max(rb.mass, 1e-4f);
                rb.velocity += acc * dt;
                if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
            }
            rb.m_Force = Vector2.zero;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity = new Vector2(rb.velocity.x, 0);
            if (rb.bodyType == RigidbodyType2D.Static) { rb.velocity = Vector2.zero; return; }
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
                rb.rotation = rb.m_RotateTo.Value;
                rb.m_RotateTo = null;
            }
            else if (!rb.freezeRotation && rb.angularVelocity != 0f)
            {
                t.Rotate(0, 0, rb.angularVelocity * dt, Space.World);
            }
        }

        static bool Collides(Collider2D a, Collider2D b)
        {
            if (s_IgnoreLayers[a.gameObject.layer & 31, b.gameObject.layer & 31]) return false;
            return s_IgnorePairs.Count == 0 || !s_IgnorePairs.Contains(Key(a, b));
        }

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
                    Rigidbody2D ra = bodyOf[a], rbb = bodyOf[b];
                    if (ra != null && ra == rbb) continue;
                    if (ra == null && rbb == null) continue;
                    if (!Collides(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        bool dynA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic;
                        bool dynB = rbb != null && rbb.bodyType == RigidbodyType2D.Dynamic;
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
                if (!callbacksOnDisable && (!e.a.Live || !e.b.Live)) continue;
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

        static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Rigidbody2D rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Aabb a = self.WorldAabb(), b = other.WorldAabb();
            Vector2 point = new Vector2((Math.Max(a.minX, b.minX) + Math.Min(a.maxX, b.maxX)) / 2f, (Math.Max(a.minY, b.minY) + Math.Min(a.maxY, b.maxY)) / 2f);
            Vector2 d = self.Center - other.Center;
            Vector2 normal = Math.Abs(d.x) * (b.maxY - b.minY) > Math.Abs(d.y) * (b.maxX - b.minX)
                ? new Vector2(Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y));
            Collision2D c = new Collision2D();
            c.collider = other;
            c.otherCollider = self;
            c.rigidbody = ro;
            c.otherRigidbody = rs;
            c.relativeVelocity = (ro != null ? ro.velocity : Vector2.zero) - (rs != null ? rs.velocity : Vector2.zero);
            c.contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } };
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

        internal static bool IsTouching(Collider2D a, Collider2D b)
        {
            return s_Pairs.ContainsKey(Key(a, b));
        }
        internal static bool IsTouchingBody(Rigidbody2D rb, Collider2D c)
        {
            foreach (Pair p in s_Pairs.Values)
                if ((p.a == c && p.b.attachedRigidbody == rb) || (p.b == c && p.a.attachedRigidbody == rb)) return true;
            return false;
        }
        internal static bool IsTouchingLayers(Collider2D c, int mask)
        {
            foreach (Pair p in s_Pairs.Values)
            {
                if (p.a == c && (mask & (1 << p.b.gameObject.layer)) != 0) return true;
                if (p.b == c && (mask & (1 << p.a.gameObject.layer)) != 0) return true;
            }
            return false;
        }

        // ---- queries ----

        static bool Accept(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            if (!c.Live) return false;
            if (c.isTrigger && !queriesHitTriggers) return false;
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
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders.ToArray())
                if (Accept(c, layerMask, minDepth, maxDepth) && c.OverlapsCircle(point, radius)) r.Add(c);
            return r.ToArray();
        }
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapCircle(point, 0f, layerMask); }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapCircleAll(point, 0f, layerMask); }
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
            return all.Length > 0 ? all[0] : null;
        }
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Aabb q = new Aabb { minX = point.x - size.x / 2, maxX = point.x + size.x / 2, minY = point.y - size.y / 2, maxY = point.y + size.y / 2 };
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders.ToArray())
                if (Accept(c, layerMask, float.NegativeInfinity, float.PositiveInfinity) && c.WorldAabb().Overlaps(q, 0f)) r.Add(c);
            return r.ToArray();
        }
        public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers)
        {
            return OverlapBox((a + b) / 2f, new Vector2(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y)), 0f, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] all = Cast(origin, Vector2.zero, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 d = end - start;
            return Raycast(start, d, d.magnitude, layerMask, minDepth, maxDepth);
        }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Cast(start, Vector2.zero, d, d.magnitude, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            return BoxCast(origin, size, angle, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance,
                                           int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] all = Cast(origin, size * 0.5f, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, size * 0.5f, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] all = Cast(origin, new Vector2(radius, radius), direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        /// Sweeps a box of half-size `half` (zero for a ray) along direction; hits sorted by distance.
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            bool noDir = direction.sqrMagnitude < 1e-12f;
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            foreach (Collider2D c in s_Colliders.ToArray())
            {
                if (!Accept(c, layerMask, minDepth, maxDepth)) continue;
                float t;
                Vector2 normal;
                if (c.IsCircle && half == Vector2.zero)
                {
                    if (!RayCircle(origin, dir, c.Center, c.WorldRadius, out t, out normal)) continue;
                }
                else
                {
                    Aabb a = c.WorldAabb();
                    a.minX -= half.x; a.maxX += half.x; a.minY -= half.y; a.maxY += half.y;
                    if (!RayBox(origin, dir, a, out t, out normal)) continue;
                }
                if (t == 0f && !queriesStartInColliders) continue;
                if (t > distance || (noDir && t > 0f)) continue;
                RaycastHit2D h = new RaycastHit2D();
                h.collider = c;
                h.distance = t;
                h.fraction = distance > 0f ? t / distance : 0f;
                h.centroid = origin + dir * t;
                h.point = half == Vector2.zero ? h.centroid : h.centroid - Vector2.Scale(normal, half);
                h.normal = normal;
                hits.Add(h);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool RayBox(Vector2 o, Vector2 d, Aabb a, out float t, out Vector2 normal)
        {
            normal = -d;
            t = 0f;
            if (o.x >= a.minX && o.x <= a.maxX && o.y >= a.minY && o.y <= a.maxY) return true;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector2 nmin = Vector2.zero;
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
                Vector2 n1 = axis == 0 ? new Vector2(-1, 0) : new Vector2(0, -1);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; n1 = -n1; }
                if (t1 > tmin) { tmin = t1; nmin = n1; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            t = tmin;
            normal = nmin;
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t, out Vector2 normal)
        {
            Vector2 m = o - c;
            t = 0f;
            normal = -d;
            if (m.sqrMagnitude <= r * r) return true;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - (float)Math.Sqrt(disc);
            normal = ((o + d * t) - c).normalized;
            return t >= 0f;
        }
    }
}
