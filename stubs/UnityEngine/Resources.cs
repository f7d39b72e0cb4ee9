// Stands in for UnityEngine.Resources: JSON ScriptableObject assets, placeholder sprites and sounds
// from Engine.ResourcesFolder, and the prefabs/assets the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".json", ".asset", ".png", ".jpg", ".wav", ".mp3", ".ogg", ".txt", ".bytes", ".xml", ".csv" };

        static readonly HashSet<string> s_Missing = new HashSet<string>();

        internal static void ClearCache() { s_Cache.Clear(); s_Missing.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Engine.NormalizePath(path);
            Type type = systemTypeInstance ?? typeof(Object);
            Object found;
            if (Engine.s_Prefabs.TryGetValue(path, out found) && !Object.IsNull(found)) return Fit(found, type);
            string lower = path.ToLowerInvariant();
            if (s_Missing.Contains(lower)) return null;
            string file = FindFile(path);
            if (file == null) { s_Missing.Add(lower); return null; }
            return Fit(LoadFile(lower, file, type), type);
        }

        static Object Fit(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static string FindFile(string path)
        {
            string baseName = Path.Combine(Engine.ResourcesFolder, path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string ext in s_Extensions)
                if (File.Exists(baseName + ext)) return baseName + ext;
            // Unity's Resources paths ignore case: look the path up folder by folder
            string dir = Engine.ResourcesFolder;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length && Directory.Exists(dir); i++)
            {
                string found = null;
                if (i < parts.Length - 1)
                {
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { found = d; break; }
                }
                else
                {
                    foreach (string f in Directory.GetFiles(dir))
                        if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)
                            && Array.IndexOf(s_Extensions, Path.GetExtension(f).ToLowerInvariant()) >= 0) return f;
                }
                if (found == null) return null;
                dir = found;
            }
            return null;
        }

        static Object LoadFile(string path, string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool wantsText = type == typeof(TextAsset);
            string key = path + "|" + (wantsText ? "text" : ext);
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
            Object o = null;
            string name = Path.GetFileNameWithoutExtension(file);
            // A TextAsset request always reads the raw bytes, whatever the extension. A .json or
            // .asset file without a usable "script" entry also falls back to a TextAsset, and any
            // other extension gives an empty AudioClip.
            if (wantsText || ext == ".txt" || ext == ".bytes" || ext == ".xml" || ext == ".csv") o = new TextAsset(File.ReadAllBytes(file));
            else if (ext == ".json" || ext == ".asset") o = LoadAsset(file) ?? new TextAsset(File.ReadAllBytes(file));
            else if (ext == ".png" || ext == ".jpg") o = Sprite.Placeholder(name);
            else o = new AudioClip();
            o.name = name;
            s_Cache[key] = o;
            return o;
        }

        static Object LoadAsset(string file)
        {
            JObject json;
            try { json = JObject.Parse(File.ReadAllText(file)); }
            catch (JsonException e)
            {
                Debug.LogError("Resources: cannot parse " + file + ": " + e.Message);
                return null;
            }
            string script = (string)json["script"];
            if (script == null) return null;
            Type t = Engine.FindType(script, typeof(ScriptableObject));
            if (t == null)
            {
                Debug.LogError("Resources: no ScriptableObject class named " + script + " (" + file + ")");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t, true);
            json.Remove("script");
            JsonSerializer ser = JsonSerializer.Create(Settings);
            using (JsonReader r = json.CreateReader()) ser.Populate(r, so);
            return so;
        }

        /// Unity-serialized fields only (public or [SerializeField]); enums by name; a string in an
        /// Object-typed field is a Resources path.
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            Converters = { new StringEnumConverter(), new ObjectPathConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> r = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) r.Add(f);
                    }
                }
                return r;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        sealed class ObjectPathConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String) return Load((string)reader.Value, objectType);
                JToken.Load(reader);
                return null;
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                Object o = value as Object;
                if (o == null) writer.WriteNull(); else writer.WriteValue(o.name);
            }
        }
    }
}
