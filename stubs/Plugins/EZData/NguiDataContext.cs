// A small replacement of EZData's NGUI side (NData) written for this project: an NguiDataContext holds a
// Context and rebinds the bindings under it when the context is set; a binding resolves its dotted path
// ("Profile.Level") from the nearest NguiDataContext (a path part "X" is the member "XProperty" or
// "XCollection", or "X" itself), listens to the property's OnChange and pushes the value into its widget.
using System;
using System.Collections.Generic;
using System.Reflection;
using EZData;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
    Context _context;

    public virtual void SetContext(Context context)
    {
        _context = context;
        foreach (NguiBaseBinding binding in GetComponentsInChildren<NguiBaseBinding>())
            if (binding.enabled) binding.UpdateBinding();
    }

    public void SetContext<T>(T context) where T : Context { SetContext((Context)context); }
    public T GetContext<T>() where T : Context { return _context as T; }

    public Property FindBaseProperty(string path, NguiBaseBinding binding) { return Resolve(path, "Property") as Property; }
    public Property<T> FindProperty<T>(string path, NguiBaseBinding binding) { return Resolve(path, "Property") as Property<T>; }
    public Collection FindCollection(string path, NguiBaseBinding binding) { return Resolve(path, "Collection") as Collection; }

    object Resolve(string path, string suffix)
    {
        if (string.IsNullOrEmpty(path)) return null;
        object o = _context;
        string[] parts = path.Split('.');
        for (int i = 0; i < parts.Length && o != null; ++i)
        {
            bool last = i == parts.Length - 1;
            object m = last ? (Member(o, parts[i] + suffix) ?? Member(o, parts[i])) : (Member(o, parts[i]) ?? Member(o, parts[i] + "Property"));
            Property p = m as Property;
            o = !last && p != null ? p.BoxedValue : m;
        }
        return o;
    }

    static object Member(object o, string name)
    {
        PropertyInfo pi = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (pi != null && pi.GetIndexParameters().Length == 0) return pi.GetValue(o, null);
        FieldInfo fi = o.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        return fi != null ? fi.GetValue(o) : null;
    }
}

public class NguiRootContext : NguiDataContext { }

public class NguiBaseBinding : MonoBehaviour
{
    public virtual IList<string> ReferencedPaths { get { return new List<string>(); } }
    public virtual IList<NguiDataContext> ReferencedContexts { get { return new List<NguiDataContext>(); } }

    public virtual void Awake() { }
    public virtual void OnEnable() { UpdateBinding(); }
    protected void OnDestroy() { Unbind(); }

    protected virtual void Bind() { }
    protected virtual void Unbind() { }
    protected virtual void OnChange() { }

    public void UpdateBinding()
    {
        Unbind();
        Bind();
        OnChange();
    }

    // The context named in the inspector, else the nearest NguiDataContext above whose context has the
    // given type name, else the nearest one.
    protected NguiDataContext GetContextByType(string path, string contextType, NguiDataContext selected)
    {
        if (selected != null) return selected;
        NguiDataContext first = null;
        for (Transform t = transform; t != null; t = t.parent)
        {
            foreach (NguiDataContext c in t.GetComponents<NguiDataContext>())
            {
                Context ctx = c.GetContext<Context>();
                if (string.IsNullOrEmpty(contextType) || (ctx != null && (ctx.GetType().Name == contextType || ctx.GetType().FullName == contextType))) return c;
                if (first == null) first = c;
            }
        }
        return first;
    }

    // fixes the context only once one of the named type is found above (a window may get its parent later)
    protected void FixingContextData(string path, string contextType, ref NguiDataContext context)
    {
        NguiDataContext found = context == null ? GetContextByType(path, contextType, null) : null;
        Context ctx = found != null ? found.GetContext<Context>() : null;
        if (ctx != null && (string.IsNullOrEmpty(contextType) || ctx.GetType().Name == contextType || ctx.GetType().FullName == contextType)) context = found;
    }

    protected void FillNumericProperties(Dictionary<Type, Property> properties, string path, string contextType, NguiDataContext context)
    {
        NguiDataContext c = GetContextByType(path, contextType, context);
        Property p = c != null ? c.FindBaseProperty(path, this) : null;
        TypeCode code = p != null && !p.ValueType.IsEnum ? Type.GetTypeCode(p.ValueType) : TypeCode.Empty;
        if (code >= TypeCode.SByte && code <= TypeCode.Decimal) properties[p.ValueType] = p;
    }

    public static double GetNumericValue(Dictionary<Type, Property> properties)
    {
        foreach (Property p in properties.Values) return Convert.ToDouble(p.BoxedValue);
        return 0;
    }
}

public class NguiBinding : NguiBaseBinding
{
    public string Path = string.Empty;
    [HideInInspector] public string EditorSelectContextType = string.Empty;
    [HideInInspector] public NguiDataContext EditorSelectDataContext;

    public override void Awake()
    {
        base.Awake();
        FixingContextData(Path, EditorSelectContextType, ref EditorSelectDataContext);
    }
}

// The common part of the one-path bindings below: it follows the property at Path.
public abstract class NguiValueBinding : NguiBinding
{
    protected Property _property;

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext c = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        _property = c != null ? c.FindBaseProperty(Path, this) : null;
        if (_property != null) _property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null) _property.OnChange -= OnChange;
        _property = null;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null) Apply(_property.BoxedValue);
    }

    protected abstract void Apply(object value);
}

public class NguiBooleanBinding : NguiValueBinding
{
    protected override void Apply(object value)
    {
        bool b = value is bool ? (bool)value : value is string ? ((string)value).Length > 0 : value is IConvertible ? Convert.ToDouble(value) != 0 : value != null;
        ApplyNewValue(b);
    }

    protected virtual void ApplyNewValue(bool newValue) { }
}

public class NguiVisibilityBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        for (int i = 0; i < transform.childCount; ++i) transform.GetChild(i).gameObject.SetActive(newValue);
    }
}

public class NguiTextBinding : NguiValueBinding
{
    protected override void Apply(object value) { ApplyNewValue(value != null ? value.ToString() : string.Empty); }

    protected virtual void ApplyNewValue(string newValue)
    {
        // (GetComponents: asking a blank placeholder for a component would make one)
        foreach (UILabel label in GetComponents<UILabel>()) label.text = newValue;
        foreach (UIInput input in GetComponents<UIInput>()) input.value = newValue;
    }
}

public class NguiSpriteBinding : NguiValueBinding
{
    protected UISprite _UiSpriteReceiver;

    public override void Awake()
    {
        base.Awake();
        _UiSpriteReceiver = GetComponent<UISprite>();
    }

    protected override void Apply(object value)
    {
        if (_UiSpriteReceiver != null && value != null) _UiSpriteReceiver.spriteName = value.ToString();
    }
}

public static class NguiUtils
{
    // No localization table is part of this build, so a format is used as written.
    public static string LocalizeFormat(string format) { return format; }
}
