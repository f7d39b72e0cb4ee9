// Stands in for LeanCloud.AVObject (LeanCloud .NET SDK): a backend object of a class, its fields, and its save to the backend folder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace LeanCloud
{
    public class AVObject
    {
        private readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
        private readonly HashSet<string> m_dirty = new HashSet<string>();

        public AVObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; internal set; }

        public DateTime? CreatedAt { get; internal set; }

        public DateTime? UpdatedAt { get; internal set; }

        /// <summary>A missing key throws KeyNotFoundException, as the SDK does.</summary>
        public object this[string key]
        {
            get
            {
                object value;
                if (!m_fields.TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException("The key \"" + key + "\" was not found on this " + ClassName + ".");
                }
                return value;
            }
            set
            {
                m_fields[key] = value;
                m_dirty.Add(key);
            }
        }

        public bool ContainsKey(string key)
        {
            return m_fields.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            return (T)AVStore.ConvertTo(this[key], typeof(T));
        }

        public Task SaveAsync()
        {
            return AVStore.Run(() =>
            {
                Save();
                return true;
            });
        }

        public static AVQuery<AVObject> GetQuery(string className)
        {
            return new AVQuery<AVObject>(className);
        }

        /// <summary>Writes the changed fields into the stored record (a new one gets an id and CreatedAt).</summary>
        internal virtual void Save()
        {
            JObject record = ObjectId == null ? null : AVStore.Load(ClassName, ObjectId);
            IEnumerable<string> changed = m_dirty;
            if (record == null)
            {
                ObjectId = ObjectId ?? AVStore.NewObjectId();
                // CreatedAt and UpdatedAt are taken from this device's clock, while the real SDK
                // takes them from the server's reply.
                CreatedAt = CreatedAt ?? DateTime.Now;
                record = new JObject();
                WriteHeader(record);
                record["fields"] = new JObject();
                changed = m_fields.Keys;
            }
            var fields = (JObject)record["fields"];
            foreach (string key in changed)
            {
                fields[key] = AVStore.Encode(m_fields[key]);
            }
            UpdatedAt = DateTime.Now;
            WriteHeader(record);
            OnSaving(record);
            AVStore.Write(ClassName, ObjectId, record);
            m_dirty.Clear();
        }

        internal virtual void OnSaving(JObject record)
        {
        }

        internal JObject ToRecord()
        {
            var record = new JObject();
            WriteHeader(record);
            record["fields"] = new JObject(m_fields.Select(f => new JProperty(f.Key, AVStore.Encode(f.Value))));
            return record;
        }

        internal void LoadRecord(JObject record)
        {
            ObjectId = (string)record["objectId"];
            CreatedAt = AVStore.Decode(record["createdAt"] ?? JValue.CreateNull()) as DateTime?;
            UpdatedAt = AVStore.Decode(record["updatedAt"] ?? JValue.CreateNull()) as DateTime?;
            m_fields.Clear();
            m_dirty.Clear();
            foreach (JProperty field in ((JObject)record["fields"]).Properties())
            {
                m_fields[field.Name] = AVStore.Decode(field.Value);
            }
        }

        /// <summary>The value a query filters or sorts on: a field, or objectId / createdAt / updatedAt.</summary>
        internal object GetForQuery(string key)
        {
            switch (key)
            {
                case "objectId":
                    return ObjectId;
                case "createdAt":
                    return CreatedAt;
                case "updatedAt":
                    return UpdatedAt;
                default:
                    object value;
                    return m_fields.TryGetValue(key, out value) ? value : null;
            }
        }

        internal Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>(m_fields);
            result["objectId"] = ObjectId;
            result["createdAt"] = CreatedAt;
            result["updatedAt"] = UpdatedAt;
            return result;
        }

        private void WriteHeader(JObject record)
        {
            record["className"] = ClassName;
            record["objectId"] = ObjectId;
            record["createdAt"] = AVStore.Encode(CreatedAt);
            record["updatedAt"] = AVStore.Encode(UpdatedAt);
        }
    }
}
