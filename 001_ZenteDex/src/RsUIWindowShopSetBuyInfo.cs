/*
 * Shows the details of one shop set. OpenSetBuyInfo fetches the set by id from the shop window,
 * fills the tag, sale and price widgets, loads the set icon, links CDShopSetBuy as context, lists
 * the set's goods and shows the window. The stored set info then serves the buy and preview
 * buttons. Buying checks the set's end date, computes the discounted price, confirms payment in a
 * message box and sends the set purchase request; an expired set instead offers to refresh the set
 * goods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDShopSetBuy))]
public class RsUIWindowShopSetBuyInfo : RsUIWindow 
{
	public	RsUILayoutScrollView	ShopSetItemLayout;
	public	RsUIUrlImageLoader		m_UrlLoader;
	public	UISprite				m_SaleIconSprite;
	public	UILabel					m_SaleValueLabel;
	public	UISprite				m_TagIconSprite;
	public	UILabel					m_TagIconNameLabel;
	public	UISprite				m_PriceTypeIconSprite;
	public	UILabel					m_PriceValueLabel;
	public	UISprite				m_SaleLineSprite;
	public	UILabel					m_SalePriceValueLabel;
	public	RsUIChildWidgetAlign	m_PriceAlign;

	/// <summary>
	/// Set most recently opened; stays null until OpenSetBuyInfo finds a set.
	/// </summary>
	private	UserShopSetInfo			ShopSetInfo;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	#region SetInfo
	public	void	OpenSetBuyInfo(int ShopSetId)
	{
		// An unknown id logs an error and leaves the window and any previously stored set
		// unchanged.
		UserShopSetInfo SetInfo = RsUIMode.WindowShop.GetSetInfoByShopSetId(ShopSetId);
		if (SetInfo == null)
		{
			RsDebug.LogError("RsUIWindowShopSetBuyInfo.OpenSetBuyInfo() UserShopSetInfo is Null! ShopSetId : {0}", ShopSetId);
			return;
		}
		ShopSetInfo = SetInfo;

		//할인율, 태그 정보
		RsUtil.SetShopTagInfo((Ref_IconTagType)SetInfo.iconTag,	m_TagIconSprite, m_TagIconNameLabel,
		                      SetInfo.saleRate, m_SaleIconSprite, m_SaleValueLabel);
		//구매 가격, 태그별 할인율 계산
		Ref_PriceType priceType	= (Ref_PriceType)SetInfo.buyPriceType;
		int priceValue			= SetInfo.buyPriceValue;
		RsUtil.SetShopPriceInfo((Ref_IconTagType)SetInfo.iconTag, priceType, priceValue, SetInfo.saleRate,
		                        m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign,
		                        m_SalePriceValueLabel, m_SaleLineSprite);
		
		// Realigned after the price widgets are filled so the group is laid out with its new
		// contents.
		if (m_PriceAlign != null)
			m_PriceAlign.ReAlign();

		//SetIcon
		string url = SetInfo.iconResName;
		if (m_UrlLoader != null)
		{
			RsUtil.SetProfileImage( url,m_UrlLoader );
		}

		//CDShopSetBuy
		CDShopSetBuy.Get.SetBuyInfo(SetInfo);
		SetContext ( CDShopSetBuy.Get );
		
		SetBuyItem_UpdateLayoutScroll();

		ShowWindow();
	}
	#endregion

	#region Layout Update
	//세트 구매 정보 셋팅
	public	void	SetBuyItem_UpdateLayoutScroll()
	{
		if ( ShopSetItemLayout != null )
		{
			// Reads ShopSetInfo.shopSetId, so a set must already have been stored by
			// OpenSetBuyInfo.
			List<UserShopSetItem> SetGoods = RsUIMode.WindowShop.GetSetGoodsByShopSetId( ShopSetInfo.shopSetId );
			if(SetGoods == null)
			{
				RsDebug.LogError("RsUIWindowShopSetBuyInfo.SetBuyItem_UpdateLayoutScroll() RsUIMode.WindowShop.GetSetGoodsByShopSetId({0}) is Null!", ShopSetInfo.shopSetId);
				return;
			}
			List<RsUILayoutItem.DrawData>	ItemSlots = new List<RsUILayoutItem.DrawData>();

			foreach ( UserShopSetItem setGoodsInfo in SetGoods )
			{
				ItemSlots.Add( new RsUILayoutShopSetBuySlot.ItemSlotData (setGoodsInfo));
			}

			ShopSetItemLayout.AutoSettingLayout( false, ItemSlots.Count, ItemSlots);
		}
	}
	#endregion

	#region 세트 상품 구매
	public	void	OnButton_SetItemBuy()
	{
		if(ShopSetInfo == null)
		{
			RsDebug.LogError("RsUIWindowShopSetBuyInfo.OnButton_SetItemBuy() UserShopSetInfo is Null!");
			return;
		}

		// An expired set stops here; IsAvailableSetGoods has already shown the time-over box.
		if ( IsAvailableSetGoods() == false )
		{
			return;
		}

		// Ref에 정보 확인
		DBC_PriceType refPriceType = DBC_PriceType.GetData(ShopSetInfo.buyPriceType );
		if (refPriceType == null)
		{
			RsDebug.LogError("RsUIWindowShopSetBuyInfo.OnButton_SetItemBuy() DBC_PriceType.GetData({0}) is Null!", ShopSetInfo.buyPriceType );
			return;
		}

		// 할인율 적용된 구매비용 비교
		int priceValue	= ShopSetInfo.buyPriceValue;
		int saleRate	= ShopSetInfo.saleRate;
		// Example: price 999 at 15% gives a discount of 149.85 and 849.15, rounded up to 850; the
		// payment check and the confirm box both use this rounded price.
		float discountRate	= (priceValue * (saleRate * 0.01f));
		float finalPrice	= priceValue - discountRate;
		finalPrice			= (int)System.Math.Ceiling(finalPrice);

		// 결제등 확인 후 구매
		bool isPayment = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice
			(
				(Ref_PriceType)ShopSetInfo.buyPriceType,
				(int)finalPrice,
				true
			);

		if ( isPayment != false )
		{
			// The confirm box shows the rounded price and the price type name from the price
			// table.
			RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ItemBuying, (int)finalPrice, refPriceType.Name);
		}
		else
		{
			//오픈되어 있는 상태이면 MessageBox용 Window로 전환해야함.
			RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)ShopSetInfo.buyPriceType);
		}
	}
	
	private void Res_ItemBuying(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch( result )
		{
			case Type_MessageBoxResult.OK :
				if(ShopSetInfo == null)
				{
					RsDebug.LogError("RsUIWindowShopSetBuyInfo.Res_ItemBuying() UserShopSetInfo is Null!");
					return;
				}

				// Checked again because the set can expire while the confirm box is open.
				if ( IsAvailableSetGoods() == false )
				{
					return;
				}

				// Only the set id is sent; the price computed above is not part of the request.
				RsTask.Get.Request( RsRequest._Set_Item_Buying(ShopSetInfo.shopSetId) );
				break;				
			default :
				break;
		}
	}
	#endregion

	#region 세트 미리보기윈도우
	public	void	OnButton_ShowPreviewWindow()
	{
		if (ShopSetInfo != null && RsUIMode.WindowShopSetPreview != null)
		{
			RsUIMode.WindowShopSetPreview.SetPreviewWindow(ShopSetInfo.previewResName);
		}
	}
	#endregion

	public	void	CloseShopSetBuyInfoWindow()
	{
		if ( IsShowWindow )
		{
			CloseWindow();
		}
	}

	public	bool	IsAvailableSetGoods()
	{
		bool IsResult = false;
		if (ShopSetInfo != null)
		{
			DateTime endTime = RsUtil.UnixTimeStampToDateTime(ShopSetInfo.endDate);
			// The set is available only while its end date, a Unix timestamp, is later than
			// RsTimeSystem.UtcNow; an end time equal to now counts as expired.
			IsResult = endTime > RsTimeSystem.UtcNow;

			RsDebug.Log( eRsDebug.ByKyle, string.Format("endTime {0} UtcNow {1} IsResult {2}", endTime, RsTimeSystem.UtcNow, IsResult) );
		}
		else
		{
			IsResult = false;
		}

		if ( !IsResult )
		{
			// Any false result, a missing set included, shows the time-over box, and OK on it
			// requests fresh set goods.
			RsString.MsgBox(	Ref_MessageBox.Shop_Set_Timeover, Res_Update_Get_SetGoods );
		}

		return IsResult;
	}

	private void Res_Update_Get_SetGoods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch( result )
		{
			case Type_MessageBoxResult.OK :
				RsTask.Get.Request( RsRequest._Update_Get_SetGoods() );
				break;				
			default :
				break;
		}
	}
}
