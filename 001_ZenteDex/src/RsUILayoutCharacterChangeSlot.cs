/*
 * Draws one part icon in the dress room and selects it on click. OnSpawnedDrawItem passes the part
 * row from ItemSlotData to SetCahrPartDataSlot, which sets the icon, shop tag and toggle.
 * OnDrawItemClick hands the same row to the dress room window and shows its name as a tooltip
 * above the slot.
 */
using ZenteDex.GameData;
using System;
using UnityEngine;

public class RsUILayoutCharacterChangeSlot : RsUILayoutDrawItem
{
	public UISprite m_ItemIconSprite;

	public UISprite m_ItemSelectSprite;

	public UISprite m_ItemSelectbgSprite;

	public UISprite m_ItemTagSprite;

	public UILabel m_Tag;

	public UIToggle m_Toggle;

	public RsObjectHandler m_ObjectHandler;

	public RsUILayoutCharacterChangeSlot()
	{
	}

	public void EmptySlot()
	{
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void OnDrawItemClick()
	{
		if (this.OwnerDrawData != null)
		{
			// Only exactly ItemSlotData is accepted, and a missing part row makes the click do
			// nothing.
			if (!this.OwnerDrawData.GetType().Equals(typeof(RsUILayoutCharacterChangeSlot.ItemSlotData)))
			{
				return;
			}
			RsUILayoutCharacterChangeSlot.ItemSlotData ownerDrawData = this.OwnerDrawData as RsUILayoutCharacterChangeSlot.ItemSlotData;
			if (ownerDrawData.CharPartData != null)
			{
				RsUIMode.WindowDressRoom.SelectPartItem(ownerDrawData.CharPartData);
				RsUIMode.WindowTooltipString.ShowTooltip(ownerDrawData.CharPartData.Name, base.transform.position, base.transform, UIWidget.Pivot.Top, true);
			}
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null && owner.mDrawData.GetType().Equals(typeof(RsUILayoutCharacterChangeSlot.ItemSlotData)))
		{
			RsUILayoutCharacterChangeSlot.ItemSlotData mDrawData = owner.mDrawData as RsUILayoutCharacterChangeSlot.ItemSlotData;
			this.SetCahrPartDataSlot(mDrawData.CharPartData);
		}
		return eRsLayoutSpawnResult.None;
	}

	public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
	{
	}

	private void SetCahrPartDataSlot(DBC_CharPartData Data)
	{
		Collider2D component = base.gameObject.GetComponent<Collider2D>();
		if (component != null)
		{
			// Set both ways on every draw, so a pooled slot used during the tutorial gets its
			// collider back once the tutorial flag is off.
			if (Constants.IsStartTutorial)
			{
				component.enabled = false;
			}
			else
			{
				component.enabled = true;
			}
		}
		RsUIAtlasManager.Get.SetSpriteInfo(this.m_ItemIconSprite, Type_AtlasType.ICONATLAS, Data.IconId);
		// The tag is shown only when both tag widgets are assigned.
		if (this.m_Tag != null && this.m_ItemTagSprite != null)
		{
			this.m_Tag.gameObject.SetActive(true);
			this.m_ItemTagSprite.gameObject.SetActive(true);
			RsUtil.SetShopTagInfo(Data.IconTagType, this.m_ItemTagSprite, this.m_Tag, 0, null, null);
		}
		// The toggle is on only for the part the dress room currently has selected.
		if (RsUIMode.WindowDressRoom.nSelectCharPartId == Data.CharPartId)
		{
			this.m_Toggle.Set(true);
		}
		else
		{
			this.m_Toggle.Set(false);
		}
	}

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		private DBC_CharPartData m_CharPartData;

		public DBC_CharPartData CharPartData
		{
			get
			{
				return this.m_CharPartData;
			}
		}

		public ItemSlotData(int CharPartDataIndex)
		{
			this.m_CharPartData = DBC_CharPartData.GetData(CharPartDataIndex, true);
		}
	}

	public delegate void _OnDrawItemClick(RsUILayoutItem item);
}
