// Part of the Unity stand-in: JSON with Unity's serialization rules (public fields and
// [SerializeField] fields, no properties), handed to Newtonsoft.Json. Used by Resources.Load and
// the SaveGamePro stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class UnityJson
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                // A public or [SerializeField] Dictionary field passes this filter and is written
                // as a JSON object, whereas Unity's own serializer skips dictionaries.
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            && !typeof(Object).IsAssignableFrom(ElementType(f.FieldType)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            list.Add(f);
                return list;
            }
            static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }

        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = Formatting.Indented,
        };

        public static string ToJson(object value) => JsonConvert.SerializeObject(value, Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, Settings);
        public static void Populate(string json, object target) => JsonConvert.PopulateObject(json, target, Settings);
    }

}
