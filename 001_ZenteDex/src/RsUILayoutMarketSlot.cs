/*
 * Draws one market list entry and reacts to taps on it. The slot state picks which widgets are
 * visible, and the network kind picks where the data is read from. On spawn, OnSpawnedDrawItem
 * sets widget visibility, fills labels, the icon and skin colors through SetMarketSlotItemInfo or
 * SetMarketAddSlotInfo, and then calls EventExecuteUpdateInfo. OnDrawItemClick reads the same
 * MarketSlotData back through OwnerDrawData. Depending on the state, it opens a window or sends a
 * reward request. OnDespawnedDrawItem releases the spawned icon object when the slot is recycled.
 */
using System;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;


/// <summary>
/// Slot widget for a market list entry; one of five sub-widgets is shown per slot state, and the
/// backing data comes from either a UserMarketSale (Valrinor network) or a CDMarketItem (other
/// networks).
/// </summary>
public class RsUILayoutMarketSlot :	RsUILayoutDrawItem
{
	/// <summary>
	/// Builds the item icon only in the Normal state. The SignUp, IsAlreadySell and AddSlot
	/// branches despawn it with false, and OnDespawnedDrawItem despawns it when the slot is
	/// returned.
	/// </summary>
	public RsObjectHandler	m_ObjectHandler			= null;
	public UISprite			m_ItemIconSprite		= null;
	public UISprite			m_SkinColorBGLayerA		= null;
	public UISprite			m_SkinColorBGLayerB		= null;
	/// <summary>
	/// SignUp and AddSlot each show one widget. Normal and IsAlreadySell both show m_NormalWidget
	/// and add m_ProductWidget or m_RewardWidget. A state of None shows none of the five.
	/// </summary>
	public UIWidget			m_SignUpWidget			= null;
	public UIWidget			m_NormalWidget			= null;
	public UIWidget			m_ProductWidget			= null;
	public UIWidget			m_RewardWidget			= null;
	public UIWidget			m_AddSlotWidget			= null;
	public UILabel			m_PriceLabel			= null;	
	public UILabel			m_CountLabel			= null;
	public UILabel			m_PurchaseUserNickNameLabel = null;
	public UISprite			m_AddSlotPriceIconSprite= null;
	public UILabel			m_AddSlotPriceLabel		= null;
	/// <summary>
	/// These three are used only in the IsAlreadySell state for the buyer's picture. The Valrinor
	/// branch switches between the NPC sprite and the URL image, while the other branch only calls
	/// SetProfileImage.
	/// </summary>
	public RsUIUrlImageLoader	m_UrlLoader				= null;
	public UISprite				m_DefaultProfileSprite	= null;
	public UISprite				m_NpcProfileSprite		= null;

	/// <summary>
	/// 스크롤 하단 잘림 방지
	/// </summary>
	private UIRect ParentRect = null;
	/// <summary>
	/// MarketSlotState decides both the visible widgets and the click action. Each data constructor
	/// fills at most one of cdMarketItem and userMarketSale.
	/// </summary>
	public class MarketSlotData : RsUILayoutItem.DrawData
	{
		public eMarketSlotState		MarketSlotState;
		public CDMarketItem			cdMarketItem;

		private DBC_ItemData		m_ItemData;
		public UserMarketSale		userMarketSale;

		/// <summary>
		/// Leaves both data sources null. The Normal and IsAlreadySell branches of
		/// OnSpawnedDrawItem would log and return early, so this constructor only suits SignUp and
		/// AddSlot.
		/// </summary>
		public MarketSlotData(eMarketSlotState MarketSlotState)
		{
			this.MarketSlotState	= MarketSlotState;
		}

		public MarketSlotData(CDMarketItem cdMarketItem)
		{
			this.cdMarketItem		= cdMarketItem;
			this.MarketSlotState	= cdMarketItem.MarketSlotState;
		}


		/// <summary>
		/// A server state of 1 maps to Normal and 2 to IsAlreadySell. Any other value becomes None,
		/// which hides every widget and matches no spawn or click case.
		/// </summary>
		public MarketSlotData(UserMarketSale userMarketSale)
		{
			this.userMarketSale = userMarketSale;

			switch (userMarketSale.state)
			{
			case 1:
				{
					this.MarketSlotState = eMarketSlotState.Normal;
				}
				break;
			case 2:
				{
					this.MarketSlotState = eMarketSlotState.IsAlreadySell;
				}
				break;
			default:
				{
					this.MarketSlotState = eMarketSlotState.None;
				}
				break;
			}

		}

		/// <summary>
		/// Looks up the item data lazily and caches it. userMarketSale wins over cdMarketItem when
		/// both are set. A failed lookup is not cached, so every later get repeats the lookup and
		/// logs again.
		/// </summary>
		public DBC_ItemData ItemData
		{
			get 
			{
				if (m_ItemData == null)
				{
					int		ItemID	= 0;
					if (userMarketSale != null)
					{
						ItemID = userMarketSale.itemId;
					}
					else if (cdMarketItem != null)
					{
						ItemID = cdMarketItem.ItemId;
					}

					// With neither source set, ItemID stays 0 and that is the ID looked up.
					m_ItemData	= DBC_ItemData.GetData(ItemID);
					if (m_ItemData == null)
					{
						RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemID);
					}
				}

				return m_ItemData;
			}
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem(owner);


		// Refreshed on every spawn because the slot can be reused under a different layout. It is
		// handed to the object handler as its clipping rect before the icon is built.
		ParentRect	=  owner.mLayout.transform.parent.GetComponent<UIRect>();

		if (owner.mDrawData != null)
		{
			MarketSlotData		slotdata	= owner.mDrawData as MarketSlotData;
			if (slotdata != null)
			{
				RsUtil.SetActive(m_SignUpWidget, (slotdata.MarketSlotState == eMarketSlotState.SignUp));
				RsUtil.SetActive(m_NormalWidget, (slotdata.MarketSlotState == eMarketSlotState.Normal ||
					slotdata.MarketSlotState == eMarketSlotState.IsAlreadySell));

				RsUtil.SetActive(m_ProductWidget, (slotdata.MarketSlotState == eMarketSlotState.Normal));

				RsUtil.SetActive(m_RewardWidget, (slotdata.MarketSlotState == eMarketSlotState.IsAlreadySell));
				RsUtil.SetActive(m_AddSlotWidget, (slotdata.MarketSlotState == eMarketSlotState.AddSlot));

				// The Valrinor network reads UserMarketSale fields; every other network reads
				// CDMarketItem. The same split is repeated in OnDrawItemClick and must stay in
				// step with it.
				if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
				{
					switch(slotdata.MarketSlotState)
					{
					case eMarketSlotState.SignUp:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}
						}
						break;
					case eMarketSlotState.Normal:
						{
							if (slotdata.userMarketSale == null)
							{
								RsDebug.LogError("RsUILayoutMarketSlot.OnSpawnedDrawItem() UserMarketSale is Null!");
								// Returning here skips EventExecuteUpdateInfo as well as the icon
								// and skin setup.
								return eRsLayoutSpawnResult.None;
							}

							SetMarketSlotItemInfo(slotdata);

							if (m_ObjectHandler != null)
							{
								bool						value		= false;

								if (m_ItemIconSprite != null)
								{
									// Refreshes the sprite's anchored layout before the sprite is
									// passed to SetTk2dSprite, which builds the icon against it.
									m_ItemIconSprite.UpdateAnchors();

									m_ObjectHandler.ClippingRectFirst = ParentRect;
									RsUtil.SetTk2dSprite(m_ObjectHandler, slotdata.ItemData, m_ItemIconSprite, out value);
								}
							}

							// 스킨 적용
							if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null && slotdata.userMarketSale != null)
							{
								// Runs only when both background sprites are assigned. The colors
								// come from the sale's two skin color IDs.
								RsUtil.SetIconSkinColorBGLayer(slotdata.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, slotdata.userMarketSale.skinColorIdA, slotdata.userMarketSale.skinColorIdB);
							}
						}
						break;
					case eMarketSlotState.IsAlreadySell:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}
							
							if (slotdata.userMarketSale == null)
							{
								RsDebug.LogError("RsUILayoutMarketSlot.OnSpawnedDrawItem() UserMarketSale is Null!");
								return eRsLayoutSpawnResult.None;
							}


							// The reward is the unit price times the count. For example, itemPrice
							// 1500 with itemCount 3 gives 4500, shown as "4,500" inside the color
							// tag. The product is computed in Int32.
							Int32			RewardValue		= (Int32)slotdata.userMarketSale.itemPrice * slotdata.userMarketSale.itemCount;
							// Argument 1 is an NGUI color tag and "[-]" closes it, so only the
							// number is tinted.
							RsUtil.SetLabelText(m_PriceLabel, string.Format("{1}{0:#,0}[-]", RewardValue, "[fff002FF]"));
							
							// Both lookups are keyed by buyerId. The URL is fetched before the
							// branch but used only when a real profile is shown.
							string			profileURL				= CDMarket.Get.GetSellerProfileUrl(slotdata.userMarketSale.buyerId);
							string			purchaseUserNickName	= CDMarket.Get.GetSellerNickName(slotdata.userMarketSale.buyerId);

							// 블락 친구 또는 닉네임 없는 경우 npc 정보 출력
							if (CDFriend.Get.IsBlockValrinorFriend(slotdata.userMarketSale.buyerId) || purchaseUserNickName == string.Empty)
							{
								RsUtil.SetActive(m_UrlLoader, false);
								RsUtil.SetActive(m_DefaultProfileSprite, false);
								RsUtil.SetActive(m_NpcProfileSprite, true);
								RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", RsString.Get(Ref_GameString.Default_Npc_Name)));
							}
							else
							{
								RsUtil.SetActive(m_UrlLoader, true);
								RsUtil.SetActive(m_DefaultProfileSprite, true);
								RsUtil.SetActive(m_NpcProfileSprite, false);
								RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", purchaseUserNickName));
								RsUtil.SetProfileImage(profileURL, m_UrlLoader, m_DefaultProfileSprite);
							}
						}
						break;
					case eMarketSlotState.AddSlot:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}

							SetMarketAddSlotInfo(slotdata);

						}
						break;
					}
				}
				else
				{

					switch(slotdata.MarketSlotState)
					{
					case eMarketSlotState.SignUp:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}
						}
						break;
					case eMarketSlotState.Normal:
						{
							if (slotdata.cdMarketItem == null)
							{
								RsDebug.LogError("RsUILayoutMarketSlot.OnSpawnedDrawItem() CDMarketSlot is Null!");
								return eRsLayoutSpawnResult.None;
							}
							
							SetMarketSlotItemInfo(slotdata);
							
							if (m_ObjectHandler != null)
							{
								bool						value		= false;
								if (m_ItemIconSprite != null)
								{
									m_ItemIconSprite.UpdateAnchors();
									
									m_ObjectHandler.ClippingRectFirst = ParentRect;
									RsUtil.SetTk2dSprite(m_ObjectHandler, slotdata.ItemData, m_ItemIconSprite, out value);
								}
							}

							// 스킨 적용
							if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
							{
								RsUtil.SetIconSkinColorBGLayer(slotdata.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, slotdata.cdMarketItem.SkinColorIdA, slotdata.cdMarketItem.SkinColorIdB);
							}
						}
						break;
					case eMarketSlotState.IsAlreadySell:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}
							
							if (slotdata.cdMarketItem == null)
							{
								RsDebug.LogError("RsUILayoutMarketSlot.OnSpawnedDrawItem() CDMarketSlot is Null!");
								return eRsLayoutSpawnResult.None;
							}
							
							// The non-Valrinor path takes the precomputed RewardAllValue and does
							// not toggle the NPC and default profile sprites.
							RsUtil.SetLabelText(m_PriceLabel, string.Format("{1}{0:#,0}[-]", slotdata.cdMarketItem.RewardAllValue, "[fff002FF]"));
							RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", slotdata.cdMarketItem.PurchaseUserNickName));
							RsUtil.SetProfileImage(slotdata.cdMarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite);
						}
						break;
					case eMarketSlotState.AddSlot:
						{
							if (m_ObjectHandler != null)
							{
								m_ObjectHandler.DespawnObject(false);
							}

							SetMarketAddSlotInfo(slotdata);

						}
						break;
					}
				}
			}
		}

		// Reached only when no branch returned early, including when the draw data is missing or
		// not a MarketSlotData.
		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	private void SetMarketSlotItemInfo( MarketSlotData Data )
	{
		if (Data != null)
		{
			if (Data.userMarketSale != null)
			{
				// Uses the same price-times-count product as the IsAlreadySell reward, but without
				// the color tag. SetMarketSlotItemInfo itself is called only from the Normal
				// branch.
				RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.userMarketSale.itemPrice * Data.userMarketSale.itemCount));
				RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.userMarketSale.itemCount));
			}
			else if (Data.cdMarketItem != null)
			{
				RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardAllValue));
				RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.cdMarketItem.ItemCount));
				
			}
		}
	}

	private void SetMarketAddSlotInfo( MarketSlotData Data )
	{
		// With no next expansion data, neither the price label nor the icon is touched, so both
		// keep whatever they showed before.
		if (CDMarket.Get.NextMarketExpandData == null)
		{
			RsDebug.LogError("CDMarket.Get.CurrentMarketExpandData is Null!");
			return;
		}

		// The price text is written before the price type lookup, so a missing price type leaves
		// the text set and the icon sprite unchanged.
		RsUtil.SetLabelText(m_AddSlotPriceLabel, string.Format("{0}", CDMarket.Get.NextMarketExpandData.BuyPriceValue));

		DBC_PriceType		priceTypeData	= DBC_PriceType.GetData((int)CDMarket.Get.NextMarketExpandData.BuyPriceType);
		if (priceTypeData == null)
		{
			RsDebug.LogError("RsUILayoutMarketSlot.SetMarketSlotInfo() DBC_PriceType.GetData({0}) is null", CDMarket.Get.NextMarketExpandData.BuyPriceType);
			
			return;
		}
			
		RsUtil.SetSpriteName(m_AddSlotPriceIconSprite, priceTypeData.SmallIcon, false);
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.DespawnObject();
		}
	}
	
	/// <summary>
	/// Uses the same network split as OnSpawnedDrawItem to pick which data object is passed on. A
	/// None state or non-market draw data does nothing.
	/// </summary>
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			MarketSlotData		slotdata	= OwnerDrawData as MarketSlotData;
			if (slotdata != null)
			{

				switch(slotdata.MarketSlotState)
				{
				case eMarketSlotState.SignUp:
					{
						RsUIMode.WindowMarketSelect.ShowMarketSelectWindow();
					}
					break;
				case eMarketSlotState.Normal:
					{
						if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
						{
							RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(slotdata.userMarketSale);
						}
						else
						{
							RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(slotdata.cdMarketItem);
						}
					}
					break;
				case eMarketSlotState.IsAlreadySell:
					{
						// Stores this slot's world position on the market main window before the
						// reward request is queued.
						RsUIMode.WindowMarketMain.RewardGoldPosition = this.gameObject.transform.position;

						if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
						{
							if (slotdata.userMarketSale != null)
							{
								// Valrinor claims by saleId and other networks claim by UniqueKey.
								// Nothing is sent if the matching source is null.
								RsTask.Get.Request(RsRequest._Valrinor_Market_Receive_Reward(slotdata.userMarketSale.saleId), 100);
							}
						}
						else
						{
							if (slotdata.cdMarketItem != null)
							{
								RsTask.Get.Request(RsRequest._Market_Receive_Reward(slotdata.cdMarketItem.UniqueKey), 100);
							}
						}
					}
					break;
				case eMarketSlotState.AddSlot:
					{
						RsUIMode.WindowPopupExtend.ShowMarketExtendWindow(null);
					}
					break;
				}
			}
		}
	}
}
