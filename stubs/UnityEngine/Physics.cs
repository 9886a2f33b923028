// Stand-in for UnityEngine (the Unity engine is the host and is not here): colliders, Rigidbody, Physics (plain axis-aligned boxes), LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotationY = 32
    }

    public class Collider : Component
    {
        static int s_Next;
        internal readonly int m_Id = ++s_Next;
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// Any collider other than BoxCollider is a single point at its transform position here,
        /// while Unity uses the collider's real shape.
        /// </summary>
        internal virtual Box WorldBox() { return new Box(transform.position, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        // The world box around the (rotated, scaled) box's corners.
        internal override Box WorldBox()
        {
            // A rotated box is widened to its axis-aligned bounds, so contacts and raycasts see a
            // larger box than Unity's oriented one; for example, a unit cube turned 45 degrees
            // about y spans about 1.41 in x and z.
            Box b = new Box(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Add(transform.TransformPoint(center + new Vector3(c.x * size.x, c.y * size.y, c.z * size.z)));
            }
            return b;
        }
    }

    // An axis-aligned world box; axis 0/1/2 = x/y/z.
    internal struct Box
    {
        public Vector3 min, max;
        public Box(Vector3 center, Vector3 extents) { min = center - extents; max = center + extents; }
        public Vector3 center { get { return (min + max) * 0.5f; } }
        public void Add(Vector3 p) { min = Min(min, p); max = Max(max, p); }
        public bool Touches(Box o, float skin)
        {
            return min.x <= o.max.x + skin && max.x >= o.min.x - skin && min.y <= o.max.y + skin && max.y >= o.min.y - skin
                && min.z <= o.max.z + skin && max.z >= o.min.z - skin;
        }
        public Vector3 Closest(Vector3 p) { return Min(Max(p, min), max); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
        public static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        public static Vector3 Unit(int axis, float s) { return new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;

        /// <summary>
        /// Velocity changes at once by force / mass * fixedDeltaTime, so 10 N on 2 kg at 0.02 s
        /// adds 0.1, while Unity accumulates forces and applies them at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0f) transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
        }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct LayerMask
    {
        // The fixed layer table (Unity's built-in layers, then the game's).
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Road", "Prop", "Character" };
        /// <summary>
        /// Layer names come only from this fixed table, not from project settings.
        /// </summary>
        public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(s_Names, name); }
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly bool[,] s_Ignore = new bool[32, 32];
        const float Skin = 0.01f;   // touching within this counts as a contact
        const float UpBias = 0.05f; // a shallow vertical overlap is pushed out upward (resting on a floor, crossing seams)

        class Pair { public Collider a, b; public bool trigger; }
        static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { s_Ignore[layer1, layer2] = s_Ignore[layer2, layer1] = ignore; }

        // Back to a fresh world (the host's reset): no contacts, no ignored layer pairs.
        internal static void Reset()
        {
            s_Pairs.Clear();
            Array.Clear(s_Ignore, 0, s_Ignore.Length);
        }

        static List<Collider> Live()
        {
            List<Collider> l = new List<Collider>();
            foreach (Object o in Engine.FindAll(typeof(Collider))) if (((Collider)o).enabled) l.Add((Collider)o);
            return l;
        }
        static bool Ignored(Collider a, Collider b) { return s_Ignore[a.gameObject.layer & 31, b.gameObject.layer & 31]; }
        static bool Query(Collider c, int mask)
        {
            return (mask & (1 << (c.gameObject.layer & 31))) != 0;
        }

        // One fixed step: move bodies, rest them on solid colliders, then send trigger/collision messages.
        public static void Simulate(float step)
        {
            // Time.timeScale scales the step here, while Unity's Physics.Simulate advances by the
            // given step as is.
            float dt = step * Time.timeScale;
            List<Collider> all = Live();
            int n = all.Count;
            Rigidbody[] owner = new Rigidbody[n];
            for (int i = 0; i < n; i++) owner[i] = all[i].attachedRigidbody;
            foreach (Object o in Engine.FindAll(typeof(Rigidbody)))
            {
                Rigidbody rb = (Rigidbody)o;
                if (rb.isKinematic) continue;
                rb.Integrate(dt);
                for (int i = 0; i < n; i++)
                {
                    if ((object)owner[i] != rb || all[i].isTrigger) continue;
                    for (int j = 0; j < n; j++)
                    {
                        // Only the moving body is pushed out, and the other collider, even one on
                        // another dynamic body, is not moved; no mass, bounce or friction applies,
                        // unlike Unity's solver.
                        if ((object)owner[j] != rb && !all[j].isTrigger && !Ignored(all[i], all[j])) Resolve(rb, all[i], all[j]);
                    }
                }
            }
            Box[] box = new Box[n];
            for (int i = 0; i < n; i++) box[i] = all[i].WorldBox();
            Dictionary<long, Pair> now = new Dictionary<long, Pair>();
            for (int i = 0; i < n; i++)
            {
                Rigidbody ra = owner[i];
                if (ra == null) continue;
                for (int j = 0; j < n; j++)
                {
                    Rigidbody rb = owner[j];
                    Collider a = all[i], b = all[j];
                    long key = Key(a, b);
                    if (j == i || (object)rb == ra || now.ContainsKey(key) || Ignored(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
                    if (box[i].Touches(box[j], trigger ? 0f : Skin)) now[key] = new Pair { a = a, b = b, trigger = trigger };
                }
            }
            Dictionary<long, Pair> old = s_Pairs;
            s_Pairs = now;
            foreach (KeyValuePair<long, Pair> kv in now) Send(kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
            // A destroyed collider gets no exit message.
            foreach (KeyValuePair<long, Pair> kv in old) if (!now.ContainsKey(kv.Key) && !kv.Value.a.m_Destroyed && !kv.Value.b.m_Destroyed) Send(kv.Value, "Exit");
        }
        static long Key(Collider a, Collider b)
        {
            int x = a.m_Id, y = b.m_Id;
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        // Pushes the body out of a solid collider along the smallest overlap axis and stops its motion into it.
        static void Resolve(Rigidbody rb, Collider c, Collider o)
        {
            Box a = c.WorldBox(), b = o.WorldBox();
            Vector3 d = Box.Min(a.max, b.max) - Box.Max(a.min, b.min);
            if (d.x <= 0f || d.y <= 0f || d.z <= 0f) return;
            int axis = d.x < d.z ? 0 : 2;
            if (d.y <= Box.Get(d, axis) + UpBias) axis = 1;
            Vector3 n = Box.Unit(axis, Box.Get(a.center, axis) >= Box.Get(b.center, axis) ? 1f : -1f);
            rb.transform.position += n * Box.Get(d, axis);
            float into = Vector3.Dot(rb.velocity, n);
            if (into < 0f) rb.velocity -= n * into;
        }

        static void Send(Pair p, string phase)
        {
            if (p.trigger)
            {
                Deliver(p.a, "OnTrigger" + phase, p.b);
                Deliver(p.b, "OnTrigger" + phase, p.a);
                return;
            }
            Deliver(p.a, "OnCollision" + phase, new Collision { collider = p.b });
            Deliver(p.b, "OnCollision" + phase, new Collision { collider = p.a });
        }
        // Unity sends to the collider's object and to its rigidbody's object.
        static void Deliver(Collider c, string message, object arg)
        {
            if ((object)c.gameObject == null) return;
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Live())
            {
                if (!Query(c, layerMask)) continue;
                // Rays test each collider's axis-aligned world box rather than its real shape as
                // Unity does.
                Box b = c.WorldBox();
                float tMin = 0f, tMax = maxDistance;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Box.Get(ray.origin, i), dir = Box.Get(ray.direction, i), lo = Box.Get(b.min, i), hi = Box.Get(b.max, i);
                    if (Mathf.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tMin) { tMin = t1; axis = i; }
                    tMax = Mathf.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss || axis < 0 || tMin >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = ray.GetPoint(tMin), distance = tMin, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> l = new List<Collider>();
            foreach (Collider c in Live())
            {
                // Distance is measured to the nearest point of the collider's axis-aligned box,
                // not its real shape, so a point collider counts when its position lies within the
                // radius.
                if (Query(c, layerMask) && (c.WorldBox().Closest(position) - position).sqrMagnitude <= radius * radius) l.Add(c);
            }
            return l.ToArray();
        }
    }
}
