using UnityEngine;

/// <summary>
/// Field balloon that passes a state to its optional RsUISubState, with false as the second
/// argument.
/// </summary>
public class RsUIUILinkBalloon : RsUIFieldBalloon
{
    public RsUISubState SubState;

    public void SetState(eRsUISubState state)
    {
        if(SubState != null)
        {
            SubState.SetState(state, false);
        }
    }
}
