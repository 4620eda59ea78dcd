// Part of the Unity stand-in: UnityEngine.Object (identity, "destroyed equals null", Destroy, Instantiate, Find) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        /// <summary>
        /// IDs in this stub count up from 1 for every object and copy; in Unity objects created at
        /// runtime get negative IDs and assets positive ones, so code that tests the sign will see
        /// a difference.
        /// </summary>
        int m_InstanceID = Interlocked.Increment(ref s_NextId);
        string m_Name;
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { Component c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.name : (m_Name ?? ""); }
            set { Component c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
        }

        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xn = (object)x == null, yn = (object)y == null;
            if (xn && yn) return true;
            if (yn) return x.m_Destroyed;
            if (xn) return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if ((object)go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, new KeyValuePair<Vector3, Quaternion>(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, new KeyValuePair<Vector3, Quaternion>(position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static Object FindObjectOfType(Type type) { Object[] a = Engine.FindObjects(type, false); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(Engine.FindObjects(typeof(T), false), o => (T)o); }

        internal Object CloneShallow() { Object o = (Object)MemberwiseClone(); o.m_InstanceID = Interlocked.Increment(ref s_NextId); o.m_Destroyed = false; return o; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.SendMessage(so, "Awake", null, 0);
            Engine.SendMessage(so, "OnEnable", null, 0);
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    // Instantiate: copies the object tree and the fields Unity would serialize; references into the copied tree are remapped.
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, KeyValuePair<Vector3, Quaternion>? pose)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)srcGo == null)
            {
                // An object outside any GameObject, such as a ScriptableObject, is copied
                // shallowly here: reference fields such as lists and serializable class instances
                // are shared between original and copy, unlike Unity, which gives the copy its own
                // deep copy of the serialized fields.
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            root.m_Instance = true;
            root.m_Building = true;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, 0);
            Transform t = root.transform;
            if ((object)parent != null) t.SetParent(parent, worldSpace && pose == null ? true : false);
            if (pose != null) { t.position = pose.Value.Key; t.rotation = pose.Value.Value; }
            else if ((object)parent == null) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            // Inside a scene builder the root is left in the building state, so the copy's
            // activation, with Awake and OnEnable, waits until the builder returns; Unity calls
            // them inside Instantiate for an active copy.
            root.m_Building = Engine.Deferring;
            root.RefreshActive();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_Building = true;
            go.m_ActiveState = false;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.m_Placeholder = src.m_Placeholder;
            go.m_FillDepth = src.m_FillDepth;
            go.m_Lacks = src.m_Lacks;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = Engine.Construct(c.GetType());
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                map[c] = n;
            }
            foreach (Transform ch in st.m_Children.ToArray())
            {
                GameObject cg = CloneTree(ch.gameObject, map);
                cg.transform.SetParent(t, false);
                cg.m_Building = false;
            }
            go.m_Building = false;
            return go;
        }

        // Stand-in classes keep plain state: all their fields are copied. Other classes: the fields Unity serializes.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!all && !IsSerialized(f)) continue;
                    object v = f.GetValue(src);
                    if (CopyValue(f.FieldType, v, map, depth, all, out object r)) f.SetValue(dst, r);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        static bool CopyValue(Type type, object v, Dictionary<Object, Object> map, int depth, bool all, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            if (type.IsValueType || v is string) return true;
            if (depth > 7) return false;
            if (v is Array a && a.Rank == 1)
            {
                Type et = a.GetType().GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { if (!CopyValue(et, a.GetValue(i), map, depth + 1, all, out object e)) return all; n.SetValue(e, i); }
                result = n;
                return true;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object x in (IList)v) { if (!CopyValue(et, x, map, depth + 1, all, out object e)) return all; n.Add(e); }
                result = n;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !vt.IsGenericType)
            {
                object n = vt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(vt) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, n, map, depth + 1);
                result = n;
                return true;
            }
            return all;
        }
    }
}
