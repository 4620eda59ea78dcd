/*
 * Applies a field's room skin items through ObjectManager as one task, passing the edit-mode flag,
 * then waits one end of frame; a null field is logged and the task still finishes after the wait.
 */
using System.Collections;
using UnityEngine;
using ZenteDex.GameContext;

public class RsTask_SettingFieldEnviroment : RsTask_Base
{
    /* Context Field */
    private CDField mField;
    private bool isEditMode;

    public RsTask_SettingFieldEnviroment(CDField enviro, bool isEditMode = false) {
        m_MyTaskAmount = 100;
        mField = enviro;
        this.isEditMode = isEditMode;
    }

    public override IEnumerator _DoTask(RsProgressPrint print) { 
        if(mField != null) {
            ObjectManager.instance.SetRoomSkinItems(mField,isEditMode);
        } else {
            RsDebug.LogError("RsTask_SettingFieldEnviroment : ZoneList is null");
        }

        yield return new WaitForEndOfFrame();
    }


    public override string DebugString() {
        return string.Format("RsTask_SettingRoomEnviroment()");
    }
}
