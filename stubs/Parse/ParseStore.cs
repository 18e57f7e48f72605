// Part of the Parse SDK stand-in (no SDK counterpart): the local store that takes the service's place. Every class's
// rows live in one JSON file, <persistentDataPath>/ParseStore.json, read afresh for each operation (so a new folder
// or another process's writes are always seen) and rewritten after each save or delete. Field values keep their type
// (string, bool, int, uint, long, ulong, float, double, DateTime, byte[], relation); others are refused on save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Parse
{
    internal static class ParseStore
    {
        internal sealed class Row
        {
            public string ObjectId;
            public DateTime CreatedAt;
            public DateTime UpdatedAt;
            public Dictionary<string, object> Fields = new Dictionary<string, object>();

            // A field as queries see it; objectId, createdAt and updatedAt are the row's own.
            public object Lookup(string key)
            {
                switch (key)
                {
                    case "objectId": return ObjectId;
                    case "createdAt": return CreatedAt;
                    case "updatedAt": return UpdatedAt;
                }
                object value;
                return Fields.TryGetValue(key, out value) ? value : null;
            }
        }

        private const string FileName = "ParseStore.json";
        private static readonly object gate = new object();

        internal static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath ?? "", FileName); }
        }

        internal static void Save(ParseObject obj)
        {
            lock (gate)
            {
                Dictionary<string, List<Row>> classes = Load();
                List<Row> rows;
                if (!classes.TryGetValue(obj.ClassName, out rows))
                    classes[obj.ClassName] = rows = new List<Row>();
                DateTime now = DateTime.UtcNow;
                Row row = obj.ObjectId == null ? null : rows.FirstOrDefault(r => r.ObjectId == obj.ObjectId);
                if (row == null)
                {
                    row = new Row { ObjectId = obj.ObjectId ?? NewObjectId(classes), CreatedAt = obj.CreatedAt ?? now };
                    rows.Add(row);
                }
                row.UpdatedAt = now;
                row.Fields = obj.Fields.ToDictionary(f => f.Key, f => Copy(f.Value));
                Write(classes);
                obj.ObjectId = row.ObjectId;
                obj.CreatedAt = row.CreatedAt;
            }
        }

        internal static void Delete(ParseObject obj)
        {
            lock (gate)
            {
                Dictionary<string, List<Row>> classes = Load();
                List<Row> rows;
                // Deleting an object with no matching row is no error here and leaves the file as
                // it was, whereas the Parse service answers the delete of an unknown object with
                // an object-not-found error.
                if (classes.TryGetValue(obj.ClassName, out rows) && rows.RemoveAll(r => r.ObjectId == obj.ObjectId) > 0)
                    Write(classes);
            }
        }

        // The rows of a class that pass the filter, in the order they were first saved.
        internal static List<T> Find<T>(string className, Func<Row, bool> filter, int limit) where T : ParseObject
        {
            List<Row> rows;
            lock (gate)
            {
                if (!Load().TryGetValue(className, out rows))
                    return new List<T>();
            }
            return rows.Where(filter).Take(limit).Select(row =>
            {
                T obj = ParseObject.Create<T>(className);
                obj.ObjectId = row.ObjectId;
                obj.CreatedAt = row.CreatedAt;
                foreach (KeyValuePair<string, object> field in row.Fields)
                    obj.Fields[field.Key] = field.Value;
                return obj;
            }).ToList();
        }

        /// <summary>
        /// Makes ten lowercase hex digits from a new GUID and draws again while the id is already
        /// used by a row of any class in the store; the Parse service's ids are also ten characters
        /// long, but drawn from letters and digits.
        /// </summary>
        private static string NewObjectId(Dictionary<string, List<Row>> classes)
        {
            HashSet<string> used = new HashSet<string>(classes.Values.SelectMany(rows => rows).Select(r => r.ObjectId));
            string id;
            do
                id = Guid.NewGuid().ToString("N").Substring(0, 10);
            while (used.Contains(id));
            return id;
        }

        private static object Copy(object value)
        {
            RelationData relation = value as RelationData;
            if (relation != null)
                return new RelationData { TargetClassName = relation.TargetClassName, ObjectIds = new List<string>(relation.ObjectIds) };
            byte[] bytes = value as byte[];
            if (bytes != null)
                return (byte[])bytes.Clone();
            // Lists, dictionaries, ParseGeoPoint values and pointers to other ParseObjects, all of
            // which the Parse service can store in a field, fall through to the
            // NotSupportedException below.
            if (value == null || value is string || value is bool || value is int || value is uint || value is long
                || value is ulong || value is float || value is double || value is DateTime)
                return value;
            throw new NotSupportedException("The local Parse store can't keep a value of type " + value.GetType().Name + ".");
        }

        private static Dictionary<string, List<Row>> Load()
        {
            Dictionary<string, List<Row>> classes = new Dictionary<string, List<Row>>();
            string path = FilePath;
            if (!File.Exists(path))
                return classes;
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty cls in document.RootElement.EnumerateObject())
                {
                    List<Row> rows = new List<Row>();
                    foreach (JsonElement r in cls.Value.EnumerateArray())
                    {
                        Row row = new Row
                        {
                            ObjectId = r.GetProperty("objectId").GetString(),
                            CreatedAt = r.GetProperty("createdAt").GetDateTime().ToUniversalTime(),
                            UpdatedAt = r.GetProperty("updatedAt").GetDateTime().ToUniversalTime(),
                        };
                        foreach (JsonProperty field in r.GetProperty("fields").EnumerateObject())
                            row.Fields[field.Name] = Decode(field.Value);
                        rows.Add(row);
                    }
                    classes[cls.Name] = rows;
                }
            }
            return classes;
        }

        private static void Write(Dictionary<string, List<Row>> classes)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            string temp = path + ".tmp";
            using (FileStream stream = File.Create(temp))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, List<Row>> cls in classes)
                {
                    writer.WriteStartArray(cls.Key);
                    foreach (Row row in cls.Value)
                    {
                        writer.WriteStartObject();
                        writer.WriteString("objectId", row.ObjectId);
                        writer.WriteString("createdAt", row.CreatedAt);
                        writer.WriteString("updatedAt", row.UpdatedAt);
                        writer.WriteStartObject("fields");
                        foreach (KeyValuePair<string, object> field in row.Fields)
                        {
                            writer.WritePropertyName(field.Key);
                            Encode(writer, field.Value);
                        }
                        writer.WriteEndObject();
                        writer.WriteEndObject();
                    }
                    writer.WriteEndArray();
                }
                writer.WriteEndObject();
            }
            File.Move(temp, path, true);
        }

        // A value is written as {"type": ..., "value": ...} so that it reads back as the same type.
        private static void Encode(Utf8JsonWriter writer, object value)
        {
            writer.WriteStartObject();
            RelationData relation = value as RelationData;
            if (value == null)
                writer.WriteString("type", "Null");
            else if (relation != null)
            {
                writer.WriteString("type", "Relation");
                writer.WriteString("className", relation.TargetClassName);
                writer.WriteStartArray("value");
                foreach (string id in relation.ObjectIds)
                    writer.WriteStringValue(id);
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteString("type", value.GetType().Name);
                writer.WritePropertyName("value");
                if (value is string) writer.WriteStringValue((string)value);
                else if (value is bool) writer.WriteBooleanValue((bool)value);
                else if (value is int) writer.WriteNumberValue((int)value);
                else if (value is uint) writer.WriteNumberValue((uint)value);
                else if (value is long) writer.WriteNumberValue((long)value);
                else if (value is ulong) writer.WriteNumberValue((ulong)value);
                else if (value is float) writer.WriteNumberValue((float)value);
                else if (value is double) writer.WriteNumberValue((double)value);
                else if (value is DateTime) writer.WriteStringValue(((DateTime)value).ToUniversalTime());
                else writer.WriteBase64StringValue((byte[])value);
            }
            writer.WriteEndObject();
        }

        private static object Decode(JsonElement element)
        {
            string type = element.GetProperty("type").GetString();
            if (type == "Null")
                return null;
            JsonElement value = element.GetProperty("value");
            switch (type)
            {
                case "Relation":
                    JsonElement className = element.GetProperty("className");
                    return new RelationData
                    {
                        TargetClassName = className.ValueKind == JsonValueKind.Null ? null : className.GetString(),
                        ObjectIds = value.EnumerateArray().Select(id => id.GetString()).ToList(),
                    };
                case "String": return value.GetString();
                case "Boolean": return value.GetBoolean();
                case "Int32": return value.GetInt32();
                case "UInt32": return value.GetUInt32();
                case "Int64": return value.GetInt64();
                case "UInt64": return value.GetUInt64();
                case "Single": return value.GetSingle();
                case "Double": return value.GetDouble();
                case "DateTime": return value.GetDateTime().ToUniversalTime();
                case "Byte[]": return value.GetBytesFromBase64();
            }
            throw new InvalidDataException("Unknown value type " + type + " in " + FilePath + ".");
        }
    }
}
