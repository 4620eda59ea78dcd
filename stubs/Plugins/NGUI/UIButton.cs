// A small replacement of NGUI written for this project: buttons, toggles, inputs, sliders and the scroll
// view keep their state and run their EventDelegate lists.
//
// A click is delivered with UICamera.Click(gameObject) (see UIPanel.cs): UIButton.OnClick runs the onClick
// delegates (UIButton.current set meanwhile), UIToggle.OnClick flips the toggle (a toggle in a group only
// turns on). An input's text is set through UIInput.value: it is validated (onCustomValidate,
// characterLimit), shown in its label and the onChange delegates run; Submit() runs onSubmit.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    [NonSerialized] protected Color mStartingColor;
    [NonSerialized] protected Color mDefaultColor;
    [NonSerialized] protected bool mInitDone;
    [NonSerialized] protected State mState = State.Normal;

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        // Without a UIWidget the default color is white here; NGUI itself also takes the color of
        // a Renderer's material or of a Light.
        mDefaultColor = w != null ? w.color : Color.white;
        mStartingColor = mDefaultColor;
    }

    public virtual void ResetDefaultColor() { defaultColor = mStartingColor; }

    protected virtual void OnDragOver() { SetState(State.Pressed, false); }
    protected virtual void OnDragOut() { SetState(State.Normal, false); }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState != state) { mState = state; UpdateColor(instant); }
    }

    public virtual void UpdateColor(bool instant)
    {
        if (tweenTarget == null) return;
        Color c = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (instant && tc != null) { tc.value = tc.to; tc.enabled = false; }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool mIsEnabled = true;
    string mNormalSprite;

    public bool isEnabled
    {
        // A plain flag here; NGUI itself reads and switches the button's collider, so a button
        // with no enabled collider counts as disabled there.
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; SetState(value ? State.Normal : State.Disabled, false); }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sp = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sp != null && mState == State.Normal) sp.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>
/// Only tweens back to the saved scale; NGUI's UIButtonScale also scales the target on hover and
/// press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public float duration = 0.2f;
    Vector3 mScale;
    bool mStarted;

    void Start()
    {
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
        mStarted = true;
    }

    public void OnNormal()
    {
        if (mStarted) TweenScale.Begin(tweenTarget.gameObject, duration, mScale);
    }
}

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> all = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool startsActive;
    bool mIsActive;

    public bool value { get { return mIsActive; } set { Set(value); } }

    void Awake() { all.Add(this); mIsActive = startsActive; }
    void OnDestroy() { all.Remove(this); }

    void OnClick()
    {
        if (enabled && (group == 0 || !mIsActive)) Set(!mIsActive);
    }

    public void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle t in all.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false);
        mIsActive = state;
        UIToggle prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }
}

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    protected virtual void Awake()
    {
        // (GetComponents: asking a placeholder for one component would make it)
        foreach (UIToggle toggle in GetComponents<UIToggle>()) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public virtual void Toggle()
    {
        if (enabled && UIToggle.current != null) SetActive(UIToggle.current.value);
    }

    public virtual void SetActive(bool active, bool instant = false)
    {
        foreach (GameObject go in activate) Set(go, active, instant);
        foreach (GameObject go in deactivate) Set(go, !active, instant);
    }

    protected virtual void Set(GameObject go, bool state, bool instant)
    {
        if (go != null) go.SetActive(state);
    }
}

public class UIInput : MonoBehaviour
{
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public static Func<string, string> onCustomValidate;
    public static UIInput current;
    public UILabel label;
    public int characterLimit;
    public KeyboardType keyboardType;
    public bool isSelected;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string mValue = "";

    public bool selected { get { return isSelected; } set { isSelected = value; } }
    public string text { get { return mValue; } set { this.value = value; } }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (onCustomValidate != null) v = onCustomValidate(v) ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    public void UpdateLabel()
    {
        // The label always gets the raw value; NGUI itself shows the input's default text while
        // the value is empty.
        if (label != null) label.text = mValue;
    }

    public void Submit() { Run(onSubmit); }

    void Run(List<EventDelegate> list)
    {
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = null; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Transform thumb;
    public int numberOfSteps;
    float mValue = 1f;

    public float value
    {
        get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    /// <summary>
    /// Empty here, so no fill or thumb follows the value; NGUI itself moves the foreground and the
    /// thumb to match it.
    /// </summary>
    public void ForceUpdate() { }
}

public class UISlider : UIProgressBar
{
    public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollBar : UISlider { }

public class UIScrollView : MonoBehaviour
{
    // Moves the content back to where it started: the panel's clip offset goes back to zero.
    public void ResetPosition()
    {
        // NGUI itself instead aligns the content bounds to the view by the content pivot.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        transform.localPosition += new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f);
        panel.clipOffset = Vector2.zero;
    }
}
