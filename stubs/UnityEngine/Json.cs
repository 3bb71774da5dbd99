// Stands in for the Unity engine: JsonUtility, handed on to Newtonsoft.Json with Unity's rules: the
// public and [SerializeField] fields of [Serializable] classes (no properties, no Dictionary or
// HashSet, no [NonSerialized]); objects are read back without calling their constructors, and
// List, array and [Serializable] class fields the JSON leaves out are created empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);

        sealed class UnityFields : DefaultContractResolver
        {
            static bool Writable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
                if (t.IsArray) return t.GetArrayRank() == 1 && Writable(t.GetElementType());
                if (Serialization.IsList(t)) return Writable(t.GetGenericArguments()[0]);
                return t.IsValueType ? t.IsDefined(typeof(SerializableAttribute), false) : Serialization.IsSerializableClass(t);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.Fields(objectType, typeof(object))
                    .Where(f => Serialization.IsSerialized(f) && Writable(f.FieldType))
                    .OrderBy(f => Depth(f.DeclaringType)).Cast<MemberInfo>().ToList(); // base class fields first

            static int Depth(Type t) => t.BaseType == null ? 0 : 1 + Depth(t.BaseType);

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                var t = p.PropertyType;
                if (t.IsClass) p.ValueProvider = new NeverNull(p.ValueProvider, t);
                return p;
            }

            /// <summary>Writes a null string, List, array or [Serializable] class field as an empty one, as Unity does.</summary>
            sealed class NeverNull : IValueProvider
            {
                readonly IValueProvider inner;
                readonly Type type;
                public NeverNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
                public void SetValue(object target, object value) => inner.SetValue(target, value);
                public object GetValue(object target) => inner.GetValue(target) ?? (type == typeof(string) ? "" : Serialization.Empty(type));
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    c.DefaultCreatorNonPublic = false;
                    c.OnDeserializedCallbacks.Add((o, _) => Serialization.FillNulls(o));
                }
                return c;
            }
        }
    }
}
