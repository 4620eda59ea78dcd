/*
 * Confirmation popup for buying more slots in the inventory, market or dress room. Each Show
 * method fills the shared CDPopupExtend context and stores the matching request factory in
 * onButtonExtendPacketProcess. It then shows the window, or closes it when the context reports
 * nothing to extend. OnButton_Extend checks the price and asks for confirmation when paying with
 * cash before running the stored factory through RsTask. OnHideBefore clears the factory.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDPopupExtend))]
public class RsUIWindowPopupExtend : RsUIWindow
{  
    public delegate IEnumerator _OnButtonExtend();
    /// <summary>
    /// Set by each Show method and cleared in OnHideBefore; calling it yields the coroutine for the
    /// extend request.
    /// </summary>
    private _OnButtonExtend onButtonExtendPacketProcess = null;

    protected override void OnAwakeUI()
    { }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        onButtonExtendPacketProcess = null;
    }

    public void ShowInventoryExtendWindow(string NoticeMessage = null)
    {
        // The inventory variant passes the player's current inventory expand id into the context.
        CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID, NoticeMessage);

        SetContext(CDPopupExtend.Get);

        onButtonExtendPacketProcess = RsRequest._Inven_Extend;

        // The factory is already assigned at this point, even when the window closes instead of
        // showing.
        if (!CDPopupExtend.Get.IsSetExtend)
        {
            CloseWindow();
        }
        else
        {
            ShowWindow();
        }
    }

    public void ShowMarketExtendWindow(string NoticeMessage = null)
    {
        CDPopupExtend.Get.SetMarketExtendContext(NoticeMessage);

        SetContext(CDPopupExtend.Get);

        onButtonExtendPacketProcess = RsRequest._Market_Open_Slot;

        if (!CDPopupExtend.Get.IsSetExtend)
        {
            CloseWindow();
        }
        else
        {
            ShowWindow();
        }
    }
    
    public void ShowDressRoomExtendWindow(string NoticeMessage = null)
    {
        CDPopupExtend.Get.SetDressRoomExtendContext(NoticeMessage);
        SetContext(CDPopupExtend.Get);

        onButtonExtendPacketProcess = RsRequest._DressRoom_Inven_Extend;
        if (!CDPopupExtend.Get.IsSetExtend)
        {
            CloseWindow();
        }
        else
        {
            ShowWindow();
        }
    }
    public void OnButton_Extend()
    {
        Ref_PriceType ePriceType = CDPopupExtend.Get.CurrPriceType;
        // When this is false, a not-enough message for the price type is shown and nothing is
        // sent.
        bool IsEnoughValue = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(ePriceType, CDPopupExtend.Get.ExtendPrice, true);
        if (IsEnoughValue)
        {
            switch (ePriceType)
            {
                // Cash opens a message box with the price and the price type's display name;
                // Res_Extend sends the request only on BUTTON1.
                case Ref_PriceType.CASH:
                    {
                        DBC_PriceType tData = DBC_PriceType.GetData((int)ePriceType);
                        // A missing price-type row logs and returns without asking or sending.
                        if (tData == null)
                        {
                            RsDebug.LogError("RsUIWindowPopupExtend.OnButton_Extend() DBC_PriceType.GetData({0}) is null", ePriceType);
                            return;
                        }
                        RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_Extend, CDPopupExtend.Get.ExtendPrice, tData.Name);
                    }
                    break;

                default:
                    // Other price types send the request at once, without confirmation.
                    _OnButtonExtendPacketProcess();
                    break;
            }
            
        }
        else
        {
            RsUtil.ShowNotEnoughValueMsgBox(ePriceType);
        }
    }
    
    private void Res_Extend(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.BUTTON1:
                _OnButtonExtendPacketProcess();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Invokes the factory to get a fresh enumerator for each press and hands it to
    /// RsTask.Get.Request; a null factory only logs a warning.
    /// </summary>
    private void _OnButtonExtendPacketProcess()
    {
        if (onButtonExtendPacketProcess != null)
        {
            RsTask.Get.Request(onButtonExtendPacketProcess());
        }
        else
        {
            RsDebug.LogWarning("RsUIWindowPopupExtend._OnButtonExtend delegateFunc is Null!");
        }
    }
}
