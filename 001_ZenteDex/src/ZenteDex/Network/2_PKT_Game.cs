/*
 * Declares the data classes sent between client and server for inventory, postbox, quests, fields,
 * farming, skin moves, NPC good-feeling, tutorials, achievements, options, food, login bonus and
 * cash promotions. Requests derive from Req_Base and responses from Res_Base. Responses that
 * change player state carry an RsPacketInventoryModifiedInfo or RsPacketFieldModifiedInfo change
 * set, built up on the responding side and read on the other. RsPacketQuestRewardInfo turns a
 * quest table row's three reward slots into totals through AddReward, and
 * RsPacketAchieveRewardInfo reuses AddReward for a single achievement slot.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    #region 인벤토리
    /// <summary>
    /// Holds an item's stack count before and after a change, so the receiver can apply the
    /// difference or show both values.
    /// </summary>
    public class RsPacketModifiedStack
    {
        public int PrevStack;
        public int NewStack;

        public RsPacketModifiedStack() { }

        public RsPacketModifiedStack(int prevStack, int newStack)
        {
            PrevStack = prevStack;
            NewStack = newStack;
        }
    }

    /// <summary>
    /// Describes one inventory change. Added items are listed as whole records. Removals are listed
    /// by int id for stacked items and by long id for unique items. Stack changes are keyed by item
    /// ID. Every collection starts empty, so a reader can enumerate them without null checks.
    /// </summary>
    public class RsPacketInventoryModifiedInfo
    {
        public bool IsAddPost;
        public List<RsDBItem> AddItemList = new List<RsDBItem>();
        public List<RsDBUniqItem> AddUniqItemList = new List<RsDBUniqItem>();
        public List<int> RemoveItemList = new List<int>();
        public List<long> RemoveUniqItemList = new List<long>();
        /// <summary>
        /// Fill this through AddUpdateStackList rather than Add, so that several changes to one
        /// item merge into a single entry instead of throwing.
        /// </summary>
        public Dictionary<int, RsPacketModifiedStack> UpdateStackList = new Dictionary<int, RsPacketModifiedStack>();

        public RsPacketInventoryModifiedInfo() { }

        /// <summary>
        /// The first call for an item records both counts. Later calls keep the original PrevStack
        /// and only overwrite NewStack. Example: (5, 10, 7) followed by (5, 7, 3) leaves item 5 as
        /// 10→3, the net change across both calls.
        /// </summary>
        public void AddUpdateStackList(int itemID, int prevStack, int newStack)
        {
            // Dictionary.Add throws ArgumentException on a key that already exists, so a repeated
            // item ID has to go through the update branch.
            if (UpdateStackList.ContainsKey(itemID))
            {
                // The prevStack of a repeated call is ignored and is not checked against the
                // NewStack already stored.
                UpdateStackList[itemID].NewStack = newStack;
            }
            else
            {
                UpdateStackList.Add(itemID, new RsPacketModifiedStack(prevStack, newStack));
            }
        }
    }

    /// <summary>
    /// Describes one field change. Field objects and collect farms are updated as full records
    /// keyed by a long id and removed by that id. Zone skin items are listed whole for both update
    /// and removal.
    /// </summary>
    public class RsPacketFieldModifiedInfo
    {
        public int Field_ID;
        public Dictionary<long, RsDBFieldObject> UpdateFieldObjectDic = new Dictionary<long, RsDBFieldObject>();
        public List<long> RemoveFieldObjectList = new List<long>();
        public Dictionary<long, RsDBCollectFarm> UpdateCollectFarmDic = new Dictionary<long, RsDBCollectFarm>();
        public List<long> RemoveCollectFarmList = new List<long>();
        public List<RsDBSkinItem> UpdateZoneSkinItemList = new List<RsDBSkinItem>();
        public List<RsDBSkinItem> RemoveZoneSkinItemList = new List<RsDBSkinItem>();

        public RsPacketFieldModifiedInfo() { }
    }

    #endregion

    #region 우편함

    public class REQ_POSTBOX_INFO : Req_Base
    {
        public int nStart;
        public int nCount;
    }

    public class RES_POSTBOX_INFO : Res_Base
    {
        /// <summary>
        /// Posts keyed by a long value. The map starts empty, so a response with no posts
        /// serialises as an empty map rather than null.
        /// </summary>
        public Dictionary<long, RsDBPost> PostDict = new Dictionary<long, RsDBPost>();
    }

    public class REQ_POSTBOX_RECEIVE : Req_Base
    {
        public List<long> ReceivePostList = new List<long>();
    }

    public class RES_POSTBOX_RECEIVE : Res_Base
    {
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        /// <summary>
        /// Echoes the long keys of the posts that were handled, alongside the profile, level and
        /// inventory changes that receiving them caused.
        /// </summary>
        public List<long> ReceivePostList = new List<long>();
 
    }

    public class REQ_POSTBOX_DELETE : Req_Base
    {
        public List<long> DeletePostList = new List<long>();
    }

    public class RES_POSTBOX_DELETE : Res_Base
    {
        public List<long> DeletePostList = new List<long>();
    }


    #endregion

    #region 퀘스트

    public class REQ_QUEST_CHECK : Req_Base
    {
        public int QuestID;
    }

    /// <summary>
    /// Has no fields of its own. It is the common base for the quest step and quest complete
    /// responses, and through RES_QUEST_COMPLETE also for the achievement complete response.
    /// </summary>
    public class RES_QUEST_INFO : Res_Base
    {
    }

    public class REQ_QUEST_STEP_COMPLETE : Req_Base
    {
        public int QuestID;
        public int StepID;
        public bool IsPass;
    }

    public class RES_QUEST_STEP_COMPLETE : RES_QUEST_INFO
    {
        public int PriceValue;
        public Ref_PriceType PriceType;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

    public class REQ_QUEST_COMPLETE : Req_Base
    {
        public int QuestID;
    }

    public class RES_QUEST_COMPLETE : RES_QUEST_INFO
    {
        public RsPacketQuestRewardInfo RewardInfo;
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
		/// <summary>
		/// Unlike InventoryModifiedInfo, this list has no initializer, so it stays null unless the
		/// sender assigns it.
		/// </summary>
		public List<RsDBFieldObject> UnLockedFieldObjects;
        public int CompleteID;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }


    /// <summary>
    /// Collects a reward as scalar totals plus item and NPC maps. ItemList maps item ID to count
    /// and NpcGfList maps NPC ID to good-feeling value, both filled by AddReward.
    /// </summary>
    public class RsPacketQuestRewardInfo
    {
        public int Exp;
        public int Gold;
        public int Heart;
        public int Cash;

        public int ZoneID;
        public Dictionary<int, int> ItemList = new Dictionary<int, int>();
        public Dictionary<int, int> NpcGfList = new Dictionary<int, int>();

        public RsPacketQuestRewardInfo() { }

        /// <summary>
        /// Feeds the quest row's three reward slots to AddReward in order. A slot uses its male
        /// item ID only when that slot's gender check flag is set and IsGenderGirl is false.
        /// Example: IsGenderCheck1 true with IsGenderGirl false gives RewItemId1_Male, while
        /// IsGenderCheck1 false gives RewItemId1 for either gender.
        /// </summary>
        public RsPacketQuestRewardInfo(DBC_QuestInfoTable dbcQuest, bool IsGenderGirl)
        {
            Exp = 0;
            Gold = 0;
            Heart = 0;
            Cash = 0;
            ZoneID = 0;
            ItemList.Clear();
            NpcGfList.Clear();

            // && binds tighter than ?:, so the condition is (IsGenderCheck1 && !IsGenderGirl) and
            // the whole conditional supplies only the item ID argument.
            AddReward(dbcQuest.RewType1, dbcQuest.RewStatusValue1, dbcQuest.IsGenderCheck1 && !IsGenderGirl ? dbcQuest.RewItemId1_Male : dbcQuest.RewItemId1, dbcQuest.RewItemCnt1, dbcQuest.RewGfNpcId1, dbcQuest.RewGfValue1, dbcQuest.RewZoneId1);
            AddReward(dbcQuest.RewType2, dbcQuest.RewStatusValue2, dbcQuest.IsGenderCheck2 && !IsGenderGirl ? dbcQuest.RewItemId2_Male : dbcQuest.RewItemId2, dbcQuest.RewItemCnt2, dbcQuest.RewGfNpcId2, dbcQuest.RewGfValue2, dbcQuest.RewZoneId2);
            AddReward(dbcQuest.RewType3, dbcQuest.RewStatusValue3, dbcQuest.IsGenderCheck3 && !IsGenderGirl ? dbcQuest.RewItemId3_Male : dbcQuest.RewItemId3, dbcQuest.RewItemCnt3, dbcQuest.RewGfNpcId3, dbcQuest.RewGfValue3, dbcQuest.RewZoneId3);
        }

        /// <summary>
        /// Applies one reward slot chosen by RewardType. Scalar rewards overwrite rather than add,
        /// so two EXP slots of 100 and 50 leave Exp at 50. ITEM and GOODFEELING use Dictionary.Add,
        /// so a second slot with the same item or NPC ID throws ArgumentException. Arguments that
        /// the chosen type does not use are ignored.
        /// </summary>
        public void AddReward(Ref_RewardType RewardType, int StatusValue, int ItemID, int ItemCnt, int GfNpcID, int GfNpcValue, int GfZoneID)
        {
            switch (RewardType)
            {
                case Ref_RewardType.EXP:
                    Exp = StatusValue;
                    break;
                case Ref_RewardType.GOLD:
                    Gold = StatusValue;
                    break;
                case Ref_RewardType.HEART:
                    Heart = StatusValue;
                    break;
                case Ref_RewardType.CASH:
                    Cash = StatusValue;
                    break;
                case Ref_RewardType.ITEM:
                    ItemList.Add(ItemID, ItemCnt);
                    break;
                case Ref_RewardType.GOODFEELING:
                    NpcGfList.Add(GfNpcID, GfNpcValue);
                    break;
                case Ref_RewardType.ZONE:
                    ZoneID = GfZoneID;
                    break;
                // Any other reward type leaves the object unchanged.
                default:
                    break;
            }

        }
    }

   

    #endregion

    #region 필드
		
    //필드 변경
    public class REQ_FIELD_CHANGE : Req_Base
    {
        public int Field_Key;
    }
    public class RES_FIELD_CHANGE : Res_Base
    {
        public enum eResult
        {
            Success,
            Fail,
        }
        public eResult Result;
        public RsDBField Field;
    }

    public class REQ_OPEN_ZONE : Req_Base
    {
        public int Field_ID;
        public int Zone_ID;
        public Ref_PriceType PayPriceType;
        public int PayPriceValue;        
    }
    public class RES_OPEN_ZONE : Res_Base
    {
        public enum eResult
        {
            Success,
            /// <summary>
            /// eResult_OK is an alias with the same value as Success (0), so the two names compare
            /// equal and either can be tested.
            /// </summary>
            eResult_OK = Success,
            Unknown_Field,
            Unknown_Zone,
            Already_Zone_Opened,
            Building_Zone,
            OpenConditionNotComplete,
            NotEnoughRequireItem,
            MissmatchPriceType,
            NotEnoughPayment,
        }
        public eResult Result;
        public int Field_ID;
        public int Zone_ID;
        public DateTime OpenTime;
        public Ref_PriceType PayPriceType;
        /// <summary>
        /// Left null unless assigned, as with the matching field on RES_QUEST_COMPLETE.
        /// </summary>
        public List<RsDBFieldObject> UnLockedFieldObjects;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

	
    #endregion

    #region 수집
    /// <summary>
    /// Identifies one harvest target by a field object key and a collect farm key, along with the
    /// flip flag, base tile coordinates and offset seconds sent with it.
    /// </summary>
    public class RsPacketHarvestInfo
    {
        public long FieldObject_UniqueKey;
        public long CollectFarm_UniqueKey;

        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
        public float offsetSeconds;
    }

    public class REQ_FARMING_HARVEST : Req_Base
    {
        public int Field_ID;
        public List<RsPacketHarvestInfo> HarvestList = new List<RsPacketHarvestInfo>();
    }

    public class RES_FARMING_HARVEST : Res_Base
    {
        public enum eResult
        {
            Success,
            eResult_OK = Success,
            Unknown_Field,
            Unknown_FieldObject,
            Unknown_CollectFarm,
            NotFarmingObject,
            NotFarmingComplete,
            MissmathPassPrice,
            NotEnoughPassPrice,
            UnDefinedError,
        }
        public eResult Result;
        public int Field_ID;

        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
    #endregion

    #region 파밍 시작
    public class REQ_FARMING_SELECT : Req_Base
    {
        public int Field_ID;
        /// <summary>
        /// Keyed by a long value; each entry also stores its own FieldObject_UniqueKey.
        /// </summary>
        public Dictionary<long, RsRequestFarmingSelectEntity> SelectEntityDic = new Dictionary<long, RsRequestFarmingSelectEntity>();
        /// <summary>
        /// Both times are set from RsTimeSystem.UtcNow when the request is created, so a sender
        /// that never assigns them sends the creation time rather than default(DateTime).
        /// </summary>
        public DateTime ClientStartTime = RsTimeSystem.UtcNow;
        public DateTime ClientEndTime = RsTimeSystem.UtcNow;

    }

    public class RsRequestFarmingSelectEntity
    {
        public long FieldObject_UniqueKey;
        public int Select_FarmID;
        /// <summary>
        /// Also set at creation. The two-argument constructor does not assign it, so it keeps the
        /// creation time unless changed afterwards.
        /// </summary>
        public DateTime ClientSelectTime = RsTimeSystem.UtcNow;

        public RsRequestFarmingSelectEntity() { }

        public RsRequestFarmingSelectEntity(long uniqueKey, int farmID)
        {
            FieldObject_UniqueKey = uniqueKey;
            Select_FarmID = farmID;
        }

    }

    public class RES_FARMING_SELECT : Res_Base
    {
        public enum eResult
        {
            Success,
            Unknown_Field,
            Unknown_FieldObject,
            NotFarmingObject,
            NotFarmingReady,
            NotFarmingSelect,
            MissmathFarmingObject,
            NotEnoughPrice,
            OpenConditionFailed,
            MaxCountOver,
            WrongStartEndTime,
            WrongSelectTime,
        }
        public eResult Result;
        public int Field_ID;

        public RsDBProfile Profile;
        /// <summary>
        /// Maps long keys to their own eResult, so outcomes can be reported per entity alongside
        /// the overall Result.
        /// </summary>
        public Dictionary<long, eResult> FailedEntityDic = new Dictionary<long, eResult>();
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }
    #endregion

    #region 파밍 수확
    public class REQ_FARMING_COMPLETE : Req_Base
    {
        public int Field_ID;
        public long FieldObject_UniqueKey;
        public Ref_PriceType PassPriceType;
        public int PassPriceValue;
    }

    public class RES_FARMING_COMPLETE : Res_Base
    {
        public enum eResult
        {
            Success,
            Unknown_Field,
            Unknown_FieldObject,
            Unknown_CollectFarm,
            NotFarmingObject,
            AlreadyFarmingComplete,
            MissmathPassPrice,
            NotEnoughPassPrice,
            UnDefinedError,
        }
        public eResult Result;
        public int Field_ID;
        public long FieldObject_UniqueKey;

        public RsDBProfile Profile;
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }

    #endregion

    #region 인벤과 존에 있는 스킨 교환

    /// <summary>
    /// Describes one skin item moving from the inventory into a zone: the zone, item ID, skin type
    /// and a client key.
    /// </summary>
    public class RsPacketInvenToZoneSkinItem
    {
        public int SkinItem_ZoneID;
        public int Item_ID;
        public Type_ItemPlaceSkinType SkinType;
        public long ClientKey;

        public RsPacketInvenToZoneSkinItem() { }

        /// <summary>
        /// The parameter order (zone, item, client key, type) differs from the field order, so
        /// callers must pass the client key third.
        /// </summary>
        public RsPacketInvenToZoneSkinItem(int z,int item, long ckey , Type_ItemPlaceSkinType type)
        {
            SkinItem_ZoneID = z;
            Item_ID = item;
            SkinType = type;
            ClientKey = ckey;
        }
    }

    /// <summary>
    /// The base parameterless constructor runs implicitly first, and then the same four fields are
    /// set, so the two constructors behave the same.
    /// </summary>
    public class RsPacketZoneToInvenSkinItem : RsPacketInvenToZoneSkinItem
    {
        public RsPacketZoneToInvenSkinItem() { }

        public RsPacketZoneToInvenSkinItem(int z, int item, long ckey, Type_ItemPlaceSkinType type)
        {
            SkinItem_ZoneID = z;
            Item_ID = item;
            SkinType = type;
            ClientKey = ckey;
        }
    }

    public class RsPacketZoneToSellSkinItem : RsPacketZoneToInvenSkinItem
    {
        public RsPacketZoneToSellSkinItem() { }

        /// <summary>
        /// ClientKey is not set here and stays 0.
        /// </summary>
        public RsPacketZoneToSellSkinItem(int z, int item, Type_ItemPlaceSkinType type)
        {
            SkinItem_ZoneID = z;
            Item_ID = item;
            SkinType = type;            
        }
    }

    /// <summary>
    /// Adds a Count to the skin item fields for selling from the inventory.
    /// </summary>
    public class RsPacketInvenToSellSkinItem : RsPacketZoneToSellSkinItem
    {
        public int Count = 0;

        public RsPacketInvenToSellSkinItem() {}

        /// <summary>
        /// Sets SkinItem_ZoneID to 0 explicitly and never sets SkinType, which keeps the default
        /// value of Type_ItemPlaceSkinType.
        /// </summary>
        public RsPacketInvenToSellSkinItem(long c, int itemid, int count )
        {
            SkinItem_ZoneID = 0;
            Item_ID = itemid;
            ClientKey = c;
            Count = count;
        }
    }

    #endregion

    #region 호감도 교환
    public class REQ_GFInfo : Req_Base
    {
        public int NpcId;
        public int GFExp;

        public REQ_GFInfo() { }
        /// <summary>
        /// The NpcId parameter hides the field of the same name, so this.NpcId is needed. Without
        /// it the parameter would be assigned to itself and the field would stay 0.
        /// </summary>
        public REQ_GFInfo(int NpcId, int exp)
        {
            this.NpcId = NpcId;
            GFExp = exp;
        }
    }

    public class RES_GFInfo : Res_Base
    {
        public int NpcId;
        public int GFExp;
        public int GFLevel;

        public RES_GFInfo() { }
        /// <summary>
        /// GFLevel stays 0 with this overload; only the three-argument constructor sets it.
        /// </summary>
        public RES_GFInfo(int NpcId, int exp)
        {
            this.NpcId = NpcId;
            GFExp = exp;
        }
        public RES_GFInfo(int NpcId,int exp ,int GFLevel )
        {
            this.NpcId = NpcId;
            GFExp = exp;
            this.GFLevel = GFLevel;
        }
    }

    #endregion
	
	#region 튜토리얼
    public class REQ_TutorialStartCheck : Req_Base
    {
        public int TutorialBaseID;
    }

    public class RES_TutorialStartCheck : Res_Base
    {
        public int TutorialBaseID;
    }

    public class REQ_TutorialInfo : Req_Base
    {
        public int Tutorial_Base_Id;
        public int LastPlay_SavePointID;
        public int NextStepId;
        public bool isTutorialFinish;
    }

    public class RES_TutorialInfo : Res_Base
    {
        public int Tutorial_Base_Id;
        public int Saved_SavePointID;
        public bool isTutorialFinish;
        public RsDBTutorial Tutorial;
    }

    public class REQ_Tutorial_RequestItem : Req_Base
    {
        public int Reward_Id;
    }

    public class RES_Tutorial_RequestItem : Res_Base
    {
        public int Reward_Cash;
        public int Reward_Heart;
        /// <summary>
        /// Gold is carried as long here, while cash and heart are int.
        /// </summary>
        public long Reward_Gold;
        public RsDBProfile Profile;
        public RsDBInventory Inventory;

        public Dictionary<int, int> Reward_Items = new Dictionary<int, int>();
    }

	#endregion
	
    #region 업적

    public class REQ_ACHIEVEMENT_CHECK : Req_Base
    {
        public int Achive_ID;
    }

    public class RES_ACHIEVEMENT_CHECK : Res_Base
    {
    }

    public class REQ_ACHIEVEMENT_COMPLETE : Req_Base
    {
        public int Achive_ID;
    }

    /// <summary>
    /// Inherits every field of RES_QUEST_COMPLETE, including RewardInfo and InventoryModifiedInfo,
    /// and adds none of its own.
    /// </summary>
    public class RES_ACHIEVEMENT_COMPLETE : RES_QUEST_COMPLETE
    {
    }

    public class REQ_ACHIEVEMENT_USETITLE : Req_Base
    {
        public int Achive_ID;
        public string Text_Title;
    }

    public class RES_ACHIEVEMENT_USETITLE : Res_Base
    {
        public int Achive_ID;
        public string Text_Title;
    }

    /// <summary>
    /// Builds an achievement reward from a single table slot using the inherited AddReward.
    /// </summary>
    public class RsPacketAchieveRewardInfo : RsPacketQuestRewardInfo
    {

        /// <summary>
        /// The base parameterless constructor runs first. This constructor then clears the values
        /// and adds the one slot.
        /// </summary>
        public RsPacketAchieveRewardInfo(DBC_AchieveInfoTable dbcAchieve)
        {
            Exp = 0;
            Gold = 0;
            Heart = 0;
            Cash = 0;
            ItemList.Clear();
            NpcGfList.Clear();

            // Zeros are passed for the good-feeling NPC, value and zone. As a result, a
            // GOODFEELING slot adds NPC key 0 with value 0, and a ZONE slot leaves ZoneID at 0.
            AddReward(dbcAchieve.RewType, dbcAchieve.RewStatusValue, dbcAchieve.RewItemId, dbcAchieve.RewItemCnt, 0,0,0);
        }
    }
    #endregion

    #region 게임옵션

    public class REQ_GAMEOPTION : Req_Base
    {
        public bool Sound_BGM_ON;
        public bool Sound_FX_ON;
        public bool Push_Alarm_ON;
        public bool Push_Night_ON;
        public bool Title_Show;
    }

    public class RES_GAMEOPTION : Res_Base
    {
        public bool Sound_BGM_ON;
        public bool Sound_FX_ON;
        public bool Push_Alarm_ON;
        public bool Push_Night_ON;
        public bool Title_Show;
    }

    #endregion

    #region 음식

    public class REQ_EATFOOD : Req_Base
    {
        public string OwnerId;
        public long FieldObject_UniqueKey;
    }

    public class RES_EATFOOD : Res_Base
    {
        public enum eResult
        {
            Success,
            IsNotFood,
            AlreadyEatFood,
            RemainCountZeroFood,
            WrongFieldObjectUnqiueKey,
        }
        public eResult Result;
        /// <summary>
        /// Returned together with Result, so the client learns the count that is left even when the
        /// request is refused.
        /// </summary>
        public int RemainCount;

        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        /// <summary>
        /// An int-to-int map that starts empty, so a response without rewards serialises it as
        /// empty rather than null.
        /// </summary>
        public Dictionary<int, int> RewardDic = new Dictionary<int, int>();
    }

    #endregion

    #region 음식 접시 정리
    public class REQ_PUTAWAYPLATE : Req_Base
    {
        public long FieldObject_UniqueKey;
    }

    public class RES_PUTAWAYPLATE : Res_Base
    {
        public enum eResult
        {
            Success,
            IsNotFood,
            WrongFieldObjectUniqueKey,
        }
        public eResult Result;
        public int FieldUniqueKey;

        public RsDBProfile Profile;

        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        /// <summary>
        /// Carries both change sets, so one response can update the inventory and the field at
        /// once.
        /// </summary>
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }

    #endregion
	
	#region 로그인 보상
    public class REQ_LOGINBONUS : Req_Base
    {
    }
    public class RES_LOGINBONUS : Res_Base
    {
        public bool m_HasReward;
        public int m_Day;
        public int m_ItemID;
        public int m_ItemAmount;
        public int m_NpcID;
        /// <summary>
        /// Posts keyed by a long value, the same shape as RES_POSTBOX_INFO.PostDict.
        /// </summary>
        public Dictionary<long, RsDBPost> PostDict = new Dictionary<long, RsDBPost>();
    }
    #endregion

    #region 캐시 프로모션
    public class REQ_CASHPROMOTION_LOGIN : Req_Base
    {
    }

    public class RES_CASHPROMOTION_LOGIN : Res_Base
    {
        // 최초 1회 구매 팝업 정보
        public int m_FirstBuyPromotionRemainSec = 0;
        /// <summary>
        /// These stay at 0 or false unless the sender assigns them, so a response built without the
        /// first-buy fields reports no first-buy offer.
        /// </summary>
        public int m_FirstBuyPromotionID = 0;
        public bool m_HasFirstBuyPromotion = false;

        // 빨간 달(기본), 특별 달(특정조건 or 월말) 1회 팝업 
        public List<int> m_ShowPromotionList = new List<int>();
    }
    
    public class REQ_CASHPROMOTION_LVUP : Req_Base
    {
    }

    // 레벨업 시 호출
    public class RES_CASHPROMOTION_LVUP : Res_Base
    {
        // 빨간 달(기본), 특별 달(특정조건 or 월말) 1회 팝업 
        public List<int> m_ShowPromotionList = new List<int>();
    }

    #endregion
}
