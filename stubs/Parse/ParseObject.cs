// Stand-in for the Parse SDK's ParseObject: an object of a named class with fields, saved into and deleted from a
// local store (ParseStore, a file under the engine's persistentDataPath) instead of the service. A subclass is stored
// under its [ParseClassName]; GetProperty/SetProperty take a property name and use that property's [ParseFieldName].
// SaveAsync and DeleteAsync do the work at once and return a completed Task (a faulted one if the store failed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        private static readonly Dictionary<string, Type> subclasses = new Dictionary<string, Type>();

        internal readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        internal string ClassName;
        internal string ObjectId;
        internal DateTime? CreatedAt;

        public ParseObject()
        {
            ClassName = ClassNameOf(GetType());
        }

        public ParseObject(string className)
        {
            if (string.IsNullOrEmpty(className))
                throw new ArgumentException("A ParseObject needs a class name.");
            ClassName = className;
        }

        public object this[string key]
        {
            get
            {
                object value;
                if (!Fields.TryGetValue(key, out value))
                    throw new KeyNotFoundException("No field " + key + " on this " + ClassName + ".");
                return value;
            }
            set { Fields[key] = value; }
        }

        // Registers T so that a query of a plain ParseQuery<ParseObject> on its class name returns T objects.
        public static void RegisterSubclass<T>() where T : ParseObject, new()
        {
            lock (subclasses)
                subclasses[ClassNameOf(typeof(T))] = typeof(T);
        }

        public Task SaveAsync()
        {
            try
            {
                ParseStore.Save(this);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        public Task DeleteAsync()
        {
            try
            {
                if (ObjectId != null)
                    ParseStore.Delete(this);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        public ParseRelation<T> GetRelation<T>(string key) where T : ParseObject
        {
            object value;
            RelationData data = Fields.TryGetValue(key, out value) ? value as RelationData : null;
            if (data == null)
            {
                if (value != null)
                    throw new InvalidCastException("Field " + key + " is not a relation.");
                data = new RelationData();
                Fields[key] = data;
            }
            return new ParseRelation<T>(data);
        }

        public ParseRelation<T> GetRelationProperty<T>([CallerMemberName] string propertyName = null) where T : ParseObject
        {
            return GetRelation<T>(FieldNameOf(propertyName));
        }

        // A missing field reads as default(T); a stored value of another type is converted (e.g. "42" to 42UL).
        public T GetProperty<T>([CallerMemberName] string propertyName = null)
        {
            object value;
            if (!Fields.TryGetValue(FieldNameOf(propertyName), out value) || value == null)
                return default(T);
            if (value is T)
                return (T)value;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        public void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
        {
            Fields[FieldNameOf(propertyName)] = value;
        }

        private string FieldNameOf(string propertyName)
        {
            PropertyInfo property = GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ParseFieldNameAttribute attribute = property == null ? null : property.GetCustomAttribute<ParseFieldNameAttribute>();
            return attribute == null ? propertyName : attribute.FieldName;
        }

        internal static string ClassNameOf(Type type)
        {
            ParseClassNameAttribute attribute = type.GetCustomAttribute<ParseClassNameAttribute>();
            if (attribute != null)
                return attribute.ClassName;
            if (type == typeof(ParseObject))
                throw new ArgumentException("A plain ParseObject needs a class name.");
            return type.Name;
        }

        // A new object for a stored row: of type T, or of the registered subclass when T is ParseObject itself.
        internal static T Create<T>(string className) where T : ParseObject
        {
            if (typeof(T) != typeof(ParseObject))
            {
                T obj = (T)Activator.CreateInstance(typeof(T), true);
                obj.ClassName = className;
                return obj;
            }
            Type subclass;
            lock (subclasses)
                subclasses.TryGetValue(className, out subclass);
            return subclass != null ? (T)Activator.CreateInstance(subclass, true) : (T)new ParseObject(className);
        }
    }
}
