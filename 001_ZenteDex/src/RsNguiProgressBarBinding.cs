/*
 * Fills a UIProgressBar with the ratio of a current value to a maximum, each read from its own
 * data path and context. Bind resolves both paths as float, int, double and long properties and
 * records each type for which both exist, subscribing OnChange to both properties of every
 * recorded pair. On a change the ratio is computed, with a configurable answer for a zero maximum,
 * optionally inverted, and written to the bar's value. RsNguiProgressPropertyBindingData holds one
 * current/max pair.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

[Serializable]
public class RsNguiProgressBarBinding : NguiBinding
{
	/**************************************************
	* Public Methods
	**************************************************/
	/** Unity Event Function */
	#region Unity Event Function
	public override void Awake()
    {
		base.Awake();
        FixingContextData(this.MaxPath, this.MaxEditorSelectContextType, ref this.MaxEditorSelectDataContext);
        _UiProgressBarReceiver = base.gameObject.GetComponent<UIProgressBar>();
	}
	#endregion

    public override IList<string> ReferencedPaths {
        get {
            var paths = new List<string>();
            paths.Add(this.Path);
            paths.Add(this.MaxPath);

            return paths;
        }
    }
    protected override void Unbind() {
        base.Unbind();

        RsUtil.BeginSample("OnChange+-");
        foreach(var item in _properties) {
            if(item.Value != null) {
                item.Value.CurProp.OnChange -= this.OnChange;
                item.Value.MaxProp.OnChange -= this.OnChange;

                _properties[item.Key] = null;
                break;
            }
        }
        RsUtil.EndSample();

        _properties.Clear();
    }

	protected override void Bind() {
        base.Bind();

        NguiDataContext temp_cur_context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        // If either context is missing, a warning is logged and nothing is bound, so no handler is
        // attached.
        if(temp_cur_context == null) {
            RsDebug.LogWarning(eRsDebug.Binding, gameObject, "RsNguiProgressBarBinding.UpdateBinding - Current context is null");
            return;
        }

        NguiDataContext temp_max_context = GetContextByType(MaxPath, MaxEditorSelectContextType, MaxEditorSelectDataContext);
        if(temp_max_context == null) {
            RsDebug.LogWarning(eRsDebug.Binding, gameObject, "RsNguiProgressBarBinding.UpdateBinding - Max context is null");
            return;
        }

        // Each numeric type is tried in turn; a pair is recorded only when both paths resolve to
        // that type.
        BindProperty<float>(temp_cur_context, temp_max_context);
        BindProperty<int>(temp_cur_context, temp_max_context);
        BindProperty<double>(temp_cur_context, temp_max_context);
        BindProperty<long>(temp_cur_context, temp_max_context);

        RsUtil.BeginSample("OnChange+-");
        foreach(var item in _properties) {
            if(item.Value != null) {
                item.Value.CurProp.OnChange += this.OnChange;
                item.Value.MaxProp.OnChange += this.OnChange;
            }
        }
        RsUtil.EndSample();
	}

    /// <summary>
    /// Stores the pair under typeof(T) when both properties are found as T. If only one is, the two
    /// paths disagree in type, so a warning is logged and nothing is stored.
    /// </summary>
    protected void BindProperty<T>(NguiDataContext cur_context, NguiDataContext max_context) {
        Property<T> curProperty = cur_context.FindProperty<T>(this.Path, this);
        Property<T> maxProperty = max_context.FindProperty<T>(this.MaxPath, this);

        if(curProperty != null && maxProperty != null) {
            _properties[typeof(T)] = new RsNguiProgressPropertyBindingData(curProperty, maxProperty);
        }
        else if(curProperty != null || maxProperty != null) {
            RsDebug.LogWarning("RsNguiProgressBarBindingData Type Missmatch!!!");
        }
    }

    /// <summary>
    /// called by NguiDataConext. when data is changed.
    /// </summary>
    protected override void OnChange()
    {
        base.OnChange();

        float result = 0f;
        RsNguiProgressPropertyBindingData temp;
        // The types are checked in the order float, int, double, long, and each overwrites result,
        // so if several are recorded the last one found wins.
        if(_properties.TryGetValue(typeof(float), out temp)) {
            float curValue = (temp.CurProp as Property<float>).GetValue();
            float maxValue = (temp.MaxProp as Property<float>).GetValue();

            // A zero maximum gives 1 when MaxZeroIsProgressFull is set and 0 otherwise, rather
            // than dividing by zero.
            if(maxValue != 0) {
                result = curValue / maxValue;
            }
            else if(MaxZeroIsProgressFull) {
                result = 1f;
            }
            else {
                result = 0f;
            }
        }

        if(_properties.TryGetValue(typeof(int), out temp)) {
            int curValue = (temp.CurProp as Property<int>).GetValue();
            int maxValue = (temp.MaxProp as Property<int>).GetValue();

            if(maxValue != 0) {
                // Both ints are cast to float first so the division is not integer division; for
                // example, 3 and 4 give 0.75, where 3 / 4 in ints would give 0.
                result = (float)curValue / (float)maxValue;
            }
            else if(MaxZeroIsProgressFull) {
                result = 1f;
            }
            else {
                result = 0f;
            }
        }

        if(_properties.TryGetValue(typeof(double), out temp)) {
            double curValue = (temp.CurProp as Property<double>).GetValue();
            double maxValue = (temp.MaxProp as Property<double>).GetValue();

            if(maxValue != 0) {
                result = (float)(curValue / maxValue);
            }
            else if(MaxZeroIsProgressFull) {
                result = 1f;
            }
            else {
                result = 0f;
            }
        }

        if(_properties.TryGetValue(typeof(long), out temp)) {
            long curValue = (temp.CurProp as Property<long>).GetValue();
            long maxValue = (temp.MaxProp as Property<long>).GetValue();

            if(maxValue != 0) {
                result = (float)curValue / (float)maxValue;
            }
            else if(MaxZeroIsProgressFull) {
                result = 1f;
            }
            else {
                result = 0f;
            }
        }

        if(_UiProgressBarReceiver != null) {
            // Only the inverted value is clamped; the direct one is passed as computed, so 5 of 4
            // gives 1.25.
            if (!InvertProgressValue) {
                _UiProgressBarReceiver.value = result;
            } else {
                // Inverting 0.75 gives 0.25, while a ratio of 1.25 would give -0.25, which is
                // clamped to 0.
                _UiProgressBarReceiver.value = Mathf.Clamp01(1f - result);
            }
        }
    }

    #region Private & Protected Members
    // member
    private UIProgressBar _UiProgressBarReceiver = null;
    #endregion

	/** public Members */
	#region public Members
    public string MaxPath;
    [HideInInspector]
    public string MaxEditorSelectContextType;
    [HideInInspector]
    public NguiDataContext MaxEditorSelectDataContext = null;

    public bool InvertProgressValue = false;
    /// <summary>
    /// Defaults to true, so a maximum of zero shows a full bar.
    /// </summary>
    public bool MaxZeroIsProgressFull = true;

    /// <summary>
    /// Holds at most one current/max pair per numeric type; filled in Bind and cleared in Unbind.
    /// </summary>
    private readonly Dictionary<Type, RsNguiProgressPropertyBindingData> _properties = new Dictionary<Type, RsNguiProgressPropertyBindingData>();

    #endregion
}

/// <summary>
/// Pairs the current and maximum property of one numeric type; OnChange casts them back to
/// Property&lt;T&gt; of the key's type.
/// </summary>
[Serializable]
public class RsNguiProgressPropertyBindingData
{
    public Property CurProp;
    public Property MaxProp;

    public RsNguiProgressPropertyBindingData()
    {
    }
    public RsNguiProgressPropertyBindingData(Property cur, Property max)
    {
        CurProp = cur;
        MaxProp = max;
    }
}
