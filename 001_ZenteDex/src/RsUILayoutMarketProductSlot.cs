/*
 * Draws one product entry in a market product list. On spawn it resolves the item definition from
 * ProductSlotData, shows the search count, fills the base item slot info and spawns the icon
 * through the object handler, clipped by the layout parent's rect. Clicking requests the product
 * detail from the server when the count is non-zero and otherwise shows a message box.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutMarketProductSlot : RsUILayoutDrawItem
{
	public RsObjectHandler m_ObjectHandler;
	public RsUIBaseItemSlotInfo m_BaseItemInfo;

	public UILabel m_CountLabel;

	UIRect ParentRect;



	public RsUILayoutMarketProductSlot()
		: base()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

		if (owner.mDrawData != null)
		{
			var Data = owner.mDrawData as ProductSlotData;
			if (Data != null)
			{
				// If the item id has no definition, nothing is drawn, not even the count label.
				if (Data.ItemData != null)
				{
					RsUtil.SetLabelText(m_CountLabel, string.Format("{0}", Data.SearchCount));

					if (m_BaseItemInfo != null)
					{
						m_BaseItemInfo.SetItemSlot(Data.ItemData, 1, 0, 0);
					}


					if (m_ObjectHandler != null)
					{
						var res = false;

						if (m_BaseItemInfo.m_ItemIconSprite != null)
						{
							m_BaseItemInfo.m_ItemIconSprite.UpdateAnchors();

							m_ObjectHandler.ClippingRectFirst = ParentRect;
							RsUtil.SetTk2dSprite(m_ObjectHandler, Data.ItemData, m_BaseItemInfo.m_ItemIconSprite, out res);
						}
					}
				}
			}
		}
		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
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
			var Data = OwnerDrawData as ProductSlotData;
			if (Data != null)
			{
				if(Data.SearchCount != 0)
				{
					RsTask.Get.Request(RsRequest._Market_Product_Detail(Data.ItemId), 100, 0);
				}
				else
				{
					RsString.MsgBox(Ref_GameString.Market_BuyList_NotInMarket);
				}
			}
		}
	}

	/// <summary>
	/// Changes only the label; Data.SearchCount keeps its old value, so OnDrawItemClick still
	/// decides by the count stored at creation.
	/// </summary>
	public void UpdateSearchCount(int SearchCount)
	{
		RsUtil.SetLabelText(m_CountLabel, string.Format("{0}", SearchCount));
	}

	#region Product Slot Data
	public class ProductSlotData : RsUILayoutItem.DrawData
	{
		public int ItemId;
		public int SearchCount;
		DBC_ItemData m_ItemData;

		public ProductSlotData(int ItemId, int SearchCount)
		{
			this.ItemId		= ItemId;
			this.SearchCount= SearchCount;
		}

		public ProductSlotData()
		{
		}

		public DBC_ItemData ItemData
		{
			get
			{
				// ItemId is a public field, so the cache is refreshed whenever it no longer
				// matches the cached item's id. A failed lookup is retried and logged on every
				// access.
				if (m_ItemData == null || m_ItemData.ItemId != ItemId)
				{
					m_ItemData = DBC_ItemData.GetData(ItemId);
					
					if (m_ItemData == null)
					{
						RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemId);
					}
				}
				
				return m_ItemData;
			}
		}

	}
	#endregion
}
