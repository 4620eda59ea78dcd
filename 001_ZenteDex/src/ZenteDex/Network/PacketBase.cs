/*
 * Defines the plain data classes sent to and received from the game server. Request classes derive
 * from Req_Base and override Url with the path they are sent to. Response classes derive from
 * Res_Base and carry a return code, a server time, and quest, achievement and level-up changes.
 * The Valrinor base classes, including Gsm_Valrinor, have no fields and serve as root types for
 * packets and pushed messages. Many collection fields start as empty instances, so a newly
 * constructed object has empty collections rather than null ones.
 */
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ShopSetItem
    {
        public int ShopSetItemIndex;
        public int ShopSetId;
        public int ItemId;
        public int ItemValue;
    }
    //
    // Common
    public class BlockedRes : Res_Valrinor { }
    public class UnBlockedRes : Res_Valrinor { }
    public class UnblockRes : Res_Valrinor { }
    public class UnfollowRes : Res_Valrinor { }
    public class SetFavoriteFollowingRes : Res_Valrinor { }
    public class DiscardCommentRes : Res_Valrinor { }
    public class OpenSessionRes : Res_Valrinor { }
    //
    // Base
    [Serializable]
    public class Req_Base
    {
        public string userId;
        /// <summary>
        /// Returns an empty string on the base class. Each request type overrides it with its own
        /// path, such as "session/login".
        /// </summary>
        public virtual string Url
        {
            get { return string.Empty; }
        }
    }

    [Serializable]
    public class Res_Base
    {
        public int retCode;
        public bool isClientMode = false;
        /// <summary>
        /// Defaults to the client clock at construction time. It keeps that value unless
        /// deserialization supplies another.
        /// </summary>
        public DateTime utcNow = RsTimeSystem.UtcNow;

        /// <summary>
        /// Initialized empty, so code can iterate the change sets of a newly constructed response
        /// without null checks.
        /// </summary>
        public Dictionary<int, RsDBQuestInfo> ChangeQuestDict = new Dictionary<int, RsDBQuestInfo>();
        public Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict = new Dictionary<int, RsDBAchievementInfo>();
        public ResLevelUpInfo LevelUpInfo = new ResLevelUpInfo();
    }

    // Valrinor
    public class Req_Valrinor
    {
        /// <summary>
        /// Unlike Req_Base, this carries no userId; only the path is defined here.
        /// </summary>
        public virtual string Url
        {
            get { return string.Empty; }
        }
    }

    public class Res_Valrinor
    {   
    }

    public class Res_ValrinorSubInfo
    {
        /// <summary>
        /// Unlike the Res_Base dictionaries, these start null, so readers must check them before
        /// use.
        /// </summary>
        public Dictionary<int, UserQuest> changeQuest = null;
        public Dictionary<int, UserAchievement> changeAchieve = null;
        public List<LevelUpInfo> levelUpInfos;
    }

    public class ResLevelUpInfo
    {
        public int Level;
        public int LevelUpRewardValue;
        public bool IsLevelUp;

        /// <summary>
        /// The parameterless constructor keeps default field values and is the one used by
        /// Res_Base.LevelUpInfo.
        /// </summary>
        public ResLevelUpInfo()
        {

        }

        public ResLevelUpInfo(ResLevelUpInfo levelUpInfo)
        {
            // Copying fields between the two instances is left to RsNetFunction.CopyTo.
            RsNetFunction.CopyTo(this, levelUpInfo);
        }
    }

    // GSM ( Game Server Message )
    public class Gsm_Valrinor
    {
    }

    public class QuestRewardInfo_Old
    {
        public int exp;
        public int gold;
        public int heart;
        public int cash;
        public int zoneId;
        /// <summary>
        /// Both reward maps go from an int key to an int amount and start empty.
        /// </summary>
        public Dictionary<int, int> items = new Dictionary<int, int>();
        public Dictionary<int, int> npcGFs = new Dictionary<int, int>();
    }

    public class Req_CharEquipChange : Req_Base
    {
        /// <summary>
        /// The response repeats both of these collections under the same field names.
        /// </summary>
        public List<long> charEquipChangeList = new List<long>();
        public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
        public override string Url { get { return "character/changeequipitem"; } }
    }

    public class Res_CharEquipChange : Res_Base
    {
        /// <summary>
        /// addGold is a long, while the cash and heart amounts are ints.
        /// </summary>
        public long addGold;
        public int addCashFree;
        public int addCashPay;
        public int addHeart;
        public List<long> charEquipChangeList = new List<long>();
        public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
    }

    //
    //체인지 몸 업다운
    public class Req_CharPartChange : Req_Base
    {
        public int priceValue;
        public Ref_PriceType priceType;
        /// <summary>
        /// Dictionary keys are unique, so each body part type can appear at most once per request.
        /// </summary>
        public Dictionary<Type_CharPartType, int> charPartChangeInfos = new Dictionary<Type_CharPartType, int>();
        public override string Url { get { return "character/changepart"; } }
    }

    public class Res_CharPartChange : Res_Base
    {
        public int priceValue;
        public Ref_PriceType priceType;
        public Dictionary<Type_CharPartType, int> charPartChangeInfos = new Dictionary<Type_CharPartType, int>();
    }

    //
    //아이템 판매
    public class Req_ItemSell : Req_Base
    {
        /// <summary>
        /// Unique items are keyed by a long instance id, and stack items by an int id.
        /// </summary>
        public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
        public Dictionary<int, int> sellStackItems = new Dictionary<int, int>();
        public override string Url { get { return "inventory/sellitem"; } }
    }

    public class Res_ItemSell : Res_Base
    {
        public long addGold;
        public int addFreeCash;
        public int addPayCash;
        public int addHeart;
        public Dictionary<long, int> sellUniqItems = new Dictionary<long, int>();
        public Dictionary<int, int> sellStackItems = new Dictionary<int, int>();
    }

    //
    //인벤 확장
    public class Req_InvenExpand : Req_Base
    {
        public int expandId;
        public override string Url { get { return "inventory/expandinventory"; } }
    }

    public class Res_InvenExpand : Res_Base
    {
        /// <summary>
        /// Together with priceValue, this gives the amount of currency spent.
        /// </summary>
        public Ref_PriceType priceType; //사용 화폐 정보
        public int priceValue;
        public int expandId;
        public int inventoryCount; //그 뒤에 남은 Count가 몇개인지 ( 혹시 모를 대비용 )
    }
    //
    //드레스룸 인벤 확장
    public class Req_DressroomInvenExpand : Req_Base
    {
        public int expandId;
        public override string Url { get { return "inventory/expanddressroom"; } }
    }

    public class Res_DressroomInvenExpand : Res_Base
    {
        public Ref_PriceType priceType;
        public int priceValue;
        public int expandId;
        public int dressroomCount;
    }

    //
    //아이템(물감) 색 변경
    public class Req_ItemColorChange : Req_Base
    {
        public int dyeItemId;
        public long uniqItemId;
        /// <summary>
        /// Chooses which of two colour slots colorId applies to on the item identified by
        /// uniqItemId.
        /// </summary>
        public bool isDyeColorA;
        public int colorId;
        public override string Url { get { return "item/changecolor"; } }
    }

    public class Res_ItemColorChange : Res_Base
    {
        public int dyeItemId;
        public long uniqItemId;
        public bool isDyeColorA;
        public int colorId;
    }


    //
    //로그인 요청
    public class Req_Login : Req_Base
    {
        /// <summary>
        /// All client details are sent as strings, with no format enforced here.
        /// </summary>
        public string gameVer;
        public string os;
        public string osVer;
        public string deviceToken;
        public override string Url
        {
            get
            {
                return "session/login";
            }
        }
    }
    public class Res_Login : Res_Base
    {
        /// <summary>
        /// Both login and user creation return the full user record.
        /// </summary>
        public RsDBUser dbUser;
    }
    //
    //칭구 생성 요청
    public class Req_CreateUser:Req_Base
    {
        /// <summary>
        /// The remaining fields are int ids for the chosen look and starting choices.
        /// </summary>
        public string nickName;
        public int characterId;
        public int eyeColorId;
        public int hairSkinId;
        public int hairColorId;
        public int clothSkinId;
        public int bodyColorId;
        public int faceSkinId;
        public int starTree;        
        public override string Url
        {
            get
            {
                return "session/create";
            }
        }
    }
    public class Res_CreateUser : Res_Base
    {
        public RsDBUser dbUser;
    }
    //
    //현재 상점이 가지고 있는 Goods
    public class Req_GetSetGoods : Req_Base
    {
        public override string Url
        {
            get
            {
                return "shop/getsetgoods";
            }
        }
    }
    public class Res_GetSetGoods : Res_Base
    {
        /// <summary>
        /// These lists have no initializer, so they stay null until filled.
        /// </summary>
        public List<UserShopSetItem> shopSetItems;
        public List<UserShopSetInfo> shopSetInfos;
    }
}
