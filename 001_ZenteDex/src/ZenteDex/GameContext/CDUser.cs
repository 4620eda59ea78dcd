/*
 * Keeps the player's whole client-side state as one object made of sub-contexts such as profile,
 * inventory, home, character, level, quests and achievements. One of the SetByDB overloads fills
 * it at login, and each network response is then folded in by a matching UpdateBy method. The
 * Client responses and the Valrinor responses each have their own set of overloads. Both sets go
 * through small Apply helpers that skip null parts, so a response changes only what it carries.
 * After applying a response, callers run LateUpdateInfo once to recompute the derived state. The
 * query methods count items, check holding limits and slot space, and compute the decoration score
 * from the sub-contexts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 내 유저 데이터 전체(프로필, 인벤토리, 집, 캐릭터, 레벨 ...)를 묶은 컨텍스트.
    /// SetByDB로 로그인 데이터를 받고, UpdateBy*로 각 응답의 변경분(재화, 인벤토리, 필드)을 반영한다.
    /// 퀘스트/업적/레벨업 변경분은 모든 응답에 공통으로 RsGlobalGameStatusMgr가 반영한다.
    /// </summary>
    public class CDUser : Context
    {
        /// <summary>
        /// Bit flags, so one result can report a stack shortage and a unique shortage together.
        /// IsOk is zero, so it only compares equal when no bit is set.
        /// </summary>
        [Flags]
        public enum eEnoughItemSlotResult
        {
            IsOk = 0,
            StackItemOver = 1 << 0,
            UniqueItemOver = 1 << 1,
            /// <summary>
            /// IsEnoughItemSlotCount sets this bit only together with StackItemOver, and only when
            /// the inventory reports that it can still expand.
            /// </summary>
            IsCanInventoryExpand = 1 << 2,
            /// <summary>
            /// IsEnoughItemSlotCount sets this bit only together with UniqueItemOver, and only when
            /// the dressroom inventory reports that it can still expand.
            /// </summary>
            IsCanDressroomExpand = 1 << 3,
        }

        public CDProfile Profile { get; private set; }
        public CDInventory Inventory { get; private set; }
        public CDHome Home { get; private set; }
        public CDChar Char { get; private set; }
        public CDLevelInfo LevelInfo { get; private set; }
        public CDTutorial Tutorial { get; private set; }
        public CDPostBox PostBox { get; private set; }
        public CDLoginBonus LoginBonus { get; private set; }
        public CDAchievement Achievement { get; private set; }
        public CDGFInfo GFInfo { get; private set; }
        public CDQuest Quest { get; private set; }

        public bool IsInit { get; private set; }

        /// <summary>
        /// 타임라인/소셜 글을 마지막으로 읽은 시각(유닉스 초).
        /// </summary>
        public long SocialReadTime;

        /// <summary>
        /// Backing store for CurrentPosName. Reads and writes go through this shared Property
        /// object, which is also exposed as CurrentPosNameProperty.
        /// </summary>
        private readonly Property<string> _privateCurrentPosNameProperty = new Property<string>();
        public Property<string> CurrentPosNameProperty { get { return _privateCurrentPosNameProperty; } }
        public string CurrentPosName
        {
            get { return CurrentPosNameProperty.GetValue(); }
            set { CurrentPosNameProperty.SetValue(value); }
        }

        /// <summary>
        /// Creates every sub-context up front, so the properties are never null, even before any
        /// login data has been applied.
        /// </summary>
        public CDUser()
        {
            Profile = new CDProfile();
            Inventory = new CDInventory();
            Home = new CDHome();
            Char = new CDChar();
            LevelInfo = new CDLevelInfo();
            Tutorial = new CDTutorial();
            PostBox = new CDPostBox();
            LoginBonus = new CDLoginBonus();
            Achievement = new CDAchievement();
            GFInfo = new CDGFInfo();
            Quest = new CDQuest();
        }

        #region 로그인 데이터
        /// <summary>
        /// A null dbUser returns early, which leaves IsInit unchanged.
        /// </summary>
        public void SetByDB(RsDBUser dbUser)
        {
            if (dbUser == null)
                return;

            Profile.SetByDB(dbUser.Profile);
            LevelInfo.SetByDB(dbUser.LevelInfo);
            Char.SetByDB(dbUser.Char);
            Inventory.SetByDB(dbUser.Inventory);
            Home.SetByDB(dbUser.Home);
            PostBox.SetByDB(dbUser.PostBox);
            Quest.SetByDB(dbUser.Quest);
            GFInfo.SetByDB(dbUser.GFInfo);
            Achievement.SetByDB(dbUser.Achievement);
            Tutorial.SetByDB(dbUser.Tutorial);
            // Market data is not held on this object. It goes to the CDMarket.Get instance
            // instead.
            CDMarket.Get.SetByDB(dbUser.Market);

            // IsInit turns true only after every sub-context above has been filled.
            IsInit = true;
        }

        /// <summary>
        /// Login path for the Valrinor data shapes. Each part is optional. When userInfo is null,
        /// the profile, level, character, inventory, GF, quest and tutorial contexts keep their
        /// previous contents. PostBox, Achievement and the market are not touched by this overload.
        /// </summary>
        public void SetByDB(UserInfo userInfo, UserFieldData userFieldData, List<UserFoodTableEx> foodInfos)
        {
            if (userInfo != null)
            {
                Profile.SetByDB(userInfo);
                LevelInfo.SetByDB(userInfo.gameData);
                Char.SetByDB(userInfo.profile, userInfo.equipedDressroomItems);
                Inventory.SetByDB(userInfo.stackItemInventory, userInfo.dressroomItems, userInfo.gameData);
                GFInfo.SetByValrinor(userInfo.npcGoodFeelExps);
                Quest.SetByDB(userInfo.quests);
                Tutorial.SetByValrinor(userInfo);
            }

            if (userFieldData != null)
                Home.SetByDB(userFieldData, foodInfos);

            // IsInit is set even when both userInfo and userFieldData are null.
            IsInit = true;
        }

        public void SetInventoryByDB(RsDBInventory dbInventory)
        {
            Inventory.SetByDB(dbInventory);
        }

        /// <summary>
        /// 세션 파일에 저장할 내 정보: UserInfo의 JSON을 길이(Int32)와 함께 쓴다.
        /// </summary>
        public void Serializer(Stream outputStream)
        {
            UserInfo userInfo = null;
            // Builds the UserInfo from this context's current state. The context is turned back
            // into its network form before serialising.
            RsNetEntity.FromCD(ref userInfo, this);

            byte[] bytes = Encoding.UTF8.GetBytes(LitJson.JsonMapper.ToJson(userInfo));
            // The Int32 prefix is the byte count of the UTF-8 text, not its character count. A
            // reader must read that length first and then exactly that many bytes.
            ByteEx.WriteInt32(outputStream, bytes.Length);
            outputStream.Write(bytes, 0, bytes.Length);
        }
        #endregion

        #region 응답 반영 (Client)
        /// <summary>
        /// Either argument may be null. Only the non-null parts are applied. The inventory change
        /// is handed the PostBox along with the modification info.
        /// </summary>
        private void ApplyProfileAndInventory(RsDBProfile profile, RsPacketInventoryModifiedInfo inventoryModifiedInfo)
        {
            if (profile != null)
                Profile.SetByDB(profile);

            if (inventoryModifiedInfo != null)
                Inventory.SetByModifiedInfo(inventoryModifiedInfo, PostBox);
        }

        /// <summary>
        /// When no field with this ID exists in Home, the modification is dropped without any
        /// error.
        /// </summary>
        private void ApplyFieldModifiedInfo(int fieldID, RsPacketFieldModifiedInfo fieldModifiedInfo)
        {
            if (fieldModifiedInfo == null)
                return;

            CDField cdField = Home.GetFieldByFieldID(fieldID);
            if (cdField != null)
                cdField.SetByModifiedInfo(fieldModifiedInfo);
        }

        public void UpdateByGoodsBuy(RES_GOODS_BUY res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            ApplyFieldModifiedInfo(res.Field_ID, res.FieldModifiedInfo);
        }

        /// <summary>
        /// 세트 구매 응답에는 프로필이 없으므로 낸 금액(PriceDict)을 직접 뺀다.
        /// </summary>
        public void UpdateBySetGoodsBuy(RES_SETGOODS_BUY res)
        {
            // The response has no profile, so only the inventory change goes through the shared
            // helper. Currencies are adjusted by the loop below.
            ApplyProfileAndInventory(null, res.InventoryModifiedInfo);
            if (res.PriceDict != null)
            {
                // Each entry pays one currency. For example, {Gold: 300} calls PaymentPrice(Gold,
                // 300).
                foreach (KeyValuePair<Ref_PriceType, int> price in res.PriceDict)
                    Profile.PaymentPrice(price.Key, price.Value);
            }
        }

        public void UpdateByFarmingSelect(RES_FARMING_SELECT res)
        {
            ApplyProfileAndInventory(res.Profile, null);
            Home.UpdateByFarmingSelect(res);
        }

        public void UpdateByFarmingComplete(RES_FARMING_COMPLETE res)
        {
            ApplyProfileAndInventory(res.Profile, null);
            Home.UpdateByFarmingComplete(res);
        }

        public void UpdateByFarmingHarvest(RES_FARMING_HARVEST res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            // Level data is optional in this response. It is applied only when the server sent it.
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
            Home.UpdateByFarmingHarvest(res);
        }

        public void UpdateByOpenZone(RES_OPEN_ZONE res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            Home.UpdateByOpenZone(res);
        }

        public void UpdateByFieldEdit(RES_FIELD_EDIT res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            Home.UpdateByFieldEdit(res);
        }

        public void UpdateByItemUpgrade(RES_ITEM_UPGRADE res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
        }

        public void UpdateByItemUpgradeResult(RES_ITEM_UPGRADE_RESULT res)
        {
            ApplyProfileAndInventory(res.Profile, null);
            ApplyFieldModifiedInfo(res.Field_ID, res.FieldModifiedInfo);
        }

        public void UpdateByMarketSignUp(RES_MARKET_SIGNUP res)
        {
            ApplyProfileAndInventory(null, res.InventoryModifiedInfo);
        }

        public void UpdateByMarketCancel(RES_MARKET_CANCEL res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
        }

        public void UpdateByMarketPurchase(RES_MARKET_PURCHASE res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
        }

        public void UpdateByRequestAccept(RES_REQUEST_ACCEPT res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
        }

        public void UpdateByCraftingMakeItem_Client(RES_CRAFTING_MAKEITEM res)
        {
            ApplyProfileAndInventory(res.Profile, res.InventoryModifiedInfo);
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
        }

        /// <summary>
        /// 치트 응답은 서버의 유저 데이터 전체를 돌려준다.
        /// </summary>
        public void UpdateByCheat(RES_CHEAT_COMMAND res)
        {
            // The fields are not rebuilt: the room's placed objects hold the current field objects (opened zones come in zoneOpenDic).
            if (res.dbUser != null)
            {
                Profile.SetByDB(res.dbUser.Profile);
                LevelInfo.SetByDB(res.dbUser.LevelInfo);
                Inventory.SetByDB(res.dbUser.Inventory);
                Quest.SetByDB(res.dbUser.Quest);
            }
            // Called even when dbUser is null, so zone openings in the response are still applied.
            Home.UpdateByCheatZoneOpen(res);
        }
        #endregion

        #region 응답 반영 (Valrinor)
        /// <summary>
        /// Valrinor helpers: each one ignores a null part, so a response that leaves out money or
        /// items changes nothing for that part.
        /// </summary>
        private void ApplyMoney(UserMoney money)
        {
            if (money != null)
                Profile.SetByDB(money);
        }

        private void ApplyStackItems(ModifiedInfo<int, UserStackItem> modifiedStackItems)
        {
            if (modifiedStackItems != null)
                Inventory.SetByModifiedInfo(modifiedStackItems);
        }

        private void ApplyDressroomItems(ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems)
        {
            if (modifiedDressroomItems != null)
                Inventory.SetByModifiedInfo(modifiedDressroomItems);
        }

        /// <summary>
        /// An existing object is matched by its unique id and updated in place. If no object
        /// matches, the object is added to the field named by fieldId. If neither the object nor
        /// the field exists, the data is dropped.
        /// </summary>
        private void ApplyFieldObject(UserFieldObject fieldObject)
        {
            if (fieldObject == null)
                return;

            CDFieldObject cdFieldObject = Home.GetFieldObjectByFieldObjectUniqueKey(fieldObject.id);
            if (cdFieldObject != null)
            {
                // The false argument is passed straight to CDFieldObject.SetByDB. The return keeps
                // an updated object from also being added again below.
                cdFieldObject.SetByDB(fieldObject, false);
                return;
            }

            CDField cdField = Home.GetFieldByFieldID(fieldObject.fieldId);
            if (cdField != null)
                cdField.AddFieldObject(fieldObject);
        }

        /// <summary>
        /// The whole modified set is applied to the single field named by fieldID. An unknown field
        /// ID drops it.
        /// </summary>
        private void ApplyFieldObjects(int fieldID, ModifiedInfo<long, UserFieldObject> fieldObjects)
        {
            if (fieldObjects == null)
                return;

            CDField cdField = Home.GetFieldByFieldID(fieldID);
            if (cdField != null)
                cdField.SetByModifiedInfo(fieldObjects);
        }

        public void UpdateByCashGoodsBuy(BuyCashGoodsRes res)
        {
            ApplyMoney(res.userMoney);
            ApplyStackItems(res.modifiedStackItems);
            ApplyDressroomItems(res.modifiedDressroomItems);
        }

        public void UpdateByGoodsBuy(BuyGoodsRes res)
        {
            ApplyMoney(res.money);
            // SetDecoPoint is called without a null check on decoInfo, unlike the money and item
            // parts.
            Profile.SetDecoPoint(res.decoInfo);
            if (res.stackItemInventory != null)
                Inventory.SetByModifiedInfo(res.stackItemInventory);
            if (res.dressroomItem != null)
                Inventory.SetByModifiedInfo(res.dressroomItem);
            ApplyFieldObject(res.fieldObject);
        }

        public void UpdateBySetGoodsBuy(BuySetGoodsRes res)
        {
            ApplyMoney(res.money);
            if (res.inventoryItems != null)
            {
                // The set's items come as plain lists, not as modification info, so each item is
                // applied on its own.
                foreach (UserStackItem item in res.inventoryItems)
                    Inventory.SetByModifiedInfo(item);
            }
            if (res.dressroomItems != null)
            {
                foreach (UserDressroomItem item in res.dressroomItems)
                    Inventory.SetByModifiedInfo(item);
            }
        }

        public void UpdateByFarmingSelect(SelectFarmObjectRes res)
        {
            ApplyMoney(res.money);
            CDField cdField = Home.GetFieldByFieldID(res.fieldId);
            // Only the updated list is passed, in the middle slot. The other two slots of
            // SetByModifiedInfo are given null.
            if (cdField != null && res.updatedUserFieldObjects != null)
                cdField.SetByModifiedInfo(null, res.updatedUserFieldObjects, null);
        }

        public void UpdateByFarmingComplete(CompleteFarmingObjectRes res)
        {
            ApplyMoney(res.money);
            Home.UpdateByFarmingComplete(res);
        }

        public void UpdateByFarmingHarvest(HarvestFarmedObjectRes res)
        {
            Profile.SetDecoPoint(res.decoInfo);
            // Level and experience come as two separate values here, not as a level object, so
            // they use the two-argument SetByDB.
            LevelInfo.SetByDB(res.userLevel, res.userExp);
            ApplyStackItems(res.stackItemInventory);
            ApplyFieldObjects(res.fieldId, res.fieldObjects);
        }

        public void UpdateByOpenZone(OpenZoneRes res)
        {
            ApplyMoney(res.money);
            Profile.SetDecoPoint(res.decoInfo);
            ApplyStackItems(res.stackItemInventory);
            Home.UpdateByOpenZone(res);
        }

        public void UpdateByFieldEdit(FieldEditRes res)
        {
            ApplyMoney(res.money);
            Profile.SetDecoPoint(res.decoInfo);
            ApplyStackItems(res.stackItemInventory);
            Home.UpdateByFieldEdit(res);
        }

        public void UpdateByItemUpgrade(BeginUpgradeFieldObjectRes res)
        {
            ApplyMoney(res.money);
            ApplyStackItems(res.modifiedStackItems);
            ApplyFieldObject(res.updatedFieldObject);
        }

        public void UpdateByItemUpgradeResult(CompleteUpgradeFieldObjectRes res)
        {
            ApplyMoney(res.money);
            Profile.SetDecoPoint(res.decoInfo);
            ApplyFieldObject(res.updatedFieldObject);
        }

        public void UpdateByCraftingMakeItem_Valrinor(CraftItemRes res)
        {
            ApplyMoney(res.money);
            LevelInfo.SetByDB(res.userLevel, res.userExp);
            ApplyStackItems(res.modifiedStackItems);
            ApplyDressroomItems(res.modifiedDressroomItems);
        }

        public void UpdateByBilling_Valrinor(IapConfirmRes res)
        {
            ApplyMoney(res.userMoney);
            ApplyStackItems(res.modifiedStackItems);
            ApplyDressroomItems(res.modifiedDressroomItems);
        }

        /// <summary>
        /// 보상 하나(재화, 경험치, 호감도, 아이템, 구역)를 반영한다.
        /// </summary>
        public void SetByReward_Valrinor(GivenReward givenReward)
        {
            // Missing data, either the whole reward or its reward part, does nothing.
            if (givenReward == null || givenReward.reward == null)
                return;

            Reward reward = givenReward.reward;
            // Any reward type not listed here falls through and changes nothing.
            switch (reward.rewardType)
            {
                case Reward.REWARD_TYPE_EXP:
                    LevelInfo.AddUserExp(reward.statusValue);
                    break;
                case Reward.REWARD_TYPE_GOLD:
                    Profile.AddGold(reward.statusValue);
                    break;
                case Reward.REWARD_TYPE_HEART:
                    Profile.AddHeart(reward.statusValue);
                    break;
                case Reward.REWARD_TYPE_CASH:
                    Profile.AddCashFree(reward.statusValue);
                    break;
                case Reward.REWARD_TYPE_GF:
                    GFInfo.AddGFExp(reward.gfNpcId, reward.gfValue);
                    break;
                case Reward.REWARD_TYPE_ITEM:
                    // Item rewards use the server's adding result, not the reward's own values, so
                    // the real slot ids are used.
                    AddRewardItem(givenReward.addingUserItemResult);
                    break;
                case Reward.REWARD_TYPE_OPENFIELD:
                    // Opening a field only applies the zone's field objects that arrived with the
                    // reward. A missing zone or object list adds nothing.
                    if (givenReward.userZoneEx != null && givenReward.userZoneEx.fieldObjects != null)
                    {
                        foreach (UserFieldObject fieldObject in givenReward.userZoneEx.fieldObjects)
                            ApplyFieldObject(fieldObject);
                    }
                    break;
            }
        }

        /// <summary>
        /// Currency-like items, meaning the GET types and MONEYITEM, are skipped here, as are item
        /// IDs not found in the table. Stackable items add to the stack count. Unique items get one
        /// dressroom entry for each id the server assigned.
        /// </summary>
        private void AddRewardItem(AddingUserItemResult result)
        {
            if (result == null)
                return;

            DBC_ItemData itemData = DBC_ItemData.GetData(result.itemId, true);
            if (itemData == null || IsItemTypeGET(itemData.ItemType) || itemData.ItemType == Ref_ItemType.MONEYITEM)
                return;

            if (!itemData.IsUnique)
            {
                Inventory.AddStackItem(result.itemId, result.itemCnt);
                // Only the stack slot count is recomputed here. LateUpdateInfo recomputes both the
                // stack and the unique slot counts.
                Inventory.UpdateSlotCountInfo();
            }
            else if (result.ids != null)
            {
                // A unique reward with a null ids list adds nothing. Each id becomes its own
                // dressroom item that carries the same itemId.
                foreach (long id in result.ids)
                {
                    UserDressroomItem item = new UserDressroomItem();
                    item.id = id;
                    item.itemId = result.itemId;
                    Inventory.SetByModifiedInfo(item);
                }
            }
        }
        #endregion

        #region 갱신
        /// <summary>
        /// 응답을 반영한 뒤 한 번 불러서, 데이터에 따라 바뀌는 상태(열림 조건, 퀘스트/업적 상태, 칸 수, HUD)를 다시 계산한다.
        /// </summary>
        public void LateUpdateInfo()
        {
            // Runs after the data is applied, so open conditions, slot counts and quest and
            // achievement states are based on the latest values.
            Home.LateUpdateOpenCondition();
            Inventory.UpdateSlotCountInfo();
            Inventory.UpdateUniqueSlotCountInfo();
            Quest.UpdateQuestState();
            Achievement.UpdateAchievementState();

            // The HUD refresh is skipped when no CDHudDisplay instance exists.
            if (CDHudDisplay.Get != null)
                CDHudDisplay.Get.UpdateForce();
        }
        #endregion

        #region 아이템 수량
        public bool IsItemTypeGET(Ref_ItemType itemType)
        {
            return itemType == Ref_ItemType.GETGOLDITEM
                || itemType == Ref_ItemType.GETCASHITEM
                || itemType == Ref_ItemType.GETHEARTITEM
                || itemType == Ref_ItemType.GETEXPITEM
                || itemType == Ref_ItemType.GETGFITEM;
        }

        /// <summary>
        /// 인벤토리 스택 수량에, 옷장(유니크) 아이템과 필드에 배치된 아이템 수를 선택해서 더한다.
        /// </summary>
        public int GetItemCurrentCount(int itemId, bool includeField = true, bool includeUnique = true)
        {
            // Stack count is always included. For example, 4 in stacks plus 1 unique plus 2 placed
            // on fields gives 7 with the defaults, and 4 when both flags are false.
            int count = Inventory.GetStackItemCount(itemId);

            if (includeUnique)
                count += Inventory.GetUniqItemByItemID(itemId).Count;

            if (includeField)
                count += Home.FindFieldObjectsByItemID(itemId).Count;

            return count;
        }

        /// <summary>
        /// 레벨 구간(오름차순)별 최대 보유 수 중 내 레벨에 맞는 값. 어느 구간에도 들지 않거나 0이면 마지막 값.
        /// </summary>
        public int GetItemLimitCount(int[] limitCntLevelArray, int[] limitCntArray)
        {
            int maxCount = 0;
            // Stops at the first level band above the user's level. With levels {1,10,20}, counts
            // {5,8,12} and user level 15, the loop takes 5, then 8, and breaks at 20, giving 8. At
            // level 0 it breaks at once, and the fallback gives 12.
            for (int i = 0; limitCntLevelArray != null && limitCntArray != null && i < limitCntLevelArray.Length && i < limitCntArray.Length; ++i)
            {
                if (LevelInfo.UserLevel < limitCntLevelArray[i])
                    break;
                maxCount = limitCntArray[i];
            }

            // A null or empty limitCntArray leaves the result at 0.
            if (maxCount == 0 && limitCntArray != null && limitCntArray.Length > 0)
                maxCount = limitCntArray[limitCntArray.Length - 1];

            return maxCount;
        }

        /// <summary>
        /// 보유 제한 아이템을 addCount개 더 가질 수 있으면 true. 제한 없는 아이템은 항상 true.
        /// </summary>
        public bool IsEnoughLimitCount(int itemId, int addCount = 1)
        {
            // An item ID missing from the table counts as not enough.
            DBC_ItemData itemData = DBC_ItemData.GetData(itemId);
            if (itemData == null)
                return false;

            if (!itemData.IsLimit)
                return true;

            // Counts inventory, unique and placed items. With 7 held, addCount 1 and a limit of 8,
            // 8 <= 8 gives true.
            return GetItemCurrentCount(itemId) + addCount <= GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray);
        }

        /// <summary>
        /// onlyInventory leaves out placed field objects, but unique dressroom items are still
        /// counted.
        /// </summary>
        public bool IsEnoughItem(int itemId, int count, bool onlyInventory = false)
        {
            return GetItemCurrentCount(itemId, !onlyInventory, true) >= count;
        }

        /// <summary>
        /// "보유수/제한수" 또는 보유수. addCount는 지금 보유수에 더해서 보여줄 수(상점 꾸미기는 이미 놓은 하나를 빼는 -1).
        /// </summary>
        public string GetItemCountText(DBC_ItemData itemData, int addCount = 0)
        {
            if (itemData == null)
                return string.Empty;

            // addCount only changes the number shown. For example, 3 held with -1 and a limit of 5
            // shows "2/5".
            int count = GetItemCurrentCount(itemData.ItemId) + addCount;
            if (!itemData.IsLimit)
                return count.ToString();

            return string.Format("{0}/{1}", count, GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray));
        }

        /// <summary>
        /// "보유수/필요수": 보유수는 모자라면 lackColor, 넉넉하면 enoughColor, 필요수는 needColor로 칠한다.
        /// </summary>
        public string GetItemCountTextApplyColor(int itemId, int needCount, string enoughColor = "[6c9231FF]", string lackColor = "[d46a64FF]", string needColor = "", bool includeField = true, bool includeUnique = true)
        {
            int count = GetItemCurrentCount(itemId, includeField, includeUnique);
            // Reaching exactly needCount counts as enough. For example, 4 held with 6 needed gives
            // lackColor + "4[-]/6".
            string countColor = (count >= needCount) ? enoughColor : lackColor;

            // An empty needColor leaves the needed number without a colour prefix or a "[-]"
            // terminator.
            string needText = needCount.ToString();
            if (!string.IsNullOrEmpty(needColor))
                needText = needColor + needText + "[-]";

            return string.Format("{0}{1}[-]/{2}", countColor, count, needText);
        }

        /// <summary>
        /// 필요한 재료로 만들 수 있는 최대 횟수.
        /// </summary>
        public int GetMakePossibleCount(int[] reqItemIds, int[] reqItemValues)
        {
            // Each ingredient limits the result by how many whole batches it covers. Holding 10
            // with 3 needed gives 3, and 5 with 2 gives 2, so the result is 2. Field objects are
            // not counted.
            int possible = int.MaxValue;
            for (int i = 0; reqItemIds != null && reqItemValues != null && i < reqItemIds.Length && i < reqItemValues.Length; ++i)
            {
                // Entries with an ID or amount of zero or less are skipped, which also keeps the
                // division below from dividing by zero.
                if (reqItemIds[i] <= 0 || reqItemValues[i] <= 0)
                    continue;

                possible = Math.Min(possible, GetItemCurrentCount(reqItemIds[i], false, true) / reqItemValues[i]);
            }
            // When every entry was skipped, or the arrays are null or empty, the result is 0.
            return (possible == int.MaxValue) ? 0 : possible;
        }

        /// <summary>
        /// Wraps a single condition pair into one-element arrays for
        /// ContextUtills.IsCheckOpenCondition, with null as its third argument.
        /// </summary>
        public bool IsOpenCondition(int openDataId, int openValue)
        {
            return ContextUtills.IsCheckOpenCondition(new int[] { openDataId }, new int[] { openValue }, null);
        }

        public List<CDInventoryItem> GetInventoryItemByItemType(Ref_ItemType itemType)
        {
            List<CDInventoryItem> items = new List<CDInventoryItem>();
            // Stack items of the type are always included. Empty slots and items without table
            // data are skipped.
            foreach (CDInventoryStackItem item in Inventory.StackItemList)
            {
                if (!item.IsEmpty && item.ItemData != null && item.ItemData.ItemType == itemType)
                    items.Add(item);
            }
            foreach (CDInventoryUniqItem item in Inventory.UniqueItemList)
            {
                // Unique items are left out while Char has them equipped.
                if (!item.IsEmpty && item.ItemData != null && item.ItemData.ItemType == itemType && !Char.IsEquipItem(item))
                    items.Add(item);
            }
            return items;
        }
        #endregion

        #region 인벤토리 칸
        /// <summary>
        /// A single-item form of IsEnoughItemSlotCount. The shortage counts are thrown away, and
        /// true only when no flag at all is set.
        /// </summary>
        public bool IsEnoughInventorySlotCount(int itemId, int itemCount)
        {
            int stackOver = 0;
            int uniqueOver = 0;
            return IsEnoughItemSlotCount(new int[] { itemId }, new int[] { itemCount }, ref stackOver, ref uniqueOver) == eEnoughItemSlotResult.IsOk;
        }

        /// <summary>
        /// 아이템들을 받을 칸이 있는지: 모자라는 칸 수를 stackOverCount/uniqueOverCount에 돌려주고,
        /// 모자라면 그 종류의 Over와, 확장할 수 있으면 확장 가능 표시를 켠다.
        /// </summary>
        public eEnoughItemSlotResult IsEnoughItemSlotCount(int[] itemIds, int[] itemCounts, ref int stackOverCount, ref int uniqueOverCount)
        {
            int needStack = 0;
            int needUnique = 0;
            for (int i = 0; itemIds != null && itemCounts != null && i < itemIds.Length && i < itemCounts.Length; ++i)
            {
                // Currency-like items and unknown IDs take no slot, so they are skipped.
                DBC_ItemData itemData = DBC_ItemData.GetData(itemIds[i], true);
                if (itemData == null || IsItemTypeGET(itemData.ItemType) || itemData.ItemType == Ref_ItemType.MONEYITEM)
                    continue;

                // Each unique piece needs its own slot. A stackable item adds whatever the
                // inventory's GetCurrentCountAfterAddItem returns for that ID and count.
                if (itemData.IsUnique)
                    needUnique += itemCounts[i];
                else
                    needStack += Inventory.GetCurrentCountAfterAddItem(itemIds[i], itemCounts[i]);
            }

            eEnoughItemSlotResult result = eEnoughItemSlotResult.IsOk;

            // Shortage is never negative. For example, a need of 5 with 3 free slots gives
            // stackOverCount 2 and sets StackItemOver.
            stackOverCount = Math.Max(0, needStack - Inventory.RemainInventorySlotCount);
            if (stackOverCount > 0)
            {
                result |= eEnoughItemSlotResult.StackItemOver;
                if (Inventory.IsInventorySlotExpand)
                    result |= eEnoughItemSlotResult.IsCanInventoryExpand;
            }

            // Unique shortage is computed on its own, against the dressroom's free slots. For
            // example, a need of 2 with 4 free gives 0 and sets no flag.
            uniqueOverCount = Math.Max(0, needUnique - Inventory.RemainUniqueSlotCount);
            if (uniqueOverCount > 0)
            {
                result |= eEnoughItemSlotResult.UniqueItemOver;
                if (Inventory.IsDressRoomInvenExpand)
                    result |= eEnoughItemSlotResult.IsCanDressroomExpand;
            }

            return result;
        }
        #endregion

        #region 꾸미기 점수
        /// <summary>
        /// 집에 놓인 물건(ignore 목록 제외)에 addItemId 하나를 더 놓았을 때의 꾸미기 점수. 0 이상이면 놓을 수 있다.
        /// 빈 타일 비율 패널티와 캐릭터 버프를 적용하고, decoInfo가 있으면 계산 결과를 채운다.
        /// </summary>
        public int GetCalculateDecoPoint(int addItemId, DecoInfo decoInfo = null, int[] ignoreFieldIDs = null, long[] ignoreFieldObjectClientKeys = null)
        {
            int plus = 0;
            int minus = 0;
            int useTileCount = 0;
            int totalTileCount = 0;
            // The ignore lists are passed on to Home.CalculateDecoPoint, so the objects being
            // moved or replaced do not count twice.
            Home.CalculateDecoPoint(ref plus, ref minus, ref useTileCount, ref totalTileCount, ignoreFieldIDs, ignoreFieldObjectClientKeys);

            // An addItemId of zero or less scores only the current layout. An ID not found in the
            // table adds nothing.
            if (addItemId > 0)
            {
                DBC_ItemData itemData = DBC_ItemData.GetData(addItemId);
                if (itemData != null)
                {
                    // The added item's points go into plus when positive. A zero or negative value
                    // goes into minus, which the formula adds rather than subtracts.
                    if (itemData.DecoPoint > 0)
                        plus += itemData.DecoPoint;
                    else
                        minus += itemData.DecoPoint;
                    // The item's footprint in tiles is its width times its height. For example, a
                    // 2x3 item fills 6 more tiles.
                    useTileCount += itemData.PlaceWidth * itemData.PlaceHeight;
                }
            }

            return CalculateDecoPoint(plus, minus, useTileCount, totalTileCount, Char, decoInfo);
        }

        /// <summary>
        /// 꾸미기 점수 = (더하는 점수 + 기본 점수 + 빼는 점수) * 패널티율 / 100. 패널티율은 빈 타일 비율로 정해지고 캐릭터 버프가 바꾼다.
        /// </summary>
        public static int CalculateDecoPoint(int plus, int minus, int useTileCount, int totalTileCount, CDChar character, DecoInfo decoInfo)
        {
            // With no tiles at all, the penalty table is not queried, and the rate starts at 100.
            int decoRate = (totalTileCount > 0) ? RsNetGameData.Get.GetDecoPenaltyByTileCount(useTileCount, totalTileCount, decoInfo) : 100;
            // The penalty rate is clamped to 0–100 before the buff is applied.
            decoRate = Math.Min(100, Math.Max(0, decoRate));
            // The buff is a percentage added to 100 and floored at 0. With a rate of 80 and a buff
            // of -10, the result is 80*90/100 = 72. A buff of -150 gives 0.
            decoRate = (decoRate * Math.Max(100 + character.GetBuffValue(Type_BuffType.DECOPENALTY), 0)) / 100;

            int basePoint = RsNetGameData.Get.UserPreset.DecoPoint;
            // Integer math, so the result rounds toward zero. With plus 500, base 100, minus -200
            // and rate 72, (500+100-200)*72/100 = 288.
            int decoPoint = (plus + basePoint + minus) * decoRate / 100;

            if (decoInfo != null)
            {
                decoInfo.currentDecoPoint = decoPoint;
                // The maximum ignores both the minus points and the penalty. It is the plus points
                // plus the base points.
                decoInfo.maxDecoPoint = plus + basePoint;
                decoInfo.usedDecoPoint = minus;
                decoInfo.filledTileCount = useTileCount;
                decoInfo.totalTileCount = totalTileCount;
                // The bonus rate is looked up from the final, penalised score.
                decoInfo.decoBonusRate = RsNetGameData.Get.GetDecoBonusRate(decoPoint);
            }
            return decoPoint;
        }
        #endregion
    }
}
