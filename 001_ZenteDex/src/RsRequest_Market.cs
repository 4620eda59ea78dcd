/*
 * Runs the client side of the market on two server backends. Each public coroutine shows the
 * packet wait window, builds a request, yields on the RsNetwork request and then hides the window
 * again. Methods that check RsNetwork.Get.Kind choose between the Valrinor request and callback
 * pair, whose callbacks also take a Res_ValrinorSubInfo, and the legacy REQ_/RES_ pair; the other
 * methods are fixed to one backend. The callbacks update the cached user profile and inventory,
 * the CDMarket store and the market windows. Valrinor callbacks read static fields such as
 * CurrentSaleId, CurrentSale and CurrentMarketItemId, so the coroutine stores these before
 * sending, and the cancel coroutine reads back a flag that its callback sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static partial class RsRequest
{
    #region _Valrinor__Market_Register

    /// <summary>
    /// Valrinor callback for registering a sale. A non-success code returns NextExecute with
    /// nothing changed. On success the sold item leaves the cached inventory, the sale from the
    /// reply is stored in CDMarket and Market_Select mode is ended.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_RegisterSale_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RegisterSaleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // The item id comes from CurrentRegisterItemId rather than from the reply, so that field
        // must still hold the registered item when the reply arrives. If no item data is found,
        // nothing is removed from the inventory, but the sale is still added below.
        ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(CurrentRegisterItemId, true);
        if (itemData != null)
        {
            // A unique item is removed by its single unique key. A stackable item is removed by
            // id, with the sold count taken from data.sale.itemCount; if that count is 5, the
            // dictionary holds one entry mapping CurrentRegisterItemId to 5.
            if (itemData.IsUnique == true)
            {
                List<long> unique_keys = new List<long>();
                unique_keys.Add(CurrentRegisterItemUniqueKey);
                RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(unique_keys);
            }
            else
            {
                Dictionary<int, int> item_ids = new Dictionary<int, int>();
                item_ids.Add(CurrentRegisterItemId, data.sale.itemCount);
                RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(item_ids);
            }
        }

        // valrinor db update
        ZenteDex.GameContext.CDMarket.Get.AddValrinorMarketSale(data.sale);

        // Marks the market as open, then ends Market_Select with the window task option. The
        // legacy sign-up handler below finishes the same way.
        RsUIMode.WindowMarketMain.IsOpenMarket = true;
        RsUIMode.End(eRsUIMode.Market_Select, RsUIMode.eOption.useWindowTask);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #endregion
    
    /// <summary>
    /// Legacy reply to opening the player's market. Connect failure, timeout and connect error
    /// return PassThrough with no state change, and any other non-success code returns NextExecute;
    /// every legacy handler in this file starts with this same pair of checks. On success the user
    /// data is updated from the whole response, and res.AddMarketItem goes into CDMarket.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_MarketSignUp(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_SIGNUP res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateByMarketSignUp(res);

        ZenteDex.GameContext.CDMarket.Get.AddMarketItem(res.AddMarketItem);

        RsUIMode.WindowMarketMain.IsOpenMarket = true;
        RsUIMode.End(eRsUIMode.Market_Select, RsUIMode.eOption.useWindowTask);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #region _Valrinor__Market_Cancel
    /// <summary>
    /// Cancels one of the player's Valrinor sales. CurrentSaleId is stored first because the
    /// callback removes the sale from CDMarket by this id, not by anything in the reply.
    /// </summary>
    public static IEnumerator _Valrinor_Market_Cancel(string saleId)
    {
        CurrentSaleId = saleId;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.CancelMySaleReq req = new ZenteDex.Network.CancelMySaleReq();
        req.saleId = saleId;

        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.CancelMySaleRes>(req, OnRes_CancelMysale_Valrinor);

        // The callback sets IsAlreadyCompleteSale when the server reports that the sale was
        // already completed. In that case the player's sales are fetched again and the sold-out
        // message is shown. The flag is then cleared, so a later cancel does not take this branch
        // from a stale value.
        if (IsAlreadyCompleteSale)
        {
            ZenteDex.Network.GetMySalesReq refreshreq = new ZenteDex.Network.GetMySalesReq();
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetMySalesRes>(refreshreq, OnRes_GetMySales_Valrinor);

            RsString.MsgBox(ZenteDex.GameData.Ref_GameString.Market_Sell_Item_Cancel_Fail_SoldOut);
            IsAlreadyCompleteSale = false;
        }

        // The wait window is closed on both paths, including after the refresh request.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Valrinor cancel callback. NOT_ENOUGH_PRICE shows the gold shortage box.
    /// SOCIAL_ALREADY_COMPLETE_SALE only raises the flag and closes Market_Info. Both return
    /// PassThrough before any state change, and other non-success codes return NextExecute.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_CancelMysale_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.CancelMySaleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.NOT_ENOUGH_PRICE)
        {
            RsUtil.ShowNotEnoughValueMsgBox(ZenteDex.GameData.Ref_PriceType.GOLD);
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_SALE)
        {
            IsAlreadyCompleteSale = true;
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info, false);
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // Money is replaced from the reply. Returned stack items and dressroom items are each
        // applied only when present, so a reply carrying one kind leaves the other untouched.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        if (data.addedStackItem != null)
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedStackItem);
        if (data.addedDressroomItem != null)
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedDressroomItem);

        // valrinor db update
        ZenteDex.GameContext.CDMarket.Get.RemoveValrinorMarketSale(CurrentSaleId);

        // Market_Info is closed before the market window is redrawn. The mailbox message appears
        // only when sendPost is set.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info, false);
        RsUIMode.WindowMarketMain.ShowMarketWindow();
        if (data.sendPost)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Store_Failed_SendTo_Mailbox);
        }

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    #endregion

    /// <summary>
    /// Legacy cancel, keyed by the market unique key. No static field is set, because the reply
    /// carries the key to remove.
    /// </summary>
    public static IEnumerator _Market_Cancel(long MarketUniqueKey)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.REQ_MARKET_CANCEL req = new ZenteDex.Network.REQ_MARKET_CANCEL();
        req.MarketUniqueKey = MarketUniqueKey;
        yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_CANCEL>(req, Res_MarketCancel);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    public static ZenteDex.Network.eCommonResponse Res_MarketCancel(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_CANCEL res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // A sold-out state only adds a message. Both cases still go on to apply
        // UpdateByMarketCancel and to remove res.Remove_MarketUniqueKey from CDMarket.
        if (res.MarketItemState == eMarketItemState.IsAlreadySell)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_GameString.Market_Sell_Item_Cancel_Fail_SoldOut);
        }

        RsGlobalUserMgr.Get.MyData.UpdateByMarketCancel(res);

        ZenteDex.GameContext.CDMarket.Get.RemoveMarketItem(res.Remove_MarketUniqueKey);

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info, false);

        RsUIMode.WindowMarketMain.ShowMarketWindow();
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #region _MarketProductDetail
    /// <summary>
    /// Opens the list of sales for one item id. Offset is sent only on the Valrinor path; the
    /// legacy request carries just the item id.
    /// </summary>
    public static IEnumerator _Market_Product_Detail(int ItemId, int Offset = 0)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // The Valrinor response does not echo the item id, so it is kept for the callback that
            // opens the search window.
            CurrentMarketItemId = ItemId;
            ZenteDex.Network.GetSalesByItemIdReq req = new ZenteDex.Network.GetSalesByItemIdReq();
            req.itemId = ItemId;
            req.offset = Offset;
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetSalesByItemIdRes>(req, OnRes_GetSalesByItemId_Valrinor);
        }
        else
        {
            ZenteDex.Network.REQ_MARKET_PRODUCT_DETAIL req = new ZenteDex.Network.REQ_MARKET_PRODUCT_DETAIL();
            req.ItemId = ItemId;
            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_PRODUCT_DETAIL>(req, Res_MarketProductDetail);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// On success the search window receives the item id saved by _Market_Product_Detail, together
    /// with the sales and their seller profile info from the reply.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_GetSalesByItemId_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.GetSalesByItemIdRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowMarketSearch.ShowSearchProductWindow(CurrentMarketItemId, data.sales, data.salesProfileInfo);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Legacy counterpart: after the shared failure checks, the whole response is handed to the
    /// search window.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_MarketProductDetail(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_PRODUCT_DETAIL res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowMarketSearch.ShowSearchProductWindow(res);

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    #endregion

    #region _Valrinor_Market_Purchase
    /// <summary>
    /// Buys a Valrinor sale. CurrentSaleId is kept as the fallback id that the callback uses when
    /// the reply has no sale object.
    /// </summary>
    public static IEnumerator _Valrinor_Market_Purchase(string saleId)
    {
        CurrentSaleId = saleId;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.BuySaleReq req = new ZenteDex.Network.BuySaleReq();
        req.saleId = saleId;

        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuySaleRes>(req, OnRes_BuySale_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Valrinor purchase callback. Both the sold-out case and success close popup_Market_Sale_Info
    /// and drop the sale from the list shown. Any other failure returns NextExecute with nothing
    /// changed.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_BuySale_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.BuySaleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_SALE)   // 이미 판매 완료된 거래를 구매시도했을 경우 아래와 같이 클라이언트에서 처리해줍니다.
        {
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info, false);

            // ui갱신 - 중앙 목록에서 아이템이 구매완료되었으므로 목록에서 제외, 스크롤 뷰 다시 그려줌
            if (ObjectManager.instance.isFriendHome)
            {
                // The id is data.sale.saleId when the reply includes a sale, otherwise
                // CurrentSaleId. The same fallback is used throughout this callback.
                RsGlobalUserMgr.Get.FriendData.UpdateBuySaleById(data.sale != null ? data.sale.saleId : CurrentSaleId);

                RsUIMode.WindowMarketFriend.SetMarketFriendList();
                RsUIMode.WindowMarketMain.CheckChangeAnimObject();
            }
            else
            {
                // Outside a friend's home the sale is removed from the search window instead.
                RsUIMode.WindowMarketSearch.UpdateByValrinorPurchase(data.sale != null ? data.sale.saleId : CurrentSaleId);
            }
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Market_Buy_Failed_Sold_Out);

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // On success the search window is updated whether or not the player is in a friend's home;
        // in a friend's home the friend list is also refreshed further down.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info, false);

        RsUIMode.WindowMarketSearch.UpdateByValrinorPurchase(data.sale != null ? data.sale.saleId : CurrentSaleId);

        // Money and each kind of added item are applied only when the reply includes them.
        if (data.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        }

        if (data.addedStackItem != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedStackItem);
        }
        if (data.addedDressroomItem != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedDressroomItem);
        }

        // inventory가 꽉 찼을 경우 우편함으로 들어갑니다..
        if (data.sendPost)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Store_Failed_SendTo_Mailbox);
        }
        else
        {
            // 그게아니면 클라에서 itemId로 아이템 이름을 얻어서 아래와 같이 처리해줍니다.
            if (data.sale != null && cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
            {
                // The success box needs the item name, so it is not shown when the item id has no
                // data.
                ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(data.sale.itemId, true);
                if (itemData != null)
                {
                    RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Shop_Buy_Inven_Success, null, itemData.Name);
                }
            }
        }

        // In a friend's home the friend's market data is updated from the sale object itself, and
        // then the friend list and the animated objects are refreshed.
        if (ObjectManager.instance.isFriendHome)
        {
            RsGlobalUserMgr.Get.FriendData.UpdateBuySale(data.sale);

            RsUIMode.WindowMarketFriend.SetMarketFriendList();
            RsUIMode.WindowMarketMain.CheckChangeAnimObject();
        }

        // Cached user data and the general UI are refreshed last, after all the money and
        // inventory changes above.
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        RsUtil.UpdateUIByChange();
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    #endregion
    #region _Market_Purchase
    /// <summary>
    /// Legacy purchase. Both the seller's user id and the market key are sent.
    /// </summary>
    public static IEnumerator _Market_Purchase(string userid, long MarketUniqueKey)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.REQ_MARKET_PURCHASE req = new ZenteDex.Network.REQ_MARKET_PURCHASE();
        req.MarketUserID = userid;
        req.MarketUniqueKey = MarketUniqueKey;
        yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_PURCHASE>(req, Res_MarketPurchase);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
    
    public static ZenteDex.Network.eCommonResponse Res_MarketPurchase(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_PURCHASE res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info, false);

        // The listing is removed from the search window before the sold-out check, so it
        // disappears whether the purchase went through or the item was already sold.
        RsUIMode.WindowMarketSearch.UpdateByPurchase(res.Remove_MarketUniqueKey);

        // Only a real purchase updates user data. A sold-out reply shows its message and skips
        // UpdateByMarketPurchase and the item messages.
        if (res.MarketItemState == eMarketItemState.IsAlreadySell)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Market_Buy_Failed_Sold_Out);
        }
        else
        {
            RsGlobalUserMgr.Get.MyData.UpdateByMarketPurchase(res);

            // When IsAddPost is true, the mailbox message is shown instead of the success box. The
            // success box names the item and appears only when its data is found.
            if (res.InventoryModifiedInfo.IsAddPost == true)
            {
                RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Store_Failed_SendTo_Mailbox);
            }
            else
            {
                ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(res.PurchaseItemId, true);
                if(itemData != null)
                {
                    RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Shop_Buy_Inven_Success, null, itemData.Name);
                }
            }
        }

        // The friend's market drops the key even on a sold-out reply, because this block runs
        // after both branches.
        if (ObjectManager.instance.isFriendHome)
        {
            RsGlobalUserMgr.Get.FriendData.Market.PurchaseMarketItem(res.Remove_MarketUniqueKey);

            RsUIMode.WindowMarketFriend.SetMarketFriendList();
            RsUIMode.WindowMarketMain.CheckChangeAnimObject();
        }

        RsUtil.UpdateUIByChange();

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    #endregion

    #region _Valrinor_Market_Receive_Reward
    /// <summary>
    /// Collects the gold for a finished Valrinor sale. CurrentSaleId is the fallback id for
    /// removing the sale when the reply has no sale object.
    /// </summary>
    public static IEnumerator _Valrinor_Market_Receive_Reward(string saleId)
    {
        CurrentSaleId = saleId;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.CompleteSaleReq req = new ZenteDex.Network.CompleteSaleReq();
        req.saleId = saleId;
        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.CompleteSaleRes>(req, OnRes_CompleteSale_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static ZenteDex.Network.eCommonResponse OnRes_CompleteSale_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.CompleteSaleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }


        // AddPrice runs between SettingBegin and SettingEnd; the legacy reward handler has no such
        // pair.
        CDHudDisplay.SettingBegin(false, true, false, false, true);

        // The gold animation is skipped when no result panel manager exists, but the money and
        // market updates below still run.
        if (RsUIPanelResultObjMgr.Get != null)
        {
            int ItemActionPlayIndex = 0;
            // The gain is the server total minus the cached gold, so it must be computed before
            // SetByDB replaces the cache. With 1,000 cached and 1,350 in the reply, the animation
            // adds 350 toward 1,350.
            Int64 add_Gold = data.money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.GOLD, (int)add_Gold, (int)data.money.gold, ref ItemActionPlayIndex, false, RsUIMode.WindowMarketMain.RewardGoldPosition);
        }

        CDHudDisplay.SettingEnd();

        // Money is replaced only after the animation values are taken. The sale is removed by
        // data.sale.saleId or, when the reply has no sale, by CurrentSaleId.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        ZenteDex.GameContext.CDMarket.Get.RemoveValrinorMarketSale(data.sale != null ? data.sale.saleId : CurrentSaleId);

        RsUIMode.WindowMarketMain.CheckChangeAnimObject();
        RsUIMode.WindowMarketMain.ShowMarketWindow();

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        // The receipt message comes last, after the market window has been redrawn.
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Market_SellingGold_Receipt);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }


    #endregion
    /// <summary>
    /// Legacy reward collection, keyed by the market unique key.
    /// </summary>
    public static IEnumerator _Market_Receive_Reward(long MarketUniqueKey)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        ZenteDex.Network.REQ_MARKET_RECEIVE_REWARD req = new ZenteDex.Network.REQ_MARKET_RECEIVE_REWARD();
        req.MarketUniqueKey = MarketUniqueKey;

        yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_RECEIVE_REWARD>(req, Res_MarketReceiveReward);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    public static ZenteDex.Network.eCommonResponse Res_MarketReceiveReward(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_RECEIVE_REWARD res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // As on the Valrinor path, the animation is skipped without a result panel manager, while
        // the profile and market updates still run.
        if (RsUIPanelResultObjMgr.Get != null)
        {
            int ItemActionPlayIndex = 0;
            // Same ordering as the Valrinor path: the difference uses the cached gold, so it must be
            // taken before Profile.SetByDB on the next step replaces it.
            Int64 add_Gold = res.Profile.Gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.GOLD, (int)add_Gold, (int)res.Profile.Gold, ref ItemActionPlayIndex, false, RsUIMode.WindowMarketMain.RewardGoldPosition);
        }

        // The listing is removed by the key the server returns in Remove_MarketUniqueKey, not by
        // the key that was sent.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        ZenteDex.GameContext.CDMarket.Get.RemoveMarketItem(res.Remove_MarketUniqueKey);

        RsUIMode.WindowMarketMain.CheckChangeAnimObject();
        RsUIMode.WindowMarketMain.ShowMarketWindow();

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #region _Valrinor_Market_ProductDetail
    /// <summary>
    /// Opens the seller detail for a Valrinor sale, checking two block lists first. When either
    /// check matches, a message is shown and no request is sent. The wait window is turned on
    /// before the checks and off after every branch.
    /// </summary>
    public static IEnumerator _Valrinor_Market_ProductDetail(ZenteDex.Network.UserMarketSale sale)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (ZenteDex.GameContext.CDFriend.Get.IsBlockValrinorFriend(sale.sellerId))
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Block_User_Profile_Failed);
        }
        else if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(sale.sellerId))
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.User_Profile_Cannot_Open);
        }
        else
        {
            // CurrentSale is stored only when the profile is requested, because the callback
            // passes it on to the detail window.
            CurrentSale = sale;
            ZenteDex.Network.GetProfileReq req = new ZenteDex.Network.GetProfileReq();
            req.targetPlayerId = sale.sellerId;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetProfileRes>(req, OnRes_ProductDetail_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Profile callback. LEAVED_PLAYER shows the cannot-open message and returns PassThrough; other
    /// failures return NextExecute.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_ProductDetail_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.GetProfileRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.User_Profile_Cannot_Open);
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // A success reply without a profile shows nothing and still returns PassThrough.
        if (data != null && data.profile != null)
        {
            RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(data.profile.nickname, data.profile.profileUrl, CurrentSale);
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
    #endregion

    /// <summary>
    /// Buys one more market slot on whichever backend is active.
    /// </summary>
    public static IEnumerator _Market_Open_Slot()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.ExpandSaleTableReq req = new ZenteDex.Network.ExpandSaleTableReq();
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.ExpandSaleTableRes>(req, OnRes_ExpandSaleTable_Valrinor);
        }
        else
        {
            ZenteDex.Network.REQ_MARKET_OPEN_SLOT req = new ZenteDex.Network.REQ_MARKET_OPEN_SLOT();
            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_OPEN_SLOT>( req, Res_MarketOpenSlot );
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Valrinor slot expansion. Money and slot state are taken from the reply, then the player's
    /// list and scroll layout are rebuilt and the expand popup is closed.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_ExpandSaleTable_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.ExpandSaleTableRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        // On Valrinor the slot state is set from the returned market id, on the legacy server from
        // NextMarketExpandId; both feed the same slot setter.
        ZenteDex.GameContext.CDMarket.Get.SetMyMarketSlotInfo(data.userMarketId);

        RsUIMode.WindowMarketMain.SetMarketMyList();
        RsUIMode.WindowMarketMain.UpdateLayoutScrollView();
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Legacy slot expansion, in the same order as the Valrinor callback: the profile first, then
    /// the slot state, the list, the layout and the popup.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_MarketOpenSlot(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_OPEN_SLOT res, EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        ZenteDex.GameContext.CDMarket.Get.SetMyMarketSlotInfo(res.NextMarketExpandId);

        RsUIMode.WindowMarketMain.SetMarketMyList();
        RsUIMode.WindowMarketMain.UpdateLayoutScrollView();
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Requests market summaries for a list of item ids. On Valrinor the list is stored in
    /// CurrentSummaryList and also sent as itemIds. Both refer to the same List instance, so
    /// changing the list later also changes what CurrentSummaryList holds.
    /// </summary>
    public static IEnumerator _Market_Product_List(List<int> ItemList)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            CurrentSummaryList = ItemList;
            ZenteDex.Network.SearchSaleSummaryReq req = new ZenteDex.Network.SearchSaleSummaryReq();
            req.itemIds = ItemList;
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.SearchSaleSummaryRes>(req, OnRes_SearchSaleSummary_Valrinor);
        }
        else
        {
            ZenteDex.Network.REQ_MARKET_PRODUCT_LIST req = new ZenteDex.Network.REQ_MARKET_PRODUCT_LIST();
            req.ProductItemIdList = ItemList;
            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_MARKET_PRODUCT_LIST>(req, Res_MarketProductList);
        }

        // The wait window closes after either request.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
}
