// Stand-in for the Unity engine (physics: colliders, character controller): written from the game's calls.
// A collider is only a shape with world bounds; Physics.Simulate pairs them up once per fixed step.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        bool m_Enabled = true;
        bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The body this collider moves with: a Rigidbody on its object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World axis-aligned box around the shape.
        public Bounds bounds { get { return ComputeBounds(); } }

        internal virtual Bounds ComputeBounds() { return new Bounds(transform.position, Vector3.zero); }

        internal virtual bool OverlapsSphere(Vector3 point, float radius)
        {
            return bounds.SqrDistance(point) <= radius * radius;
        }

        // Taking part in physics: enabled, on an active object, not destroyed.
        internal bool IsLive { get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        // Axis-aligned box around a local box (center, half extents) put through the transform.
        internal Bounds WorldBox(Vector3 center, Vector3 extents)
        {
            Transform t = transform;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -extents.x : extents.x,
                    (i & 2) == 0 ? -extents.y : extents.y,
                    (i & 4) == 0 ? -extents.z : extents.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds ComputeBounds() { return WorldBox(m_Center, m_Size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        float WorldRadius { get { return m_Radius * MaxAbs(transform.lossyScale); } }

        internal override Bounds ComputeBounds()
        {
            float r = WorldRadius;
            return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r) * 2f);
        }

        internal override bool OverlapsSphere(Vector3 point, float radius)
        {
            return Vector3.Distance(point, transform.TransformPoint(m_Center)) <= radius + WorldRadius;
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;
        float m_Height = 2f;
        int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        public float height { get { return m_Height; } set { m_Height = value; } }

        // 0, 1, 2: the capsule's axis is local X, Y or Z.
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Bounds ComputeBounds() { return CapsuleBox(this, m_Center, m_Radius, m_Height, m_Direction); }

        // A capsule's local box, scaled the way the engine scales capsules (radius by the larger
        // cross-axis scale), then put through the transform's rotation.
        internal static Bounds CapsuleBox(Collider c, Vector3 center, float radius, float height, int direction)
        {
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            float axisScale = Mathf.Abs(s[direction]);
            float crossScale = 0f;
            for (int i = 0; i < 3; i++) if (i != direction) crossScale = Mathf.Max(crossScale, Mathf.Abs(s[i]));
            float r = radius * crossScale;
            float half = Mathf.Max(height * axisScale * 0.5f, r);
            Vector3 ext = new Vector3(r, r, r);
            ext[direction] = half;
            Vector3 worldCenter = t.TransformPoint(center);
            var b = new Bounds(worldCenter, Vector3.zero);
            Quaternion rot = t.rotation;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -ext.x : ext.x,
                    (i & 2) == 0 ? -ext.y : ext.y,
                    (i & 4) == 0 ? -ext.z : ext.z);
                b.Encapsulate(worldCenter + rot * corner);
            }
            return b;
        }
    }

    // The engine's character controller is a capsule collider moved by Move, not by forces.
    public class CharacterController : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;
        float m_Height = 2f;
        [System.NonSerialized] Vector3 m_Velocity;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        public float height { get { return m_Height; } set { m_Height = value; } }

        // The speed of the last Move, as far as it got.
        public Vector3 velocity { get { return m_Velocity; } }

        // How far inside a face still counts as touching it.
        const float Skin = 1e-4f;

        // The motion is constrained by collisions: it stops at the faces of solid colliders without
        // a body (floors, walls), one axis at a time, the vertical first; bodies are not pushed.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive) return CollisionFlags.None;
            Vector3 start = transform.position;
            var solids = new System.Collections.Generic.List<Bounds>();
            foreach (Collider c in Physics.LiveColliders())
            {
                if (c != this && !c.isTrigger && c.attachedRigidbody == null && !(c is CharacterController)) solids.Add(c.bounds);
            }
            var flags = CollisionFlags.None;
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float step = motion[axis];
                if (step == 0f) continue;
                Bounds me = bounds;
                foreach (Bounds solid in solids)
                {
                    if (!Across(me, solid, axis)) continue;
                    float room = step < 0f ? solid.max[axis] - me.min[axis] : solid.min[axis] - me.max[axis];
                    // Only a face ahead of the controller stops it; one it is already inside does not.
                    if (step < 0f ? room <= Skin && room > step : room >= -Skin && room < step)
                    {
                        step = room;
                        flags |= axis != 1 ? CollisionFlags.Sides : motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                    }
                }
                Vector3 p = transform.position;
                p[axis] += step;
                transform.position = p;
            }
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            return flags;
        }

        // The two boxes overlap on the axes other than this one.
        static bool Across(Bounds a, Bounds b, int axis)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != axis && (a.min[i] >= b.max[i] - Skin || a.max[i] <= b.min[i] + Skin)) return false;
            }
            return true;
        }

        internal override Bounds ComputeBounds() { return CapsuleCollider.CapsuleBox(this, m_Center, m_Radius, m_Height, 1); }
    }
}
