/*
 * Runs the shop purchase and set-goods requests as coroutines. Each coroutine shows the packet
 * wait window, picks a request type by RsNetwork.Get.Kind (Valrinor or the other client protocol),
 * yields until the matching response handler has run, and then hides the window. The handlers take
 * only the reply, so the coroutines hand over purchase context through static fields: place type,
 * item id, shop id, set id and the discount-change flag. Every handler returns PassThrough for the
 * three connection-failure codes and NextExecute for any other non-success code. A purchase
 * answered with a discount-rate change starts a follow-up discount request, whose handler
 * refreshes whichever shop windows are open.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static partial class RsRequest
{
	#region Goods 구매 관련...
    //-----------------------------------------------------------------
    // 캐쉬샵 상품 구매.
    public static System.Collections.IEnumerator _Item_Buying_ShopCash(int ShopGoodsId)
	{
		// The wait window is shown for the whole request and hidden after the yield. The cash shop
		// only sends a request on Valrinor, but the window is still turned off on every path.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			DBC_ShopGoods cashShopGoods = DBC_ShopGoods.GetData( ShopGoodsId );
			// Stored before the request because Res_ItemBuying_ShopCash_Valrinor names the bought
			// item from this field. If the goods id has no shop data, the stored id is 0.
			ReqGoodsBuyItemID = (cashShopGoods != null) ? cashShopGoods.ItemId : 0;
			BuyCashGoodsReq req = new BuyCashGoodsReq ();
			req.shopId = ShopGoodsId;
			// The cash shop always buys one unit, and the price total below is computed for that
			// same count, with 0 passed as the item id.
			req.itemValue = 1;
			req.totalItemPrice = GetTotalPriceByItemBuy (ShopGoodsId, 0, 1);
			yield return RsNetwork.Get.RequestValrinor<BuyCashGoodsRes>( req, Res_ItemBuying_ShopCash_Valrinor );
			// Res_ItemBuying_ShopCash_Valrinor sets this flag during the yield above. This coroutine
			// does not reset it, so its value depends on the last _Item_Buying call.
			if( IsChangeDisCountInfo )
			{
				// The discount refresh is handed to RsTask instead of being yielded here.
				// _GetGoodsDiscountRate shows and hides its own wait window.
				RsTask.Get.Request( _GetGoodsDiscountRate() );
			}
		}	
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// Checks the result codes in a fixed order: connection failures, then a discount change, then
	/// success. Only success changes user data or shows a message.
	/// </summary>
	public static eCommonResponse Res_ItemBuying_ShopCash_Valrinor( Ref_CmdResult cmdResult, BuyCashGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		// On a connection failure the handler returns before any user data or UI is touched.
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		// A discount change updates no data. Only the flag is set, and the coroutine reads it
		// after its yield returns.
		if( cmdResult == Ref_CmdResult.CHANGED_ITEM_DISCOUNT_RATE )
		{
			IsChangeDisCountInfo = true;
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			// The reply is applied to the user data first, so the UI refresh at the end of this
			// block reads the new values.
			RsGlobalUserMgr.Get.MyData.UpdateByCashGoodsBuy (res);
			// The item name comes from ReqGoodsBuyItemID, which the cash-shop coroutine sets from
			// the shop goods data. If there is no matching item data, the message is skipped.
			DBC_ItemData itemData = DBC_ItemData.GetData (ReqGoodsBuyItemID);
			if (itemData != null)
			{
				RsString.MsgBox (Ref_MessageBox.Shop_Money_Buy_Success, null, itemData.Name);
			}
			
			RsUtil.UpdateUIByChange();
		}
		else
		{
			// Any result code not checked above returns NextExecute without changing data or
			// showing a message.
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}
	
	//-----------------------------------------------------------------
	// 상점 상품 구매.
	public static System.Collections.IEnumerator _Item_Buying (Goods_BuyPlaceType BuyPlaceType, int ShopGoodsId, int ItemId = 0, int ItemValue = 0)
	{
		// Purchase context lives in static fields because the response handlers get only the
		// server reply. Res_ItemBuying_Valrinor and Res_GetGoodsDiscountRate read these values, so
		// they must be set before the request is sent. The flag is reset here so that a stale
		// discount notice does not trigger a refresh.
		IsChangeDisCountInfo = false;
		ReqGoodsBuyPlaceType = BuyPlaceType;
		ReqGoodsBuyItemID = ItemId;
		ReqGoodsBuyShopId = ShopGoodsId;
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		// The tutorial hook is skipped when no manager exists. It runs before the request is sent,
		// whatever the server answers later.
		if (RsTutorialManager.GET != null)
		{
			RsTutorialManager.GET.CheckTutorialItemBuy (ItemId);
		}

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			BuyGoodsReq req = new BuyGoodsReq ();
			// The Valrinor request carries the place type as an int, while the client request
			// below keeps the enum type.
			req.buyPlaceType = (int)BuyPlaceType;
            req.shopId = ShopGoodsId;
            req.parentId = 0; // 자식 없음.
			req.itemId = ItemId;
			req.itemValue = ItemValue;
            // This reads MyData.Home.CurrentField, so a current field must exist whenever a
            // Valrinor purchase starts.
            req.fieldId = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;
			req.totalItemPrice = GetTotalPriceByItemBuy (ShopGoodsId, ItemId, ItemValue);
			// Res_ItemBuying_Valrinor runs during this yield, which is why the flag test right
			// after it sees the handler's result.
			yield return RsNetwork.Get.RequestValrinor<BuyGoodsRes>( req, Res_ItemBuying_Valrinor );
			if( IsChangeDisCountInfo )
			{
				RsTask.Get.Request( _GetGoodsDiscountRate() );
			}
		}
		else 
		{
            // On this path the reply goes to Res_ItemBuying_Client, and no discount follow-up is
            // made.
            REQ_GOODS_BUY req = new REQ_GOODS_BUY();
            req.ShopGoodsId = ShopGoodsId;
            req.ItemId = ItemId;
            req.ItemValue = ItemValue;
            req.BuyPlaceType = BuyPlaceType;
            yield return RsNetwork.Get.Request<RES_GOODS_BUY>(req, Res_ItemBuying_Client);
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	/// <summary>
	/// Wraps ShowCircleUI in a coroutine so the handlers can schedule it with AddTaskAtNext. The
	/// yield break ends it right after the single call.
	/// </summary>
	private static System.Collections.IEnumerator _ShowCircleUI( DBC_ShopGoods ShopGoodsData, Goods_BuyPlaceType BuyPlaceType, bool isFirstSetting)
	{
		RsUIMode.WindowShopEditCircle.ShowCircleUI( ShopGoodsData, BuyPlaceType, isFirstSetting);
		yield break;
	}
	
	/// <summary>
	/// Sends no purchase context. Its handler picks the edit-circle behaviour from
	/// ReqGoodsBuyPlaceType as last set by _Item_Buying.
	/// </summary>
	public static System.Collections.IEnumerator _GetGoodsDiscountRate()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		GetGoodsDiscountRateReq req = new GetGoodsDiscountRateReq ();
		yield return RsNetwork.Get.RequestValrinor<GetGoodsDiscountRateRes>( req, Res_GetGoodsDiscountRate );
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	public static eCommonResponse Res_GetGoodsDiscountRate( Ref_CmdResult cmdResult, GetGoodsDiscountRateRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			// The new rates are stored in CDShop before any window is refreshed, so the layouts
			// rebuilt below read the changed rates.
			CDShop.Get.SetDisCountInfos (res.goodsDiscountRateInfo);
			// UI 변경 체크.
			switch (ReqGoodsBuyPlaceType)
			{
			// Only purchases started from either edit place type hide the edit circle. Other place
			// types leave it as it is.
			case Goods_BuyPlaceType.NormalShop_Edit: 
			case Goods_BuyPlaceType.NpcShop_Edit:
				RsUIMode.WindowShopEditCircle.HideCircleUI();
				break;
			}

			// Each open shop mode is checked and refreshed on its own, so a main, cash and NPC
			// shop open together all get updated.
			if( RsUtil.IsExistModeNow( eRsUIMode.Shop_Main))
			{
				RsUIMode.WindowShop.UpdateLayout();	
				RsUIMode.WindowItemInfo.CloseItemInfoWindow();
				RsUIMode.WindowShopSetBuyInfo.CloseShopSetBuyInfoWindow();
				RsUIMode.WindowShopSetPreview.CloseShopSetPreviewWindow();
			}
			
			if (RsUtil.IsExistModeNow (eRsUIMode.Shop_Cash)) 
			{
				RsUIMode.WindowShopCash.UpdateLayoutScroll ();
			}
			
			if (RsUtil.IsExistModeNow (eRsUIMode.Shop_NPC)) 
			{
				RsUIMode.WindowShopNpc.UpdateShopNpcWindow ();
			}

			// The rate-change message is shown after every successful reply, even when no shop
			// window is open.
			RsString.MsgBox( Ref_MessageBox.Shop_Sale_Rate_Change );

			return eCommonResponse.PassThrough;
		}
		else 
		{
			// A failed reply stores no discount data and refreshes no window.
			return eCommonResponse.NextExecute;
		}
	}
	
	/// <summary>
	/// Shares the cash handler's result-code order. On success it updates the user data and main
	/// shop layout, then branches on ReqGoodsBuyPlaceType set by _Item_Buying.
	/// </summary>
	public static eCommonResponse Res_ItemBuying_Valrinor( Ref_CmdResult cmdResult, BuyGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if( cmdResult == Ref_CmdResult.CHANGED_ITEM_DISCOUNT_RATE )
		{
			IsChangeDisCountInfo = true;
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			// User data is updated before the switch, so the limit-count, deco-point and price
			// checks in the edit case read the state after this purchase.
			RsGlobalUserMgr.Get.MyData.UpdateByGoodsBuy (res);
			RsUIMode.WindowItemInfo.CloseItemInfoWindow();
			RsUIMode.WindowShop.UpdateLayout();
			
            switch (ReqGoodsBuyPlaceType)
            {
                // After an edit-mode purchase, the code checks whether the same goods pass the
                // limit-count (for count 1), deco-point and price checks. If all pass, the edit
                // circle is reopened; otherwise edit mode ends and one failure message is shown.
                case Goods_BuyPlaceType.NormalShop_Edit:
				{
					RsUIMode.WindowShopEditCircle.HideCircleUI();
					bool LimitCountCheck = false;
					bool DecoPointCheck = false;
					bool IsPossible = false;
					bool IsGoldPrice = false;

					// Max stays in place when the goods or item data is not found. The price
					// message further down is skipped in that case.
					Ref_PriceType md_Ref_PriceType = Ref_PriceType.Max;

					DBC_ShopGoods findDataShopGoods = DBC_ShopGoods.GetData( res.shopId );
					if( findDataShopGoods != null )
					{
						int itemID = findDataShopGoods.ItemId;
						LimitCountCheck = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount( itemID, 1 );

						DBC_ItemData findDataItem = DBC_ItemData.GetData( itemID );
						if( findDataItem != null )
						{
							// Example: an item with DecoPoint -5 passes only if
							// GetCalculateDecoPoint for its id is 0 or more. An item with
							// DecoPoint 0 or 3 always passes.
							if( findDataItem.DecoPoint < 0 )
							{
								if( RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(findDataItem.ItemId) >= 0 )
								{
									DecoPointCheck = true;
								}
							}
							else
							{
								DecoPointCheck = true;
							}

							IsGoldPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( findDataItem.BuyPriceType, findDataItem.BuyPriceValue, true );
							md_Ref_PriceType = findDataItem.BuyPriceType;
						}
					}
					// If the goods or item data is missing, the checks that depend on it stay
					// false, so IsPossible is false and the failure branch runs.
					IsPossible = (LimitCountCheck && DecoPointCheck && IsGoldPrice);

					if( IsPossible )
					{
						if( findDataShopGoods == null )
						{
							RsDebug.LogError( "Shop_Edit_PurChase : RsRequest.Res_ItemBuying() DBC_ShopGoods.GetData(" + res.shopId + ") is Null!" );
							return eCommonResponse.PassThrough;
						}

		                // The circle reopen is scheduled through RsTask with isFirstSetting false
		                // rather than called directly in the handler.
		                RsTask.Get.AddTaskAtNext(new RsTask_Enumerator( _ShowCircleUI( findDataShopGoods , ReqGoodsBuyPlaceType, false)));
					}
					else
					{
						// 편집모드 변경 실패.
						RsUIMode.EndList( RsUIMode.eOption.PopRequest, eRsUIMode.Shop_Edit, eRsUIMode.Shop_Main );

						// Only the first failing check produces a message, in the order limit,
						// deco, price. For example, if both the limit and the price fail, only the
						// limit message appears.
						if( LimitCountCheck == false )
						{
							RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Limit_Failed );
						}
						else if( DecoPointCheck == false )
						{
							RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Deco_Failed );
						}
						else if( IsGoldPrice == false )
						{
							// A price type of Max means the item data was not found, so no
							// not-enough-value message is shown.
							if( md_Ref_PriceType != Ref_PriceType.Max )
							{
								RsUtil.ShowNotEnoughValueMsgBox( md_Ref_PriceType );
							}
						}
					}
				}
                    break;

				case Goods_BuyPlaceType.NpcShop_Edit: 
				case Goods_BuyPlaceType.NpcShop_Inven:
				{
					// A missing npcShopItem is logged, but the NPC window update below still runs.
					// Only the goods change and the buy-time record are skipped.
					if (res.npcShopItem == null) 
					{
						RsDebug.LogError ("Res_ItemBuying_Valrinor res.npcShopItem is Null!");
					}
					
					// 한정판매는 시간으로 보여줘야하므로 서버에서 주는 시간으로 동기화. serverTime.
					if (res.npcShopItem != null) 
					{
						CDShopNpc.Get.ChangeShopGoodsbyBuying (res.shopId, res.npcShopItem, RsNetwork.PacketRecvServerTime);
					}

					RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
					
					if (res.npcShopItem != null)
					{
						// The local buy time is stored under both the requested shop id and the
						// shop id carried in the reply's npcShopItem.
						RsGlobalLocalDBMgr.Get.ShopNpcLocal.SetShopNpcBuyTime (ReqGoodsBuyShopId, res.npcShopItem.shopId, res.npcShopItem.prevBuyTime);
					}

					// NpcShop_Edit ends edit mode back to the NPC shop without a message.
					// NpcShop_Inven shows a success message instead.
					if( ReqGoodsBuyPlaceType == Goods_BuyPlaceType.NpcShop_Edit ) 
					{
						RsUIMode.WindowShopEditCircle.HideCircleUI();
						RsUIMode.EndList( RsUIMode.eOption.PopRequest, eRsUIMode.Shop_Edit, eRsUIMode.Shop_NPC );
					}
					else
					{
						// The name comes from the item id saved by _Item_Buying. If no item data
						// matches, no message is shown.
						DBC_ItemData itemData = DBC_ItemData.GetData (ReqGoodsBuyItemID);
						if (itemData != null) 
						{
							RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, itemData.Name));
						}
					}
				 }
					break;
				
				case Goods_BuyPlaceType.NormalShop_Inven:
				{
					DBC_ItemData itemData = DBC_ItemData.GetData (ReqGoodsBuyItemID);
					if (itemData != null) 
					{
							RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, itemData.Name));
					}
				}
					break;
						
				// A CashShop place type sent through _Item_Buying shows the same success message
				// as the cash-shop handler.
				case Goods_BuyPlaceType.CashShop:
				{	
					DBC_ItemData itemData = DBC_ItemData.GetData (ReqGoodsBuyItemID);
					if (itemData != null) 
					{
							RsString.MsgBox (Ref_MessageBox.Shop_Money_Buy_Success, null, itemData.Name);
					}
				 }
					break;
			}
	
			// Runs after the switch for each place type that reaches it on success.
			RsUtil.UpdateUIByChange();
		}
		else
		{
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}
	
	/// <summary>
	/// This is the non-Valrinor reply handler. It reads the place type and item name from the reply
	/// itself instead of the static fields.
	/// </summary>
	public static eCommonResponse Res_ItemBuying_Client( Ref_CmdResult cmdResult, RES_GOODS_BUY res, System.EventArgs args )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
		    // Same update step as the Valrinor handler, but it takes the client reply type.
		    RsGlobalUserMgr.Get.MyData.UpdateByGoodsBuy(res);
            RsUIMode.WindowItemInfo.CloseItemInfoWindow();
            RsUIMode.WindowShop.UpdateLayout();
			
            // The branch uses the place type echoed in the reply rather than ReqGoodsBuyPlaceType.
            switch (res.BuyPlaceType)
            {
                case Goods_BuyPlaceType.NormalShop_Edit:
				{
					RsUIMode.WindowShopEditCircle.HideCircleUI();
					bool LimitCountCheck = false;
					bool DecoPointCheck = false;
					bool IsPossible = false;
					bool IsGoldPrice = false;
					
					Ref_PriceType md_Ref_PriceType = Ref_PriceType.Max;

					DBC_ShopGoods findDataShopGoods = DBC_ShopGoods.GetData( res.ShopGoodsId );
					if( findDataShopGoods != null )
					{
						int itemID = findDataShopGoods.ItemId;
						LimitCountCheck = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount( itemID, 1 );
						
						DBC_ItemData findDataItem = DBC_ItemData.GetData( itemID );
						if( findDataItem != null)
						{
							// This path uses IsRangeDecoPoint, whereas the Valrinor handler uses its
							// own negative-value check.
							DecoPointCheck = RsGlobalUserMgr.Get.MyData.Profile.IsRangeDecoPoint( findDataItem.DecoPoint );
							
							IsGoldPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( findDataItem.BuyPriceType, findDataItem.BuyPriceValue, true );

							md_Ref_PriceType = findDataItem.BuyPriceType;
						}
					}
					IsPossible = (LimitCountCheck && DecoPointCheck && IsGoldPrice);
				
					if( IsPossible )
					{
						if( findDataShopGoods == null )
						{
							RsDebug.LogError( "Shop_Edit_PurChase : RsRequest.Res_ItemBuying() DBC_ShopGoods.GetData(" + res.ShopGoodsId + ") is Null!" );
							return eCommonResponse.PassThrough;
						}

		                RsTask.Get.AddTaskAtNext(new RsTask_Enumerator( _ShowCircleUI( findDataShopGoods , res.BuyPlaceType, false)));
					}
					else
					{
						// 편집모드 변경 실패.
						RsUIMode.EndList( RsUIMode.eOption.PopRequest, eRsUIMode.Shop_Edit, eRsUIMode.Shop_Main );
						
						if( LimitCountCheck == false )
						{
							RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Limit_Failed );
						}
						else if( DecoPointCheck == false )
						{
							RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Deco_Failed );
						}
						else if( IsGoldPrice == false )
						{
							// This path has no guard for the Max price type, unlike the Valrinor
							// handler.
							RsUtil.ShowNotEnoughValueMsgBox ( md_Ref_PriceType );
						}
					}
				}
                    break;

				case Goods_BuyPlaceType.NpcShop_Edit: 
				case Goods_BuyPlaceType.NpcShop_Inven:
				{
					// Unlike the Valrinor path, the NPC goods are changed without passing a server
					// receive time.
					CDShopNpc.Get.ChangeShopGoodsbyBuying (res.ShopGoodsId, res.ChangeShopGoodsItem);
					RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
					
					if (res.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Edit)
					{
						RsUIMode.WindowShopEditCircle.HideCircleUI();
						RsUIMode.EndList( RsUIMode.eOption.PopRequest, eRsUIMode.Shop_Edit, eRsUIMode.Shop_NPC );
					}
					else if (res.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Inven)
					{
						RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, res.ItemName));
					}
				 }
					break;
				
				case Goods_BuyPlaceType.NormalShop_Inven:
				{
						RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, res.ItemName));
				}
					break;
					
				case Goods_BuyPlaceType.CashShop:
				{	
						RsString.MsgBox (Ref_MessageBox.Shop_Money_Buy_Success, null, res.ItemName);
				}
					break;
			}

            RsUtil.UpdateUIByChange();
        }
        else
        {
            return eCommonResponse.NextExecute;
        }

		return eCommonResponse.PassThrough;
    }
	#endregion
	
	#region SetGoods 구매관련.
	/// <summary>
	/// Returns the set name for the current language. Any language other than Korean, English or
	/// Japanese gets an empty string.
	/// </summary>
	public static string GetName (UserShopSetInfo shopSetInfo)
	{
		switch ( RsLanguage.CurrentLanguage )
		{
		case RsLanguage.eDefine._Kor:
			return shopSetInfo.name_Kor;
		case RsLanguage.eDefine._Eng:
			return shopSetInfo.name_Eng;
		case RsLanguage.eDefine._Jpn:
			return shopSetInfo.name_Jpn;
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Follows the same language rule as GetName, with an empty string for any other language.
	/// </summary>
	public static string GetDesc (UserShopSetInfo shopSetInfo)
	{
		switch ( RsLanguage.CurrentLanguage )
		{
		case RsLanguage.eDefine._Kor:
			return shopSetInfo.desc_Kor;
		case RsLanguage.eDefine._Eng:
			return shopSetInfo.desc_Eng;
		case RsLanguage.eDefine._Jpn:
			return shopSetInfo.desc_Jpn;
		}

		return string.Empty;
	}

	public static System.Collections.IEnumerator _Set_Item_Buying (int ShopSetId)
	{
		// The set id is saved so that Res_SetItemBuying_Valrinor can look up the set name, because
		// the Valrinor reply is not used for the name.
		ReqShopSetID = ShopSetId;
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			BuySetGoodsReq req = new BuySetGoodsReq ();
			req.shopSetId = ShopSetId;
			// Res_SetItemBuying_Valrinor reads ReqShopSetID, which is stored above before this
			// request goes out.
			yield return RsNetwork.Get.RequestValrinor<BuySetGoodsRes>( req, Res_SetItemBuying_Valrinor );
		}
		else 
		{
            REQ_SETGOODS_BUY req = new REQ_SETGOODS_BUY();
            req.ShopSetId = ShopSetId;
            yield return RsNetwork.Get.Request<RES_SETGOODS_BUY>(req, Res_SetItemBuying_Client);
		}
		
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
	
	public static eCommonResponse Res_SetItemBuying_Valrinor( Ref_CmdResult cmdResult, BuySetGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			// User data and the shop layout are updated before the name lookup, so a missing set
			// entry only skips the message.
			RsGlobalUserMgr.Get.MyData.UpdateBySetGoodsBuy (res);
			RsUIMode.WindowShop.UpdateLayout();
	
			DBC_ShopSetInfo ShopSetInfo = DBC_ShopSetInfo.GetData (ReqShopSetID);
			if (ShopSetInfo != null) 
			{
				RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, ShopSetInfo.Name));
			}
		}
		else
		{
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}
	
    public static eCommonResponse Res_SetItemBuying_Client(Ref_CmdResult cmdResult, RES_SETGOODS_BUY res, System.EventArgs args)
    {
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}

        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            RsGlobalUserMgr.Get.MyData.UpdateBySetGoodsBuy(res);
            RsUIMode.WindowShop.UpdateLayout();
			
			// The client reply carries the set name itself, so the success message is shown for
			// every successful reply.
			RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.Shop_Buy_Inven_Success, res.ItemName));
        }
        else
        {
            return eCommonResponse.NextExecute;
        }

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// This request is Valrinor-only. On other network kinds, the coroutine just toggles the wait
	/// window and sends nothing.
	/// </summary>
	public static System.Collections.IEnumerator _TagUpdate_Get_SetGoods ()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetSetGoodsReq req = new GetSetGoodsReq ();
			yield return RsNetwork.Get.RequestValrinor<GetSetGoodsRes>( req, Res_TagUpdate_Get_SetGoods_Valrinor );
		}
		else
		{
			// the local server's user: the shop's lists rebuilt for the user now signed in, as the answer below does
			CDShop.Get.SetShopItemInfo();
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	/// <summary>
	/// The set goods are put into the shop window first, then the shop item info is rebuilt from
	/// CDShop.
	/// </summary>
	public static eCommonResponse Res_TagUpdate_Get_SetGoods_Valrinor( Ref_CmdResult cmdResult, GetSetGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsUIMode.WindowShop.SettingSetGoods( res );
            CDShop.Get.SetShopItemInfo(); // 혹시나 변경된 갯수 정보.
		}
		else
		{
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}

	// Edit모드에서 차 후면 상품 변경 체크.
	public static System.Collections.IEnumerator _Update_Get_SetGoods ()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		
		// Only Valrinor sends this request. Other network kinds just toggle the wait window.
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetSetGoodsReq req = new GetSetGoodsReq ();
			yield return RsNetwork.Get.RequestValrinor<GetSetGoodsRes>( req, Res_Update_Get_SetGoods_Valrinor );
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	/// <summary>
	/// On success, the item-info, set-buy-info and set-preview windows are closed and the current
	/// tab is saved. Only then are the set goods replaced and the shop window's open process run
	/// again.
	/// </summary>
	public static eCommonResponse Res_Update_Get_SetGoods_Valrinor( Ref_CmdResult cmdResult, GetSetGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsUIMode.WindowItemInfo.CloseItemInfoWindow();
			RsUIMode.WindowShopSetBuyInfo.CloseShopSetBuyInfoWindow();
			RsUIMode.WindowShopSetPreview.CloseShopSetPreviewWindow();
			RsUIMode.WindowShop.SaveCurrentTabType ();
			RsUIMode.WindowShop.SettingSetGoods( res );
			RsUIMode.WindowShop.WindowOpenProcess();
		}
		else
		{
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}
	
	/// <summary>
	/// Unlike _Update_Get_SetGoods, both network kinds send a request here. The non-Valrinor reply
	/// is handled by Res_Get_SetGoods_Client.
	/// </summary>
	public static System.Collections.IEnumerator _Get_SetGoods ()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetSetGoodsReq req = new GetSetGoodsReq ();
			yield return RsNetwork.Get.RequestValrinor<GetSetGoodsRes>( req, Res_Get_SetGoods_Valrinor );
		}
		else 
		{
            Req_GetSetGoods req = new Req_GetSetGoods();
            yield return RsNetwork.Get.Request<Res_GetSetGoods>(req, Res_Get_SetGoods_Client);
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	/// <summary>
	/// Unlike Res_Update_Get_SetGoods_Valrinor, this handler saves no tab and closes no windows
	/// before filling the set goods and running the open process.
	/// </summary>
	public static eCommonResponse Res_Get_SetGoods_Valrinor( Ref_CmdResult cmdResult, GetSetGoodsRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED 
		|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT 
		|| cmdResult == Ref_CmdResult.CONNECT_ERROR )
		{
			return eCommonResponse.PassThrough;
		}
		
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsUIMode.WindowShop.SettingSetGoods( res );
	        RsUIMode.WindowShop.WindowOpenProcess();
		}
		else
		{
			return eCommonResponse.NextExecute;
		}
		
		return eCommonResponse.PassThrough;
	}
	#endregion
}
