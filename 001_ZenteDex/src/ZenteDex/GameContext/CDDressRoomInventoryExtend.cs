/*
 * Holds the bindable state for the dressing room expansion prompt in one lazily created shared
 * instance. SetDressRoomExtendContext looks up expansion data by ID and sets the notice (the
 * caller's text or a default string), the added slot count, the price and the price type. It then
 * resolves the icon names for that price type through SetBuyPriceIconName and marks the box as
 * set. It returns false and changes nothing when the ID has no data.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;
using UnityEngine;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// FileName : CDDressRoomInventoryExtend.cs
	/// Desc     : ZenteDex CDDressRoomInventoryExtend Class
	/// </summary>
	public class CDDressRoomInventoryExtend : EZData.Context
	{
		/// <summary>
		/// A plain field with no binding; it is set together with the price and drives the icon
		/// lookup.
		/// </summary>
		public ZenteDex.GameData.Ref_PriceType CurrPriceType;	// 확장 가격 타입

		private readonly EZData.Property<string>	_privateTitleNameProperty		= new EZData.Property<string>();
		private readonly EZData.Property<int>		_privateExtendCountProperty		= new EZData.Property<int>();
		private readonly EZData.Property<int>		_privateExtendPriceProperty		= new EZData.Property<int>();
		private readonly EZData.Property<string>	_privateLargeIconNameProperty	= new EZData.Property<string>();
		private readonly EZData.Property<string>	_privateMediumIconNameProperty	= new EZData.Property<string>();
		private readonly EZData.Property<string>	_privateSmallIconNameProperty	= new EZData.Property<string>();
		/// <summary>
		/// Becomes true after a successful SetDressRoomExtendContext, and nothing in this class
		/// sets it back to false.
		/// </summary>
		private readonly EZData.Property<bool>		_privateIsSetExtendProperty		= new EZData.Property<bool>();
		private readonly EZData.Property<string>	_privateNoticeMessageProperty	= new EZData.Property<string>();

	#region Singleton
		private static	CDDressRoomInventoryExtend m_instance = null;
		/// <summary>
		/// Built on first access and shared by every caller.
		/// </summary>
		static public CDDressRoomInventoryExtend Get
		{
			get 
			{
				if( m_instance == null )
				{
					m_instance = new CDDressRoomInventoryExtend();
				}

				return m_instance;
			}
		}
	#endregion
	#region Property
		// Title.
		public EZData.Property<string>			TitleNameProperty	{ get { return _privateTitleNameProperty; } }
		public string							TitleName			{ get { return TitleNameProperty.GetValue(); } set { TitleNameProperty.SetValue( value ); } }
		// Add Item Count.
		public EZData.Property<int>				ExtendCountProperty	{ get { return _privateExtendCountProperty; } }
		public int								ExtendCount			{ get { return ExtendCountProperty.GetValue(); } set { ExtendCountProperty.SetValue( value ); } }
		// Price
		public EZData.Property<int>				ExtendPriceProperty	{ get { return _privateExtendPriceProperty; } }
		public int								ExtendPrice			{ get { return ExtendPriceProperty.GetValue(); } set { ExtendPriceProperty.SetValue( value ); } }
		// Large Icon
		public EZData.Property<string>			LargeIconNameProperty	{ get { return _privateLargeIconNameProperty; } }
		public string							LargeIconName			{ get { return LargeIconNameProperty.GetValue(); } set { LargeIconNameProperty.SetValue( value ); } }
		// Medium Icon
		public EZData.Property<string>			MediumIconNameProperty	{ get { return _privateMediumIconNameProperty; } }
		public string							MediumIconName			{ get { return MediumIconNameProperty.GetValue(); } set { MediumIconNameProperty.SetValue( value ); } }
		// Small Icon
		public EZData.Property<string>			SmallIconNameProperty	{ get { return _privateSmallIconNameProperty; } }
		public string							SmallIconName			{ get { return SmallIconNameProperty.GetValue(); } set { SmallIconNameProperty.SetValue( value ); } }
		// 확장 슬롯 박스가 셋팅되어 있는지의 여부.
		public EZData.Property<bool>			IsSetExtendProperty		{ get { return _privateIsSetExtendProperty; } }
		public bool								IsSetExtend				{ get { return IsSetExtendProperty.GetValue(); } set { IsSetExtendProperty.SetValue( value ); } }
		// 확장하기 전 Notice 메시지.
		public EZData.Property<string>			NoticeMessageProperty	{ get { return _privateNoticeMessageProperty; } }
		public string							NoticeMessage			{ get { return NoticeMessageProperty.GetValue(); } set { NoticeMessageProperty.SetValue( value ); } }
	#endregion
	#region Implements
		// PriceType에 해당하는 Icon 이름을 변경함.
		public void SetBuyPriceIconName( int BuyPriceType )
		{
			// A known type sets all three icon sizes together.
			DBC_PriceType dbcPriceType = DBC_PriceType.GetData( BuyPriceType );
			if( dbcPriceType != null )
			{
				LargeIconName = (dbcPriceType != null ) ? dbcPriceType.LargeIcon : string.Empty;
				MediumIconName = (dbcPriceType != null ) ? dbcPriceType.MediumIcon : string.Empty;
				SmallIconName = (dbcPriceType != null ) ? dbcPriceType.SmallIcon : string.Empty;
				return;
			}

			// An unknown type is logged and leaves all three icon names unchanged.
			RsDebug.LogError( "CDInventoryExtend.SetBuyPriceIconName() DBC_PriceType.GetData({0}) is Null!", BuyPriceType );
		}

		// ExpandID, DressroomExpand 관련 정보를 Context에 반영한다.
		public bool SetDressRoomExtendContext( int ExpandDataID, string noticeMessage = null )
		{
			DBC_DressroomExpandData DressroomExpandData = DBC_DressroomExpandData.GetData( ExpandDataID );
			if( DressroomExpandData == null )
			{
				RsDebug.LogError( "CDDressRoomInventoryExtend.SetDressRoomExtendContext() DBC_DressroomExpandData.GetData({0}) is Null!", ExpandDataID );
				return false;
			}

			// Any non-null text, empty included, replaces the default question string.
			if( noticeMessage != null )
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get( Ref_GameString.Expand_Dressroom_Ask );
			}
			ExtendCount		= DressroomExpandData.AddCnt;
			// The price value and its type come from the same expansion record.
			ExtendPrice		= DressroomExpandData.BuyPriceValue;
			CurrPriceType	= DressroomExpandData.BuyPriceType;
			// The icons follow the price type just stored, so the price and the currency icon
			// match.
			SetBuyPriceIconName( (int)CurrPriceType );

			IsSetExtend	= true;

			// True only after every field above has been set.
			return true;
		}
	#endregion
	}
}
