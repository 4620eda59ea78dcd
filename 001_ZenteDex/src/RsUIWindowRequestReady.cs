/*
 * Drives the window where the player sets up a request for one item: choosing how many to request
 * with a count slider and a unit price with a price slider, then confirming. All chosen values
 * live in the shared CDRequestReady.Get context, and the sliders only view it. The slider
 * callbacks and +/- buttons write the context and then refresh it with UpdatePriceInfo, except
 * where a slider is pinned to its end. ShowRequestReadyWindow must run first: it stores the item
 * and sets the count range before the price range, because the price range depends on the current
 * count. Confirming shows a gold-cost prompt, and a YES answer sends the signup request.
 */
using UnityEngine;
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDRequestReady))]
public class RsUIWindowRequestReady : RsUIWindow
{
	public RsUIBaseItemSlotInfo m_BaseItemInfo = null;

	public RsObjectHandler m_ItemObjectHandler = null;
	public UILabel m_ItemCountLabel = null;
	
	public UISlider m_CountSlider = null;
	public UISlider m_PriceSlider = null;

	public RsUIToggledObjects m_1UnitToggledObject = null;
	public RsUIToggledObjects m_10UnitToggledObject = null;
	public RsUIToggledObjects m_100UnitToggledObject = null;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}
	
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
	}

	/// <summary>
	/// Item id of the shown item; it stays 0 until SetItemInfo accepts an item, and
	/// OnButton_ShowItemInfo does nothing while it is 0.
	/// </summary>
	private int CurrentItemId = 0;
	public void ShowRequestReadyWindow( DBC_ItemData ItemData )
	{
		// The tutorial hook runs only while the tutorial manager exists and not all tutorials are
		// finished.
		if((RsTutorialManager.GET != null) && (RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial == false))
			RsTutorialManager.GET.CheckTutorial_OpenUI(eRsWindowType.Request_Ready.ToString());
	 
		// Item setup comes before SetContext and ShowWindow, so the context already holds the
		// item, count range and price range when SetContext is called.
		SetItemInfo(ItemData);
		SetContext(CDRequestReady.Get);
		ShowWindow();
	}

	private void SetItemInfo(DBC_ItemData ItemData)
	{
		// A null item, an id of 0 or a missing slot view leaves the window and the context
		// untouched, so the previous item's values remain.
		if( m_BaseItemInfo != null
			&& ItemData != null
			&& ItemData.ItemId != 0 )
		{
			CurrentItemId = ItemData.ItemId;

			m_BaseItemInfo.SetItemSlot(ItemData, 1, 0, 0);

			bool isAni = false;
			if( m_ItemObjectHandler != null &&  m_BaseItemInfo.m_ItemIconSprite != null)
			{
				RsUtil.SetTk2dSprite(m_ItemObjectHandler, ItemData,  m_BaseItemInfo.m_ItemIconSprite, out isAni);
			}

			RsUtil.SetLabelText(m_ItemCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText(ItemData, 0));
			if(m_ItemCountLabel != null)
				m_ItemCountLabel.UpdateAnchors();
			
			CDRequestReady.Get.PriceChangeUnit = 1;
			CDRequestReady.Get.ItemData = ItemData;
			
			// Both sliders are reset to 0 before their ranges are set. The count slider must come
			// first because SetPriceSlider reads the current count from it through
			// GetCurrentRequestCount.
			if (m_CountSlider != null)
			{
				m_CountSlider.value = 0;
				SetCountSlider(ItemData);
			}
			
			if (m_PriceSlider != null)
			{
				m_PriceSlider.value = 0;
				SetPriceSlider(ItemData);
			}
			
			OnButton_PriceChangeUnit_One();

			CDRequestReady.Get.UpdatePriceInfo();
		}
	}
	
	private void SetCountSlider(DBC_ItemData ItemData)
	{
		if (m_CountSlider)
		{
			// The count range starts at the server maximum and shrinks to the item's remaining
			// allowance (limit minus held count) when that is smaller. For example, a server max
			// of 10, a limit of 5 and 2 held give 3 steps.
			int MaxCount = RsServerConstants.Get.REQUEST_MAX_COUNT;
			if (ItemData.IsLimit)
			{
				int nLimitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(ItemData.LimitCntLevelArray, ItemData.LimitCntArray);
				int nHasCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemData.ItemId);
				int restCount = nLimitCount - nHasCount;
				if (restCount < MaxCount)
					MaxCount = restCount;
			}

			m_CountSlider.numberOfSteps = MaxCount;
			// The starting count is REQUEST_MY_LIMIT_COUNT, the same value that
			// GetCurrentRequestCount returns for a slider at 0.
			CDRequestReady.Get.SetCountInfo(
				RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT,
				MaxCount);

			// With only one allowed count, the slider is pinned to its end, matching the pin in
			// OnChange_CountValue.
			if (CDRequestReady.Get.CountMaxValue == 1)
			{
				if(null == m_CountSlider) return;
				m_CountSlider.value = 1;
				return;
			}
		}
	}
	
	private void SetPriceSlider(DBC_ItemData ItemData, bool IsUpdate = false)
	{
		if (m_PriceSlider)
		{
			int currentRequestCount = GetCurrentRequestCount();

			// Minimum price is the sell price times the minimum rate, rounded up. Maximum is
			// (count × sell price + commission rate × gold) / (count × (1 + commission rate)),
			// rounded up, then capped at the player's gold and raised to at least the minimum. For
			// example, sell price 100, min rate 0.5, count 2, rate 0.1 and gold 1000 give min 50
			// and max ceil(300 / 2.2) = 137, so 88 slider steps.
			int minPrice = (int)System.Math.Ceiling(
				ItemData.SellPriceValue * RsServerConstants.Get.REQUEST_MIN_PRICE_RATE);

			int maxPrice = (int)System.Math.Ceiling(
				(currentRequestCount * ItemData.SellPriceValue + RsServerConstants.Get.REQUEST_COMMISION_RATE * RsGlobalUserMgr.Get.MyData.Profile.Gold) /
				(currentRequestCount * (RsServerConstants.Get.REQUEST_COMMISION_RATE + 1f)));

			maxPrice = (int)Mathf.Min(maxPrice, RsGlobalUserMgr.Get.MyData.Profile.Gold);
			maxPrice = Mathf.Max(minPrice, maxPrice);

			m_PriceSlider.numberOfSteps = maxPrice - minPrice + 1;
			
			// On an update the price already chosen is kept; on first setup the price starts at
			// the minimum.
			int ChagePrice = IsUpdate ? CDRequestReady.Get.PriceValue : minPrice;
			CDRequestReady.Get.SetPriceInfo(ChagePrice, minPrice, maxPrice);

			// When even the minimum price is not below the player's gold, the price slider is
			// pinned to its end.
			if (CDRequestReady.Get.PriceMinValue >= RsGlobalUserMgr.Get.MyData.Profile.Gold)
			{
				if(null == m_PriceSlider) return;
				m_PriceSlider.value = 1;
				return;
			}
		}
	}

	public void OnButton_ShowItemInfo()
	{
		if(CurrentItemId != 0)
		{
			RsUIMode.WindowItemInfo.ShowItemInfo(
				CurrentItemId,
				ZenteDex.Network.eItemState.None,
				false,
				false, 
				RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId, true, true));	
		}
	}
	
	public void OnButton_Request_Signup()
	{
		// AllPriceValue, computed by the context, is checked against gold before any prompt. The
		// price type row only supplies the currency name shown in the message.
		if (CDRequestReady.Get.AllPriceValue > RsGlobalUserMgr.Get.MyData.Profile.Gold)
		{
			RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.GOLD);
			return;
		}
		
		DBC_PriceType ptd = DBC_PriceType.GetData((int)Ref_PriceType.GOLD);
		if (null == ptd)
		{
			RsDebug.LogError("RsUIWindowRequestReady.OnButton_RequestAccept() DBC_PriceType.GetData({0}) is Null!", Ref_PriceType.GOLD);
			return;
		}
		
		RsString.MsgBox(Ref_MessageBox.Request_Add_Ask, Res_Request_Signup,
			CDRequestReady.Get.AllPriceValue,
			ptd.Name);
	}
	
	private void Res_Request_Signup(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
		case Type_MessageBoxResult.YES:
			// Only YES sends the request, and it takes item, count, price and commission from the
			// context at the moment of the answer.
			RsTask.Get.Request( RsRequest._Signup_Request(
				CDRequestReady.Get.ItemData.ItemId, 
				CDRequestReady.Get.CountValue, 
				CDRequestReady.Get.PriceValue,
				CDRequestReady.Get.CommissionValue));
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Maps the count slider's 0–1 value to a count. No slider or a value of 0 gives
	/// REQUEST_MY_LIMIT_COUNT, and 1 gives numberOfSteps. Other values truncate value × steps and
	/// add 1, so 0.35 with 10 steps gives 4.
	/// </summary>
	public int GetCurrentRequestCount()
	{
		if (null == m_CountSlider)
			return RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;

		if (m_CountSlider.value == 0f)
			return RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;

		if (m_CountSlider.value == 1f)
		{
			return m_CountSlider.numberOfSteps;
		}
		
		int ValueInteger = (int)((m_CountSlider.value * m_CountSlider.numberOfSteps));

		return ValueInteger + 1;
	}

	/// <summary>
	/// Uses the same mapping for price, offset from the minimum. No slider gives 1, 0 gives the
	/// minimum and 1 the maximum. Otherwise it truncates value × steps and adds the minimum, so 0.5
	/// with 88 steps and minimum 50 gives 94.
	/// </summary>
	public int GetCurrentRequestPrice()
	{
		if (null == m_PriceSlider)
			return 1;

		if (m_PriceSlider.value == 0f)
			return CDRequestReady.Get.PriceMinValue;
		
		if (m_PriceSlider.value == 1f)
		{
			return CDRequestReady.Get.PriceMaxValue;
		}
		
		int ValueInteger = (int)((m_PriceSlider.value * m_PriceSlider.numberOfSteps));
		return ValueInteger + CDRequestReady.Get.PriceMinValue;
	}

	/// <summary>
	/// The three unit buttons set the step used by the price +/- buttons and highlight their
	/// toggle. SetItemInfo calls the one-unit version to reset the step for each item.
	/// </summary>
	public void OnButton_PriceChangeUnit_One()
	{
		CDRequestReady.Get.PriceChangeUnit = 1;

		if (m_1UnitToggledObject != null)
		{
			m_1UnitToggledObject.SetActive();
		}
	}
	
	public void OnButton_PriceChangeUnit_Ten()
	{
		CDRequestReady.Get.PriceChangeUnit = 10;
		
		if (m_10UnitToggledObject != null)
		{
			m_10UnitToggledObject.SetActive();
		}
	}
	
	public void OnButton_PriceChangeUnit_Hundred()
	{
		CDRequestReady.Get.PriceChangeUnit = 100;
		
		if (m_100UnitToggledObject != null)
		{
			m_100UnitToggledObject.SetActive();
		}
	}

	/// <summary>
	/// Recomputes the price range after the count changes while trying to keep the previous price.
	/// If that price is at or above the new maximum, it snaps to the maximum. Otherwise the slider
	/// is repositioned proportionally, so price 94 in a 50–137 range gives about 0.506.
	/// </summary>
	public void UpdateByChangeCount()
	{
		int lastRegValue = CDRequestReady.Get.PriceValue;
		DBC_ItemData ItemData = CDRequestReady.Get.ItemData;

		SetPriceSlider(ItemData, true);

		if (lastRegValue >= CDRequestReady.Get.PriceMaxValue)
		{
			if (m_PriceSlider)
			{
				m_PriceSlider.value = 1f;
				CDRequestReady.Get.PriceValue = CDRequestReady.Get.PriceMaxValue;
			}
		}
		else
		{
			if (m_PriceSlider)
			{
				m_PriceSlider.value = 
					(float)(lastRegValue - CDRequestReady.Get.PriceMinValue) / 
					(float)(CDRequestReady.Get.PriceMaxValue - CDRequestReady.Get.PriceMinValue);

				CDRequestReady.Get.PriceValue = lastRegValue;
			}
		}

		CDRequestReady.Get.UpdatePriceInfo();
	}

	/// <summary>
	/// Slider handler for the count. It stores the slider-derived count while keeping the stored
	/// maximum, then rebuilds the price range for that count.
	/// </summary>
	public void OnChange_CountValue()
	{
		if (CDRequestReady.Get.CountMaxValue == 1)
		{
			if(null == m_CountSlider) return;
			m_CountSlider.value = 1;
			return;
		}

		CDRequestReady.Get.SetCountInfo(
			GetCurrentRequestCount(),
			CDRequestReady.Get.CountMaxValue);

		UpdateByChangeCount();
	}

	/// <summary>
	/// Slider handler for the price. It stores the slider-derived price within the stored range,
	/// unless the slider is pinned because the minimum price is not below the player's gold.
	/// </summary>
	public void OnChange_PriceValue()
	{
		if (CDRequestReady.Get.PriceMinValue >= RsGlobalUserMgr.Get.MyData.Profile.Gold)
		{
			if(null == m_PriceSlider) return;
			m_PriceSlider.value = 1;
			return;
		}

		CDRequestReady.Get.SetPriceInfo(
			GetCurrentRequestPrice(),
			CDRequestReady.Get.PriceMinValue,
			CDRequestReady.Get.PriceMaxValue);

		CDRequestReady.Get.UpdatePriceInfo();
	}

	public void OnButton_AddCountValue()
	{
		if(null == m_CountSlider) return;
		// The stored count moves by one within 1..max. The slider moves by one step, 1 / (steps −
		// 1) of its length, clamped to 0–1.
		int countValue = Mathf.Min(CDRequestReady.Get.CountValue + 1, CDRequestReady.Get.CountMaxValue);
		float incValue = 1f / (m_CountSlider.numberOfSteps - 1);
		m_CountSlider.value = Mathf.Min(1, m_CountSlider.value + incValue);

		CDRequestReady.Get.SetCountInfo(
			countValue,
			CDRequestReady.Get.CountMaxValue);

		UpdateByChangeCount();
	}

	public void OnButton_MinusCountValue()
	{
		if(null == m_CountSlider) return;
		int countValue = Mathf.Max(CDRequestReady.Get.CountValue - 1, 1);
		float decValue = 1f / (m_CountSlider.numberOfSteps - 1);
		m_CountSlider.value = Mathf.Max(0, m_CountSlider.value - decValue);
		
		CDRequestReady.Get.SetCountInfo(
			countValue,
			CDRequestReady.Get.CountMaxValue);
		
		UpdateByChangeCount();
	}
	
	public void OnButton_AddPriceValue()
	{
		if(null == m_PriceSlider) return;
		// Price rises by PriceChangeUnit, clamped to the stored range, and the slider moves by
		// that many steps of 1 / (steps − 1). For example, unit 10 with 88 steps moves it about
		// 0.115.
		int priceValue = Mathf.Min(CDRequestReady.Get.PriceValue + CDRequestReady.Get.PriceChangeUnit, CDRequestReady.Get.PriceMaxValue);
		float incValue = 1f / (m_PriceSlider.numberOfSteps - 1);
		m_PriceSlider.value = Mathf.Min(1, m_PriceSlider.value + incValue * CDRequestReady.Get.PriceChangeUnit);

		CDRequestReady.Get.SetPriceInfo(
			priceValue,
			CDRequestReady.Get.PriceMinValue,
			CDRequestReady.Get.PriceMaxValue);
		
		CDRequestReady.Get.UpdatePriceInfo();
	}
	
	public void OnButton_MinusPriceValue()
	{
		if(null == m_PriceSlider) return;
		// Mirrors the add button, lowering the price by the unit down to the minimum and the
		// slider down to 0.
		int priceValue = Mathf.Max(CDRequestReady.Get.PriceValue - CDRequestReady.Get.PriceChangeUnit, CDRequestReady.Get.PriceMinValue);
		float decValue = 1f / (m_PriceSlider.numberOfSteps - 1);
		m_PriceSlider.value = Mathf.Max(0, m_PriceSlider.value - decValue * CDRequestReady.Get.PriceChangeUnit);
		
		CDRequestReady.Get.SetPriceInfo(
			priceValue,
			CDRequestReady.Get.PriceMinValue,
			CDRequestReady.Get.PriceMaxValue);
		
		CDRequestReady.Get.UpdatePriceInfo();
	}
}
