/*
 * Drives one slot of the NPC shop list. An ItemSlotData wraps an NPC shop item together with its
 * item row and goods row, and a cell size taken from the icon dimensions. Spawning the slot sizes
 * and fills the RsUIShopSlotInfo widget and, for building or produce place items, shows a
 * field-object preview. It also handles the stock-wait state: a progress bar and a remaining-time
 * label are refreshed each frame, and FuncEndStockTime is registered as the callback that makes
 * the item purchasable again. A click leads to the pass-ticket confirmation, the edit-circle or
 * item-info window, or an open or buy condition tooltip.
 */
using UnityEngine;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutShopNpcSlot : RsUILayoutDrawItem
{
	public RsUIShopSlotInfo		m_ShopSlotInfo;
	/// <summary>
	/// Shows a field-object preview of place items inside the slot; it is despawned on despawn and
	/// for any other item type.
	/// </summary>
	public RsObjectHandler		m_ObjectHandler;
	/// <summary>
	/// Visible only while the NPC item is in WaitStock; Update moves its value and FuncEndStockTime
	/// hides it.
	/// </summary>
	public UIProgressBar		m_StockProgressBar;
	public UILabel				m_StockRemainLabel;

	//////////////////////////////////////////////////////////////////////////

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		CDShopNpcItem			m_ShopNpcItem;
		/// <summary>
		/// Null when the item lookup fails; the constructor then returns before it sets the goods
		/// row or the cell counts.
		/// </summary>
		DBC_ItemData			m_ItemData;
		DBC_ShopGoods			m_ShopGoodsData;
		eRsIndicatorOption		m_IndicatorOption;

		//////////////////////////////////////////////////////////////////////////

		public ItemSlotData(CDShopNpcItem ShopNpcItem, int wMax, int hMax)
		{
			m_ShopNpcItem = ShopNpcItem;

			DBC_ItemData ItemData = DBC_ItemData.GetData( ShopNpcItem.Item_ID, true );
			if( ItemData == null )
			{
				RsDebug.LogError("RsUILayoutShopNpcSlot.ItemSlotData() DBC_ItemData.GetData({0}) is Null!", ShopNpcItem.Item_ID);
				return;
			}
			m_ItemData			= ItemData;
			// The goods row comes from the NPC item itself, not from a table lookup by item id.
			m_ShopGoodsData		= ShopNpcItem.GetShopGoodsData();

			int itemIconWidth	= ItemData.IconWidth;
			int itemIconHeight	= ItemData.IconHeight;
			// The icon width and height are passed with the wMax and hMax limits; the resulting
			// wCount and hCount set the widget size at spawn.
			SetLengthCount( itemIconWidth, itemIconHeight, wMax, hMax );
		}

		//////////////////////////////////////////////////////////////////////////
		
		public CDShopNpcItem ShopNpcItem	{ get { return m_ShopNpcItem; } }
		public DBC_ItemData	ItemData		{ get { return m_ItemData; } }
		public DBC_ShopGoods ShopGoodsData	{ get { return m_ShopGoodsData; } }
		public eRsIndicatorOption IndicatorOption
		{
			get { return m_IndicatorOption; }
			set	{ m_IndicatorOption = value; }
		}
	}

	//////////////////////////////////////////////////////////////////////////

	private bool	isShowIndicator = false;

	//////////////////////////////////////////////////////////////////////////

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		// Exact type match, so data built for other slot kinds is ignored and the slot keeps its
		// previous content.
		if( owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;

			if (m_ShopSlotInfo != null)
			{
				// The parent widget is sized from the cell counts before the goods are drawn into
				// it.
				m_ShopSlotInfo.SetParentWidgetSize(itemSlotData.wCount, itemSlotData.hCount);
				m_ShopSlotInfo.SetShopSlot(itemSlotData.ShopGoodsData);

				if (m_ObjectHandler != null)
				{
					// Only place items whose place type is building or produce get a preview; any
					// other item despawns whatever preview an earlier binding left.
					if (itemSlotData.ItemData.ItemType == Ref_ItemType.PLACEITEM
						&&
						(Type_ItemPlaceType.BUILDINGTYPE == itemSlotData.ItemData.PlaceType
						||
						Type_ItemPlaceType.PRODUCETYPE == itemSlotData.ItemData.PlaceType)
						)
					{
						if (null == m_ShopSlotInfo.m_ItemBGSprite)
						{
							// Only logged; spawning continues, and the sorting widget is then set
							// to a null sprite.
							RsDebug.LogError(eRsDebug.UI, "RsUILayoutShopSlot.OnSpawnedDrawItem() RsUISortingOrderSetting Sprite is Null");
						}

						// Ties the preview's render order to the background sprite so it draws in
						// step with the slot.
						RsUISortingOrderSetting rsUISortingOrderSetting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
						if (rsUISortingOrderSetting != null)
							rsUISortingOrderSetting.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;

						// The preview is clipped by the layout's parent rect and the icon sprite
						// and placed on the icon sprite, using the Large rect kind.
						m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
						m_ObjectHandler.ClippingRectSecond = m_ShopSlotInfo.m_ItemIconSprite;
						m_ObjectHandler.TransformRect = m_ShopSlotInfo.m_ItemIconSprite;
						m_ObjectHandler.SpawnFieldObjectInUI(itemSlotData.ItemData.ItemId, 0, eNGUIRectKind.Large);
						m_ObjectHandler.ItemId_IndicatorCheck = itemSlotData.ItemData.ItemId;
					}
					else
					{
						m_ObjectHandler.DespawnObject();
					}
				}
			}

			// 품절 대기 상태(수량이 안남은 상태)인 경우 남은 시간을 체크해 준다.
			if (itemSlotData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				// Refreshes RemainSeconds first, so the check below sees the current time rather
				// than the value from the last tick.
				itemSlotData.ShopNpcItem.UpdateTimer();

				// 남은 시간이 0인 경우 구매 가능 상태로 바꾼다.
				if (itemSlotData.ShopNpcItem.RemainSeconds == 0f)
				{
					// Exact float equality, so a slot spawned after the wait has run out moves
					// straight to purchasable and skips the bar and the callback below.
					itemSlotData.ShopNpcItem.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
				}
			}

			// Uses the state after the possible change above, so a just-finished wait hides the
			// bar.
			RsUtil.SetActive(m_StockProgressBar, itemSlotData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock);

			if (itemSlotData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				// Registers FuncEndStockTime on the NPC item as its stock-end callback for this
				// slot.
				itemSlotData.ShopNpcItem.SetFuncStockEndTime(FuncEndStockTime);

				// Pass goods show the pass price in place of the normal price during the wait;
				// other goods hide the price entirely.
				if ( itemSlotData.ShopNpcItem.GetShopGoodsData().IsPass )
				{
					if (m_ShopSlotInfo != null)
					{
						m_ShopSlotInfo.SetPricePassGoodsStockTime( (Ref_PriceType)itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceType,
																	itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceValue );
					}
				}
				else
				{
					if (m_ShopSlotInfo != null)
					{
						m_ShopSlotInfo.HidePriceInfo();
					}
				}
			}
		}
		return eRsLayoutSpawnResult.None;
	}

	//////////////////////////////////////////////////////////////////////////

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		// Removes the preview so a reused slot does not keep the object from its previous item.
		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.DespawnObject();
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public override void OnUpdateDrawItem(RsUILayoutItem owner)
	{
		base.OnUpdateDrawItem(owner);
	}
	
	//////////////////////////////////////////////////////////////////////////

	void Update()
	{
		// Runs every frame; it changes widgets only in WaitStock, taking the bar value and the
		// label text from the NPC item.
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if (itemSlotData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				if (m_StockProgressBar != null)
				{
					m_StockProgressBar.value = itemSlotData.ShopNpcItem.StockEndTimeProgressValue;
				}
				
				RsUtil.SetLabelText(m_StockRemainLabel, itemSlotData.ShopNpcItem.RemainTimeText);
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////////

	void FuncEndStockTime()
	{
		// Switches the item to purchasable and refills the slot info, which replaces the pass
		// price or hidden price with the normal display.
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if( itemSlotData != null )
			{
				if (itemSlotData.ShopNpcItem != null)
				{
					itemSlotData.ShopNpcItem.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;

					if (m_ShopSlotInfo != null)
					{
						m_ShopSlotInfo.SetShopSlot(itemSlotData.ShopGoodsData);
					}
				}
			}
			
			// Runs whenever the draw data matches, even if the NPC item is null.
			RsUtil.SetActive(m_StockProgressBar, false);
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnDrawItemClick()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if( itemSlotData != null )
			{
				if (m_ShopSlotInfo != null)
				{
					// Both conditions must hold to reach a purchase path; each failing condition
					// has its own tooltip branch below.
					if (m_ShopSlotInfo.IsOpen && m_ShopSlotInfo.IsPossileBuying)
					{
						// 대기 상태이고 패스티켓을 가지고 있는 경우
						if (itemSlotData.ShopNpcItem.ShopNpcItemState != eShopNpcItemState.AvailablePurchase)
						{
							// Only pass goods can skip the wait. The price type row is found by
							// PassPriceType, and its Value, cast to a price type, is what the
							// payment check charges.
							if( itemSlotData.ShopNpcItem.GetShopGoodsData().IsPass )
							{
								DBC_PriceType preData = DBC_PriceType.GetData( itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceType, true );
								if( preData == null )
								{
									RsDebug.LogError("RsUILayoutShopNpcSlot.OnDrawItemClick() DBC_PriceType.GetData({0}) is Null!", itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceType);
									return;
								}

								// The undiscounted PassPriceValue is both checked and shown;
								// Res_PassStockEndTime handles the answer.
								if( RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)preData.Value, itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceValue, true) == true )
								{
									RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_PassStockEndTime, itemSlotData.ShopNpcItem.GetShopGoodsData().PassPriceValue, preData.Name);
								}
								else
								{
									RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)preData.Value);
								}
							}
							else
							{
								// Goods without a pass only get an information box, with no
								// callback.
								RsString.MsgBox(Ref_MessageBox.Shop_Cannot_Pass, null);
							}

							// An item that is still waiting never reaches the buy-method branches
							// below.
							return;
						}

						if( Type_BuyMethodType.NORMAL == itemSlotData.ShopGoodsData.BuyMethodType )
						{
							// NORMAL goods open the edit-circle window at the NPC shop edit
							// placement.
							RsUIMode.WindowShopEditCircle.ShowCircleUI(itemSlotData.ShopGoodsData, Goods_BuyPlaceType.NpcShop_Edit, true);
						}
						else if (itemSlotData.ShopGoodsData.BuyMethodType == Type_BuyMethodType.BUYINVENADD)
						{
							// The buy place is recorded on CDItemInfo before the item info window
							// opens with the goods' amount and shop id; goods with any other buy
							// method do nothing.
							CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NpcShop_Inven;
							RsUIMode.WindowItemInfo.ShowItemInfo(itemSlotData.ShopGoodsData.ItemId, eItemState.None, false, false, itemSlotData.ShopGoodsData.ItemValue, default(DateTime), itemSlotData.ShopGoodsData.ShopID);
						}
					}
					else if (m_ShopSlotInfo.IsOpen == false)
					{
						// A locked slot shows the open conditions in a tooltip at the slot's
						// position.
						CDUIOpenConditionRoot openConditionSet = new CDUIOpenConditionRoot();
						ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, m_ShopSlotInfo.OpenValueArray, openConditionSet);
						RsUIMode.WindowOpenCondition.SetOpenCondition(this.transform.position, openConditionSet, Ref_OpenTooltipType.OPENCONDITION);
					}
					else if (m_ShopSlotInfo.IsPossileBuying == false)
					{
						// An open but unbuyable slot collects the owned count, the purchase
						// amount, the level-based limit and the deco point so the tooltip can list
						// the failing buy conditions.
						int currItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false);
						int buyItemValue = m_ShopSlotInfo.ItemValue;
						int limitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);
						int decoPoint = m_ShopSlotInfo.ItemData.DecoPoint;

						CDUIOpenConditionRoot buyConditionSet = new CDUIOpenConditionRoot();
						ContextUtills.IsCheckBuyCondition(currItemCount, buyItemValue, limitCount, decoPoint, m_ShopSlotInfo.BuyMethodType, buyConditionSet);
						RsUIMode.WindowOpenCondition.SetOpenCondition(this.transform.position, buyConditionSet, Ref_OpenTooltipType.BUYCONDITION);
					}
				}
			}
		}
	}

	// 대기시간 PASS 티켓
	private void Res_PassStockEndTime( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		// Only Yes sends a request; any other result just closes the box.
		switch( result )
		{
		case Type_MessageBoxResult.Yes:
			{
				if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
				{
					ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
					// Draw data is read when the answer arrives, and the pass request goes out by
					// the goods' shop id.
					if( itemSlotData != null && itemSlotData.ShopNpcItem != null )
						RsTask.Get.Request(RsRequest._ShopNpc_GoodsPassStockTime( itemSlotData.ShopGoodsData.ShopID ));
				}
			}
			break;
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public void UpdateIndicator()
	{
		// The whole body is skipped when there is no slot info, so the flag and the indicator are
		// left as they were.
		if (m_ShopSlotInfo != null)
		{
			if (OwnerItem != null)
			{
				ItemSlotData itemSlotData = OwnerItem.GetDrawData<ItemSlotData>();
				if (itemSlotData != null && itemSlotData.IndicatorOption != eRsIndicatorOption.None)
				{
					m_ShopSlotInfo.SpawnIndicator(itemSlotData.IndicatorOption);
					isShowIndicator = true;

					// 터치로 Despawn을 한다면 일회용
					if ((itemSlotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
					{
						// Shown once: after this reset the next call finds None and despawns the
						// indicator.
						itemSlotData.IndicatorOption = eRsIndicatorOption.None;
					}
				}
				else
				{
					isShowIndicator = false;
					m_ShopSlotInfo.DespawnIndicator();
				}
			}
			else
			{
				isShowIndicator = false;
				m_ShopSlotInfo.DespawnIndicator();
			}
		}
	}
}
