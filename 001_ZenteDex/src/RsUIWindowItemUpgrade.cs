/*
 * Runs the start of an upgrade on a placed field object. The window fills its screen from
 * CDItemUpgrade, checks the price, and sends the begin-upgrade request to one of two server kinds.
 * OpenItemUpgradeUI stores the object and fills the info block and the material slots gathered in
 * OnAwakeUI, so OnAwakeUI must run first. The start button pays through the user's profile and,
 * for cash, asks for confirmation before it queues the request coroutine. On success, either
 * response handler updates user data, sets the object's upgrade progress balloon and begins Room
 * mode.
 */
using System.Collections;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


[ContextLink(typeof(CDItemUpgrade))]
public class RsUIWindowItemUpgrade : RsUIWindow
{
    public RsUICommonItemInfo m_TopDataInfo;

    RsUIItemMaterialSlot[] m_ItemMaterialSlots;

    private CDFieldObject currentObject;

    public GameObject[] OddPosition;
    public GameObject[] EvenPosition;

    /// <summary>
    /// Set to true when the window hides and back to false after a successful open. OnShowAfter
    /// uses it to fill the screen again when the window returns.
    /// </summary>
    private bool IsHideWindow = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        m_ItemMaterialSlots = GetComponentsInChildren<RsUIItemMaterialSlot>();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // The screen is reopened with IsOnlyUpdate set to true, so the data and slots are
        // refreshed but Upgrade_Ready mode is not begun a second time.
        if (IsHideWindow
            && currentObject != null)
        {
            OpenItemUpgradeUI(currentObject, true);
        }
    }

    protected override void OnHideAfter()
    {
        // The room character and the friend avatars are turned back on only when neither
        // Craft_Select nor Upgrade_Ready mode is still active.
        if (RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Upgrade_Ready) == false)
        {
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;

            if (RsFriendAvatarManager.GET != null)
            {
                RsFriendAvatarManager.GET.SetActiveAll(true);
            }
        }
        IsHideWindow = true;
    }

    public void UpdateUIByItemChange()
    {
        CDItemUpgrade.Get.UpdateUIByItemChange(m_ItemMaterialSlots);
    }

    public void OpenItemUpgradeUI(CDFieldObject CraftingObject, bool IsOnlyUpdate = false)
    {
        if (CraftingObject != null)
        {
            currentObject = CraftingObject;

            // currentObject is kept even when the item has no data or cannot be upgraded. In those
            // cases the screen is not filled and IsHideWindow keeps its old value.
            if (CraftingObject.ItemData != null)
            {
                if (CraftingObject.ItemData.Upgradeable == false)
                {
                    return;
                }

                CDItemUpgrade.Get.SetItemUpgradeUI(CraftingObject, m_TopDataInfo, m_ItemMaterialSlots);
                SetContext(CDItemUpgrade.Get);

                if (!IsOnlyUpdate)
                {
                    RsUIMode.Begin(eRsUIMode.Upgrade_Ready);
                }

                IsHideWindow = false;
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIWindowItemUpgrade.OpemItemUpGradeUI() CraftingObject is Null");
        }
    }

    /// <summary>
    /// Shows the message for the first check that fails, materials before decoration point range.
    /// When both checks pass, no message appears.
    /// </summary>
    public void OnButton_Impossible_Upgrade()
    {
        if (CDItemUpgrade.Get.EnoughMaterial == false)
        {
            RsString.MsgBox(Ref_MessageBox.ItemUpgrade_Failed);
        }
        else if (CDItemUpgrade.Get.IsRangeDecoPoint == false)
        {
            RsString.MsgBox(Ref_MessageBox.Item_Upgrade_Deco_Failed);
        }
    }


    public void OnButton_Start_Upgrade()
    {
        if (currentObject == null)
        {
            RsDebug.LogError("RsUIWindowItemUpgrade.OnButton_Start_Upgrade() RsPlacementObject is Null!");
            return;
        }

        if (CDItemUpgrade.Get.NextItemData == null)
        {
            RsDebug.LogError("RsUIWindowItemUpgrade.OnButton_Start_Upgrade() CDItemUpgrade.Get.NextItemData is Null!");
            return;
        }

        Ref_PriceType priceType = CDItemUpgrade.Get.NextItemData.BuyPriceType;
        // The upgrade goes on only when PaymentPrice returns true for the next grade's price type
        // and value. Otherwise the not-enough message for that price type is shown and nothing is
        // sent.
        bool IsValrinorTravel = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, CDItemUpgrade.Get.NextItemData.BuyPriceValue);

        if (IsValrinorTravel)
        {
            // For cash, a confirmation box shows the price and the price type's name, and
            // Msg_UpgradeItem queues the request only on OK. Other price types queue the request
            // at once.
            if (priceType == Ref_PriceType.CASH)
            {
                DBC_PriceType priceName = DBC_PriceType.GetData((int)priceType);
                if (priceName == null)
                {
                    RsDebug.LogError("OnButton_Start_Upgrade() DBC_PriceType.GetData({0}) is null", priceType);
                    return;
                }

                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Msg_UpgradeItem,
                    CDItemUpgrade.Get.NextItemData.BuyPriceValue,
                    priceName.Name);
            }
            else
            {
                RsTask.Get.Request(_UpgradeItem());
            }
        }
        else
        {
            RsUtil.ShowNotEnoughValueMsgBox(priceType);
        }
    }

    void Msg_UpgradeItem(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.OK:
                {
                    RsTask.Get.Request(_UpgradeItem());
                }
                break;

            default:
                break;
        }
    }

    IEnumerator _UpgradeItem()
    {
        // Two server paths. The Valrinor path sends the target item of the next grade; the other path
        // sends the field id and the object key.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            DBC_ItemData beginItemData = currentObject.ItemData;
            if (beginItemData != null)
            {
                BeginUpgradeFieldObjectReq req = new BeginUpgradeFieldObjectReq();
                req.fieldObjectId = currentObject.FieldObject_UniqueKey;
                // The target is the item of the same group one grade higher. For example, a grade
                // 2 object asks for the grade 3 item of its group.
                req.targetItemId = RsNetGameData.Get.GetNextGradeItemID(beginItemData.ItemGroupId, beginItemData.Grade + 1);

                yield return RsNetwork.Get.RequestValrinor<BeginUpgradeFieldObjectRes>(req, Res_ItemUpgrade_Valrinor);
            }
            else
            {
                RsDebug.LogError(eRsDebug.Network, "RsUIWindowItemUpgrade._UpgradeItem [ DBC_ItemData is null. ItemID = {0} ]", currentObject.Item_ID);
            }
        }
        else
        {
            REQ_ITEM_UPGRADE req = new REQ_ITEM_UPGRADE();
            req.FieldObject_Uniquekey = currentObject.FieldObject_UniqueKey;
            req.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;

            yield return RsNetwork.Get.Request<RES_ITEM_UPGRADE>(req, Res_ItemUpgrade_Client);
        }
    }

    public eCommonResponse Res_ItemUpgrade_Valrinor(Ref_CmdResult cmdResult, BeginUpgradeFieldObjectRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Any failure returns NextExecute and leaves user data, the balloon and the mode
        // unchanged.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgrade(res);

        if (RsUIPanelFieldBalloon.Get != null)
        {
            RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(currentObject, false, true);
        }

        RsUIMode.Begin(eRsUIMode.Room);
        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_ItemUpgrade_Client(Ref_CmdResult cmdResult, RES_ITEM_UPGRADE res, System.EventArgs args)
    {
        // Connection failures return PassThrough before the success check. Any other failure
        // returns NextExecute, and only SUCCESS reaches the update below.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT
            || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgrade(res);

        if (currentObject != null)
        {
            // On this path the upgrade end time comes from the response's growth time and is set
            // before the balloon is updated.
            currentObject.SetUpgradeEndTime(res.GrowthTime);

            if (RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(currentObject, false, true);
            }
        }

        RsUIMode.Begin(eRsUIMode.Room);
        return eCommonResponse.PassThrough;
    }
}
