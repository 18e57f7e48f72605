// Stand-in for the Parse SDK's ParseQuery<T>: a query on one class of the local store (ParseStore). As on the
// service, a query is immutable (each Where/Limit returns a new one), at most 100 rows come back unless Limit says
// otherwise, and results come in the order the rows were first saved. FindAsync runs at once and returns a completed
// Task (a faulted one if the store can't be read).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly Func<ParseStore.Row, bool>[] constraints;
        private readonly int limit;

        public ParseQuery() : this(ParseObject.ClassNameOf(typeof(T))) { }

        public ParseQuery(string className) : this(className, new Func<ParseStore.Row, bool>[0], 100) { }

        private ParseQuery(string className, Func<ParseStore.Row, bool>[] constraints, int limit)
        {
            this.className = className;
            this.constraints = constraints;
            this.limit = limit;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            return Where(row => AreEqual(row.Lookup(key), value));
        }

        public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
        {
            List<object> list = values.Cast<object>().ToList();
            return Where(row => { object stored = row.Lookup(key); return list.Any(v => AreEqual(stored, v)); });
        }

        public ParseQuery<T> WhereLessThan(string key, object value)
        {
            return Where(row => { int? c = Compare(row.Lookup(key), value); return c.HasValue && c.Value < 0; });
        }

        public ParseQuery<T> Limit(int count)
        {
            return new ParseQuery<T>(className, constraints, count);
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            try
            {
                IEnumerable<T> found = ParseStore.Find<T>(className, row => constraints.All(c => c(row)), limit);
                return Task.FromResult(found);
            }
            catch (Exception e)
            {
                return Task.FromException<IEnumerable<T>>(e);
            }
        }

        private ParseQuery<T> Where(Func<ParseStore.Row, bool> constraint)
        {
            return new ParseQuery<T>(className, constraints.Concat(new[] { constraint }).ToArray(), limit);
        }

        private static bool AreEqual(object stored, object value)
        {
            int? c = Compare(stored, value);
            if (c.HasValue)
                return c.Value == 0;
            if (stored is byte[] && value is byte[])
                return ((byte[])stored).SequenceEqual((byte[])value);
            return Equals(stored, value);
        }

        // Numbers compare by value whatever their type, strings ordinally, dates by time; anything else can't be ordered.
        private static int? Compare(object stored, object value)
        {
            if (stored == null || value == null)
                return null;
            if (IsNumber(stored) && IsNumber(value))
            {
                if (stored is float || stored is double || value is float || value is double)
                    return Convert.ToDouble(stored).CompareTo(Convert.ToDouble(value));
                return Convert.ToDecimal(stored).CompareTo(Convert.ToDecimal(value));
            }
            if (stored is string && value is string)
                return Math.Sign(string.CompareOrdinal((string)stored, (string)value));
            if (stored is DateTime && value is DateTime)
                return ((DateTime)stored).ToUniversalTime().CompareTo(((DateTime)value).ToUniversalTime());
            return null;
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is uint || value is long || value is ulong || value is float || value is double
                || value is short || value is ushort || value is byte || value is sbyte || value is decimal;
        }
    }
}
