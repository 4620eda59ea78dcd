/*
 * Shows an item or zone icon in a timeline popup list and gives its name as a tooltip on click.
 * ItemSlotData holds the id, icon type and clipping rect, which spawn passes to
 * RsUIItemIcon.SetItem. A click looks the same id up in the item table or the zone list, according
 * to the icon type.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutTimelinePopupItemSlot : RsUILayoutDrawItem
{
	public RsUIItemIcon UIItemIcon;

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		/// <summary>
		/// An item id or a zone id, depending on IconDataType.
		/// </summary>
		public int ItemID;
		public UIRect ClippingRect;
		public Ref_IconDataType IconDataType;

		public ItemSlotData()
		{

		}

		public ItemSlotData(int itemid, Ref_IconDataType IconType, UIRect rect)
		{
			ItemID = itemid;
			ClippingRect = rect;
			IconDataType = IconType;
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null)
		{
			ItemSlotData Data = owner.mDrawData as ItemSlotData;
			// A slot without an icon reference spawns with nothing drawn.
			if (Data != null && UIItemIcon != null)
			{
				UIItemIcon.SetItem(Data.ItemID, Data.IconDataType, Data.ClippingRect);
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	/// <summary>
	/// Other icon types show no tooltip, and ids missing from their table are skipped without a
	/// message. The tooltip is anchored to this slot's transform with a top pivot.
	/// </summary>
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			ItemSlotData Data = OwnerDrawData as ItemSlotData;
			if (Data != null)
			{
				if (Data.IconDataType == Ref_IconDataType.ITEM)
				{
					ZenteDex.GameData.DBC_ItemData itemdata = ZenteDex.GameData.DBC_ItemData.GetData(Data.ItemID);
					if(itemdata != null)
					{
						RsUIMode.WindowTooltipString.ShowTooltip(itemdata.Name, this.transform.position, this.transform, UIWidget.Pivot.Top, true);
					}					
				}
				else if (Data.IconDataType == Ref_IconDataType.ZONE)
				{
					ZenteDex.GameData.DBC_ZoneList zonedata = ZenteDex.GameData.DBC_ZoneList.GetData(Data.ItemID);
					if (zonedata != null)
					{
						RsUIMode.WindowTooltipString.ShowTooltip(zonedata.Name, this.transform.position, this.transform, UIWidget.Pivot.Top, true);
					}
				}
			}
		}
	}
}
