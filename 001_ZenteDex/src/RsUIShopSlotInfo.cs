/*
 * Fills one shop slot's widgets from item table data: name, description, icon, tag, price, lock
 * state, whether it can be bought, required level, deco point and owned count. The SetShopSlot
 * overload that takes shop goods looks up the item row and hands off to the full overload. That
 * overload also sets the public flags and the open-condition arrays that GetRequireLevel later
 * reads, so the arrays must be assigned before the level is worked out. The other methods adjust
 * the price display, resize the parent widget, or spawn and despawn an indicator on the background
 * sprite.
 */
using UnityEngine;

public class RsUIShopSlotInfo : MonoBehaviour
{
    // Fixed Icon Color
    public Color SHOP_COLOR_BUY_IMPOSSIBLE = new Color(178f, 166f, 165f);
    public Color SHOP_LEVEL_COLOR_BUY_POSSIBLE = new Color(107f, 77f, 62f);
    public Color SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS = new Color(230f, 103f, 103f);
    public Color SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS = new Color(53f, 128f, 172f);
    public Color SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE = new Color(255f, 82f, 78f);
    public Color SHOP_COUNT_BG_COLOR_BUY_POSSIBLE = new Color(116f, 75f, 65f);

	// Local Widget In Prefab
	public UIWidget m_ParentWidget;
    public UISprite m_ItemBGSprite;
    public UISprite m_ItemIconSprite;
	public UIWidget[] m_ItemLockedWidgets;
	public UIWidget[] m_ItemCountOverWidgets;
    public UISprite m_SaleIconSprite;
    public UILabel m_SaleValueLabel;
    public UISprite m_TagIconSprite;
    public UILabel m_TagIconNameLabel;
    public UISprite m_PriceTypeIconSprite;
    public UILabel m_PriceValueLabel;
	public UISprite m_SaleLineSprite;
    public UILabel m_SalePriceValueLabel;
	public UISprite m_HaveCountBGSprite;
	public UILabel m_HaveCountLabel;
    public UILabel m_CountLabel;
    public UILabel m_NameLabel;
    public UILabel m_DescLabel;
    public UILabel m_RequireLevelLabel;
    public UILabel m_DecoLabel;

	// Local Script In Prefab
	public RsUIChildWidgetAlign m_PriceAlign;
	public RsUIBaseItemSlotInfo m_BaseItemInfo;

	[HideInInspector]
	public bool IsOpen;
	[HideInInspector]
	public bool IsSale;
	[HideInInspector]
	public bool IsPossileBuying;
	[HideInInspector]
	public int[] OpenDataIdArray;
	[HideInInspector]
	public int[] OpenValueArray;
	[HideInInspector]
	public int ItemValue;
	[HideInInspector]
	public ZenteDex.GameData.Type_BuyMethodType BuyMethodType;
	
	/// <summary>
	/// Starts at Max and is replaced once SetShopSlot resolves the real price type.
	/// </summary>
	private ZenteDex.GameData.Ref_PriceType PriceType = ZenteDex.GameData.Ref_PriceType.Max;
	private int SaleRateValue;
	private double PriceValue;
	private ZenteDex.GameData.DBC_ItemData m_ItemData;

	/// <summary>
	/// A zero value means the base size has not been captured yet. SetParentWidgetSize records it
	/// on the first call, so later calls scale from the original size instead of an already scaled
	/// one.
	/// </summary>
	private Vector2 m_OrignSize = Vector2.zero;

	/// <summary>
	/// Anchors on these widgets are refreshed at the end of SetShopSlot, after labels and sprites
	/// have changed size.
	/// </summary>
	public UIWidget[] m_UpdateAnchorList;

	public ZenteDex.GameData.DBC_ItemData ItemData
	{ 
		get { return m_ItemData; } 
	}

	/// <summary>
	/// Resolves the item row from the goods ItemId and passes on the goods quantity and buy method,
	/// never as a forced buy. If either lookup fails, it logs an error and returns without touching
	/// any widget.
	/// </summary>
	public void SetShopSlot(ZenteDex.GameData.DBC_ShopGoods dbcShopGoodsData)
	{
		if (dbcShopGoodsData == null)
		{
			RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_ShopGoods is Null!");
			return;
		}

		ZenteDex.GameData.DBC_ItemData dbcItemData = ZenteDex.GameData.DBC_ItemData.GetData(dbcShopGoodsData.ItemId);
		if (dbcItemData == null)
		{
			RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_ItemData.GetData({0}) is Null!",
			                 dbcShopGoodsData.ItemId);
			return;
		}

		SetShopSlot(dbcItemData, dbcShopGoodsData.ItemValue, false, dbcShopGoodsData.BuyMethodType);
	}

	/// <summary>
	/// ItemValue is the bundle quantity: it multiplies the table price and is checked against the
	/// purchase limit. IsForceBuy sets both IsOpen and IsPossileBuying to true, but the group-item
	/// check further down can still clear IsPossileBuying.
	/// </summary>
	public void SetShopSlot(ZenteDex.GameData.DBC_ItemData dbcItemData, int ItemValue, bool IsForceBuy, ZenteDex.GameData.Type_BuyMethodType BuyMethodType)
	{
		if (dbcItemData == null)
		{
			RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_ItemData is Null!");
			return;
		}

		m_ItemData = dbcItemData;
		this.ItemValue = ItemValue;
		this.BuyMethodType = BuyMethodType;

		RsUtil.SetLabelText(m_NameLabel, dbcItemData.Name);
		RsUtil.SetLabelText(m_DescLabel, RsString.GetWithFormat(dbcItemData.Desc));

		// Any positive discount rate marks the slot as on sale and shows the SALE tag instead of
		// the item's own tag.
		SaleRateValue = ZenteDex.GameContext.CDShop.Get.GetDisCountByItemId(dbcItemData.ItemId);
		IsSale = (SaleRateValue > 0);
		ZenteDex.GameData.Ref_IconTagType IconTagType = 
			(ZenteDex.GameData.Ref_IconTagType)(SaleRateValue > 0 ? (int)ZenteDex.GameData.Ref_IconTagType.SALE : (int)dbcItemData.IconTag);

		// An item whose table tag is SALE but has no current discount shows no tag at all.
		if (IconTagType == ZenteDex.GameData.Ref_IconTagType.SALE && SaleRateValue <= 0)
			IconTagType = ZenteDex.GameData.Ref_IconTagType.NONE;

		RsUtil.SetShopTagInfo(IconTagType, m_TagIconSprite, m_TagIconNameLabel, 
		                      SaleRateValue, m_SaleIconSprite, m_SaleValueLabel);

		// 가구슬롯은 각각의 메쉬가 아이콘.일반 아이템 슬롯은 엑셀에서 지정된 아이콘으로 넣기. 예)음식
		if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
		    (dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FURNITURE ||
		 	 dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE))
		{
			if (m_ItemIconSprite != null) { RsUtil.SetActive(m_ItemIconSprite, false); }
		}
		else
		{
			RsUtil.SetActive(m_ItemIconSprite, true);
			RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
		}

		// Real-money items take their price from the billing manager by product id. The table
		// price and the ItemValue multiplier are not used in this branch.
		if (dbcItemData.BuyPriceType == ZenteDex.GameData.Ref_PriceType.REALCASH)
		{
			string ProductID = RsBillingMgr.Get.GetProductID(dbcItemData.ItemId);
			PriceValue = RsBillingMgr.Get.GetProductPrice(ProductID);
			PriceType = dbcItemData.BuyPriceType;

			RsUtil.SetShopPriceInfo(IconTagType, PriceType, PriceValue, SaleRateValue, m_PriceValueLabel, 
			                        m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);
		}
		else
		{
			// For farm types NONE and ONETOMULTITYPE, the price and open conditions come from the
			// item row; other farm types use the farm row linked by FarmId. Either way the price
			// is the unit price times the quantity, for example 50 × 3 = 150.
			if (dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.NONE ||
			    dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.ONETOMULTITYPE)
			{
				PriceValue = dbcItemData.BuyPriceValue * ItemValue;
				PriceType = dbcItemData.BuyPriceType;
				OpenDataIdArray = dbcItemData.OpenDataIdArray;
				OpenValueArray = dbcItemData.OpenValueArray;
			}
			else
			{
				ZenteDex.GameData.DBC_FarmData dbcFarmData = 
					ZenteDex.GameData.DBC_FarmData.GetData(dbcItemData.FarmId);
				if (dbcFarmData == null)
				{
					RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_FarmData.GetData({0}) is Null!",
					                 dbcItemData.FarmId);
					// Returning here skips the lock, availability, level, deco and count updates
					// for this call.
					return;
				}

				PriceValue = dbcFarmData.BuyPriceValue * ItemValue;
				PriceType = dbcFarmData.BuyPriceType;
				OpenDataIdArray = dbcFarmData.OpenDataIdArray;
				OpenValueArray = dbcFarmData.OpenValueArray;
			}

			RsUtil.SetShopPriceInfo(IconTagType, PriceType, PriceValue, SaleRateValue, m_PriceValueLabel, 
			                        m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);
		}

		// 잠금 정보 설정
		IsOpen = ZenteDex.GameContext.ContextUtills.IsCheckOpenCondition(OpenDataIdArray, OpenValueArray);
		// A forced buy counts as open whatever the open conditions say.
		IsOpen = IsForceBuy ? true : IsOpen;
		foreach (UIWidget widget in m_ItemLockedWidgets)
		{ RsUtil.SetActive(widget, !IsOpen); }

		// The limit is checked with the full bundle quantity. Only the PAY_POINT_SATISFY_CONDITION
		// method also requires the user's deco point to be in range for this item; other methods
		// pass this check automatically.
		bool isBuyable = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId, ItemValue);
		bool isSatisfyCondition = (BuyMethodType != ZenteDex.GameData.Type_BuyMethodType
		                           .PAY_POINT_SATISFY_CONDITION || RsGlobalUserMgr.Get.MyData.Profile.
		                           IsRangeDecoPoint(dbcItemData.DecoPoint));
		IsPossileBuying = (IsOpen && isBuyable && isSatisfyCondition);
		IsPossileBuying = IsForceBuy ? true : IsPossileBuying;

		// 그룹아이템 제한
		if (dbcItemData.ItemGroupId != 0)
		{
			// If the user already holds an item from the same group, buying is blocked, even for a
			// forced buy.
			bool havegroupitem = RsUtil.IsHaveGroupItem(dbcItemData.ItemId);
			if (havegroupitem)
			{
				IsPossileBuying = false;
			}
		}
		
		// Count-over widgets appear only on open slots that cannot be bought. Locked slots show
		// their lock widgets instead.
		foreach (UIWidget widget in m_ItemCountOverWidgets)
		{ RsUtil.SetActive(widget, IsOpen && !IsPossileBuying); }

		// 필요 데코 점수 설정
		int DecoPointValue = dbcItemData.DecoPoint;
		int LevelValue = GetRequireLevel(dbcItemData);
		RsUtil.SetLabelText(m_RequireLevelLabel, LevelValue.ToString());
		// The required-level label uses the possible colour when the user's level is at or above
		// the level returned by GetRequireLevel.
		RsUtil.SetWidgetColor(m_RequireLevelLabel, RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel >= LevelValue ?
		                      SHOP_LEVEL_COLOR_BUY_POSSIBLE : SHOP_COLOR_BUY_IMPOSSIBLE);

		Color DecoColor;
		// A non-negative deco point uses the plus colour. A negative one uses the minus colour if
		// GetCalculateDecoPoint for this item is non-negative, and the impossible colour
		// otherwise.
		if (DecoPointValue >= 0) {
			DecoColor = SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS;
		}
		else if (RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(dbcItemData.ItemId, null, null, null) >= 0){
			DecoColor = SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS;
		}
		else{
			DecoColor = SHOP_COLOR_BUY_IMPOSSIBLE;
		}

		// Positive values get an explicit sign: 5 shows "+5", 0 shows "0" and -3 shows "-3".
		RsUtil.SetLabelText(m_DecoLabel, DecoPointValue > 0 ? string.Format("+{0}", DecoPointValue) : DecoPointValue.ToString());
		RsUtil.SetWidgetColor(m_DecoLabel, DecoColor);

		// 갯수 설정
		RsUtil.SetActive(m_HaveCountBGSprite, IsOpen);
		// The owned count appears only on open slots. Its background colour comes from a limit
		// check with quantity 0, which tests the count already held.
		if (IsOpen)
		{
			RsUtil.SetLabelText(m_HaveCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText(dbcItemData, 0));
			RsUtil.SetWidgetColor(m_HaveCountBGSprite, RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId, 0) ?
			                      SHOP_COUNT_BG_COLOR_BUY_POSSIBLE : SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE);
		}

		// The text is written for any bundle larger than one, but it is only visible when the slot
		// is open. For example, a quantity of 3 shows "x 3".
		bool isCountExist = ItemValue > 1;
		RsUtil.SetActive(m_CountLabel, isCountExist && IsOpen);
		if (isCountExist)
		{
			RsUtil.SetLabelText(m_CountLabel, string.Format("x {0}", ItemValue));
		}

		// 슬롯을 아이템으로 설정
		if (m_BaseItemInfo != null)
		{
			// The embedded base slot is always given the item with a count of 1, whatever the
			// bundle quantity.
			m_BaseItemInfo.SetItemSlot(dbcItemData, 1, 0, 0);
		}
		
		// 앵커 갱신
		foreach ( UIWidget widget in m_UpdateAnchorList )
		{
			if ( widget != null )
			{
				widget.UpdateAnchors();
			}
		}
	}

	/// <summary>
	/// Works in one of two modes, chosen by the length of LimitCntLevelArray. It returns 0 when no
	/// level rule applies.
	/// </summary>
	private int GetRequireLevel(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		int LevelValue = 0;
		bool isBuyable = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(dbcItemData.ItemId, 0);

		// Walks the level steps, keeping the last step at or below the user's level. At the first
		// step above that level, it takes that step only if the limit is already reached, then
		// stops. For example, with {5, 10, 20} and user level 12, the result is 20 when the limit
		// is reached and 10 otherwise. If the user is below every step, the first step is used.
		if (dbcItemData.LimitCntLevelArray.Length > 1)
		{
			int userLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;

			for (int idx = 0; idx < dbcItemData.LimitCntLevelArray.Length; idx++)
			{
				if (userLevel < dbcItemData.LimitCntLevelArray[idx])
				{
					if (!isBuyable) {
						LevelValue = dbcItemData.LimitCntLevelArray[idx];
					}
					break;
				}

				LevelValue = dbcItemData.LimitCntLevelArray[idx];
			}

			if (LevelValue == 0 && dbcItemData.LimitCntLevelArray.Length > 0)
				LevelValue = dbcItemData.LimitCntLevelArray[0];
		}
		else
		{
			// Otherwise it reads the open-condition arrays stored by SetShopSlot and returns the
			// value of the first USERLEVEL condition. Entries whose open data is missing are
			// skipped.
			for (int idx = 0; OpenDataIdArray != null && idx < OpenDataIdArray.Length; idx++)
			{
				if (idx >= OpenDataIdArray.Length)
				{ break; }
				
				// OpenValueArray is read in parallel with OpenDataIdArray, so it must be at least
				// as long.
				int OpenValue = OpenValueArray[idx];
				ZenteDex.GameData.DBC_OpenData dbcOpenData = 
					ZenteDex.GameData.DBC_OpenData.GetData(OpenDataIdArray[idx]);
				if (dbcOpenData == null)
				{ continue; }
				if (dbcOpenData.OpenType == ZenteDex.GameData.Ref_OpenType.USERLEVEL)
				{
					LevelValue = OpenValue;
					break;
				}
			}
		}

		return LevelValue;
	}
	
	/// <summary>
	/// Replaces only the price icon and the value label with the given type and amount, formatted
	/// with thousands separators (12345 shows "12,345"), then realigns the price group. If the
	/// price type is not found, it logs an error and leaves the display unchanged.
	/// </summary>
	public void SetPricePassGoodsStockTime(ZenteDex.GameData.Ref_PriceType PriceType, int PriceValue)
	{
		ZenteDex.GameData.DBC_PriceType dbcPriceType = 
			ZenteDex.GameData.DBC_PriceType.GetData((int)PriceType);
		if (dbcPriceType == null)
		{
			RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_PriceType.GetData({0}) is Null!",
			                 PriceValue);
			return;
		}
		
		RsUtil.SetSpriteName(m_PriceTypeIconSprite, dbcPriceType.SmallIcon);
		RsUtil.SetLabelText(m_PriceValueLabel, string.Format("{0:#,0}", PriceValue));

		// 가격보조 재정렬
		if (m_PriceAlign != null)
		{
			m_PriceAlign.ReAlign();
		}
	}

	/// <summary>
	/// Hides the price icon and both price labels; the sale line sprite is left as it is.
	/// </summary>
	public void HidePriceInfo()
	{
		RsUtil.SetActive(m_PriceTypeIconSprite, false);
		RsUtil.SetActive(m_PriceValueLabel, false);
		RsUtil.SetActive(m_SalePriceValueLabel, false);
	}

	/// <summary>
	/// Sets the parent to whole multiples of its original size. For example, an original 100×120
	/// with counts (2, 1) becomes 200×120. Does nothing when no parent widget is set.
	/// </summary>
	public void SetParentWidgetSize(int wCount, int hCount)
	{
		if (null == m_ParentWidget)
		{
			return;
		}

		if (m_OrignSize == Vector2.zero)
		{
			m_OrignSize = new Vector2(m_ParentWidget.width, m_ParentWidget.height);
		}

		m_ParentWidget.width = (int)m_OrignSize.x * wCount;
		m_ParentWidget.height = (int)m_OrignSize.y * hCount;

		if (m_ItemIconSprite != null)
		{
			m_ItemIconSprite.UpdateAnchors();
		}
	}

	/// <summary>
	/// The indicator is anchored to the background sprite. Nothing happens when the indicator
	/// manager is absent, and the extra option is passed only when one is supplied.
	/// </summary>
	public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption IndiOption = null)
	{
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			if (IndiOption == null)
			{
				RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option);
			}
			else
			{
				RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option, IndiOption);
			}
		}
	}

	public void DespawnIndicator()
	{
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemBGSprite);
		}
	}
}
