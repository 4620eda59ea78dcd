/*
 * Drives five groups of NGUI tweens on one object: two window groups that a parent window plays on
 * show and hide, and three self groups for enabling, disabling and looping. Every entry point
 * first stops the opposing or sibling groups so only one group animates at a time. It then either
 * plays forward or jumps straight to the end value when asked for instant or when the object is
 * inactive. A self-disable records its state and schedules deactivation after the longest tween
 * finishes, and any later state change cancels that pending call.
 */
using UnityEngine;

/// <summary>
/// 위젯 하나의 트윈 연출 묶음.
/// 창 열기/닫기 연출(Window Show/Hide)과 자기 자신의 켜기/끄기/반복 연출(Self Enable/Disable/Loop)을 재생한다.
/// Self Disable 연출이 끝나면 오브젝트를 끈다.
/// </summary>
public class RsUITweenAnimPlayer : MonoBehaviour
{
    /// <summary>
    /// None and Max map to no tween group, so GetSelfTweens returns an empty array for them.
    /// </summary>
    public enum eTweenSelfState
    {
        None = 0,
        Enable,
        Disable,
        Loop,
        Max,
    }

    public UITweener[] WindowShowTweens = new UITweener[0];
    public UITweener[] WindowHideTweens = new UITweener[0];
    public UITweener[] SelfEnableTweens = new UITweener[0];
    public UITweener[] SelfDisableTweens = new UITweener[0];
    public UITweener[] SelfLoopTweens = new UITweener[0];

    /// <summary>
    /// Last requested self state, read by Invoke_SelfDisableFinish and IsSelfTweenEnabled to decide
    /// what is current.
    /// </summary>
    private eTweenSelfState mSelfState = eTweenSelfState.None;

    public float WindowShowTotalDuration { get { return GetDuration(WindowShowTweens); } }
    public float WindowHideTotalDuration { get { return GetDuration(WindowHideTweens); } }
    public float SelfEnableTotalDuration { get { return GetTweenSelfDuration(eTweenSelfState.Enable); } }
    public float SelfDisableTotalDuration { get { return GetTweenSelfDuration(eTweenSelfState.Disable); } }

    public void Play_Window_ShowAction(bool instant)
    {
        Stop(WindowHideTweens);
        // An object that is inactive in the hierarchy cannot run tweens, so it is forced to the
        // end value instead.
        Play(WindowShowTweens, instant || !gameObject.activeInHierarchy);
    }

    public void Play_Window_HideAction(bool instant)
    {
        Stop(WindowShowTweens);
        Play(WindowHideTweens, instant || !gameObject.activeInHierarchy);
    }

    public void SelfEnable()
    {
        SetActiveWithTween(true);
    }

    public void SelfDisable()
    {
        SetActiveWithTween(false);
    }

    /// <summary>
    /// isSimulate는 활성 상태는 그대로 두고 연출의 끝 값만 적용한다 (배치 계산용).
    /// </summary>
    public void SetActiveWithTween(bool active, bool instant = false, bool isSimulate = false)
    {
        // Enabling activates the object before the tween so the tween can run, while disabling
        // leaves it active until the tween ends. Simulation never changes activity.
        if (active && !isSimulate)
            gameObject.SetActive(true);

        SetSelfTweenAnimation(active ? eTweenSelfState.Enable : eTweenSelfState.Disable, instant, isSimulate);
    }

    public void SetSelfTweenAnimation(eTweenSelfState state, bool instant = false, bool isSimulate = false)
    {
        // Cancels any deactivation scheduled by an earlier Disable, so a quick Disable followed by
        // Enable does not hide the object.
        CancelInvoke("Invoke_SelfDisableFinish");
        mSelfState = state;

        Stop(SelfEnableTweens);
        Stop(SelfDisableTweens);
        Stop(SelfLoopTweens);

        UITweener[] tweens = GetSelfTweens(state);
        bool immediate = instant || isSimulate || !gameObject.activeInHierarchy;
        // A loop has no meaningful end, so an immediate loop is parked at its start value and left
        // disabled instead of being sampled at the end.
        if (state == eTweenSelfState.Loop && immediate)
            Sample(tweens, 0f);
        else
            Play(tweens, immediate);

        if (state == eTweenSelfState.Disable && !isSimulate)
        {
            float duration = GetDuration(tweens);
            // Example: tweens with delay 0.2 and duration 0.5 plus one with duration 0.6 give 0.7
            // seconds before deactivation. With no tweens the duration is 0 and the object turns
            // off at once.
            if (immediate || duration <= 0f)
                gameObject.SetActive(false);
            else
                Invoke("Invoke_SelfDisableFinish", duration);
        }
    }

    void Invoke_SelfDisableFinish()
    {
        // Skips deactivation if the self state has changed since this call was scheduled.
        if (mSelfState == eTweenSelfState.Disable)
            gameObject.SetActive(false);
    }

    public float GetTweenSelfDuration(eTweenSelfState state)
    {
        return GetDuration(GetSelfTweens(state));
    }

    /// <summary>
    /// 아직 재생 중인 Self 연출이 있으면 true.
    /// </summary>
    public bool IsSelfTweenEnabled()
    {
        // Checks only the group of the current state, where a tween's enabled flag is what marks
        // it as still running.
        UITweener[] tweens = GetSelfTweens(mSelfState);
        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i] != null && tweens[i].enabled)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 해당 상태 연출의 시작 값을 적용한다. 적용할 연출이 없으면 false.
    /// </summary>
    public bool ApplyBeginValue(eTweenSelfState state)
    {
        UITweener[] tweens = GetSelfTweens(state);
        // Sample also disables each tween, so this stops that group at its start value.
        Sample(tweens, 0f);
        return tweens.Length > 0;
    }

    private UITweener[] GetSelfTweens(eTweenSelfState state)
    {
        UITweener[] tweens = null;
        switch (state)
        {
            case eTweenSelfState.Enable: tweens = SelfEnableTweens; break;
            case eTweenSelfState.Disable: tweens = SelfDisableTweens; break;
            case eTweenSelfState.Loop: tweens = SelfLoopTweens; break;
        }
        // Null arrays and the None or Max states yield an empty array, so callers can loop without
        // null checks.
        return tweens ?? new UITweener[0];
    }

    private static float GetDuration(UITweener[] tweens)
    {
        float duration = 0f;
        if (tweens != null)
        {
            for (int i = 0; i < tweens.Length; ++i)
            {
                if (tweens[i] != null)
                    duration = Mathf.Max(duration, tweens[i].delay + tweens[i].duration);
            }
        }
        return duration;
    }

    private static void Play(UITweener[] tweens, bool instant)
    {
        if (tweens == null)
            return;

        for (int i = 0; i < tweens.Length; ++i)
        {
            UITweener tween = tweens[i];
            if (tween == null)
                continue;

            // Resetting first makes each play start from the beginning even if the tween ran
            // before.
            tween.ResetToBeginning();
            if (instant)
            {
                // Applies the final value and disables the tween so it does not advance on the
                // next frame.
                tween.Sample(1f, true);
                tween.enabled = false;
            }
            else
            {
                tween.PlayForward();
            }
        }
    }

    private static void Sample(UITweener[] tweens, float factor)
    {
        if (tweens == null)
            return;

        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i] != null)
            {
                tweens[i].Sample(factor, false);
                tweens[i].enabled = false;
            }
        }
    }

    private static void Stop(UITweener[] tweens)
    {
        if (tweens == null)
            return;

        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i] != null)
                tweens[i].enabled = false;
        }
    }
}
