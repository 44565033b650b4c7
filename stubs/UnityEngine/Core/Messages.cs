// Stand-in for the Unity engine's script messaging: finds Awake/Update/... and SendMessage targets by name at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifeMethods
    {
        private static readonly Dictionary<Type, LifeMethods> s_Cache = new Dictionary<Type, LifeMethods>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationFocus;
        public bool Ticks;

        public static LifeMethods Of(Type t)
        {
            if (s_Cache.TryGetValue(t, out LifeMethods l)) return l;
            l = new LifeMethods
            {
                Awake = Messages.Find(t, "Awake", 0), OnEnable = Messages.Find(t, "OnEnable", 0), Start = Messages.Find(t, "Start", 0),
                Update = Messages.Find(t, "Update", 0), LateUpdate = Messages.Find(t, "LateUpdate", 0), FixedUpdate = Messages.Find(t, "FixedUpdate", 0),
                OnDisable = Messages.Find(t, "OnDisable", 0), OnDestroy = Messages.Find(t, "OnDestroy", 0), OnApplicationPause = Messages.Find(t, "OnApplicationPause", 1),
                OnApplicationFocus = Messages.Find(t, "OnApplicationFocus", 1)
            };
            l.Ticks = l.Start != null || l.Update != null || l.LateUpdate != null || l.FixedUpdate != null;
            s_Cache[t] = l;
            return l;
        }
    }

    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived method of that name; one taking argCount parameters if there are overloads.
        public static MethodInfo Find(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                MethodInfo any = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { any = m; break; }
                    if (n <= 1 && any == null) any = m;
                }
                found = any;
            }
            s_Methods[(type, name, argCount)] = found;
            return found;
        }

        public static object Call(object target, MethodInfo m, object arg = null)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1) args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        public static void Send(IList<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!Object.IsAlive(go)) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                    MethodInfo m = Find(c.GetType(), methodName, value != null ? 1 : 0);
                    if (m == null) continue;
                    received = true;
                    Call(c, m, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // The assemblies that run beside this engine: those of its own load context (all of them, in a plain process).
        public static IEnumerable<Assembly> Assemblies
        {
            get { return System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Messages).Assembly).Assemblies; }
        }

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in Assemblies)
            {
                t = a.GetType(name);
                if (t != null) break;
            }
            if (t == null && name.IndexOf('.') < 0)
                foreach (Assembly a in Assemblies)
                {
                    foreach (Type x in SafeTypes(a)) if (x.Name == name && typeof(ScriptableObject).IsAssignableFrom(x)) { t = x; break; }
                    if (t != null) break;
                }
            if (t != null) s_Types[name] = t;
            return t;
        }

        public static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
        }
    }
}
