// Stand-in for Unity's physics (UnityEngine): colliders with axis-aligned bounds, Rigidbody, and Physics queries by layer mask.
// There is no world geometry and no gravity; shapes are tested through their bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        protected virtual Vector3 LocalCenter => Vector3.zero;
        protected virtual Vector3 LocalExtents => Vector3.one * 0.5f;

        public Bounds bounds
        {
            get
            {
                Vector3 e = Vector3.Scale(transform.lossyScale, LocalExtents);
                Vector3 r = transform.right, u = transform.up, f = transform.forward;
                var ext = new Vector3(
                    Math.Abs(r.x) * e.x + Math.Abs(u.x) * e.y + Math.Abs(f.x) * e.z,
                    Math.Abs(r.y) * e.x + Math.Abs(u.y) * e.y + Math.Abs(f.y) * e.z,
                    Math.Abs(r.z) * e.x + Math.Abs(u.z) * e.y + Math.Abs(f.z) * e.z);
                return new Bounds { center = transform.TransformPoint(LocalCenter), extents = ext };
            }
        }

        internal bool Live => Alive(this) && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Vector3 LocalCenter => center;
        /// <summary>
        /// A sphere is treated as a cube of side 2×radius, scaled per axis. Queries can therefore
        /// hit its corners, and a rotated sphere's bounds grow, for example by about 1.41 on each
        /// turned axis at 45°. In Unity the sphere is round and its bounds stay radius times the
        /// largest scale.
        /// </summary>
        protected override Vector3 LocalExtents => Vector3.one * radius;
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalExtents => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        // A force over one physics step on a body of mass 1.
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }

        // Velocity moves the body; without ground to rub on, a ground friction brings it to rest in about half a second.
        internal void Integrate(float dt)
        {
            if (!gameObject.activeInHierarchy || velocity.sqrMagnitude < 1e-8f) return;
            transform.position += velocity * dt;
            velocity *= 0.85f;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        private static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (var c in PlayerHost.s_Colliders.ToArray())
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = maxDistance;
            bool hit = false;
            foreach (var c in Live(layerMask))
            {
                // As in Unity, a collider around the ray's origin (distance 0) is not hit.
                if (c.bounds.IntersectRay(ray, out float d) && d > 0 && d <= best)
                {
                    best = d; hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hit;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var list = new List<Collider>();
            foreach (var c in Live(layerMask)) if (c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
            return list.ToArray();
        }

        // The capsule's segment is sampled; a collider counts when a sample lies within radius of its bounds.
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in Live(layerMask))
            {
                Bounds b = c.bounds;
                for (int i = 0; i <= 8; i++)
                    if (b.SqrDistance(Vector3.Lerp(start, end, i / 8f)) <= radius * radius) return true;
            }
            return false;
        }

        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { s_Touching.Clear(); }

        // Called once a frame: OnTriggerEnter goes to both objects (and their bodies) when a trigger starts to overlap a collider.
        internal static void CheckTriggers()
        {
            var live = new List<Collider>(Live(AllLayers));
            var bounds = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) bounds[i] = live[i].bounds;
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unity sends trigger messages only when one side has a Rigidbody. Here any
                    // trigger overlapping any other collider counts, and only OnTriggerEnter is
                    // ever sent, never OnTriggerStay or OnTriggerExit.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Related(a.transform, b.transform) || !bounds[i].Intersects(bounds[j])) continue;
                    Component ba = Body(a), bb = Body(b);
                    if (ba != null && ba == bb) continue;
                    now.Add((a, b));
                    if (!s_Touching.Contains((a, b))) entered.Add((a, b));
                }
            // A pair that leaves s_Touching and overlaps again later fires OnTriggerEnter a second
            // time.
            s_Touching = now;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        // Colliders of one object or of an object and its own parts never trigger each other.
        private static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        private static Component Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                var r = (Component)t.GetComponent<Rigidbody>() ?? t.GetComponent<CharacterController>();
                if (r != null) return r;
            }
            return null;
        }

        private static void Enter(Collider self, Collider other)
        {
            if (!Alive(self) || !Alive(other)) return;
            PlayerHost.SendAll(self.gameObject, "OnTriggerEnter", other);
            Component body = Body(self);
            if (body != null && body.gameObject != self.gameObject) PlayerHost.SendAll(body.gameObject, "OnTriggerEnter", other);
        }

        private static bool Alive(Object o) => Object.Alive(o);
    }
}
