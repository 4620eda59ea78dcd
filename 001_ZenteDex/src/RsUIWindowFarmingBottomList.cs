/*
 * Lists the crops that can be planted in a selected producing plot and lets the player plant them
 * by dragging a slot onto plots in the field. ShowFarmSelect checks the plot and fills the slot
 * data, then starts Farming mode or shows the window again. OnShowAfter builds the scroll layout
 * and applies any focus indicators set beforehand. During a drag, each plot under the pointer gets
 * a planting request through RsRequest. When the drag ends, the request is closed, and Farming
 * mode ends once no Ready plot of that item remains. Esc, a click away from a producing plot, or a
 * rejected planting also end the mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// 텃밭 재배종류 선택
/// </summary>
public class RsUIWindowFarmingBottomList : RsUIWindow
{
	public enum eStyle
	{
		DragPlantOne,
		DragPlantMulti,
	}

	/// <summary>
	/// DragPlantOne stops the drag after one successful planting; DragPlantMulti keeps the drag
	/// going so several plots can be planted in one motion.
	/// </summary>
	public eStyle FarmingStyle = eStyle.DragPlantOne;
	public RsUILayoutScrollView LayoutScroll = null;
	/// <summary>
	/// Seconds since the current planting request started. OnUpdateUI stops the drag once this
	/// exceeds PacketSendWaitSeconds.
	/// </summary>
	protected float SelectElapsedSeconds = 0.0f;
	public float PacketSendWaitSeconds = 1f;
	public float PacketRecvWaitSeconds = 1f;
	/// <summary>
	/// Target item ids from the previous and the current ShowFarmSelect call, compared when the
	/// scroll layout is built.
	/// </summary>
	private int mPrevTargetItemID = 0;
	private int mCurrentTargetItemID = 0;

	private List<RsUILayoutItem.DrawData> mFarmingSlotDatas = new List<RsUILayoutItem.DrawData>();
	private List<RsUILayoutItem> LayoutItemList = null;
	private RsUIDragDropItem CurrentDragDropItem = null;
	/// <summary>
	/// Farm ids whose slots receive FocusIndicatorOption the next time the layout is built.
	/// </summary>
	private List<int> FocusFarmIDList = new List<int>();
	private eRsIndicatorOption FocusIndicatorOption = eRsIndicatorOption.Off;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		if (LayoutScroll != null)
		{
			LayoutScroll.onLayoutEvent = OnLayoutEvent;
		}
		else
		{
			RsDebug.LogError(eRsDebug.UI, gameObject, "RsUIWindowFarmingSelect.LayoutScroll is null");
		}
	}

	#region OnEnable/OnDisable

	/// <summary>
	/// Subscribed here and removed in OnDisable, so the handler is registered once per enable.
	/// </summary>
	protected void OnEnable()
	{
		RsInputManager.OnInputEvent += OnInputEvent;
	}

	protected void OnDisable()
	{
		RsInputManager.OnInputEvent -= OnInputEvent;

		// 이팩트가 끊기지 않게 처리
		if (RsUILayoutFarmingSlot.msDragSlot != null)
		{
			// msDragSlot is static, so a drag still running when the window is disabled is stopped
			// here.
			RsUIDragDropItem dragDropItem = RsUILayoutFarmingSlot.msDragSlot.gameObject.GetComponent<RsUIDragDropItem>();
			if (dragDropItem != null)
			{
				dragDropItem.StopDragging();
			}
		}
	}

	public void OnInputEvent(eRsInputEvent inputEvent, object obj)
	{
		if (inputEvent == eRsInputEvent.KeyDown_Esc)
		{
			if (RsUIMode.Current == eRsUIMode.Farming)
				RsUIMode.End(eRsUIMode.Farming, RsUIMode.eOption.useWindowTask);
		}
		else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
		{
			// Any depth-checker hit ends farming unless it lands on a producing placement item, so
			// clicking another plot keeps the list open.
			bool bEndFarming = true;
			RsPlacementObject placementObject = obj as RsPlacementObject;
			if (placementObject != null && placementObject.contextData != null)
			{
				DBC_ItemData itemData = placementObject.contextData.ItemData;
				if (itemData.ItemType == Ref_ItemType.PLACEITEM)
				{
					if (itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
					{
						bEndFarming = false;
					}
				}
			}

			if (bEndFarming && RsUIMode.Current == eRsUIMode.Farming)
				RsUIMode.End(eRsUIMode.Farming, RsUIMode.eOption.useWindowTask);
		}
	}

	#endregion

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		if (layoutEvent == eRsLayoutEvent.DraggingStart)
		{
			CurrentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();
		}
		else if (layoutEvent == eRsLayoutEvent.DraggingEnd && CurrentDragDropItem != null)
		{
			// Only a drag whose start was recorded is finished here, and finishing it also ends
			// the planting request.
			CurrentDragDropItem = null;
			RsRequest.End_Farming_Select(PacketRecvWaitSeconds);

			if (RsUIMode.Current == eRsUIMode.Farming)
			{
				// Counts field objects of the same item whose farm is still Ready. For example,
				// three planters of this item with two just planted leave one, so farming
				// continues; a count of zero ends it.
				int leftFarmingSlotCount = 0;
				RsUILayoutFarmingSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
				if (RsGlobalUserMgr.Get.MyData.Home.CurrentField != null && slotData != null)
				{
					IDictionaryEnumerator iter = RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectDic.GetEnumerator();
					for (; iter.MoveNext(); )
					{
						CDFieldObject findFieldObject = iter.Value as CDFieldObject;
						if (findFieldObject.Item_ID == slotData.FarmData.ItemId && findFieldObject.CurrentFarm != null && findFieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Ready)
						{
							leftFarmingSlotCount++;
						}
					}
				}

				if (leftFarmingSlotCount <= 0)
				{
					RsUIMode.End(eRsUIMode.Farming, RsUIMode.eOption.useWindowTask);
				}
			}
		}
	}

	public void ShowFarmSelect(RsPlacementObject placementObject, bool force = false)
	{
		CDFieldObject fieldObject = placementObject.contextData;
		// The list opens only for an empty farm (Farm_ID 0) in the Ready state, and only while no
		// planting request is in progress.
		if (fieldObject.CurrentFarm == null || fieldObject.CurrentFarm.Farm_ID > 0 || fieldObject.CurrentFarm.CurrentStatus != CDFarm.eStatus.Ready)
			return;
		if (RsRequest.FarmingSelectState != RsRequest.eFarmingSelectState.None)
			return;

		DBC_ItemData itemData = fieldObject.ItemData;
		// Only producing placement items of the ONETOMULTITYPE farm type offer a crop list.
		if (itemData == null || itemData.ItemType != Ref_ItemType.PLACEITEM || itemData.PlaceType != Type_ItemPlaceType.PRODUCETYPE || itemData.FarmType != Type_FarmType.ONETOMULTITYPE)
			return;

		mPrevTargetItemID = mCurrentTargetItemID;
		mCurrentTargetItemID = itemData.ItemId;
		mFarmingSlotDatas.Clear();
		foreach (RsUILayoutFarmingSlot.SlotData slotData in mFarmingSlotDatas)
		{
			slotData.Clear();
		}

		List<DBC_FarmData> farmDatas = RsNetGameData.Get.GetFarmDatasByItemID(itemData.ItemId);
		if (farmDatas != null && farmDatas.Count > 0)
		{
			foreach (DBC_FarmData farmData in farmDatas)
			{
				mFarmingSlotDatas.Add(new RsUILayoutFarmingSlot.SlotData(farmData, OnFarmingSlotDragging));
			}

			// Outside Farming mode the mode is begun; inside it, the window is shown directly so
			// OnShowAfter rebuilds the list.
			if (RsUIMode.Current != eRsUIMode.Farming)
			{
				RsUIMode.Begin(eRsUIMode.Farming, RsUIMode.eOption.useWindowTask);
			}
			else
			{
				this.ShowWindow();
			}
		}
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		UpdateLayoutScrollView();

		// Edit mode starts here and ends in OnHideBefore, keeping the two paired.
		CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.FarmingSelect);
		SelectElapsedSeconds = 0; 	
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		SelectElapsedSeconds = 0;
		ClearIndicator();

		// 이팩트가 끊기지 않게 처리
		if (CurrentDragDropItem != null)
		{
			CurrentDragDropItem.StopDragging();
			CurrentDragDropItem = null;
		}

		CDEditMode.Get.End(CDEditMode.eKind.FarmingSelect);
		// The view mode reset is queued as the next task instead of running during the hide.
		RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
	}

	public void UpdateLayoutScrollView()
	{
		if (LayoutScroll != null)
		{
			// forceSetData is true only when the same target item is shown again; for example,
			// previous 0 and current 500 on the first open give false.
			bool forceSetData = mPrevTargetItemID != mCurrentTargetItemID ? false : true;
			LayoutItemList = LayoutScroll.AutoSettingLayout(forceSetData, mFarmingSlotDatas.Count, mFarmingSlotDatas);

			SettingIndicator();
		}
	}

	public void OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutFarmingSlot.SlotData slotData)
	{
		// Casts a ray from the pointer against the furniture and floor layers to find the object
		// under the dragged slot.
		RsFieldDepthChecker fieldDepthChecker = RsFieldDepthChecker.ShotRayCastToDepthCheker(Input.mousePosition, eRsRayCastKind.FarmingSelect, RsFieldDepthChecker.eLayerKind.Furniture_Floor);
		if (fieldDepthChecker != null)
		{
			RsPlacementObject placementObject = fieldDepthChecker as RsPlacementObject;
			if (Constants.IsStartTutorial)
			{
				// Planting is blocked during the harvest tutorial steps; other tutorial steps
				// plant locally without sending a request.
				if (RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST || RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST_NOW)
					return;

				RsLocalFarming.Do_Farming_Select(placementObject, slotData.FarmData.FarmId, slotData.FarmData.ItemId);
			}
			else
			{
				// Starting a new request restarts the send timer, and so does each accepted
				// planting.
				if (RsRequest.Start_Farming_Select())
				{
					SelectElapsedSeconds = 0;
				}

				if (RsRequest.Do_Farming_Select_One(placementObject, slotData.FarmData.FarmId, slotData.FarmData.ItemId))
				{
					SelectElapsedSeconds = 0;
					if ((FarmingStyle == eStyle.DragPlantOne) && CurrentDragDropItem != null)
					{
						CurrentDragDropItem.StopDragging();
						CurrentDragDropItem = null;
					}
				}
				else
				{
					// A rejected planting stops the drag and leaves Farming mode.
					if (CurrentDragDropItem != null)
					{
						CurrentDragDropItem.StopDragging();
						CurrentDragDropItem = null;
					}

					if (RsUIMode.Current == eRsUIMode.Farming)
						RsUIMode.End(eRsUIMode.Farming, RsUIMode.eOption.useWindowTask);
				}
			}
		}
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		// The timer runs only while a request is in the Start state, and it advances by
		// RealTime.deltaTime.
		if (RsRequest.FarmingSelectState == RsRequest.eFarmingSelectState.Start)
		{ 
			SelectElapsedSeconds += RealTime.deltaTime;
			if (SelectElapsedSeconds > PacketSendWaitSeconds && CurrentDragDropItem != null)
			{
				CurrentDragDropItem.StopDragging();
				CurrentDragDropItem = null;
			}
		}
	}

	public void FocusIndicatorByFarmID(int farmId, eRsIndicatorOption option)
	{
		FocusFarmIDList.Clear();
		FocusFarmIDList.Add(farmId);
		FocusIndicatorOption = option;
	}

	public void FocusIndicatorByFarmID(List<int> farmIdList, eRsIndicatorOption option)
	{
		// The caller's list is stored, not copied, so a later ClearIndicator empties that same
		// list.
		FocusFarmIDList = farmIdList;
		FocusIndicatorOption = option;
	}

	/// <summary>
	/// Turns off every slot's indicator and redraws it, passing tutoOption on to each draw item.
	/// </summary>
	public void ClearIndicator( TIndicatorOption tutoOption = null )
	{
		FocusFarmIDList.Clear();
		FocusIndicatorOption = eRsIndicatorOption.Off;

		if (LayoutItemList != null)
		{
			foreach (RsUILayoutItem item in LayoutItemList)
			{
				RsUILayoutFarmingSlot.SlotData slotData = item.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
				if (slotData != null)
				{
					slotData.IndicatorOption = eRsIndicatorOption.Off;
				}

				RsUILayoutFarmingSlot drawItem = item.GetDrawItem<RsUILayoutFarmingSlot>();
				if (drawItem != null)
				{
					drawItem.UpdateIndicator(tutoOption);
				}
			}
		}
	}

	private void SettingIndicator()
	{
		if (FocusFarmIDList != null && FocusFarmIDList.Count > 0 && LayoutItemList  != null && LayoutItemList.Count > 0)
		{
			List<RsUILayoutItem> focusLayoutList = new List<RsUILayoutItem>();
			foreach (RsUILayoutItem item in LayoutItemList)
			{
				RsUILayoutFarmingSlot.SlotData slotData = item.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
				if (slotData != null)
				{
					// Each slot is reset first, so only slots whose farm id is in FocusFarmIDList
					// keep an indicator.
					slotData.IndicatorOption = eRsIndicatorOption.Off;
					if (slotData.FarmData != null)
					{
						foreach (int farmId in FocusFarmIDList)
						{
							if (slotData.FarmData.FarmId == farmId)
							{
								slotData.IndicatorOption = FocusIndicatorOption;
								focusLayoutList.Add(item);
							}
						}
					}
				}
			}

			foreach (RsUILayoutItem item in LayoutItemList)
			{
				RsUILayoutFarmingSlot drawItem = item.GetDrawItem<RsUILayoutFarmingSlot>();
				if (drawItem != null)
				{
					drawItem.UpdateIndicator();
				}
			}

			if (focusLayoutList.Count > 0)
			{
				// Scrolls to the first match and centres it when it is the only one; two or more
				// matches use the default alignment.
				LayoutScroll.FocusLayoutRect(focusLayoutList[0], (focusLayoutList.Count > 1) ? eRsLayoutAlign.Default : eRsLayoutAlign.Center);
			}
		}
	}
}
