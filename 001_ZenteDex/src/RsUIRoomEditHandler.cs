/*
 * Handles clicks on room-edit buttons by switching on the inspector-set type and calling
 * ObjectManager, RsFieldSkinManager and the bottom edit window. During a tutorial the button is
 * disabled on enable. Clicks then pass only when the tutorial manager allows them or this object's
 * name is the tutorial's target button. After a click that passes during a tutorial, the target
 * button names are cleared. Types with no case in the switch perform no action.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

//RoomEdit창에 있는 버튼의 핸들러
public class RsUIRoomEditHandler : MonoBehaviour
{
    [System.Serializable]
    public enum RoomEditButtonType
    {
        Confirm,
        Cancel,
        ItemInfo,
        Sell,
        Keep,
        RollBack,
        EditComplete,
        Flip,
        EDITSKIN,
        FLOORSKIN,
        WALLSKIN,
        BACKGROUNDSKIN,
        Confirm_CircleUI,
    }
    public RoomEditButtonType type;
    /// <summary>
    /// Client key of the focused field object. It is refreshed on a click only while an object is
    /// attached, so otherwise it keeps the value from an earlier click or Confirm.
    /// </summary>
    private long FieldObject_ClientKey;

    void OnEnable()
    {
        if (Constants.IsStartTutorial)
        {
            // The button starts disabled during a tutorial, and nothing in this class enables it
            // again.
            gameObject.GetComponent<RsUIButton>().isEnabled = false;
        }
    }

    void OnClick ()
    {
        //튜토리얼 클릭가능한지 체크
        if (IsClickPossible() == false)
            return;

        // The key is read before the switch so that ItemInfo and Sell act on the currently focused
        // object.
        if (ObjectManager.instance.attachObject != null) FieldObject_ClientKey = RsUIMode.WindowRoomBottomEdit.FocusedFieldObjectClientKey;
        
        RsDebug.Log(eRsDebug.ByTed, "--- OnClick : " + type + " ---");
        switch(type) {
            case RoomEditButtonType.Confirm:
                Confirm();
                ObjectManager.instance.tempObjectClientKey = 0;

                break;
            case RoomEditButtonType.Confirm_CircleUI:
                Confirm();
                ObjectManager.instance.tempObjectClientKey = 0;
                // Confirms like the plain Confirm button, then returns the bottom window to its
                // shown sub-state.
                RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.Window_Show);
                break;
            case RoomEditButtonType.Cancel:
                // In skin edit, the skin change is canceled and the focused key reset before the
                // object edit is canceled. Slots are hidden and the window is shown again either
                // way.
                if (RsFieldSkinManager.instance.isShowSkinEdit)
                {
                    RsFieldSkinManager.instance.CancelSkinEdit();
                    RsUIMode.WindowRoomBottomEdit.SetFocusedItemClientKey(0);
                }
                ObjectManager.instance.EditCancel();
                RsFieldSkinManager.instance.HideAllSlots();
                
                RsUIMode.WindowRoomBottomEdit.SetSubState( eRsUISubState.Window_Show );
                
                break;
            case RoomEditButtonType.ItemInfo:
                RsUIMode.WindowRoomBottomEdit.ShowItemInfo( FieldObject_ClientKey );
                break;
            case RoomEditButtonType.Sell:
                RsUIMode.WindowRoomBottomEdit.Call_Room_Popup_Sell( FieldObject_ClientKey );
                break;
            case RoomEditButtonType.Keep:
                ObjectManager.instance.ItemKeep();
                break;
            case RoomEditButtonType.RollBack:
                RsUIMode.WindowRoomBottomEdit.CallPopup_RollBack();
                break;
            case RoomEditButtonType.EditComplete:
                // Skin edits are confirmed before object edits are completed and the window is
                // told editing is done.
                RsFieldSkinManager.instance.ConfirmSkinEdit();
                ObjectManager.instance.AllEditComplete();
                RsUIMode.WindowRoomBottomEdit.OnEdit_Complete();
                RsFieldSkinManager.instance.HideAllSlots();
                break;
            case RoomEditButtonType.Flip:
                ObjectManager.instance.FlipAttatchObject();
                // The attached object is passed to the request window after the flip, so it sees
                // the flipped state.
                RsUIMode.WindowRequestMain.CheckChangeAnimObject(ObjectManager.instance.attachObject);                
                break;
            case RoomEditButtonType.EDITSKIN:
                SetEditSkinMode();
                break;
        }

        //튜토리얼 체크
        if (Constants.IsStartTutorial)
        {
            // The target names are cleared after the action, so the same target cannot match a
            // later click.
            Constants.TUTO_Target_ButtonName = string.Empty;
            RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
        }
    }

    /// <summary>
    /// Switches the window to the SkinEdit sub-state, limits the inventory to skin items with the
    /// arguments given, then shows slots based on the zone count.
    /// </summary>
    void SetEditSkinMode()
    {
        RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);
        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(false, Type_ItemPlaceSkinType.Max, true);
        RsFieldSkinManager.instance.CheckZoneCountAndShowSlots();
    }
    /// <summary>
    /// In skin edit this ends skin mode. Otherwise it saves the attached object's position, reports
    /// the move to the window and clears the attachment. In every case, slots are hidden and the
    /// inventory is refreshed.
    /// </summary>
    private void Confirm()
    {
        if (RsFieldSkinManager.instance.isShowSkinEdit)
            ObjectManager.instance.EndEditSkinMode();
        else
        {
            if (ObjectManager.instance.attachObject != null)
            {
                if (ObjectManager.instance.attachObject.contextData != null)
                {
                    FieldObject_ClientKey = ObjectManager.instance.attachObject.contextData.FieldObject_ClientKey;

                    // The position is saved and contextData is passed to the window before
                    // ClearAttatchObject, because both steps read attachObject.
                    ObjectManager.instance.SaveEditPosition(false);
                    RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectMove(FieldObject_ClientKey, ObjectManager.instance.attachObject.contextData);
                    ObjectManager.instance.ClearAttatchObject();

                    RsDebug.Log(eRsDebug.Editor, "--- Confirm End---");
                }
                else
                {
                    RsDebug.LogError("RsUIRoomEditHandler.Confirm [ attachobject.contextData is null ]");
                }
            }
        }
        RsFieldSkinManager.instance.HideAllSlots();
        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUI(true);
    }

    /// <summary>
    /// 튜토리얼에서 클릭가능한 타이밍인지 확인하여 받아온다
    /// </summary>
    private bool IsClickPossible()
    {
        //튜토리얼 클릭가능한지 체크
        if (Constants.IsStartTutorial && RsTutorialManager.GET != null)
        {
            // A moving tutorial camera blocks every click, whatever the button.
            if(RsTutorialManager.GET.OnCameraMoving)
            {
                return false;
            }

            RsDebug.Log(eRsDebug.ByTed, "Button Name : " + this.gameObject.name);
            //튜토리얼중에는 타겟이 아닌 버튼을 클릭하면 리턴한다
            RsTutorialManager.GET.CheckTutorial_ButtonClick(this.gameObject.name);
            // CheckTutorial_ButtonClick has already run with this object's name. If clicks are not
            // stopped, any button passes; if they are, only the button whose name equals
            // TUTO_Target_ButtonName passes. Outside a tutorial, or with no tutorial manager,
            // every click passes.
            if (!RsTutorialManager.GET.IsStopClick)
            {
                return true;
            }
            else if(Constants.TUTO_Target_ButtonName.Equals(this.gameObject.name))
            {
                return true;
            }
            else
            {
                return false;
            }
               
        }
        return true;
    }
}
