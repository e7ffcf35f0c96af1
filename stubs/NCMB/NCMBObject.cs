// Stand-in for NIFCLOUD mobile backend's NCMBObject (a row of a data store class), backed by the
// in-process store (NCMBStore.cs). Fields by key; the keys set or incremented since the last save are
// what a save sends: a new object is stored whole, a stored one gets only those changes (an increment
// adds to the stored value). objectId, CreateDate and UpdateDate come back from the store on save.
using System;
using System.Collections.Generic;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException e);

    public class NCMBObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        // Changes since the last save: keys set (with their values) and keys incremented (with amounts).
        internal readonly Dictionary<string, object> setKeys = new Dictionary<string, object>();
        internal readonly Dictionary<string, long> incrementKeys = new Dictionary<string, long>();

        public NCMBObject(string className)
        {
            this.className = className;
        }

        /// <summary>The id the store gave the object on its first save (null before).</summary>
        public string ObjectId { get; internal set; }

        /// <summary>When the store first saved the object (null before).</summary>
        public DateTime? CreateDate { get; internal set; }

        /// <summary>When the store last saved the object (null before).</summary>
        public DateTime? UpdateDate { get; internal set; }

        /// <summary>A field's value; reading a key the object does not hold throws, as the SDK does.</summary>
        public object this[string key]
        {
            get
            {
                if (!fields.TryGetValue(key, out object value))
                {
                    throw new KeyNotFoundException("NCMBObject has no key \"" + key + "\".");
                }
                return value;
            }
            set
            {
                fields[key] = value;
                setKeys[key] = value;
                incrementKeys.Remove(key);
            }
        }

        public bool ContainsKey(string key)
        {
            return fields.ContainsKey(key);
        }

        /// <summary>Adds to a number field here and, on save, to the stored value.</summary>
        public void Increment(string key, long amount)
        {
            fields.TryGetValue(key, out object current);
            object next;
            if (current is float || current is double || current is decimal)
            {
                next = Convert.ToDouble(current) + amount;
            }
            else
            {
                next = (current == null ? 0L : Convert.ToInt64(current)) + amount;
            }
            fields[key] = next;
            if (setKeys.ContainsKey(key))
            {
                setKeys[key] = next;
            }
            else
            {
                incrementKeys.TryGetValue(key, out long sum);
                incrementKeys[key] = sum + amount;
            }
        }

        /// <summary>Saves to the store; the callback runs on a later frame with null or the error.</summary>
        public void SaveAsync(NCMBCallback callback = null)
        {
            NCMBStore.Save(this, callback);
        }
    }
}
