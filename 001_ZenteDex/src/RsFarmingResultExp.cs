/*
 * Drives a pooled reward pop-up that shows gained exp, currency or an item, bounces it and flies
 * it to a HUD target, then pushes the new total to the matching HUD counter. Each Init method
 * fills the display (label only, price icon, item icon with tinted layers, or an object spawned
 * through ObjectHandler), records RewardType, RewardValue and TotalValue, and ends by calling the
 * base ShowAction. When the flight ends the base class calls OnComplete, which removes any spawned
 * object, notifies the target handler and hands TotalValue to the HUD.
 */
using UnityEngine;
using System;

public class RsFarmingResultExp : RsFarmingResultMove
{
	public UILabel expText;
	public UISprite ItemIcon;
	public UISprite ItemIconLayerA;
	public UISprite ItemIconLayerB;
	public RsObjectHandler ObjectHandler;

	/// <summary>
	/// Turned on only while an item is drawn through ObjectHandler rather than as an icon sprite.
	/// </summary>
	public UISprite HandlerTempBG;

	// -------------------------------------------------------------------
	// WeakReference
	
	protected System.WeakReference mWeakTargetHandler = null;
	/// <summary>
	/// Held through a WeakReference, so this pop-up does not keep the handler alive; the getter
	/// returns null once nothing is set or the reference has been collected.
	/// </summary>
	public RsUIResultTargetHandler TargetHandler
	{
		get
		{
			if (mWeakTargetHandler != null &&
				mWeakTargetHandler.Target != null)
			{
				return mWeakTargetHandler.Target as RsUIResultTargetHandler;
			}
			return null;
		}
		// Null drops the reference entirely; a non-null value replaces it only when it is a
		// different instance from the one already held.
		set
		{
			if (value != null)
			{
				// 인스턴스가 바뀌는 경우에만 갱신
				if (mWeakTargetHandler == null ||
					mWeakTargetHandler.Target != value)
				{
					mWeakTargetHandler = new System.WeakReference(value);
				}
				else
				{
					//타입이 일치하는지 확인
					RsUIResultTargetHandler current = mWeakTargetHandler.Target as RsUIResultTargetHandler;
					if (current != value)
					{
						mWeakTargetHandler = new System.WeakReference(value);
					}
				}
			}
			else
			{
				mWeakTargetHandler = null;
			}
		}
	}

	/// <summary>
	/// Selects which HUD counter OnComplete updates; GOLD, CASH, HEART, EXP and ITEM are the only
	/// values with a branch there.
	/// </summary>
	public ZenteDex.GameData.Ref_RewardType RewardType = ZenteDex.GameData.Ref_RewardType.GOLD;
	public long RewardValue = 0;	// 출력되는 텍스트
	public long TotalValue = 0;		// 자원바의 총량

	// -------------------------------------------------------------------
	// 리소스 풀링 용 메소드

	public int PrefabKind { get; set; }

	/// <summary>
	/// Clearing the handler here means a pooled instance reused later cannot notify the previous
	/// caller's handler.
	/// </summary>
	public override void OnDespawned()
	{
		base.OnDespawned();
		TargetHandler = null;
	}

	/// <summary>
	/// Label-only variant: all icon sprites are hidden and the label reads the value with a plus
	/// sign, so 30 becomes "+30".
	/// </summary>
	public void InitText(RsUIResultTargetHandler handler, ZenteDex.GameData.Ref_RewardType rewardType, long rewardValue, long totalValue, int createIndex, Vector3 currentPos, Vector3 targetPos, int prefabKind, RsFarmingResultMove._OnActionFinished finished)
	{
		// 텍스트만 있는 경우...
		TargetHandler		= handler;
		OnActionFinished	= finished;
		PrefabKind			= prefabKind;
		RewardType			= rewardType;
		RewardValue			= rewardValue;
		TotalValue			= totalValue;

		RsUtil.SetActive(expText,		true);
		RsUtil.SetActive(ItemIcon,		false);
		RsUtil.SetActive(ItemIconLayerA,false);
		RsUtil.SetActive(ItemIconLayerB,false);

		RsUtil.SetLabelText(expText, string.Format("+{0}", rewardValue));

		ShowAction(createIndex, currentPos, targetPos);
	}

	/// <summary>
	/// Maps the price type onto a reward type, shows the price icon from the price table and, for
	/// amounts above one, a coloured "+N" label.
	/// </summary>
	public void InitPrice(
		RsUIResultTargetHandler handler,
		ZenteDex.GameData.Ref_PriceType priceType,
		long priceValue,
		long totalValue,
		Color priceTextColor,

		int createIndex,
		Vector3 currentPos,
		Vector3 targetPos,
		int prefabKind,
		RsFarmingResultMove._OnActionFinished finished)
	{
		TargetHandler		= handler;
		OnActionFinished	= finished;
		PrefabKind			= prefabKind;

		switch (priceType)
		{
		case ZenteDex.GameData.Ref_PriceType.GOLD:
			RewardType = ZenteDex.GameData.Ref_RewardType.GOLD;
			break;
		case ZenteDex.GameData.Ref_PriceType.CASH:
			RewardType = ZenteDex.GameData.Ref_RewardType.CASH;
			break;
		case ZenteDex.GameData.Ref_PriceType.HEART:
			RewardType = ZenteDex.GameData.Ref_RewardType.HEART;
			break;
		// REALCASH has no reward type of its own and updates the same HUD counter as CASH.
		case ZenteDex.GameData.Ref_PriceType.REALCASH:
			RewardType = ZenteDex.GameData.Ref_RewardType.CASH;
			break;
		default:
			// Any other price type returns here, before the display is set up and before
			// ShowAction, so the pop-up does not move.
			return;
		}

		RewardValue			= priceValue;
		TotalValue			= totalValue;

		// A single unit (or less) shows only the icon; 5 shows the icon plus "+5" in
		// priceTextColor.
		if (priceValue > 1)
		{
			RsUtil.SetActive(expText, true);
			RsUtil.SetLabelText(expText, string.Format("+{0}", priceValue));
			RsUtil.SetLabelColor(expText, priceTextColor);
		}
		else
		{
			RsUtil.SetActive(expText, false);
		}

		ZenteDex.GameData.DBC_PriceType resultData = ZenteDex.GameData.DBC_PriceType.GetData((int)priceType);
		RsUIAtlasManager.Get.SetSpriteInfo(ItemIcon, resultData.AtlasType, resultData.LargeIcon);
		RsUtil.SetActive(ItemIcon, true);
		RsUtil.SetActive(ItemIconLayerA, false);
		RsUtil.SetActive(ItemIconLayerB, false);

		ShowAction(createIndex, currentPos, targetPos);
	}

	/// <summary>
	/// Item variant: TotalValue comes from the request's harvest inventory count rather than a
	/// parameter, so OnComplete drives the inventory gauge.
	/// </summary>
	public void InitItem(RsUIResultTargetHandler handler, int ItemID, int itemCount, int textShowCount,
						   int createIndex, Vector3 currentPos, Vector3 targetPos, int prefabKind,
						   RsFarmingResultMove._OnActionFinished finished)
	{
		TargetHandler	= handler;
		PrefabKind		= prefabKind;

		var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID);

		RewardType = ZenteDex.GameData.Ref_RewardType.ITEM;
		RewardValue = itemCount;
		TotalValue = RsRequest.HarvestDirectionInventoryCount;

		string spriteName = RsUIAtlasManager.Get.GetSpriteName(itemData.AtlasType, itemData.IconId, "dummy_item_icon");
		OnActionFinished = finished;

		// The count is shown only when positive and at least textShowCount; with textShowCount 2,
		// one item shows no label and three show "+3".
		if( itemCount > 0 && itemCount >= textShowCount)
		{
			RsUtil.SetActive(expText, true);
			RsUtil.SetLabelText(expText, string.Format("+{0}", itemCount));
		}
		else
		{
			RsUtil.SetActive(expText, false);
		}

		// Placeable field objects and produce-type furniture are drawn as a spawned object instead
		// of an icon; every other item uses the icon branch below.
		if (itemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
			(itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FIELDOBJECT ||
			 itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE))
		{
			RsUtil.SetActive(ItemIcon, false);
			RsUtil.SetActive(ItemIconLayerA, false);
			RsUtil.SetActive(ItemIconLayerB, false);

			RsUtil.SetActive(HandlerTempBG, true);

			// Object 핸들러로 출력 (필드, 생산형 가구만)
			if (ObjectHandler != null)
			{
				// Only one of the two display IDs is set and the other zeroed, so the handler
				// knows which kind to spawn.
				if (itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FIELDOBJECT)
				{
					ObjectHandler.DisplayType				= RsObjectHandler.eDisplay.FieldObject;
					ObjectHandler.DisplayFieldObjectID		= itemData.ItemId;
					ObjectHandler.DisplayFarmObjectID		= 0;
				}
				else if (itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
				{
					ObjectHandler.DisplayType				= RsObjectHandler.eDisplay.FarmObject;
					ObjectHandler.DisplayFieldObjectID		= 0;
					ObjectHandler.DisplayFarmObjectID		= itemData.ItemId;
				}
				
				ObjectHandler.SpawnObject();

			}
			else
			{
				RsDebug.LogError(eRsDebug.UI, "RsFarmingResultExp.InitItem [ handler is null ]");
			}
		}
		else
		{
			// 아이콘으로 출력 (페이퍼 가구형, 일반 아이템)
			RsUtil.SetActive(HandlerTempBG, false);

			// Clears any object left from an earlier use of this pooled pop-up before switching to
			// icon display.
			if (ObjectHandler != null)
			{
				ObjectHandler.DisplayFieldObjectID		= 0;
				ObjectHandler.DisplayFarmObjectID		= 0;
				ObjectHandler.DespawnObject();
			}

			RsUtil.SetActive(ItemIcon, true);
			RsUtil.SetActive(ItemIconLayerA, true);
			RsUtil.SetActive(ItemIconLayerB, true);

			RsUIAtlasManager.Get.SetSpriteInfo(ItemIcon,			itemData.AtlasType, itemData.IconId);

			// Colour layers A and B are optional: each shows only when the item has a layer
			// sprite, tinted by the item's skin colour ID.
			if (string.IsNullOrEmpty(itemData.IconId_ColorA))
			{
				RsUtil.SetActive(ItemIconLayerA, false);
			}
			else
			{
				RsUtil.SetActive(ItemIconLayerA, true);
				RsUIAtlasManager.Get.SetSpriteInfo(ItemIconLayerA,	itemData.AtlasType, itemData.IconId_ColorA);
				RsUtil.SetWidgetColor(ItemIconLayerA, RsUtil.GetColorById(itemData.SkinColorAId));
			}

			if (string.IsNullOrEmpty(itemData.IconId_ColorB))
			{
				RsUtil.SetActive(ItemIconLayerB, false);
			}
			else
			{
				RsUtil.SetActive(ItemIconLayerB, true);
				RsUIAtlasManager.Get.SetSpriteInfo(ItemIconLayerB,	itemData.AtlasType, itemData.IconId_ColorB);
				RsUtil.SetWidgetColor(ItemIconLayerB, RsUtil.GetColorById(itemData.SkinColorBId));
			}
		}

		ShowAction(createIndex, currentPos, targetPos);
	}

	/// <summary>
	/// Runs after the flight tween's duration; removes the displayed object, tells the target
	/// handler the reward arrived, then moves the HUD counter toward TotalValue.
	/// </summary>
	protected override void OnComplete()
	{
		base.OnComplete();

		if (ObjectHandler != null)
		{
			ObjectHandler.DisplayFieldObjectID	= 0;
			ObjectHandler.DisplayFarmObjectID	= 0;
			ObjectHandler.DespawnObject();
		}

		if (TargetHandler != null)
		{
			TargetHandler.OnResultObjectArrive();
		}

		if (CDHudDisplay.Get != null)
		{			
			switch (RewardType)
			{
			case ZenteDex.GameData.Ref_RewardType.GOLD:
				CDHudDisplay.Get.Gold.SetTargetValue(TotalValue);
				break;
			case ZenteDex.GameData.Ref_RewardType.CASH:
				CDHudDisplay.Get.Cash.SetTargetValue(TotalValue);
				break;
			case ZenteDex.GameData.Ref_RewardType.HEART:
				CDHudDisplay.Get.Heart.SetTargetValue(TotalValue);
				break;
			case ZenteDex.GameData.Ref_RewardType.EXP:
				// The level display takes an int, so TotalValue is narrowed here.
				CDHudDisplay.Get.LevelInfo.SetTargetValue((int)TotalValue);
				break;
			case ZenteDex.GameData.Ref_RewardType.ITEM:
				CDHudDisplay.Get.InventoryGageInfo.SetTargetValue(TotalValue);
				break;
			}
		}
	}
}
