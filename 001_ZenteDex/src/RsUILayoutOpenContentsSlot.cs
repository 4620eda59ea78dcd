//--------------------------------------------------
// 해금 리스트용 슬롯
//--------------------------------------------------
using System;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutOpenContentsSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Draws the unlocked content's icon on spawn; its object handler is released on despawn.
	/// </summary>
	public RsUIItemIcon				OpenContentsIcon	= null;
	/// <summary>
	/// Anchor transform for the name tooltip. Without it the button logs an error and shows
	/// nothing.
	/// </summary>
	public GameObject				m_ToolTipStringTrans= null;

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public ContentInfo contentInfo;
		public ItemSlotData(ContentInfo contentInfo)
		{
			this.contentInfo = contentInfo;
		}
	};

	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData			itemSlotData	= owner.mDrawData as ItemSlotData;

			// The layout's parent rect is passed to SetItem, presumably for clipping the icon
			// inside the list.
			UIRect uiRect = (UIRect)owner.mLayout.transform.parent.GetComponent<UIRect>();
			if (itemSlotData != null && OpenContentsIcon!=null)
			{
				// This dereferences contentInfo without a null check, unlike the tooltip path.
				OpenContentsIcon.SetItem(itemSlotData.contentInfo.ID, itemSlotData.contentInfo.Type, uiRect);
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (OpenContentsIcon != null && OpenContentsIcon.ObjectHandler != null)
		{
			OpenContentsIcon.ObjectHandler.DespawnObject();
		}
	}

	public void OnButton_ShowItemNamePopup()
	{
		if (null == m_ToolTipStringTrans)
		{
			RsDebug.LogError(eRsDebug.UI, "RsUILayoutOpenContentsSlot.OnButton_ShowItemNamePopup() ToolTipStringTrans is null!");
			return;
		}

		if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
			if (itemSlotData != null && itemSlotData.contentInfo != null)
			{
				string itemName = GetItemName(itemSlotData.contentInfo.ID, itemSlotData.contentInfo.Type);
				// Shown centered on the anchor with a zero offset. An empty name from GetItemName
				// is still passed to the tooltip.
				RsUIMode.WindowTooltipString.ShowTooltip(itemName, new Vector3(), m_ToolTipStringTrans.transform, UIWidget.Pivot.Center, true);
			}
		}
	}

	/// <summary>
	/// Picks the lookup table by content type: ZONEOPEN uses the zone list, FARM uses farm data,
	/// and every other type uses item data. A missing row logs an error and yields an empty string.
	/// </summary>
	string GetItemName(int ID, Ref_OpenContentType Type)
	{
		switch (Type)
		{
		case Ref_OpenContentType.ZONEOPEN:
			{
				var data = DBC_ZoneList.GetData(ID);
				if(data == null)
				{
					RsDebug.LogError(eRsDebug.UI, "RsUILayoutOpenContentsSlot.OnButton_ShowItemNamePopup() DBC_ZoneList.GetData("+ID+") is Null!");
					return string.Empty;
				}
				return data.Name;
			}
		case Ref_OpenContentType.FARM:
			{
				var data = DBC_FarmData.GetData(ID);
				if(data == null)
				{
					RsDebug.LogError(eRsDebug.UI, "RsUILayoutOpenContentsSlot.OnButton_ShowItemNamePopup() DBC_FarmData.GetData("+ID+") is Null!");
					return string.Empty;
				}
				return data.Name;
			}
		default:
			{
				var data = DBC_ItemData.GetData(ID);
				if(data == null)
				{
					RsDebug.LogError(eRsDebug.UI, "RsUILayoutOpenContentsSlot.OnButton_ShowItemNamePopup() DBC_ItemData.GetData("+ID+") is Null!");
					return string.Empty;
				}
				return data.Name;
			}
		}
	}
}
