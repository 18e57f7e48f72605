// Stand-in for Unity's Component: something attached to a GameObject. Lookups and messages go to the GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject hostObject;

        /// <summary>
        /// A destroyed component still reaches its object here, where Unity throws
        /// MissingReferenceException on a destroyed component.
        /// </summary>
        public Transform transform { get { return hostObject.transform; } }
        public GameObject gameObject { get { return hostObject; } }
        public string tag { get { return hostObject.tag; } set { hostObject.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() { return hostObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return hostObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return hostObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return hostObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return hostObject.GetComponents<T>(); }
        public bool CompareTag(string tag) { return hostObject.tag == tag; }

        public void SendMessage(string methodName, object value) { hostObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { hostObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { hostObject.BroadcastMessage(methodName, parameter, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { hostObject.BroadcastMessage(methodName, null, options); }
    }
}
