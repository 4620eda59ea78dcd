/*
 * Drives one character's Spine animation across a front-facing and a back-facing skeleton. A
 * movement direction picks which skeleton is shown, and the sign of the owner's x scale mirrors
 * it. Requests go through SetAniState, which reads table data for looping, front/back availability
 * and follow-up behaviour, applies the animation to every skeleton, and starts a coroutine on the
 * owner: either random idle animations or a chain to a default next animation once Spine reports
 * completion. While the owner is inactive in the hierarchy, state, loop and pause requests are
 * stored and replayed by OnEnable. Spine events spawn effects, play sounds and toggle UI; looping
 * effects are tracked by prefab name and unique key so they can be moved, re-sorted and despawned.
 */
using ZenteDex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;
using SPINE = Spine;

/// <summary>
/// Has no MonoBehaviour of its own: the ISkelAnimOwner passed to InitAnimControl supplies the game
/// object, the active-in-hierarchy check, the wait permission and the behaviour that hosts
/// coroutines. InitAnimControl must run before any other member that touches the owner or the
/// skeleton array.
/// </summary>
public class RsSkelAnimControl
{
    /// <summary>
    /// Normal plays with no follow-up. WithRandom starts random idles when the table lists any.
    /// CompleteNext waits for completion and then moves to the table's default next animation.
    /// AutoSetting becomes WithRandom for looping animations and CompleteNext otherwise.
    /// </summary>
    public enum ePlayType
    {
        Normal,
        WithRandom,
        CompleteNext,
        AutoSetting,
    }

    /// <summary>
    /// Raised by the CurrentAniState setter with the old and new values, only when the value
    /// actually changes.
    /// </summary>
    public delegate void _OnAniStateChanged(Ref_AnimationLists prevState, Ref_AnimationLists newState);
    public event _OnAniStateChanged OnAniStateChanged;

    public delegate void _OnAniComplete();
    /// <summary>
    /// Raised on every Complete callback from any AnimationState hooked by OnResetAfter, before the
    /// completion flag for that animation is recorded.
    /// </summary>
    public event _OnAniComplete OnAniComplete;

    /// <summary>
    /// Dead zone for SetDir. An axis whose absolute value is 0.2 or less leaves that facing
    /// unchanged. For example, dir (0.1, -0.5) keeps left/right as it was and selects the front
    /// skeleton.
    /// </summary>
    private const float DIR_CHANGE_MIN_DISTANCE = 0.2f;

    /// <summary>
    /// Left means a positive x scale on the owner and right a negative one; the magnitude is kept.
    /// For example, with x scale -2, setting true gives 2 and setting false gives -2 again. With no
    /// owner, only the flag is stored.
    /// </summary>
    public bool IsDirLeft
    {
        get { return m_IsDirLeft; }
        set
        {
            m_IsDirLeft = value;
            if (SkelAnimOwner != null)
            {
                if (m_IsDirLeft){
                    Vector3 localScale = SkelAnimOwner.GetLocalScale();
                    localScale.x = Mathf.Abs(localScale.x);
                    SkelAnimOwner.SetLocalScale(localScale);
                }else{
                    Vector3 localScale = SkelAnimOwner.GetLocalScale();
                    localScale.x = -Mathf.Abs(localScale.x);
                    SkelAnimOwner.SetLocalScale(localScale);
                }
            }
        }
    }

    /// <summary>
    /// Shows the front skeleton and hides the back one, or the reverse. GameObjects are switched
    /// only when their active state differs and the owner is active in the hierarchy. Otherwise
    /// just the flag changes.
    /// </summary>
    public bool IsDirFront
    {
        get { return m_IsDirFront; }
        set
        {
            m_IsDirFront = value;

            // Without a back skeleton, facing is forced to front, so CurrentSkeleton cannot
            // resolve to the missing back one.
            if (SkelBack == null)
            {
                m_IsDirFront = true;
            }

            if (SkelFront != null)
            {
                if (SkelFront.gameObject.activeSelf != m_IsDirFront && SkelAnimOwner.MyObject().activeInHierarchy)
                {
                    SkelFront.gameObject.SetActive(m_IsDirFront);

                    // A reset requested by a skin or look change is carried out only when that
                    // skeleton becomes visible, then its flag is cleared so it runs once.
                    if (m_IsDirFront && IsResetAtFrontDir)
                    {
                        SkelFront.Reset();
                        IsResetAtFrontDir = false;
                    }
                }
            }

            if (SkelBack != null)
            {
                if (SkelBack.gameObject.activeSelf == m_IsDirFront && SkelAnimOwner.MyObject().activeInHierarchy)
                {
                    SkelBack.gameObject.SetActive(!m_IsDirFront);

                    if (!m_IsDirFront && IsResetAtBackDir)
                    {
                        SkelBack.Reset();
                        IsResetAtBackDir = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The skeleton matching the current facing, or null when that one is absent. Bone and slot
    /// lookups for effects go through this, so they always use the visible side.
    /// </summary>
    public SkeletonAnimation CurrentSkeleton
    {
        get
        {
            if (IsDirFront)
            {
                if (SkelFront != null)
                    return SkelFront;
            }
            else
            {
                if (SkelBack != null)
                    return SkelBack;
            }
            return null;
        }
    }

    /// <summary>
    /// Uses the given scale as the owner's local scale, but replaces the x sign with the one
    /// implied by IsDirLeft. For example, lossy (-1.5, 1.5, 1) while facing left becomes (1.5, 1.5,
    /// 1).
    /// </summary>
    public void SetLocalScaleByLossyScale(Vector3 lossyScale)
    {
        Vector3 changedScale = lossyScale;
        if (IsDirLeft)
			changedScale.x = Mathf.Abs( changedScale.x );
		else
			changedScale.x = -Mathf.Abs( changedScale.x );
		SkelAnimOwner.SetLocalScale(changedScale);
    }

    /// <summary>
    /// Negative x selects left and positive x selects right. Negative y selects the front skeleton
    /// and positive y the back one. Each axis is judged separately against the dead zone.
    /// </summary>
    public void SetDir(Vector3 dir)
    {
        if (Mathf.Abs(dir.x) > DIR_CHANGE_MIN_DISTANCE)
        {
            if (dir.x < 0)
            {
                IsDirLeft = true;
            }
            else
            {
                IsDirLeft = false;
            }
        }

        if (Mathf.Abs(dir.y) > DIR_CHANGE_MIN_DISTANCE)
        {
            if (dir.y < 0)
            {
                IsDirFront = true;
            }
            else
            {
                IsDirFront = false;
            }
        }
    }

    public void SetAnimationNameForEditor(string animationName)
    {

    }

    /// <summary>
    /// The event fires before the field is assigned, so a handler reading CurrentAniState still
    /// sees the previous state.
    /// </summary>
    public Ref_AnimationLists CurrentAniState
    {
        get { return m_CurrentAniState; }
        protected set
        {
            if (m_CurrentAniState != value)
            {
                if (OnAniStateChanged != null){
                    OnAniStateChanged(m_CurrentAniState, value);
                }
                m_CurrentAniState = value;
            }
        }
    }

    /// <summary>
    /// Ref_AnimationLists.Max serves as "no state": SetAniState ignores it, and it is the initial
    /// current and pending value.
    /// </summary>
    protected bool m_IsDirLeft = true;
    protected bool m_IsDirFront = true;
    protected Ref_AnimationLists WaitAniState = Ref_AnimationLists.Max;
    protected Ref_AnimationLists m_CurrentAniState = Ref_AnimationLists.Max;

    /// <summary>
    /// Pending SetAniState arguments, recorded while the owner is inactive and replayed by
    /// OnEnable. A later request overwrites an earlier one.
    /// </summary>
    protected bool IsWaitSetAniState = false;
    protected ePlayType WaitPlayType = ePlayType.Normal;
    protected bool WaitForce = false;

    /// <summary>
    /// Pending SetLoop value, replayed by OnEnable.
    /// </summary>
    protected bool IsWaitSetLoop = false;
    protected bool WaitSetLoop = false;

    /// <summary>
    /// Pending SetPause value, replayed by OnEnable.
    /// </summary>
    protected bool IsWaitSetPause = false;
    protected bool WaitSetPause = false;

    /// <summary>
    /// Set when skins or looks change; the skeleton for that side is reset the next time it is
    /// shown by IsDirFront or OnEnable.
    /// </summary>
    protected bool IsResetAtFrontDir = false;
    protected bool IsResetAtBackDir = false;

    protected bool IsWaitResetAtFrontDir = false;
    protected bool IsWaitResetAtBackDir = false;

    /// <summary>
    /// Set to true by the string overload of SetAniState when the tutorial seat animation is
    /// played.
    /// </summary>
    public bool hasSeat = false;

    /// <summary>
    /// Name and length of one Spine animation, copied from skeleton data after each reset.
    /// </summary>
    public class AnimationInfo
    {
        public string AniName;
        public float Duration;

        public AnimationInfo(string name, float duration)
        {
            AniName = name;
            Duration = duration;
        }
    }

    private ISkelAnimOwner SkelAnimOwner;
    private SkeletonAnimation SkelFront;
    private SkeletonAnimation SkelBack;
    /// <summary>
    /// Holds only the non-null skeletons, front first, back second. It is empty when neither was
    /// given.
    /// </summary>
    private SkeletonAnimation[] Skeletons;

    /// <summary>
    /// Animation name to info for each side, rebuilt in OnResetAfter. GetDuration and HaveAniResult
    /// read these to learn what each skeleton can play.
    /// </summary>
    private Dictionary<string, AnimationInfo> FrontAnimationDic = new Dictionary<string, AnimationInfo>();
    private Dictionary<string, AnimationInfo> BackAnimationDic = new Dictionary<string, AnimationInfo>();

    /// <summary>
    /// Sorting layer and order given to newly spawned effects, updated by SetSpriteDepth.
    /// </summary>
    private int EffectSortingOrder = 0;
    private string EffectSortingLayerName = "Default";

    public enum eHaveAniResult
    {
        None,
        Front,
        Back,
        Both
    }

    /// <summary>
    /// Completion flag per animation name. SetAniState sets it to false when an animation starts
    /// and OnAnimationComplete sets it to true. IsAniStateComplete reads it for the waiting
    /// coroutines.
    /// </summary>
    private Dictionary<string, bool> AniStateCompleteDic = new Dictionary<string, bool>();

    /// <summary>
    /// Subscribes the reset callbacks before calling Reset, so the initial reset already hooks
    /// Spine state events and fills the animation dictionaries. Finally, facing is set to front,
    /// which activates the front skeleton when the owner is active.
    /// </summary>
    public void InitAnimControl(ISkelAnimOwner ownerAnim, SkeletonAnimation front, SkeletonAnimation back)
    {
        SkelAnimOwner = ownerAnim;

        SkelFront = front;
        SkelBack = back;

        if (SkelFront != null && SkelBack != null)
        {
            Skeletons = new SkeletonAnimation[] { SkelFront, SkelBack };
        }
        else if (SkelFront != null)
        {
            Skeletons = new SkeletonAnimation[] { SkelFront };
        }
        else if (SkelBack != null)
        {
            Skeletons = new SkeletonAnimation[] { SkelBack };
        }
        else
        {
            Skeletons = new SkeletonAnimation[0];
        }

        for (int i = 0; i < Skeletons.Length; ++i)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].OnResetBefore += OnResetBefore;
                Skeletons[i].OnResetAfter += OnResetAfter;

                Skeletons[i].Reset();
            }
        }

        IsDirFront = true;
    }

    /// <summary>
    /// Gives each side its own cache kind, derived from the owner's. For example, kind 3 gives 30
    /// for front and 31 for back, so the two skeletons of one owner never share a key.
    /// </summary>
    public void InitSkelMeshCashingInfo()
    {
        if (SkelFront != null)
        {
            SkelFront.SetMeshCashingInfo(SkelAnimOwner.IsCashingMode, SkelAnimOwner.CashingKind * 10, SkelAnimOwner.CashingInstID);
        }

        if (SkelBack != null)
        {
            SkelBack.SetMeshCashingInfo(SkelAnimOwner.IsCashingMode, (SkelAnimOwner.CashingKind * 10) + 1, SkelAnimOwner.CashingInstID);
        }
    }

    /// <summary>
    /// Clears mesh caching before a reset when the owner asks for it.
    /// </summary>
    public void OnResetBefore(SkeletonAnimation skeleton, SPINE.AnimationState state)
    {
        if (SkelAnimOwner.IsCashingClearAtReset)
        {
            skeleton.ClearMeshCashingInfo();
        }
    }

    /// <summary>
    /// A reset yields a new AnimationState, so the Start, End, Event and Complete handlers are
    /// attached to it again and the matching side's animation table is rebuilt. A skeleton that is
    /// neither front nor back gets handlers but no table.
    /// </summary>
    public void OnResetAfter(SkeletonAnimation skeleton, SPINE.AnimationState state)
    {
        if (state != null)
        {
            state.Start += OnAnimationStart;
            state.End += OnAnimationEnd;
            state.Event += OnAnimationEvent;
            state.Complete += OnAnimationComplete;

            Dictionary<string, AnimationInfo> animDic = null;

            if (skeleton == SkelFront)
            {
                animDic = FrontAnimationDic;
            }
            else if (skeleton == SkelBack)
            {
                animDic = BackAnimationDic;
            }

            if (animDic != null)
            {
                animDic.Clear();

                foreach (SPINE.Animation aniInfo in state.Data.SkeletonData.Animations)
                {
                    animDic.Add(aniInfo.Name, new AnimationInfo(aniInfo.Name, aniInfo.Duration));
                }
            }
        }
    }
    /// <summary>
    /// Returns the longer of the front and back durations for the name. For example, front 1.2 and
    /// back 1.5 gives 1.5. An unknown name gives 0 and logs a warning.
    /// </summary>
    public float GetDuration(string aniName)
    {
        float duration = 0.0f;

        if (FrontAnimationDic != null)
        {
            AnimationInfo animInfo = null;
            if (FrontAnimationDic.TryGetValue(aniName, out animInfo))
            {
                duration = Mathf.Max(duration, animInfo.Duration);
            }
        }

        if (BackAnimationDic != null)
        {
            AnimationInfo animInfo = null;
            if (BackAnimationDic.TryGetValue(aniName, out animInfo))
            {
                duration = Mathf.Max(duration, animInfo.Duration);
            }
        }

        if (duration <= 0.0f)
        {
            RsDebug.LogWarning(eRsDebug.AnimObject, "RsSkelAnimControl.GetDuration is zero [ aniName = {0} ]", aniName);
        }

        return duration;
    }

    /// <summary>
    /// Reports which sides contain the animation: both when each dictionary has it, otherwise the
    /// one side that does, or None.
    /// </summary>
    public eHaveAniResult HaveAniResult(string aniName)
    {
        eHaveAniResult result = eHaveAniResult.None;

        AnimationInfo animInfo = null;
        if (FrontAnimationDic.TryGetValue(aniName, out animInfo))
        {
            result = eHaveAniResult.Front;
        }

        animInfo = null;
        if (BackAnimationDic.TryGetValue(aniName, out animInfo))
        {
            if (result == eHaveAniResult.Front)
            {
                result = eHaveAniResult.Both;
            }
            else
            {
                result = eHaveAniResult.Back;
            }
        }

        return result;
    }

    public void OnAwake()
    {

    }

    /// <summary>
    /// Replays pending requests in order: state, then loop, then pause. A pending loop therefore
    /// overrides the loop flag that SetAniState takes from the table. Afterwards, a pending reset
    /// runs for whichever skeleton is visible.
    /// </summary>
    public void OnEnable()
    {
        if (IsWaitSetAniState)
        {
            IsWaitSetAniState = false;
            SetAniState(WaitAniState, WaitPlayType, WaitForce);
        }

        if (IsWaitSetLoop)
        {
            IsWaitSetLoop = false;
            SetLoop(WaitSetLoop);
        }

        if (IsWaitSetPause)
        {
            IsWaitSetPause = false;
            SetPause(WaitSetPause);
        }

        if (SkelFront != null && IsResetAtFrontDir && IsDirFront == true)
        {
            SkelFront.Reset();
            IsResetAtFrontDir = false;
        }

        if (SkelBack != null && IsResetAtBackDir && IsDirFront == false)
        {
            SkelBack.Reset();
            IsResetAtBackDir = false;
        }
    }

    public void OnSpawned()
    {

    }

    /// <summary>
    /// Despawns tracked effects and drops a pending state request. Pending loop and pause requests
    /// are kept.
    /// </summary>
    public void OnDespawned()
    {
        DespawnAllEffect();

        IsWaitSetAniState = false;
    }

    /// <summary>
    /// Same cleanup as OnDespawned.
    /// </summary>
    public void OnDestroy()
    {
        DespawnAllEffect();

        IsWaitSetAniState = false;
    }

    /// <summary>
    /// Any animation starting on a hooked state despawns every tracked looping effect, so such
    /// effects last only within one animation.
    /// </summary>
    private void OnAnimationStart(SPINE.AnimationState animationState, int trackIndex)
    {
        DespawnAllEffect();
    }

    /// <summary>
    /// Ending an animation also despawns all tracked effects.
    /// </summary>
    private void OnAnimationEnd(SPINE.AnimationState animationState, int trackIndex)
    {
        DespawnAllEffect();
    }

    private void OnAnimationEvent(SPINE.AnimationState animationState, int trackIndex, SPINE.Event e)
    {
        ExecuteEventAction(animationState, trackIndex, e);
    }

    /// <summary>
    /// Marks completion under the name of the animation now on that track, but only for states
    /// belonging to this controller's skeletons. Front and back share names, so whichever completes
    /// first sets the flag.
    /// </summary>
    private void OnAnimationComplete(SPINE.AnimationState animationState, int trackIndex, int loopCount)
    {
        if (OnAniComplete != null)
            OnAniComplete();

        for (int i = 0; i < Skeletons.Length; ++i)
        {
            if (Skeletons[i] != null && Skeletons[i].state == animationState)
            {
                AniStateCompleteDic[animationState.GetCurrent(trackIndex).Animation.Name] = true;
                break;
            }
        }
    }

    /// <summary>
    /// While inactive, the request is stored only if the owner allows waiting; otherwise it is
    /// dropped. While active, it applies to every skeleton.
    /// </summary>
    public void SetLoop(bool isloop)
    {
        if (SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if (SkelAnimOwner.IsAllowWaitState)
            {
                IsWaitSetLoop = true;
                WaitSetLoop = isloop;
            }
        }
        else
        {
            for (int i = 0; i < Skeletons.Length; ++i)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].loop = isloop;
                }
            }
        }
    }

    /// <summary>
    /// While active, stops every coroutine on the owner's behaviour, including random-idle and
    /// complete-next chains, before setting time scale 0 or 1. Unpausing does not restart those
    /// chains.
    /// </summary>
    public void SetPause(bool pause)
    {
        if (SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if (SkelAnimOwner.IsAllowWaitState)
            {
                IsWaitSetPause = true;
                WaitSetPause = pause;
            }
        }
        else
        {
            SkelAnimOwner.MyMonoBehaviour().StopAllCoroutines();

            for (int i = 0; i < Skeletons.Length; ++i)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].SetTimeScale(pause ? 0 : 1);
                }
            }
        }
    }

    /// <summary>
    /// Called before switching animation so bones the new animation does not key don't keep the
    /// pose left by the previous one.
    /// </summary>
    private void SetBonesToSetupPose()
    {
        for (int i = 0; i < Skeletons.Length; ++i)
        {
            if (Skeletons[i] != null && Skeletons[i].skeleton != null)
            {
                Skeletons[i].skeleton.SetBonesToSetupPose();
            }
        }
    }

    /// <summary>
    /// During the tutorial, the chair-sitting animation plays only once: only while the tutorial
    /// manager exists and the seat step is not complete, and then it marks the step done. In that
    /// mode, a later request for it is ignored. Any other name is converted to the enum and played
    /// normally.
    /// </summary>
    public void SetAniState(string aniStateName, ePlayType playType = ePlayType.AutoSetting, bool force = false)
    {
        if(Constants.IsStartTutorial && aniStateName.Equals(Ref_AnimationLists.sitchairstart01.ToString()))
        {
            if(RsTutorialManager.GET != null && !RsTutorialManager.GET.CharSeat_Complete)
            {                
                SetAniState(RsEnum.Ref_AnimationLists_GetValue(aniStateName), playType, force);
                hasSeat = true;
                RsTutorialManager.GET.CharSeat_Complete = true;
            }
        }
        else
            SetAniState(RsEnum.Ref_AnimationLists_GetValue(aniStateName), playType, force);
    }

    /// <summary>
    /// Sequence: skip Max, queue while inactive, switch the attached skin, then play only if the
    /// state changes or force is set. Before playing, it falls back to stand01 when neither side
    /// has the animation, reads the table row, fixes facing, loop and pose, applies the animation
    /// to all skeletons, and starts the follow-up coroutine chosen by the play type.
    /// </summary>
    public void SetAniState(Ref_AnimationLists aniState, ePlayType playType = ePlayType.AutoSetting, bool force = false)
    {
        if (aniState == Ref_AnimationLists.Max)
            return;

        // Only the newest request is kept, and only when the owner allows waiting.
        if (SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if (SkelAnimOwner.IsAllowWaitState)
            {
                IsWaitSetAniState = true;
                WaitAniState = aniState;
                WaitPlayType = playType;
                WaitForce = force;
            }
        }
        else
        {
            string nextAniStateName = RsEnum.Ref_AnimationLists_GetName(aniState);

            string nextAttachedSkinName = string.Empty;
            // Looks up the attached skin for the target animation. It runs before the state check,
            // so re-requesting the current state can still change the skin.
            AniStateToAttachedSkin.TryGetValue(nextAniStateName, out nextAttachedSkinName);

            if (CurrentAttachedSkin != nextAttachedSkinName)
            {
                // A skin change marks both sides for reset, which is applied when each side is
                // next shown.
                IsResetAtFrontDir = true;
                IsResetAtBackDir = true;

                SetPartsSkin(SkeletonRenderer.eParts.attached, nextAttachedSkinName, true);
                CurrentAttachedSkin = nextAttachedSkinName;
            }

            // Requesting the current state without force leaves the running animation and
            // coroutines untouched.
            if (aniState != CurrentAniState || force)
            {
                eHaveAniResult haveAnim = HaveAniResult(nextAniStateName);

                // stand01 is used when neither side has the requested animation; the substitute
                // itself is not checked.
                if (haveAnim == eHaveAniResult.None)
                {
                    aniState = Ref_AnimationLists.stand01;
                    nextAniStateName = RsEnum.Ref_AnimationLists_GetName(aniState);
                }

                // With no table row, nothing further happens: the state, loop and coroutines all
                // stay as they were.
                DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(nextAniStateName);
                if (dbcAnimation != null)
                {
                    // A row marked unused only logs a warning; it still plays.
                    if (dbcAnimation.IsUse == false)
                    {
                        RsDebug.LogWarning(eRsDebug.AnimObject, "RsSkelAnimControl.SetAniState Error!!! [ {0} IsUse = false ]", nextAniStateName);
                    }

                    // Facing is switched to the only side that has the animation, so it is not
                    // played on a side that lacks it.
                    if (IsDirFront && dbcAnimation.ExistFrontAnim == false && dbcAnimation.ExistBackAnim == true)
                    {
                        IsDirFront = false;
                    }
                    else if (IsDirFront == false && dbcAnimation.ExistFrontAnim == true && dbcAnimation.ExistBackAnim == false)
                    {
                        IsDirFront = true;
                    }

                    SetLoop(dbcAnimation.AnimLoopType);
                    
                    // 현재상태값을 넣어준다.
                    CurrentAniState = aniState;

                    // Cleared before playing so a waiting coroutine does not see a flag left from
                    // an earlier run of the same animation.
                    AniStateCompleteDic[nextAniStateName] = false;

                    SetBonesToSetupPose();

                    // Both sides, including the hidden one, get the new animation, so switching
                    // facing later shows the same animation.
                    for (int i = 0; i < Skeletons.Length; ++i)
                    {
                        if (Skeletons[i] != null)
                        {
                            Skeletons[i].SetAnimationName(nextAniStateName, 1.0f);
                            Skeletons[i].UpdateCashingInfo(0.0f);
                        }
                    }

                    // Runs each skeleton's LateUpdate at once, after all of them have the new
                    // animation.
                    for (int i = 0; i < Skeletons.Length; ++i)
                    {
                        if (Skeletons[i] != null)
                        {
                            Skeletons[i].LateUpdate();
                        }
                    }

                    // Example: a looping row resolves to WithRandom, a non-looping row to
                    // CompleteNext.
                    if (playType == ePlayType.AutoSetting)
                    {
                        if (dbcAnimation.AnimLoopType)
                        {
                            playType = ePlayType.WithRandom;
                        }
                        else
                        {
                            playType = ePlayType.CompleteNext;
                        }
                    }

                    if (playType == ePlayType.WithRandom)
                    {
                        // With an empty random list, no coroutine is started and existing ones are
                        // not stopped. Normal also leaves existing coroutines running.
                        if (dbcAnimation.RndAnimListsArray.Length > 0)
                        {
                            SkelAnimOwner.MyMonoBehaviour().StopAllCoroutines();
                            SkelAnimOwner.MyMonoBehaviour().StartCoroutine(_RandomAnimation(dbcAnimation));
                        }
                    }
                    else if (playType == ePlayType.CompleteNext)
                    {
                        SkelAnimOwner.MyMonoBehaviour().StopAllCoroutines();
                        // The chain continues with AutoSetting, so the next animation picks its
                        // own follow-up from its table row.
                        SkelAnimOwner.MyMonoBehaviour().StartCoroutine(_WaitComplete(aniState, ePlayType.AutoSetting));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeats forever until stopped. First it waits Lerp(min, max, r/10000) seconds; for example,
    /// min 2, max 6 and r 5000 gives 4 seconds. Then it picks a random list entry. If either side
    /// has it, the owner is notified, and the entry plays before returning to the state current at
    /// that moment. Setting that state again with AutoSetting stops this coroutine and starts a
    /// fresh one.
    /// </summary>
    private IEnumerator _RandomAnimation(DBC_AnimationLists dbcAnimation)
    {
        while (true)
        {
            float waitSeconds = Mathf.Lerp(dbcAnimation.RndMinTime, dbcAnimation.RndMaxTime, RsNetRandom.CreateRandomNumber(0, 10000) / (float)10000.0f);

            if (waitSeconds > 0)
                yield return new WaitForSeconds(waitSeconds);

            string[] aniArray = dbcAnimation.RndAnimListsArray;

            string selectAnimState = aniArray[RsNetRandom.CreateRandomNumber(0, aniArray.Length)];

            if (HaveAniResult(selectAnimState) != eHaveAniResult.None)
            {
                Ref_AnimationLists randomAnimation = RsEnum.Ref_AnimationLists_GetValue(selectAnimState);
                SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.WithRandom, CurrentAniState, randomAnimation);

                yield return SkelAnimOwner.MyMonoBehaviour().StartCoroutine(SetAniStateWaitComplete(randomAnimation, CurrentAniState));
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the animation completes, then goes to the table's default next
    /// animation using nextPlayType.
    /// </summary>
    private IEnumerator _WaitComplete(Ref_AnimationLists aniState, ePlayType nextPlayType = ePlayType.WithRandom)
    {
        while (IsAniStateComplete(aniState) == false)
            yield return null;

        DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(RsEnum.Ref_AnimationLists_GetName(aniState));
        if (dbcAnimation != null)
        {
            Ref_AnimationLists nextState = RsEnum.Ref_AnimationLists_GetValue(dbcAnimation.DefaultNextAnim);
            SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, CurrentAniState, nextState);

            SetAniState(nextState, nextPlayType);
        }
    }

    /// <summary>
    /// A name never started through SetAniState counts as complete, so waiting on it returns at
    /// once.
    /// </summary>
    private bool IsAniStateComplete(Ref_AnimationLists aniState)
    {
        string aniName = RsEnum.Ref_AnimationLists_GetName(aniState);

        if (AniStateCompleteDic.ContainsKey(aniName))
            return AniStateCompleteDic[aniName];

        return true;
    }

    #region Extend Function

    /// <summary>
    /// Runs as a coroutine started by the caller. It plays the state without a follow-up, waits for
    /// completion, then goes to the table's default next animation with AutoSetting.
    /// </summary>
    public IEnumerator SetAniStateWaitComplete(Ref_AnimationLists aniState)
    {
        RsDebug.Log(eRsDebug.AnimObject, "RsObjectChar.SetAniStateWaitComplete = {0}", aniState);

        SetAniState(aniState, ePlayType.Normal);

        while (IsAniStateComplete(aniState) == false)
            yield return null;

        DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(RsEnum.Ref_AnimationLists_GetName(aniState));
        if (dbcAnimation != null)
        {
            Ref_AnimationLists nextState = RsEnum.Ref_AnimationLists_GetValue(dbcAnimation.DefaultNextAnim);
            SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, CurrentAniState, nextState);

            SetAniState(nextState, ePlayType.AutoSetting);
        }
    }

    /// <summary>
    /// Like the overload above, but it goes to the caller's next state rather than the table's, and
    /// does so without checking a table row.
    /// </summary>
    public IEnumerator SetAniStateWaitComplete(Ref_AnimationLists aniState, Ref_AnimationLists nextAniState)
    {
        SetAniState(aniState, ePlayType.Normal);

        while (IsAniStateComplete(aniState) == false)
        {
            yield return null;
        }

        SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, CurrentAniState, nextAniState);

        SetAniState(nextAniState, ePlayType.AutoSetting);
    }

    /// <summary>
    /// Picks one name uniformly. A name that maps to Max is ignored. CompleteNext makes the table's
    /// default next animation follow.
    /// </summary>
    public void PlayRandomAnimation(params string[] animNames)
    {
        if (animNames != null && animNames.Length > 0)
        {
            string selectAni = animNames[RsNetRandom.CreateRandomNumber(0, animNames.Length)];
            Ref_AnimationLists selectAniState = RsEnum.Ref_AnimationLists_GetValue(selectAni);
            if (selectAniState != Ref_AnimationLists.Max)
            {
                SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.WithRandom, CurrentAniState, selectAniState);
                SetAniState(selectAniState, ePlayType.CompleteNext);
            }
        }
    }

    #endregion


    /// <summary>
    /// Extra listeners per Spine event type, invoked by ExecuteEventAction before the built-in
    /// handling.
    /// </summary>
    public delegate void _EventNotify(Spine.Event e);
    private Dictionary<Spine.Event.eEventType, List<_EventNotify>> AniEventActionDic = new Dictionary<Spine.Event.eEventType, List<_EventNotify>>();

    public void ClearEventAction()
    {
        AniEventActionDic.Clear();
    }

    /// <summary>
    /// Removes every listener for that type; an absent type is ignored.
    /// </summary>
    public void ClearEventAction(Spine.Event.eEventType eventType)
    {
        if (AniEventActionDic.ContainsKey(eventType))
        {
            AniEventActionDic.Remove(eventType);
        }
    }

    /// <summary>
    /// The same delegate can be added more than once and is then invoked once per addition.
    /// </summary>
    public void AddEventAction(Spine.Event.eEventType eventType, _EventNotify action)
    {
        List<_EventNotify> listAction = null;
        if (AniEventActionDic.TryGetValue(eventType, out listAction) == false)
        {
            listAction = new List<_EventNotify>();
            AniEventActionDic.Add(eventType, listAction);
        }

        listAction.Add(action);
    }

    /// <summary>
    /// Runs listeners first, then handles by type. eff_ either spawns an effect or removes a
    /// tracked one. sfx_ plays a sound by name when the sound manager exists. sui_ activates or
    /// deactivates a UI handler's target and sets its text.
    /// </summary>
    public void ExecuteEventAction(SPINE.AnimationState aniState, int trackIndex, Spine.Event e)
    {
        List<_EventNotify> listAction = null;
        if (AniEventActionDic.TryGetValue(e.EventType, out listAction) == true)
        {
            foreach (_EventNotify onNotify in listAction)
            {
                onNotify(e);
            }
        }

        string aniName = string.Empty;
        SPINE.TrackEntry trackEntry = aniState.GetCurrent(trackIndex);
        if (trackEntry != null && trackEntry.Animation != null)
        {
            aniName = trackEntry.Animation.Name;
        }

        if (e.EventType == Spine.Event.eEventType.eff_)
        {
            if (e.IsAddPrefab)
            {
                // A prefab and key pair that is already tracked is not spawned again.
                RsSkelEffectInfo skelInfo = GetEffectInfo(e.PrefabName, e.UniqueKey);
                if (skelInfo == null)
                {
                    Vector3 effPos = new Vector3();
                    Quaternion effRot = new Quaternion();
                    // The return value is not checked: on a failed bone or slot lookup, the
                    // owner's position and rotation are used.
                    GetEffectTransform(e.AttachTargetName, e.AttachType, ref effPos, ref effRot, aniName);

                    Vector3 myLossyScale = SkelAnimOwner.MyObject().transform.lossyScale;
                    // True when the world x scale is negative. Under IsDirLeft's convention, that
                    // matches IsDirLeft being false unless a parent also flips x.
                    bool isDirLeft = (myLossyScale.x < 0.0f) ? true : false;

                    string effectPrefabName = null;
                    if (isDirLeft)
                    {
                        // Prefers a mirrored variant named with an "_r" suffix and falls back to
                        // the plain prefab when none exists.
                        effectPrefabName = string.Format("{0}_r", e.PrefabName);
                        if (RsEffect.IsHaveEffect(effectPrefabName) == false)
                        {
                            effectPrefabName = e.PrefabName;
                        }
                    }
                    else
                    {
                        effectPrefabName = string.Format("{0}", e.PrefabName);
                    }

                    // Absolute scale, so the effect is never mirrored by the owner's sign.
                    Vector3 localScale = new Vector3(Mathf.Abs(myLossyScale.x), Mathf.Abs(myLossyScale.y), Mathf.Abs(myLossyScale.z));
                    RsEffectControl eff = RsEffect.Spawn(effectPrefabName, effPos, effRot, localScale, false);
                    if (eff != null)
                    {
                        eff.SettingLayer(SkelAnimOwner.MyObject());
                        eff.SettingSortingOrder(EffectSortingLayerName, EffectSortingOrder);

                        // Only looping effects are tracked. One-shot effects are spawned and
                        // forgotten, so later despawns and transform updates do not reach them.
                        if (eff.IsLoopEffect)
                        {
                            skelInfo = new RsSkelEffectInfo(eff, e.AttachType, e.AttachTargetName);
                            AddEffectInfo(e.PrefabName, e.UniqueKey, skelInfo);
                        }
                    }
                    else
                    {
                        RsDebug.LogWarning(eRsDebug.AnimObject, "RsEffect.Spawn failed. PrefabName = {0}", effectPrefabName);
                    }
                }
            }
            else
            {
                // An event without the add flag removes the tracked effect under the same prefab
                // and key.
                RemoveEffectInfo(e.PrefabName, e.UniqueKey);
            }
        }
        else if (e.EventType == Spine.Event.eEventType.sfx_)
        {
            if (RsSoundMgr.IsInstancing)
            {
                RsSoundMgr.Get.Play(e.PrefabName);
            }
        }
        else if (e.EventType == Spine.Event.eEventType.sui_)
        {
            RsUISpineEventHandler handler = RsUISpineEventHandler.GetHandler(e.PrefabName);
            if (null != handler)
            {
                if (null != handler.targetObject)
                    handler.targetObject.SetActiveWithTweenPlayerInChildren(e.IsAddPrefab);
                else
                    handler.gameObject.SetActiveWithTweenPlayerInChildren(e.IsAddPrefab);
                handler.SetText(e.CustomString0);
            }
            else
            {
                RsDebug.LogError(eRsDebug.AnimObject, "RsSkelAnimControl.ExecuteEventAction [ handler find failed.] name = {0}. add = {1} ]", e.Data.Name, e.IsAddPrefab);
            }
        }
    }

    /// <summary>
    /// Starts from the owner's position and rotation. Bone is checked before Slot, and the position
    /// and rotation flags decide which parts are replaced. With neither attach kind it returns true
    /// with the owner's transform. A failed lookup logs, keeps the defaults and returns false.
    /// </summary>
    public bool GetEffectTransform(string attachTargetName, Spine.Event.eAttachType attachType, ref Vector3 pos, ref Quaternion rot, string aniName)
    {
        pos = SkelAnimOwner.MyObject().transform.position;
        rot = SkelAnimOwner.MyObject().transform.rotation;

        bool isUsePos = ((attachType & (Spine.Event.eAttachType.UsePos | Spine.Event.eAttachType.FollowPos)) != 0);
        bool isUseRot = ((attachType & (Spine.Event.eAttachType.UseRot | Spine.Event.eAttachType.FollowRot)) != 0);

        if ((attachType & Spine.Event.eAttachType.Bone) == Spine.Event.eAttachType.Bone)
        {
            Vector3 effPos = new Vector3();
            Quaternion effRot = new Quaternion();

            if (GetBoneTransform(attachTargetName, ref effPos, ref effRot) == true)
            {
                if (isUsePos) pos = effPos;
                if (isUseRot) rot = effRot;
            }
            else
            {
                RsDebug.LogError(eRsDebug.AnimObject, SkelAnimOwner.MyObject(), "GetEffectTransform [ Bone Find Failed.] objName = {0}, aniName = {1}, boneName = {2}", RsUtil.GetFullName(SkelAnimOwner.MyObject()), aniName, attachTargetName);

                return false;
            }
        }
        else if ((attachType & Spine.Event.eAttachType.Slot) == Spine.Event.eAttachType.Slot)
        {
            Vector3 effPos = new Vector3();
            Quaternion effRot = new Quaternion();

            if (GetSlotTransform(attachTargetName, ref effPos, ref effRot) == true)
            {
                if (isUsePos) pos = effPos;
                if (isUseRot) rot = effRot;
            }
            else
            {
                RsDebug.LogError(eRsDebug.AnimObject, SkelAnimOwner.MyObject(), "GetEffectTransform [ Slot Find Failed.] objName = {0}, aniName = {1}, slotName = {2}", RsUtil.GetFullName(SkelAnimOwner.MyObject()), aniName, attachTargetName);

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Effect 관리 하는 로직 ( 루프 이펙트를 Despawn 시켜줌 )
    /// </summary>
    private Dictionary<string, RsSkelEffectData> EffectDataDic = new Dictionary<string, RsSkelEffectData>();

    /// <summary>
    /// Despawns each tracked effect, then empties both dictionary levels.
    /// </summary>
    public void DespawnAllEffect()
    {
        if (EffectDataDic.Count <= 0)
            return;

        foreach (RsSkelEffectData data in EffectDataDic.Values)
        {
            if (data != null)
            {
                foreach (RsSkelEffectInfo info in data.UniqueInfoDic.Values)
                {
                    if (info != null)
                        info.Despawn();
                }
                data.UniqueInfoDic.Clear();
            }
        }
        EffectDataDic.Clear();
    }

    /// <summary>
    /// Returns null unless both the prefab entry and its key exist.
    /// </summary>
    private RsSkelEffectInfo GetEffectInfo(string prefabName, string uniqueKey)
    {
        RsSkelEffectData data;
        RsSkelEffectInfo info;
        if (EffectDataDic.TryGetValue(prefabName, out data) && data.UniqueInfoDic.TryGetValue(uniqueKey, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>
    /// Replacing an existing key despawns the old effect first, so one key never holds two live
    /// effects.
    /// </summary>
    private void AddEffectInfo(string prefabName, string uniqueKey, RsSkelEffectInfo newInfo)
    {
        RsSkelEffectData data;
        if (EffectDataDic.TryGetValue(prefabName, out data) == false)
        {
            data = new RsSkelEffectData();
            EffectDataDic.Add(prefabName, data);
        }

        RsSkelEffectInfo oldInfo;
        if (data.UniqueInfoDic.TryGetValue(uniqueKey, out oldInfo))
        {
            oldInfo.Despawn();
            data.UniqueInfoDic.Remove(uniqueKey);
        }

        data.UniqueInfoDic[uniqueKey] = newInfo;
    }

    /// <summary>
    /// An unknown prefab is silently ignored; an unknown key under a known prefab is logged.
    /// </summary>
    private void RemoveEffectInfo(string prefabName, string uniqueKey)
    {
        RsSkelEffectData data;
        if (EffectDataDic.TryGetValue(prefabName, out data))
        {
            RsSkelEffectInfo info;
            if (data.UniqueInfoDic.TryGetValue(uniqueKey, out info))
            {
                info.Despawn();
                data.UniqueInfoDic.Remove(uniqueKey);
            }
            else
            {
                RsDebug.LogWarning(eRsDebug.AnimObject, "RemoveEffectInfo[ Uniquekey Find Failed !!! prefabName = {0}, uniqueKey = {1} ]", prefabName, uniqueKey);
            }
        }
    }

    /// <summary>
    /// Uses the visible skeleton. The bone's world coordinates are in the skeleton object's space
    /// and are converted to world space through its transform. Returns false when there is no
    /// skeleton or no such bone.
    /// </summary>
    private bool GetBoneTransform(string boneName, ref Vector3 pos, ref Quaternion rot)
    {
        SkeletonAnimation skelAni = CurrentSkeleton;
        if (skelAni != null && skelAni.skeleton != null)
        {
            Transform myTransform = skelAni.transform;

            SPINE.Bone bone = skelAni.skeleton.FindBone(boneName);
            if (bone != null)
            {
                pos = myTransform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0));

                float flipSign = skelAni.skeleton.FlipX ? -1 : 1;

                // Rotation maps the bone's world right axis into skeleton space, flips it with
                // FlipX, and uses it as the up vector facing along the skeleton's forward axis.
                Vector3 axis = myTransform.TransformDirection(Quaternion.Euler(0, 0, bone.WorldRotation) * Vector3.right);
                axis *= flipSign;

                rot = Quaternion.LookRotation(myTransform.forward, axis);

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as GetBoneTransform, but the position is the slot's center and the rotation comes from
    /// the slot's bone.
    /// </summary>
    private bool GetSlotTransform(string slotName, ref Vector3 pos, ref Quaternion rot)
    {
        SkeletonAnimation skelAni = CurrentSkeleton;
        if (skelAni != null && skelAni.skeleton != null)
        {
            Transform myTransform = skelAni.transform;

            SPINE.Slot slot = skelAni.skeleton.FindSlot(slotName);
            if (slot != null)
            {
                pos = myTransform.TransformPoint(skelAni.GetSlotCenter(slot));

                float flipSign = skelAni.skeleton.FlipX ? -1 : 1;

                Vector3 axis = myTransform.TransformDirection(Quaternion.Euler(0, 0, slot.Bone.WorldRotation) * Vector3.right);
                axis *= flipSign;

                rot = Quaternion.LookRotation(myTransform.forward, axis);

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lets each tracked effect update its transform against this controller. Null prefab entries
    /// are collected and removed after the loop, because removing from a Dictionary while
    /// enumerating it throws.
    /// </summary>
    public void UpdateEffectTransform()
    {
        if (EffectDataDic.Count <= 0)
            return;

        List<string> removeKeyList = null;
        for (IDictionaryEnumerator dataEnum1 = EffectDataDic.GetEnumerator() as IDictionaryEnumerator; dataEnum1.MoveNext(); )
        {
            var data = dataEnum1.Value as RsSkelEffectData;
            if (data != null)
            {
                for (IDictionaryEnumerator dataEnum2 = data.UniqueInfoDic.GetEnumerator() as IDictionaryEnumerator; dataEnum2.MoveNext(); )
                {
                    var info = dataEnum2.Value as RsSkelEffectInfo;
                    if (info != null)
                    {
                        info.UpdateTransform(this);
                    }
                }
            }
            else
            {
                if (removeKeyList == null)
                {
                    removeKeyList = new List<string>();
                }
                removeKeyList.Add(dataEnum1.Key as string);
            }
        }

        if (removeKeyList != null)
        {
            foreach (string key in removeKeyList)
            {
                EffectDataDic.Remove(key);
            }
        }
    }

    /// <summary>
    /// Marks both sides for reset, applies colors, then sets hair, face and clothes skins on every
    /// skeleton. Only the clothes call passes reset true, and it comes last.
    /// </summary>
    public void SetLook(ICharLook look)
    {
        IsResetAtFrontDir = true;
        IsResetAtBackDir = true;

        SetLookColor(look);

        if (look.UsePartsSkin())
        {
            for (int i = 0; i < Skeletons.Length; ++i)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.hair, look.GetSkinName(SkeletonRenderer.eParts.hair), false);
                    Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.face, look.GetSkinName(SkeletonRenderer.eParts.face), false);
                    Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.clothes, look.GetSkinName(SkeletonRenderer.eParts.clothes), true);
                }
            }
        }
    }

    /// <summary>
    /// For each of the five dyeing types, sets the color kind and the compare color on every
    /// skeleton, then calls SettingLayerColor once per skeleton.
    /// </summary>
    public void SetLookColor(ICharLook look)
    {
        if (look.UseDyeingColor())
        {
            for (int i = 0; i < Skeletons.Length; ++i)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].SetColorKind(Spine.Attachment.eDyeingType.Eye, look.GetColorKindType(Spine.Attachment.eDyeingType.Eye));
                    Skeletons[i].SetColorKind(Spine.Attachment.eDyeingType.Hair, look.GetColorKindType(Spine.Attachment.eDyeingType.Hair));
                    Skeletons[i].SetColorKind(Spine.Attachment.eDyeingType.Body, look.GetColorKindType(Spine.Attachment.eDyeingType.Body));
                    Skeletons[i].SetColorKind(Spine.Attachment.eDyeingType.CA, look.GetColorKindType(Spine.Attachment.eDyeingType.CA));
                    Skeletons[i].SetColorKind(Spine.Attachment.eDyeingType.CB, look.GetColorKindType(Spine.Attachment.eDyeingType.CB));
                    Skeletons[i].SetCompareColor(Spine.Attachment.eDyeingType.Eye, look.GetDyeingColor(Spine.Attachment.eDyeingType.Eye));
                    Skeletons[i].SetCompareColor(Spine.Attachment.eDyeingType.Hair, look.GetDyeingColor(Spine.Attachment.eDyeingType.Hair));
                    Skeletons[i].SetCompareColor(Spine.Attachment.eDyeingType.Body, look.GetDyeingColor(Spine.Attachment.eDyeingType.Body));
                    Skeletons[i].SetCompareColor(Spine.Attachment.eDyeingType.CA, look.GetDyeingColor(Spine.Attachment.eDyeingType.CA));
                    Skeletons[i].SetCompareColor(Spine.Attachment.eDyeingType.CB, look.GetDyeingColor(Spine.Attachment.eDyeingType.CB));
                    Skeletons[i].SettingLayerColor();
                }
            }
        }
    }

    public void SetPartsSkin(SkeletonRenderer.eParts partsEnum, string skinName, bool reset)
    {
        for (int i = 0; i < Skeletons.Length; ++i)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].SetPartsSkin(partsEnum, skinName, reset);
            }
        }
    }

    /// <summary>
    /// 특정 ANI의 Attached skin 변경
    /// </summary>
    private string CurrentAttachedSkin = string.Empty;

    /// <summary>
    /// Animation name to attached skin, read by SetAniState on each request.
    /// </summary>
    private Dictionary<string, string> AniStateToAttachedSkin = new Dictionary<string, string>();

    public void ClearAttachedSkinAtAniState()
    {
        AniStateToAttachedSkin.Clear();
    }
    public void SetAttachedSkinAtAniState(Ref_AnimationLists aniState, string attachedSkinName)
    {
        SetAttachedSkinAtAniState(RsEnum.Ref_AnimationLists_GetName(aniState), attachedSkinName);
    }
    /// <summary>
    /// A null or empty skin removes the mapping; a null or empty animation name is ignored.
    /// </summary>
    public void SetAttachedSkinAtAniState(string aniStateName, string attachedSkinName)
    {
        if (string.IsNullOrEmpty(aniStateName))
            return;

        if (string.IsNullOrEmpty(attachedSkinName) == false)
        {
            AniStateToAttachedSkin[aniStateName] = attachedSkinName;
        }
        else
        {
            if (AniStateToAttachedSkin.ContainsKey(aniStateName))
            {
                AniStateToAttachedSkin.Remove(aniStateName);
            }
        }
    }

    /// <summary>
    /// Depth is advanced by reference: tracked effects get consecutive orders, and the next value
    /// is stored for future effects. For example, depth 10 with two tracked effects gives them 10
    /// and 11, stores 12 for future effects, and leaves the caller's depth at 13.
    /// </summary>
    public void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        EffectSortingLayerName = sortinglayerName;
        if (EffectDataDic.Count > 0)
        {
            for (IDictionaryEnumerator dataEnum1 = EffectDataDic.GetEnumerator() as IDictionaryEnumerator; dataEnum1.MoveNext(); )
            {
                var data = dataEnum1.Value as RsSkelEffectData;
                if (data != null)
                {
                    for (IDictionaryEnumerator dataEnum2 = data.UniqueInfoDic.GetEnumerator() as IDictionaryEnumerator; dataEnum2.MoveNext(); )
                    {
                        var info = dataEnum2.Value as RsSkelEffectInfo;
                        if (info != null && info.effectControl != null)
                        {
                            info.effectControl.SettingSortingOrder(sortinglayerName, depth++);
                        }
                    }
                }
            }
        }
        EffectSortingOrder = depth++;
    }

    /// <summary>
    /// Applies the tint to every skeleton, visible or hidden.
    /// </summary>
    public void SetTintColor(Color tintColor)
    {
        for (int i = 0; i < Skeletons.Length; ++i)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].TintColor = tintColor;
            }
        }
    }
}
