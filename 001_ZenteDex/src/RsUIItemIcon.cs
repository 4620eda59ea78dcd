/*
 * Shows an item, zone or farm icon in a slot, either as sprite layers or as a model spawned
 * through ObjectHandler. The int and type overloads look up table rows and pass them to the data
 * overloads. Each data overload first despawns any earlier model and then sets which sprites are
 * active. For items, IconA and IconB are extra colour layers tinted by a dye or by the item's own
 * skin colour.
 */
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using UnityEngine;

public class RsUIItemIcon : MonoBehaviour
{
	public RsObjectHandler ObjectHandler;			// RsObjectHandler.

	public UISprite Icon;				// 아이템 아이콘	기본 굴러 들어오는 이미지.
	public UISprite IconA;				// 아이템 아이콘	variation 종류.
	public UISprite IconB;				// 아이템 아이콘	variation 종류.
	public UISprite shadow;				// 그림자.

	/// <summary>
	/// 빈슬롯으로 초기화.
	/// </summary>
	public void EmptySlot()
	{
		// Hiding the whole object clears the slot, and the sprites are also switched off so a
		// later SetItem starts from a blank state.
		RsUtil.SetActive(gameObject, false);

		DespawnObject();
		RsUtil.SetActive(Icon, false);
		RsUtil.SetActive(IconA, false);
		RsUtil.SetActive(IconB, false);
	}

	/// <summary>
	/// NPC 캡쳐 재료 해제하기.
	/// </summary>
	private void DespawnObject()
	{
		// ObjectHandler is optional; without it the icon can only use sprites.
		if (ObjectHandler != null)
		{
			ObjectHandler.DespawnObject();
		}
	}

	public void SetItem(int ID, Ref_OpenContentType Type, UIRect ParentRect = null)
	{
		// ZONEOPEN and FARM use their own icon tables; every other content type treats ID as an
		// item ID.
		switch (Type)
		{
			case Ref_OpenContentType.ZONEOPEN: SetItem(ID, Ref_IconDataType.ZONE, ParentRect); break;
			case Ref_OpenContentType.FARM: SetItem(ID, Ref_IconDataType.FARM, ParentRect); break;
			default: SetItem(ID, ParentRect); break;
		}
	}

	public void SetItem(int ItemID, Ref_IconDataType IconDataType = Ref_IconDataType.ITEM, UIRect ParentRect = null)
	{
		// Any IconDataType other than ITEM, ZONE or FARM leaves the icon unchanged.
		if (IconDataType == Ref_IconDataType.ITEM)
		{
			SetItem(ItemID, ParentRect);
		}
		else if (IconDataType == Ref_IconDataType.ZONE)
		{
			SetItem(DBC_ZoneList.GetData(ItemID));
		}
		else if (IconDataType == Ref_IconDataType.FARM)
		{
			SetItem(DBC_FarmData.GetData(ItemID));
		}
	}

	/// <summary>
	/// 아이템 아이콘.
	/// </summary>
	/// <param name="ItemID">아이템 ID.</param>
	public void SetItem(int ItemID, int DyeSkinColorAId, int DyeSkinColorBId)
	{
		SetItem(DBC_ItemData.GetData(ItemID), DyeSkinColorAId, DyeSkinColorBId);
	}

	public void SetItem(int ItemID, UIRect ClippingRect)
	{
		SetItem(DBC_ItemData.GetData(ItemID), 0, 0, ClippingRect);
	}

	public void SetItem(DBC_ZoneList ZoneData)
	{
		gameObject.SetActive(true);

		// Despawns any model left by an earlier item, since zone and farm icons use sprites only.
		DespawnObject();
		RsUtil.SetActive(Icon, true);
		RsUtil.SetActive(IconA, false);
		RsUtil.SetActive(IconB, false);

		RsUIAtlasManager.Get.SetSpriteInfo(Icon, ZoneData.AtlasType, ZoneData.IconId);
	}

	public void SetItem(DBC_FarmData FarmData)
	{
		gameObject.SetActive(true);

		DespawnObject();
		RsUtil.SetActive(Icon, true);
		RsUtil.SetActive(IconA, false);
		RsUtil.SetActive(IconB, false);

		RsUIAtlasManager.Get.SetSpriteInfo(Icon, FarmData.AtlasType, FarmData.IconId);
	}

	//color 중복 아이템일 시 표현색상 dye 제작 결과가 필요하므로 아이템 정보 파라매터 추가.
	public void SetItem(DBC_ItemData ItemData, int DyeSkinColorAId = 0, int DyeSkinColorBId = 0, UIRect ClippingRect = null)
	{
		RsUtil.SetActive(gameObject, true);

		DespawnObject();

		if (ObjectHandler != null)
		{
			if(ItemData.ItemType == Ref_ItemType.PLACEITEM)
			{
				if(ItemData.PlaceType == Type_ItemPlaceType.NPC_FIELDCAPTURE || 
					ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
				{
					// When no rect is passed, the handler keeps the ClippingRectFirst it already
					// had.
					if (ClippingRect != null)
						ObjectHandler.ClippingRectFirst = ClippingRect;

					ObjectHandler.SpawnFieldObjectInUI(ItemData.ItemId, 0L, eNGUIRectKind.Small);
				}
			}
		}

		// FieldObj is null when no model is present, for example without a handler or for items
		// that are not NPC_FIELDCAPTURE or PRODUCETYPE place items, so the sprite layers are shown
		// instead.
		if (ObjectHandler == null || ObjectHandler.FieldObj == null)
		{
			if (Icon != null)
			{
				RsUtil.SetActive(Icon, true);
				RsUIAtlasManager.Get.SetSpriteInfo(Icon, ItemData.AtlasType, ItemData.IconId);
			}

			if (IconA != null)
			{
				// A SkinColorAId of 0 means the item has no colour layer A, so IconA is hidden.
				if (ItemData.SkinColorAId != 0)
				{
					RsUtil.SetActive(IconA, true);

					// With an empty IconId_ColorA the sprite keeps its earlier image and is only
					// recoloured.
					if (ItemData.IconId_ColorA.Length > 0)
					{
						RsUIAtlasManager.Get.SetSpriteInfo(IconA, ItemData.AtlasType, ItemData.IconId_ColorA);
					}

					// The dye colour is used only if layer A is dyeable and a dye id is given; for
					// example, IsSkinColorA true with DyeSkinColorAId 0 falls back to
					// SkinColorAId.
					if (ItemData.IsSkinColorA == true && DyeSkinColorAId != 0)
					{
						RsUtil.SetWidgetColor(IconA, RsUtil.GetColorById(DyeSkinColorAId));                        
                    }
					else
					{
						RsUtil.SetWidgetColor(IconA, RsUtil.GetColorById(ItemData.SkinColorAId));
                    }
				}
				else
				{
					RsUtil.SetActive(IconA, false);
				}
			}
			if (IconB != null)
			{
				if (ItemData.SkinColorBId != 0)
				{
					RsUtil.SetActive(IconB, true);

					if (ItemData.IconId_ColorB.Length > 0)
					{
						RsUIAtlasManager.Get.SetSpriteInfo(
							IconB, ItemData.AtlasType, ItemData.IconId_ColorB);
					}

					if (ItemData.IsSkinColorB == true && DyeSkinColorBId != 0)
					{
						RsUtil.SetWidgetColor(IconB, RsUtil.GetColorById(DyeSkinColorBId));
					}
					else
					{
						RsUtil.SetWidgetColor(IconB, RsUtil.GetColorById(ItemData.SkinColorBId));
					}
				}
				else
				{
					RsUtil.SetActive(IconB, false);
				}
			}
		}
		else
		{
			// A spawned model replaces the sprites, so all three are hidden.
			RsUtil.SetActive(Icon, false);
			RsUtil.SetActive(IconA, false);
			RsUtil.SetActive(IconB, false);
		}
	}
}
