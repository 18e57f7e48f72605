// Stand-in for the Parse SDK's [ParseClassName] and [ParseFieldName] attributes: the class name a ParseObject
// subclass is stored under, and the field name a property is stored under.
using System;

namespace Parse
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ParseClassNameAttribute : Attribute
    {
        public ParseClassNameAttribute(string className) { ClassName = className; }

        public string ClassName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ParseFieldNameAttribute : Attribute
    {
        public ParseFieldNameAttribute(string fieldName) { FieldName = fieldName; }

        public string FieldName { get; private set; }
    }
}
