/*
 * Drives one slot of the cash-shop list. An ItemSlotData is built from a shop goods row and looks
 * up its item row, and spawning the slot fills the RsUIShopSlotInfo widget from the goods row. A
 * click shows the indicator, then either sends a real-money item to the billing manager or works
 * out a discounted in-game price and asks for confirmation; on Yes, Res_GoodsBuy sends the buy
 * request by shop id.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutShopCashSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Widget that shows the goods and owns the indicator; spawn, click, despawn and
	/// UpdateIndicator all go through it.
	/// </summary>
	public RsUIShopSlotInfo		m_ShopSlotInfo;
	public UILabel				m_NameLabel;
	public UILabel				m_DescLabel;
	public UISprite				m_IconSprite;

	//////////////////////////////////////////////////////////////////////////
	
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		DBC_ShopGoods			m_ShopGoodsData;
		/// <summary>
		/// Stays null when the item lookup fails, and OnDrawItemClick checks for that before any
		/// purchase.
		/// </summary>
		DBC_ItemData			m_ItemData;
		/// <summary>
		/// Read by the click and by UpdateIndicator; UpdateIndicator resets it to None after
		/// showing an option that has the DespawnByTouch flag.
		/// </summary>
		eRsIndicatorOption		m_IndicatorOption;

		//////////////////////////////////////////////////////////////////////////

		public ItemSlotData(DBC_ShopGoods ShopGoodsData)
		{
            m_ShopGoodsData = ShopGoodsData;

			DBC_ItemData ItemData = DBC_ItemData.GetData( ShopGoodsData.ItemId, true );
			// If the lookup fails the goods row is still kept, so the slot can still be drawn
			// while clicks stop at the null item check.
			if( ItemData == null )
			{
				RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ShopGoodsData.ItemId);
				return;
			}
			m_ItemData = ItemData;
		}

		//////////////////////////////////////////////////////////////////////////
		
		public DBC_ShopGoods ShopGoodsData	{ get { return m_ShopGoodsData; } }
		public DBC_ItemData	ItemData		{ get { return m_ItemData; } }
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

		// Exact type match, so draw data of any other type, subclasses included, leaves the slot
		// info untouched.
		if( owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;
			if( itemSlotData != null )
            {
                if( itemSlotData.ShopGoodsData != null && m_ShopSlotInfo != null)
                {
                    m_ShopSlotInfo.SetShopSlot(itemSlotData.ShopGoodsData);
                }
            }
		}

		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	//////////////////////////////////////////////////////////////////////////

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ShopSlotInfo != null)
		{
			// Cleared along with the indicator, so a slot rebound to new data does not start with
			// an old indicator showing.
			isShowIndicator = false;
			m_ShopSlotInfo.DespawnIndicator();
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public override void OnUpdateDrawItem(RsUILayoutItem owner)
	{
		base.OnUpdateDrawItem(owner);
	}

	//////////////////////////////////////////////////////////////////////////

	public void OnDrawItemClick()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if( itemSlotData != null )
			{
			    if( itemSlotData.ItemData == null)
			    {
				    RsDebug.LogError("RsUILayoutShopCashSlot.OnDrawItemClick() DBC_ItemData.GetData({0}) is Null!", itemSlotData.ShopGoodsData.ItemId);
				    return;
			    }
			    
			    // The price type row only supplies the currency name for the message box; if it is
			    // missing, the click ends before any indicator or purchase.
			    DBC_PriceType preData = DBC_PriceType.GetData( (int)itemSlotData.ItemData.BuyPriceType, true );
			    if( preData == null )
			    {
				    RsDebug.LogError("RsUILayoutShopCashSlot.OnDrawItemClick() DBC_PriceType.GetData({0}) is Null!", itemSlotData.ItemData.BuyPriceType);
				    return;
			    }

				if (m_ShopSlotInfo != null)
				{
					// Shown before the price-type branch, so both real-money and in-game purchases
					// show it.
					m_ShopSlotInfo.SpawnIndicator(itemSlotData.IndicatorOption);
					isShowIndicator = true;
				}

				// Real-money items skip the affordability check and the confirmation box and go
				// straight to the billing manager with promotion turned off.
				if( itemSlotData.ItemData.BuyPriceType == Ref_PriceType.REALCASH )
				{
					RsBillingMgr.Get.SetPromotion( false );
					RsBillingMgr.Get.PurchaseProduct( itemSlotData.ItemData.ItemId );
				}
				else
				{
					// 가격 정보
					Ref_PriceType	price_type	= itemSlotData.ItemData.BuyPriceType;
					long			price_val	= itemSlotData.ItemData.BuyPriceValue;

					// The per-item discount from CDShop is applied by RsUtil.GetPriceValue to the
					// table price, which is first cast from long to int.
					int fPriceDiscount = ZenteDex.GameContext.CDShop.Get.GetDisCountByItemId(itemSlotData.ItemData.ItemId);

					int fPrice = RsUtil.GetPriceValue((int)price_val, fPriceDiscount);

					// 돈이 충분한지 체크
					if( RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( price_type, fPrice, true) == true )
					{
						// The message shows the unit price times the goods' ItemValue (e.g. 100 ×
						// 3 = 300) with the currency name, and Res_GoodsBuy handles the answer.
						RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_GoodsBuy, fPrice * itemSlotData.ShopGoodsData.ItemValue, preData.Name);
					}
					else
					{
						RsUtil.ShowNotEnoughValueMsgBox(price_type);
					}
				}
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////

	public void UpdateIndicator()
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
					// A DespawnByTouch option shows only once, even when combined with other
					// flags: setting it to None sends the next call into the despawn branch.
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

	//////////////////////////////////////////////////////////////////////////
	// 상점 Cash 아이템 구매

	void Res_GoodsBuy( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		switch( result )
		{
		case Type_MessageBoxResult.Yes:
		{
			// Draw data is read when the answer arrives, so the request uses whatever goods the
			// slot holds at that moment.
			if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData) )
			{
				ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
				if( itemSlotData != null )
					RsTask.Get.Request(RsRequest._Item_Buying_ShopCash(itemSlotData.ShopGoodsData.ShopID));
			}
		}
		break;
		}
	}
}
