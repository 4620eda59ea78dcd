using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// The object that carries a RsSkelAnimControl and hears its animation events.
/// </summary>
public interface ISkelAnimOwner
{
    bool IsAllowWaitState { get; }
    bool IsCashingMode { get; }
    bool IsCashingClearAtReset { get; }
    int CashingKind { get; }
    int CashingInstID { get; }
    RsSkelAnimControl GetSkelAnimControl();
    GameObject MyObject();
    MonoBehaviour MyMonoBehaviour();
    Vector3 GetLocalScale();
    void SetLocalScale(Vector3 scale);
    void OnSkelAnimEvent(eSkelAnimEvent animEvent, Ref_AnimationLists prevState, Ref_AnimationLists nextState);
}
