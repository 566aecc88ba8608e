// Stand-in for the Unity engine (physics: Physics, Collision): written from the game's calls.
// Once per fixed step: bodies integrate, then every pair with a body (Rigidbody, kinematic or not,
// or CharacterController) on one side whose bounds overlap raises OnTriggerEnter/Exit (either side a
// trigger) or OnCollisionEnter (neither) on both objects, on first overlap only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collision
    {
        readonly Collider m_Collider;

        internal Collision(Collider other) { m_Collider = other; }

        // The object hit is the other collider's own object.
        public Collider collider { get { return m_Collider; } }

        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
    }

    public static class Physics
    {
        sealed class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;
        }

        static readonly bool[,] s_IgnoredLayers = new bool[32, 32];
        static readonly Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Clears physics state for a new run.
        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            System.Array.Clear(s_IgnoredLayers, 0, s_IgnoredLayers.Length);
            s_Contacts.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                Debug.LogError("layer numbers must be between 0 and 31");
                return;
            }
            s_IgnoredLayers[layer1, layer2] = ignore;
            s_IgnoredLayers[layer2, layer1] = ignore;
        }

        // Colliders read their transforms live, so there is nothing to push.
        public static void SyncTransforms() { }

        // Every live collider (triggers too) touching the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (c.OverlapsSphere(position, radius)) found.Add(c);
            }
            return found.ToArray();
        }

        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider col && col.IsLive) list.Add(col);
                }
            }
            return list;
        }

        // Called by the player loop once per fixed step, after FixedUpdate.
        internal static void Simulate(float step)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Rigidbody rb && !rb.m_Destroyed) rb.Integrate(step);
                }
            }

            List<Collider> colliders = LiveColliders();
            int n = colliders.Count;
            var boxes = new Bounds[n];
            var bodies = new Rigidbody[n];
            var isBody = new bool[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = colliders[i].bounds;
                bodies[i] = colliders[i].attachedRigidbody;
                isBody[i] = bodies[i] != null || colliders[i] is CharacterController;
            }

            var events = new List<(Collider to, Collider other, string message, bool trigger)>();
            var seen = new HashSet<(int, int)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if (!isBody[i] && !isBody[j]) continue;
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (s_IgnoredLayers[a.gameObject.layer & 31, b.gameObject.layer & 31]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!boxes[i].Intersects(boxes[j])) continue;

                    var key = Key(a, b);
                    seen.Add(key);
                    if (s_Contacts.ContainsKey(key)) continue;
                    s_Contacts[key] = new Contact { a = a, b = b, trigger = trigger };
                    string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                    events.Add((a, b, message, trigger));
                    events.Add((b, a, message, trigger));
                }
            }

            foreach (var pair in new List<KeyValuePair<(int, int), Contact>>(s_Contacts))
            {
                if (seen.Contains(pair.Key)) continue;
                s_Contacts.Remove(pair.Key);
                Contact c = pair.Value;
                // A pair that parts because one side went away raises nothing.
                if (!c.trigger || !c.a.IsLive || !c.b.IsLive) continue;
                events.Add((c.a, c.b, "OnTriggerExit", true));
                events.Add((c.b, c.a, "OnTriggerExit", true));
            }

            foreach (var e in events) Deliver(e.to, e.other, e.message, e.trigger);
        }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        // To every script on the collider's object (disabled ones too, as the engine does), and on
        // the body's object when the collider sits on a child of it.
        static void Deliver(Collider to, Collider other, string message, bool trigger)
        {
            if (to == null || other == null) return;
            object arg = trigger ? (object)other : new Collision(other);
            SendTo(to.gameObject, message, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) SendTo(rb.gameObject, message, arg);
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed) Messages.Call(c, message, arg, true);
            }
        }
    }
}
