// Stand-in for Unity's GameObject: a named, tagged, activatable holder of components (a Transform first), in a
// hierarchy through its Transform. Messages are delivered by reflection to the MonoBehaviours' methods.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool isAsset;          // a prefab made by EngineHost.CreatePrefab: never in the scene
        internal string tag = "Untagged";
        private readonly Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            EngineHost.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// layer takes any int in this stub, unlike Unity, which rejects a layer outside 0 to 31
        /// with an error message.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag || hostDestroyed) return false;
                Transform parent = tr.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            EngineHost.ChangeActivity(tr, delegate { activeFlag = value; });
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.Required) == null) AddComponent(req.Required);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        internal T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        // Searches this object and its descendants, active ones only.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Hierarchy())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components) if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in Hierarchy()) received |= g.Deliver(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Calls methodName on every MonoBehaviour of this active object that has it, with the value if the method
        // takes one parameter, or without it if it takes none; true if any had it.
        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.hostDestroyed) continue;
                MethodInfo m = EngineHost.FindMessageMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                EngineHost.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            return received;
        }

        // Finds the first active object with this name.
        public static GameObject Find(string name)
        {
            // Names are compared whole here, so a path such as "Parent/Child" finds nothing in
            // this stub, unlike Unity, which treats a name with a slash as a path down the
            // hierarchy.
            foreach (GameObject g in EngineHost.AllObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal void Attach(Component c)
        {
            c.hostObject = this;
            components.Add(c);
        }

        // This object and its descendants, parents first.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(tr, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) Collect(child, list);
        }
    }
}
