// Stand-in for the Unity engine (UnityEngine): physics components that keep their values (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4
    }

    // Nothing is simulated: rays hit nothing; ignored layer pairs and collider pairs are remembered.
    public static class Physics
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(int, int)> ignoredColliders = new HashSet<(int, int)>();

        internal static void ResetState() { ignoredLayers.Clear(); ignoredColliders.Clear(); }
        static (int, int) Pair(int a, int b) => a < b ? (a, b) : (b, a);

        public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);
        /// <summary>
        /// Any int is accepted as a layer here. Unity only takes layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) ignoredLayers.Add(Pair(layer1, layer2));
            else ignoredLayers.Remove(Pair(layer1, layer2));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains(Pair(layer1, layer2));
        public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            var p = Pair(collider1.GetInstanceID(), collider2.GetInstanceID());
            if (ignore) ignoredColliders.Add(p);
            else ignoredColliders.Remove(p);
        }

        /// <summary>
        /// Both overloads report no hit. Unity would cast against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => false;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // The change goes into velocity at once and constraints are not applied. Unity holds
            // the force until its next physics step and respects frozen axes.
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // Empty, at the origin, while the collider is disabled or its object inactive, as in the engine.
        public Bounds bounds => enabled && gameObject.activeInHierarchy ? Box : new Bounds(Vector3.zero, Vector3.zero);
        protected virtual Bounds Box => new Bounds(transform.position, Vector3.zero);

        // World-space axis-aligned box around a local box.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds Box => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Bounds Box => WorldBox(center, Vector3.one * (radius * 2f));
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// This property is settable here. In Unity, CharacterController.velocity is read-only and
        /// reflects the last move.
        /// </summary>
        public Vector3 velocity { get; set; }
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        protected override Bounds Box => WorldBox(center, new Vector3(radius * 2f, height, radius * 2f));
    }

    // Built by tests that call OnCollisionEnter/Exit themselves.
    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
}
