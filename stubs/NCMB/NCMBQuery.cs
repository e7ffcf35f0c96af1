// Stand-in for NIFCLOUD mobile backend's NCMBQuery<T>: a search of one class in the in-process store
// (NCMBStore.cs) with the conditions, ordering and limit the game uses. One condition set per key, as
// the SDK keeps them: WhereEqualTo replaces the key's conditions, the others add an operator to them.
// Numbers compare by value whatever their type, strings ordinally, dates by time; WhereNearGeoPoint
// orders nearest first. The answer is computed at the call and handed over on a later frame.
using System.Collections;
using System.Collections.Generic;

namespace NCMB
{
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException e) where T : NCMBObject;

    public delegate void NCMBCountCallback(int count, NCMBException e);

    public class NCMBQuery<T> where T : NCMBObject
    {
        internal const int DEFAULT_LIMIT = 100;

        internal readonly string className;
        // key -> operator ("$eq", "$ne", "$gt", "$gte", "$lt", "$in", "$nin", "$nearSphere") -> operand
        internal readonly Dictionary<string, Dictionary<string, object>> where = new Dictionary<string, Dictionary<string, object>>();
        // Sort keys in order; true = descending.
        internal readonly List<KeyValuePair<string, bool>> order = new List<KeyValuePair<string, bool>>();

        public NCMBQuery(string className)
        {
            this.className = className;
        }

        /// <summary>The most results a search returns (100 unless set).</summary>
        public int Limit { get; set; } = DEFAULT_LIMIT;

        public NCMBQuery<T> WhereEqualTo(string key, object value)
        {
            where[key] = new Dictionary<string, object> { { "$eq", value } };
            return this;
        }

        public NCMBQuery<T> WhereNotEqualTo(string key, object value) { return AddCondition(key, "$ne", value); }
        public NCMBQuery<T> WhereGreaterThan(string key, object value) { return AddCondition(key, "$gt", value); }
        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value) { return AddCondition(key, "$gte", value); }
        public NCMBQuery<T> WhereLessThan(string key, object value) { return AddCondition(key, "$lt", value); }
        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values) { return AddCondition(key, "$in", Snapshot(values)); }
        public NCMBQuery<T> WhereNotContainedIn(string key, IEnumerable values) { return AddCondition(key, "$nin", Snapshot(values)); }
        public NCMBQuery<T> WhereNearGeoPoint(string key, NCMBGeoPoint point) { return AddCondition(key, "$nearSphere", point); }

        /// <summary>Sorts by the key, largest first, replacing any earlier ordering.</summary>
        public NCMBQuery<T> OrderByDescending(string key)
        {
            order.Clear();
            order.Add(new KeyValuePair<string, bool>(key, true));
            return this;
        }

        /// <summary>Adds a key to sort by, smallest first, after the earlier ones.</summary>
        public NCMBQuery<T> AddAscendingOrder(string key)
        {
            order.Add(new KeyValuePair<string, bool>(key, false));
            return this;
        }

        /// <summary>Searches; the callback runs on a later frame with copies of the found objects, or the error.</summary>
        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            NCMBStore.Find(this, callback);
        }

        /// <summary>Counts the matching objects (the limit does not apply); the answer comes on a later frame.</summary>
        public void CountAsync(NCMBCountCallback callback)
        {
            NCMBStore.Count(this, callback);
        }

        private NCMBQuery<T> AddCondition(string key, string op, object value)
        {
            if (!where.TryGetValue(key, out Dictionary<string, object> conditions) || conditions.ContainsKey("$eq"))
            {
                conditions = new Dictionary<string, object>();
                where[key] = conditions;
            }
            conditions[op] = value;
            return this;
        }

        private static List<object> Snapshot(IEnumerable values)
        {
            List<object> list = new List<object>();
            if (values != null)
            {
                foreach (object v in values)
                {
                    list.Add(v);
                }
            }
            return list;
        }
    }
}
