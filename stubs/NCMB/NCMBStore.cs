// Stand-in for the NIFCLOUD mobile backend server: an in-process data store that lives for the process,
// objects kept by class name. Values are stored as the SDK reads them back from the server's JSON:
// integers as long, decimals as double, strings, bools, DateTime, NCMBGeoPoint, lists as List<object>.
// Every call is worked out when it is made and answered on a later frame, from a hidden pump component
// (so callbacks run inside the frame driver, as the SDK calls back on Unity's main thread).
// Host-side hooks for tests: Clear(), FailNext, Clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace NCMB
{
    public static class NCMBStore
    {
        /// <summary>Host hook: the next n calls (save, find, count) fail with an NCMBException and change nothing.</summary>
        public static int FailNext;

        /// <summary>Host hook: the server's clock for CreateDate/UpdateDate (UTC now unless set).</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

        private class Record
        {
            public string id;
            public DateTime createDate;
            public DateTime updateDate;
            public Dictionary<string, object> fields = new Dictionary<string, object>();
        }

        private static readonly Dictionary<string, List<Record>> classes = new Dictionary<string, List<Record>>();
        private static long nextId;
        private static Pump pump;

        static NCMBStore()
        {
            Seed();
        }

        /// <summary>Host hook: empties the store (back to the server's one "ServerData" row) and drops unanswered calls.</summary>
        public static void Clear()
        {
            classes.Clear();
            nextId = 0;
            FailNext = 0;
            if (pump != null)
            {
                pump.queue.Clear();
            }
            Seed();
        }

        // The server's settings row that the game reads at every connection (versions, status, house-ad
        // settings): the values the game itself starts from (NiftyNetwork.ServerData.Init).
        private static void Seed()
        {
            Record r = NewRecord();
            foreach (string os in new[] { "android", "iOS" })
            {
                r.fields[os + "_version"] = 1L;
                r.fields[os + "_message"] = "";
                r.fields[os + "_status"] = 0L;
            }
            r.fields["appNum"] = 0L;
            r.fields["appTextNum"] = 0L;
            r.fields["nativeNum"] = 0L;
            r.fields["showAppData"] = "";
            r.fields["showNativeData"] = "";
            r.fields["difficultyData"] = "";
            Rows("ServerData").Add(r);
        }

        private static Record NewRecord()
        {
            DateTime now = Clock();
            nextId++;
            return new Record { id = "obj" + nextId.ToString("D13"), createDate = now, updateDate = now };
        }

        private static List<Record> Rows(string className)
        {
            if (!classes.TryGetValue(className, out List<Record> rows))
            {
                rows = new List<Record>();
                classes[className] = rows;
            }
            return rows;
        }

        private static bool Fails(out NCMBException e)
        {
            e = null;
            if (FailNext <= 0)
            {
                return false;
            }
            FailNext--;
            e = new NCMBException("NCMB: connection failed.");
            return true;
        }

        // ---- Save ----

        internal static void Save(NCMBObject obj, NCMBCallback callback)
        {
            if (Fails(out NCMBException error))
            {
                Answer(() => callback?.Invoke(error));
                return;
            }
            List<Record> rows = Rows(obj.className);
            Record r = obj.ObjectId == null ? null : rows.Find(x => x.id == obj.ObjectId);
            if (obj.ObjectId != null && r == null)
            {
                // The row is gone from the server (the store was cleared).
                Answer(() => callback?.Invoke(new NCMBException("NCMB: no data available for objectId " + obj.ObjectId + ".")));
                return;
            }
            if (r == null)
            {
                r = NewRecord();
                foreach (KeyValuePair<string, object> f in obj.fields)
                {
                    r.fields[f.Key] = Normalize(f.Value);
                }
                rows.Add(r);
            }
            else
            {
                foreach (KeyValuePair<string, object> f in obj.setKeys)
                {
                    r.fields[f.Key] = Normalize(f.Value);
                }
                foreach (KeyValuePair<string, long> inc in obj.incrementKeys)
                {
                    r.fields.TryGetValue(inc.Key, out object stored);
                    r.fields[inc.Key] = stored is double d ? (object)(d + inc.Value)
                                      : (IsNumber(stored) ? Convert.ToInt64(stored) : 0L) + inc.Value;
                }
                r.updateDate = Clock();
            }
            obj.setKeys.Clear();
            obj.incrementKeys.Clear();
            string id = r.id;
            DateTime created = r.createDate;
            DateTime updated = r.updateDate;
            Answer(() =>
            {
                obj.ObjectId = id;
                obj.CreateDate = created;
                obj.UpdateDate = updated;
                callback?.Invoke(null);
            });
        }

        // ---- Find / Count ----

        internal static void Find<T>(NCMBQuery<T> query, NCMBQueryCallback<T> callback) where T : NCMBObject
        {
            if (Fails(out NCMBException error))
            {
                Answer(() => callback?.Invoke(new List<T>(), error));
                return;
            }
            List<T> found = new List<T>();
            foreach (Record r in Search(query).Take(Math.Max(0, query.Limit)))
            {
                found.Add((T)Copy(query.className, r));
            }
            Answer(() => callback?.Invoke(found, null));
        }

        internal static void Count<T>(NCMBQuery<T> query, NCMBCountCallback callback) where T : NCMBObject
        {
            if (Fails(out NCMBException error))
            {
                Answer(() => callback?.Invoke(0, error));
                return;
            }
            int count = Search(query).Count();
            Answer(() => callback?.Invoke(count, null));
        }

        private static IEnumerable<Record> Search<T>(NCMBQuery<T> query) where T : NCMBObject
        {
            IEnumerable<Record> rows = Rows(query.className).Where(r => Matches(r, query.where)).ToList();
            foreach (KeyValuePair<string, Dictionary<string, object>> w in query.where)
            {
                if (w.Value.TryGetValue("$nearSphere", out object p))
                {
                    NCMBGeoPoint from = (NCMBGeoPoint)p;
                    string key = w.Key;
                    rows = rows.OrderBy(r => Distance(from, (NCMBGeoPoint)r.fields[key]));
                }
            }
            if (query.order.Count > 0)
            {
                rows = rows.OrderBy(r => r, new OrderComparer(query.order));
            }
            return rows;
        }

        private class OrderComparer : IComparer<Record>
        {
            private readonly List<KeyValuePair<string, bool>> order;

            public OrderComparer(List<KeyValuePair<string, bool>> order)
            {
                this.order = new List<KeyValuePair<string, bool>>(order);
            }

            public int Compare(Record a, Record b)
            {
                foreach (KeyValuePair<string, bool> o in order)
                {
                    a.fields.TryGetValue(o.Key, out object va);
                    b.fields.TryGetValue(o.Key, out object vb);
                    int c = SortCompare(va, vb);
                    if (c != 0)
                    {
                        return o.Value ? -c : c;
                    }
                }
                return 0;
            }
        }

        private static bool Matches(Record r, Dictionary<string, Dictionary<string, object>> where)
        {
            foreach (KeyValuePair<string, Dictionary<string, object>> w in where)
            {
                bool has = r.fields.TryGetValue(w.Key, out object v);
                if (w.Key == "objectId")
                {
                    has = true;
                    v = r.id;
                }
                foreach (KeyValuePair<string, object> c in w.Value)
                {
                    object operand = Normalize(c.Value);
                    bool ok;
                    switch (c.Key)
                    {
                        case "$eq": ok = has && ValueEquals(v, operand); break;
                        case "$ne": ok = !has || !ValueEquals(v, operand); break;
                        case "$gt": ok = has && Order(v, operand) is int gt && gt > 0; break;
                        case "$gte": ok = has && Order(v, operand) is int ge && ge >= 0; break;
                        case "$lt": ok = has && Order(v, operand) is int lt && lt < 0; break;
                        case "$in": ok = has && ((List<object>)operand).Any(x => ValueEquals(v, x)); break;
                        case "$nin": ok = !has || !((List<object>)operand).Any(x => ValueEquals(v, x)); break;
                        case "$nearSphere": ok = has && v is NCMBGeoPoint; break;
                        // An operator not handled here, such as $lte or $exists, makes no row
                        // match in this stub, whereas the server supports both.
                        default: ok = false; break;
                    }
                    if (!ok)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // ---- Values ----

        private static bool IsNumber(object v)
        {
            return v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint
                || v is long || v is ulong || v is float || v is double || v is decimal;
        }

        // As the server keeps it and the SDK reads it back.
        private static object Normalize(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case DateTime d: return d;
                case NCMBGeoPoint g: return g;
                case Enum e: return Convert.ToInt64(e);
                case float f: return double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                case double d: return d;
                case decimal m: return (double)m;
            }
            if (IsNumber(v))
            {
                return Convert.ToInt64(v);
            }
            if (v is IDictionary dict)
            {
                Dictionary<string, object> copy = new Dictionary<string, object>();
                foreach (DictionaryEntry e in dict)
                {
                    copy[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = Normalize(e.Value);
                }
                return copy;
            }
            if (v is IEnumerable list)
            {
                List<object> copy = new List<object>();
                foreach (object x in list)
                {
                    copy.Add(Normalize(x));
                }
                return copy;
            }
            return v;
        }

        private static object DeepCopy(object v)
        {
            if (v is Dictionary<string, object> dict)
            {
                return dict.ToDictionary(e => e.Key, e => DeepCopy(e.Value));
            }
            if (v is List<object> list)
            {
                return list.Select(DeepCopy).ToList();
            }
            return v;
        }

        private static NCMBObject Copy(string className, Record r)
        {
            NCMBObject o = new NCMBObject(className);
            foreach (KeyValuePair<string, object> f in r.fields)
            {
                o.fields[f.Key] = DeepCopy(f.Value);
            }
            o.ObjectId = r.id;
            o.CreateDate = r.createDate;
            o.UpdateDate = r.updateDate;
            return o;
        }

        private static bool ValueEquals(object a, object b)
        {
            a = Normalize(a);
            b = Normalize(b);
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a) == Convert.ToDouble(b);
            }
            if (a is string sa && b is string sb)
            {
                return string.Equals(sa, sb, StringComparison.Ordinal);
            }
            return a.Equals(b);
        }

        // The order of two comparable values (numbers, strings, dates, bools), or null if they don't compare.
        private static int? Order(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            }
            if (a is string sa && b is string sb)
            {
                return string.CompareOrdinal(sa, sb);
            }
            if (a is DateTime da && b is DateTime db)
            {
                return da.CompareTo(db);
            }
            if (a is bool ba && b is bool bb)
            {
                return ba.CompareTo(bb);
            }
            return null;
        }

        // Sorting across types: missing/null first, then numbers, strings, other values, bools, dates.
        private static int SortCompare(object a, object b)
        {
            int ra = TypeRank(a);
            int rb = TypeRank(b);
            if (ra != rb)
            {
                return ra.CompareTo(rb);
            }
            return Order(a, b) ?? 0;
        }

        private static int TypeRank(object v)
        {
            if (v == null) return 0;
            if (IsNumber(v)) return 1;
            if (v is string) return 2;
            if (v is bool) return 4;
            if (v is DateTime) return 5;
            return 3;
        }

        // Great-circle distance in radians.
        private static double Distance(NCMBGeoPoint a, NCMBGeoPoint b)
        {
            double rad = Math.PI / 180.0;
            double dLat = (b.Latitude - a.Latitude) * rad;
            double dLng = (b.Longitude - a.Longitude) * rad;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                     + Math.Cos(a.Latitude * rad) * Math.Cos(b.Latitude * rad) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * Math.Asin(Math.Min(1.0, Math.Sqrt(h)));
        }

        // ---- Answers on a later frame ----

        private static void Answer(Action answer)
        {
            if (pump == null)
            {
                GameObject go = new GameObject("NCMBPump");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<Pump>();
            }
            pump.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        // Hands the answers over, each on a frame after the one its call was made in.
        private class Pump : MonoBehaviour
        {
            public readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

            private void Update()
            {
                int frame = Time.frameCount;
                List<KeyValuePair<int, Action>> due = queue.FindAll(a => a.Key < frame);
                queue.RemoveAll(a => a.Key < frame);
                foreach (KeyValuePair<int, Action> a in due)
                {
                    try
                    {
                        a.Value();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
