/*
 * Runs a popup that sells one item type, letting the player choose a quantity with a slider or
 * plus and minus buttons and showing the price for that count. ShowItemSellWindow looks up the
 * item and its sell currency, resets the slider and sends the count and unit price to
 * CDPopupItemSell, which holds ItemCount and recalculates the price through UpdatePrice. On the
 * sell button, the first callback that was registered for this showing runs; if none was
 * registered, a sell request goes out with the current count. DisplayResultObj then animates the
 * currency gained, using the item data that ShowItemSellWindow stored.
 */
using UnityEngine;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDPopupItemSell))]
public class RsUIWindowPopupItemSell : RsUIWindow
{
	public RsUIBaseItemSlotInfo m_BaseItemInfo;
	public RsObjectHandler m_ItemObjectHandler;

	public UISlider m_CountSlider;
	public UIWidget m_SliderWidget;
	public UISprite m_PriceTypeIconSprite;

	/// <summary>
	/// Set by ShowItemSellWindow; DisplayResultObj reads SellPriceType from it, so it relies on a
	/// successful earlier show.
	/// </summary>
	DBC_ItemData m_dbcItemData = null;
	DBC_PriceType m_dbcPriceType = null;

	// 팔기 함수를 정하는 delegate
	public delegate bool _OnButtonSell();
	public delegate bool _OnButtonSellByKey(long ItemClientKey);
	public delegate bool _OnButtonSellByType(SELL_TYPE SellType);

	private _OnButtonSell onButtonSell = null;
	private _OnButtonSellByKey onButtonSellbyKey = null;
	private _OnButtonSellByType onButtonSellbyType = null;

	/// <summary>
	/// Passed to the by-key callback when the sell button is pressed.
	/// </summary>
	private long m_ItemKey;
    private SELL_TYPE m_SellType;

	//--------------------------------------------------------------------
	//	Override Functions
	//--------------------------------------------------------------------

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Toggling both ways keeps the tutorial's disabled thumb from carrying over into a later,
		// normal showing.
		if (Constants.IsStartTutorial)
		{
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled = false;
		}
		else
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Clearing all three callbacks means the next showing uses only the callback its own overload
	/// sets, or the default sell request if none is set.
	/// </summary>
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		if (onButtonSell != null)
			onButtonSell = null;

		if(onButtonSellbyKey != null)
			onButtonSellbyKey = null;

        if (onButtonSellbyType != null)
            onButtonSellbyType = null;
	}

	//--------------------------------------------------------------------
	//	Public Functions
	//--------------------------------------------------------------------

	public void ShowItemSellWindow(_OnButtonSell SellFunc, int ItemId, int ItemCount = 1)
	{
		onButtonSell = SellFunc;
		ShowItemSellWindow(ItemId, ItemCount);
	}

	public void ShowItemSellWindow(_OnButtonSellByKey SellFunc, long ItemKey, int ItemId, int ItemCount = 1)
	{
		m_ItemKey = ItemKey;
		onButtonSellbyKey = SellFunc;
		ShowItemSellWindow(ItemId, ItemCount);
	}

    public void ShowItemSellWindow(_OnButtonSellByType SellFunc, SELL_TYPE SellType, int ItemId, int ItemCount = 1)
    {
        m_SellType = SellType;
        onButtonSellbyType = SellFunc;
        ShowItemSellWindow(ItemId, ItemCount);
    }

	/// <summary>
	/// On a missing item or price-type row, this logs and returns without showing the window.
	/// </summary>
	public void ShowItemSellWindow(int ItemId, int ItemCount = 1)
	{
		m_dbcItemData = DBC_ItemData.GetData(ItemId);
		if (m_dbcItemData == null)
		{
			RsDebug.LogError("RsUIWindowPopupItemSell.ShowItemSellWindow() DBC_ItemData.GetData({0}) is null", ItemId);
			return;
		}

		m_dbcPriceType = DBC_PriceType.GetData((int)m_dbcItemData.SellPriceType);
		if (m_dbcPriceType == null)
		{
			RsDebug.LogError("RsUIWindowPopupItemSell.ShowItemSellWindow() DBC_PriceType.GetData({0}) is null", m_dbcItemData.SellPriceType);
			return;
		}

		if (null != m_CountSlider)
		{
			// Value 0 maps to a count of 1 in GetCurrentSellCount, so each showing starts at one
			// item.
			m_CountSlider.value = 0;
			m_CountSlider.numberOfSteps = ItemCount;
		}

		// With a single item there is nothing to choose, so the slider is hidden.
		RsUtil.SetActive(m_SliderWidget, 1 < ItemCount);

		RsUtil.SetSpriteName(m_PriceTypeIconSprite, m_dbcPriceType.SmallIcon);

		SetItemInfo(m_dbcItemData);

		CDPopupItemSell.Get.SetItemSellWindow(ItemCount, m_dbcItemData.SellPriceValue);

		SetContext(CDPopupItemSell.Get);
		ShowWindow();

		EventExecuteUpdateInfo();
	}

	void SetItemInfo(DBC_ItemData ItemData)
	{
		if (null != m_BaseItemInfo && null != ItemData && 0 != ItemData.ItemId)
		{
			m_BaseItemInfo.SetItemSlot(ItemData);
			bool Result = false;
			if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
			{
				RsUtil.SetTk2dSprite(m_ItemObjectHandler, ItemData, m_BaseItemInfo.m_ItemIconSprite, out Result);
			}
		}
	}

	//--------------------------------------------------------------------
	//	Event Functions
	//--------------------------------------------------------------------

	public int GetCurrentSellCount()
	{
		if (null == m_CountSlider)
			return 1;

		if (0.0f == m_CountSlider.value)
			return 1;

		if (1.0f == m_CountSlider.value)
			return m_CountSlider.numberOfSteps;

		int ret = (int)(m_CountSlider.value * m_CountSlider.numberOfSteps);
		return ret + 1;
	}

	public void OnCharge_ItemCount()
	{
		CDPopupItemSell.Get.UpdatePrice(GetCurrentSellCount());
	}

	/// <summary>
	/// Moves the slider one step, which is 1/(numberOfSteps-1), or 0.25 for 5 steps. It also sets
	/// the count one higher, up to ItemMaxCount.
	/// </summary>
	public void OnButton_AddCountValue()
	{
		if (null == m_CountSlider)
			return;

		int newSellCount = Mathf.Min(CDPopupItemSell.Get.ItemCount + 1, CDPopupItemSell.Get.ItemMaxCount);
		float fIncreaseValue = 1.0f / (m_CountSlider.numberOfSteps - 1);
		m_CountSlider.value = Mathf.Min(1.0f, m_CountSlider.value + fIncreaseValue);

		CDPopupItemSell.Get.UpdatePrice(newSellCount);
	}

	/// <summary>
	/// Mirror of the add button: the count goes down, but not below 1, and the slider goes down by
	/// one step, but not below 0.
	/// </summary>
	public void OnButton_MinusCountValue()
	{
		if (null == m_CountSlider)
			return;

		int newSellCount = Mathf.Max(CDPopupItemSell.Get.ItemCount - 1, 1);
		float fDecreaseValue = 1.0f / (m_CountSlider.numberOfSteps - 1);

		m_CountSlider.value = Mathf.Max(0.0f, m_CountSlider.value - fDecreaseValue);

		CDPopupItemSell.Get.UpdatePrice(newSellCount);
	}

	//--------------------------------------------------------------------
	//	판매 인터페이스
	//--------------------------------------------------------------------
	public void OnButton_ItemSell()
	{
		if (onButtonSell != null)
		{
			onButtonSell();
			return;
		}
		else if (onButtonSellbyKey != null)
		{
			onButtonSellbyKey(m_ItemKey);
			return;
		}
        else if (onButtonSellbyType != null)
        {
            onButtonSellbyType(m_SellType);
            return;
        }

		RsTask.Get.Request(RsUIMode.WindowItemInfo._Item_Sell(CDPopupItemSell.Get.ItemCount));
	}

	/// <summary>
	/// Message-box result handler: OK sends the same sell request as the fallback in
	/// OnButton_ItemSell; CANCEL does nothing.
	/// </summary>
	void Res_ItemSell(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch(result)
		{
			case Type_MessageBoxResult.OK:
				{
					RsTask.Get.Request(RsUIMode.WindowItemInfo._Item_Sell(CDPopupItemSell.Get.ItemCount));
				}
				break;
			case Type_MessageBoxResult.CANCEL:
				{
				}
				break;
		}
	}

	public void DisplayResultObj(UserMoney ajustMoney, UserMoney currentMoney)
	{
		DisplayResultObj(ajustMoney.gold, ajustMoney.cashFree, ajustMoney.cashPay, ajustMoney.heart, currentMoney);
	}

	/// <summary>
	/// Picks the amount and balance that match the item's sell currency. For CASH and REALCASH, the
	/// balance is free plus paid cash. Any other currency type shows nothing.
	/// </summary>
	public void DisplayResultObj(long gold, int cashFree, int cashPay, int heart, UserMoney currentMoney)
	{
		if (null != RsUIPanelResultObjMgr.Get)
		{
			long addedResult = 0;
			long currentResult = 0;
			switch (m_dbcItemData.SellPriceType)
			{
				case Ref_PriceType.GOLD:
					{
						addedResult = gold;
						currentResult = currentMoney.gold;
					}
					break;

				case Ref_PriceType.CASH:
					{
						addedResult = cashFree;
						currentResult = currentMoney.cashFree + currentMoney.cashPay;
					}
					break;

				case Ref_PriceType.REALCASH:
					{
						addedResult = cashPay;
						currentResult = currentMoney.cashFree + currentMoney.cashPay;
					}
					break;

				case Ref_PriceType.HEART:
					{
						addedResult = heart;
						currentResult = currentMoney.heart;
					}
					break;

				default:
					return;
			}

			// AddPrice takes an int, so amounts at or above int.MaxValue are capped there.
			int imageAddValue = 0;
			if (addedResult < int.MaxValue)
				imageAddValue = (int)addedResult;
			else
				imageAddValue = int.MaxValue;
			int addedObjectCount = 0;
			// The animation starts at the currency icon when it exists, otherwise at this window.
			RsUIPanelResultObjMgr.Get.AddPrice(m_dbcItemData.SellPriceType, imageAddValue, currentResult, ref addedObjectCount, false, m_PriceTypeIconSprite != null ? m_PriceTypeIconSprite.transform.position : this.transform.position);
		}
	}
}
