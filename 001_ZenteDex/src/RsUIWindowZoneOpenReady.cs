/*
 * Window for opening a field zone. It shows the zone's open conditions and required materials and
 * sends an open request paid in gold, cash, hearts or action points. ShowZoneOpenReady stores the
 * zone id and begins the ZoneOpen UI mode. OnShowBefore reads that id, loads the zone into the
 * shared CDUIZoneOpen context and focuses the camera on it. OnShowAfter binds the context, fills
 * the material list and realigns the top. The buttons check the context's flags before calling
 * RsRequest.Do_OpenZone.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDUIZoneOpen))]
public class RsUIWindowZoneOpenReady : RsUIWindow
{
    #region public field

    public RsUILayoutScrollView LayoutScroll;

    public RsUIChildWidgetAlign TopAlign;

    public RsUIOpenConditionItem[] OpenConditionItems;

    #endregion

    /// <summary>
    /// Zone to display; written by ShowZoneOpenReady and read in OnShowBefore, so it must be set
    /// before the window shows.
    /// </summary>
    protected int mCurrentZoneID;
    

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (LayoutScroll == null)
        {
            RsDebug.LogError(eRsDebug.Editor, gameObject, "RsUIWindowZoneOpenReady.LayoutScroll is null");
        }

        if (TopAlign == null)
        {
            RsDebug.LogError(eRsDebug.Editor, gameObject, "RsUIWindowZoneOpenReady.TopAlign is null");
        }

        // Collects condition items from the children, inactive ones included, replacing whatever
        // the inspector assigned.
        OpenConditionItems = gameObject.GetComponentsInChildren<RsUIOpenConditionItem>(true);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // Must come before the camera step, which reads Zone_ID from this context.
        CDUIZoneOpen.Get.InitZoneOpen(DBC_ZoneList.GetData(mCurrentZoneID));

        //카메라 줌
        if (RsFieldTileMgr.Get != null)
        {
            RsFieldZone zone = null;
            RsFieldTileMgr.Get.GetFieldZone(CDUIZoneOpen.Get.Zone_ID, out zone);
            // Focuses only when the zone, its object and the camera controller all exist.
            if (zone != null && zone.gameObject != null && CameraCtrl.instance != null)
            {
                CameraCtrl.instance.FocusTarget(zone.gameObject);
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDUIZoneOpen.Get);

        //재료 요건 목록
        if (LayoutScroll != null)
        {
            List<RsUILayoutItem.DrawData> lst = new List<RsUILayoutItem.DrawData>();
            // One material slot per required item, in the collection's order.
            foreach (CDItemMaterialSlot slot in CDUIZoneOpen.Get.ReqItemCollection.Items)
            {
                lst.Add(new RsUILayoutMaterialItemSlot.ItemSlotData(slot));
            }

            LayoutScroll.AutoSettingLayout(false, lst.Count, lst);
        }

        //자동 확장이 튜토리얼 시/ 골드나 캐시 구매 텍스트를 캡쳐 할 때 문제가 생겨서 위치를 수정
        if (TopAlign != null)
        {
            TopAlign.ReAlign();
        }

        RsFieldZone T_FieldZone = null;
        RsFieldTileMgr.Get.GetFieldZone(11, out T_FieldZone);
    }

    public void ShowZoneOpenReady(int zoneID)
    {
        // Returns without a message when the ZoneOpen mode cannot begin, leaving the previous zone
        // id in place.
        if (RsUIMode.IsCanBegin(eRsUIMode.ZoneOpen ) == false)
        {
            return;
        }

        mCurrentZoneID = zoneID;


        RsUIMode.Begin(eRsUIMode.ZoneOpen, RsUIMode.eOption.useWindowTask);
    }
    

    public void OnButton_OpenWithGold()
    {
        // The open conditions are checked first, then the materials, and each failure shows its
        // own message box.
        if (CDUIZoneOpen.Get.IsOpenConditionOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
            return;
        }

        if (CDUIZoneOpen.Get.IsReqItemAllOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
            return;
        }
        // Sends the zone id, the price kind and the context's gold price.
        RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.GOLD, CDUIZoneOpen.Get.GoldValue);
    }

    /// <summary>
    /// The cash path checks only the open conditions, not the required items, before sending the
    /// request.
    /// </summary>
    public void OnButton_OpenWithCash()
    {
        if (CDUIZoneOpen.Get.IsOpenConditionOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
            return;
        }

        RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.CASH, CDUIZoneOpen.Get.CashValue);
    }

    public void OnButton_OpenWithHeart()
    {
        if (CDUIZoneOpen.Get.IsOpenConditionOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
            return;
        }

        if (CDUIZoneOpen.Get.IsReqItemAllOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
            return;
        }

        // Same checks as the gold path, with the context's heart price.
        RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.HEART, CDUIZoneOpen.Get.HeartValue);
    }

    public void OnButton_OpenWithActionPoint()
    {
        if (CDUIZoneOpen.Get.IsOpenConditionOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
            return;
        }

        if (CDUIZoneOpen.Get.IsReqItemAllOk == false)
        {
            RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
            return;
        }

        // Same checks as the gold path, with the context's action point price.
        RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.ACTIONPOINT, CDUIZoneOpen.Get.ActionPointValue);
    }
}
