// Stand-in for the Unity engine's GameObject: components, active state, tags, layers, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_IsTemplate;
        internal SceneData m_Scene;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform), true) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform), true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool raw)
        {
            this.name = name;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.m_GameObject = this;
            m_Components.Add(t);
            if (World.TemplateDepth > 0) m_IsTemplate = true;
            else World.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_Components[0]; } }
        /// <summary>
        /// The setter accepts any string in this stub, unlike Unity, which throws a UnityException
        /// for a tag that is not defined in the Tag Manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is accepted in this stub, unlike Unity, which allows only layers 0 to 31 and
        /// logs an error for any other value.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public UnityEngine.SceneManagement.Scene scene { get { return new UnityEngine.SceneManagement.Scene(transform.root.gameObject.m_Scene); } }
        /// <summary>
        /// Only a plain string comparison in this stub; a tag that is not defined simply gives
        /// false, unlike Unity, which reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }
        internal bool IsLive { get { return !m_IsTemplate && !m_Destroyed; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!IsLive || World.DeferDepth > 0) return;
            if (!was && now) World.Activate(this);
            else if (was && !now) World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform.ReplaceWith(componentType);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (IsLive)
            {
                World.Register(c);
                if (World.DeferDepth == 0 && activeInHierarchy) World.ActivateComponent(c);
            }
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public Component GetComponent(string type) { foreach (Component c in m_Components) if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_Destroyed) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return ToArray<T>(Collect(typeof(T), 0, true)); }
        public void GetComponents<T>(List<T> results) { Fill(results, Collect(typeof(T), 0, true)); }
        public Component[] GetComponents(Type type) { return (Component[])ToArray(type, Collect(type, 0, true)); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return First<T>(Collect(typeof(T), 1, includeInactive, true)); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return First<Component>(Collect(type, 1, includeInactive, true)); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(Collect(typeof(T), 1, includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { Fill(results, Collect(typeof(T), 1, includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return (Component[])ToArray(type, Collect(type, 1, includeInactive)); }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return First<T>(Collect(typeof(T), 2, includeInactive, true)); }
        public Component GetComponentInParent(Type type) { return First<Component>(Collect(type, 2, false, true)); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return ToArray<T>(Collect(typeof(T), 2, includeInactive)); }
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { Fill(results, Collect(typeof(T), 2, includeInactive)); }
        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive) { return (Component[])ToArray(type, Collect(type, 2, includeInactive)); }

        // mode 0: this object only; 1: this and its descendants; 2: this and its ancestors.
        private List<Component> Collect(Type type, int mode, bool includeInactive, bool firstOnly = false)
        {
            List<Component> result = new List<Component>();
            if (mode == 2)
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (includeInactive || t.m_GameObject.activeInHierarchy)
                        if (AddMatches(t.m_GameObject, type, result, firstOnly)) break;
            }
            else if (mode == 0) AddMatches(this, type, result, false);
            else if (includeInactive || activeInHierarchy) CollectDown(this, type, includeInactive, result, firstOnly);
            return result;
        }

        private static bool CollectDown(GameObject go, Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            if (AddMatches(go, type, result, firstOnly)) return true;
            foreach (Transform child in go.transform.m_Children)
                if ((includeInactive || child.m_GameObject.m_ActiveSelf) && CollectDown(child.m_GameObject, type, includeInactive, result, firstOnly)) return true;
            return false;
        }

        private static bool AddMatches(GameObject go, Type type, List<Component> result, bool firstOnly)
        {
            foreach (Component c in go.m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) { result.Add(c); if (firstOnly) return true; }
            return false;
        }

        private static T First<T>(List<Component> list) { return list.Count > 0 ? (T)(object)list[0] : default(T); }
        private static T[] ToArray<T>(List<Component> list) { T[] a = new T[list.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i]; return a; }
        private static void Fill<T>(List<T> results, List<Component> list) { results.Clear(); foreach (Component c in list) results.Add((T)(object)c); }
        private static Array ToArray(Type type, List<Component> list)
        {
            Array a = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
            for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
            return a;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, value, options); }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.m_Parent) targets.Add(t.m_GameObject);
            Messages.Send(targets, methodName, value, options);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            AddTree(this, targets);
            Messages.Send(targets, methodName, parameter, options);
        }
        private static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children) if (child.m_GameObject.m_ActiveSelf) AddTree(child.m_GameObject, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.Objects)
            {
                if (!go.IsLive || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.m_Parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.Objects) if (go.IsLive && go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in World.Objects) if (go.IsLive && go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
