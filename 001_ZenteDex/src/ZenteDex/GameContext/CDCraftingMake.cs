/*
 * Holds the bindable UI state for the crafting window in one lazily created shared instance.
 * SetCraftingMakeWindow fills the top item info, the material slots and their on-screen positions.
 * UpdateContextData then stores the chosen recipe and the craftable maximum.
 * ChangedCurrentSetMakeCount needs that stored recipe, and it recomputes price, affordability,
 * experience, the minus and plus button flags and each material slot's selected count whenever the
 * count changes. Every plain property reads or writes its EZData property, so bound widgets pick
 * up each new value.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;

using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	/// <summary>
	/// FileName : CDCraftingMake.cs
	/// Desc     : ZenteDex CDCraftingMake Class
	/// </summary>
	public class CDCraftingMake : EZData.Context
	{
	#region Variables
		/// <summary>
		/// Created on the first SetCraftingMakeWindow call and reused on later calls; it is bound
		/// to the top widget there.
		/// </summary>
		public CDCommonItemInfo						TopItemInfo;
		/// <summary>
		/// Null until UpdateContextData runs; ChangedCurrentSetMakeCount and GetCurrentItemId both
		/// read it.
		/// </summary>
		private DBC_CraftingData					m_CurrentCraftingData;

		/// <summary>
		/// The property objects are readonly, so each public *Property getter always hands bound
		/// widgets the same object while only its value changes.
		/// </summary>
		private readonly EZData.Property<bool>		_privateIsShowDyeingColorWidgetProperty		= new EZData.Property<bool>();
		private readonly PropertySafeInt			_privateCraftingMaxMakeCountProperty		= new PropertySafeInt();
		private readonly PropertySafeInt			_privateCraftingSetMakeCountProperty		= new PropertySafeInt();
		private readonly PropertySafeInt			_privateGetUserExpValueProperty				= new PropertySafeInt();
		private readonly EZData.Property<bool>		_privateIsShowGetExpProperty				= new EZData.Property<bool>();
		private readonly PropertySafeInt			_privateTotalPriceValueProperty				= new PropertySafeInt();
		private readonly EZData.Property<string>	_privateSmallIconNameProperty				= new EZData.Property<string>();
		private readonly EZData.Property<bool>		_privateIsMakePossibleUseMaterialProperty	= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsHaveDyeingColorProperty			= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsMinCountProperty					= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsMaxCountProperty					= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsShowLargeSlotBGProperty			= new EZData.Property<bool>();
		private readonly EZData.Property<bool>		_privateIsShowSmallSlotBGProperty			= new EZData.Property<bool>();
		private readonly EZData.Property<string>	_privateCraftingObjectNameProperty			= new EZData.Property<string>();
		private readonly PropertySafeInt			_privateCraftingObjectLevelProperty			= new PropertySafeInt();
		private readonly EZData.Property<bool>		_privateEnoughPriceProperty					= new EZData.Property<bool>();
	#endregion
	#region Singleton
		private static	CDCraftingMake m_instance = null;
		/// <summary>
		/// Built on first access; every later caller gets the same instance and its stored state.
		/// </summary>
		static public CDCraftingMake Get
		{
			get 
			{
				if( m_instance == null )
				{
					m_instance = new CDCraftingMake();
				}
				return m_instance;
			}
		}

	#endregion
	#region Property
		// 염색 창을 보여줄 것인가?
		public EZData.Property<bool>		IsShowDyeingColorWidgetProperty		{ get { return _privateIsShowDyeingColorWidgetProperty; } }
		public bool							IsShowDyeingColorWidget				{ get { return IsShowDyeingColorWidgetProperty.GetValue(); } set { IsShowDyeingColorWidgetProperty.SetValue( value ); } }
		// 만들기에 필요한 최대 갯수.
		public PropertySafeInt				CraftingMaxMakeCountProperty		{ get { return _privateCraftingMaxMakeCountProperty; } }
		/// <summary>
		/// Set from MakePossibleCount in UpdateContextData before IsMaxCount is compared against
		/// it.
		/// </summary>
		public int							CraftingMaxMakeCount				{ get { return CraftingMaxMakeCountProperty.GetValue(); } set { CraftingMaxMakeCountProperty.SetValue( value ); } }
		// 만들기에 설정된 갯수.
		public PropertySafeInt				CraftingSetMakeCountProperty		{ get { return _privateCraftingSetMakeCountProperty; } }
		public int							CraftingSetMakeCount				{ get { return CraftingSetMakeCountProperty.GetValue(); } set { CraftingSetMakeCountProperty.SetValue( value ); } }
		// 만들기에 따른 얻을 수 있는 성장도.
		public PropertySafeInt				GetUserExpValueProperty				{ get { return _privateGetUserExpValueProperty; } }
		public int							GetUserExpValue						{ get { return GetUserExpValueProperty.GetValue(); } set { GetUserExpValueProperty.SetValue( value ); } }
		// 성장도 표시 여부.
		public EZData.Property<bool>		IsShowGetExpProperty				{ get { return _privateIsShowGetExpProperty; } }
		public bool							IsShowGetExp						{ get { return IsShowGetExpProperty.GetValue(); } set { IsShowGetExpProperty.SetValue( value ); } }
		// 만들기에 필요한 총액.
		public PropertySafeInt				TotalPriceValueProperty				{ get { return _privateTotalPriceValueProperty; } }
		public int							TotalPriceValue						{ get { return TotalPriceValueProperty.GetValue(); } set { TotalPriceValueProperty.SetValue( value ); } }
		// 화폐 Icon.
		public EZData.Property<string>		SmallIconNameProperty				{ get { return _privateSmallIconNameProperty; } }
		public string						SmallIconName						{ get { return SmallIconNameProperty.GetValue(); } set { SmallIconNameProperty.SetValue( value ); } }
		// 만들기에 필요한 전제조건을 만족하는가?
		public EZData.Property<bool>		IsMakePossibleUseMaterialProperty	{ get { return _privateIsMakePossibleUseMaterialProperty; } }
		public bool							IsMakePossibleUseMaterial			{ get { return IsMakePossibleUseMaterialProperty.GetValue(); } set { IsMakePossibleUseMaterialProperty.SetValue( value ); } }
		// 아이템에 염색 가능한 컬러가 포함되었는가?
		public EZData.Property<bool>		IsHaveDyeingColorProperty			{ get { return _privateIsHaveDyeingColorProperty; } }
		public bool							IsHaveDyeingColor					{ get { return IsHaveDyeingColorProperty.GetValue(); } set { IsHaveDyeingColorProperty.SetValue( value ); } }
		// -버튼 표시 유무. (최소보다 같거나 작으면 버튼을 비활성화 시킨다.)
		public EZData.Property<bool>		IsMinCountProperty					{ get { return _privateIsMinCountProperty; } }
		/// <summary>
		/// Set by ChangedCurrentSetMakeCount to true when the count is 1 or less.
		/// </summary>
		public bool							IsMinCount							{ get { return IsMinCountProperty.GetValue(); } set { IsMinCountProperty.SetValue( value ); } }
		// +버튼 표시 유무. (최대보다 같거나 크면 버튼을 비활성화 시킨다.)
		public EZData.Property<bool>		IsMaxCountProperty					{ get { return _privateIsMaxCountProperty; } }
		/// <summary>
		/// Set by ChangedCurrentSetMakeCount to true when the count reaches or passes
		/// CraftingMaxMakeCount.
		/// </summary>
		public bool							IsMaxCount							{ get { return IsMaxCountProperty.GetValue(); } set { IsMaxCountProperty.SetValue( value ); } }
		// 만들기 슬롯을 설정하기 위한 특수한 Large BG 표시 여부.
		public EZData.Property<bool>		IsShowLargeSlotBGProperty			{ get { return _privateIsShowLargeSlotBGProperty; } }
		public bool							IsShowLargeSlotBG					{ get { return IsShowLargeSlotBGProperty.GetValue(); } set { IsShowLargeSlotBGProperty.SetValue( value ); } }
		// 만들기 슬롯을 설정하기 위한 특수한 Small BG 표시 여부.
		public EZData.Property<bool>		IsShowSmallSlotBGProperty			{ get { return _privateIsShowSmallSlotBGProperty; } }
		public bool							IsShowSmallSlotBG					{ get { return IsShowSmallSlotBGProperty.GetValue(); } set { IsShowSmallSlotBGProperty.SetValue( value ); } }
		// 만들어 지는 물품의 이름.
		public EZData.Property<string>		CraftingObjectNameProperty			{ get { return _privateCraftingObjectNameProperty; } }
		public string						CraftingObjectName					{ get { return CraftingObjectNameProperty.GetValue(); } set { CraftingObjectNameProperty.SetValue( value ); } }
		// 만들어 지는 물품의 레벨.
		public PropertySafeInt				CraftingObjectLevelProperty			{ get { return _privateCraftingObjectLevelProperty; } }
		public int							CraftingObjectLevel					{ get { return CraftingObjectLevelProperty.GetValue(); } set { CraftingObjectLevelProperty.SetValue( value ); } }
		// 설정한 갯수를 만들기에 충분한 금액을 가지고 있는가?
		public EZData.Property<bool>		EnoughPriceProperty					{ get { return _privateEnoughPriceProperty; } }
		public bool							EnoughPrice							{ get { return EnoughPriceProperty.GetValue(); } set { EnoughPriceProperty.SetValue( value ); } }
	#endregion
	#region Implements
		/// <summary>
		/// Filled through the ref argument of CDItemMaterialSlot.SetItemMaterialSlot, then updated
		/// with the chosen count only while materials suffice.
		/// </summary>
		public List<CDItemMaterialSlot>		ItemMaterialSlotList	= new List<CDItemMaterialSlot>();	// ItemMaterialSlot의 Context를 저장한다.

		/// <summary>
		/// Returns the first output item ID of the stored recipe, or 0 when no recipe is stored or
		/// it lists no output.
		/// </summary>
		public int							GetCurrentItemId	// 만들기 요청 시 사용될 ItemID.
		{
			get
			{
				if( m_CurrentCraftingData != null && m_CurrentCraftingData.GetItemIdArray.Length > 0 )
				{
					return m_CurrentCraftingData.GetItemIdArray[0];
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Logs and returns early on a null recipe, which leaves every value from the previous call
		/// in place.
		/// </summary>
		public void SetCraftingMakeWindow( RsUICommonItemInfo TopInfo, RsUIItemMaterialSlot[] ItemMaterialSlots, DBC_CraftingData dbcCraftingData )
		{
			if( dbcCraftingData == null )
			{
				RsDebug.LogError( "RsUIWindowCraftingMake.SetCraftingMakeWindow DBC_CraftingData is null!" );
				return;
			}
			
			// The dyeing colour widget starts hidden each time the window is set up.
			IsShowDyeingColorWidget = false;

			// 제작에 필요한 아이템 정보
			if( TopItemInfo == null )
			{
				TopItemInfo = new CDCommonItemInfo();
			}			
			// The top info is filled from the recipe with 1 as its count argument, so it does not
			// follow the chosen make count.
			TopItemInfo.SetCraftingDataInfo( TopInfo, dbcCraftingData, 1 );
			// Binding happens after the context is filled, so the widget reads complete values.
			TopInfo.SetContext( TopItemInfo );

			// 제작에 필요한 재료 정보
			CDItemMaterialSlot.SetItemMaterialSlot( ItemMaterialSlots, dbcCraftingData.ReqItemIdArray, dbcCraftingData.ReqItemValueArray, ref ItemMaterialSlotList );

			// 재료 갯수별 위치 설정.
			SetMaterialPosition( ItemMaterialSlots, dbcCraftingData );
		}

		// 재료 갯수별 위치 설정.
		public void SetMaterialPosition( RsUIItemMaterialSlot[] ItemMaterialSlots, DBC_CraftingData dbcCraftingData )
		{
			// The material count picks both the background style and the anchor set below.
			int materialCount = dbcCraftingData.ReqItemIdArray.Length; // 재료 갯수.

			// 0 materials shows neither background, 1 or 2 show the small one, and 3 or more show
			// the large one.
			IsShowLargeSlotBG = (materialCount > 0 && materialCount >= 3 ) ? true : false;
			IsShowSmallSlotBG = (materialCount > 0 && materialCount <= 2 ) ? true : false;

			// Odd counts copy positions from the OddPosition anchors and even counts from
			// EvenPosition; for example, 3 materials move slots 0 to 2 onto OddPosition 0 to 2.
			// Slots keep their old positions when either array is null or shorter than the
			// material count, and a count of 0 moves nothing.
			if( ItemMaterialSlots != null && ItemMaterialSlots.Length >= materialCount && materialCount % 2 == 1 )
			{
				GameObject[] goArrayPosition = RsUIMode.WindowCraftingMake.OddPosition;
				if( goArrayPosition != null && goArrayPosition.Length >= materialCount )
				{
					for( int i=0; i<materialCount; ++i )
					{
						ItemMaterialSlots[i].transform.position = goArrayPosition[i].transform.position;
					}
				}
			}
			else if( ItemMaterialSlots != null && ItemMaterialSlots.Length >= materialCount && materialCount % 2 == 0 )
			{
				GameObject[] goArrayPosition = RsUIMode.WindowCraftingMake.EvenPosition;
				if( goArrayPosition != null && goArrayPosition.Length >= materialCount )
				{
					for( int i=0; i<materialCount; ++i )
					{
						ItemMaterialSlots[i].transform.position = goArrayPosition[i].transform.position;
					}
				}
			}
		}

		// 만들어 지는 물품의 정보를 설정.
		public void SetCraftingObjectInfo( DBC_ItemData dbcItemData )
		{
			// A null item leaves the name and level from the previous call.
			if( dbcItemData == null )
				return;

			CraftingObjectName = dbcItemData.Name;
			// The displayed level is taken from the item's Grade.
			CraftingObjectLevel = dbcItemData.Grade;
		}

		// 만들기 특성상 플레이 도중 바뀌는 정보들을 재 설정한다.
		public void UpdateContextData( CDCraftingDetailSlot detailInfo, int MakePossibleCount, int CurrentMakeCount )
		{
			// Context에서 데이터를 가져다 쓰는 UI는 NGUIContextEvent를 통해 바로 반영이 되고 있다.
			IsMakePossibleUseMaterial = detailInfo.IsCraftingMakePossible;
			CraftingMaxMakeCount = MakePossibleCount;
			// The price uses the current count only when crafting is possible and 1 otherwise;
			// ChangedCurrentSetMakeCount below overwrites it anyway from the count alone.
			TotalPriceValue = RsNetFunction.GetCraftingPrice( detailInfo.dbcCraftingData, detailInfo.IsCraftingMakePossible ? CurrentMakeCount:1 );
			SetBuyPriceIconName( (int)detailInfo.dbcCraftingData.CraftPriceType );
			
			// This must come before ChangedCurrentSetMakeCount, which reads the stored recipe; in
			// the other order it would price the previous recipe, or log and stop on the first
			// call.
			m_CurrentCraftingData = detailInfo.dbcCraftingData;

			ChangedCurrentSetMakeCount( CurrentMakeCount );
		}

		// 자주 바뀔 수 있는 만들기 변수들을 이 함수를 통해 설정하도록 한다.
		public void ChangedCurrentSetMakeCount( int makeCount )
		{
			// Without a stored recipe it logs and leaves every value unchanged.
			if( m_CurrentCraftingData == null )
			{
				RsDebug.LogError( eRsDebug.UI, "CDCraftingMake DBC_CraftingData is Null!" );
				return;
			}

			// Counts of 0 or less are priced as 1; for example, a count of 0 gets the price for a
			// single craft.
			TotalPriceValue = RsNetFunction.GetCraftingPrice( m_CurrentCraftingData, (makeCount>0) ? makeCount : 1 );
			// Affordability comes from the profile's PaymentPrice check for the recipe's price
			// type and the new total.
			EnoughPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( m_CurrentCraftingData.CraftPriceType, TotalPriceValue, true );
			CraftingSetMakeCount = makeCount;
			// Experience scales with the count, and a count of 0 or less falls back to one craft's
			// worth; with UserExp 20, a count of 3 gives 60 and a count of 0 gives 20.
			GetUserExpValue = (makeCount > 0) ? ( m_CurrentCraftingData.UserExp * makeCount ) : m_CurrentCraftingData.UserExp;
			IsShowGetExp = (GetUserExpValue > 0) ? true : false;
			// With a maximum of 5, a count of 5 sets IsMaxCount and a count of 1 sets IsMinCount.
			IsMaxCount = (makeCount >= CraftingMaxMakeCount) ? true : false;
			IsMinCount = (makeCount <= 1) ? true : false;


			// When materials are short, the slots keep the counts they showed before.
			if( IsMakePossibleUseMaterial )
			{
				foreach( CDItemMaterialSlot itemMaterial in ItemMaterialSlotList )
				{
					itemMaterial.UpdateSelectedCount( CraftingSetMakeCount );
				}
			}
		}

		// PriceType에 해당하는 Icon 이름을 변경함.
		public void SetBuyPriceIconName( int BuyPriceType )
		{
			// An unknown price type leaves SmallIconName as it was, and nothing is logged.
			DBC_PriceType dbcPriceType = DBC_PriceType.GetData( BuyPriceType );
			if( dbcPriceType != null )
			{
				SmallIconName = dbcPriceType.SmallIcon;
				return;
			}
		}

		// 염색 가능한 컬러에 대한 정보를 저장.
		public void SetDyeingColorInfo( RsUIDyeingColorSlot[] ColorSlots, DBC_ItemData dbcItemData )
		{
			// The flag is true when the item lists at least one dye colour.
			IsHaveDyeingColor = (dbcItemData.DyeColorIdListArray.Length > 0) ? true : false;

			// Only the first min(colours, slots) slots are filled, and colours beyond the slot
			// count are dropped.
			for(int i=0; i<dbcItemData.DyeColorIdListArray.Length; ++i )
			{
				DBC_ColorListData colorListData = DBC_ColorListData.GetData( dbcItemData.DyeColorIdListArray[i] );

				if( ColorSlots.Length > i )
				{
					ColorSlots[i].SetColorSlot( colorListData );
				}
			}

			// 남은 ColorSlots 비우기.
			for(int i=dbcItemData.DyeColorIdListArray.Length; i<ColorSlots.Length; ++i )
			{
				if( ColorSlots.Length > i )
				{
					// With 2 colours and 5 slots, slots 0 and 1 are filled and slots 2 to 4 are
					// emptied here.
					ColorSlots[i].EmptySlot();
				}
			}
		}
	#endregion
	}
}
