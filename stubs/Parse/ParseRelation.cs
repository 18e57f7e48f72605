// Stand-in for the Parse SDK's ParseRelation<T>: the object ids a field of one object points at, kept with that
// object in the local store; Query finds those objects.
using System;
using System.Collections.Generic;

namespace Parse
{
    // What a relation field holds, as stored: the class of the targets and their object ids.
    internal sealed class RelationData
    {
        public string TargetClassName;
        public List<string> ObjectIds = new List<string>();
    }

    public class ParseRelation<T> where T : ParseObject
    {
        private readonly RelationData data;

        internal ParseRelation(RelationData data) { this.data = data; }

        // The object must have been saved already, as on the service: a relation can only point at a stored object.
        public void Add(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (obj.ObjectId == null)
                throw new ArgumentException("A relation can only point at a saved object.");
            if (data.TargetClassName == null)
                data.TargetClassName = obj.ClassName;
            if (obj.ClassName != data.TargetClassName)
                throw new ArgumentException("The relation points at class " + data.TargetClassName + ", not " + obj.ClassName + ".");
            if (!data.ObjectIds.Contains(obj.ObjectId))
                data.ObjectIds.Add(obj.ObjectId);
        }

        public ParseQuery<T> Query
        {
            get
            {
                string className = data.TargetClassName ?? ParseObject.ClassNameOf(typeof(T));
                return new ParseQuery<T>(className).WhereContainedIn("objectId", new List<string>(data.ObjectIds));
            }
        }
    }
}
