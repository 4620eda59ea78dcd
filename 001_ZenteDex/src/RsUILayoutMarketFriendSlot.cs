/*
 * Draws one slot of a friend's market stall inside a layout list. On spawn it reads a
 * MarketSlotData draw-data record, toggles the empty, normal and sold-out widgets, and fills the
 * price and count labels. It also spawns the item icon through the object handler, clipped by the
 * layout parent's rect, and paints the skin color background layers. Despawning releases the icon
 * again. Clicking an on-sale slot opens the market search detail window for the friend's profile.
 * The network kind picks the data source in the label code, in the click handler and in
 * MarketSlotData's properties alike.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// Slot in a friend's stall; an empty slot, an item on sale, or a sold-out item, with price and
/// count taken from UserMarketSale on Valrinor and from CDMarketItem otherwise.
/// </summary>
public class RsUILayoutMarketFriendSlot : RsUILayoutDrawItem
{
	public RsObjectHandler m_ObjectHandler;

	public UISprite m_ItemIconSprite;
	public UISprite m_SkinColorBGLayerA;
	public UISprite m_SkinColorBGLayerB;

	public UIWidget m_EmptyWidget;
	public UIWidget m_NormalWidget;
	public UIWidget m_NormalBGWidget;
	public UIWidget m_SoldOutWidget;
	public UILabel m_PriceLabel;
	public UILabel m_CountLabel;

	/// <summary>
	/// Re-read from the layout's parent on every spawn and handed to the object handler as
	/// ClippingRectFirst before the icon is set.
	/// </summary>
	UIRect ParentRect;



	public RsUILayoutMarketFriendSlot()
		: base()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

		if (owner.mDrawData != null)
		{
			var Data = owner.mDrawData as MarketSlotData;
			if (Data != null)
			{
				// None shows only the empty widget. Normal shows the normal widget and its
				// background. IsAlreadySell shows the normal widget plus the sold-out overlay but
				// no normal background. Any other state value hides all four widgets.
				RsUtil.SetActive(m_EmptyWidget, Data.MarketSlotState == eMarketSlotState.None);
				RsUtil.SetActive(m_NormalWidget, Data.MarketSlotState == eMarketSlotState.Normal || Data.MarketSlotState == eMarketSlotState.IsAlreadySell);
				RsUtil.SetActive(m_NormalBGWidget, Data.MarketSlotState == eMarketSlotState.Normal);
				RsUtil.SetActive(m_SoldOutWidget, Data.MarketSlotState == eMarketSlotState.IsAlreadySell);

				switch (Data.MarketSlotState)
				{
					case eMarketSlotState.None: // 빈슬롯
						{
							if (m_ObjectHandler != null)
							{
								// An empty slot releases any icon object the handler still holds
								// from earlier draw data.
								m_ObjectHandler.DespawnObject();
							}
						}
						break;

					case eMarketSlotState.Normal: // 일반적인것
					case eMarketSlotState.IsAlreadySell: // 팔렸음.
						{
							// If the source record is missing, this returns early after logging,
							// but the icon and skin colors below are still set.
							SetMarketSlotItemInfo(Data);

							if (m_ObjectHandler != null)
							{
								var res = false;

								if (m_ItemIconSprite != null)
								{
									m_ItemIconSprite.UpdateAnchors();

									m_ObjectHandler.ClippingRectFirst = ParentRect;
									RsUtil.SetTk2dSprite(m_ObjectHandler, Data.ItemData, m_ItemIconSprite, out res);
								}
							}

							if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
							{
								RsUtil.SetIconSkinColorBGLayer(Data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, Data.SkinColorIdA, Data.SkinColorIdB);
							}
						}
						break;
				}
			}
		}
		// Runs whatever the draw data is, including null or a record of another type.
		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	void SetMarketSlotItemInfo(MarketSlotData Data)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			if (Data.userMarketSale == null)
			{
				RsDebug.LogError("RsUILayoutMarketFriendSlot.OnSpawnedDrawItem() UserMarketSale is Null!");
				return;
			}

			// A sold item hides its price but keeps its count.
			RsUtil.SetActive(m_PriceLabel, Data.MarketSlotState != eMarketSlotState.IsAlreadySell);
			// Shows the total, not the unit price: a count of 3 at 1500 each gives 4500, written
			// with group separators by "#,0" (for example "4,500").
			RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.userMarketSale.itemCount * Data.userMarketSale.itemPrice));
			RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.userMarketSale.itemCount));
		}
		else
		{
			if (Data.cdMarketItem == null)
			{
				RsDebug.LogError("RsUILayoutMarketFriendSlot.OnSpawnedDrawItem() CDMarketSlot is Null!");
				return;
			}

			RsUtil.SetActive(m_PriceLabel, Data.MarketSlotState != eMarketSlotState.IsAlreadySell);
			// Here the total comes ready-made from RewardAllValue instead of being multiplied.
			RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardAllValue));
			RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.cdMarketItem.ItemCount));
		}
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.DespawnObject();
		}
	}

	//아이템 클릭
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			var Data = OwnerDrawData as MarketSlotData;
			if (Data != null)
			{
				switch (Data.MarketSlotState)
				{
					case eMarketSlotState.Normal: // 일반적인것
						{
							// Only Normal slots react; empty and sold-out slots ignore clicks.
							// Nothing happens if the friend data or its profile is not loaded.
							if (RsGlobalUserMgr.Get.FriendData != null &&
								RsGlobalUserMgr.Get.FriendData.Profile != null)
							{
								// Valrinor passes MainProfileUrl and the sale record, while other
								// kinds pass ProfileUrl and the CDMarketItem.
								if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
								{
									RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl, Data.userMarketSale);
								}
								else
								{
									RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.ProfileUrl, Data.cdMarketItem);
								}
							}
						}
						break;
				}
			}
		}
	}

	#region Market Slot Data
	/// <summary>
	/// Built one of three ways: from a bare state (for example an empty slot with no item), from a
	/// CDMarketItem whose own state is copied, or from a UserMarketSale whose integer state is
	/// mapped below.
	/// </summary>
	public class MarketSlotData : RsUILayoutItem.DrawData
	{
		public eMarketSlotState MarketSlotState;

		public CDMarketItem cdMarketItem;
		DBC_ItemData m_ItemData;
		public UserMarketSale userMarketSale;

		public MarketSlotData(eMarketSlotState MarketSlotState)
		{
			this.MarketSlotState = MarketSlotState;
		}

		public MarketSlotData(CDMarketItem cdMarketItem)
		{
			this.cdMarketItem = cdMarketItem;
			this.MarketSlotState = cdMarketItem.MarketSlotState;
		}

		public MarketSlotData(UserMarketSale userMarketSale)
		{
			this.userMarketSale = userMarketSale;

			// 1 maps to Normal and 2 to IsAlreadySell. Any other value makes the slot draw as
			// empty.
			switch (userMarketSale.state)
			{
				case 1:
					this.MarketSlotState = eMarketSlotState.Normal;
					break;
				case 2:
					this.MarketSlotState = eMarketSlotState.IsAlreadySell;
					break;
				default:
					this.MarketSlotState = eMarketSlotState.None;
					break;
			}
		}

		public DBC_ItemData ItemData
		{
			get
			{
				// The lookup is cached only once it succeeds, so a missing item is looked up and
				// logged again on every access. userMarketSale takes precedence over cdMarketItem,
				// and with neither set item id 0 is looked up.
				if (m_ItemData == null)
				{
					int nItemId = 0;

					if (userMarketSale != null)
					{
						nItemId = userMarketSale.itemId;
					}
					else if(cdMarketItem != null)
					{
						nItemId = cdMarketItem.ItemId;
					}

					m_ItemData = DBC_ItemData.GetData(nItemId);

					if (m_ItemData == null)
					{
						RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", nItemId);
					}
				}

				return m_ItemData;
			}
		}

		/// <summary>
		/// Uses the same precedence as ItemData and falls back to 0 when neither record is set;
		/// SkinColorIdB below works the same way.
		/// </summary>
		public int SkinColorIdA
		{
			get
			{
				if (userMarketSale != null)
				{
					return userMarketSale.skinColorIdA;
				}
				else if (cdMarketItem != null)
				{
					return cdMarketItem.SkinColorIdA;
				}

				return 0;
			}
		}

		public int SkinColorIdB
		{
			get
			{
				if (userMarketSale != null)
				{
					return userMarketSale.skinColorIdB;
				}
				else if (cdMarketItem != null)
				{
					return cdMarketItem.SkinColorIdB;
				}

				return 0;
			}
		}
	}
	#endregion
}
