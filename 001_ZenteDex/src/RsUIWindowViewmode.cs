/*
 * Window that shows the field view mode controls and exposes itself through a static Get set when
 * it awakes. When its show action finishes, it switches its sub-state to match ObjectManager's
 * current mode: normal, flat or carpet. SetViewMode reapplies the current mode by calling
 * ObjectManager's setter for that same mode, which is what RsTask_SetLastViewmode relies on.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowViewmode : RsUIWindow
{
    static RsUIWindowViewmode instance;
    /// <summary>
    /// Holds the most recently awoken instance; null before any instance awakes.
    /// </summary>
    public static RsUIWindowViewmode Get { get { return instance; } }

    public RsUISubState SubState;

    public void SetSubsState(eRsUISubState state)
    {
        // Compares against the last state's name string, so the state is not set again when it is
        // already current.
        if (SubState.LastSubStateName != state.ToString())
        {
            SubState.SetState(state);
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        instance = this;
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        CheckCurrentViewMode();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }

    void CheckCurrentViewMode()
    {
        // Any other mode leaves the sub-state unchanged. Unlike SetSubsState, this sets the state
        // even when it is already current.
        switch (ObjectManager.instance.CurrentViewMode)
        {
            case ViewModeType.NORMAL:
                SubState.SetState(eRsUISubState.NormalMode);
                break;
            case ViewModeType.FLAT:
                SubState.SetState(eRsUISubState.FlatMode);
                break;
            case ViewModeType.CARPET:
                SubState.SetState(eRsUISubState.CarpetMode);
                break;
        }
    }

    public void SetViewMode()
    {
        // Does nothing when ObjectManager has no instance.
        if (ObjectManager.instance != null)
        {
            if (ObjectManager.instance.CurrentViewMode == ViewModeType.NORMAL)
            {
                ObjectManager.instance.SetViewMode_Normal();
            }
            else if (ObjectManager.instance.CurrentViewMode == ViewModeType.CARPET)
            {
                ObjectManager.instance.SetViewMode_Carpet();
            }
            else if (ObjectManager.instance.CurrentViewMode == ViewModeType.FLAT)
            {
                ObjectManager.instance.SetViewMode_Flat();
            }
        }
    }
}
