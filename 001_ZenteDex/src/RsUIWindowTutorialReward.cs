/*
 * Window that lists tutorial rewards and, as it closes, sends each reward flying into the player's
 * totals. ShowTutorialRewardWindow stores the server result, builds a layout slot for each nonzero
 * currency, stack item and dressroom entry, starts a repeating idle animation and shows the
 * window. The close button cancels the animation and closes the window. OnHideActionStart then
 * asks RsUIPanelResultObjMgr to animate gold, free cash, hearts and added items, each starting
 * from its matching slot, or from the window when no slot matches, and finally calls
 * CDHudDisplay.SettingEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDTutorial))]
public class RsUIWindowTutorialReward : RsUIWindow
{
	#region public field
	public RsObjectHandler m_ObjectHandler = null;	//!< 3d UI용 오브젝트 핸들러

	public RsUILayoutScrollView RewardScrollView;
	#endregion

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

		if (RsUIPanelResultObjMgr.Get != null)
		{
			if (RewardResult != null)
			{
				// One counter is passed by ref through every Add call in this method, so all
				// rewards share it.
				int index = 0;
				if (RewardResult.money != null)
				{
					if (RewardResult.money.gold > 0)
					{
						GameObject obj = GetLayoutObject(Ref_RewardType.GOLD);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)RewardResult.money.gold, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref index, false, obj != null ? obj.transform.position : transform.position);
					}
					if (RewardResult.money.cashFree > 0)
					{
						GameObject obj = GetLayoutObject(Ref_RewardType.CASH);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, RewardResult.money.cashFree, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref index,false, obj != null ? obj.transform.position : transform.position);
					}
					if (RewardResult.money.heart > 0)
					{
						GameObject obj = GetLayoutObject(Ref_RewardType.HEART);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, RewardResult.money.heart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref index,false, obj != null ? obj.transform.position : transform.position);
					}
				}

				if (RewardResult.stackItemInventory != null)
				{
					if (RewardResult.stackItemInventory.added != null)
					{
						// Values in added are read as UserStackItem, and each one's slot is looked
						// up by its item id.
						IDictionaryEnumerator enumerator = RewardResult.stackItemInventory.added.GetEnumerator();
						while (enumerator.MoveNext())
						{
							var addeditem = enumerator.Value as UserStackItem;
							GameObject obj = GetLayoutObject(Ref_RewardType.ITEM, addeditem.itemId);
							RsUIPanelResultObjMgr.Get.AddItem(addeditem.itemId, addeditem.count, ref index, false, obj != null ? obj.transform.position : transform.position);
						}
					}
				}
			}
		}

		// Runs even when there is no result or no result panel.
		CDHudDisplay.SettingEnd();
	}

	public void SetAnimation()
	{
		if (m_ObjectHandler != null)
		{
			// Triggered at once and then every 5 seconds by the InvokeRepeating in
			// ShowTutorialRewardWindow.
			m_ObjectHandler.SettingStartAnimInfo("happy01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
		}
	}

	#region Details
	SaveTutorialRes RewardResult;
	/// <summary>
	/// Slots built by the last UpdateLayout; GetLayoutObject searches them for each reward's
	/// starting point.
	/// </summary>
	List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

	public void ShowTutorialRewardWindow(SaveTutorialRes result)
	{
		RewardResult = result;

		// Layout is built before ShowWindow, so the slots exist when the window appears.
		UpdateLayout();

		InvokeRepeating("SetAnimation", 0, 5);
		ShowWindow();
	}

	public void OnButton_TutorialRewardWindow()
	{
		// Stops the repeating SetAnimation calls before the window closes.
		CancelInvoke();
		CloseWindow();
	}

    public void UpdateLayout()
    {
		if (RewardScrollView != null)
		{
			List<RsUILayoutItem.DrawData> lst = new List<RsUILayoutItem.DrawData>();
			// Slot order is gold, heart, free cash, paid cash, stack items, then dressroom
			// entries.
			if (RewardResult.money.gold > 0)
			{
				lst.Add(new RsUILayoutRewardSlot.ItemSlotData(RewardResult.money.gold));
			}
			if (RewardResult.money.heart > 0)
			{
				// The position of the argument picks the kind: first gold, second heart, third
				// cash, fourth a stack item, fifth a dressroom entry.
				lst.Add(new RsUILayoutRewardSlot.ItemSlotData(0, RewardResult.money.heart));
			}
			if (RewardResult.money.cashFree > 0)
			{
				lst.Add(new RsUILayoutRewardSlot.ItemSlotData(0, 0, RewardResult.money.cashFree));
			}
            // Paid cash takes the cash position too, so it gets a slot, but OnHideActionStart
            // animates only free cash.
            if (RewardResult.money.cashPay > 0)
            {
                lst.Add(new RsUILayoutRewardSlot.ItemSlotData(0, 0, RewardResult.money.cashPay));
            }

            if (RewardResult.stackItemInventory != null)
			{
				if (RewardResult.stackItemInventory.added != null)
				{
					foreach (var item in RewardResult.stackItemInventory.added.Values)
					{
						lst.Add(new RsUILayoutRewardSlot.ItemSlotData(0, 0, 0, item));
					}
				}

			}

			if (RewardResult.dressroom != null)
			{
				if (RewardResult.dressroom != null)
				{
					foreach (var item in RewardResult.dressroom)
					{
						lst.Add(new RsUILayoutRewardSlot.ItemSlotData(0, 0, 0, null, item));
					}
				}

			}


			LayoutItems.Clear();
            // Replaces the cleared list with the slots the scroll view returns for lst.
            LayoutItems = RewardScrollView.AutoSettingLayout(false, lst.Count, lst);
		}
    }

	/// <summary>
	/// Returns the game object of the first slot whose data matches the reward kind: any slot with
	/// gold, cash or heart above zero for those kinds, or for ITEM a slot holding the same item id.
	/// Slots without a draw item are skipped, and null means no slot matched.
	/// </summary>
	private GameObject GetLayoutObject(Ref_RewardType rewardType, int itemId = 0)
	{
		foreach(var item in LayoutItems)
		{
			RsUILayoutRewardSlot.ItemSlotData data = item.mDrawData as RsUILayoutRewardSlot.ItemSlotData;
			if (item.GetDrawItem() != null && data != null)
			{
				// Example: with slots for 100 gold and item 5, GOLD returns the first slot and
				// ITEM with id 5 the second. With both free and paid cash, CASH returns the free
				// cash slot because it comes first.
				if (
					(rewardType == Ref_RewardType.GOLD && data.gold > 0) ||
					(rewardType == Ref_RewardType.CASH && data.cash > 0) ||
					(rewardType == Ref_RewardType.HEART && data.heart > 0) ||
					(rewardType == Ref_RewardType.ITEM && data.item != null && data.item.itemId == itemId)
					)
				{
					return item.mLayout.gameObject;
				}
			}
		}
		return null;
	}
	#endregion Details
}
