/*
 * Handles login, account creation, leaving, the daily reset and goods buying against one of two
 * server kinds, chosen by RsNetwork.Get.Kind. Each public Do_ method hands a coroutine to RsTask.
 * The coroutine shows the packet wait window, sends the request and hides the window after the
 * reply. Reply handlers store their results in the static fields and switch the game status. They
 * return PassThrough when they handled the result themselves and NextExecute for any result they
 * leave to others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public static partial class RsRequest
{
    #region Shared request state
    // Request context kept for the response handlers, which receive only the reply.
    public static REQ_PROFILE_EDIT_FRIEND.eEditState CurrentEditState;
    public static string CurrentPlayerId;
    public static string CurrentPlayerNickname;
    public static RsUILayoutRequestFriendSlot.RequestFriendSlotData CurrentFriendData;
    public static string CurrentUserRequestId;
    public static int CurrentMarketItemId;
    public static int CurrentRegisterItemId;
    public static long CurrentRegisterItemUniqueKey;
    public static string CurrentSaleId;
    public static UserMarketSale CurrentSale;
    public static int CurrentProfileIdx;
    public static bool IsSetMainProfileUrl;
    public static bool IsAlreadyCompleteRequest;
    public static bool IsAlreadyCompleteSale;
    public static bool IsRefreshedGameData;
    /// <summary>
    /// Cleared at the start of each edit mode buy. If it is true after the Valrinor buy reply, a
    /// discount rate refresh is started.
    /// </summary>
    public static bool IsChangeDisCountInfo;
    public static bool ShopNpcUpdateByLevelUp;

    /// <summary>
    /// Recorded by _Item_Buying_Edit before its request is sent.
    /// </summary>
    public static Goods_BuyPlaceType ReqGoodsBuyPlaceType;
    public static int ReqGoodsBuyItemID;
    public static int ReqGoodsBuyShopId;
    public static int ReqShopSetID;

    public static long ResEatFood_FieldObject_UniqueKey;
    public static long ResEatFood_FieldObject_ClientKey;
    public static long ResPutAwayPlate_FieldObject_UniqueKey;

    static RES_OPEN_ZONE mResFieldOpenZone_Client;
    static OpenZoneRes mResFieldOpenZone_Valrinor;

    public static REQ_FARMING_SELECT ReqFarmingSelectInfo;
    static SelectFarmObjectReq ReqFarmingSelect_Valrinor;

    public static List<RsHarvestEntity> HarvestEntityList;
    public static int HarvestDirectionCount;
    public static int HarvestDirectionUserExp;
    public static int HarvestDirectionInventoryCount;
    static ResLevelUpInfo Harvest_LevelUpInfo_Client;
    static List<LevelUpInfo> Harvest_LevelUpInfo_Valrinor;
    #endregion

    #region Login
    // Filled by the login reply and consumed once by RsGlobalGameStatusMgr.SettingPlayerInfo.
    public static bool IsHaveLoginData;
    /// <summary>
    /// Set by the client login reply and by the create user reply.
    /// </summary>
    public static RsDBUser LoginDBUser;
    /// <summary>
    /// Non-null only after a successful Valrinor login. _Login checks it to decide whether to
    /// request the extra data.
    /// </summary>
    public static Login2Res LoginRes_Valrinor;
    // True while the extra login data (game server messages) is still awaited.
    public static bool IsWaitExtraData;

    /// <summary>
    /// Logs the player in. A player the server does not know goes to the prologue (account
    /// creation), a known one goes home.
    /// </summary>
    public static void Do_Login(bool useRetry)
    {
        // Cleared first so that a failed or prologue reply leaves nothing from an earlier login;
        // the handlers set these again only on success.
        IsHaveLoginData = false;
        LoginDBUser = null;
        LoginRes_Valrinor = null;
        RsTask.Get.Request(_Login(useRetry));
    }

    static IEnumerator _Login(bool useRetry)
    {
        // On the Valrinor path, the window stays up across both requests and is hidden only after
        // the last one.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            Login2Req req = new Login2Req();
            req.gameVer = Constants.Version_Valrinor;
            req.os = Application.platform.ToString();
            yield return RsNetwork.Get.RequestValrinor<Login2Res>(req, OnRes_Login_Valrinor, 0, useRetry);

            // Null here means the login failed or the profile is unknown, so no extra data is
            // requested.
            if (LoginRes_Valrinor != null)
            {
                // The rest of the login data arrives as game server messages after this request.
                IsWaitExtraData = true;
                // A successful reply leaves IsWaitExtraData true; only a failed reply clears it in
                // this file.
                yield return RsNetwork.Get.RequestValrinor<LoginExtraRes>(new LoginExtraReq(), OnRes_LoginExtra_Valrinor, 0, useRetry);
            }
        }
        else
        {
            Req_Login req = new Req_Login();
            // Both branches send the same version constant and the platform name as os.
            req.gameVer = Constants.Version_Valrinor;
            req.os = Application.platform.ToString();
            yield return RsNetwork.Get.Request<Res_Login>(req, OnRes_Login_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnRes_Login_Client(Ref_CmdResult cmdResult, Res_Login res, EventArgs args)
    {
        // A missing user is not an error here: the player is new, so the game moves to the
        // prologue and no login data is kept.
        if (cmdResult == Ref_CmdResult.DB_USER_FIND_FAILED)
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingPrologue;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The data and flag are stored before the status change, so they are already in place when
        // the status becomes LoadingHome.
        LoginDBUser = res.dbUser;
        IsHaveLoginData = true;
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingHome;
        return eCommonResponse.PassThrough;
    }

    static eCommonResponse OnRes_Login_Valrinor(Ref_CmdResult cmdResult, Login2Res data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // UNKNOWN_PROFILE plays the same role for Valrinor as DB_USER_FIND_FAILED does for the
        // client login.
        if (cmdResult == Ref_CmdResult.UNKNOWN_PROFILE)
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingPrologue;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        LoginRes_Valrinor = data;
        IsHaveLoginData = true;
        // Schedules the next daily reset from the server's current UTC time plus the interval
        // given in the reply.
        RsGlobalGameStatusMgr.Get.DailyResetTimer.SetDailyResetTimer(RsNetwork.CalculateServerUtcNow, data.intervalNextDailyReset);
        // Hands the reply's purchase popup list to RsCashPromotionMgr before the game moves home.
        RsCashPromotionMgr.Get.SetByValrinor(data.gmPopUpInducingPurchaseList);
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingHome;
        return eCommonResponse.PassThrough;
    }

    static eCommonResponse OnRes_LoginExtra_Valrinor(Ref_CmdResult cmdResult, LoginExtraRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // Only failure clears the wait flag here, so nothing keeps waiting for extra data that
            // will not come.
            IsWaitExtraData = false;
            return eCommonResponse.NextExecute;
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Creates the player from the account-create window (nickname, look, star tree).
    /// </summary>
    public static void Do_CheckNickName(string nickName)
    {
        // Every look id is read from the CDAccountCreate singleton, so the create window must
        // already hold the player's choices.
        CDAccountCreate account = CDAccountCreate.Get;
        Req_CreateUser req = new Req_CreateUser();
        req.nickName = nickName;
        req.characterId = account.Char_ID;
        req.eyeColorId = account.EyeColorDataID;
        req.hairSkinId = account.HairSkinDataID;
        req.hairColorId = account.HairColorDataID;
        req.clothSkinId = account.ClothSkinDataID;
        req.bodyColorId = account.BodyColorDataID;
        req.faceSkinId = account.FaceSkinDataID;
        req.starTree = account.StarTreeID;
        // _CreateUser always uses RsNetwork.Get.Request, whatever the network kind.
        RsTask.Get.Request(_CreateUser(req));
    }

    static IEnumerator _CreateUser(Req_CreateUser req)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        yield return RsNetwork.Get.Request<Res_CreateUser>(req, OnRes_CreateUser);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnRes_CreateUser(Ref_CmdResult cmdResult, Res_CreateUser res, EventArgs args)
    {
        // In this reply, DB_USER_FIND_FAILED is shown as a nickname that is already taken, and the
        // game status is not changed.
        if (cmdResult == Ref_CmdResult.DB_USER_FIND_FAILED)
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Occupied);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Stores the same login data as a client login, but moves to Prologue_AfterCreateAccount
        // instead of LoadingHome.
        LoginDBUser = res.dbUser;
        IsHaveLoginData = true;
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Prologue_AfterCreateAccount;
        return eCommonResponse.PassThrough;
    }

    // Leaving unregisters the platform account (the platform then leaves) or removes the local user from the local
    // store; the game then returns to the login screen.
    public static void Do_Leave()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsPlatformMgr.Get.DoUnregister();
            return;
        }

        // IsLocalDbAvailable is true only around the delete and false again right after. The
        // status moves to Leave only once the record is removed.
        RsGlobalLocalDBMgr.IsLocalDbAvailable = true;
        RsGlobalLocalDBMgr.Get.UserDB.DelData(RsNetwork.Get.UserID);
        RsGlobalLocalDBMgr.IsLocalDbAvailable = false;
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Leave;
    }

    // Called once the platform has linked the guest account to Kakao.
    public static void Do_LinkKakaoAccount()
    {
        RsString.MsgBox(Ref_MessageBox.Guestuser_Kakao_Connect_Success);
    }
    #endregion

    #region Daily reset
    // The daily reset is the game server's (Valrinor); the local server resets its daily data itself.
    public static void Do_ResetDailyGameData()
    {
        // For the other server kind nothing is sent.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            RsTask.Get.Request(_ResetDailyGameData());
    }

    static IEnumerator _ResetDailyGameData()
    {
        // Unlike the other requests here, no wait window is shown for this one.
        yield return RsNetwork.Get.RequestValrinor<ResetDailyUserGameDataRes>(new ResetDailyUserGameDataReq(), OnRes_ResetDailyGameData);
    }

    public static eCommonResponse OnRes_ResetDailyGameData(Ref_CmdResult cmdResult, ResetDailyUserGameDataRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The same timer call as in the Valrinor login, fed by this reply's interval.
        RsGlobalGameStatusMgr.Get.DailyResetTimer.SetDailyResetTimer(RsNetwork.CalculateServerUtcNow, data.intervalNextDailyReset);
        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Goods
    /// <summary>
    /// Buys goods and places them at once in edit mode (shop edit circle).
    /// </summary>
    public static IEnumerator _Item_Buying_Edit(Goods_BuyPlaceType BuyPlaceType, int ShopGoodsId, int ItemId, long ParentUniqueKey, int PosX, int PosZ, bool IsFlip)
    {
        IsChangeDisCountInfo = false;
        ReqGoodsBuyPlaceType = BuyPlaceType;
        ReqGoodsBuyItemID = ItemId;
        ReqGoodsBuyShopId = ShopGoodsId;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        // The field is the player's current home field, read when the coroutine starts.
        int fieldId = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            BuyGoodsReq req = new BuyGoodsReq();
            req.buyPlaceType = (int)BuyPlaceType;
            req.shopId = ShopGoodsId;
            req.itemId = ItemId;
            req.fieldId = fieldId;
            req.parentId = ParentUniqueKey;
            req.posX = PosX;
            // PosZ is sent as the Y coordinate: posY for Valrinor and baseTileCoord_Y for the
            // other server.
            req.posY = PosZ;
            req.isFlip = IsFlip;
            // The count argument 0 is replaced by the goods' ItemValue whenever ShopGoodsId is
            // non-zero.
            req.totalItemPrice = GetTotalPriceByItemBuy(ShopGoodsId, ItemId, 0);
            yield return RsNetwork.Get.RequestValrinor<BuyGoodsRes>(req, Res_ItemBuying_Valrinor);
            if (IsChangeDisCountInfo)
            {
                // The discount refresh is queued as its own task rather than awaited inside this
                // coroutine.
                RsTask.Get.Request(_GetGoodsDiscountRate());
            }
        }
        else
        {
            REQ_GOODS_BUY req = new REQ_GOODS_BUY();
            req.ShopGoodsId = ShopGoodsId;
            req.ItemId = ItemId;
            req.BuyPlaceType = BuyPlaceType;
            req.Field_ID = fieldId;
            req.ParentUniqueKey = ParentUniqueKey;
            req.baseTileCoord_X = PosX;
            req.baseTileCoord_Y = PosZ;
            req.IsFlip = IsFlip;
            yield return RsNetwork.Get.Request<RES_GOODS_BUY>(req, Res_ItemBuying_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// The price the client expects to pay: the goods' (or the item's) unit price times the count,
    /// less the server's current discount for the item.
    /// </summary>
    public static long GetTotalPriceByItemBuy(int ShopGoodsId, int ItemId, int ItemValue)
    {
        // A non-zero goods id overrides the passed ItemId and ItemValue with the goods row's item
        // and count. If that row is missing, the price is 0.
        if (ShopGoodsId != 0)
        {
            DBC_ShopGoods goods = DBC_ShopGoods.GetData(ShopGoodsId);
            if (goods == null)
                return 0;
            ItemId = goods.ItemId;
            ItemValue = goods.ItemValue;
        }

        DBC_ItemData itemData = DBC_ItemData.GetData(ItemId);
        // An unknown item also gives a price of 0.
        if (itemData == null)
            return 0;

        int unitPrice = itemData.BuyPriceValue;
        // Farm items other than NONE and ONETOMULTITYPE take their price from the farm row, and
        // keep the item price if that row is missing.
        if (itemData.FarmType != Type_FarmType.NONE && itemData.FarmType != Type_FarmType.ONETOMULTITYPE)
        {
            DBC_FarmData farmData = DBC_FarmData.GetData(itemData.FarmId);
            if (farmData != null)
                unitPrice = farmData.BuyPriceValue;
        }
        // For example, a unit price of 150 and a count of 2 pass 300, together with the item's
        // discount from CDShop, to RsUtil.GetPriceValue.
        return RsUtil.GetPriceValue(unitPrice * ItemValue, CDShop.Get.GetDisCountByItemId(ItemId));
    }
    #endregion
}
