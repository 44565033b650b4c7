// Stand-in for the Unity engine's Instantiate: copies a tree with its components' serialized fields, references inside the tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
        private static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();
        internal static readonly Assembly Engine = typeof(Object).Assembly;

        public static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)CopyValue(original, map, 0, true);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) { World.AwakeScriptable(so); }
                return copy;
            }
            GameObject root;
            World.DeferDepth++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component from && pair.Value is Component to) CopyFields(from, to, map);
                foreach (object copy in map.Values) if (copy is Component c && c is ISerializationCallbackReceiver r) World.Guard(r.OnAfterDeserialize);
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, worldStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { World.DeferDepth--; }
            if (World.DeferDepth == 0 && root.IsLive && root.activeInHierarchy) World.Activate(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType(), true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                if (c is ISerializationCallbackReceiver r) World.Guard(r.OnBeforeSerialize);
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                if (go.IsLive) World.Register(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                Transform ct = CopyTree(child.m_GameObject, map).transform;
                ct.m_Parent = t;
                t.m_Children.Add(ct);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0, false));
        }

        // The fields Unity's serializer writes: public or [SerializeField], of a serializable type. The engine's own
        // components keep every field that is not [NonSerialized].
        internal static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            HashSet<string> names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object) && !IsCoreBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
                    if (names.Add(f.Name)) list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        private static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        internal static bool IsSerializable(Type t)
        {
            if (s_Serializable.TryGetValue(t, out bool ok)) return ok;
            s_Serializable[t] = false;
            // Every type from the engine's own assembly counts as serializable here, so a public
            // field of a type such as Coroutine or WaitForSeconds gets copied into the clone,
            // which Unity's serializer does not do.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == Engine) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = IsElement(t.GetGenericArguments()[0]);
            else ok = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
            return s_Serializable[t] = ok;
        }

        private static bool IsElement(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t); }

        private static bool IsPlain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType) return false;
            if (s_Plain.TryGetValue(t, out bool plain)) return plain;
            s_Plain[t] = true;
            plain = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) if (!IsPlain(f.FieldType)) { plain = false; break; }
            return s_Plain[t] = plain;
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth, bool top)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (IsPlain(t) || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (!top && v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (depth > 10) return null;
            if (t.IsValueType)
            {
                foreach (FieldInfo f in FieldsOf(t)) f.SetValue(v, CopyValue(f.GetValue(v), map, depth + 1, false));
                return v;
            }
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, false), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1, false));
                return copy;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry e in dict) copy[CopyValue(e.Key, map, depth + 1, false)] = CopyValue(e.Value, map, depth + 1, false);
                return copy;
            }
            if (t.Namespace == "System.Collections.Generic" && v is IEnumerable items)
            {
                List<object> copied = new List<object>();
                foreach (object item in items) copied.Add(CopyValue(item, map, depth + 1, false));
                if (v is ICollection && t.Name.StartsWith("Stack")) copied.Reverse();
                Type element = t.GetGenericArguments()[0];
                IList typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in copied) typed.Add(item);
                try { return map[v] = Activator.CreateInstance(t, typed); }
                catch (MissingMethodException) { return v; }
            }
            if (t.Assembly == typeof(object).Assembly || t.Namespace?.StartsWith("System") == true) return v;
            object obj = Create(t);
            map[v] = obj;
            if (obj is ISerializationCallbackReceiver) ((ISerializationCallbackReceiver)v).OnBeforeSerialize();
            foreach (FieldInfo f in FieldsOf(t)) f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1, false));
            if (obj is ISerializationCallbackReceiver r2) World.Guard(r2.OnAfterDeserialize);
            return obj;
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException)
            {
                object o = RuntimeHelpers.GetUninitializedObject(t);
                if (o is Object uo) uo.m_InstanceID = Object.NextId();
                return o;
            }
        }
    }
}
