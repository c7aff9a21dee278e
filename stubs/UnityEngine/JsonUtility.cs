// Stand-in for Unity's JsonUtility, on Newtonsoft.Json with Unity's rules: public fields and
// [SerializeField] non-public fields (not readonly, not [NonSerialized]), never properties; field types
// are primitives, strings, enums, [Serializable] classes/structs and arrays or List<T> of those
// (dictionaries and others are skipped); null strings and lists are written empty, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// ToJson and FromJson share one settings object. Its resolver takes the fields
    /// Engine.SerializedFields gives and drops unsupported types. It reverses the order of the
    /// declaring-type groups, makes every kept field readable and writable, and wraps string, array
    /// and generic values so that null reads as empty. ObjectCreationHandling.Replace makes
    /// deserialized collections replace the contents set by field initializers rather than add to
    /// them.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new UnityRules(), ObjectCreationHandling = ObjectCreationHandling.Replace };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);

        public static T FromJson<T>(string json)
        {
            try { return JsonConvert.DeserializeObject<T>(json, s_Settings); }
            catch (JsonException ex) { throw new ArgumentException("JSON parse error: " + ex.Message, ex); }
        }

        static bool Supported(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }
        static bool Element(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) ||
            !t.IsArray && !t.IsGenericType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        static object Empty(Type t) => t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);

        sealed class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                Engine.SerializedFields(type).Where(f => Supported(f.FieldType)).GroupBy(f => f.DeclaringType).Reverse()
                    .SelectMany(g => g).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                var t = p.PropertyType;
                if (t == typeof(string) || t.IsArray || t.IsGenericType) p.ValueProvider = new EmptyForNull(p.ValueProvider, t);
                return p;
            }

            // Made as Unity makes them: the parameterless constructor if there is one, else without a constructor.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                var ctor = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                c.DefaultCreator = () => ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(objectType);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
        }

        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider m_Inner;
            readonly Type m_Type;
            public EmptyForNull(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
            public object GetValue(object target) => m_Inner.GetValue(target) ?? Empty(m_Type);
            public void SetValue(object target, object value) => m_Inner.SetValue(target, value);
        }
    }
}
