/*
 * Holds one shared set of game limits, rates and timings, each seeded with a default in the
 * private field initializers and read or changed through a matching pair of public members. Every
 * value lives in a readonly PropertySafe object of its type. The ...Property getter hands out that
 * object, and the plain property calls its GetValue and SetValue, so both routes work on the same
 * object. Callers reach the shared instance through Get, which creates it on first use unless
 * m_IsAllowMake is false; in that case Get logs an error and yields null. IsInstancing reports
 * whether that instance exists without creating it.
 */
using EZData;
 
/// <summary>
/// The class is not sealed, and its instance field is protected, so a subclass can read or reassign
/// the shared instance. The public constructor also allows extra instances, and Get never returns
/// those.
/// </summary>
public class RsServerConstants : EZData.Context
{
	// gameFeed.type of an article shared from another (Ref_GameFeed.SHARE)
	public enum eArticleType { SHARE = 12 }

	/// <summary>
	/// Stays null until Get first builds an instance. IsInstancing reads it without ever assigning
	/// it, so checking it has no side effect.
	/// </summary>
	protected static RsServerConstants m_Instance;
	
	  #region Property

   	/// <summary>
   	/// Every setting below repeats this two-member shape. This getter returns the readonly backing
   	/// object itself, so code that keeps the object works with the same one the plain accessor
   	/// reads and writes.
   	/// </summary>
   	public PropertySafeInt DAILY_RESET_TIMEProperty       { get { return _privateDAILY_RESET_TIMEProperty;       } }
	/// <summary>
	/// Plain int view of the same setting, which goes straight to DAILY_RESET_TIMEProperty. The
	/// accessor adds no range check of its own, so the default of 5 from the private data holds
	/// until some code calls the setter.
	/// </summary>
	public int DAILY_RESET_TIME
	{
		get { return DAILY_RESET_TIMEProperty.GetValue();  }
		set { DAILY_RESET_TIMEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Like every ...Property getter here, it only returns the field and never allocates. Repeated
   	/// calls yield the same object for the life of the instance, because the field is readonly.
   	/// </summary>
   	public PropertySafeInt USER_HEART_MAXProperty       { get { return _privateUSER_HEART_MAXProperty;       } }
	public int USER_HEART_MAX
	{
		get { return USER_HEART_MAXProperty.GetValue();  }
		set { USER_HEART_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// This is the only Int64-backed setting. Its default of 9,000,000,000,000,000,000 is far above
   	/// int.MaxValue (2,147,483,647), so an int property could not hold it.
   	/// </summary>
   	public PropertySafeInt64 USER_GOLD_MAXProperty       { get { return _privateUSER_GOLD_MAXProperty;       } }
	/// <summary>
	/// Reads and writes are long. Code that copies this value into an int must cast it, and for the
	/// default the cast would not preserve the value.
	/// </summary>
	public long USER_GOLD_MAX
	{
		get { return USER_GOLD_MAXProperty.GetValue();  }
		set { USER_GOLD_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Stays int even though its default of 2,000,000,000 sits only 147,483,647 below int.MaxValue.
   	/// In C#'s default unchecked arithmetic, adding more than that headroom to the maximum wraps to
   	/// a negative number.
   	/// </summary>
   	public PropertySafeInt USER_FREE_CASH_MAXProperty       { get { return _privateUSER_FREE_CASH_MAXProperty;       } }
	public int USER_FREE_CASH_MAX
	{
		get { return USER_FREE_CASH_MAXProperty.GetValue();  }
		set { USER_FREE_CASH_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Same int type and the same 2,000,000,000 default as USER_FREE_CASH_MAX, with the same
   	/// 147,483,647 of headroom below int.MaxValue. The two are separate objects, so setting one
   	/// leaves the other unchanged.
   	/// </summary>
   	public PropertySafeInt USER_PAY_CASH_MAXProperty       { get { return _privateUSER_PAY_CASH_MAXProperty;       } }
	public int USER_PAY_CASH_MAX
	{
		get { return USER_PAY_CASH_MAXProperty.GetValue();  }
		set { USER_PAY_CASH_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// This is the only bool setting in the class. Its accessor pair follows the same pattern with
   	/// PropertySafeBool, and it starts as false.
   	/// </summary>
   	public PropertySafeBool COUPON_BTN_STATUSProperty       { get { return _privateCOUPON_BTN_STATUSProperty;       } }
	public bool COUPON_BTN_STATUS
	{
		get { return COUPON_BTN_STATUSProperty.GetValue();  }
		set { COUPON_BTN_STATUSProperty.SetValue( value ); }
	}
   	public PropertySafeInt POSTBOX_SLOT_MAXProperty       { get { return _privatePOSTBOX_SLOT_MAXProperty;       } }
	public int POSTBOX_SLOT_MAX
	{
		get { return POSTBOX_SLOT_MAXProperty.GetValue();  }
		set { POSTBOX_SLOT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt AMPLE_SLOT_LIMIT_COUNTProperty       { get { return _privateAMPLE_SLOT_LIMIT_COUNTProperty;       } }
	public int AMPLE_SLOT_LIMIT_COUNT
	{
		get { return AMPLE_SLOT_LIMIT_COUNTProperty.GetValue();  }
		set { AMPLE_SLOT_LIMIT_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_PROFILE_SLOT_MAXProperty       { get { return _privateUSER_PROFILE_SLOT_MAXProperty;       } }
	public int USER_PROFILE_SLOT_MAX
	{
		get { return USER_PROFILE_SLOT_MAXProperty.GetValue();  }
		set { USER_PROFILE_SLOT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_SLEEPING_TIME_DAYProperty       { get { return _privateUSER_SLEEPING_TIME_DAYProperty;       } }
	public int USER_SLEEPING_TIME_DAY
	{
		get { return USER_SLEEPING_TIME_DAYProperty.GetValue();  }
		set { USER_SLEEPING_TIME_DAYProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Paired with NICK_MAX_COUNT below, with defaults of 2 and 10. The two setters are independent
   	/// and never compare the values, so keeping the minimum at or below the maximum is up to
   	/// whatever code assigns them.
   	/// </summary>
   	public PropertySafeInt NICK_MIN_COUNTProperty       { get { return _privateNICK_MIN_COUNTProperty;       } }
	public int NICK_MIN_COUNT
	{
		get { return NICK_MIN_COUNTProperty.GetValue();  }
		set { NICK_MIN_COUNTProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// With the defaults, 2 &lt;= 10 holds. Assigning 1 here while the minimum is 2 would leave an
   	/// empty range that nothing in this class rejects.
   	/// </summary>
   	public PropertySafeInt NICK_MAX_COUNTProperty       { get { return _privateNICK_MAX_COUNTProperty;       } }
	public int NICK_MAX_COUNT
	{
		get { return NICK_MAX_COUNTProperty.GetValue();  }
		set { NICK_MAX_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_GREETING_TEXT_MAXProperty       { get { return _privateUSER_GREETING_TEXT_MAXProperty;       } }
	public int USER_GREETING_TEXT_MAX
	{
		get { return USER_GREETING_TEXT_MAXProperty.GetValue();  }
		set { USER_GREETING_TEXT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_BODY_TEXT_MAXProperty       { get { return _privateTIMELINE_BODY_TEXT_MAXProperty;       } }
	public int TIMELINE_BODY_TEXT_MAX
	{
		get { return TIMELINE_BODY_TEXT_MAXProperty.GetValue();  }
		set { TIMELINE_BODY_TEXT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_REPLY_TEXT_MAXProperty       { get { return _privateTIMELINE_REPLY_TEXT_MAXProperty;       } }
	public int TIMELINE_REPLY_TEXT_MAX
	{
		get { return TIMELINE_REPLY_TEXT_MAXProperty.GetValue();  }
		set { TIMELINE_REPLY_TEXT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_BODY_LOADING_COUNTProperty       { get { return _privateTIMELINE_BODY_LOADING_COUNTProperty;       } }
	public int TIMELINE_BODY_LOADING_COUNT
	{
		get { return TIMELINE_BODY_LOADING_COUNTProperty.GetValue();  }
		set { TIMELINE_BODY_LOADING_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_REPLY_LOADING_COUNTProperty       { get { return _privateTIMELINE_REPLY_LOADING_COUNTProperty;       } }
	public int TIMELINE_REPLY_LOADING_COUNT
	{
		get { return TIMELINE_REPLY_LOADING_COUNTProperty.GetValue();  }
		set { TIMELINE_REPLY_LOADING_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_ALARM_KEEP_TIME_DAYProperty       { get { return _privateTIMELINE_ALARM_KEEP_TIME_DAYProperty;       } }
	public int TIMELINE_ALARM_KEEP_TIME_DAY
	{
		get { return TIMELINE_ALARM_KEEP_TIME_DAYProperty.GetValue();  }
		set { TIMELINE_ALARM_KEEP_TIME_DAYProperty.SetValue( value ); }
	}
   	public PropertySafeInt GUESTBOOK_BODY_TEXT_MAXProperty       { get { return _privateGUESTBOOK_BODY_TEXT_MAXProperty;       } }
	public int GUESTBOOK_BODY_TEXT_MAX
	{
		get { return GUESTBOOK_BODY_TEXT_MAXProperty.GetValue();  }
		set { GUESTBOOK_BODY_TEXT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt GUESTBOOK_REPLY_TEXT_MAXProperty       { get { return _privateGUESTBOOK_REPLY_TEXT_MAXProperty;       } }
	public int GUESTBOOK_REPLY_TEXT_MAX
	{
		get { return GUESTBOOK_REPLY_TEXT_MAXProperty.GetValue();  }
		set { GUESTBOOK_REPLY_TEXT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt GUESTBOOK_LOADING_COUNTProperty       { get { return _privateGUESTBOOK_LOADING_COUNTProperty;       } }
	public int GUESTBOOK_LOADING_COUNT
	{
		get { return GUESTBOOK_LOADING_COUNTProperty.GetValue();  }
		set { GUESTBOOK_LOADING_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt GUESTBOOK_ALARM_KEEP_TIME_DAYProperty       { get { return _privateGUESTBOOK_ALARM_KEEP_TIME_DAYProperty;       } }
	public int GUESTBOOK_ALARM_KEEP_TIME_DAY
	{
		get { return GUESTBOOK_ALARM_KEEP_TIME_DAYProperty.GetValue();  }
		set { GUESTBOOK_ALARM_KEEP_TIME_DAYProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Slot limits such as this one default to 1, as GUESTBOOK_NOTICE_SLOT_MAX does. A caller that
   	/// treats a limit as a count of allowed items gets exactly one at the default.
   	/// </summary>
   	public PropertySafeInt GUESTBOOK_REPLY_SLOT_MAXProperty       { get { return _privateGUESTBOOK_REPLY_SLOT_MAXProperty;       } }
	public int GUESTBOOK_REPLY_SLOT_MAX
	{
		get { return GUESTBOOK_REPLY_SLOT_MAXProperty.GetValue();  }
		set { GUESTBOOK_REPLY_SLOT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt GUESTBOOK_NOTICE_SLOT_MAXProperty       { get { return _privateGUESTBOOK_NOTICE_SLOT_MAXProperty;       } }
	public int GUESTBOOK_NOTICE_SLOT_MAX
	{
		get { return GUESTBOOK_NOTICE_SLOT_MAXProperty.GetValue();  }
		set { GUESTBOOK_NOTICE_SLOT_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_FOLLOW_MAXProperty       { get { return _privateUSER_FOLLOW_MAXProperty;       } }
	public int USER_FOLLOW_MAX
	{
		get { return USER_FOLLOW_MAXProperty.GetValue();  }
		set { USER_FOLLOW_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_BLOCK_MAXProperty       { get { return _privateUSER_BLOCK_MAXProperty;       } }
	public int USER_BLOCK_MAX
	{
		get { return USER_BLOCK_MAXProperty.GetValue();  }
		set { USER_BLOCK_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty       { get { return _privateUSER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty;       } }
	public int USER_QUIT_AND_RETURN_WAIT_TIME_DAY
	{
		get { return USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty.GetValue();  }
		set { USER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty.SetValue( value ); }
	}
   	public PropertySafeInt KAKAO_INVITE_WAIT_TIME_DAYProperty       { get { return _privateKAKAO_INVITE_WAIT_TIME_DAYProperty;       } }
	public int KAKAO_INVITE_WAIT_TIME_DAY
	{
		get { return KAKAO_INVITE_WAIT_TIME_DAYProperty.GetValue();  }
		set { KAKAO_INVITE_WAIT_TIME_DAYProperty.SetValue( value ); }
	}
   	public PropertySafeInt KAKAO_INVITE_DAY_MAXProperty       { get { return _privateKAKAO_INVITE_DAY_MAXProperty;       } }
	public int KAKAO_INVITE_DAY_MAX
	{
		get { return KAKAO_INVITE_DAY_MAXProperty.GetValue();  }
		set { KAKAO_INVITE_DAY_MAXProperty.SetValue( value ); }
	}
   	public PropertySafeInt KAKAO_INVITE_EVENT_MAXProperty       { get { return _privateKAKAO_INVITE_EVENT_MAXProperty;       } }
	public int KAKAO_INVITE_EVENT_MAX
	{
		get { return KAKAO_INVITE_EVENT_MAXProperty.GetValue();  }
		set { KAKAO_INVITE_EVENT_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Works together with DAILY_HEART_BALLOON_MAX_TOTAL only by arithmetic on the defaults. A
   	/// total of 150 at 3 per friend is used up after 150 / 3 = 50 friends, and no code here links
   	/// the two.
   	/// </summary>
   	public PropertySafeInt DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty       { get { return _privateDAILY_HEART_BALLOON_MAX_PER_FRIENDProperty;       } }
	public int DAILY_HEART_BALLOON_MAX_PER_FRIEND
	{
		get { return DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty.GetValue();  }
		set { DAILY_HEART_BALLOON_MAX_PER_FRIENDProperty.SetValue( value ); }
	}
   	public PropertySafeInt DAILY_HEART_BALLOON_MAX_TOTALProperty       { get { return _privateDAILY_HEART_BALLOON_MAX_TOTALProperty;       } }
	public int DAILY_HEART_BALLOON_MAX_TOTAL
	{
		get { return DAILY_HEART_BALLOON_MAX_TOTALProperty.GetValue();  }
		set { DAILY_HEART_BALLOON_MAX_TOTALProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The food limits follow the same shape as the heart limits. A total of 50 at 1 per friend
   	/// runs out after 50 friends, and changing either value leaves the other untouched.
   	/// </summary>
   	public PropertySafeInt DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty       { get { return _privateDAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty;       } }
	public int DAILY_FOOD_BALLOON_MAX_PER_FRIEND
	{
		get { return DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty.GetValue();  }
		set { DAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty.SetValue( value ); }
	}
   	public PropertySafeInt DAILY_FOOD_BALLOON_MAX_TOTALProperty       { get { return _privateDAILY_FOOD_BALLOON_MAX_TOTALProperty;       } }
	public int DAILY_FOOD_BALLOON_MAX_TOTAL
	{
		get { return DAILY_FOOD_BALLOON_MAX_TOTALProperty.GetValue();  }
		set { DAILY_FOOD_BALLOON_MAX_TOTALProperty.SetValue( value ); }
	}
   	public PropertySafeInt FOOD_BALLOON_HEART_REWARD_COUNTProperty       { get { return _privateFOOD_BALLOON_HEART_REWARD_COUNTProperty;       } }
	public int FOOD_BALLOON_HEART_REWARD_COUNT
	{
		get { return FOOD_BALLOON_HEART_REWARD_COUNTProperty.GetValue();  }
		set { FOOD_BALLOON_HEART_REWARD_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt REQUEST_MY_LIMIT_COUNTProperty       { get { return _privateREQUEST_MY_LIMIT_COUNTProperty;       } }
	public int REQUEST_MY_LIMIT_COUNT
	{
		get { return REQUEST_MY_LIMIT_COUNTProperty.GetValue();  }
		set { REQUEST_MY_LIMIT_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt REQUEST_NPC_LIMIT_COUNTProperty       { get { return _privateREQUEST_NPC_LIMIT_COUNTProperty;       } }
	public int REQUEST_NPC_LIMIT_COUNT
	{
		get { return REQUEST_NPC_LIMIT_COUNTProperty.GetValue();  }
		set { REQUEST_NPC_LIMIT_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt REQUEST_FRIEND_LIMIT_COUNTProperty       { get { return _privateREQUEST_FRIEND_LIMIT_COUNTProperty;       } }
	public int REQUEST_FRIEND_LIMIT_COUNT
	{
		get { return REQUEST_FRIEND_LIMIT_COUNTProperty.GetValue();  }
		set { REQUEST_FRIEND_LIMIT_COUNTProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The value is an int count of seconds. The default of 600 is 600 / 60 = 10 minutes.
   	/// </summary>
   	public PropertySafeInt REQUEST_WAIT_TIME_SECONDProperty       { get { return _privateREQUEST_WAIT_TIME_SECONDProperty;       } }
	public int REQUEST_WAIT_TIME_SECOND
	{
		get { return REQUEST_WAIT_TIME_SECONDProperty.GetValue();  }
		set { REQUEST_WAIT_TIME_SECONDProperty.SetValue( value ); }
	}
   	public PropertySafeInt REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty       { get { return _privateREQUEST_PASS_WAIT_TIME_CASH_PRICEProperty;       } }
	public int REQUEST_PASS_WAIT_TIME_CASH_PRICE
	{
		get { return REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty.GetValue();  }
		set { REQUEST_PASS_WAIT_TIME_CASH_PRICEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Paired with REQUEST_MAX_COUNT, with defaults of 1 and 10. As with the nickname pair, neither
   	/// setter checks the other value.
   	/// </summary>
   	public PropertySafeInt REQUEST_MIN_COUNTProperty       { get { return _privateREQUEST_MIN_COUNTProperty;       } }
	public int REQUEST_MIN_COUNT
	{
		get { return REQUEST_MIN_COUNTProperty.GetValue();  }
		set { REQUEST_MIN_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt REQUEST_MAX_COUNTProperty       { get { return _privateREQUEST_MAX_COUNTProperty;       } }
	public int REQUEST_MAX_COUNT
	{
		get { return REQUEST_MAX_COUNTProperty.GetValue();  }
		set { REQUEST_MAX_COUNTProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The float settings from here on use PropertySafeFloat, so callers get float precision, not
   	/// exact decimals.
   	/// </summary>
   	public PropertySafeFloat REQUEST_MIN_PRICE_RATEProperty       { get { return _privateREQUEST_MIN_PRICE_RATEProperty;       } }
	public float REQUEST_MIN_PRICE_RATE
	{
		get { return REQUEST_MIN_PRICE_RATEProperty.GetValue();  }
		set { REQUEST_MIN_PRICE_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeFloat REQUEST_COMMISION_RATEProperty       { get { return _privateREQUEST_COMMISION_RATEProperty;       } }
	public float REQUEST_COMMISION_RATE
	{
		get { return REQUEST_COMMISION_RATEProperty.GetValue();  }
		set { REQUEST_COMMISION_RATEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The default of 1.111f is not exactly representable as a float and is stored as the nearest
   	/// float value. Exact equality comparisons against a decimal 1.111 computed elsewhere can
   	/// therefore fail.
   	/// </summary>
   	public PropertySafeFloat MARKET_MIN_SELL_PRICE_RATEProperty       { get { return _privateMARKET_MIN_SELL_PRICE_RATEProperty;       } }
	public float MARKET_MIN_SELL_PRICE_RATE
	{
		get { return MARKET_MIN_SELL_PRICE_RATEProperty.GetValue();  }
		set { MARKET_MIN_SELL_PRICE_RATEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Upper partner of MARKET_MIN_SELL_PRICE_RATE, with defaults of 10f and 1.111f. That gives 10
   	/// / 1.111 ≈ 9 between them, and the setters do not keep the minimum below the maximum.
   	/// </summary>
   	public PropertySafeFloat MARKET_MAX_SELL_PRICE_RATEProperty       { get { return _privateMARKET_MAX_SELL_PRICE_RATEProperty;       } }
	public float MARKET_MAX_SELL_PRICE_RATE
	{
		get { return MARKET_MAX_SELL_PRICE_RATEProperty.GetValue();  }
		set { MARKET_MAX_SELL_PRICE_RATEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Defaults to 0.1f, and MARKET_CANCEL_RATE defaults to 0.05f. As plain factors, 1,000 × 0.1 =
   	/// 100 and 1,000 × 0.05 = 50, before any float rounding.
   	/// </summary>
   	public PropertySafeFloat MARKET_COMMISION_RATEProperty       { get { return _privateMARKET_COMMISION_RATEProperty;       } }
	public float MARKET_COMMISION_RATE
	{
		get { return MARKET_COMMISION_RATEProperty.GetValue();  }
		set { MARKET_COMMISION_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeFloat MARKET_CANCEL_RATEProperty       { get { return _privateMARKET_CANCEL_RATEProperty;       } }
	public float MARKET_CANCEL_RATE
	{
		get { return MARKET_CANCEL_RATEProperty.GetValue();  }
		set { MARKET_CANCEL_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeInt SHOPNPC_MAX_GOODS_COUNTProperty       { get { return _privateSHOPNPC_MAX_GOODS_COUNTProperty;       } }
	public int SHOPNPC_MAX_GOODS_COUNT
	{
		get { return SHOPNPC_MAX_GOODS_COUNTProperty.GetValue();  }
		set { SHOPNPC_MAX_GOODS_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeInt SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty       { get { return _privateSHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty;       } }
	public int SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE
	{
		get { return SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty.GetValue();  }
		set { SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty.SetValue( value ); }
	}
   	public PropertySafeInt NPC_VISIT_WAIT_TIME_SECONDProperty       { get { return _privateNPC_VISIT_WAIT_TIME_SECONDProperty;       } }
	public int NPC_VISIT_WAIT_TIME_SECOND
	{
		get { return NPC_VISIT_WAIT_TIME_SECONDProperty.GetValue();  }
		set { NPC_VISIT_WAIT_TIME_SECONDProperty.SetValue( value ); }
	}
   	public PropertySafeInt NPC_VISIT_MAXProperty       { get { return _privateNPC_VISIT_MAXProperty;       } }
	public int NPC_VISIT_MAX
	{
		get { return NPC_VISIT_MAXProperty.GetValue();  }
		set { NPC_VISIT_MAXProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// This is the only ...RATE setting typed int; every other RATE-named setting here is a float.
   	/// Arithmetic with it stays in integers unless a caller converts it.
   	/// </summary>
   	public PropertySafeInt ZONE_OPEN_CASH_RATEProperty       { get { return _privateZONE_OPEN_CASH_RATEProperty;       } }
	public int ZONE_OPEN_CASH_RATE
	{
		get { return ZONE_OPEN_CASH_RATEProperty.GetValue();  }
		set { ZONE_OPEN_CASH_RATEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// Defaults to 100f, and HEART_CASH_EXCHANGE_RATE defaults to 10f. The two are independent
   	/// objects, and their defaults differ by a factor of 10.
   	/// </summary>
   	public PropertySafeFloat GOLD_CASH_EXCHANGE_RATEProperty       { get { return _privateGOLD_CASH_EXCHANGE_RATEProperty;       } }
	public float GOLD_CASH_EXCHANGE_RATE
	{
		get { return GOLD_CASH_EXCHANGE_RATEProperty.GetValue();  }
		set { GOLD_CASH_EXCHANGE_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeFloat HEART_CASH_EXCHANGE_RATEProperty       { get { return _privateHEART_CASH_EXCHANGE_RATEProperty;       } }
	public float HEART_CASH_EXCHANGE_RATE
	{
		get { return HEART_CASH_EXCHANGE_RATEProperty.GetValue();  }
		set { HEART_CASH_EXCHANGE_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeInt DEVICE_SPARE_DISCProperty       { get { return _privateDEVICE_SPARE_DISCProperty;       } }
	public int DEVICE_SPARE_DISC
	{
		get { return DEVICE_SPARE_DISCProperty.GetValue();  }
		set { DEVICE_SPARE_DISCProperty.SetValue( value ); }
	}
   	public PropertySafeInt TIMELINE_HOT_HASHTAG_COUNTProperty       { get { return _privateTIMELINE_HOT_HASHTAG_COUNTProperty;       } }
	public int TIMELINE_HOT_HASHTAG_COUNT
	{
		get { return TIMELINE_HOT_HASHTAG_COUNTProperty.GetValue();  }
		set { TIMELINE_HOT_HASHTAG_COUNTProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The default of 0.027777778f is 1/36 rounded to float precision. As a factor, 3,600 × it
   	/// gives approximately 100, not exactly 100.
   	/// </summary>
   	public PropertySafeFloat GOLD_SECOND_EXCHANGE_RATEProperty       { get { return _privateGOLD_SECOND_EXCHANGE_RATEProperty;       } }
	public float GOLD_SECOND_EXCHANGE_RATE
	{
		get { return GOLD_SECOND_EXCHANGE_RATEProperty.GetValue();  }
		set { GOLD_SECOND_EXCHANGE_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeFloat CRAFTING_PRICE_ANIMTIME_ADDRATEProperty       { get { return _privateCRAFTING_PRICE_ANIMTIME_ADDRATEProperty;       } }
	public float CRAFTING_PRICE_ANIMTIME_ADDRATE
	{
		get { return CRAFTING_PRICE_ANIMTIME_ADDRATEProperty.GetValue();  }
		set { CRAFTING_PRICE_ANIMTIME_ADDRATEProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// This is the only COUNT-named setting typed float; every other COUNT setting is an int.
   	/// Comparing it with an int converts the int to float, and storing it in an int needs an
   	/// explicit cast.
   	/// </summary>
   	public PropertySafeFloat CRAFTING_PRICE_MULTIVALUE_COUNTProperty       { get { return _privateCRAFTING_PRICE_MULTIVALUE_COUNTProperty;       } }
	public float CRAFTING_PRICE_MULTIVALUE_COUNT
	{
		get { return CRAFTING_PRICE_MULTIVALUE_COUNTProperty.GetValue();  }
		set { CRAFTING_PRICE_MULTIVALUE_COUNTProperty.SetValue( value ); }
	}
   	public PropertySafeFloat CRAFTING_PRICE_MULTIVALUE_RATEProperty       { get { return _privateCRAFTING_PRICE_MULTIVALUE_RATEProperty;       } }
	public float CRAFTING_PRICE_MULTIVALUE_RATE
	{
		get { return CRAFTING_PRICE_MULTIVALUE_RATEProperty.GetValue();  }
		set { CRAFTING_PRICE_MULTIVALUE_RATEProperty.SetValue( value ); }
	}
   	public PropertySafeInt TODAY_VISITOR_LOADING_COUNTProperty       { get { return _privateTODAY_VISITOR_LOADING_COUNTProperty;       } }
	public int TODAY_VISITOR_LOADING_COUNT
	{
		get { return TODAY_VISITOR_LOADING_COUNTProperty.GetValue();  }
		set { TODAY_VISITOR_LOADING_COUNTProperty.SetValue( value ); }
	}
   	/// <summary>
   	/// The ..._DAY settings are int counts of days. This one and the two alarm keep times all
   	/// default to 10.
   	/// </summary>
   	public PropertySafeInt PLAYER_NOTICE_KEEP_TIME_DAYProperty       { get { return _privatePLAYER_NOTICE_KEEP_TIME_DAYProperty;       } }
	public int PLAYER_NOTICE_KEEP_TIME_DAY
	{
		get { return PLAYER_NOTICE_KEEP_TIME_DAYProperty.GetValue();  }
		set { PLAYER_NOTICE_KEEP_TIME_DAYProperty.SetValue( value ); }
	}
  #endregion  //Property

	
	
	/// <summary>
	/// The body is empty, so every value comes from the field initializers, which C# runs before
	/// the base constructor. A new instance therefore starts at the defaults listed below. This
	/// constructor does not store itself in m_Instance, so only Get makes the shared instance.
	/// </summary>
	public RsServerConstants() : base()
	{
	}

	/// <summary>
	/// Gates only the lazy creation inside Get. Once an instance exists, Get returns it whatever
	/// this flag holds. Within this class only its initializer assigns it.
	/// </summary>
	static bool m_IsAllowMake = true;

	/// <summary>
	/// Unlike Get, reading this never creates the instance or logs. Code that must not trigger
	/// creation should check it first.
	/// </summary>
	public static bool IsInstancing
	{
		get
		{
			// Equivalent to m_Instance != null. It is true only after Get has created the instance
			// or a subclass has assigned the field.
			return ( ( m_Instance != null ) ? ( true ) : ( false ) );
		}
	}

	/// <summary>
	/// Lazy accessor for the shared instance. On the first read with creation allowed, it builds
	/// the instance with all defaults, and later reads return that same object.
	/// </summary>
	public static RsServerConstants Get
	{
		get
		{
	 		// Only the null case creates or logs. A non-null instance skips both branches and is
	 		// returned directly.
	 		if ( m_Instance == null )
	 		{
				// When creation is allowed, the new object is stored before returning. Later calls
				// then see it as non-null and reuse it.
				if( m_IsAllowMake )
				{
		 			m_Instance = new RsServerConstants();
	 			}
	 			else
	 			{
	 				// On this path m_Instance is still null, so the return below yields null.
	 				// Callers that dereference Get without checking would then fail.
	 				RsDebug.LogError( eRsDebug.Singleton , "RsServerConstants.Get Failed [ IsAllowMake == false ]" );
	 			}
	 		}

			// Returns the shared instance, or null when creation was blocked.
			return m_Instance;
		}
	}

  #region Private Data
  /// <summary>
  /// Every field is readonly, so the object each ...Property getter returns never changes. A setter
  /// alters the value inside it, never which object is held.
  /// </summary>
  private readonly PropertySafeInt _privateDAILY_RESET_TIMEProperty = new PropertySafeInt( 5 );
  private readonly PropertySafeInt _privateUSER_HEART_MAXProperty = new PropertySafeInt( 5000 );
  /// <summary>
  /// The default of 9,000,000,000,000,000,000 fits in a long, whose maximum is about 9.22 × 10^18.
  /// That leaves roughly 2.2 × 10^17 before overflow.
  /// </summary>
  private readonly PropertySafeInt64 _privateUSER_GOLD_MAXProperty = new PropertySafeInt64( 9000000000000000000L );
  /// <summary>
  /// Defaults to 2,000,000,000, the same as the next field. That is 147,483,647 below int.MaxValue.
  /// </summary>
  private readonly PropertySafeInt _privateUSER_FREE_CASH_MAXProperty = new PropertySafeInt( 2000000000 );
  private readonly PropertySafeInt _privateUSER_PAY_CASH_MAXProperty = new PropertySafeInt( 2000000000 );
  private readonly PropertySafeBool _privateCOUPON_BTN_STATUSProperty = new PropertySafeBool( false );
  private readonly PropertySafeInt _privatePOSTBOX_SLOT_MAXProperty = new PropertySafeInt( 100 );
  private readonly PropertySafeInt _privateAMPLE_SLOT_LIMIT_COUNTProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateUSER_PROFILE_SLOT_MAXProperty = new PropertySafeInt( 3 );
  private readonly PropertySafeInt _privateUSER_SLEEPING_TIME_DAYProperty = new PropertySafeInt( 7 );
  private readonly PropertySafeInt _privateNICK_MIN_COUNTProperty = new PropertySafeInt( 2 );
  /// <summary>
  /// Default upper bound of 10, against the minimum of 2 on the line above.
  /// </summary>
  private readonly PropertySafeInt _privateNICK_MAX_COUNTProperty = new PropertySafeInt( 10 );
  private readonly PropertySafeInt _privateUSER_GREETING_TEXT_MAXProperty = new PropertySafeInt( 30 );
  private readonly PropertySafeInt _privateTIMELINE_BODY_TEXT_MAXProperty = new PropertySafeInt( 140 );
  private readonly PropertySafeInt _privateTIMELINE_REPLY_TEXT_MAXProperty = new PropertySafeInt( 140 );
  private readonly PropertySafeInt _privateTIMELINE_BODY_LOADING_COUNTProperty = new PropertySafeInt( 50 );
  private readonly PropertySafeInt _privateTIMELINE_REPLY_LOADING_COUNTProperty = new PropertySafeInt( 20 );
  private readonly PropertySafeInt _privateTIMELINE_ALARM_KEEP_TIME_DAYProperty = new PropertySafeInt( 10 );
  private readonly PropertySafeInt _privateGUESTBOOK_BODY_TEXT_MAXProperty = new PropertySafeInt( 140 );
  private readonly PropertySafeInt _privateGUESTBOOK_REPLY_TEXT_MAXProperty = new PropertySafeInt( 140 );
  private readonly PropertySafeInt _privateGUESTBOOK_LOADING_COUNTProperty = new PropertySafeInt( 50 );
  private readonly PropertySafeInt _privateGUESTBOOK_ALARM_KEEP_TIME_DAYProperty = new PropertySafeInt( 10 );
  private readonly PropertySafeInt _privateGUESTBOOK_REPLY_SLOT_MAXProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateGUESTBOOK_NOTICE_SLOT_MAXProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateUSER_FOLLOW_MAXProperty = new PropertySafeInt( 50 );
  private readonly PropertySafeInt _privateUSER_BLOCK_MAXProperty = new PropertySafeInt( 100 );
  /// <summary>
  /// The day counts defined near here are 90, 31, 30 and 40. They are separate values with no link
  /// between them in this code.
  /// </summary>
  private readonly PropertySafeInt _privateUSER_QUIT_AND_RETURN_WAIT_TIME_DAYProperty = new PropertySafeInt( 90 );
  private readonly PropertySafeInt _privateKAKAO_INVITE_WAIT_TIME_DAYProperty = new PropertySafeInt( 31 );
  private readonly PropertySafeInt _privateKAKAO_INVITE_DAY_MAXProperty = new PropertySafeInt( 30 );
  private readonly PropertySafeInt _privateKAKAO_INVITE_EVENT_MAXProperty = new PropertySafeInt( 40 );
  /// <summary>
  /// The defaults of 3 per friend and 150 total give 150 / 3 = 50.
  /// </summary>
  private readonly PropertySafeInt _privateDAILY_HEART_BALLOON_MAX_PER_FRIENDProperty = new PropertySafeInt( 3 );
  private readonly PropertySafeInt _privateDAILY_HEART_BALLOON_MAX_TOTALProperty = new PropertySafeInt( 150 );
  /// <summary>
  /// The defaults of 1 per friend and 50 total give 50 / 1 = 50.
  /// </summary>
  private readonly PropertySafeInt _privateDAILY_FOOD_BALLOON_MAX_PER_FRIENDProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateDAILY_FOOD_BALLOON_MAX_TOTALProperty = new PropertySafeInt( 50 );
  private readonly PropertySafeInt _privateFOOD_BALLOON_HEART_REWARD_COUNTProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateREQUEST_MY_LIMIT_COUNTProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateREQUEST_NPC_LIMIT_COUNTProperty = new PropertySafeInt( 6 );
  private readonly PropertySafeInt _privateREQUEST_FRIEND_LIMIT_COUNTProperty = new PropertySafeInt( 9 );
  /// <summary>
  /// 600 seconds, which is 10 minutes.
  /// </summary>
  private readonly PropertySafeInt _privateREQUEST_WAIT_TIME_SECONDProperty = new PropertySafeInt( 600 );
  private readonly PropertySafeInt _privateREQUEST_PASS_WAIT_TIME_CASH_PRICEProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateREQUEST_MIN_COUNTProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateREQUEST_MAX_COUNTProperty = new PropertySafeInt( 10 );
  /// <summary>
  /// Both request rates default to 2f.
  /// </summary>
  private readonly PropertySafeFloat _privateREQUEST_MIN_PRICE_RATEProperty = new PropertySafeFloat( 2f );
  private readonly PropertySafeFloat _privateREQUEST_COMMISION_RATEProperty = new PropertySafeFloat( 2f );
  /// <summary>
  /// 1.111f is stored as the nearest float, not as an exact decimal.
  /// </summary>
  private readonly PropertySafeFloat _privateMARKET_MIN_SELL_PRICE_RATEProperty = new PropertySafeFloat( 1.111f );
  private readonly PropertySafeFloat _privateMARKET_MAX_SELL_PRICE_RATEProperty = new PropertySafeFloat( 10f );
  /// <summary>
  /// 0.1f here and 0.05f on the next line are also inexact in float.
  /// </summary>
  private readonly PropertySafeFloat _privateMARKET_COMMISION_RATEProperty = new PropertySafeFloat( 0.1f );
  private readonly PropertySafeFloat _privateMARKET_CANCEL_RATEProperty = new PropertySafeFloat( 0.05f );
  private readonly PropertySafeInt _privateSHOPNPC_MAX_GOODS_COUNTProperty = new PropertySafeInt( 20 );
  private readonly PropertySafeInt _privateSHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICEProperty = new PropertySafeInt( 10 );
  /// <summary>
  /// 10800 seconds, which is 10800 / 3600 = 3 hours.
  /// </summary>
  private readonly PropertySafeInt _privateNPC_VISIT_WAIT_TIME_SECONDProperty = new PropertySafeInt( 10800 );
  private readonly PropertySafeInt _privateNPC_VISIT_MAXProperty = new PropertySafeInt( 1 );
  private readonly PropertySafeInt _privateZONE_OPEN_CASH_RATEProperty = new PropertySafeInt( 100 );
  /// <summary>
  /// Defaults of 100f here and 10f on the next line.
  /// </summary>
  private readonly PropertySafeFloat _privateGOLD_CASH_EXCHANGE_RATEProperty = new PropertySafeFloat( 100f );
  private readonly PropertySafeFloat _privateHEART_CASH_EXCHANGE_RATEProperty = new PropertySafeFloat( 10f );
  private readonly PropertySafeInt _privateDEVICE_SPARE_DISCProperty = new PropertySafeInt( 100 );
  private readonly PropertySafeInt _privateTIMELINE_HOT_HASHTAG_COUNTProperty = new PropertySafeInt( 25 );
  /// <summary>
  /// 0.027777778f ≈ 1/36, and 3,600 times it is approximately 100.
  /// </summary>
  private readonly PropertySafeFloat _privateGOLD_SECOND_EXCHANGE_RATEProperty = new PropertySafeFloat( 0.027777778f );
  private readonly PropertySafeFloat _privateCRAFTING_PRICE_ANIMTIME_ADDRATEProperty = new PropertySafeFloat( 1.6f );
  /// <summary>
  /// A float default of 5f for a COUNT-named setting, next to a 4f rate and a 1.6f rate.
  /// </summary>
  private readonly PropertySafeFloat _privateCRAFTING_PRICE_MULTIVALUE_COUNTProperty = new PropertySafeFloat( 5f );
  private readonly PropertySafeFloat _privateCRAFTING_PRICE_MULTIVALUE_RATEProperty = new PropertySafeFloat( 4f );
  private readonly PropertySafeInt _privateTODAY_VISITOR_LOADING_COUNTProperty = new PropertySafeInt( 50 );
  /// <summary>
  /// The last default, 10 days, matching the two alarm keep times above.
  /// </summary>
  private readonly PropertySafeInt _privatePLAYER_NOTICE_KEEP_TIME_DAYProperty = new PropertySafeInt( 10 );
  #endregion  //Private Data
}
