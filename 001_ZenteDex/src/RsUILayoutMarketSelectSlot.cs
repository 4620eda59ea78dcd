/*
 * Draws one inventory item that can be put up for sale: its count label, its icon spawned through
 * the object handler, and its skin color layers. A click opens the market ready window with this
 * slot's data. MarketSelectSlotData wraps the inventory item and also keeps it as a
 * CDInventoryUniqItem when it is that subtype, which is where the skin color ids come from.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutMarketSelectSlot : RsUILayoutDrawItem
{
	public RsObjectHandler m_ObjectHandler;

	public UISprite m_ItemIconSprite;
	public UISprite m_SkinColorBGLayerA;
	public UISprite m_SkinColorBGLayerB;

	public UILabel m_ItemCountLabel;

	public RsUILayoutMarketSelectSlot()
		: base()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			var Data = owner.mDrawData as MarketSelectSlotData;
			if (Data != null)
			{
				RsUtil.SetLabelText(m_ItemCountLabel, Data.cdInventoryItem.Item_Count.ToString());

				if (m_ObjectHandler != null)
				{
					var res = false;

					if (m_ItemIconSprite != null)
					{
						m_ItemIconSprite.UpdateAnchors();

						// Unlike the other market slots, the clipping rect is looked up on each
						// spawn instead of being cached in a field.
						m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
						RsUtil.SetTk2dSprite(m_ObjectHandler, Data.ItemData, m_ItemIconSprite, out res);
					}
				}

				if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
				{
					// Items that are not CDInventoryUniqItem get skin color ids 0 and 0.
					var nSkinColorIdA = Data.cdInventoryUniqItem != null ? Data.cdInventoryUniqItem.SkinColorIdA : 0;
					var nSkinColorIdB = Data.cdInventoryUniqItem != null ? Data.cdInventoryUniqItem.SkinColorIdB : 0;

					RsUtil.SetIconSkinColorBGLayer(Data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, nSkinColorIdA, nSkinColorIdB);
				}
			}
		}
		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	/// <summary>
	/// Releases the spawned icon object so it does not stay attached once the slot leaves the list.
	/// </summary>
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
			var Data = OwnerDrawData as MarketSelectSlotData;
			if (Data != null)
			{
				RsUIMode.WindowMarketReady.ShowMarketReadyWindow(Data);
			}
		}
	}

	#region Market Select Slot Data
	public class MarketSelectSlotData : RsUILayoutItem.DrawData
	{
		public CDInventoryItem cdInventoryItem;
		public CDInventoryUniqItem cdInventoryUniqItem;

		public MarketSelectSlotData(CDInventoryItem cdInventoryItem)
		{
			this.cdInventoryItem = cdInventoryItem;
			// "as" gives null for ordinary items, and that null is what selects the zero skin
			// color ids in OnSpawnedDrawItem.
			this.cdInventoryUniqItem = cdInventoryItem as CDInventoryUniqItem;
		}

		public MarketSelectSlotData()
		{
		}

		public DBC_ItemData ItemData
		{
			get
			{
				// Without an inventory item this logs and returns null. Otherwise it passes on the
				// item's own ItemData each time, with no caching here.
				if (cdInventoryItem == null)
				{
					RsDebug.LogError("RsUILayoutMarketSelectSlot.MarketSelectSlotData() CDInventoryItem is Null!");
					return null;
				}
				
				return cdInventoryItem.ItemData;
			}
		}
	}
	#endregion
}
