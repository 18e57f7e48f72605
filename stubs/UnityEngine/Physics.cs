// Stand-in for Unity's Physics queries, Ray and RaycastHit. Physics is not simulated; the queries answer with the
// simplest geometry over the enabled colliders of active objects on the mask's layers: every collider is a sphere
// round its object's position (a SphereCollider's radius, else half a unit, times the object's largest scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        internal readonly Vector3 origin;
        internal readonly Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Colliders(~0))
            {
                if ((collider.transform.position - position).magnitude <= Radius(collider) + radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return SphereCast(new Ray(origin, direction), 0f, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        /// <summary>The nearest hit along the ray, if any.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] hits = SphereCastAll(ray, radius, distance, layerMask);
            hitInfo = new RaycastHit();
            foreach (RaycastHit hit in hits)
            {
                if (hitInfo.collider == null || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                }
            }
            return hitInfo.collider != null;
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Colliders(layerMask))
            {
                // Where the swept sphere's centre first comes within both radii of the collider's centre.
                Vector3 center = collider.transform.position;
                float reach = Radius(collider) + radius;
                Vector3 toCenter = center - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float squaredGap = toCenter.sqrMagnitude - along * along;
                if (squaredGap > reach * reach)
                {
                    continue;
                }
                float t = along - Mathf.Sqrt(reach * reach - squaredGap);
                // A ray or sphere that starts already within reach of a collider gets a hit at
                // distance 0 here, while Unity's Raycast and SphereCast skip colliders they start
                // inside.
                if (t < 0f)
                {
                    t = 0f;
                }
                if (t > distance || along + reach < 0f)
                {
                    continue;
                }
                Vector3 normal = (ray.origin + ray.direction * t - center).normalized;
                hits.Add(new RaycastHit { point = center + normal * Radius(collider), normal = normal, distance = t, collider = collider });
            }
            return hits.ToArray();
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && collider.gameObject.activeInHierarchy && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    yield return collider;
                }
            }
        }

        private static float Radius(Collider collider)
        {
            Vector3 scale = collider.transform.lossyScale;
            float largest = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            SphereCollider sphere = collider as SphereCollider;
            return (sphere != null ? sphere.radius : 0.5f) * largest;
        }
    }
}
