/*
 * Switches the player's home to a field other than the current one. ChangeField picks another
 * field from the home's field list and queues the _Field_Change coroutine through RsTask. The
 * coroutine sends a field-change request and waits for the reply; the response handler stores the
 * new current field ID when the result is SUCCESS. The coroutine then shows a loading window,
 * rebuilds the scene from the home's current field and hides the loading window. If no other field
 * exists, nothing is requested and an error is logged.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using System.Collections;


public class RsUIFieldListHandler : MonoBehaviour
{
    public void ChangeField ()
    {
        DoChange();
    }
    
    void DoChange ()
    {
        // A null result means the home has no field besides the current one.
        ZenteDex.GameContext.CDField field = GetOtherField();
        if (field != null) {
            RsTask.Get.Request(_Field_Change( field.Field_ID ), 100, 0);
        }
        else {
            RsDebug.LogError( eRsDebug.Field, gameObject, " Cannot find other field." );
        }
    }
    
    /// <summary>
    /// Returns the first field in list order whose Field_ID differs from the current one. With
    /// fields A (current), B and C it returns B. It returns null for an empty list or a list
    /// holding only the current field.
    /// </summary>
    CDField GetOtherField ()
    {
        int current = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;
        List<CDField> fields = RsGlobalUserMgr.Get.MyData.Home.GetFieldList();
        
        foreach( CDField field in fields ) {
            if (field.Field_ID != current) {
                return field;
            }
        }

        return null;
    }

    IEnumerator _Field_Change ( int Field_ID )
    {
        // The wait window is opened under the key "_Field_Change", and the same key is used to
        // close it once the response has arrived.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Field_Change", true);
        
        REQ_FIELD_CHANGE RequestFieldChange = new REQ_FIELD_CHANGE();
        RequestFieldChange.Field_Key = Field_ID;
        // OnRes_FieldChange runs with the reply before this yield finishes, so CurrentFieldID is
        // already updated when CurrentField is read below.
        yield return RsNetwork.Get.Request<RES_FIELD_CHANGE>(RequestFieldChange, OnRes_FieldChange);
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Field_Change", false);
        
        RsUIGlobalCommon.Get.InitLoadingUI(eRsSceneType.MainRoom, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random );

        yield return RsTask.StartCoroutine( RsUIGlobalCommon.Get._Waiting_LoadingWindow_Show() );
        
        CDField field = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if(field != null) {
            // Existing field objects are cleared before the new field is set up on top of them.
            ObjectManager.instance.ResetField();

            yield return RsTask.StartCoroutine( new RsTask_SettingField( field, eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet, null, null, null ) );
        }

        yield return RsTask.StartCoroutine( RsUIGlobalCommon.Get._Waiting_LoadingWindow_Hide() );
        yield return null;
    }
    
    /// <summary>
    /// On any non-SUCCESS result it logs the result and returns NextExecute without touching the
    /// home data. On SUCCESS it copies the response's Field_ID into CurrentFieldID and returns
    /// PassThrough.
    /// </summary>
    public eCommonResponse OnRes_FieldChange( Ref_CmdResult cmdResult, RES_FIELD_CHANGE data, EventArgs args )
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) {
            RsDebug.LogError( eRsDebug.Field, gameObject, cmdResult + ToString() );
            return eCommonResponse.NextExecute;
        }
        
        RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID = data.Field.Field_ID;
        return eCommonResponse.PassThrough;
    }    
}
