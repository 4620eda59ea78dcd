// A small replacement of NGUI written for this project: a tween moves its factor from 0 to 1 in Update
// over `duration` seconds (a duration of 0 ends on the next frame), writes the eased value through
// OnUpdate, and when a Once tween ends it disables itself and runs onFinished. SpringPosition eases a
// transform to a target position.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft;

    public static float EvaluateByMethod(Method method, float value, bool reverse)
    {
        if (reverse) return 1f - EvaluateByMethod(method, 1f - value, false);
        switch (method)
        {
            case Method.EaseIn: return 1f - (float)Math.Cos(value * Math.PI * 0.5);
            case Method.EaseOut: return (float)Math.Sin(value * Math.PI * 0.5);
            case Method.EaseInOut: return value - (float)(Math.Sin(value * Math.PI * 2.0) / (Math.PI * 2.0));
            default: return value;
        }
    }

    protected void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (mDelayLeft > 0f) { mDelayLeft -= dt; return; }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style != Style.Once || (mDirection > 0f ? mFactor < 1f : mFactor > 0f)) { Sample(mFactor, false); return; }

        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        UITweener prev = current;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = prev; }
    }

    public void Sample(float factor, bool isFinished)
    {
        float v = EvaluateByMethod(method, Mathf.Clamp01(factor), false);
        if (animationCurve != null) v = animationCurve.Evaluate(v);
        OnUpdate(v, isFinished);
    }

    protected virtual void OnUpdate(float factor, bool isFinished) { }
    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mDelayLeft = delay;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        mDelayLeft = delay;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        if (go == null) return null;
        // The style and the onFinished list are kept here, so delegates added by an earlier Begin
        // run again; NGUI's Begin resets the style to Once, clears onFinished, and for a duration
        // of 0 or less ends the tween at once.
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.mDelayLeft = comp.delay;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        if (comp != null) { comp.from = comp.value; comp.to = pos; }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        if (comp != null) { comp.from = comp.value; comp.to = scale; }
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mValue = 1f;

    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mValue; }
        set { mValue = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        if (comp != null) { comp.from = comp.value; comp.to = alpha; }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    Color mValue = Color.white;

    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mValue; }
        // Only a UIWidget on the same object takes the color here; NGUI's TweenColor also colors a
        // material, a Light or a SpriteRenderer.
        set { SetColor(gameObject, value); mValue = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        if (comp != null) { comp.from = comp.value; comp.to = color; }
        return comp;
    }

    public static void SetColor(GameObject go, Color color)
    {
        UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
        if (w != null) w.color = color;
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;
    public bool worldSpace;
    public bool ignoreTimeScale;

    void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Vector3 pos = worldSpace ? transform.position : transform.localPosition;
        pos = Vector3.Lerp(pos, target, 1f - (float)Math.Exp(-strength * dt));
        // Stops without any notice; NGUI's SpringPosition also has onFinished delegates that run
        // when it stops, and there are none here.
        if ((pos - target).sqrMagnitude < 0.0001f) { pos = target; enabled = false; }
        if (worldSpace) transform.position = pos; else transform.localPosition = pos;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
