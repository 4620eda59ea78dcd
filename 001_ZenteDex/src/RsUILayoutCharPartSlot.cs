/*
 * Draws one character-part choice in a part picker owned by an ICharPartSlotOwner. UpdateSlotInfo
 * reads the SlotData, chooses which part's icons to show and how to tint the two color layers,
 * then shows the selected state the owner reports. It runs on spawn with isSpawn true.
 * OnUpdateDrawItem does nothing, so a later refresh needs an explicit UpdateSlotInfo call.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutCharPartSlot : RsUILayoutDrawItem
{
	public UISprite ItemIconSprite;

	public UISprite ItemIconSpriteA;

	public UISprite ItemIconSpriteB;

	public GameObject SelectedObject;

	public GameObject SelectedBG;

	public UIToggle Toggle;

	public RsUILayoutCharPartSlot()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		this.UpdateSlotInfo(true);
		return eRsLayoutSpawnResult.None;
	}

	public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
	{
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void UpdateSlotInfo(bool isSpawn = false)
	{
		if (base.OwnerItem == null)
		{
			return;
		}
		RsUILayoutCharPartSlot.SlotData drawData = base.OwnerItem.GetDrawData<RsUILayoutCharPartSlot.SlotData>();
		if (drawData != null)
		{
			DBC_CharPartData charPartData = drawData.CharPartData;
			// A hair-color part's own icons are not used; the icons come from the owner's current
			// HAIRSKIN part, and both layers are tinted with this part's default hair color.
			if (drawData.CharPartData.CharPartType == Type_CharPartType.HAIRCOLOR)
			{
				charPartData = drawData.IOwner.GetCurrentPartData(Type_CharPartType.HAIRSKIN);
				// Logged and skipped; a null part here never reaches the IconId reads below.
				if (charPartData == null)
				{
					RsDebug.LogError(eRsDebug.UI, "RsUIlayoutCharPartSlot.SetCharPartDataSlot[ dbcPartDataForIcon is null. ] PartId = {0}", new object[] { drawData.CharPartData.CharPartId });
					return;
				}
				RsUtil.SetWidgetColor(this.ItemIconSpriteA, RsUtil.GetColorById(drawData.CharPartData.DefaultHairColorId));
				RsUtil.SetWidgetColor(this.ItemIconSpriteB, RsUtil.GetColorById(drawData.CharPartData.DefaultHairColorId));
			}
			else if (drawData.CharPartData.CharPartType == Type_CharPartType.CLOTHESSKIN)
			{
				RsUtil.SetWidgetColor(this.ItemIconSpriteA, RsUtil.GetColorById(drawData.CharPartData.DefaultClothSkinColorAId));
				RsUtil.SetWidgetColor(this.ItemIconSpriteB, RsUtil.GetColorById(drawData.CharPartData.DefaultClothSkinColorBId));
			}
			RsUIAtlasManager.Get.SetSpriteInfo(this.ItemIconSprite, Type_AtlasType.ICONATLAS, charPartData.IconId);
			RsUIAtlasManager.Get.SetSpriteInfo(this.ItemIconSpriteA, Type_AtlasType.ICONATLAS, charPartData.IconId_ColorA);
			RsUIAtlasManager.Get.SetSpriteInfo(this.ItemIconSpriteB, Type_AtlasType.ICONATLAS, charPartData.IconId_ColorB);
			// A layer with no icon id is hidden, so a single-layer part shows only ItemIconSprite.
			RsUtil.SetActive(this.ItemIconSpriteA, !string.IsNullOrEmpty(charPartData.IconId_ColorA));
			RsUtil.SetActive(this.ItemIconSpriteB, !string.IsNullOrEmpty(charPartData.IconId_ColorB));
			// Passes isSpawn through to the tween helper, so the first draw and later refreshes
			// can be told apart.
			RsUtil.SetActiveWithTweenPlayer(this.SelectedObject, drawData.IsSelected, isSpawn, false);
			RsUtil.SetActive(this.SelectedBG, drawData.IsSelected);
			if (this.Toggle != null)
			{
				this.Toggle.Set(drawData.IsSelected);
			}
		}
	}

	public class SlotData : RsUILayoutItem.DrawData
	{
		private DBC_CharPartData m_CharPartData;

		private ICharPartSlotOwner m_Owner;

		public DBC_CharPartData CharPartData
		{
			get
			{
				return this.m_CharPartData;
			}
		}

		/// <summary>
		/// Asked of the owner on every read, so it follows the current selection rather than a
		/// stored value.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.m_Owner.IsSelectedSlot(this.m_CharPartData.CharPartId);
			}
		}

		public ICharPartSlotOwner IOwner
		{
			get
			{
				return this.m_Owner;
			}
		}

		public SlotData(int CharPartDataIndex, ICharPartSlotOwner owner)
		{
			this.m_Owner = owner;
			// Looks the part up by id at construction and keeps that row for the life of the slot
			// data.
			this.m_CharPartData = DBC_CharPartData.GetData(CharPartDataIndex, true);
		}
	}
}
