// Stand-in for Unity's Collision and ContactPoint. Collisions are not detected: the host or a test builds
// one with these public constructors and delivers it with SendMessage("OnCollisionEnter", collision).
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }

        public Vector3 normal { get; }
    }

    public class Collision
    {
        /// <summary>
        /// collider is the other object's collider; its attached Rigidbody (if any) gives rigidbody,
        /// and the object of that body (else of the collider) gives gameObject and transform.
        /// </summary>
        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint[0];
            rigidbody = collider.attachedRigidbody;
            gameObject = rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        }

        public Vector3 relativeVelocity { get; }

        public Rigidbody rigidbody { get; }

        public Collider collider { get; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public GameObject gameObject { get; }

        public ContactPoint[] contacts { get; }
    }
}
