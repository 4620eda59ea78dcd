/*
 * Holds server-tuned game limits and rates as public fields, one per setting, with no logic and no
 * defaults beyond C# zero values. Names stay in upper snake case. Counts and limits are ints,
 * rates are floats, and only USER_GOLD_MAX is a long, matching the long gold in UserGameData and
 * UserMoney.
 */
namespace ZenteDex.Network
{
    public class GmAdminCode
    {
        public int AMPLE_SLOT_LIMIT_COUNT;
        public bool COUPON_BTN_STATUS;
        /// <summary>
        /// The float settings here and below are kept as given; this class scales or rounds none of
        /// them.
        /// </summary>
        public float CRAFTING_PRICE_ANIMTIME_ADDRATE;
        public float CRAFTING_PRICE_MULTIVALUE_COUNT;
        public float CRAFTING_PRICE_MULTIVALUE_RATE;
        public int DAILY_FOOD_BALLOON_MAX_PER_FRIEND;
        public int DAILY_FOOD_BALLOON_MAX_TOTAL;
        public int DAILY_HEART_BALLOON_MAX_PER_FRIEND;
        public int DAILY_HEART_BALLOON_MAX_TOTAL;
        /// <summary>
        /// An int, while UserGameData.dailyResetTime is a long, so convert before comparing the
        /// two.
        /// </summary>
        public int DAILY_RESET_TIME;
        public int DEVICE_SPARE_DISC;
        public int FOOD_BALLOON_HEART_REWARD_COUNT;
        public float GOLD_CASH_EXCHANGE_RATE;
        /// <summary>
        /// A _DAY or _SECOND suffix on a name gives its unit; counts without a suffix have no unit
        /// here.
        /// </summary>
        public int GUESTBOOK_ALARM_KEEP_TIME_DAY;
        public int GUESTBOOK_BODY_TEXT_MAX;
        public int GUESTBOOK_LOADING_COUNT;
        public int GUESTBOOK_NOTICE_SLOT_MAX;
        public int GUESTBOOK_REPLY_SLOT_MAX;
        public int GUESTBOOK_REPLY_TEXT_MAX;
        public float HEART_CASH_EXCHANGE_RATE;
        public int KAKAO_INVITE_DAY_MAX;
        public int KAKAO_INVITE_EVENT_MAX;
        public int KAKAO_INVITE_WAIT_TIME_DAY;
        /// <summary>
        /// The four MARKET_ rates are floats, and no code in this class applies them to a price or
        /// fee.
        /// </summary>
        public float MARKET_CANCEL_RATE;
        public float MARKET_COMMISION_RATE;
        public float MARKET_MAX_SELL_PRICE_RATE;
        public float MARKET_MIN_SELL_PRICE_RATE;
        public int NICK_MAX_COUNT;
        public int NICK_MIN_COUNT;
        public int NPC_VISIT_MAX;
        public int NPC_VISIT_WAIT_TIME_SECOND;
        public int PLAYER_NOTICE_KEEP_TIME_DAY;
        public int POSTBOX_SLOT_MAX;
        public float REQUEST_COMMISION_RATE;
        public int REQUEST_FRIEND_LIMIT_COUNT;
        public int REQUEST_MAX_COUNT;
        public int REQUEST_MIN_COUNT;
        public float REQUEST_MIN_PRICE_RATE;
        public int REQUEST_MY_LIMIT_COUNT;
        public int REQUEST_NPC_LIMIT_COUNT;
        public int REQUEST_PASS_WAIT_TIME_CASH_PRICE;
        public int REQUEST_WAIT_TIME_SECOND;
        public int SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE;
        public int SHOPNPC_MAX_GOODS_COUNT;
        public int SQUARE_FORTUNE_ANIM_TIME;
        /// <summary>
        /// A plain int, not the Ref_PriceType type that ChangingMoneyInfo uses for its price type.
        /// </summary>
        public int SQUARE_FORTUNE_PRICE_TYPE;
        public int SQUARE_FORTUNE_PRICE_VALUE;
        public int SQUARE_FORTUNE_RESET_TIME;
        public int TIMELINE_ALARM_KEEP_TIME_DAY;
        public int TIMELINE_BODY_LOADING_COUNT;
        public int TIMELINE_BODY_TEXT_MAX;
        public int TIMELINE_HOT_HASHTAG_COUNT;
        public int TIMELINE_REPLY_LOADING_COUNT;
        public int TIMELINE_REPLY_TEXT_MAX;
        public int TODAY_VISITOR_LOADING_COUNT;
        public int USER_BLOCK_MAX;
        public int USER_FOLLOW_MAX;
        public int USER_FREE_CASH_MAX;
        public long USER_GOLD_MAX;
        public int USER_GREETING_TEXT_MAX;
        public int USER_HEART_MAX;
        public int USER_PAY_CASH_MAX;
        public int USER_PROFILE_SLOT_MAX;
        public int USER_QUIT_AND_RETURN_WAIT_TIME_DAY;
        public int USER_SLEEPING_TIME_DAY;
        public int ZONE_OPEN_CASH_RATE;
    }
}
