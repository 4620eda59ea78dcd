using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    /// <summary>
    /// Returns updated money and stack-item changes alongside two int counters. Its change set is
    /// named modifiedInventoryStackItems, while several other replies here name the same
    /// ModifiedInfo&lt;int, UserStackItem&gt; type stackItemInventory, so code that reads replies
    /// by field name must handle both spellings.
    /// </summary>
    public class EatFoodRes : Res_Valrinor
    {
        public int foodCountOnToday;

        public int remainCount;

        public UserMoney money;

        public ModifiedInfo<int, UserStackItem> modifiedInventoryStackItems;
    }

    /// <summary>
    /// Carries several kinds of edit to the field named by fieldId in one request. New and moved
    /// objects travel as full UserFieldObjectEx values, sold and stored objects travel only as long
    /// ids, and skin edits are split into three ZoneSkinInfo lists. Any list left unset stays null
    /// rather than empty.
    /// </summary>
    public class FieldEditReq : Req_Valrinor
    {
        public int fieldId;

        public List<UserFieldObjectEx> deployNewFieldObjects;

        public List<long> sellFieldObjectIds;

        /// <summary>
        /// Keyed by int, the same key type this file uses for every stack-item map and change set.
        /// </summary>
        public Dictionary<int, int> sellInventoryStackItems;

        public List<UserFieldObjectEx> moveFieldObjects;

        public List<long> storeFieldObjectIds;

        public List<ZoneSkinInfo> changeSkin;

        public List<ZoneSkinInfo> storeSkin;

        public List<ZoneSkinInfo> sellSkin;

        /// <summary>
        /// The getter builds nothing at run time. It returns the same literal on every call, and
        /// the path segment after v1 (here field) matches the area this request belongs to.
        /// </summary>
        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/edit";
            }
        }
    }

    /// <summary>
    /// Echoes fieldId and reports changes as two ModifiedInfo sets, keyed int for stack items and
    /// long for field objects. changeSkin has the same name and List&lt;ZoneSkinInfo&gt; type as
    /// the request field it answers.
    /// </summary>
    public class FieldEditRes : Res_Valrinor
    {
        public int fieldId;

        public UserMoney money;

        public DecoInfo decoInfo;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public ModifiedInfo<long, UserFieldObject> fieldObjects;

        public List<ZoneSkinInfo> changeSkin;
    }

    /// <summary>
    /// Declares no fields of its own, so only its Url sets it apart from other requests; whatever
    /// it sends beyond that comes from Req_Valrinor.
    /// </summary>
    public class GetFoodInfosReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/foodinfos/get";
            }
        }
    }

    /// <summary>
    /// foodInfos has the same name and List&lt;UserFoodTableEx&gt; type as the fields in
    /// FoodInfosGsm and LoginRes.
    /// </summary>
    public class GetFoodInfosRes : Res_Valrinor
    {
        public List<UserFoodTableEx> foodInfos;
    }

    /// <summary>
    /// Names one fieldId and a list of HarvestFarmObject entries, so a single request can cover
    /// several objects in the same field.
    /// </summary>
    public class HarvestFarmedObjectReq : Req_Valrinor
    {
        public int fieldId;

        public List<HarvestFarmObject> harvestFarmObjects;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farming/harvest";
            }
        }
    }

    /// <summary>
    /// Reports changes through the same two ModifiedInfo sets as FieldEditRes and also returns
    /// userExp and userLevel as plain ints, the pair that the attached-benefit replies carry as
    /// well.
    /// </summary>
    public class HarvestFarmedObjectRes : Res_Valrinor
    {
        public DecoInfo decoInfo;

        public int fieldId;

        public int userExp;

        public int userLevel;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public ModifiedInfo<long, UserFieldObject> fieldObjects;
    }

    /// <summary>
    /// Addresses one field object by its long id together with ownerId as a string. Player ids in
    /// this file are always strings, for example hostId, toPlayerId, objectPlayerId and
    /// targetUserId.
    /// </summary>
    public class HarvestHeartReq : Req_Valrinor
    {
        public string ownerId;

        public long fieldObjectId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/heart/harvest";
            }
        }
    }

    /// <summary>
    /// heartCountOnToday is returned next to the harvest record, money and stack-item change set.
    /// Its reset rule is not expressed in this type.
    /// </summary>
    public class HarvestHeartRes : Res_Valrinor
    {
        public int heartCountOnToday;

        public UserHarvestFriendHeart harvestHeartInfo;

        public UserMoney money;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;
    }

    /// <summary>
    /// priceType is a plain int, as it is in CompleteQuestStepUsingMoneyRes, so no enum limits
    /// which numbers can be set.
    /// </summary>
    public class OpenZoneReq : Req_Valrinor
    {
        public int fieldId;

        public int zoneId;

        public int priceType;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/zone/open";
            }
        }
    }

    /// <summary>
    /// Besides the opened UserZone, it returns the same field-object and stack-item change sets as
    /// FieldEditRes, plus DecoInfo and money.
    /// </summary>
    public class OpenZoneRes : Res_Valrinor
    {
        public int fieldId;

        public DecoInfo decoInfo;

        public UserMoney money;

        public UserZone zone;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public ModifiedInfo<long, UserFieldObject> fieldObjects;
    }

    /// <summary>
    /// Identifies the plate only by its long field object id. Unlike OpenZoneReq,
    /// HarvestFarmedObjectReq and SelectFarmObjectReq, it carries no fieldId.
    /// </summary>
    public class PutAwayPlateReq : Req_Valrinor
    {
        public long fieldObjectId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/food/putAwayPlate";
            }
        }
    }

    public class PutAwayPlateRes : Res_Valrinor
    {
        public UserMoney money;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;
    }

    /// <summary>
    /// Sends the selections as a list of SelectedFarmObject for one fieldId.
    /// </summary>
    public class SelectFarmObjectReq : Req_Valrinor
    {
        public int fieldId;

        public List<SelectedFarmObject> selectedFarmObjects;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farming/select";
            }
        }
    }

    /// <summary>
    /// Returns updated objects as a plain Dictionary&lt;long, UserFieldObject&gt; rather than the
    /// ModifiedInfo&lt;long, UserFieldObject&gt; used by FieldEditRes, HarvestFarmedObjectRes and
    /// OpenZoneRes, so the handling code for those replies does not apply unchanged.
    /// </summary>
    public class SelectFarmObjectRes : Res_Valrinor
    {
        public int fieldId;

        public UserMoney money;

        public Dictionary<long, UserFieldObject> updatedUserFieldObjects;
    }


    /// <summary>
    /// Each guestbook request from here through WriteGuestBookCommentReq uses the myhome_social
    /// scheme and addresses a single entry by a string guestBookId.
    /// </summary>
    public class DiscardGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/discardGuestBook";
            }
        }
    }

    /// <summary>
    /// Carries no fields. Its reply holds a single int, playerNoticeCount.
    /// </summary>
    public class GetGuestBookPlayerNoticeCountReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBookPlayerNoticeCount";
            }
        }
    }

    public class GetGuestBookPlayerNoticeCountRes : Res_Valrinor
    {
        public int playerNoticeCount;
    }

    /// <summary>
    /// Pages with int offset and limit, the same pair that GetGuestBooksReq and GetVisitHistoryReq
    /// use. beforeDays is a third int sent alongside them.
    /// </summary>
    public class GetGuestBookPlayerNoticesReq : Req_Valrinor
    {
        public int offset;

        public int limit;

        public int beforeDays;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBookPlayerNotices";
            }
        }
    }

    public class GetGuestBookPlayerNoticesRes : Res_Valrinor
    {
        public List<PlayerNotice> playerNotices;
    }

    /// <summary>
    /// Fetches one GuestBook by string id. GetGuestNoticeReq instead takes a hostId, yet its reply
    /// holds the same single GuestBook type.
    /// </summary>
    public class GetGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBook";
            }
        }
    }

    public class GetGuestBookRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }

    /// <summary>
    /// Lists guestbook entries for the string hostId, paged by offset and limit. Unset, both are 0.
    /// </summary>
    public class GetGuestBooksReq : Req_Valrinor
    {
        public string hostId;

        public int offset;

        public int limit;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBooks";
            }
        }
    }

    public class GetGuestBooksRes : Res_Valrinor
    {
        public List<GuestBook> guestBooks;
    }

    public class GetGuestNoticeReq : Req_Valrinor
    {
        public string hostId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestNotice";
            }
        }
    }

    public class GetGuestNoticeRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }

    /// <summary>
    /// Carries no fields. Its reply returns count as an int.
    /// </summary>
    public class GetUnreadCountReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getUnreadCount";
            }
        }
    }

    public class GetUnreadCountRes : Res_Valrinor
    {
        public int count;
    }

    /// <summary>
    /// noticeType is a string rather than an enum like DoQuestReq.Type, so the compiler accepts any
    /// value. Both sender and receiver are named by string player ids.
    /// </summary>
    public class RegisterPlayerNoticeReq : Req_Valrinor
    {
        public string toPlayerId;

        public string noticeType;

        public string fromPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/registerPlayerNotice";
            }
        }
    }

    /// <summary>
    /// Declares no fields of its own, so a caller gets only what Res_Valrinor holds.
    /// </summary>
    public class RegisterPlayerNoticeRes : Res_Valrinor
    {
    }
    
    /// <summary>
    /// Takes only guestBookId, with no comment id, so the entry's id is the only key it passes.
    /// </summary>
    public class RemoveGuestBookCommentReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/removeGuestBookComment";
            }
        }
    }

    public class RemoveGuestBookCommentRes : Res_Valrinor
    {
    }

    public class RemoveGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/removeGuestBook";
            }
        }
    }

    public class RemoveGuestBookRes : Res_Valrinor
    {
    }

    public class ReportGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/reportGuestBook";
            }
        }
    }

    /// <summary>
    /// Sends the comment text as a string together with the entry's guestBookId. The reply returns
    /// the whole GuestBook rather than the comment alone.
    /// </summary>
    public class WriteGuestBookCommentReq : Req_Valrinor
    {
        public string guestBookId;

        public string comment;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/writeGuestBookComment";
            }
        }
    }

    public class WriteGuestBookCommentRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }

    /// <summary>
    /// Unlike the guestbook requests above, its Url uses the myhome_game scheme under the timeline
    /// path. Alongside hostId, guestId and content, it sends type as a string and nickname and
    /// level.
    /// </summary>
    public class WriteGuestBookReq : Req_Valrinor
    {
        public string hostId;

        public string guestId;

        public string content;

        public string type;

        public string nickname;

        public int level;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/timeline/writeGuestBook";
            }
        }
    }

    /// <summary>
    /// Returns a single GuestBook, the same type as GetGuestBookRes, GetGuestNoticeRes and
    /// WriteGuestBookCommentRes.
    /// </summary>
    public class WriteGuestBookRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }

    /// <summary>
    /// dyeColorA is a bool, so the request can express exactly two cases. The dressroom item is
    /// addressed by a long id and the dye item by an int id.
    /// </summary>
    public class ItemChangeColorReq : Req_Valrinor
    {
        public int dyeItemId;

        public long dressroomItemId;

        public bool dyeColorA;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/item/change/color";
            }
        }
    }

    /// <summary>
    /// Echoes all three request fields unchanged in name and type and adds colorId as an int.
    /// </summary>
    public class ItemChangeColorRes : Res_Valrinor
    {
        public int dyeItemId;

        public long dressroomItemId;

        public bool dyeColorA;

        public int colorId;
    }

    public class GetLoadingImageReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/loading/getImages";
            }
        }
    }

    /// <summary>
    /// Returns two independent lists, images and articles. Either may hold a different number of
    /// entries.
    /// </summary>
    public class GetLoadingImageRes : Res_Valrinor
    {
        public List<LoadingImage> loadingImages;

        public List<LoadingArticle> loadingArticles;
    }

    /// <summary>
    /// Names one message by string id together with an int itemId and amount.
    /// </summary>
    public class GetAttachedBenefitReq : Req_Valrinor
    {
        public string messageId;

        public int itemId;

        public int amount;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/messageBox/getAttachedBenefit";
            }
        }
    }

    /// <summary>
    /// Adds items through plain dictionaries keyed int for stack items and long for dressroom
    /// items, not ModifiedInfo sets. The money field here is named userMoney, as in BuyCashGoodsRes
    /// and IapConfirmRes, while most other replies use money.
    /// </summary>
    public class GetAttachedBenefitRes : Res_Valrinor
    {
        public AttachedBenefit attachedBenefit;

        public UserMoney userMoney;

        public int userExp;

        public int userLevel;

        public Dictionary<int, UserStackItem> additionalUserStackItem;

        public Dictionary<long, UserDressroomItem> additionalUserDressroomItem;
    }

    /// <summary>
    /// Holds the same three values as GetAttachedBenefitReq, each turned into an array: messageIds
    /// as string[], itemIds as int[] and amouunts as int[].
    /// </summary>
    public class GetAttachedBenefitsReq : Req_Valrinor
    {
        public string[] messageIds;

        public int[] itemIds;

        public int[] amouunts;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/messageBox/getAttachedBenefits";
            }
        }
    }

    /// <summary>
    /// Holds the same fields as GetAttachedBenefitRes, with the single benefit replaced by a list
    /// and failedMessageIds added as a list of string message ids.
    /// </summary>
    public class GetAttachedBenefitsRes : Res_Valrinor
    {
        public List<AttachedBenefit> attachedBenefits;

        public List<string> failedMessageIds;

        public UserMoney userMoney;

        public int userExp;

        public int userLevel;

        public Dictionary<int, UserStackItem> additionalUserStackItem;

        public Dictionary<long, UserDressroomItem> additionalUserDressroomItem;
    }

    public class GetSimpleNoticeReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/notice/simple/get";
            }
        }
    }

    /// <summary>
    /// Holds two separate SimpleNotice values, immediatelyNotice and scheduledNotice, in one reply.
    /// </summary>
    public class GetSimpleNoticeRes : Res_Valrinor
    {
        public SimpleNotice immediatelyNotice;

        public SimpleNotice scheduledNotice;
    }

    public class CheckInGamePromotionReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/promotion/checkInGamePromotion";
            }
        }
    }

    /// <summary>
    /// rewards and dailyRewardHistory share the UserPromotionHistory type, while dailyRewardMaster
    /// uses PromotionReward, the same type as inviteFriendRewardMaster below.
    /// </summary>
    public class CheckInGamePromotionRes : Res_Valrinor
    {
        public List<UserPromotionHistory> rewards;

        public List<UserPromotionHistory> dailyRewardHistory;

        public List<PromotionReward> dailyRewardMaster;
    }

    public class CheckInviteFriendPromotionReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/promotion/checkInviteFriendPromotion";
            }
        }
    }

    /// <summary>
    /// invitingCount is a long here and in GetInviteFriendPromotionRes. reward is a single
    /// UserPromotionHistory, not a list.
    /// </summary>
    public class CheckInviteFriendPromotionRes : Res_Valrinor
    {
        public UserPromotionHistory reward;

        public long invitingCount;
    }

    public class GetInviteFriendPromotionReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/promotion/getInviteFriendPromotion";
            }
        }
    }

    public class GetInviteFriendPromotionRes : Res_Valrinor
    {
        public List<PromotionReward> inviteFriendRewardMaster;

        public long invitingCount;
    }

    /// <summary>
    /// Gsm_Valrinor types are pushed messages, not replies. None of them overrides Url.
    /// </summary>
    public class AddedUserQuestGsm : Gsm_Valrinor
    {
        /// <summary>
        /// Keyed by int, the same type as the questId that every quest request sends.
        /// </summary>
        public Dictionary<int, UserQuest> addedUserQuests;
    }

    public class CompleteQuestStepUsingMoneyReq : Req_Valrinor
    {
        public int questId;

        public int questStepId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/quest/completeQuestStepUsingMoney";
            }
        }
    }

    /// <summary>
    /// feeAmount is a long, while priceType stays an int, as in OpenZoneReq.
    /// </summary>
    public class CompleteQuestStepUsingMoneyRes : Res_Valrinor
    {
        public UserQuest userQuest;

        public int priceType;

        public long feeAmount;
    }

    public class DoQuestReq : Req_Valrinor
    {
        public int questId;

        /// <summary>
        /// An unset field holds Type.openLink, because that member has the value 0.
        /// </summary>
        public DoQuestReq.Type type;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/quest/doQuest";
            }
        }

        /// <summary>
        /// Members take implicit values in declaration order: openLink is 0 and showCutscene is 1.
        /// Inserting a member before showCutscene would change its number.
        /// </summary>
        public enum Type
        {
            openLink,
            showCutscene
        }
    }

    public class DoQuestRes : Res_Valrinor
    {
        public int questId;
    }

    public class FinishQuestReq : Req_Valrinor
    {
        public int questId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/quest/finish";
            }
        }
    }

    /// <summary>
    /// Names the quest finishedQuestId rather than questId. Removed dressroom items come back as
    /// long ids, and stack items as an int-to-int map.
    /// </summary>
    public class FinishQuestRes : Res_Valrinor
    {
        public int finishedQuestId;

        public List<GivenReward> givenRewards;

        public List<long> deletedDressroomItems;

        public Dictionary<int, int> subratedUserStackItems;
    }

    public class ReadQuestReq : Req_Valrinor
    {
        public int questId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/quest/readQuest";
            }
        }
    }

    public class ReadQuestRes : Res_Valrinor
    {
        public int questId;
    }

    public class ResetQuestReq : Req_Valrinor
    {
        public int questId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/quest/resetQuest";
            }
        }
    }

    public class ResetQuestRes : Res_Valrinor
    {
        public int questId;
    }

    /// <summary>
    /// Holds blockerIds, a different list from blockingIds in BlockingIdsGsm. Both are lists of
    /// string player ids.
    /// </summary>
    public class BlockerIdsGsm : Gsm_Valrinor
    {
        public List<string> blockerIds;
    }

    public class BlockingIdsGsm : Gsm_Valrinor
    {
        public List<string> blockingIds;
    }

    public class FoodInfosGsm : Gsm_Valrinor
    {
        public List<UserFoodTableEx> foodInfos;
    }

    /// <summary>
    /// Carries npcs and friendInfos with the same names and List&lt;FriendInfo&gt; type as the
    /// fields in LoginRes.
    /// </summary>
    public class FriendInfosGsm : Gsm_Valrinor
    {
        public List<FriendInfo> npcs;

        public List<FriendInfo> friendInfos;
    }

    /// <summary>
    /// Uses the same Dictionary&lt;int, int&gt; type as goodsDiscountRateInfo in LoginRes and
    /// GetGoodsDiscountRateRes.
    /// </summary>
    public class GoodsDiscountRateInfoGsm : Gsm_Valrinor
    {
        public Dictionary<int, int> goodsDiscountRateInfo;
    }

    public class GuestBookInfoGsm : Gsm_Valrinor
    {
        public List<GuestBook> recentGuestBooks;
    }

    /// <summary>
    /// Names one player by string id and holds nothing else.
    /// </summary>
    public class KickOldUserGsm : Gsm_Valrinor
    {
        public string playerId;
    }

    /// <summary>
    /// Sends the same four strings as LoginReq plus deviceId.
    /// </summary>
    public class Login2Req : Req_Valrinor
    {
        public string gameVer;

        public string os;

        public string osVer;

        public string deviceToken;

        public string deviceId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/session/login2";
            }
        }
    }

    /// <summary>
    /// Holds a subset of LoginRes fields plus gmPopUpInducingPurchaseList. Social, shop, food,
    /// achievement and tutorial data that LoginRes returns are not fields here.
    /// </summary>
    public class Login2Res : Res_Valrinor
    {
        public GmAdminCode gmAdminCode;

        public List<GmPopUpInducingPurchase> gmPopUpInducingPurchaseList;

        public List<PeriodicEvent> periodicQuests;

        public List<PeriodicEvent> periodicAchievements;

        /// <summary>
        /// dailyReset is a bool and intervalNextDailyReset a long, in both login replies.
        /// </summary>
        public bool dailyReset;

        public long intervalNextDailyReset;

        public UserInfo userInfo;

        public UserFieldData userFieldData;
    }

    /// <summary>
    /// Carries no fields, and LoginExtraRes declares none either.
    /// </summary>
    public class LoginExtraReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/session/loginExtra";
            }
        }
    }

    public class LoginExtraRes : Res_Valrinor
    {
    }

    public class LoginReq : Req_Valrinor
    {
        public string gameVer;

        public string os;

        public string osVer;

        public string deviceToken;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/session/login";
            }
        }
    }

    /// <summary>
    /// Several fields that this reply holds and Login2Res does not also appear, with the same name
    /// and type, in Gsm_Valrinor types here: blockingIds, friendInfos, npcs, sales,
    /// goodsDiscountRateInfo, foodInfos, userAchievementInfo and userTutorials.
    /// </summary>
    public class LoginRes : Res_Valrinor
    {
        public GmAdminCode gmAdminCode;

        public List<PeriodicEvent> periodicQuests;

        public List<PeriodicEvent> periodicAchievements;

        public long intervalNextDailyReset;

        public UserInfo userInfo;

        public UserFieldData userFieldData;

        public List<string> blockingIds;

        public List<FriendInfo> friendInfos;

        public List<FriendInfo> npcs;

        public bool dailyReset;

        public List<UserPlayerRequest> myRequests;

        public List<UserPlayerRequest> friendRequests;

        public List<UserNpcRequest> npcRequests;

        public List<UserMarketSale> sales;

        public Dictionary<int, int> goodsDiscountRateInfo;

        public List<UserFoodTableEx> foodInfos;

        public UserAchievementInfo userAchievementInfo;

        public List<UserTutorial> userTutorials;
    }

    public class TimelineInfoGsm : Gsm_Valrinor
    {
        public LoginInfo loginInfo;
    }

    public class UserAchievementInfoGsm : Gsm_Valrinor
    {
        public UserAchievementInfo userAchievementInfo;
    }

    public class UserMarketSalesGsm : Gsm_Valrinor
    {
        public List<UserMarketSale> sales;
    }

    public class UserRequestResultGsm : Gsm_Valrinor
    {
        public UserRequestResult userRequestResult;
    }

    public class UserTutorialsGsm : Gsm_Valrinor
    {
        public List<UserTutorial> userTutorials;
    }


    /// <summary>
    /// Sends no itemId, yet BuyCashGoodsRes returns one alongside shopId. itemValue is an int and
    /// totalItemPrice a long.
    /// </summary>
    public class BuyCashGoodsReq : Req_Valrinor
    {
        public int shopId;

        public int itemValue;

        public long totalItemPrice;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/buy/cashGoods";
            }
        }
    }

    public class BuyCashGoodsRes : Res_Valrinor
    {
        public int shopId;

        public int itemId;

        public UserMoney userMoney;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }

    /// <summary>
    /// Beyond shop, item and price, it carries placement data: fieldId, zoneId, the long parentId,
    /// the int posX and posY, isFlip and buyPlaceType. Any of these left unset go as 0 or false.
    /// </summary>
    public class BuyGoodsReq : Req_Valrinor
    {
        public int shopId;

        public int itemId;

        public int itemValue;

        public long totalItemPrice;

        public int fieldId;

        public int zoneId;

        public long parentId;

        public int posX;

        public int posY;

        public bool isFlip;

        public int buyPlaceType;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/buy/goods";
            }
        }
    }

    /// <summary>
    /// Each result is a single object, not a list or change set. Here stackItemInventory is one
    /// UserStackItem, unlike the ModifiedInfo of the same name in other replies.
    /// </summary>
    public class BuyGoodsRes : Res_Valrinor
    {
        public int shopId;

        public UserMoney money;

        public DecoInfo decoInfo;

        public UserNpcShopItem npcShopItem;

        public UserStackItem stackItemInventory;

        public UserDressroomItem dressroomItem;

        public UserFieldObject fieldObject;
    }

    public class BuySetGoodsReq : Req_Valrinor
    {
        public int shopSetId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/buy/setgoods";
            }
        }
    }

    /// <summary>
    /// Returns lists of stack items and dressroom items, unlike the single objects of BuyGoodsRes.
    /// </summary>
    public class BuySetGoodsRes : Res_Valrinor
    {
        public List<UserStackItem> inventoryItems;

        public List<UserDressroomItem> dressroomItems;

        public UserMoney money;
    }

    public class GetGoodsDiscountRateReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/get/goodsDiscountRate";
            }
        }
    }

    public class GetGoodsDiscountRateRes : Res_Valrinor
    {
        public Dictionary<int, int> goodsDiscountRateInfo;
    }

    /// <summary>
    /// isForceUpdate is a bool that defaults to false when unset.
    /// </summary>
    public class GetNpcShopGoodsReq : Req_Valrinor
    {
        public bool isForceUpdate;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/get/npcshopgoods";
            }
        }
    }

    public class GetNpcShopGoodsRes : Res_Valrinor
    {
        public UserMoney money;

        public List<UserNpcShopItem> npcShopItems;
    }

    public class GetSetGoodsReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/get/setgoods";
            }
        }
    }

    public class GetSetGoodsRes : Res_Valrinor
    {
        public List<UserShopSetItem> shopSetItems;

        public List<UserShopSetInfo> shopSetInfos;
    }

    /// <summary>
    /// developerPayload appears in IapPrepareRes, IapConfirmReq, IapConfirmRes and here, each time
    /// as a string.
    /// </summary>
    public class IapCancelReq : Req_Valrinor
    {
        public string developerPayload;

        public string reasonMsg;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/iap/cancel";
            }
        }
    }

    public class IapCancelRes : Res_Valrinor
    {
    }

    /// <summary>
    /// storeTxTime is a long, and store receipt data is passed as strings: purchaseData,
    /// dataSignature, receiptData and orderToken.
    /// </summary>
    public class IapConfirmReq : Req_Valrinor
    {
        public int shopType;

        public int cashId;

        public string storeTxId;

        public long storeTxTime;

        public string deviceIp;

        public string developerPayload;

        public string purchaseData;

        public string dataSignature;

        public string receiptData;

        public string orderToken;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/iap/confirm";
            }
        }
    }

    /// <summary>
    /// Echoes developerPayload, returns item changes as ModifiedInfo sets, and adds sendPost as a
    /// bool.
    /// </summary>
    public class IapConfirmRes : Res_Valrinor
    {
        public string developerPayload;

        public UserMoney userMoney;

        public bool sendPost;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }

    /// <summary>
    /// price is a double here, while shop requests such as BuyGoodsReq send totalItemPrice as a
    /// long. currency is a string.
    /// </summary>
    public class IapPrepareReq : Req_Valrinor
    {
        public int shopType;

        public int cashId;

        public string currency;

        public double price;

        public string deviceIp;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/iap/prepare";
            }
        }
    }

    public class IapPrepareRes : Res_Valrinor
    {
        public string developerPayload;
    }

    /// <summary>
    /// Uniquely identified items travel as long ids and stack items as an int-to-int map.
    /// SellItemRes echoes both fields with the same names and types.
    /// </summary>
    public class SellItemReq : Req_Valrinor
    {
        public List<long> sellUniqItems;

        public Dictionary<int, int> sellStackItems;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/sell/item";
            }
        }
    }

    public class SellItemRes : Res_Valrinor
    {
        public UserMoney money;

        public List<long> sellUniqItems;

        public Dictionary<int, int> sellStackItems;
    }

    public class SetStockTimeOfNpcShopReq : Req_Valrinor
    {
        public int shopId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/shop/set/stocktime";
            }
        }
    }

    /// <summary>
    /// Names the shop npcShopId, while the request calls it shopId. buyTime is a long.
    /// </summary>
    public class SetStockTimeOfNpcShopRes : Res_Valrinor
    {
        public UserMoney money;

        public int npcShopId;

        public long buyTime;
    }


    public class BlockReq : Req_Valrinor
    {
        public string objectPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/block";
            }
        }
    }

    /// <summary>
    /// success and reason come back together. An unset reason holds ErrorReason.none, which is 0.
    /// </summary>
    public class BlockRes : Res_Valrinor
    {
        public bool success;

        public ErrorReason reason;

        /// <summary>
        /// none is 0 and exceedBlockCount is 1. This nested type is separate from
        /// FollowRes.ErrorReason, where 1 means exceedFollowCount.
        /// </summary>
        public enum ErrorReason
        {
            none,
            exceedBlockCount
        }
    }

    public class BlockedReq : Req_Valrinor
    {
        public string byPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/blocked";
            }
        }
    }

    public class FollowReq : Req_Valrinor
    {
        public string objectPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/follow";
            }
        }
    }

    public class FollowRes : Res_Valrinor
    {
        public bool success;

        public ErrorReason reason;

        public FriendInfo friendInfo;

        /// <summary>
        /// Values run in declaration order: none 0, exceedFollowCount 1, alreadyBlocked 2,
        /// notExisted 3.
        /// </summary>
        public enum ErrorReason
        {
            none,
            exceedFollowCount,
            alreadyBlocked,
            notExisted
        }
    }

    public class GetBlockInfosReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/getBlockInfos";
            }
        }
    }

    /// <summary>
    /// Returns UserBriefProfile entries, a different type from the UserProfile list in
    /// SearchFriendRes.
    /// </summary>
    public class GetBlockInfosRes : Res_Valrinor
    {
        public List<UserBriefProfile> briefProfiles;
    }

    public class GetFollowInfosReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/getFollowInfos";
            }
        }
    }

    public class GetFollowInfosRes : Res_Valrinor
    {
        public List<FriendInfo> friendInfos;
    }

    public class GetFriendInfoReq : Req_Valrinor
    {
        public string objectPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/getFriendInfo";
            }
        }
    }

    /// <summary>
    /// Returns the friend record, todayVisitCount as an int and equipedDressroomItems as a list of
    /// full dressroom items.
    /// </summary>
    public class GetFriendInfoRes : Res_Valrinor
    {
        public FriendInfo friendInfo;

        public int todayVisitCount;

        public List<UserDressroomItem> equipedDressroomItems;
    }

    public class GetRelationsReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/getRelations";
            }
        }
    }

    /// <summary>
    /// npcs and followInfos are lists of FriendInfo, while recommended is a single FriendInfo, the
    /// same type RecommendFollowRes returns.
    /// </summary>
    public class GetRelationsRes : Res_Valrinor
    {
        public List<FriendInfo> npcs;

        public List<FriendInfo> followInfos;

        public FriendInfo recommended;
    }

    public class GetVisitHistoryReq : Req_Valrinor
    {
        public int offset;

        public int limit;

        public string playerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/visit/historys/get";
            }
        }
    }

    /// <summary>
    /// Echoes offset and limit from the request alongside the page of UserVisitHistoryEx entries.
    /// </summary>
    public class GetVisitHistoryRes : Res_Valrinor
    {
        public int offset;

        public int limit;

        public List<UserVisitHistoryEx> historys;
    }

    public class RecommendFollowReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/recommend";
            }
        }
    }

    public class RecommendFollowRes : Res_Valrinor
    {
        public FriendInfo friendInfo;
    }

    public class SearchFriendReq : Req_Valrinor
    {
        public string nickname;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/searchFriend";
            }
        }
    }

    public class SearchFriendRes : Res_Valrinor
    {
        public List<UserProfile> userProfiles;
    }

    /// <summary>
    /// addOrSubtract is a bool, so one request type covers both directions for a single string
    /// player id.
    /// </summary>
    public class SetFavoriteFollowingReq : Req_Valrinor
    {
        public string objectPlayerId;

        public bool addOrSubtract;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/setFavoriteFollowing";
            }
        }
    }
    
    public class UnblockReq : Req_Valrinor
    {
        public string objectPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/unblock";
            }
        }
    }

    /// <summary>
    /// Mirrors BlockedReq by naming the other player byPlayerId. UnblockReq names the player
    /// objectPlayerId instead.
    /// </summary>
    public class UnblockedReq : Req_Valrinor
    {
        public string byPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/unblocked";
            }
        }
    }

    public class UnfollowReq : Req_Valrinor
    {
        public string objectPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/unfollow";
            }
        }
    }

    /// <summary>
    /// Names its target targetUserId rather than objectPlayerId, still as a string id.
    /// </summary>
    public class VisitToOtherHomeReq : Req_Valrinor
    {
        public string targetUserId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/social/visit";
            }
        }
    }
}
