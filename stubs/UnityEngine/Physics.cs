// Stand-in for UnityEngine.Physics: box colliders with bounds on layers, ray casts against them, trigger enter by overlap.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Colliders other than BoxCollider are a zero-size box here; Unity uses their real shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Active => !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored here; Unity's bounds enclose the rotated box.
                var s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Fish", "FishLobby" };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    public class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest active collider on a layer of the mask that the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            Collider nearest = null;
            float nearestDistance = float.PositiveInfinity;
            foreach (var c in colliders.Where(c => c.Active && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                if (Hit(c.bounds, ray, out float distance) && distance <= maxDistance && distance < nearestDistance)
                {
                    nearest = c;
                    nearestDistance = distance;
                }
            }
            hitInfo = new RaycastHit { collider = nearest };
            return nearest != null;
        }

        static bool Hit(Bounds b, Ray ray, out float distance)
        {
            // A ray from inside a box hits it at distance zero here; Unity skips colliders holding
            // the origin.
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = At(ray.origin, i), d = At(ray.direction, i), min = At(b.min, i), max = At(b.max, i);
                if (Mathf.Abs(d) < 1e-6f)
                {
                    if (o < min || o > max)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // OnTriggerEnter to both objects when a pair with a trigger starts overlapping.
        internal static void UpdateTriggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            var active = colliders.Where(c => c.Active).ToArray();
            for (int i = 0; i < active.Length; i++)
            {
                for (int j = i + 1; j < active.Length; j++)
                {
                    // No Rigidbody is needed here, unlike Unity; OnTriggerStay and OnTriggerExit
                    // never fire.
                    if ((active[i].isTrigger || active[j].isTrigger) && active[i].bounds.Intersects(active[j].bounds))
                    {
                        now.Add((active[i], active[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }

        static void Enter(Collider target, Collider other)
        {
            foreach (var script in target.GetComponents<MonoBehaviour>())
            {
                Messages.Send(script, "OnTriggerEnter", other);
            }
        }
    }
}
