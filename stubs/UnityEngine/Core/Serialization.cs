// Stand-in for the Unity engine's serializer and JsonUtility: Newtonsoft.Json over Unity-serialized fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal sealed class UnityFieldsResolver : DefaultContractResolver
    {
        protected override JsonContract CreateContract(Type t)
        {
            bool custom = !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && t.Assembly != typeof(object).Assembly
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && !t.IsInterface;
            return custom ? CreateObjectContract(t) : base.CreateContract(t);
        }

        protected override JsonObjectContract CreateObjectContract(Type t)
        {
            JsonObjectContract c = base.CreateObjectContract(t);
            if (!t.IsAbstract && !t.IsInterface && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
                c.DefaultCreator = () => Activator.CreateInstance(t, true);
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
            {
                c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
            }
            return c;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type t)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            HashSet<string> names = new HashSet<string>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Cloner.IsSerializable(f.FieldType) && names.Add(f.Name))
                        members.Add(f);
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.PropertyName = member.Name;
            p.Readable = p.Writable = true;
            p.Ignored = false;
            return p;
        }
    }

    // A reference to an engine object: read from a resource path, written as Unity writes it, by instance id.
    internal sealed class ObjectReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type != JTokenType.String) return null;
            string path = (string)token;
            Object asset = Resources.Load(path, objectType);
            if (asset == null) Debug.LogWarning("Resources: no " + objectType.Name + " at '" + path + "'");
            return asset;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("instanceID");
            writer.WriteValue(value is Object o && o ? o.GetInstanceID() : 0);
            writer.WriteEndObject();
        }
    }

    internal static class UnityJson
    {
        private static readonly UnityFieldsResolver s_Resolver = new UnityFieldsResolver();

        public static JsonSerializer Create(bool enumsByName)
        {
            // A reference loop is dropped here by ReferenceLoopHandling.Ignore, whereas Unity's
            // serializer expands nested plain classes inline until it hits its fixed depth limit.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = s_Resolver,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            };
            settings.Converters.Add(new ObjectReferenceConverter());
            if (enumsByName) settings.Converters.Add(new StringEnumConverter());
            return JsonSerializer.Create(settings);
        }

        public static void Populate(JToken fields, object target, bool enumsByName)
        {
            if (fields == null || fields.Type != JTokenType.Object) return;
            using (JsonReader reader = fields.CreateReader()) Create(enumsByName).Populate(reader, target);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JToken token = JToken.FromObject(obj, UnityJson.Create(false));
            return token.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using (JsonReader reader = JToken.Parse(json).CreateReader()) return UnityJson.Create(false).Deserialize(reader, type);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { UnityJson.Populate(JToken.Parse(json), objectToOverwrite, false); }
    }
}
