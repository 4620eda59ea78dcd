/*
 * Works out where a player can go to obtain a given item and then takes them there.
 * GetItemQuickMove and GetQuestItemQuickMove build a set of eQuickMove flags by running a series
 * of Is* checks against the player's inventory, the objects placed in the current home field, and
 * the shop and crafting tables. The quest variant first turns a quest step value into item ids
 * through GetQuickItemIds, and it adds a flag only when the step type's matching To* switch allows
 * it. OnClickQuickMove then sends one chosen flag to a Move* routine, which opens a UI mode,
 * focuses a slot or indicator, or points the camera at a placed object. The static
 * InvenFocusItemId links the two phases: IsInven writes the inventory item to highlight, and
 * MoveInven reads it later, so a check must run before its move.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;

public static class RsGetItemMgr
{
    /// <summary>
    /// Inventory item id that MoveInven highlights. It is set by IsInven when a match is found.
    /// Zero means none, so MoveInven falls back to the requested item's own id.
    /// GetQuestItemQuickMove resets it to zero, but IsInven only ever overwrites it on a match.
    /// </summary>
    public static int InvenFocusItemId = 0;

    #region QuickMove

    /// <summary>
    /// Returns None unless Item_State is IsGetItem. Each check is independent and ORs in its own
    /// bit, so one item can offer several destinations at once, for example Market | Shop when it
    /// is tradeable, a market object is placed, and the shop sells it.
    /// </summary>
    public static eQuickMove GetItemQuickMove(int ItemId, eItemState Item_State)
    {
        eQuickMove result = eQuickMove.None;

        if (Item_State == eItemState.IsGetItem)
        {
            if (RsGetItemMgr.IsMarket(ItemId))
                result |= eQuickMove.Market;

            if (RsGetItemMgr.IsRequest(ItemId))
                result |= eQuickMove.Request;

            if (RsGetItemMgr.IsShopNpc(ItemId))
                result |= eQuickMove.ShopNpc;

            if (RsGetItemMgr.IsShop(ItemId))
                result |= eQuickMove.Shop;

            if (RsGetItemMgr.IsFarm(ItemId))
                result |= eQuickMove.Farm;

            if (RsGetItemMgr.IsCrafting(ItemId))
                result |= eQuickMove.Crafting;

            if (RsGetItemMgr.IsFriendVisit(ItemId))
                result |= eQuickMove.FriendVisit;

            // With IsParent true, IsInven skips the check for holding the item itself. Instead it
            // looks for a held producer or crafting object that yields the item, and writes that
            // holder's id into InvenFocusItemId.
            if (RsGetItemMgr.IsInven(ItemId, ref RsGetItemMgr.InvenFocusItemId, true))
                result |= eQuickMove.Inven;

            if(RsGetItemMgr.IsFieldObject(ItemId))
                result |= eQuickMove.FieldObject;

            if (IsDressroomItem(ItemId))
                result |= eQuickMove.Dressroom;

            // This uses the same condition as the FieldObject check above, so here FarmStart and
            // FieldObject are always set together.
            if (RsGetItemMgr.IsFieldObject(ItemId))
                result |= eQuickMove.FarmStart;
        }

        return result;
    }

    #endregion

    #region Quest Quickmove

    /// <summary>
    /// Decides whether a quest step shows a shortcut. OPENUI steps depend on their UI link row: a
    /// missing row gives false, and FieldCheck requires an object with that link type to be placed
    /// in the current field. ZONEOPENUI, EXTERNALLINK and GAMEFEEDUI always give true. Every other
    /// shortcut type falls through to the item-based quick move check.
    /// </summary>
    public static bool IsQuestQuickkMove(CDQuestStepInfo StepInfo)
    {
        DBC_QuestStepTable StepTable = DBC_QuestStepTable.GetData(StepInfo.StepId);
        DBC_StepType StepType = DBC_StepType.GetData((int)StepTable.StepType);
        if (StepType.ShortcutType == Type_ShortcutType.OPENUI)
        {
            DBC_UiLinkType UILinkType = DBC_UiLinkType.GetData((int)StepType.UILink);
            if (UILinkType != null)
            {
                if (UILinkType.FieldCheck)
                    return IsPlaceByUILinkTypeObject(StepType.UILink);
                else
                    return true;
            }
            else
                return false;
        }
        else if (StepType.ShortcutType == Type_ShortcutType.ZONEOPENUI || StepType.ShortcutType == Type_ShortcutType.EXTERNALLINK || StepType.ShortcutType == Type_ShortcutType.GAMEFEEDUI)
            return true;
        else
        {
            // Gender-checked steps keep the alternate target in Value6. For example, with
            // IsGenderCheck true and a character that is not a girl, Value6 is used; in every
            // other case Value1 is used.
            int Value = StepTable.IsGenderCheck && !RsGlobalUserMgr.Get.MyData.Char.IsGenderGirl() ? StepTable.Value6 : StepTable.Value1;
            List<int> IdList = GetQuickItemIds(StepTable.StepType, Value);

            eQuickMove eQuick = GetQuestItemQuickMove(IdList, StepTable.StepType);
            return eQuick != eQuickMove.None;
        }
    }

    /// <summary>
    /// Expands a step's raw value into the item ids to test. START_FARMING treats Value as a farm
    /// id and yields that farm's producing item, but only if the farm has at least one output.
    /// UPGRADE_ITEM yields every other item in the same group with a lower grade: for a grade-3
    /// target in a group that holds grades 1, 2 and 3, it yields the grade-1 and grade-2 ids. It
    /// gives an empty list when the target row is missing. Any other step type yields Value
    /// unchanged.
    /// </summary>
    public static List<int> GetQuickItemIds(Ref_StepType StepType, int Value)
    {
        List<int> IdList = new List<int>();
        switch (StepType)
        {
            case Ref_StepType.START_FARMING:
                DBC_FarmData FarmData = DBC_FarmData.GetData(Value, false);
                if (FarmData.GetItemIdArray.Length > 0)
                    IdList.Add(FarmData.ItemId);
                break;
            case Ref_StepType.UPGRADE_ITEM:
                DBC_ItemData ItemData = DBC_ItemData.GetData(Value);
                if (ItemData != null)
                {
                    List<DBC_ItemData> ItemDatas = DBC_ItemData.GetAll();
                    foreach (var Data in ItemDatas)
                    {
                        if (ItemData.ItemId == Data.ItemId)
                            continue;
                        else if (ItemData.ItemGroupId == Data.ItemGroupId && ItemData.Grade > Data.Grade)
                            IdList.Add(Data.ItemId);
                    }
                }
                break;
            default:
                IdList.Add(Value);
                break;
        }
        return IdList;
    }

    /// <summary>
    /// ORs together the flags for every id in the list, with each flag gated by the step type's To*
    /// switch. The step type row is looked up once, outside the loop.
    /// </summary>
    public static eQuickMove GetQuestItemQuickMove(List<int> ItemIds, Ref_StepType StepType)
    {
        eQuickMove result = eQuickMove.None;
        DBC_StepType DBC_StepType = ZenteDex.GameData.DBC_StepType.GetData((int)StepType);
        // Cleared so that a focus from an earlier query does not carry over. Inside the loop,
        // later ids can overwrite it, so the last match wins.
        InvenFocusItemId = 0;

        // ToCashShop adds CashShop for any id without checking the item, so only an empty id list
        // leaves CashShop out when the switch is on.
        foreach (var ItemId in ItemIds)
        {
            //Shop
            if (DBC_StepType.ToMarket && RsGetItemMgr.IsMarket(ItemId))
                result |= eQuickMove.Market;

            if (DBC_StepType.ToRequestBoard && RsGetItemMgr.IsRequest(ItemId))
                result |= eQuickMove.Request;

            if (DBC_StepType.ToShop && RsGetItemMgr.IsShop(ItemId))
                result |= eQuickMove.Shop;

            if (DBC_StepType.ToNpcShop && RsGetItemMgr.IsShopNpc(ItemId))
                result |= eQuickMove.ShopNpc;

            if (DBC_StepType.ToCrafting && RsGetItemMgr.IsCrafting(ItemId))
                result |= eQuickMove.Crafting;

            if (DBC_StepType.ToDressroom && IsDressroomItem(ItemId))
                result |= eQuickMove.Dressroom;

            // 레이아웃 필드 오브젝트
            if (DBC_StepType.ToField && RsGetItemMgr.IsFieldObject(ItemId))
                result |= eQuickMove.FieldObject;

            // 캐쉬샵
            if (DBC_StepType.ToCashShop)
                result |= eQuickMove.CashShop;

            
            // Inven
            if (DBC_StepType.ToInven && IsInven(ItemId, ref RsGetItemMgr.InvenFocusItemId))
            {
                // Reached when the item is held directly (a stack count or a unique). Unique items
                // get no Inven flag here, even though IsInven has already written their id into
                // InvenFocusItemId.
                DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId, true);
                if(!(ItemData.IsUnique == true))
                    result |= eQuickMove.Inven;
            }
            // InvenParent
            else if (DBC_StepType.ToInven && RsGetItemMgr.IsInven(ItemId, ref RsGetItemMgr.InvenFocusItemId, true))
                result |= eQuickMove.InvenParent;

            // For START_FARMING the ids are producing placeables, so the code checks whether that
            // placeable is on the field (FarmStart) or held directly. For other steps it checks
            // for a placed producer of the item (Farm) or a held one (InvenParent, using the
            // parent search).
            if (StepType == Ref_StepType.START_FARMING)
            {
                if (DBC_StepType.ToFarming && RsGetItemMgr.IsFieldObject(ItemId))
                    result |= eQuickMove.FarmStart;

                // InvenParent
                if (DBC_StepType.ToInvenParent && RsGetItemMgr.IsInven(ItemId, ref RsGetItemMgr.InvenFocusItemId))
                    result |= eQuickMove.InvenParent;
            }
            else
            {
                // Farm
                if (DBC_StepType.ToFarming && RsGetItemMgr.IsFarm(ItemId))
                    result |= eQuickMove.Farm;

                // InvenParent
                if (DBC_StepType.ToInvenParent && RsGetItemMgr.IsInven(ItemId, ref RsGetItemMgr.InvenFocusItemId, true))
                    result |= eQuickMove.InvenParent;
            }
        }
        return result;
    }

    #endregion

    /// <summary>
    /// FieldObject gathers placed objects for every id in the list. Every other kind acts on the
    /// first id only, so the list must contain at least one id.
    /// </summary>
    public static void OnClickQuickMove(eQuickMove eQuick, List<int> itemIdlist)
    {
        if(eQuick == eQuickMove.FieldObject)
            MoveFieldObject(itemIdlist);
        else
            OnClickQuickMove(eQuick, DBC_ItemData.GetData(itemIdlist[0]));
    }


    /// <summary>
    /// The switch compares exact values. A combined flag value such as Market | Shop, or None,
    /// matches no case and does nothing. Inven and InvenParent both go to MoveInven, and
    /// FieldObject and FarmStart both go to MoveFieldObject.
    /// </summary>
    public static void OnClickQuickMove(eQuickMove eQuick, DBC_ItemData dbcItemData)
    {
        switch (eQuick)
        {
            case eQuickMove.Shop:
                MoveShop(dbcItemData);
                break;
            case eQuickMove.Farm:
                MoveFarm(dbcItemData);
                break;
            case eQuickMove.Market:
                MoveMarket(dbcItemData);
                break;
            case eQuickMove.Request:
                MoveRequest(dbcItemData);
                break;
            case eQuickMove.Crafting:
                MoveCrafting(dbcItemData);
                break;
            case eQuickMove.ShopNpc:
                MoveShopNpc(dbcItemData);
                break;
            case eQuickMove.FriendVisit:
                MoveFriendVisit(dbcItemData);
                break;
            case eQuickMove.Inven:
                MoveInven(dbcItemData);
                break;
            case eQuickMove.InvenParent:
                MoveInven(dbcItemData);
                break;
            case eQuickMove.FieldObject:
                MoveFieldObject(dbcItemData);
                break;
            case eQuickMove.FarmStart:
                MoveFieldObject(dbcItemData);
                break;
            case eQuickMove.Dressroom:
                MoveDressroom(dbcItemData);
                break;
            case eQuickMove.CashShop:
                MoveCashShop(dbcItemData);
                break;
        }
    }

    #region Is ItemId

    #region Inven

    /// <summary>
    /// Has two exclusive modes. Direct mode (IsParent false) is true when the item is stacked with
    /// a count above zero or held as a unique; it then focuses the item itself. Parent mode walks
    /// the stack inventory for a holder that yields the item: either a producer placeable whose
    /// farm outputs include it, or a crafting object in the group of the recipe that rewards it.
    /// The first holder found is written to FocusItemId. The parent branch runs only in parent
    /// mode, because in that mode result is still false when it is reached.
    /// </summary>
    static bool IsInven(int ItemId, ref int FocusItemId, bool IsParent = false)
    {
        bool result = false;

        if (!IsParent)
            result = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(ItemId) > 0 || RsGlobalUserMgr.Get.MyData.Inventory.IsHaveUniqItem(ItemId);
        
        if (!result && IsParent)
        {
            // Looked up once before the loop. A null here means no crafting recipe rewards this
            // item, which turns off the crafting-object branch below.
            DBC_CraftingData CraftingData = RsNetGameData.Get.InContainItemInCraftingReward(ItemId);

            foreach (var ItemData in RsGlobalUserMgr.Get.MyData.Inventory.StackItemList)
            {
                if (ItemData.ItemData.ItemType == Ref_ItemType.PLACEITEM && ItemData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    DBC_FarmData FarmData = DBC_FarmData.GetData(ItemData.ItemData.FarmId, true);
                    if (FarmData != null)
                    {
                        foreach (int CompareItemId in FarmData.GetItemIdArray)
                        {
                            if (ItemId == CompareItemId)
                            {
                                FocusItemId = ItemData.ItemData.ItemId;
                                return result = true;
                            }
                        }

                        // Rare outputs count as well, so a held producer matches whether the item
                        // is a normal or a rare drop.
                        foreach (int CompareItemId in FarmData.RareItemIdArray)
                        {
                            if (ItemId == CompareItemId)
                            {
                                FocusItemId = ItemData.ItemData.ItemId;
                                return result = true;
                            }
                        }
                    }
                    else
                    {
                        // Used when the held item's FarmId does not resolve. It matches farm rows
                        // whose ItemId equals the held item's id, and in this path it compares
                        // only the normal outputs.
                        List<DBC_FarmData> FarmDatalist = DBC_FarmData.GetAll();
                        foreach (DBC_FarmData Data in FarmDatalist)
                        {
                            if (ItemData.Item_ID == Data.ItemId)
                            {
                                foreach (int CompareItemId in Data.GetItemIdArray)
                                {
                                    if (ItemId == CompareItemId)
                                    {
                                        FocusItemId = ItemData.ItemData.ItemId;
                                        return result = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Crafting Result 선물
                else if (ItemData.ItemData.ItemType == Ref_ItemType.PLACEITEM && (int)ItemData.ItemData.PlaceType == 0 && CraftingData != null)
                {
                    if (ItemData.ItemData.ItemGroupId == CraftingData.CraftObjGroupId)
                    {
                        // Matches a crafting object in the right group whose id is at least the
                        // recipe's object id. For example, with CraftObjItemId 1002, a held object
                        // with id 1003 matches and one with id 1001 does not.
                        if (CraftingData.CraftObjItemId <= ItemData.ItemData.ItemId)
                        {
                            FocusItemId = ItemData.ItemData.ItemId;
                            return result = true;
                        }
                    }
                }
            }
        }
        else if(result == true)
        {
            // In direct mode the focus is the requested item itself.
            FocusItemId = ItemId;
        }

        return result;
    }

    #endregion

    #region Shop

    /// <summary>
    /// CDShop.IsContainItem returns the matching goods row, or null when the shop does not sell the
    /// item.
    /// </summary>
    static bool IsShop(int ItemId)
    {
        return CDShop.Get.IsContainItem(ItemId) != null ? true : false;
    }

    #endregion

    #region Farm

    /// <summary>
    /// True when a producer placed in the current field yields the item. The full matching rules
    /// are in IsContainFieldObject.
    /// </summary>
    static bool IsFarm(int ItemId)
    {
        return RsGetItemMgr.IsContainFieldObject(ItemId) != null ? true : false;
    }

    #endregion

    #region Market

    /// <summary>
    /// Both conditions are required: an object linked to the market must be placed in the current
    /// field, and the item must be tradeable.
    /// </summary>
    static bool IsMarket(int ItemId)
    {
        if (RsGetItemMgr.IsPlaceByUILinkTypeObject(Ref_UiLinkType.MARKET))
            return IsTradeItem(ItemId);
        return false;
    }

    #endregion

    #region Request

    /// <summary>
    /// Uses the same rule as IsMarket, but requires a placed request board object.
    /// </summary>
    static bool IsRequest(int ItemId)
    {
        if (RsGetItemMgr.IsPlaceByUILinkTypeObject(Ref_UiLinkType.REQUESTBOARD))
            return IsTradeItem(ItemId);
        return false;
    }

    #endregion

    #region Crafting

    static bool IsCrafting(int ItemId)
    {
        return RsGetItemMgr.IsPlaceCraftingObject(ItemId);
    }

    #endregion

    #region ShopNPC

    /// <summary>
    /// Requires a placed NPC shop object and an NPC shop goods row for the item.
    /// </summary>
    static bool IsShopNpc(int ItemId)
    {
        if (RsGetItemMgr.IsPlaceByUILinkTypeObject(Ref_UiLinkType.NPCSHOP))
            return CDShopNpc.Get.IsContainItem(ItemId) != null ? true : false;
        return false;
    }

    #endregion

    #region Friend

    /// <summary>
    /// Always returns false, so GetItemQuickMove never adds FriendVisit.
    /// </summary>
    static bool IsFriendVisit(int ItemId)
    {
        return false;
    }

    #endregion

    #endregion

    #region Move ItemId

    #region Shop

    /// <summary>
    /// Looks up the goods row again because only the item row is passed in. The tab and focus slot
    /// are set before RsUIMode.Begin opens the shop mode. A missing row logs an error and leaves
    /// the UI unchanged.
    /// </summary>
    static void MoveShop(DBC_ItemData dbcItemData)
    {
        DBC_ShopGoods ShopGoods = CDShop.Get.IsContainItem(dbcItemData.ItemId);
        if (ShopGoods == null)
        {
            RsDebug.LogError("RsGetItemMgr.MoveShop() CDShop.Get.IsContainItem({0}) DBC_ShopGoods is Null!", dbcItemData.ItemId);
            return;
        }

        RsUIMode.WindowShop.OpenTabType = (Type_ShopTapType)ShopGoods.TabID;
        RsUIMode.WindowShop.FocusSlotByShopGoodsId(ShopGoods.ShopID, eRsIndicatorOption.DespawnByTouch);
        RsUIMode.Begin(eRsUIMode.Shop_Main, RsUIMode.eOption.useWindowTask);
    }

    #endregion

    #region Farm

    /// <summary>
    /// IsContainFieldObject acts as the guard. FindFarmFieldObjecs then gathers every matching
    /// producer so that each one gets a shortcut balloon, and the camera goes to the first of them.
    /// </summary>
    static void MoveFarm(DBC_ItemData dbcItemData)
    {
        CDFieldObject FieldObject = RsGetItemMgr.IsContainFieldObject(dbcItemData.ItemId);
        if (FieldObject != null)
        {
            RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);


            // The list is replaced by FindFarmFieldObjecs on the next line; the null assignment is
            // not used.
            List<CDFieldObject> fieldObjectList = null;

            fieldObjectList = FindFarmFieldObjecs(dbcItemData.ItemId);

            RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjectList);

            if (fieldObjectList.Count > 0)
            {
                RsPlacementObject obj = ObjectManager.instance.GetFurnitureByClientKey(fieldObjectList[0].FieldObject_ClientKey);

                if (obj != null)
                {
                    CameraCtrl.instance.FocusTarget(obj.gameObject);
                }
            }

            // The quest windows are closed so the field view is left visible behind the shortcut.
            if (RsUIMode.WindowQuestMain.IsShowWindow)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
                RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
            }
        }
        else
        {
            RsDebug.LogError("RsGetItemMgr.MoveFarm() CDFieldObject NotFound!");
        }
    }

    #endregion

    #region FieldObject

    /// <summary>
    /// Enters room mode, tags every object in the current field with this exact item id with a
    /// balloon, and focuses the camera on the first one.
    /// </summary>
    static void MoveFieldObject(DBC_ItemData dbcItemData)
    {
        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

        List<CDFieldObject> fieldObjectList = new List<CDFieldObject>();
        RsGlobalUserMgr.Get.MyData.Home.CurrentField.FindFieldObjectsByItemID(dbcItemData.ItemId, ref fieldObjectList);

        RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjectList);

        if (fieldObjectList.Count > 0)
        {
            RsPlacementObject obj = ObjectManager.instance.GetFurnitureByClientKey(fieldObjectList[0].FieldObject_ClientKey);

            if (obj != null)
            {
                CameraCtrl.instance.FocusTarget(obj.gameObject);
            }
        }

        if (RsUIMode.WindowQuestMain.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
            RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
        }
    }

    /// <summary>
    /// Appends the matches for each id into one list, so the balloons cover all ids. The camera
    /// goes to the first object found, following the order of the ids.
    /// </summary>
    static void MoveFieldObject(List<int> itemIdlist)
    {
        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

        List<CDFieldObject> fieldObjectList = new List<CDFieldObject>();

        foreach (var itemId in itemIdlist)
        {
            RsGlobalUserMgr.Get.MyData.Home.CurrentField.FindFieldObjectsByItemID(itemId, ref fieldObjectList);
        }

        RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjectList);

        if (fieldObjectList.Count > 0)
        {
            RsPlacementObject obj = ObjectManager.instance.GetFurnitureByClientKey(fieldObjectList[0].FieldObject_ClientKey);

            if (obj != null)
            {
                CameraCtrl.instance.FocusTarget(obj.gameObject);
            }
        }

        if (RsUIMode.WindowQuestMain.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
            RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
        }
    }

    #endregion

    #region Market

    static void MoveMarket(DBC_ItemData dbcItemData)
    {
        // The tutorial manager may be absent. When it exists, the item's name is stored as its
        // market search keyword before the market window opens for the item.
        if (null != RsTutorialManager.GET)
        {
            RsTutorialManager.GET.Market_SearchKeyword = dbcItemData.Name;
        }

        RsUIMode.WindowMarketMain.ShowMarketWindowByGetItem(dbcItemData);
    }

    #endregion

    #region Request

    static void MoveRequest(DBC_ItemData dbcItemData)
    {
        // When sign-up is possible, the item and the IsOpenGetItem flag are placed on the request
        // window. If request mode is already active, the select window opens directly unless its
        // limit option blocks it; otherwise request mode is started.
        if (CDRequest.Get.IsPossibleRequestSignUp())
        {
            RsUIMode.WindowRequestMain.GetItemData = dbcItemData;
            RsUIMode.WindowRequestMain.IsOpenGetItem = true;

            if (RsUtil.IsExistModeNow(eRsUIMode.Request))
            {
                if (!RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select))
                    RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
            }
            else
            {
                RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
            }
        }
        else
        {
            // When sign-up is not possible, only a focus indicator is set. If request mode is
            // already active, the item info and request info windows are closed and the indicator
            // is re-checked.
            RsUIMode.WindowRequestMain.SetFocusIndicator(eRsIndicatorOption.DespawnByTouch);
            if (RsUtil.IsExistModeNow(eRsUIMode.Request))
            {
                RsUIMode.WindowItemInfo.CloseItemInfoWindow();
                RsUIMode.WindowRequestInfo.CloseWindowForce();
                RsUIMode.WindowRequestMain.CheckFocusIndicator();
            }
            else
            {
                RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
            }
        }
    }

    #endregion

    #region Crafting

    //NoCrafting -> 해당 전광판(CraftingId)이 필드에 놓여져있지를 않음.
    static void MoveCrafting(DBC_ItemData dbcItemData)
    {
        // Looks up the recipe that rewards the item, then uses the first placed object of that
        // recipe's crafting group. Each missing link logs an error and returns.
        DBC_CraftingData CraftingData = RsNetGameData.Get.InContainItemInCraftingReward(dbcItemData.ItemId);
        if (CraftingData == null)
        {
            RsDebug.LogError("RsGetItemMgr.MoveCrafting() DBC_CraftingData is NotFound!");
            return;
        }

        List<CDFieldObject> FieldObjectList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(CraftingData.CraftObjGroupId);
        CDFieldObject FieldObject = FieldObjectList.Count != 0 ? FieldObjectList[0] : null;
        if (FieldObject == null || (FieldObject != null && FieldObject.ItemData.ItemGroupId != CraftingData.CraftObjGroupId))
        {
            RsDebug.LogError("RsGetItemMgr.MoveCrafting() CraftingObject NotFound!");
            return;
        }

        //인벤토리 팝업 닫기
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info);

        // The client key ties the field data to its live scene object, which is needed for the
        // camera and the upgrade state.
        RsPlacementObject obj = ObjectManager.instance.GetFurnitureByClientKey(FieldObject.FieldObject_ClientKey);
        if (null == obj)
        {
            RsDebug.LogError("RsGetItemMgr.MoveCrafting() RsPlacementObject NotFound!");
            return;
        }

        // While the object is being upgraded or has finished upgrading, the player is only taken
        // to it in room mode. Crafting windows open only when neither upgrade state applies.
        if (obj.contextData.UpgradeState == eFieldObjectState.UpgradeProgress)
        {
            RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

            CameraCtrl.instance.FocusTarget(obj.gameObject);
            if (RsUIPanelFieldBalloon.Get != null)
                RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(obj.contextData);
        }
        else if(obj.contextData.UpgradeState == eFieldObjectState.UpgradeFinish)
        {
            RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

            CameraCtrl.instance.FocusTarget(obj.gameObject);
        }
        else
        {
            CDCraftingDetailSlot Slot = new CDCraftingDetailSlot(CraftingData);
            if (Slot == null)
                return;

            //IsOpenCraftingObject
            if (Slot.IsOpenCrafting)
            {
                // When the recipe is open, the detail window opens with the extra flags and the
                // make window is prepared with a new slot for the same recipe. Otherwise the
                // detail window only focuses the recipe and is marked IsNotOpenByGetItem.
                RsUIMode.WindowCraftingDetail.SetCraftingDetail(CraftingData.CraftType, FieldObject.Item_ID, FieldObject, true, true);
                RsUIMode.WindowCraftingDetail.FocusSlotByItemId(CraftingData.CraftId);
                RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(new CDCraftingDetailSlot(CraftingData), FieldObject, true);
            }
            else
            {
                RsUIMode.WindowCraftingDetail.SetCraftingDetail(CraftingData.CraftType, FieldObject.Item_ID, FieldObject);
                RsUIMode.WindowCraftingDetail.FocusSlotByItemId(CraftingData.CraftId);
                RsUIMode.WindowCraftingDetail.IsNotOpenByGetItem = true;
            }
        }
    }
    #endregion

    #region ShopNPC

    static void MoveShopNpc(DBC_ItemData dbcItemData)
    {
        // Follows the same steps as MoveShop but uses the NPC shop, which has no tab to select.
        DBC_ShopGoods ShopGoods = CDShopNpc.Get.IsContainItem(dbcItemData.ItemId);
        if (ShopGoods == null)
        {
            RsDebug.LogError("RsGetItemMgr.MoveShop() CDShop.Get.IsContainItem({0}) DBC_ShopGoods is Null!", dbcItemData.ItemId);
            return;
        }
        RsUIMode.WindowShopNpc.FocusSlotByShopGoodsId(ShopGoods.ShopID, eRsIndicatorOption.DespawnByTouch);
        RsUIMode.Begin(eRsUIMode.Shop_NPC, RsUIMode.eOption.useWindowTask);
    }

    #endregion

    #region Friend

    static void MoveFriendVisit(DBC_ItemData ItemData)
    {
    }

    #endregion

    #region Inven

    static void MoveInven(DBC_ItemData ItemData)
    {
        // Uses the holder found by the last IsInven match, falling back to the item's own id when
        // that is zero. For example, if a held placeable 3001 produces the requested crop, IsInven
        // stored 3001, so 3001 is highlighted.
        RsUIMode.WindowInventory.FocusIndicatorByItemID((InvenFocusItemId != 0 ? InvenFocusItemId : ItemData.ItemId), eRsIndicatorOption.DespawnByTouch);
        RsUIMode.Begin(eRsUIMode.Inventory, RsUIMode.eOption.useWindowTask);
    }

    #endregion

    #region Dressroom

    static void MoveDressroom(DBC_ItemData ItemData)
    {
        // Focuses the item in the dress room and then enters dress room mode.
        RsUIMode.WindowDressRoom.FocusIndicatorByItemID(ItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
        RsUIMode.Begin(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
    }

    #endregion

    #region CashShop

    static void MoveCashShop(DBC_ItemData ItemData)
    {
        // Only opens when some shop goods row sells the item. It focuses the item and switches to
        // that row's tab.
        DBC_ShopGoods data = GetShopIdByItem(ItemData.ItemId);
        if (data != null)
        {
            RsUIMode.WindowShopCash.FocusIndicatorByItemID(ItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
            RsUIMode.WindowShopCash.SetCashShopTab((Type_ShopTapType)data.TabID);
            RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
        }
    }

    /// <summary>
    /// Does a linear scan of every goods row and returns the first row with this item id, or null
    /// when none has it.
    /// </summary>
    static DBC_ShopGoods GetShopIdByItem(int itemId)
    {
        List<DBC_ShopGoods> list = DBC_ShopGoods.GetAll();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ItemId == itemId)
                return list[i];
        }

        return null;
    }
    #endregion

    #endregion

    #region Check ItemMethod

    /// <summary>
    /// True if any object placed in the current field has an item whose UiLinkType equals the given
    /// one.
    /// </summary>
    public static bool IsPlaceByUILinkTypeObject(Ref_UiLinkType UILinkType)
    {
        foreach (CDFieldObject FieldObject in RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList)
        {
            if (FieldObject.ItemData.UiLinkType == UILinkType)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Logs an error and returns false for an unknown item id. Otherwise it returns true only when
    /// a recipe rewards the item and at least one object from that recipe's crafting group is
    /// placed in the current field.
    /// </summary>
    static bool IsPlaceCraftingObject(int ItemId)
    {
        DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
        if (ItemData == null)
        {
            RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemId);
            return false;
        }

        DBC_CraftingData Data = RsNetGameData.Get.InContainItemInCraftingReward(ItemId);
        if (Data != null)
        {
            List<CDFieldObject> FieldObjectList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(Data.CraftObjGroupId);
            foreach (CDFieldObject FieldObject in FieldObjectList)
            {
                // Returns on the first element, so the loop only tests whether the list is
                // non-empty.
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Searches the placed producer objects. A collect-farming producer that is not complete is
    /// skipped. A match on an object's current farm outputs returns that object at once. A match
    /// found through GetFarmDatasByItemID only records the object and keeps scanning, so a later
    /// object can replace it. The break statements leave only the innermost loop.
    /// </summary>
    static CDFieldObject IsContainFieldObject(int ItemId)
    {
        CDFieldObject result = null;
        foreach (CDFieldObject FieldObject in RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList)
        {
            if (FieldObject.ItemData.ItemType == Ref_ItemType.PLACEITEM && FieldObject.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if(FieldObject.CurrentFarm != null && FieldObject.CurrentFarm.FarmData != null)
                {
                    if(FieldObject.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming && FieldObject.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                        continue;

                    foreach (int CompareItemId in FieldObject.CurrentFarm.FarmData.GetItemIdArray)
                    {
                        if (ItemId == CompareItemId)
                            return FieldObject;
                    }

                    foreach (int CompareItemId in FieldObject.CurrentFarm.FarmData.RareItemIdArray)
                    {
                        if (ItemId == CompareItemId)
                            return FieldObject;
                    }
                }

                List<DBC_FarmData> FarmDatalist = RsNetGameData.Get.GetFarmDatasByItemID(FieldObject.Item_ID);
                foreach (DBC_FarmData Data in FarmDatalist)
                {
                    foreach (int CompareItemId in Data.GetItemIdArray)
                    {
                        if (ItemId == CompareItemId)
                        {
                            result = FieldObject;
                            break;
                        }
                    }
                    foreach (int CompareItemId in Data.RareItemIdArray)
                    {
                        if (ItemId == CompareItemId)
                        {
                            result = FieldObject;
                            break;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Collects every placed producer, in field order, whose farm rows list the item as a normal or
    /// rare output. It skips collect-farming producers that are not complete, the same as
    /// IsContainFieldObject.
    /// </summary>
    static List<CDFieldObject> FindFarmFieldObjecs(int ItemId)
    {
        CDFieldObject result = null;
        List<CDFieldObject> resultList = new List<CDFieldObject>();
        foreach (CDFieldObject FieldObject in RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList)
        {
            if (FieldObject.ItemData.ItemType == Ref_ItemType.PLACEITEM && FieldObject.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (FieldObject.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming && FieldObject.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    continue;

                // Reset for each object so that a match on one object does not carry over to the
                // next.
                result = null;
                List<DBC_FarmData> FarmDatalist = RsNetGameData.Get.GetFarmDatasByItemID(FieldObject.Item_ID);
                foreach (DBC_FarmData Data in FarmDatalist)
                {
                    foreach (int CompareItemId in Data.GetItemIdArray)
                    {
                        if (ItemId == CompareItemId)
                        {
                            result = FieldObject;
                            break;
                        }
                    }
                    if (result == null)
                    {
                        foreach (int CompareItemId in Data.RareItemIdArray)
                        {
                            if (ItemId == CompareItemId)
                            {
                                result = FieldObject;
                                break;
                            }
                        }
                    }
                    if (result != null)
                        resultList.Add(FieldObject);
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// Compares the placed object's own item id, not what it produces.
    /// </summary>
    static bool IsFieldObject(int ItemId)
    {
        foreach (CDFieldObject FieldObject in RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList)
        {
            if (FieldObject.Item_ID == ItemId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Holding the item as a unique is what counts as a dress room item here.
    /// </summary>
    static bool IsDressroomItem(int ItemId)
    {
        return RsGlobalUserMgr.Get.MyData.Inventory.IsHaveUniqItem(ItemId);
    }

    /// <summary>
    /// False both when the item row is missing and when the item is not tradeable.
    /// </summary>
    static bool IsTradeItem(int ItemId)
    {
        DBC_ItemData Data = DBC_ItemData.GetData(ItemId);
        if (Data != null && Data.IsTrade)
        {
            return true;
        }
        return false;
    }

    #endregion
}
