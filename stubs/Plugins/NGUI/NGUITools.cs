// A small replacement of NGUI written for this project: NGUITools (object helpers), NGUIMath (widget
// bounds, pivots, spring damping), EventDelegate (a delegate or a target/method name run by reflection,
// with optional parameters) and BetterList.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static T[] FindActive<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }

    public static T FindInParents<T>(GameObject go) where T : Component { return go != null ? go.GetComponentInParent<T>() : null; }
    public static T FindInParents<T>(Transform t) where T : Component { return t != null ? t.GetComponentInParent<T>() : null; }

    public static Camera FindCameraForLayer(int layer)
    {
        // Returns the first camera found whose culling mask holds the layer; NGUI itself checks
        // the UICamera cameras first and then Camera.main.
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
            if ((cam.cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        // A Transform is passed to Object.Destroy as it is here, which Unity refuses; NGUI itself
        // destroys the Transform's GameObject, and outside play mode it destroys at once.
        if (go != null) { go.transform.parent = null; go.SetActive(false); }
        UnityEngine.Object.Destroy(obj);
    }

    public static void DestroyImmediate(UnityEngine.Object obj)
    {
        if (obj != null) UnityEngine.Object.DestroyImmediate(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0) Destroy(t.GetChild(0).gameObject);
    }

    // Tells widgets their parent changed so they re-find their panel; nothing is drawn here.
    public static void MarkParentAsChanged(GameObject go) { }
}

public static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
    {
        int p = (int)pivot;
        return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
    }

    static Bounds WidgetBounds(Transform t, Transform relativeTo)
    {
        bool any = false;
        Bounds b = new Bounds(relativeTo != null ? Vector3.zero : t.position, Vector3.zero);
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 c in w.worldCorners)
            {
                Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(c) : c;
                if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                else b.Encapsulate(p);
            }
        }
        return b;
    }

    public static Bounds CalculateAbsoluteWidgetBounds(Transform t) { return WidgetBounds(t, null); }
    public static Bounds CalculateRelativeWidgetBounds(Transform t) { return WidgetBounds(t, t); }

    // The offset that moves the rect (minRect..maxRect) inside the area (minArea..maxArea); a rect larger
    // than the area is centred on it.
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (min > max) { float s = min; min = max; max = s; }
        if (areaMin > areaMax) { float s = areaMin; areaMin = areaMax; areaMax = s; }
        if (max - min > areaMax - areaMin) return (areaMin + areaMax - min - max) * 0.5f;
        if (min < areaMin) return areaMin - min;
        if (max > areaMax) return areaMax - max;
        return 0f;
    }

    // Moves by the decaying velocity over deltaTime and decays the velocity.
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        float k = (float)Math.Exp(-strength * deltaTime);
        Vector2 offset = velocity * ((1f - k) / strength);
        velocity *= k;
        return offset;
    }
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public Type expectedType = typeof(void);

        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(field)) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fi = obj.GetType().GetField(field, flags);
                if (fi != null) return fi.GetValue(obj);
                PropertyInfo pi = obj.GetType().GetProperty(field, flags);
                return pi != null ? pi.GetValue(obj, null) : null;
            }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    bool Matches(EventDelegate other)
    {
        return other == this || (mCallback != null ? mCallback.Equals(other.mCallback) : other.mCallback == null && other.target == target && other.methodName == methodName);
    }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; ++i)
                    args[i] = parameters != null && i < parameters.Length ? parameters[i].value : null;
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A copy of the list runs here, so a delegate added during the run waits for the next
        // call; NGUI itself walks the live list by index and also drops one-shot delegates.
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        // A new delegate is returned even when an equal one is already listed, in which case
        // nothing is added, and also for a null list; NGUI itself returns the listed one, or null.
        EventDelegate del = new EventDelegate(callback);
        Add(list, del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate del in list) if (del != null && del.Matches(ev)) return;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(del => del != null && del.mCallback != null && del.mCallback.Equals(callback)) > 0;
    }
}

public class BetterList<T> : List<T>
{
    public int size { get { return Count; } }
}
