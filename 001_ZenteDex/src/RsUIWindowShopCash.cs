/*
 * Cash shop window bound to the CDShop context, showing the goods of one tab such as gold, heart
 * or cash. The current tab starts as CASH and returns to it on every hide. On show, the tab is
 * applied to the toggled objects and CDShop, the scroll view is rebuilt from RsNetGameData, and
 * goods matching the focused item id are highlighted. The focus item id (-1 means none) is set by
 * FocusIndicatorByItemID and cleared only on hide, so it stays in effect across tab changes.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDShop))]
public class RsUIWindowShopCash : RsUIWindow
{
	private List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();

	public RsUILayoutScrollView ShopItemLayout;

	private Type_ShopTapType m_CurrentTabType = Type_ShopTapType.CASH;

	private int FocusItemId = -1;

	private eRsIndicatorOption FocusIndicatorOption;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		this.SetCashShopTab(this.m_CurrentTabType);
		this.UpdateLayoutScroll();
		CDShop.Get.SetShopTagTab();
		base.SetContext(CDShop.Get);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		this.m_CurrentTabType = Type_ShopTapType.CASH;
		this.FocusItemId = -1;
	}

	/// <summary>
	/// Activates each toggled object whose tab handler matches the given tab and deactivates the
	/// rest. It then records the tab and passes it to CDShop.
	/// </summary>
	public void SetCashShopTab(Type_ShopTapType ShopTabType = Type_ShopTapType.CASH)
	{
		RsUIToggledObjects[] componentsInChildren = base.GetComponentsInChildren<RsUIToggledObjects>();
		RsUIToggledObjects[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			RsUIToggledObjects rsUIToggledObjects = array[i];
			RsUIShopTabHandler component = rsUIToggledObjects.GetComponent<RsUIShopTabHandler>();
			if (component != null)
			{
				rsUIToggledObjects.SetActive(ShopTabType == component.TabType, false);
			}
		}
		this.m_CurrentTabType = ShopTabType;
		CDShop.Get.ChangeShopCashTagTab(this.m_CurrentTabType, false);
	}

	public void OnItemShopTabSlotClick(Type_ShopTapType ShopTabType)
	{
		// Ignores the default value and re-clicks on the current tab, so nothing is rebuilt in
		// those cases.
		if (ShopTabType != default(Type_ShopTapType) && this.m_CurrentTabType != ShopTabType)
		{
			this.SetCashShopTab(ShopTabType);
			this.UpdateLayoutScroll();
		}
	}

	public void UpdateLayoutScroll()
	{
		if (this.ShopItemLayout != null)
		{
			// Max builds nothing and leaves the previous slots in place.
			if (this.m_CurrentTabType == Type_ShopTapType.Max)
			{
				return;
			}
			List<DBC_ShopGoods> cashShopGoodsDataByTabID = RsNetGameData.Get.GetCashShopGoodsDataByTabID((int)this.m_CurrentTabType);
			if (cashShopGoodsDataByTabID == null)
			{
				RsDebug.LogWarning("RsUIWindowShop.UpdateLayoutScroll() RsNetGameData.Get.GetCashShopGoodsDataByTabID({0}) is Null", new object[]
				{
					this.m_CurrentTabType
				});
			}
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			if (cashShopGoodsDataByTabID != null)
			{
				using (List<DBC_ShopGoods>.Enumerator enumerator = cashShopGoodsDataByTabID.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DBC_ShopGoods current = enumerator.Current;
						list.Add(new RsUILayoutShopCashSlot.ItemSlotData(current));
					}
				}
			}
			this.LayoutItemList = this.ShopItemLayout.AutoSettingLayout(false, list.Count, list);
			// Must run after the rebuild, because SettingIndicator reads the LayoutItemList
			// assigned just above.
			this.SettingIndicator();
		}
	}

	public void FocusIndicatorByItemID(int itemID, eRsIndicatorOption option)
	{
		this.FocusItemId = itemID;
		this.FocusIndicatorOption = option;
	}

	/// <summary>
	/// Each slot's option is first reset to None, then set to the stored option only when its item
	/// id equals FocusItemId. Every drawn slot then refreshes, and the view scrolls to the first
	/// match. One match is centred on both axes; several are centred on Y only.
	/// </summary>
	private void SettingIndicator()
	{
		if (this.FocusItemId != -1)
		{
			List<RsUILayoutItem> list = new List<RsUILayoutItem>();
			foreach (RsUILayoutItem current in this.LayoutItemList)
			{
				RsUILayoutShopCashSlot.ItemSlotData drawData = current.GetDrawData<RsUILayoutShopCashSlot.ItemSlotData>();
				if (drawData != null)
				{
					drawData.IndicatorOption = eRsIndicatorOption.None;
					if (drawData.ItemData != null && drawData.ItemData.ItemId == this.FocusItemId)
					{
						drawData.IndicatorOption = this.FocusIndicatorOption;
						list.Add(current);
					}
				}
			}
			using (List<RsUILayoutItem>.Enumerator enumerator2 = this.ShopItemLayout.GetLayoutItems().GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					RsUILayoutShopCashSlot drawItem = enumerator2.Current.GetDrawItem<RsUILayoutShopCashSlot>();
					if (drawItem != null)
					{
						drawItem.UpdateIndicator();
					}
				}
			}
			if (list.Count > 0)
			{
				this.ShopItemLayout.FocusLayoutRect(list[0], (list.Count <= 1) ? eRsLayoutAlign.CenterAll : eRsLayoutAlign.CenterY, 0f);
			}
		}
	}
}
