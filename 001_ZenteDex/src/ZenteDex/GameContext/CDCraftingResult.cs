/*
 * Holds the bindable state of the crafting result window in one lazily created shared instance,
 * filled by one of two SetCraftingResultContext overloads depending on the response type. Both
 * look up the recipe by crafting ID, set the notice, name and experience text, and compute the
 * main item count from the recipe's first output times the make count. Rare items are bound to
 * slots in order, and unused slots are hidden. The CraftItemRes overload derives the gained
 * experience itself, using the experience saved by SavePrevLevelInfo when one was saved, so that
 * call has to come before the stored experience changes.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	/// <summary>
	/// FileName : CDCraftingResult.cs
	/// Desc     : ZenteDex CDCraftingResult Class
	/// </summary>
	public class CDCraftingResult : EZData.Context
	{
	#region Variables
		/// <summary>
		/// Created on the first result and reused afterwards.
		/// </summary>
		public CDCommonItemInfo						MainGetItemInfo;
		public int									CurrentMakeItemCount;
		public int									GetMainItemId;
		/// <summary>
		/// The recipe's first output value times the make count; a value of 2 made 3 times gives 6.
		/// </summary>
		public int									GetMainItemCount;
		/// <summary>
		/// Copied from the response in the first overload and derived from an experience difference
		/// in the second.
		/// </summary>
		public int									GetCurrentAddExp;

		private readonly EZData.Property<string>	_privateUserExpProperty					= new EZData.Property<string>();
		private readonly EZData.Property<string>	_privateNoticeMessageProperty			= new EZData.Property<string>();
		private readonly EZData.Property<string>	_privateItemNameProperty				= new EZData.Property<string>();
		private readonly EZData.Property<bool>		_privateIsShowRareItemWindowProperty	= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsBtnShareProperty				= new EZData.Property<bool>();
		private readonly EZData.Property<int>		_privateCraftingIDProperty				= new EZData.Property<int>();
	#endregion
	#region Singleton
		private static	CDCraftingResult m_instance = null;
		/// <summary>
		/// Built on first access and shared by every caller.
		/// </summary>
		static public CDCraftingResult Get
		{
			get 
			{
				if( m_instance == null )
				{
					m_instance = new CDCraftingResult();
				}
				return m_instance;
			}
		}
	#endregion
	#region Property
		// 성장도 정보.
		public EZData.Property<string>		UserExpProperty					{ get { return _privateUserExpProperty; } }
		public string						UserExp							{ get { return UserExpProperty.GetValue(); } set { UserExpProperty.SetValue( value ); } }
		// 제작 공지 메시지.
		public EZData.Property<string>		NoticeMessageProperty			{ get { return _privateNoticeMessageProperty; } }
		public string						NoticeMessage					{ get { return NoticeMessageProperty.GetValue(); } set { NoticeMessageProperty.SetValue( value ); } }
		// 제작한 아이템명.
		public EZData.Property<string>		ItemNameProperty				{ get { return _privateItemNameProperty; } }
		public string						ItemName						{ get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue( value ); } }
		// 레어템 창을 표시할 것인가?
		public EZData.Property<bool>		IsShowRareItemWindowProperty	{ get { return _privateIsShowRareItemWindowProperty; } }
		public bool							IsShowRareItemWindow			{ get { return IsShowRareItemWindowProperty.GetValue(); } set { IsShowRareItemWindowProperty.SetValue( value ); } }
		// 공유 버튼을 표시할 것인가?
		public EZData.Property<bool>		IsBtnShareProperty				{ get { return _privateIsBtnShareProperty; } }
		public bool							IsBtnShare						{ get { return IsBtnShareProperty.GetValue(); } set { IsBtnShareProperty.SetValue( value ); } }
		// 제작 ID.
		public EZData.Property<int>			CraftingIDProperty				{ get { return _privateCraftingIDProperty; } }
		public int							CraftingID						{ get { return CraftingIDProperty.GetValue(); } set { CraftingIDProperty.SetValue( value ); } }
	#endregion
	#region Implements
		/// <summary>
		/// Cleared and rebuilt on each result, with one new context for each rare item actually
		/// shown.
		/// </summary>
		public List<CDCommonItemInfo>		RareGetItemInfoList		= new List<CDCommonItemInfo>();	// RareItemInfo의 Context를 저장한다.

		// 제작 결과물 Context 정보 설정.
		public void SetCraftingResultContext( RES_CRAFTING_MAKEITEM res, RsUICommonItemInfo mainGetItemInfo, RsUICommonItemInfo[] rareGetItemInfoList, int CurrentMakeCount )
		{
			// A missing recipe logs and returns, which leaves every value from the previous
			// result.
			DBC_CraftingData dbcCraftingData = DBC_CraftingData.GetData( res.CraftingID );
			if( dbcCraftingData == null )
			{
				RsDebug.LogError( "SetCraftingResultWindow() DBC_CraftingData.GetData({0} is Null!)", res.CraftingID );
				return;
			}

			CraftingID		= res.CraftingID;

			// The notice depends on whether the inventory change added mail.
			if( res.InventoryModifiedInfo.IsAddPost )
			{
				NoticeMessage = RsString.Get( Ref_GameString.Item_Sent_MessageBox_Part );
			}
			else
			{
				NoticeMessage = RsString.Get( Ref_GameString.Item_Sent_Inventory_All );
			}

			ItemName		= dbcCraftingData.Name;
			// An AddUserExp of 15 shows as "+15".
			UserExp			= "+"+res.AddUserExp;
			// Follows the response's rare item count, even if the loop below shows fewer.
			IsShowRareItemWindow = (res.GetRareItems.Count > 0) ? true : false;

			// Index 0 of both output arrays is read, so the recipe needs at least one output
			// entry.
			GetMainItemId	= dbcCraftingData.GetItemIdArray[0];
			GetMainItemCount= dbcCraftingData.GetItemValueArray[0] * CurrentMakeCount;
			GetCurrentAddExp = res.AddUserExp;

			DBC_ItemData dbcItemData	= DBC_ItemData.GetData( GetMainItemId );

			if( MainGetItemInfo == null )
			{
				MainGetItemInfo = new CDCommonItemInfo();
			}
			MainGetItemInfo.SetItemDataInfo( mainGetItemInfo, dbcItemData, (dbcCraftingData.GetItemValueArray[0] * CurrentMakeCount) );
			mainGetItemInfo.SetContext( MainGetItemInfo );

			int index = 0;
			// Cleared before binding, so contexts from an earlier result do not stay in the list.
			RareGetItemInfoList.Clear();
			foreach( KeyValuePair<int, int> keyPair in res.GetRareItems )
			{
				DBC_ItemData dbcRareItemData	= DBC_ItemData.GetData( keyPair.Key );
				if( dbcRareItemData == null )
				{
					RsDebug.LogError( eRsDebug.UI, "CDCraftingResult.SetCraftingResultContext() DBC_ItemData.GetData({0}) Is null!", keyPair.Key );
					// Stops at the first rare item without data; it and every later one stay
					// unshown, and their slots are hidden below.
					break;
				}
				
				// Rare items beyond the number of slots are dropped.
				if( index >= rareGetItemInfoList.Length )
				{
					break;
				}

				RsUtil.SetActive( rareGetItemInfoList[index].gameObject, true );

				CDCommonItemInfo rareItemInfo = new CDCommonItemInfo();
				rareItemInfo.SetItemDataInfo( rareGetItemInfoList[index], dbcRareItemData, keyPair.Value );
				rareGetItemInfoList[index].SetContext( rareItemInfo );
				RareGetItemInfoList.Add( rareItemInfo );

				++index;
			}

			// 나머지 슬롯은 비활성화 시킨다.
			for( int i=index; i<rareGetItemInfoList.Length; ++i )
			{
				// With 2 rare items and 4 slots, slots 2 and 3 are hidden.
				RsUtil.SetActive( rareGetItemInfoList[i].gameObject, false );
			}
		}

		private int			PrevUserLevel		= 0;
		/// <summary>
		/// Zero means no experience was saved, and the second overload then falls back to the
		/// current experience.
		/// </summary>
		private int			PrevUserExp			= 0;
		/// <summary>
		/// Snapshots the user's level and experience for the next CraftItemRes result.
		/// </summary>
		public void SavePrevLevelInfo()
		{
			PrevUserLevel	= RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			PrevUserExp		= RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;
		}
		// 제작 결과물 Context 정보 설정.	(서버 논블록 제작 완료 대체 결과)
		public void SetCraftingResultContext( CraftItemRes res, RsUICommonItemInfo mainGetItemInfo, RsUICommonItemInfo[] rareGetItemInfoList, int CurrentMakeCount )
		{
			DBC_CraftingData dbcCraftingData = DBC_CraftingData.GetData( res.craftingId );
			if( dbcCraftingData == null )
			{
				RsDebug.LogError( "SetCraftingResultWindow() DBC_CraftingData.GetData({0} is Null!)", res.craftingId );
				return;
			}

			CraftingID		= res.craftingId;

			// This overload always uses the inventory notice.
			NoticeMessage	= RsString.Get( Ref_GameString.Item_Sent_Inventory_All );

			GetCurrentAddExp = 0;
			// A saved value is used once and then cleared; saved 100 and response 130 give 30, and
			// any negative difference is clamped to 0.
			if( PrevUserExp != 0 )
			{
				GetCurrentAddExp = UnityEngine.Mathf.Max( 0, res.userExp - PrevUserExp );
				PrevUserLevel = 0;
				PrevUserExp = 0;
			}
			else
			{
				// Without a snapshot, the difference is taken from the experience currently stored
				// for the user.
				GetCurrentAddExp = UnityEngine.Mathf.Max( 0, res.userExp - RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp );
			}

			ItemName		= dbcCraftingData.Name;
			UserExp			= string.Format( "+{0}", GetCurrentAddExp );
			// Shows the rare window when the response has any gacha rare items.
			IsShowRareItemWindow = (res.gachaRareItems.Count > 0) ? true : false;

			GetMainItemId	= dbcCraftingData.GetItemIdArray[0];
			GetMainItemCount= dbcCraftingData.GetItemValueArray[0] * CurrentMakeCount;

			DBC_ItemData dbcItemData	= DBC_ItemData.GetData( GetMainItemId );

			if( MainGetItemInfo == null )
			{
				MainGetItemInfo = new CDCommonItemInfo();
			}
			MainGetItemInfo.SetItemDataInfo( mainGetItemInfo, dbcItemData, (dbcCraftingData.GetItemValueArray[0] * CurrentMakeCount) );
			mainGetItemInfo.SetContext( MainGetItemInfo );

			int index = 0;
			RareGetItemInfoList.Clear();
			foreach( KeyValuePair<int, int> keyPair in res.gachaRareItems )
			{
				DBC_ItemData dbcRareItemData	= DBC_ItemData.GetData( keyPair.Key );
				if( dbcRareItemData == null )
				{
					RsDebug.LogError( eRsDebug.UI, "CDCraftingResult.SetCraftingResultContext() DBC_ItemData.GetData({0}) Is null!", keyPair.Key );
					break;
				}
				
				if( index >= rareGetItemInfoList.Length )
				{
					break;
				}

				RsUtil.SetActive( rareGetItemInfoList[index].gameObject, true );

				CDCommonItemInfo rareItemInfo = new CDCommonItemInfo();
				rareItemInfo.SetItemDataInfo( rareGetItemInfoList[index], dbcRareItemData, keyPair.Value );
				rareGetItemInfoList[index].SetContext( rareItemInfo );
				RareGetItemInfoList.Add( rareItemInfo );

				++index;
			}

			// 나머지 슬롯은 비활성화 시킨다.
			for( int i=index; i<rareGetItemInfoList.Length; ++i )
			{
				RsUtil.SetActive( rareGetItemInfoList[i].gameObject, false );
			}
		}
	#endregion
	}
}
