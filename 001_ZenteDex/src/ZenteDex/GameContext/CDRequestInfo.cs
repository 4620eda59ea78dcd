/*
 * Holds the bindable display state for one request detail view: which requester panel (own, friend
 * or NPC) is visible, which buttons show, the requester's name, the NPC line and the gold amounts.
 * Each value lives in an EZData property object, exposed both as that object and as a plain
 * get/set wrapper over GetValue and SetValue. One shared instance is reached through Get. A caller
 * picks one of the three SetRequestInfoBy methods for the slot type being shown. Each method
 * rewrites the flags it owns and leaves the other fields as an earlier call set them; the
 * own-request path also calls SetShareButton.
 */
using EZData;
using ZenteDex.Network;
namespace ZenteDex.GameContext
{
	public class CDRequestInfo : Context
	{
		public CDRequestInfo() : base()
		{
		}
		/// <summary>
		/// Backing field for the shared instance; it stays null until Get is first read.
		/// </summary>
		static	CDRequestInfo	m_instance	= null;
		/// <summary>
		/// The first read of Get creates the instance and later reads return that same object, but
		/// the public constructor still lets other code build separate instances.
		/// </summary>
		public	static	CDRequestInfo	Get
		{
			get
			{
				if (m_instance == null)
					m_instance = new CDRequestInfo();

				return m_instance;
			}
		}

		/// <summary>
		/// Every state value follows this shape: a readonly property object created with the
		/// instance, a getter returning that object for binding, and a plain property that reads
		/// and writes through it.
		/// </summary>
		private	readonly	EZData.Property<bool>	_privateIsShowMeWidgetProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowMeWidgetProperty {
			get
			{
				return _privateIsShowMeWidgetProperty;
			}
		}
		public bool	IsShowMeWidget
		{
			get
			{
				return IsShowMeWidgetProperty.GetValue();
			}
			set
			{
				IsShowMeWidgetProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowFriendWidgetProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowFriendWidgetProperty {
			get
			{
				return _privateIsShowFriendWidgetProperty;
			}
		}
		public bool	IsShowFriendWidget
		{
			get
			{
				return IsShowFriendWidgetProperty.GetValue();
			}
			set
			{
				IsShowFriendWidgetProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowFriendProfileWidgetProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowFriendProfileWidgetProperty {
			get
			{
				return _privateIsShowFriendProfileWidgetProperty;
			}
		}
		public bool	IsShowFriendProfileWidget
		{
			get
			{
				return IsShowFriendProfileWidgetProperty.GetValue();
			}
			set
			{
				IsShowFriendProfileWidgetProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowNpcWidgetProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowNpcWidgetProperty {
			get
			{
				return _privateIsShowNpcWidgetProperty;
			}
		}
		public bool	IsShowNpcWidget
		{
			get
			{
				return IsShowNpcWidgetProperty.GetValue();
			}
			set
			{
				IsShowNpcWidgetProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<bool>	_privateIsShowAcceptButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowAcceptButtonProperty {
			get
			{
				return _privateIsShowAcceptButtonProperty;
			}
		}
		public bool	IsShowAcceptButton
		{
			get
			{
				return IsShowAcceptButtonProperty.GetValue();
			}
			set
			{
				IsShowAcceptButtonProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<bool>	_privateIsShowMeOKButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowMeOKButtonProperty {
			get
			{
				return _privateIsShowMeOKButtonProperty;
			}
		}
		public bool	IsShowMeOKButton
		{
			get
			{
				return IsShowMeOKButtonProperty.GetValue();
			}
			set
			{
				IsShowMeOKButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowMeCancelButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowMeCancelButtonProperty {
			get
			{
				return _privateIsShowMeCancelButtonProperty;
			}
		}
		public bool	IsShowMeCancelButton
		{
			get
			{
				return IsShowMeCancelButtonProperty.GetValue();
			}
			set
			{
				IsShowMeCancelButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowCancelButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowCancelButtonProperty {
			get
			{
				return _privateIsShowCancelButtonProperty;
			}
		}
		public bool	IsShowCancelButton
		{
			get
			{
				return IsShowCancelButtonProperty.GetValue();
			}
			set
			{
				IsShowCancelButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsShowReadyButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsShowReadyButtonProperty {
			get
			{
				return _privateIsShowReadyButtonProperty;
			}
		}
		public bool	IsShowReadyButton
		{
			get
			{
				return IsShowReadyButtonProperty.GetValue();
			}
			set
			{
				IsShowReadyButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsEnableShareButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsEnableShareButtonProperty {
			get
			{
				return _privateIsEnableShareButtonProperty;
			}
		}
		public bool	IsEnableShareButton
		{
			get
			{
				return IsEnableShareButtonProperty.GetValue();
			}
			set
			{
				IsEnableShareButtonProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<string>	_privateRequesterNameProperty = new EZData.Property<string>();
		public EZData.Property<string>	RequesterNameProperty {
			get
			{
				return _privateRequesterNameProperty;
			}
		}
		public string	RequesterName
		{
			get
			{
				return RequesterNameProperty.GetValue();
			}
			set
			{
				RequesterNameProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<string>	_privateNpcScriptProperty = new EZData.Property<string>();
		public EZData.Property<string>	NpcScriptProperty {
			get
			{
				return _privateNpcScriptProperty;
			}
		}
		public string	NpcScript
		{
			get
			{
				return NpcScriptProperty.GetValue();
			}
			set
			{
				NpcScriptProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Gold amounts use PropertySafeInt instead of EZData.Property&lt;int&gt;, while the
		/// wrapper still reads and writes plain int values.
		/// </summary>
		private	readonly	PropertySafeInt	_privateRequestRewardGoldProperty = new PropertySafeInt();
		public PropertySafeInt	RequestRewardGoldProperty {
			get
			{
				return _privateRequestRewardGoldProperty;
			}
		}
		public int	RequestRewardGold
		{
			get
			{
				return RequestRewardGoldProperty.GetValue();
			}
			set
			{
				RequestRewardGoldProperty.SetValue(value);
			}
		}

		private	readonly	PropertySafeInt	_privateMyRequestRewardGoldProperty = new PropertySafeInt();
		public PropertySafeInt	MyRequestRewardGoldProperty {
			get
			{
				return _privateMyRequestRewardGoldProperty;
			}
		}
		public int	MyRequestRewardGold
		{
			get
			{
				return MyRequestRewardGoldProperty.GetValue();
			}
			set
			{
				MyRequestRewardGoldProperty.SetValue(value);
			}
		}
		private	readonly	PropertySafeInt	_privateMyRequestCancelGoldProperty = new PropertySafeInt();
		public PropertySafeInt	MyRequestCancelGoldProperty {
			get
			{
				return _privateMyRequestCancelGoldProperty;
			}
		}
		public int	MyRequestCancelGold
		{
			get
			{
				return MyRequestCancelGoldProperty.GetValue();
			}
			set
			{
				MyRequestCancelGoldProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Shows the player's own request: only the "me" panel is visible, and the accept, cancel
		/// and ready buttons are hidden. IsShowFriendProfileWidget, RequesterName and NpcScript are
		/// not touched, so they keep their previous values.
		/// </summary>
		public void SetRequestInfoByUser(RsUILayoutRequestUserSlot.RequestUserSlotData UserData)
		{
			IsShowMeWidget		= true;
			IsShowFriendWidget	= false;
			IsShowNpcWidget		= false;

			IsShowAcceptButton	= false;
			IsShowCancelButton	= false;
			IsShowReadyButton	= false;

			// The share button state is refreshed only when the item carries a UserRequest;
			// otherwise IsEnableShareButton keeps its last value.
			if (UserData.cdRequestItem.UserRequest != null)
			{
				SetShareButton(UserData.cdRequestItem.UserRequest.shareTime);
			}

			if (UserData.cdRequestItem != null)
			{
				// Because IsShowMeWidget was set to true just above, these two flags reduce to the
				// request state and are mutually exclusive. OK shows only for AlreadyDone, and
				// cancel shows for every other state.
				IsShowMeOKButton	= (IsShowMeWidget && (UserData.cdRequestItem.RequestState == eOtherRequestState.AlreadyDone));
				IsShowMeCancelButton = (IsShowMeWidget && (UserData.cdRequestItem.RequestState != eOtherRequestState.AlreadyDone));
			}

			// The reward and commission are copied as they are for display in the "me" panel.
			MyRequestRewardGold	= UserData.cdRequestItem.RewardValue;
			MyRequestCancelGold	= UserData.cdRequestItem.CommissionValue;
		}

		/// <summary>
		/// Decides whether sharing is allowed again. On the Valrinor network the last share time is
		/// compared with a reset boundary; on any other network kind the button is simply enabled.
		/// </summary>
		public void SetShareButton(long shareTime)
		{
			if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
			{
				bool enable = false;

				// A share time of 0 enables the button, and the date check below can also enable
				// it. Nothing later in the method sets it back to false.
				if (shareTime == 0)
				{
					enable = true;
				}

				// Finds the next reset after the share. If the share hour is at or past
				// DAILY_RESET_TIME, the date moves to the next day. For example, with
				// DAILY_RESET_TIME set to 5, a share at 07:30 moves to the following day and a
				// share at 03:00 stays on the same day.
				System.DateTime share_date = RsUtil.UnixTimeStampToDateTime(shareTime);
				if (share_date.Hour >= RsServerConstants.Get.DAILY_RESET_TIME)
					share_date = share_date + new System.TimeSpan(1, 0, 0, 0);
				
				// The time is rebuilt at 05:00:00 on the chosen day, dropping the minutes and
				// seconds of the share.
				share_date = new System.DateTime(share_date.Year, share_date.Month, share_date.Day, 5, 0, 0);

				// Once the current UTC time is past that boundary, the share counts as expired and
				// the button is enabled.
				if (share_date < RsTimeSystem.UtcNow)
				{
					enable = true;
				}
				IsEnableShareButton = enable;
			}
			else
			{
				IsEnableShareButton = true;
			}
		}

		/// <summary>
		/// Shows a friend's request. When the player is visiting a friend's home, cancel, the
		/// friend profile and ready are all hidden. For example, away from a friend's home and
		/// lacking the items, cancel, profile and ready show and accept does not.
		/// </summary>
		public void SetRequestInfoByFriend(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData)
		{
			IsShowMeWidget		= false;
			IsShowFriendWidget	= true;
			IsShowNpcWidget		= false;

			IsShowMeOKButton	= false;
			IsShowMeCancelButton = false;

			IsShowCancelButton = (ObjectManager.instance.isFriendHome) ? false : true;
			IsShowFriendProfileWidget = (ObjectManager.instance.isFriendHome) ? false : true;

			// Accept appears only when the player holds ItemCount of ItemId, as judged by
			// IsEnoughItem.
			IsShowAcceptButton	= RsGlobalUserMgr.Get.MyData.IsEnoughItem(FriendData.cdRequestItem.ItemId, FriendData.cdRequestItem.ItemCount, true);
			// Ready is the opposite of accept, except that it stays hidden in a friend's home,
			// where neither button may show.
			IsShowReadyButton	= (!IsShowAcceptButton && !ObjectManager.instance.isFriendHome);
			RequesterName		= FriendData.cdRequestItem.NickName;
			RequestRewardGold	= FriendData.cdRequestItem.RewardValue;
		}

		/// <summary>
		/// Shows an NPC request. Unlike the friend path, cancel is always shown here and the friend
		/// profile flag is left unchanged.
		/// </summary>
		public void SetRequestInfoByNpc(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
		{
			IsShowMeWidget		= false;
			IsShowFriendWidget	= false;
			IsShowNpcWidget		= true;
			IsShowMeOKButton	= false;
			IsShowMeCancelButton = false;
			IsShowCancelButton	= true;
			IsShowAcceptButton	= RsGlobalUserMgr.Get.MyData.IsEnoughItem(NpcData.cdRequestItem.ItemId, NpcData.cdRequestItem.ItemCount, true);
			IsShowReadyButton	= (!IsShowAcceptButton && !ObjectManager.instance.isFriendHome);

			// The NPC line is formatted with five empty strings as its arguments, so any
			// placeholders in it are filled with nothing.
			NpcScript			= RsString.GetWithFormat(this, NpcData.RequestData.NpcScript, new object[]{"", "", "", "", ""});

			// Looks up the NPC's display name by NpcId.
			ZenteDex.GameData.DBC_NpcData data =	ZenteDex.GameData.DBC_NpcData.GetData(NpcData.RequestData.NpcId, true);
			if (data != null)
			{
				RequesterName		= data.NpcName;
			}
			else
			{
				// On a failed lookup the error is logged and RequesterName keeps whatever name an
				// earlier call left.
				RsDebug.LogError("CDRequestInfo.SetRequestInfoByNpc() DBC_NpcData.GetData({0}) is Null!", NpcData.RequestData.NpcId);
			}
		}
	}
}
