/*
 * Shows the production progress of one placed farm object, anchored at the object's ProgressTrans
 * through the field-position base class and bound to its CurrentFarm context. While enabled, it
 * listens to global input and UI clicks. It closes on an outside click, a long-touch-out, a drag,
 * completion, or a tap on anything but a producing farm; a tap on a producing farm re-targets it
 * instead. Immediate harvest may first ask for payment confirmation.
 */
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDFarm))]
public class RsUIWindowFarmingProgress : RsUIWindowFieldPos
{
    /// <summary>
    /// Object whose farm is shown; set only by ShowFarmInfo and cleared when the window hides, so
    /// harvest and updates do nothing after hiding.
    /// </summary>
    private RsPlacementObject OwnerObject = null;

    /// <summary>
    /// Status captured when the window was shown, so that only a change to Complete closes it.
    /// </summary>
    private ZenteDex.GameContext.CDFarm.eStatus LastFarmStatus =
        ZenteDex.GameContext.CDFarm.eStatus.None;

    /// <summary>
    /// Pending payment confirmation box, or null; the box's own callback clears it.
    /// </summary>
    private RsUIMessageBox MsgBox_CasyPayAsk = null;

	#region Functions

    public void ShowFarmInfo(RsPlacementObject placementObject)
    {
        // If the object has no context or no current farm, nothing changes and the window keeps
        // its previous target.
        if (placementObject.contextData != null)
        {
            if (placementObject.contextData.CurrentFarm != null)
            {
                OwnerObject = placementObject;
                SetContext(placementObject.contextData.CurrentFarm);
                SetPosByFieldTrans(placementObject.ProgressTrans, Vector3.zero);
                LastFarmStatus = placementObject.contextData.CurrentFarm.CurrentStatus;

                ShowWindow();
            }
        }
    }

    public void CloseFarmInfo()
    {
        CloseWindow();
    }

    public bool IsMyOwnerObject(RsPlacementObject placementObject)
    {
        // This is a reference comparison, so it is true only for the exact object passed to the
        // last successful ShowFarmInfo.
        if (OwnerObject == placementObject)
            return true;
        return false;
    }

	#endregion

	#region Delegate 

	/// <summary>
	/// Subscriptions are paired with OnDisable so the static events do not call this window while
	/// it is disabled.
	/// </summary>
	protected void OnEnable()
	{
        RsInputManager.OnInputEvent += OnInputEvent;
        UICamera.onClickEvent += OnClickEvent;
	}

	protected void OnDisable()
	{
        RsInputManager.OnInputEvent -= OnInputEvent;
        UICamera.onClickEvent -= OnClickEvent;
	}

	protected void OnClickEvent(GameObject go)
	{
        if (Constants.IsStartTutorial)
            return;

        // GetComponentInParent also checks the clicked object itself; any click outside this
        // window's hierarchy closes it.
        RsUIWindow window = go.GetComponentInParent<RsUIWindow>();
        if (window != this)
        {
            CloseWindow();
        }
	}

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        if (Constants.IsStartTutorial)
            return;

        if (inputEvent == eRsInputEvent.OnLongTouchOut)
        {
            CloseWindow();
        }
        else if (inputEvent == eRsInputEvent.OnDragMove)
        {
            CloseWindow();
        }
        else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
        {
            // FieldDepthChecker에서 진행중인 상품을 오픈하지 않도록 하였음으로,
            // OnDown 에서 알려주도록 변경.

            bool isUIClose = true;

            // obj is expected to be the touched placement object; any other value, or null, leads
            // to closing.
            RsPlacementObject curObject = obj as RsPlacementObject;

            if (curObject != null)
            {
                if (curObject.contextData != null)
                {
                    // 생산 아이템
                    ZenteDex.GameData.DBC_ItemData itemData = curObject.contextData.ItemData;
                    if (itemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
                        itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
                    {
                        if (curObject.contextData.CurrentFarm.FarmData != null)
                        {
                            // Rs 처리. 사라, 판매 결정시 제외..
                            if (curObject.contextData.CurrentFarm.CurrentStatus == ZenteDex.GameContext.CDFarm.eStatus.Produce1 ||
                                curObject.contextData.CurrentFarm.CurrentStatus == ZenteDex.GameContext.CDFarm.eStatus.Produce2)
                            {
                                // Re-targets the window to the touched farm, even when a different
                                // farm was shown.
                                ShowFarmInfo(curObject);

                                isUIClose = false;
                            }
                        }
                    }
                }
            }

            if(isUIClose)
                CloseWindow();
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        OwnerObject = null;

        // MsgBox가 있다면. 제거.
        if (MsgBox_CasyPayAsk != null)
        {
            // The box is closed only while the global message box list still holds it.
            if (RsUIGlobalCommon.Get.IsHaveMsgBox(MsgBox_CasyPayAsk) == true)
            {
                MsgBox_CasyPayAsk.CloseMsgBox();
                MsgBox_CasyPayAsk = null;
            }
        }
    }

    // 즉시수확
    public void OnImmediateHarvest()
    {
        if (OwnerObject != null)
        {
            if (OwnerObject.contextData != null)
            {
                ZenteDex.GameContext.CDFarm currentFarm = OwnerObject.contextData.CurrentFarm;

                // With a pass value above zero, the player must confirm first; with a null farm or
                // a value of zero or less, completion is attempted directly.
                if (currentFarm != null && currentFarm.CurrentPassValue > 0)
                {
                    // F2P 우선 처리... 
                    ZenteDex.GameData.DBC_PriceType priceType =
                        ZenteDex.GameData.DBC_PriceType.GetData((int)currentFarm.FarmData.PassPriceType, true);

                    // The message shows the pass value and the price type's name; only an Ok
                    // result completes the harvest, and any result clears the stored box.
                    MsgBox_CasyPayAsk = RsString.MsgBox(
                        ZenteDex.GameData.Ref_MessageBox.Cash_Pay_Ask, (msgBox, result) =>
                        {
                            MsgBox_CasyPayAsk = null;

                            if (result == ZenteDex.GameData.Type_MessageBoxResult.Ok)
                            {
                                OnImmediateHarvestOk();
                            }
                        }, currentFarm.CurrentPassValue, priceType.Name);
                }
                else
                {
                    OnImmediateHarvestOk();
                }
            }
        }
    }

    private void OnImmediateHarvestOk()
    {
        if (Constants.IsStartTutorial)
        {
            // The window closes only when the completion call returns true; on false it stays
            // open.
            if (RsLocalFarming.Do_Farming_Complete(OwnerObject) == true)
            {
                this.CloseWindow();
            }
        }
        else
        {
            if (RsRequest.Do_Farming_Complete(OwnerObject) == true)
            {
                this.CloseWindow();
            }
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (OwnerObject != null)
        {
            if (OwnerObject.contextData != null)
            {
                if (OwnerObject.contextData.CurrentFarm != null)
                {
                    // Recomputes the farm's pass value on every UI update.
                    OwnerObject.contextData.CurrentFarm.UpdatePassValue(false);

                    // 생산 완료가 되면, UI 자동 닫기 처리...
                    if (LastFarmStatus != ZenteDex.GameContext.CDFarm.eStatus.Complete)
                    {
                        // For example, if the window was shown at Produce2, it closes on the first
                        // update that sees Complete; if it was shown already Complete, it stays
                        // open.
                        if (OwnerObject.contextData.CurrentFarm.CurrentStatus == ZenteDex.GameContext.CDFarm.eStatus.Complete)
                        {
                            CloseWindow();
                        }
                    }
                }
            }
        }
    }

	#endregion
}
