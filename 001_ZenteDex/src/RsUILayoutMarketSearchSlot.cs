/*
 * Draws one seller listing in market search results: the seller's nickname and profile image, the
 * unit price, the count and the total. On Valrinor the values come from a UserMarketSale, with the
 * nickname and image url carried alongside it in the slot data. Other network kinds read a
 * CDMarketItem and a CDProfile instead. A click opens the listing detail, and the profile button
 * requests the seller's profile.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutMarketSearchSlot : RsUILayoutDrawItem
{
	public UILabel m_NickNameValueLabel;
	public UILabel m_UnitPriceValueLabel;
	public UILabel m_CountValueLabel;
	public UILabel m_AllPriceValueLabel;

	public RsUIUrlImageLoader m_UrlLoader;
	public UISprite m_DefaultProfileSprite;

	public RsUILayoutMarketSearchSlot()
		: base()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
	
		if (owner.mDrawData != null)
		{
			var Data = owner.mDrawData as MarketSlotData;
			// The Data null check sits inside each branch, so draw data of another type leaves all
			// labels unchanged.
			if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
			{

				if (Data != null)
				{
					if (Data.userMarketSale != null)
					{
						RsUtil.SetLabelText(m_UnitPriceValueLabel, string.Format("{0:#,0}", Data.userMarketSale.itemPrice));
						RsUtil.SetLabelText(m_CountValueLabel, string.Format("X {0}", Data.userMarketSale.itemCount));
						// The total is computed here as count times unit price, for example 4 ×
						// 250 = "1,000". The other branch shows the server-given RewardUnitValue
						// and RewardAllValue instead.
						RsUtil.SetLabelText(m_AllPriceValueLabel, string.Format("{0:#,0}", Data.userMarketSale.itemCount * Data.userMarketSale.itemPrice));

						RsUtil.SetProfileImage(Data.userProfileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true);
						RsUtil.SetLabelText(m_NickNameValueLabel, Data.userNickName);
					}
				}
			}
			else
			{
				if (Data != null)
				{
					if (Data.cdMarketItem != null)
					{
						RsUtil.SetLabelText(m_NickNameValueLabel, Data.cdProfile.NickName);
						RsUtil.SetLabelText(m_UnitPriceValueLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardUnitValue));
						RsUtil.SetLabelText(m_CountValueLabel, string.Format("X {0}", Data.cdMarketItem.ItemCount));
						RsUtil.SetLabelText(m_AllPriceValueLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardAllValue));
						
						// The nickname comes from cdProfile, but the image comes from the market
						// item's PurchaseUserProfileUrl.
						RsUtil.SetProfileImage(Data.cdMarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true);
					}
				}
			}
		}
		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	//아이템 클릭
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			var Data = OwnerDrawData as MarketSlotData;
			if (Data != null)
			{
				if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
				{
					// Valrinor fetches the detail from the server, while other kinds open the window
					// at once from local data.
					RsTask.Get.Request(RsRequest._Valrinor_Market_ProductDetail(Data.userMarketSale), 100, 0);
				}
				else
				{
					RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(Data.cdProfile.NickName, Data.cdProfile.ProfileUrl, Data.cdMarketItem);
				}
			}
		}
	}

	public void OnButton_ShowProfilePopup()
	{
		if (OwnerDrawData != null)
		{
			var Data = OwnerDrawData as MarketSlotData;
			if (Data != null)
			{
				// The sale record is preferred and sends only the seller id. The CD profile sends
				// the user id and nickname. With neither set, no request is made.
				if (Data.userMarketSale != null)
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(Data.userMarketSale.sellerId), 100, 0);
				}
				else if (Data.cdProfile != null)
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(Data.cdProfile.UserID, Data.cdProfile.NickName), 100, 0);
				}
			}
		}
	}

	#region Market Slot Data
	/// <summary>
	/// Filled from one of two constructors: (CDProfile, CDMarketItem) for non-Valrinor kinds, or
	/// (UserMarketSale, nickname, url) for Valrinor.
	/// </summary>
	public class MarketSlotData : RsUILayoutItem.DrawData
	{
		/// <summary>
		/// Which fields are filled depends on the constructor used: cdProfile and cdMarketItem, or
		/// the three user* fields.
		/// </summary>
		public CDProfile cdProfile;
		public CDMarketItem cdMarketItem;
		DBC_ItemData m_ItemData;

		public string userNickName;
		public string userProfileUrl;
		public UserMarketSale userMarketSale;

		public MarketSlotData(CDProfile cdProfile, CDMarketItem cdMarketItem)
		{
			this.cdProfile		= cdProfile;
			this.cdMarketItem	= cdMarketItem;
		}

		public MarketSlotData(UserMarketSale userMarketSale, string NickName, string ProfileUrl)
		{
			this.userMarketSale = userMarketSale;

			userNickName = NickName;
			userProfileUrl = ProfileUrl;
		}

		public DBC_ItemData ItemData
		{
			get
			{
				if (m_ItemData == null)
				{
					// Reads only cdMarketItem, which the Valrinor constructor never sets.
					m_ItemData = DBC_ItemData.GetData(cdMarketItem.ItemId);

					if (m_ItemData == null)
					{
						RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", cdMarketItem.ItemId);
					}
				}

				return m_ItemData;
			}
		}
	}
	#endregion
}
