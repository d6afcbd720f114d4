// Stand-in for Unity's JsonUtility, through Newtonsoft.Json: the public fields and the [SerializeField]
// fields of [System.Serializable] classes (base classes too), never properties, as Unity writes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings reglages = new JsonSerializerSettings
        {
            ContractResolver = new ChampsUnity(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, reglages);
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, reglages); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, reglages); }

        private sealed class ChampsUnity : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                List<MemberInfo> champs = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    IEnumerable<FieldInfo> declares = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && Copieur.Serialise(f) && Serialisable(f.FieldType));
                    champs.InsertRange(0, declares);
                }
                return champs;
            }

            private static bool Serialisable(Type t)
            {
                // An array or List whose element type is itself an array or List passes this test
                // and is written here, whereas Unity's serializer skips such nested collections.
                if (t.IsArray) return Serialisable(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
                // A field holding a UnityEngine.Object is left out here, whereas Unity's ToJson
                // writes such a reference as its instance ID.
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")
                    || (!typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contrat = base.CreateObjectContract(objectType);
                if (objectType.IsValueType && objectType.Namespace == "UnityEngine")
                {
                    foreach (JsonProperty p in contrat.Properties.Where(p => !(p.UnderlyingName is string n) || n.Length > 1 || !"xyzwrgba".Contains(n)).ToList()) contrat.Properties.Remove(p);
                }
                return contrat;
            }
        }
    }
}
