/*
 * Shows and hides a prefab described by AttachInfo, with optional delays and an automatic hide.
 * ShowAction enables it and, if AutoHideSeconds is positive, schedules a hide. HideAction disables
 * it after HideWaitSeconds. Every frame Update despawns it once the disable tween has finished,
 * and disabling this component disables the prefab instantly.
 */
using UnityEngine;

using ZenteDex;

public class RsUIPanelAttachHandler : MonoBehaviour
{
    public RsUIPrefabAttachInfo AttachInfo = new RsUIPrefabAttachInfo();
    public float ShowWaitSeconds = 0;
    public float HideWaitSeconds = 0;
    public float AutoHideSeconds = 0;
    
    protected bool doHideInvoke = false;
    
    private void Awake ()
    {
        // Falls back to this object's transform when no attach point was set in the inspector.
        if (AttachInfo.AttachTrans == null) {
            AttachInfo.AttachTrans = transform;
        }
    }
    
    public void ShowAction ()
    {
        if (ShowWaitSeconds <= 0) {
            Do_ShowAction();
        }
        else {
            Invoke( "Do_ShowAction", ShowWaitSeconds );
        }
    }
    
    protected void Do_ShowAction ()
    {
        AttachInfo.SelfEnable();
        
        if (AutoHideSeconds > 0) {
            // The auto-hide timer starts when the prefab is actually shown. With ShowWaitSeconds 1
            // and AutoHideSeconds 3, the hide comes 4 seconds after ShowAction.
            Invoke( "Do_HideAction", AutoHideSeconds );
        }
    }
    
    public void HideAction ()
    {
        if (HideWaitSeconds <= 0) {
            Do_HideAction();
        }
        else {
            Invoke( "Do_HideAction", HideWaitSeconds );
        }
    }
    
    protected void Do_HideAction ()
    {
        AttachInfo.SelfDisable();
    }
    
    private void Update ()
    {
        if(AttachInfo.IsSelfDisableTweenFinished()) {
            AttachInfo.Despawn();
        }
    }

    private void OnDisable()
    {
        AttachInfo.SelfDisableInstant();
    }
}
