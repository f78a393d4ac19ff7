// Stand-in for the Unity engine's physics, plainly: colliders are axis-aligned boxes, the floor is flat at
// y = 0, rigid bodies are flags, and triggers report the overlaps that begin each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Size => new Vector3(1, 1, 1);

        internal bool Contains(Vector3 p)
        {
            Vector3 d = p - Center, half = Size / 2;
            return System.Math.Abs(d.x) <= half.x && System.Math.Abs(d.y) <= half.y && System.Math.Abs(d.z) <= half.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Size => size;
    }

    /// <summary>A 1 x 2 x 1 box standing on its transform's position.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        internal override Vector3 Center => transform.position + new Vector3(0, 1, 0);
        internal override Vector3 Size => new Vector3(1, 2, 1);

        /// <summary>
        /// Only the floor at y = 0 stops this move, and it passes through every other collider,
        /// unlike Unity's CharacterController, which is blocked by other colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
                return;
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded)
                p.y = 0;
            transform.position = p;
        }
    }

    /// <summary>
    /// A body that is not kinematic still never falls or moves here, unlike Unity, where gravity
    /// moves it.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.objects
            .Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>())
            .Where(c => c.enabled).ToList();

        /// <summary>The nearest collider the ray meets within maxDistance, skipping one that holds the ray's start.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (Collider c in Colliders())
            {
                if (c.Contains(ray.origin))
                    continue;
                float near = 0, far = maxDistance;
                Vector3 min = c.Center - c.Size / 2, max = c.Center + c.Size / 2;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (d[axis] == 0)
                    {
                        if (o[axis] < lo[axis] || o[axis] > hi[axis])
                            far = -1;
                        continue;
                    }
                    float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }

        static bool OnBody(Transform t) =>
            t != null && (t.GetComponent<Rigidbody>() != null || t.GetComponent<CharacterController>() != null || OnBody(t.parent));

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Center - b.Center, reach = (a.Size + b.Size) / 2;
            return System.Math.Abs(d.x) <= reach.x && System.Math.Abs(d.y) <= reach.y && System.Math.Abs(d.z) <= reach.z;
        }

        /// <summary>Sends OnTriggerEnter to the scripts of both objects when a body's collider begins to overlap a trigger.</summary>
        internal static void Step()
        {
            // Only OnTriggerEnter is sent here, unlike Unity, which also sends OnTriggerStay and
            // OnTriggerExit.
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || !(OnBody(a.transform) || OnBody(b.transform)) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider to, Collider other)
        {
            foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, "OnTriggerEnter", other);
        }
    }
}
