// Stand-in for Unity's Object: the base of everything the engine owns. Destroy takes effect at the end of the
// frame; from then on the object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool hostDestroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && c.hostObject != null ? c.hostObject.name : _name; }
            set { Component c = this as Component; if (c != null && c.hostObject != null) c.hostObject.name = value; else _name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) EngineHost.QueueDestroy(obj);
        }

        // Keeps the object's whole hierarchy (from its root) through non-additive level loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineHost.SceneObjects(type)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // The array's element type is the asked type, so it can be cast to T[].
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>(EngineHost.SceneObjects(type));
            Object[] array = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            found.CopyTo(array);
            return array;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        // A destroyed object counts as missing.
        public static implicit operator bool(Object exists) { return !IsMissing(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xMissing = IsMissing(x), yMissing = IsMissing(y);
            if (xMissing || yMissing) return xMissing && yMissing;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return IsMissing(this) ? "null" : name + " (" + GetType().Name + ")"; }

        internal static bool IsMissing(Object o) { return ReferenceEquals(o, null) || o.hostDestroyed; }

        internal object ShallowCopy() { return MemberwiseClone(); }
    }
}
