// Part of the Unity stand-in: GameObject (components, activation with Awake/OnEnable/OnDisable, messages, placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveState;    // last activeInHierarchy the callbacks were run for
        internal bool m_Asset;          // a loaded resource: never part of the running scene
        internal bool m_Building;       // being cloned or built by a scene: not active yet
        internal bool m_Dying;
        internal bool m_DontDestroy;
        internal bool m_Placeholder;    // stands in for prefab or scene content: components on demand, wiring filled
        internal int m_FillDepth;
        internal List<Type> m_Lacks;    // component types a prefab wrote as null: a placeholder makes none of them
        internal bool m_Instance;       // the root of an instantiated copy
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            Engine.Register(this);
            m_ActiveState = ComputeActive();
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer
        {
            get { return m_Layer; }
            set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_Layer = value; }
        }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveState; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        internal bool ComputeActive()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                GameObject g = t.m_GameObject;
                if (!g.m_ActiveSelf || g.m_Asset || g.m_Building || g.m_Dying || g.m_Destroyed) return false;
            }
            return true;
        }

        // activeSelf of this object and its parents, ignoring whether it runs (used by the "includeInactive" searches)
        internal bool ActiveChain()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
            return true;
        }

        internal void RefreshActive()
        {
            bool now = ComputeActive();
            if (now != m_ActiveState)
            {
                m_ActiveState = now;
                foreach (Component c in m_Components.ToArray())
                {
                    if (m_ActiveState != now) break;
                    if (c is Behaviour b && !c.m_Destroyed) { if (now) b.Activated(); else b.Deactivated(); }
                }
            }
            foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.m_GameObject.RefreshActive();
        }

        internal void Attach(Component c)
        {
            // as Unity: objects are made on the main thread only (checked while it runs a frame, which is when they race)
            if (Engine.s_InFrame && System.Threading.Thread.CurrentThread.ManagedThreadId != Engine.s_MainThread)
                throw new InvalidOperationException("Internal_CreateGameObject can only be called from the main thread.");
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a concrete Component type");
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            // DisallowMultipleComponent is not checked, so a second copy of such a type is always
            // added, while Unity refuses it and logs an error.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && (object)Find(rt) == null) AddComponent(rt);
            Component c = Engine.Construct(componentType);
            Attach(c);
            if (m_Placeholder) Placeholders.FillWiring(c);
            if (m_ActiveState && c is Behaviour b) b.Activated();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component Find(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder answers every request for a concrete component type with a blank one, but for a type that an
        // object above it in the same instance of a prefab holds: that one is what a look up the parents
        // (RsUtil.FindInParents) is after.
        Component OrOnDemand(Component c, Type type)
        {
            if ((object)c == null && m_Placeholder && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !AboveHolds(type) && (m_Lacks == null || !m_Lacks.Contains(type))) c = AddComponent(type);
            return c;
        }

        bool AboveHolds(Type type)
        {
            if (m_Instance) return false;
            for (Transform t = m_Transform.m_Parent; (object)t != null; t = t.m_Parent)
            {
                if ((object)t.m_GameObject.Find(type) != null) return true;
                if (t.m_GameObject.m_Instance) break;
            }
            return false;
        }

        public Component GetComponent(Type type) { return OrOnDemand(Find(type), type); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (Component c in Collect(type, includeInactive, true)) return c;
            return OrOnDemand(null, type);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.Find(type);
                if ((object)c != null) return c;
            }
            return OrOnDemand(null, type);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component[] GetComponents(Type type) { return Engine.TypedArray(type, m_Components.FindAll(c => !c.m_Destroyed && type.IsInstanceOfType(c))); }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Engine.TypedArray(type, Collect(type, includeInactive, false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<Component>();
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.ActiveChain()) l.AddRange(t.m_GameObject.GetComponents(typeof(T)));
            return Cast<T>(l.ToArray());
        }

        List<Component> Collect(Type type, bool includeInactive, bool firstOnly)
        {
            var l = new List<Component>();
            if (includeInactive || ActiveChain()) Walk(this, type, includeInactive, firstOnly, l);
            return l;
        }

        static void Walk(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> l)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) { l.Add(c); if (firstOnly) return; }
            foreach (Transform ch in go.m_Transform.m_Children)
            {
                if (!includeInactive && !ch.m_GameObject.m_ActiveSelf) continue;
                Walk(ch.m_GameObject, type, includeInactive, firstOnly, l);
                if (firstOnly && l.Count > 0) return;
            }
        }

        static T[] Cast<T>(Component[] a) { return Array.ConvertAll(a, c => (T)(object)c); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !c.m_Destroyed && Engine.SendMessage(mb, methodName, value, value == null ? 0 : 1)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // options is ignored and nothing is logged when no behaviour has the method, while
            // Unity logs a missing receiver under RequireReceiver.
            foreach (Component c in GetComponentsInChildren(typeof(MonoBehaviour), false))
                if (!c.m_Destroyed) Engine.SendMessage((MonoBehaviour)c, methodName, parameter, parameter == null ? 0 : 1);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (path.Length == 0) return null;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.m_ActiveState || go.name != path[path.Length - 1]) continue;
                Transform t = go.m_Transform;
                int i = path.Length - 1;
                while (i > 0 && (object)t.m_Parent != null && t.m_Parent.m_GameObject.name == path[i - 1]) { t = t.m_Parent; i--; }
                if (i == 0 && (!name.StartsWith("/") || (object)t.m_Parent == null)) return go;
            }
            return null;
        }

    }
}
