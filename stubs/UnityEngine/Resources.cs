// Part of the Unity stand-in: Resources (files under the game's Resources folder: prefabs, text, images; else blank placeholders), TextAsset, the placeholder rules, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }


    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        // ZENTEDEX_RESOURCES_PATH, else 001_ZenteDex/Resources under the working directory or the application's folder
        static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                string p = Environment.GetEnvironmentVariable("ZENTEDEX_RESOURCES_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    p = Path.Combine(Directory.GetCurrentDirectory(), "001_ZenteDex", "Resources");
                    string app = Path.Combine(AppContext.BaseDirectory, "001_ZenteDex", "Resources");
                    if (!Directory.Exists(p) && Directory.Exists(app)) p = app;
                }
                return s_Root = p;
            }
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            lock (s_Loaded)
            {
                if (s_Loaded.TryGetValue((path, type), out Object cached) && !cached.m_Destroyed) return cached;
                Object o = null;
                string file = FindFile(path);
                if (file != null && file.EndsWith(".prefab") && type != typeof(TextAsset)) o = Prefab(file, Path.GetFileName(path), type);
                else if (file != null && (type == typeof(TextAsset) || (type == typeof(Object) && !IsImage(file)))) o = new TextAsset(File.ReadAllBytes(file));
                else if (file != null && IsImage(file) && type.IsAssignableFrom(typeof(Texture2D))) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); o = t; }
                if (o == null) o = Placeholders.Blank(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path), true);
                if (o == null) return null;
                o.name = Path.GetFileName(path);
                s_Loaded[(path, type)] = o;
                return o;
            }
        }
        // A prefab is a ".prefab" file: a JSON object naming its root's components, each with the serialized field values
        // it differs in ({"RsUIGlobalWindowMgr": {"ModeDatas": [...]}}); enums by name; "children": child objects written
        // the same way, each with its "name"; "active": false, an object that starts inactive; a component written as null, one the
        // object lacks (asking for it gives none, as a prefab without it answers); a reference to an object is a string (see Read).
        // The rest is a blank placeholder.
        static Object Prefab(string file, string name, Type type)
        {
            var go = (GameObject)Placeholders.Blank(typeof(GameObject), name, true);
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                Components(go, doc.RootElement, file);
            return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
        }

        // an object's own components come before its children's, so a child's reference to a parent's component finds it
        static void Components(GameObject go, JsonElement e, string file)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "children" || ObjectKey(go, p)) continue;
                else if (ComponentType(p.Name) is Type t) Overwrite(go.Find(t) ?? go.AddComponent(t), p.Value, go);
                else Debug.LogError("Prefab " + file + ": no component " + p.Name);
            }
            if (e.TryGetProperty("children", out JsonElement children)) Children(go, children, file);
        }

        // an object's keys beside its components and children: its "name", "active" and the components it lacks (written as null)
        static bool ObjectKey(GameObject go, JsonProperty p)
        {
            if (p.Name == "name") go.name = p.Value.GetString();
            else if (p.Name == "active") go.SetActive(p.Value.GetBoolean());
            else if (p.Value.ValueKind == JsonValueKind.Null && ComponentType(p.Name) is Type lacked) (go.m_Lacks ??= new List<Type>()).Add(lacked);
            else return false;
            return true;
        }

        static void Children(GameObject go, JsonElement children, string file)
        {
            foreach (JsonElement c in children.EnumerateArray())
            {
                GameObject child = new GameObject("child") { m_Placeholder = true };
                child.transform.SetParent(go.transform, false);
                Components(child, c, file);
            }
        }

        static Type ComponentType(string name)
        {
            Type t = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) t = t ?? a.GetType(name) ?? a.GetType("UnityEngine." + name);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        static void Overwrite(object target, JsonElement e, GameObject go)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // a component's object may list its other components by type name, its object's keys and its children
                if (f == null && target is Component && ObjectKey(go, p)) continue;
                else if (f == null && target is Component && ComponentType(p.Name) is Type other) Overwrite(go.Find(other) ?? go.AddComponent(other), p.Value, go);
                else if (f == null && target is Component && p.Name == "children") Children(go, p.Value, go.name);
                else if (f == null) Debug.LogError("Prefab: " + target.GetType() + " has no field " + p.Name);
                else if (p.Value.ValueKind == JsonValueKind.Object && f.GetValue(target) is Component c && c) Overwrite(c, p.Value, c.gameObject);
                // an object field's object: written as a child is (its components, its children)
                else if (p.Value.ValueKind == JsonValueKind.Object && f.GetValue(target) is GameObject g && g) Components(g, p.Value, g.name);
                else f.SetValue(target, Read(f.FieldType, p.Value, go));
            }
        }

        // a component value is a child holding it; a [Serializable] object's other wiring is filled with blanks
        static object Read(Type t, JsonElement e, GameObject go)
        {
            if (t == typeof(string)) return e.GetString();
            // a reference: "dir/name" is that asset (another prefab) unless this object has a child at that path, a component's type name is
            // that component of this object or its parents, another name this object's child of that name (e.g. a field's placeholder written
            // before) or at that path ("child/grandchild"), or its component of the field's type; "/path" is that path from the prefab's root
            if (e.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
            {
                string s = e.GetString();
                bool fromRoot = s.StartsWith("/");
                Transform from = fromRoot ? go.transform.root : go.transform;
                if (fromRoot) s = s.Substring(1);
                return !fromRoot && s.Contains('/') && from.Find(s) == null ? Load(s, t) : ComponentType(s) is Type ct ? go.GetComponentInParent(ct)
                    : from.Find(s) is Transform c ? (t == typeof(GameObject) ? c.gameObject : (Object)c.GetComponent(t)) : null;
            }
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.ToString(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Read(t.GetElementType(), x, go), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(t.GetGenericArguments()[0], x, go));
                return l;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = new GameObject(t.Name) { m_Placeholder = true };
                child.transform.SetParent(go.transform, false);
                Component c = child.GetComponent(t);
                Overwrite(c, e, child);
                return c;
            }
            object o = Activator.CreateInstance(t, true);
            Overwrite(o, e, go);
            Placeholders.Fill(o, go, 1);
            return o;
        }

        static bool IsImage(string f) { string e = Path.GetExtension(f).ToLowerInvariant(); return e == ".png" || e == ".jpg" || e == ".jpeg"; }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, path);
            var l = new List<Object>();
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (!f.EndsWith(".meta")) { Object o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance); if (systemTypeInstance.IsInstanceOfType(o)) l.Add(o); }
            return Engine.TypedArray(systemTypeInstance, l);
        }


        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o); }
    }

    // Missing prefabs and art are blank placeholders; inspector wiring of a placeholder's components is filled with them.
    static class Placeholders
    {
        const int MaxFillDepth = 2;

        internal static Object Blank(Type type, string name, bool asset)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract && type != typeof(Component)) return null;
                GameObject go = new GameObject(name);
                go.m_Placeholder = true;
                if (asset) { go.m_Asset = true; go.RefreshActive(); }
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            try { Object o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; }
            catch (MissingMethodException) { return null; }
        }

        // As a deserialized prefab has them: null public or [SerializeField] fields get "" / an empty array or list / a new
        // [Serializable] object, and those of a UnityEngine.Object type (unless [HideInInspector]) a blank: a GameObject,
        // a child holding the component, or a blank asset.
        internal static void FillWiring(Component c)
        {
            if (c.m_GameObject.m_FillDepth < MaxFillDepth) Fill(c, c.m_GameObject, 0);
        }

        // a [Serializable] object's own fields (e.g. a prefab reference held in one) are wiring too
        internal static void Fill(object c, GameObject go, int nesting)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || !Cloner.IsSerialized(f) || f.GetValue(c) != null || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (!typeof(Object).IsAssignableFrom(ft))
                    {
                        if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                        {
                            value = Activator.CreateInstance(ft);
                            if (nesting < MaxFillDepth) Fill(value, go, nesting + 1);
                        }
                    }
                    else if (f.IsDefined(typeof(HideInInspector), true)) continue;
                    else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        if (ft.IsAbstract && ft != typeof(Component)) continue;
                        GameObject child = new GameObject(f.Name);
                        child.m_Placeholder = true;
                        child.m_FillDepth = go.m_FillDepth + 1;
                        child.transform.SetParent(go.transform, false);
                        value = ft == typeof(GameObject) ? (Object)child : ft == typeof(Transform) || ft == typeof(Component) ? child.transform : child.AddComponent(ft);
                    }
                    else value = Blank(ft, f.Name, false);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }


    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName, mode == LoadSceneMode.Additive); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestScene(sceneName, mode == LoadSceneMode.Additive); }
    }
}
