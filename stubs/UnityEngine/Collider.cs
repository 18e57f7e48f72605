// Stand-in for Unity's Collider, SphereCollider, MeshCollider and PhysicMaterial: holders of their values.
// Nothing collides; the host or a test delivers OnCollisionEnter/OnTriggerEnter with these colliders.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public PhysicMaterial material { get; set; }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    public class PhysicMaterial : Object
    {
    }
}
