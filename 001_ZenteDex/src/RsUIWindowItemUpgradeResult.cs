/*
 * Shows the result of finishing an upgrade on a placed object, together with the crafting recipes
 * that the upgrade opened. Request_ItemUpgradeResult stores the object and craft type and queues
 * the complete-upgrade request for the active server kind. Each response handler then closes the
 * object's upgrade-finished balloon and applies the result to user data. It also fills
 * CDItemUpgradeResult from the updated field object and begins Upgrade_Result mode. When the
 * window shows, it lists the opened recipes and turns on sharing; OnButton_Share posts a game feed
 * entry built from the same list.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


[ContextLink(typeof(CDItemUpgradeResult))]
public class RsUIWindowItemUpgradeResult : RsUIWindow
{
    public RsUILayoutScrollView ItemUpgradeResultLayout;

    public RsUICommonItemInfo m_MainUpgradeItemSlot;

    public RsUIChildWidgetAlign m_MainAlign;

    /// <summary>
    /// The anchors of these widgets are refreshed after each successful result.
    /// </summary>
    public UIWidget[] m_UpdateAnchorList;
    /// <summary>
    /// These widgets are shown or hidden according to whether the upgrade opened any crafting.
    /// </summary>
    public UIWidget[] m_UpdateActiveList;

    private RsPlacementObject currentObject;
    private Ref_CraftType currentCraftingType;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        CDItemUpgradeResult.Get.IsBtnShare = true;

        // Fills the scroll view from OpenCraftingList. A null list leaves the layout as it was.
        UpdateLayoutScroll(CDItemUpgradeResult.Get.OpenCraftingList);

        EventExecuteUpdateInfo();
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }

    public void OnButton_Close()
    {
        RsUIMode.End(eRsUIMode.Upgrade_Result);
    }

    public void OnButton_Share()
    {
        List<ContentInfo> OpenContent = new List<ContentInfo>();

        // Each recipe gives one entry, which uses the first item id that the recipe makes. Recipes
        // with an empty id array are skipped, so three recipes with one empty array give two
        // entries.
        foreach (CDCraftingDetailSlot item in CDItemUpgradeResult.Get.OpenCraftingList)
        {
            if (item.dbcCraftingData.GetItemIdArray.Length > 0)
            {
                ContentInfo temp = new ContentInfo();
                temp.Type = Ref_OpenContentType.UPGRADE;
                temp.ID = item.dbcCraftingData.GetItemIdArray[0];
                OpenContent.Add(temp);
            }
        }

        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Upgrade(Ref_GameFeed.UPGRADE, CDItemUpgradeResult.Get.MainUpgradeItemSlot.ItemId, OpenContent);
    }

    /// <summary>
    /// Wraps each slot in its own draw-data item and lays out the scroll view with that count.
    /// Nothing changes if the layout or the list is null.
    /// </summary>
    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        if (ItemUpgradeResultLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> tempList = new List<RsUILayoutItem.DrawData>();

            for (int i = 0; i < DisplayItems.Count; i++)
            {
                tempList.Add(new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i]));
            }

            ItemUpgradeResultLayout.AutoSettingLayout(false, tempList.Count, tempList);
        }
    }

    public void Request_ItemUpgradeResult(RsPlacementObject CurrentObject, Ref_CraftType CraftingType, bool IsPass = false)
    {
        // The object and craft type are stored before the null check. A null object therefore also
        // clears the stored one, and no request is sent.
        currentObject = CurrentObject;
        currentCraftingType = CraftingType;

        if (null == currentObject)
        {
            RsDebug.LogError("RsUIWindowItemUpgradeResult.Request_ItemUpgradeResult() RsPlacementObject is Null!");
            return;
        }

        // The target id comes from the item's group and its grade plus one; grade 2 gives the
        // grade 3 item. It is worked out for both server kinds.
        int TargetItemId = RsNetGameData.Get.GetNextGradeItemID(CurrentObject.dbcItemData.ItemGroupId, (CurrentObject.dbcItemData.Grade + 1));
        RsTask.Get.Request(_UpgradeItemResult(IsPass, TargetItemId));
    }

    /// <summary>
    /// IsPass is sent on both server paths. The Valrinor path also sends the target item.
    /// </summary>
    IEnumerator _UpgradeItemResult(bool IsPass, int targetItemId)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            CompleteUpgradeFieldObjectReq req = new CompleteUpgradeFieldObjectReq();
            req.fieldObjectId = currentObject.contextData.FieldObject_UniqueKey;
            req.isPass = IsPass;
            req.targetItemId = targetItemId;

            yield return RsNetwork.Get.RequestValrinor<CompleteUpgradeFieldObjectRes>(req, Res_ItemUpgradeResult_Valrinor);
        }
        else
        {
            REQ_ITEM_UPGRADE_RESULT req = new REQ_ITEM_UPGRADE_RESULT();
            req.FieldObject_Uniquekey = currentObject.contextData.FieldObject_UniqueKey;
            req.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;
            req.IsPass = IsPass;

            yield return RsNetwork.Get.Request<RES_ITEM_UPGRADE_RESULT>(req, Res_ItemUpgradeResult_Client);
        }
    }

    public eCommonResponse Res_ItemUpgradeResult_Valrinor(Ref_CmdResult cmdResult, CompleteUpgradeFieldObjectRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // A failure returns NextExecute before the balloon, user data or mode are touched.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        //업그레이드 밸룬 제거
        if (currentObject != null
            && RsUIPanelFieldBalloon.Get != null)
        {
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.UPGRADEFINISH, currentObject.FieldObject_ClientKey);
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgradeResult(res);

        // The result screen is filled from the field object found by the id in the response, not
        // from the stored placement object.
        CDFieldObject temp = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByFieldObjectUniqueKey(res.updatedFieldObject.id);

        CDItemUpgradeResult.Get.SetItemUpgradeResultUI(temp, currentCraftingType, m_MainUpgradeItemSlot);
        SetContext(CDItemUpgradeResult.Get);

        RsUIMode.Begin(eRsUIMode.Upgrade_Result);

        // The anchor refresh and the widget toggling run after SetItemUpgradeResultUI, so
        // IsOpenCraftingByUpgrade is read only once the result data is in place.
        if (m_UpdateAnchorList != null)
        {
            foreach (UIWidget uw in m_UpdateAnchorList)
            {
                if (uw != null)
                {
                    uw.UpdateAnchors();
                }
            }
        }

        if (m_UpdateActiveList != null)
        {
            foreach (UIWidget uw in m_UpdateActiveList)
            {
                if (uw != null)
                {
                    RsUtil.SetActive(uw, CDItemUpgradeResult.Get.IsOpenCraftingByUpgrade);
                }
            }
        }

        EventExecuteUpdateInfo();

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_ItemUpgradeResult_Client(Ref_CmdResult cmdResult, RES_ITEM_UPGRADE_RESULT res, System.EventArgs args)
    {
        // Connection failures return PassThrough before the success check. Any other failure
        // returns NextExecute.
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

        //업그레이드 밸룬 제거
        if (currentObject != null
            && RsUIPanelFieldBalloon.Get != null)
        {
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.UPGRADEFINISH, currentObject.FieldObject_ClientKey);
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgradeResult(res);
        // This server replaces the object under a new key, so the room's placed object is replaced too.
        RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow, res.FieldModifiedInfo));

        // The lookup uses the unique key from the response, not the stored object's key.
        CDFieldObject temp = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByFieldObjectUniqueKey(res.FieldObject_Uniquekey);

        CDItemUpgradeResult.Get.SetItemUpgradeResultUI(temp, currentCraftingType, m_MainUpgradeItemSlot);
        SetContext(CDItemUpgradeResult.Get);

        RsUIMode.Begin(eRsUIMode.Upgrade_Result);

        if (m_UpdateAnchorList != null)
        {
            foreach (UIWidget uw in m_UpdateAnchorList)
            {
                if (uw != null)
                {
                    uw.UpdateAnchors();
                }
            }
        }

        if (m_UpdateActiveList != null)
        {
            foreach (UIWidget uw in m_UpdateActiveList)
            {
                if (uw != null)
                {
                    RsUtil.SetActive(uw, CDItemUpgradeResult.Get.IsOpenCraftingByUpgrade);
                }
            }
        }

        EventExecuteUpdateInfo();

        return eCommonResponse.PassThrough;
    }
}
