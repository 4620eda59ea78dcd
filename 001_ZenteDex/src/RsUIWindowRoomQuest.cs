/*
 * Shows the player's quests as a sorted, scrolling list of slots, bound to the CDQuest context.
 * When the window is shown or the list is opened, every quest in the user's quest dictionary is
 * copied, sorted and handed to the scroll view, but only while the sub-state's last name is
 * QuestOpen. The slot items from the last build are kept. UpdateStepInfo can then refresh their
 * step progress from the inventory without rebuilding the list.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;

[ContextLink(typeof(CDQuest))]
public class RsUIWindowRoomQuest : RsUIWindow
{
	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

	public RsUILayoutScrollView QuestSlotLayout;

	public UIProgressBar m_QuestSlotProgressBar;

	public UnityEngine.Color QuestTypeMain;

	public UnityEngine.Color QuestTypeSub;

	public UnityEngine.Color QuestTypeEvent;

	public List<CDQuestInfo> QuestInfoList = new List<CDQuestInfo>();

	public UIRect ListRect;

	public RsUISubState UISubState;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Give-item steps are refreshed before the list is built, so the slots are drawn from the
		// updated progress.
		RsGlobalUserMgr.Get.MyData.Quest.UpdateStepTypeGiveItem();
		this.UpdateQuestList();
	}

	public override void OnShowBatchProcessing(string keyName, RsUIModeArgs args)
	{
		base.OnShowBatchProcessing(keyName, args);
	}

	public void OnClcikQuestListOpen()
	{
		this.UpdateQuestList();
	}

	public void OnClcikQuestListClose()
	{
		RsGlobalUserMgr.Get.MyData.Quest.UpdateQuestState();
	}

	public void UpdateQuestList()
	{
		// Nothing is built unless the list sub-state is open. A null sub-state counts as closed,
		// which is the same test IsListOpenState makes.
		if (this.UISubState == null || this.UISubState.LastSubStateName != eRsUISubState.QuestOpen.ToString())
		{
			return;
		}
		this.QuestInfoList.Clear();
		var enumerator = RsGlobalUserMgr.Get.MyData.Quest.QuestInfoDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			CDQuestInfo value = enumerator.Current.Value;
			this.QuestInfoList.Add(value);
		}
		// Sorts by the table's QuestType and then by QuestId, both ascending. For example, quests
		// with type/id (2,5), (1,9), (1,3) end up as (1,3), (1,9), (2,5).
		this.QuestInfoList.Sort(delegate(CDQuestInfo left, CDQuestInfo right)
		{
			DBC_QuestInfoTable data = DBC_QuestInfoTable.GetData(left.m_QuestId, true);
			DBC_QuestInfoTable data2 = DBC_QuestInfoTable.GetData(right.m_QuestId, true);
			if (data.QuestType < data2.QuestType)
			{
				return -1;
			}
			if (data.QuestType > data2.QuestType)
			{
				return 1;
			}
			if (data.QuestId < data2.QuestId)
			{
				return -1;
			}
			if (data.QuestId > data2.QuestId)
			{
				return 1;
			}
			return 0;
		});
		this.UpdateLayoutScrollQuest(this.QuestInfoList);
		base.EventExecuteUpdateInfo();
	}

	public void UpdateLayoutScrollQuest(List<CDQuestInfo> DisplayItems)
	{
		if (this.QuestSlotLayout != null && DisplayItems != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < DisplayItems.Count; i++)
			{
				list.Add(new RsUILayoutQuestSlot.ItemSlotData(DisplayItems[i], this.ListRect));
			}
			// The returned items are kept because UpdateStepInfo walks them, so it only sees slots
			// from the most recent build.
			this.LayoutItems = this.QuestSlotLayout.AutoSettingLayout(false, DisplayItems.Count, list);
		}
	}

	public bool IsListOpenState()
	{
		return !(this.UISubState == null) && this.UISubState.LastSubStateName == eRsUISubState.QuestOpen.ToString();
	}

	public void UpdateStepInfo()
	{
		using (List<RsUILayoutItem>.Enumerator enumerator = this.LayoutItems.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				RsUILayoutQuestSlot.ItemSlotData itemSlotData = enumerator.Current.mDrawData as RsUILayoutQuestSlot.ItemSlotData;
				if (itemSlotData != null)
				{
					using (List<CDQuestStepInfo>.Enumerator enumerator2 = itemSlotData.QuestInfo.QuestStepInfoList.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							CDQuestStepInfo current = enumerator2.Current;
							// Only steps of type 58 are synced. Progress becomes the inventory
							// count of the item given by the step table's Value1, and the step is
							// complete once that count reaches Value2. For example, holding 3
							// against a Value2 of 3 completes it. A step is only rewritten when
							// the count has changed.
							if (current.StepType == 58)
							{
								DBC_QuestStepTable data = DBC_QuestStepTable.GetData(current.StepId, true);
								int itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(data.Value1);
								if (current.ProgressValue != itemCount)
								{
									current.ProgressValue = itemCount;
									current.IsComplete = (current.ProgressValue >= data.Value2);
								}
							}
						}
					}
				}
			}
		}
	}
}
