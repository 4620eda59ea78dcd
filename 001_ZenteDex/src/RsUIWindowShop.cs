/*
 * Main shop window bound to the CDShop context. It tracks the current tab id and rebuilds one of
 * three scroll views for it: a block layout of goods for ordinary tabs, an auto layout for the
 * crafting tab, and set packages for the set tab. Set data comes from a request sent before show,
 * and the two SettingSetGoods overloads index it by set id for lookup. A shop id and indicator
 * option stored by FocusSlotByShopGoodsId are applied once, on the next goods or crafting build,
 * then cleared.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ContextLink(typeof(CDShop))]
public class RsUIWindowShop : RsUIWindow
{
	/// <summary>
	/// Holds the items from the last ordinary-tab block layout. The crafting and set builds do not
	/// update it.
	/// </summary>
	private List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();

	public RsUIListView m_ShopTabListView;

	private RsUIShopTabSlot[] m_ShopTabSlots;

	public RsUILayoutScrollView ShopItemLayout;

	public RsUILayoutScrollView ShopCraftingItemLayout;

	public RsUILayoutScrollView ShopSetItemLayout;

	/// <summary>
	/// Gates the set goods request on show. It is set back to true each time the window hides.
	/// </summary>
	public bool IsUpdateTab = true;

	private int m_CurrentTabId;

	private int FocusShopID;

	private eRsIndicatorOption FocusIndicatorOption;

	private List<UserShopSetInfo> shopSetInfos;

	/// <summary>
	/// Tab to select on the next WindowOpenProcess. It is reset to TREE after each use, so
	/// SaveCurrentTabType must run before another open if the current tab is to be kept.
	/// </summary>
	public Type_ShopTapType OpenTabType = Type_ShopTapType.TREE;

	private List<UserShopSetItem> shopSetItems;

	private Dictionary<int, UserShopSetInfo> shopSetInfoDict = new Dictionary<int, UserShopSetInfo>();

	private Dictionary<int, List<UserShopSetItem>> shopSetItemDict = new Dictionary<int, List<UserShopSetItem>>();

	protected override void OnAwakeUI()
	{
		if (this.m_ShopTabListView != null)
		{
			this.m_ShopTabSlots = this.m_ShopTabListView.GetComponentsInChildren<RsUIShopTabSlot>();
			if (this.m_ShopTabSlots != null)
			{
				for (int i = 0; i < this.m_ShopTabSlots.Length; i++)
				{
					// Refills each array position with the component on the list view's child at
					// the same index, so slot order follows child order.
					this.m_ShopTabSlots[i] = this.m_ShopTabListView.transform.GetChild(i).GetComponent<RsUIShopTabSlot>();
				}
			}
		}
	}

	public void WindowOpenProcess()
	{
		this.SetShopTabButton();
		UIToggle[] componentsInChildren = base.GetComponentsInChildren<UIToggle>();
		UIToggle[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			UIToggle uIToggle = array[i];
			RsUIShopTabHandler component = uIToggle.GetComponent<RsUIShopTabHandler>();
			// Switches on the toggle whose tab handler matches the requested tab. Other toggles
			// are not touched here.
			if (component != null && this.OpenTabType == component.TabType)
			{
				uIToggle.value = true;
			}
		}
		int firstTabID = CDShop.Get.GetFirstTabID();
		// Both branches yield the numeric value of OpenTabType, because the second branch is only
		// taken when the two values are equal.
		this.m_CurrentTabId = ((this.OpenTabType != (Type_ShopTapType)firstTabID) ? ((int)this.OpenTabType) : firstTabID);
		CDShop.Get.ChangeShopCashTagTab((Type_ShopTapType)this.m_CurrentTabId, false);
		this.UpdateLayout(null);
		CDShop.Get.SetShopTagTab();
		base.SetContext(CDShop.Get);
		base.EventExecuteUpdateInfo();
		this.OpenTabType = Type_ShopTapType.TREE;
	}

	protected override void OnShowBefore()
	{
		// Shop item info is checked before the base show steps run. The set goods request goes out
		// only while IsUpdateTab is true.
		CDShop.Get.CheckShopItemInfo();
		base.OnShowBefore();
		if (this.IsUpdateTab)
		{
			this.RequestSetGoodsList();
		}
	}

	/// <summary>
	/// Only stores the target. It takes effect in CheckFocusShopId during the next goods or
	/// crafting layout build.
	/// </summary>
	public void FocusSlotByShopGoodsId(int ShopID, eRsIndicatorOption option)
	{
		this.FocusShopID = ShopID;
		this.FocusIndicatorOption = option;
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		this.IsUpdateTab = true;
		CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();
	}

	/// <summary>
	/// For each tab slot, finds the shop tab row whose TabID matches the slot handler's TabType and
	/// fills the slot from the first match. Slots with no handler or no match keep their previous
	/// content.
	/// </summary>
	private void SetShopTabButton()
	{
		if (this.m_ShopTabSlots == null)
		{
			return;
		}
		List<DBC_ShopInfo> shopTabList = CDShop.Get.ShopTabList;
		for (int i = 0; i < this.m_ShopTabSlots.Length; i++)
		{
			if (this.m_ShopTabSlots.Length > i)
			{
				using (List<DBC_ShopInfo>.Enumerator enumerator = shopTabList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DBC_ShopInfo current = enumerator.Current;
						RsUIShopTabHandler component = this.m_ShopTabSlots[i].GetComponent<RsUIShopTabHandler>();
						if (component != null && current.TabID == (int)component.TabType)
						{
							this.m_ShopTabSlots[i].SetShopTabSlot(current);
							break;
						}
					}
				}
			}
		}
	}

	public void SaveCurrentTabType()
	{
		this.OpenTabType = (Type_ShopTapType)this.m_CurrentTabId;
	}

	public void OnItemShopTabSlotClick(Type_ShopTapType ShopTabType)
	{
		// The default enum value is ignored. Any other tab, including the current one, rebuilds
		// the layout.
		if (ShopTabType != default(Type_ShopTapType))
		{
			this.m_CurrentTabId = (int)ShopTabType;
			this.UpdateLayout(null);
		}
	}

	public void UpdateLayout(TIndicatorOption IndiOption = null)
	{
		// SET and CRAFT have their own builders. Every other tab goes through the block layout in
		// UpdateLayoutScroll.
		switch ((Type_ShopTapType)this.m_CurrentTabId)
		{
		case Type_ShopTapType.SET:
			this.SetTab_UpdateLayoutScroll();
			break;
		case Type_ShopTapType.CRAFT:
			this.CraftingTab_UpdateLayoutScroll(IndiOption);
			break;
		default:
			this.UpdateLayoutScroll(IndiOption);
			break;
		}
	}

	public void UpdateLayoutScroll(TIndicatorOption IndiOption = null)
	{
		if (this.ShopItemLayout != null)
		{
			// Tab id 0 builds nothing and leaves the previous layout on screen.
			if (this.m_CurrentTabId == 0)
			{
				return;
			}
			List<DBC_ShopGoods> shopItemDictByTab = CDShop.Get.GetShopItemDictByTab(this.m_CurrentTabId);
			if (shopItemDictByTab == null)
			{
				RsDebug.LogWarning("RsUIWindowShop.UpdateLayoutScroll() CDShop.Get.GetShopItemDictByTab({0}) is Null", new object[]
				{
					this.m_CurrentTabId
				});
			}
			List<RsUILayoutShopSlot.ItemSlotData> list = new List<RsUILayoutShopSlot.ItemSlotData>();
			if (shopItemDictByTab != null)
			{
				using (List<DBC_ShopGoods>.Enumerator enumerator = shopItemDictByTab.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DBC_ShopGoods current = enumerator.Current;
						DBC_ItemData data = DBC_ItemData.GetData(current.ItemId, true);
						if (data == null)
						{
							RsDebug.LogError("RsUIWindowShop.UpdateLayoutScroll() DBC_ItemData.GetData({0}) is Null!", new object[]
							{
								current.ItemId
							});
							// A single goods row with no item data aborts the whole rebuild, so
							// the previous layout stays on screen.
							return;
						}
						int iconWidth = data.IconWidth;
						int iconHeight = data.IconHeight;
						// Each slot gets the item's icon width and height and the layout's
						// per-line item count. The block layout below is built with that same
						// count.
						list.Add(new RsUILayoutShopSlot.ItemSlotData(data, current, iconWidth, iconHeight, this.ShopItemLayout.AutoLayoutItemCountForLine, 10));
					}
				}
			}
			this.LayoutItemList = this.ShopItemLayout.SetBlockLayoutView<RsUILayoutShopSlot.ItemSlotData>(typeof(RsUILayoutShopSlot), list, this.ShopItemLayout.AutoLayoutItemCountForLine, eRsLayoutDir.Vertical, eRsLayoutAlign.TopLeft, -1);
			this.CheckFocusShopId(this.ShopItemLayout, IndiOption);
		}
	}

	/// <summary>
	/// Applies a pending focus once. Slots whose goods ShopID equals FocusShopID get the stored
	/// option, all others get None, every drawn slot refreshes its indicator, and the view scrolls
	/// to the first match. The focus is cleared even when nothing matched, so a focus set for a
	/// shop id absent from the shown tab is lost.
	/// </summary>
	private void CheckFocusShopId(RsUILayoutScrollView LayoutScrollView, TIndicatorOption IndiOption = null)
	{
		if (this.FocusShopID > 0)
		{
			List<RsUILayoutItem> list = new List<RsUILayoutItem>();
			foreach (RsUILayoutItem current in LayoutScrollView.GetLayoutItems())
			{
				RsUILayoutShopSlot.ItemSlotData itemSlotData = current.mDrawData as RsUILayoutShopSlot.ItemSlotData;
				if (itemSlotData != null)
				{
					if (itemSlotData.ShopGoodsData.ShopID == this.FocusShopID)
					{
						itemSlotData.IndicatorOption = this.FocusIndicatorOption;
						list.Add(current);
					}
					else
					{
						itemSlotData.IndicatorOption = eRsIndicatorOption.None;
					}
				}
			}
			foreach (RsUILayoutItem layoutItem in LayoutScrollView.GetLayoutItems())
			{
				RsUILayoutShopSlot drawItem = layoutItem.GetDrawItem<RsUILayoutShopSlot>();
				if (drawItem != null)
				{
					drawItem.UpdateIndicator(IndiOption);
				}
			}
			if (list.Count > 0)
			{
				// A single match is centred on both axes. With several matches, the first one is
				// centred on Y only.
				LayoutScrollView.FocusLayoutRect(list[0], (list.Count != 1) ? eRsLayoutAlign.CenterY : eRsLayoutAlign.CenterAll, 0f);
			}
			this.FocusShopID = 0;
			this.FocusIndicatorOption = eRsIndicatorOption.None;
		}
	}

	/// <summary>
	/// Searches the ordinary goods layout only. Returns the background sprite of the first slot
	/// with this shop id and marks its indicator as shown. Returns null when no slot matches or the
	/// matching slot has no drawn item.
	/// </summary>
	public UIWidget GetFocusWiget(int focusShopId)
	{
		using (List<RsUILayoutItem>.Enumerator enumerator = this.ShopItemLayout.GetLayoutItems().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				RsUILayoutShopSlot.ItemSlotData itemSlotData = enumerator.Current.mDrawData as RsUILayoutShopSlot.ItemSlotData;
				if (itemSlotData != null && itemSlotData.ShopGoodsData.ShopID == focusShopId)
				{
					RsUILayoutShopSlot drawItem = enumerator.Current.GetDrawItem<RsUILayoutShopSlot>();
					if (drawItem == null)
					{
						return null;
					}
					drawItem.isShowIndicator = true;
					return drawItem.m_ShopSlotInfo.m_ItemBGSprite;
				}
			}
		}
		return null;
	}

	public void RequestSetGoodsList()
	{
		RsTask.Get.Request(RsRequest._Get_SetGoods(), 100, 0);
	}

	/// <summary>
	/// If either list is null, the previous set data is left untouched. Otherwise both indexes are
	/// rebuilt: the first info for each set id wins and each set id gets a list. Every item
	/// carrying that set id is then appended, so items whose set id has no info row are left out of
	/// the index.
	/// </summary>
	public void SettingSetGoods(Res_GetSetGoods res)
	{
		if (res.shopSetInfos == null || res.shopSetItems == null)
		{
			return;
		}
		this.shopSetInfos = res.shopSetInfos;
		this.shopSetItems = res.shopSetItems;
		this.shopSetInfoDict.Clear();
		this.shopSetItemDict.Clear();
		foreach (UserShopSetInfo current in this.shopSetInfos)
		{
			if (!this.shopSetInfoDict.ContainsKey(current.shopSetId))
			{
				this.shopSetInfoDict.Add(current.shopSetId, current);
			}
			if (!this.shopSetItemDict.ContainsKey(current.shopSetId))
			{
				this.shopSetItemDict.Add(current.shopSetId, new List<UserShopSetItem>());
			}
			foreach (UserShopSetItem current2 in this.shopSetItems)
			{
				if (current.shopSetId == current2.shopSetId)
				{
					this.shopSetItemDict[current.shopSetId].Add(current2);
				}
			}
		}
	}

	public void SettingSetGoods(GetSetGoodsRes res)
	{
		if (res.shopSetInfos == null || res.shopSetItems == null)
		{
			return;
		}
		this.shopSetInfos = res.shopSetInfos;
		this.shopSetItems = res.shopSetItems;
		this.shopSetInfoDict.Clear();
		this.shopSetItemDict.Clear();
		foreach (UserShopSetInfo current in this.shopSetInfos)
		{
			if (!this.shopSetInfoDict.ContainsKey(current.shopSetId))
			{
				this.shopSetInfoDict.Add(current.shopSetId, current);
			}
			if (!this.shopSetItemDict.ContainsKey(current.shopSetId))
			{
				this.shopSetItemDict.Add(current.shopSetId, new List<UserShopSetItem>());
			}
			foreach (UserShopSetItem current2 in this.shopSetItems)
			{
				if (current.shopSetId == current2.shopSetId)
				{
					this.shopSetItemDict[current.shopSetId].Add(current2);
				}
			}
		}
		// Unlike the other overload, this one also hands the set infos to the local tag check
		// under tab 104.
		RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab(104, this.shopSetInfos);
	}

	public List<UserShopSetInfo> GetShopSetInfo()
	{
		return this.shopSetInfos;
	}

	public UserShopSetInfo GetSetInfoByShopSetId(int shopSetId)
	{
		if (this.shopSetInfoDict != null && this.shopSetInfoDict.ContainsKey(shopSetId))
		{
			return this.shopSetInfoDict[shopSetId];
		}
		return null;
	}

	public List<UserShopSetItem> GetSetGoodsByShopSetId(int shopSetId)
	{
		if (this.shopSetItemDict != null && this.shopSetItemDict.ContainsKey(shopSetId))
		{
			return this.shopSetItemDict[shopSetId];
		}
		return null;
	}

	public void CraftingTab_UpdateLayoutScroll(TIndicatorOption IndiOption = null)
	{
		// Like the set tab, this build is skipped while shopSetInfos is null, that is, until set
		// data has been received.
		if (this.ShopCraftingItemLayout != null && this.shopSetInfos != null)
		{
			List<DBC_ShopGoods> shopItemDictByTab = CDShop.Get.GetShopItemDictByTab(this.m_CurrentTabId);
			if (shopItemDictByTab == null)
			{
				RsDebug.LogWarning("RsUIWindowShop.CraftingTab_UpdateLayoutScroll() CDShop.Get.GetShopItemDictByTab({0}) is Null", new object[]
				{
					this.m_CurrentTabId
				});
			}
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			if (shopItemDictByTab != null)
			{
				using (List<DBC_ShopGoods>.Enumerator enumerator = shopItemDictByTab.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DBC_ShopGoods current = enumerator.Current;
						DBC_ItemData data = DBC_ItemData.GetData(current.ItemId, true);
						if (data == null)
						{
							RsDebug.LogError("RsUIWindowShop.CraftingTab_UpdateLayoutScroll() DBC_ItemData.GetData({0}) is Null!", new object[]
							{
								current.ItemId
							});
							// As with ordinary tabs, a missing item row stops the whole rebuild.
							return;
						}
						list.Add(new RsUILayoutShopSlot.ItemSlotData(data, current));
					}
				}
			}
			this.ShopCraftingItemLayout.AutoSettingLayout(false, list.Count, list);
			this.CheckFocusShopId(this.ShopCraftingItemLayout, IndiOption);
		}
	}

	public void SetTab_UpdateLayoutScroll()
	{
		if (this.ShopSetItemLayout != null && this.shopSetInfos != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			using (List<UserShopSetInfo>.Enumerator enumerator = this.shopSetInfos.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UserShopSetInfo current = enumerator.Current;
					list.Add(new RsUILayoutShopSetMainSlot.ItemSlotData(current));
				}
			}
			this.ShopSetItemLayout.AutoSettingLayout(false, list.Count, list);
		}
	}

	/// <summary>
	/// Scans every shop goods row and returns the ShopID of the last row with this item id. Returns
	/// 0 when no row matches.
	/// </summary>
	public int GetShopIdByItemId(int itemId)
	{
		int result = 0;
		List<DBC_ShopGoods> all = DBC_ShopGoods.GetAll();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].ItemId == itemId)
			{
				result = all[i].ShopID;
			}
		}
		return result;
	}
}
