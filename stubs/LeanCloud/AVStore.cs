// Stands in for the LeanCloud server and the SDK's local cache: JSON files in AVClient.StorageFolder (<class>/<objectId>.json) and AVClient.DeviceFolder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LeanCloud
{
    internal static class AVStore
    {
        /// <summary>
        /// The work runs at once on the calling thread, and the task comes back already finished or
        /// faulted, while the real SDK's tasks finish only when the server answers.
        /// </summary>
        public static Task<T> Run<T>(Func<T> work)
        {
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                return Task.FromException<T>(new AVException(AVException.ErrorCode.ConnectionFailed, "The device is offline."));
            }
            try
            {
                return Task.FromResult(work());
            }
            catch (AVException e)
            {
                return Task.FromException<T>(e);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                return Task.FromException<T>(new AVException(AVException.ErrorCode.ConnectionFailed, e.Message, e));
            }
            catch (Exception e)
            {
                return Task.FromException<T>(new AVException(AVException.ErrorCode.OtherCause, e.Message, e));
            }
        }

        public static string NewObjectId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 24);
        }

        public static string HashPassword(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }

        public static IEnumerable<JObject> LoadAll(string className)
        {
            string folder = Path.Combine(AVClient.StorageFolder, className);
            if (!Directory.Exists(folder))
            {
                yield break;
            }
            foreach (string path in Directory.GetFiles(folder).Where(p => p.EndsWith(".json", StringComparison.Ordinal)).OrderBy(p => p, StringComparer.Ordinal))
            {
                JObject record = ReadFile(path);
                if (record != null)
                {
                    yield return record;
                }
            }
        }

        public static JObject Load(string className, string objectId)
        {
            return ReadFile(Path.Combine(AVClient.StorageFolder, className, objectId + ".json"));
        }

        public static void Write(string className, string objectId, JObject record)
        {
            WriteFile(Path.Combine(AVClient.StorageFolder, className, objectId + ".json"), record);
        }

        /// <summary>Runs a check-then-write (sign-up) under a lock file, so two players' runs can't both take a name.</summary>
        public static void Locked(Action work)
        {
            Directory.CreateDirectory(AVClient.StorageFolder);
            string path = Path.Combine(AVClient.StorageFolder, ".lock");
            for (int i = 0; ; i++)
            {
                FileStream lockFile;
                try
                {
                    lockFile = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (i < 200)
                {
                    Thread.Sleep(25);
                    continue;
                }
                using (lockFile)
                {
                    work();
                }
                return;
            }
        }

        public static JObject ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        public static void WriteFile(string path, JObject record)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = Path.Combine(Path.GetDirectoryName(path), "tmp-" + Guid.NewGuid().ToString("N") + ".part");
            File.WriteAllText(temp, record.ToString(Formatting.Indented));
            File.Move(temp, path, true);
        }

        public static JToken Encode(object value)
        {
            switch (value)
            {
                case null:
                    return JValue.CreateNull();
                case string s:
                    return new JValue(s);
                case bool b:
                    return new JValue(b);
                case DateTime d:
                    return new JObject { ["__type"] = "Date", ["iso"] = d.ToString("o", CultureInfo.InvariantCulture) };
                case Enum e:
                    return new JValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                case float _:
                case double _:
                case decimal _:
                    return new JValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.UInt64:
                    return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                case IDictionary map:
                    var obj = new JObject();
                    foreach (DictionaryEntry entry in map)
                    {
                        obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Encode(entry.Value);
                    }
                    return obj;
                case IEnumerable list:
                    return new JArray(list.Cast<object>().Select(Encode));
                default:
                    return JToken.FromObject(value);
            }
        }

        public static object Decode(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Integer:
                    long l = token.Value<long>();
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Array:
                    return token.Select(Decode).ToList();
                case JTokenType.Object:
                    if ((string)token["__type"] == "Date")
                    {
                        return DateTime.Parse((string)token["iso"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    }
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Decode(p.Value));
                default:
                    return token.ToString();
            }
        }

        /// <summary>What AVObject.Get&lt;T&gt; does: hands the value over as T, converting numbers, lists and maps.</summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value == null)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                {
                    throw new InvalidCastException("Cannot convert null to " + type.Name);
                }
                return null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is IConvertible && (target.IsPrimitive || target == typeof(string) || target == typeof(decimal) || target == typeof(DateTime)))
            {
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            if (value is IDictionary map && target.IsGenericType && target.GetGenericArguments().Length == 2
                && target.IsAssignableFrom(typeof(Dictionary<,>).MakeGenericType(target.GetGenericArguments())))
            {
                Type valueType = target.GetGenericArguments()[1];
                var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(target.GetGenericArguments()));
                foreach (DictionaryEntry entry in map)
                {
                    result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ConvertTo(entry.Value, valueType);
                }
                return result;
            }
            if (value is IEnumerable items && !(value is string))
            {
                Type itemType = target.IsArray ? target.GetElementType()
                    : target.IsGenericType && target.GetGenericArguments().Length == 1 ? target.GetGenericArguments()[0] : null;
                if (itemType != null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                    foreach (object item in items)
                    {
                        list.Add(ConvertTo(item, itemType));
                    }
                    if (target.IsArray)
                    {
                        Array array = Array.CreateInstance(itemType, list.Count);
                        list.CopyTo(array, 0);
                        return array;
                    }
                    if (target.IsInstanceOfType(list))
                    {
                        return list;
                    }
                }
            }
            return JToken.FromObject(value).ToObject(type);
        }

        public static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            if (a is string sa && b is string sb)
            {
                return string.CompareOrdinal(sa, sb);
            }
            if (a is IComparable ca && a.GetType() == b.GetType())
            {
                return ca.CompareTo(b);
            }
            return 0;
        }

        public static bool AreEqual(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                return Compare(a, b) == 0;
            }
            return Equals(a, b);
        }

        private static bool IsNumber(object value)
        {
            return value is IConvertible c && !(value is Enum) && c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal;
        }
    }

    /// <summary>One cached object of the device (current user, installation), kept in a file in AVClient.DeviceFolder.</summary>
    internal sealed class DeviceSlot<T> where T : AVObject
    {
        private readonly string m_fileName;
        private string m_path;
        private DateTime m_stamp;
        private T m_value;

        public DeviceSlot(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>The cached object; read again when the device folder or the file has changed.</summary>
        public T Get(Func<T> create)
        {
            string path = Path.Combine(AVClient.DeviceFolder, m_fileName);
            DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (path != m_path || stamp != m_stamp)
            {
                m_path = path;
                m_stamp = stamp;
                m_value = null;
                JObject record = stamp == DateTime.MinValue ? null : AVStore.ReadFile(path);
                if (record != null)
                {
                    m_value = create();
                    m_value.LoadRecord(record);
                }
            }
            return m_value;
        }

        public bool Holds(T value)
        {
            return value != null && ReferenceEquals(value, m_value);
        }

        public void Set(T value)
        {
            m_value = value;
            m_path = Path.Combine(AVClient.DeviceFolder, m_fileName);
            if (value == null)
            {
                File.Delete(m_path);
                m_stamp = DateTime.MinValue;
                return;
            }
            AVStore.WriteFile(m_path, value.ToRecord());
            m_stamp = File.GetLastWriteTimeUtc(m_path);
        }
    }
}
