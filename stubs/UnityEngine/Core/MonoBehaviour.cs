// Stand-in for the Unity engine's MonoBehaviour and ScriptableObject: coroutines, Invoke, and script creation.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return StartRoutine((IEnumerator)m.Invoke(this, args), methodName);
        }

        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            World.Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in World.Coroutines) if (co.m_Owner == this && co.m_Routine == routine) co.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in World.Coroutines) if (co.m_Owner == this && co.m_MethodName == methodName) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in World.Coroutines) if (co.m_Owner == this) co.Stop();
        }

        public void Invoke(string methodName, float time) { World.Invokes.Add(new InvokeEntry(this, methodName, World.Time + time, -1f)); }
        /// <summary>
        /// The repeat rate is not checked here. Unity throws an exception when the rate is not
        /// above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { World.Invokes.Add(new InvokeEntry(this, methodName, World.Time + time, repeatRate)); }
        public void CancelInvoke() { foreach (InvokeEntry e in World.Invokes) if (e.Target == this) e.Cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (InvokeEntry e in World.Invokes) if (e.Target == this && e.Method == methodName) e.Cancelled = true; }
        public bool IsInvoking() { foreach (InvokeEntry e in World.Invokes) if (e.Target == this && !e.Cancelled) return true; return false; }
        public bool IsInvoking(string methodName) { foreach (InvokeEntry e in World.Invokes) if (e.Target == this && !e.Cancelled && e.Method == methodName) return true; return false; }

        public static void print(object message) { Debug.Log(message); }
    }

    internal class InvokeEntry
    {
        public readonly MonoBehaviour Target;
        public readonly string Method;
        public double Time;
        public readonly float Repeat;
        public bool Cancelled;
        public InvokeEntry(MonoBehaviour target, string method, double time, float repeat) { Target = target; Method = method; Time = time; Repeat = repeat; }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(string className)
        {
            Type t = Messages.FindType(className);
            return t != null ? CreateInstance(t) : null;
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = CreateRaw(type);
            World.AwakeScriptable(so);
            return so;
        }

        internal static ScriptableObject CreateRaw(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
