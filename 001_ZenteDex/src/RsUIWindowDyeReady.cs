/*
 * Runs the dye preview window. Opening it fills both item slots with the target item's current
 * colours and builds a colour list from the dye item's colour ids. Update then cycles CDDye's
 * preview colour through that list every ChangeTime seconds. A click picks a random index, closes
 * this window and the dye main window, and hands the work to a coroutine. That coroutine runs the
 * loading window, sends the colour-change request and opens the result window. The reply handlers
 * write the new colour onto the inventory and equipped items, use up one dye item, and store the
 * reply in a field that the coroutine reads once loading has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// 코팅 준비 창
/// </summary>
[ContextLink(typeof(CDDye))]
public class RsUIWindowDyeReady : RsUIWindow
{
	public RsUIBaseItemSlotInfo TargetItem;
	public RsUIBaseItemSlotInfo NewItem;
    public float ChangeTime = 1f;

	/// <summary>
	/// Set by OpenDyeReadyUI and read by the coroutine and reply handlers after this window has
	/// closed. The reply handlers replace m_DyeTargetItem with the inventory's own instance.
	/// </summary>
	private CDInventoryStackItem m_DyeItem = null;
	private CDInventoryUniqItem m_DyeTargetItem = null;

	/// <summary>
	/// Holds one entry per id in the dye item's DyeColorIdListArray, in the same order, so an index
	/// chosen over the id array also indexes this list.
	/// </summary>
	private List<Color> DyeColorList = new List<Color>();
	private float lastTime = 0f;
    private int nColorIndex = 0;
    /// <summary>
    /// Cleared on hide so the preview stops cycling, and set again each time the window opens.
    /// </summary>
    private bool bColorUpdate = true;

	protected override void OnAwakeUI()
    {
		base.OnAwakeUI();

		SetContext(CDDye.Get);
    }

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

        bColorUpdate = false;
	}
	
	public CDInventoryUniqItem GetResultDyeItem()
	{
		return m_DyeTargetItem;
	}
	public void OpenDyeReadyUI(CDInventoryStackItem DyeItem, CDInventoryUniqItem DyeTargetItem)
	{
		this.ShowWindow();
        bColorUpdate = true;

		m_DyeItem = DyeItem;
		m_DyeTargetItem = DyeTargetItem;

        // The item is looked up again by unique key, and its skin colour ids, not the passed-in
        // item's, fill both slots.
        CDInventoryUniqItem useDressItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(DyeTargetItem.Item_UniqueKey);

		TargetItem.SetItemSlot(DyeTargetItem.ItemData, 1, useDressItem.SkinColorIdA, useDressItem.SkinColorIdB);
		NewItem.SetItemSlot(DyeTargetItem.ItemData, 1, useDressItem.SkinColorIdA, useDressItem.SkinColorIdB);

		// 색상 옵션 리스트
		DyeColorList.Clear();
		List<RsUILayoutItem.DrawData> itemDataList = new List<RsUILayoutItem.DrawData>();
		for (int i = 0; i < DyeItem.ItemData.DyeColorIdListArray.Length; ++i)
		{
			DBC_ColorListData colorListData = DBC_ColorListData.GetData(DyeItem.ItemData.DyeColorIdListArray[i]);
			if (colorListData != null)
			{
				itemDataList.Add(new RsUILayoutDyeColorSlot.ItemSlotData(colorListData));
			}
			// A missing colour row still adds white, so the list keeps one entry per id. Channels
			// are scaled from 0–255 to 0–1; for example, ColorR 255 gives 1.0 and 51 gives 0.2.
			Color color = colorListData != null ? new Color(colorListData.ColorR / 255f, colorListData.ColorG / 255f, colorListData.ColorB / 255f, colorListData.ColorA / 255f) : Color.white;
			DyeColorList.Add(color);
		}
        // Restarting at the first colour and stamping the time means the first switch comes
        // ChangeTime seconds after opening.
        nColorIndex = 0;
		lastTime = Time.time;
    }

    public void Update()
    {
        if(bColorUpdate == false)
        {
            return;
        }

		// lastTime stays 0 until the window has been opened once, so nothing cycles before that.
		if (lastTime != 0f && m_DyeItem != null)
		{
			// Example: with ChangeTime 1 and lastTime 10.0, a frame at Time.time 10.5 returns
			// early, and one at 11.0 advances the colour.
			if (lastTime + ChangeTime > Time.time)
			{
				return;
			}

            // Because the flag passes through false before true, its value changes on each tick
            // instead of simply staying true.
            CDDye.Get.IsResultColorChange = false;
            CDDye.Get.IsResultColorChange = true;

            // The modulo wraps the ever-growing index; for example, with 3 colours, index 4 picks
            // entry 1.
            CDDye.Get.DyeColor = DyeColorList[nColorIndex % DyeColorList.Count];
            // The preview colour goes to side A or side B, according to the side selected in the
            // dye main window.
            if (RsUIMode.WindowDyeMain.IsDyeSkinColorA == true)
            {
                CDDye.Get.ReadyColorA = CDDye.Get.DyeColor;
            }
            else
            {
                CDDye.Get.ReadyColorB = CDDye.Get.DyeColor;
            }

			lastTime = Time.time;
			++nColorIndex;
		}
	}

    public void OnClickDye()
    {
		// SelectChance draws an index over the colour id array. Because DyeColorList matches that
		// array entry for entry, the same index gives both the preview colour here and the colour
		// id sent on the non-Valrinor path.
		int RandValue = RsNetRandom.SelectChance(m_DyeItem.ItemData.DyeColorIdListArray);

		CDDye.Get.DyeColor = DyeColorList[RandValue];
		if (RsUIMode.WindowDyeMain.IsDyeSkinColorA == true)
		{
			CDDye.Get.ReadyColorA = CDDye.Get.DyeColor;
		}
		else
		{
			CDDye.Get.ReadyColorB = CDDye.Get.DyeColor;
		}

		// The task runs after this window and the dye main window have closed, so it depends on
		// m_DyeItem and m_DyeTargetItem keeping their values from OpenDyeReadyUI.
		RsTask.Get.Request(_DyeItem(RandValue));

		this.CloseWindow();
		RsUIMode.WindowDyeMain.Close();
    }

	private IEnumerator _DyeItemUse()
	{
		// The wait window covers the request and is lowered once the request returns.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		REQ_ITEM_USE req = new REQ_ITEM_USE();
		if (m_DyeItem != null)
		{
			req.UseItemDict.Add(m_DyeItem.Item_ID, 1);
		}

		yield return RsNetwork.Get.Request<RES_ITEM_USE>(req, Res_DyeItemUse);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	public eCommonResponse Res_DyeItemUse(Ref_CmdResult cmdResult, RES_ITEM_USE res, EventArgs args)
	{
		// A failed result returns NextExecute and leaves the inventory and the info popup
		// untouched.
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(res.UseItemDict, res.UseUniqItemDict);
		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{
			// When no stack of this dye remains, the item info popup is passed to ShowWindow with
			// false instead of having its slot count refreshed from m_DyeItem.
			int cnt = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (cnt <= 0)
			{
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}

		return eCommonResponse.PassThrough;
	}

	private IEnumerator _DyeItem(int RandValue)
	{
		yield return new WaitForFixedUpdate();
		RsUIMode.WindowCraftingLoading.ShowDyeItemLoadingWindow(m_DyeItem.ItemData);

		// The two network kinds use different request types. Only the non-Valrinor request carries
		// the chosen colour id; the Valrinor request sends only the dye item, the target item and the
		// A/B side.
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			mReqItemColorChange_Valrinor = new ItemChangeColorReq();
			mReqItemColorChange_Valrinor.dyeItemId = m_DyeItem.Item_ID;
			mReqItemColorChange_Valrinor.dressroomItemId = m_DyeTargetItem.Item_UniqueKey;
			mReqItemColorChange_Valrinor.dyeColorA = RsUIMode.WindowDyeMain.IsDyeSkinColorA;

			// Both reply fields are cleared before sending, and only a successful reply handler
			// sets one. After the request, a non-null field therefore marks success and decides
			// which colour id the result window shows.
			mResItemColorChange_Client = null;
			mResItemColorChange_Valrinor = null;

			yield return RsNetwork.Get.RequestValrinor<ItemChangeColorRes>(mReqItemColorChange_Valrinor, Res_DyeItem_Valrinor);
		}
		else
		{
			Req_ItemColorChange req = new Req_ItemColorChange();
			req.dyeItemId = m_DyeItem.Item_ID;
			req.uniqItemId = m_DyeTargetItem.Item_UniqueKey;
			req.isDyeColorA = RsUIMode.WindowDyeMain.IsDyeSkinColorA;
			req.colorId = m_DyeItem.ItemData.DyeColorIdListArray[RandValue];

			mResItemColorChange_Client = null;
			mResItemColorChange_Valrinor = null;

			yield return RsNetwork.Get.Request<Res_ItemColorChange>(req, Res_DyeItem_Client);
		}

		// The coroutine tells the loading window the request is done and waits frame by frame
		// until it reports IsComplete. After ending the loading mode, it waits again until the
		// window is no longer shown.
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		while (!RsUIMode.WindowCraftingLoading.IsComplete)
		{
			yield return null;
		}

		RsUIMode.End(eRsUIMode.Craft_Loading);
		while (RsUIMode.WindowCraftingLoading.IsShowWindow)
		{
			yield return null;
		}

		// If neither field is set, no result window opens, but the character display and the dye
		// main window are still refreshed.
		if (mResItemColorChange_Client != null)
		{
			RsUIMode.WindowDyeResult.OpenDyeResultUI(m_DyeTargetItem, mResItemColorChange_Client.colorId);
		}
		else if (mResItemColorChange_Valrinor != null)
		{
			RsUIMode.WindowDyeResult.OpenDyeResultUI(m_DyeTargetItem, mResItemColorChange_Valrinor.colorId);
		}
		
		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);

		RsUIMode.WindowDyeMain.SelectItem(m_DyeTargetItem);
		
		RsUIMode.WindowDyeMain.UpdateCharacterEquip();

		// Reset so that a later dye starts with no leftover request or reply.
		mReqItemColorChange_Valrinor = null;
		mResItemColorChange_Valrinor = null;
		mResItemColorChange_Client = null;

		yield return null;
	}

	/// <summary>
	/// Written by the reply handlers while the request is in flight, and read by _DyeItem once the
	/// loading window has closed.
	/// </summary>
	private ItemChangeColorReq mReqItemColorChange_Valrinor = null;
	private ItemChangeColorRes mResItemColorChange_Valrinor = null;

	private Res_ItemColorChange mResItemColorChange_Client = null;

	/// <summary>
	/// Valrinor reply: writes the new colour id onto the inventory item and, if worn, onto the
	/// equipped copy, then uses up one dye item locally.
	/// </summary>
	public eCommonResponse Res_DyeItem_Valrinor(Ref_CmdResult cmdResult, ItemChangeColorRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		// Stored so _DyeItem can open the result window with this reply's colour id.
		mResItemColorChange_Valrinor = res;

		CDInventoryUniqItem item = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(res.dressroomItemId);
		if (item != null)
		{
			// dyeColorA decides which of the two skin colour slots receives the new id.
			if (res.dyeColorA)
				item.SkinColorIdA = res.colorId;
			else
				item.SkinColorIdB = res.colorId;
		}
		
		// The equipped item is a separate CDEquipItem object, so it is updated too, keeping a worn
		// item's colour in step with the inventory.
		if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(item))
		{
			CDEquipItem eqItem = RsGlobalUserMgr.Get.MyData.Char.GetEquipItem(item);
			if (eqItem != null)
			{
				if (res.dyeColorA)
					eqItem.SkinColorIdA = res.colorId;
				else
					eqItem.SkinColorIdB = res.colorId;
			}
		}

		// Points the target at the inventory instance, so the result window and SelectItem see the
		// updated colours.
		m_DyeTargetItem = item;

		DBC_ColorListData DyeColorData = DBC_ColorListData.GetData(res.colorId);
		CDDye.Get.ResultColor = res.colorId.GetColorById();
		CDDye.Get.ResultColorName = DyeColorData.Name;

		// The reply carries no used-item dictionary, so one unit of the dye item is removed
		// locally here.
		Dictionary<int, int> delDic = new Dictionary<int, int>();
		delDic.Add(res.dyeItemId, 1);
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(delDic, null);

		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{
			int cnt = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (cnt <= 0)
			{
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Same steps as Res_DyeItem_Valrinor, for the non-Valrinor reply type and its field names.
	/// </summary>
	public eCommonResponse Res_DyeItem_Client(Ref_CmdResult cmdResult, Res_ItemColorChange res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		// Stored so _DyeItem shows the colour id the server returned, which may differ from the id
		// that was requested.
		mResItemColorChange_Client = res;

		CDInventoryUniqItem item = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(res.uniqItemId);
		if (item != null)
		{
			if (res.isDyeColorA)
				item.SkinColorIdA = res.colorId;
			else
				item.SkinColorIdB = res.colorId;
		}

		if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(item))
		{
			CDEquipItem eqItem = RsGlobalUserMgr.Get.MyData.Char.GetEquipItem(item);
			if (eqItem != null)
			{
				if (res.isDyeColorA)
					eqItem.SkinColorIdA = res.colorId;
				else
					eqItem.SkinColorIdB = res.colorId;
			}
		}

		m_DyeTargetItem = item;

		DBC_ColorListData DyeColorData = DBC_ColorListData.GetData(res.colorId);
		CDDye.Get.ResultColor = res.colorId.GetColorById();
		CDDye.Get.ResultColorName = DyeColorData.Name;

		Dictionary<int, int> delDic = new Dictionary<int, int>();
		delDic.Add(res.dyeItemId, 1);
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(delDic, null);

		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{
			int cnt = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (cnt <= 0)
			{
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}

		return eCommonResponse.PassThrough;
	}
}
