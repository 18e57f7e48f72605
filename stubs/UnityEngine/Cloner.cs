// Part of the stand-in for Unity's Object.Instantiate: copies a GameObject with its children and components.
// Fields of the components (public and private, inherited ones too) are copied the way Unity's serialisation
// would carry them: values and strings as they are; references to objects inside the copied hierarchy point at
// their copies, other engine objects are shared; arrays, List<T>, structs and the game's [Serializable]
// classes are copied deeply. The engine stand-ins' helper objects (classes of namespace UnityEngine) are shared,
// readonly fields included: a stand-in that keeps per-component state checks that it owns it. The game's
// readonly, [NonSerialized], delegate and other reference fields keep the value the copy got from its own
// constructor. The copy wakes (Awake, OnEnable) once it is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy for Instantiate in two passes: CopyTree builds the objects and
    /// components and records each original-to-copy pair in a shared map, then CopyFields copies
    /// the component fields through CopyValue, which uses that map to point in-hierarchy references
    /// at their copies and to break cycles; waking waits until the outermost clone finishes.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly object Keep = new object();
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            GameObject sourceObject = original as GameObject;
            if (sourceObject == null && original is Component) sourceObject = ((Component)original).gameObject;
            if (sourceObject == null)
            {
                Object copy = (Object)original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineHost.deferWake++;
            GameObject root;
            try
            {
                root = CopyTree(sourceObject, null, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
                root.name = sourceObject.name + "(Clone)";
                root.transform.localPos = place ? position : sourceObject.transform.position;
                root.transform.localRot = place ? rotation : sourceObject.transform.rotation;
            }
            finally
            {
                EngineHost.deferWake--;
            }
            if (EngineHost.deferWake == 0) EngineHost.Wake(root.Hierarchy());
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.activeFlag = source.activeFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.isStatic = source.isStatic;
            Transform t = copy.transform;
            map[source.transform] = t;
            t.localScl = source.transform.localScl;
            t.localPos = source.transform.localPos;
            t.localRot = source.transform.localRot;
            if (parent != null) t.Link(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                EngineHost.ComponentAdded(cc);
                if (c is Behaviour) ((Behaviour)cc).hostEnabled = ((Behaviour)c).hostEnabled;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map);
            return copy;
        }

        // Copies the fields declared below the engine's own base classes.
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform) return;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Keep) f.SetValue(to, v);
                }
            }
        }

        private static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(t, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                bool engineState = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if ((f.IsInitOnly && !engineState) || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
                fields = list.ToArray();
                fieldCache[t] = fields;
            }
            return fields;
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null value stays null in the copy, even in a field of a [Serializable] class type,
            // which Unity's serialisation fills with a new default instance.
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate) return Keep;
            object done;
            // A class instance met twice maps to one copy, so two fields sharing an object still
            // share its copy; Unity's serialisation inlines plain [Serializable] classes, so there
            // they would become separate copies.
            if (!t.IsValueType && map.TryGetValue(v, out done)) return done;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return Keep;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Unkept(CopyValue(a.GetValue(i), map)), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in (IList)v) nl.Add(Unkept(CopyValue(item, map)));
                return nl;
            }
            if (t.Namespace == "UnityEngine" && !t.IsValueType) return v;
            bool gameType = t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal)));
            if (!gameType) return Keep;
            object c = RuntimeCopy(v);
            if (!t.IsValueType) map[v] = c;
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in Fields(k))
                {
                    object fv = CopyValue(f.GetValue(v), map);
                    if (fv != Keep) f.SetValue(c, fv);
                }
            }
            return c;
        }

        private static object Unkept(object v) { return v == Keep ? null : v; }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object RuntimeCopy(object v) { return memberwiseClone.Invoke(v, null); }
    }
}
