/*
 * Drives one item slot of the shop-set purchase view. An ItemSlotData is built from a
 * UserShopSetItem; it takes the set info from the shop window and the item row from the table.
 * Spawning fills the slot info with the item, its set amount and the BUYINVENADD method, enables
 * the buy button only when the item is open and buyable, and for building or produce place items
 * shows a small preview. A click on the slot shows a condition tooltip or the item info. The buy
 * button checks again, confirms that the set is still available, charges the discounted unit price
 * times the amount, and after Yes in Res_ItemBuying sends the buy request.
 */
using UnityEngine;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutShopSetBuySlot : RsUILayoutDrawItem
{
	public RsUIShopSlotInfo		m_ShopSlotInfo;
	public RsObjectHandler		m_ObjectHandler;
	/// <summary>
	/// Enabled at spawn only when the slot info reports the item both open and buyable.
	/// </summary>
	public RsUIButton			m_BuyButton;
	
	//////////////////////////////////////////////////////////////////////////
	
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		UserShopSetItem			m_ShopSetItem;
		UserShopSetInfo			m_ShopSetInfo;
		DBC_ItemData			m_ItemData;
		
		//////////////////////////////////////////////////////////////////////////
		
		public ItemSlotData(UserShopSetItem shopSetItem)
		{
			m_ShopSetItem = shopSetItem;
			// Set info comes from the shop window by set id. If it is null the constructor returns
			// early, so ItemData stays null as well.
			m_ShopSetInfo = RsUIMode.WindowShop.GetSetInfoByShopSetId(shopSetItem.shopSetId);
			if (m_ShopSetInfo == null)
			{
				RsDebug.LogError("RsUILayoutShopSetBuySlot.ItemSlotData() RsUIMode.WindowShop.GetSetInfoByShopSetId({0}) is Null!", shopSetItem.shopSetId);
				return;
			}

			// A null item row leaves the slot without item data, which the preview check tests
			// for.
			m_ItemData = DBC_ItemData.GetData(shopSetItem.itemId, true);
			if (m_ItemData == null)
			{
				RsDebug.LogError("RsUILayoutShopSetBuySlot.ItemSlotData() DBC_ItemData.GetData({0}) is Null!", shopSetItem.itemId);
				return;
			}
		}
		
		//////////////////////////////////////////////////////////////////////////
		
		public UserShopSetItem	ShopSetItem	{ get { return m_ShopSetItem; } }
		public UserShopSetInfo	ShopSetInfo	{ get { return m_ShopSetInfo; } }
		public DBC_ItemData		ItemData	{ get { return m_ItemData; } }
	}
	
	//////////////////////////////////////////////////////////////////////////
	
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;
			if (m_ShopSlotInfo != null)
			{
				// The slot info is filled from the item row and the set's own amount, with
				// BUYINVENADD as the buy method, in place of a goods row.
				m_ShopSlotInfo.SetShopSlot(itemSlotData.ItemData, itemSlotData.ShopSetItem.itemValue, false, Type_BuyMethodType.BUYINVENADD);
				// Computed right after SetShopSlot, which provides the open and buyable state.
				RsUtil.SetEnable(m_BuyButton, m_ShopSlotInfo.IsOpen && m_ShopSlotInfo.IsPossileBuying);
			}

			if (m_ObjectHandler != null)
			{
				// A null item row is checked here, so items that failed to load despawn any
				// leftover preview.
				if (itemSlotData.ItemData != null
					&&
					itemSlotData.ItemData.ItemType == Ref_ItemType.PLACEITEM
					&&
					(Type_ItemPlaceType.BUILDINGTYPE == itemSlotData.ItemData.PlaceType
					||
					Type_ItemPlaceType.PRODUCETYPE == itemSlotData.ItemData.PlaceType)
					)
				{
					if (null == m_ShopSlotInfo.m_ItemBGSprite)
					{
						// Only logged; the preview is still spawned and the sorting widget is set
						// to a null sprite.
						RsDebug.LogError(eRsDebug.UI, "RsUILayoutShopSlot.OnSpawnedDrawItem() RsUISortingOrderSetting Sprite is Null");
					}

					RsUISortingOrderSetting rsUISortingOrderSetting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
					if (rsUISortingOrderSetting != null)
						rsUISortingOrderSetting.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;

					m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
					m_ObjectHandler.ClippingRectSecond = m_ShopSlotInfo.m_ItemIconSprite;
					m_ObjectHandler.TransformRect = m_ShopSlotInfo.m_ItemIconSprite;
					// Same clipping and placement as the NPC slot, but with the Small rect kind.
					m_ObjectHandler.SpawnFieldObjectInUI(itemSlotData.ItemData.ItemId, 0, eNGUIRectKind.Small);
				}
				else
				{
					// Clears a preview left by an earlier binding of this slot.
					m_ObjectHandler.DespawnObject();
				}
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			// The branches split on the open and buyable state: open but unbuyable shows buy
			// conditions, open and buyable shows item info, and locked shows open conditions.
			if (m_ShopSlotInfo.IsOpen == true && m_ShopSlotInfo.IsPossileBuying == false)
			{
				// The owned count, set amount, level-based limit and deco point feed the
				// buy-condition check that fills the tooltip.
				int currItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false);
				int buyItemValue = m_ShopSlotInfo.ItemValue;
				int limitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);
				int decoPoint = m_ShopSlotInfo.ItemData.DecoPoint;

				CDUIOpenConditionRoot buyConditionSet = new CDUIOpenConditionRoot();
				ContextUtills.IsCheckBuyCondition(currItemCount, buyItemValue, limitCount, decoPoint, m_ShopSlotInfo.BuyMethodType, buyConditionSet);
				RsUIMode.WindowOpenCondition.SetOpenCondition(this.transform.position, buyConditionSet, Ref_OpenTooltipType.BUYCONDITION);
			}
			else if (m_ShopSlotInfo.IsOpen == true && m_ShopSlotInfo.IsPossileBuying == true)
			{
				// Item info is opened with a fixed amount of 1 and shop id 0, not with the set
				// item's values.
				RsUIMode.WindowItemInfo.ShowItemInfo(itemSlotData.ItemData.ItemId, eItemState.None, false, false, 1, default(DateTime), 0);
			}
			else if (m_ShopSlotInfo.IsOpen == false)
			{
				CDUIOpenConditionRoot openConditionSet = new CDUIOpenConditionRoot();
				ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, m_ShopSlotInfo.OpenValueArray, openConditionSet);
				RsUIMode.WindowOpenCondition.SetOpenCondition(this.transform.position, openConditionSet, Ref_OpenTooltipType.OPENCONDITION);
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////
	
	public void OnButton_ItemBuying()
	{
		if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
		{
			// Repeats the check behind the button's enabled state, so a call made while locked or
			// unbuyable does nothing.
			if (m_ShopSlotInfo.IsOpen == false || m_ShopSlotInfo.IsPossileBuying == false)
			{
				return;
			}

			// The set-buy window can still refuse the purchase even when this slot is buyable.
			if (RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods() == false)
			{
				return;
			}

			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if (itemSlotData.ShopSetItem != null)
			{
				// The item row is looked up again by the set item's id instead of using the cached
				// ItemData.
				DBC_ItemData ItemData = DBC_ItemData.GetData(itemSlotData.ShopSetItem.itemId, true);
				if (ItemData == null)
				{
					RsDebug.LogError("RsUILayoutShopSetBuySlot.OnDrawItemClick() DBC_ItemData.GetData({0}) is Null!", itemSlotData.ShopSetItem.itemId);
					return;
				}

				// The price type row only supplies the currency name for the message; if it is
				// missing, nothing is bought.
				DBC_PriceType preData = DBC_PriceType.GetData((int)ItemData.BuyPriceType, true);
				if (preData == null)
				{
					RsDebug.LogError("RsUILayoutShopSetBuySlot.OnDrawItemClick() DBC_PriceType.GetData({0}) is Null!", ItemData.BuyPriceType);
					return;
				}
				
				// 가격 정보
				Ref_PriceType	price_type	= ItemData.BuyPriceType;
				long			price_val	= ItemData.BuyPriceValue;

				int fPriceDiscount = ZenteDex.GameContext.CDShop.Get.GetDisCountByItemId(ItemData.ItemId);

				// The discount for this item id is applied to the table price after a cast from
				// long to int.
				int fPrice = RsUtil.GetPriceValue((int)price_val, fPriceDiscount);
				
				// 돈이 충분한지 체크
				if( RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( price_type, fPrice * itemSlotData.ShopSetItem.itemValue, true ) == true )
				{
					// The affordability check and the message both use the unit price times the
					// set amount, e.g. 120 × 5 = 600.
					RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ItemBuying, fPrice * itemSlotData.ShopSetItem.itemValue, preData.Name);
				}
				else
				{
					RsUtil.ShowNotEnoughValueMsgBox(price_type);
				}
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 상점 세트 아이템 구매
	
	private void Res_ItemBuying( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		// Only Yes sends a request; any other result just closes the box.
		switch( result )
		{
		case Type_MessageBoxResult.Yes:
			{
				if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
				{
					ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
					if (itemSlotData.ShopSetItem != null)
					{
						// Set availability is checked again because it may change while the box is
						// open. When it holds, a normal-shop inventory buy is sent for the item id
						// and the set amount.
						if (RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods() == false)
						{
							return;
						}
						// 상점 세트(아이템) 구매
						RsTask.Get.Request(RsRequest._Item_Buying(Goods_BuyPlaceType.NormalShop_Inven, 0, itemSlotData.ShopSetItem.itemId, itemSlotData.ShopSetItem.itemValue));
					}
				}
			}
			break;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}
	
	//////////////////////////////////////////////////////////////////////////
	
	public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
	{
	}
}
