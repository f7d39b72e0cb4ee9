// Stands in for FullSerializer (fsSerializer, fsData, fsResult, fsJsonPrinter, fsJsonParser), handing the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>A parsed JSON value.</summary>
    public sealed class fsData
    {
        internal fsData(JToken token)
        {
            Token = token;
        }

        internal JToken Token { get; private set; }

        public override string ToString()
        {
            return fsJsonPrinter.CompressedJson(this);
        }
    }

    public struct fsResult
    {
        private readonly List<string> m_messages;
        private readonly bool m_failed;

        private fsResult(bool failed, string message)
        {
            m_failed = failed;
            m_messages = message == null ? null : new List<string> { message };
        }

        internal static readonly fsResult Success = new fsResult(false, null);

        internal static fsResult Fail(string message)
        {
            return new fsResult(true, message);
        }

        internal string FormattedMessages
        {
            get { return m_messages == null ? string.Empty : string.Join(",\n", m_messages); }
        }

        /// <summary>Throws when the operation failed (this stand-in raises no warnings).</summary>
        public void AssertSuccessWithoutWarnings()
        {
            if (m_failed || m_messages != null)
            {
                throw new Exception(FormattedMessages);
            }
        }
    }

    /// <summary>
    /// Serializes as FullSerializer does by default: public fields, non-public fields marked [SerializeField] or [fsProperty],
    /// auto-properties; [NonSerialized] / [fsIgnore] left out; enums by name; dictionaries with string keys as objects; DateTime
    /// round trip. Objects without a parameterless constructor are made without running one.
    /// </summary>
    public class fsSerializer
    {
        private static readonly JsonSerializer s_json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            Converters = { new StringEnumConverter() },
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        /// <summary>
        /// No $type or $ref entries are written. A field holding a subclass is read back as its
        /// declared type, and shared references become copies, whereas FullSerializer records the
        /// runtime type.
        /// </summary>
        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            try
            {
                var writer = new StringWriter();
                s_json.Serialize(writer, instance, typeof(T));
                data = fsJsonParser.Parse(writer.ToString());
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>A non-null result of the storage type is filled in place, as FullSerializer does.</summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                if (result != null && storageType.IsInstanceOfType(result) && data.Token is JContainer)
                {
                    s_json.Populate(data.Token.CreateReader(), result);
                }
                else
                {
                    result = data.Token.ToObject(storageType, s_json);
                }
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>
        /// Attributes are matched by class name only. Any attribute named NonSerialized, fsIgnore,
        /// SerializeField or fsProperty counts, with or without the Attribute suffix, whatever its
        /// namespace.
        /// </summary>
        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    members.AddRange(type.GetFields(flags).Where(f => !HasAttribute(f, "NonSerialized") && !HasAttribute(f, "fsIgnore")
                        && !f.Name.Contains("k__BackingField")
                        && (f.IsPublic || HasAttribute(f, "SerializeField") || HasAttribute(f, "fsProperty"))));
                    members.AddRange(type.GetProperties(flags).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                        && !HasAttribute(p, "fsIgnore")
                        && ((p.GetMethod.IsPublic && type.GetField("<" + p.Name + ">k__BackingField", flags) != null)
                            || HasAttribute(p, "SerializeField") || HasAttribute(p, "fsProperty"))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract
                    && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            private static bool HasAttribute(MemberInfo member, string name)
            {
                return member.GetCustomAttributes(true).Any(a => a.GetType().Name == name || a.GetType().Name == name + "Attribute");
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data.Token.ToString(Formatting.None);
        }
    }

    public static class fsJsonParser
    {
        /// <summary>Throws on text that is not JSON.</summary>
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None })
            {
                return new fsData(JToken.ReadFrom(reader));
            }
        }
    }
}
