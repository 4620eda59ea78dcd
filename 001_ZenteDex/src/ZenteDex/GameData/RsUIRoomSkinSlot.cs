/*
 * Drives one room zone's skin slot, which has a wall button and a floor button. Indicator flags
 * record which side is selected, the slot keeps its own CDSkinItem copy for each side, and field
 * areas are looked up lazily from the zone id. Clicks and drops go through
 * RsFieldSkinManager.instance: the slot makes itself the selected slot, fetches the pending
 * inventory item, and applies it through SetItemSlot_Wall or SetItemSlot_Floor. Those methods
 * report either a swap of a previous item for a next one, or a first setup. init runs from Start,
 * and SetArea or MyZoneId must be in place before area and icon lookups can succeed.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 스킨 방에 있는 슬롯
	/// </summary>
	public class RsUIRoomSkinSlot : MonoBehaviour
	{
		public UIButton ItemSlot_Wall; // 천장 스킨 슬롯
		public UIButton ItemSlot_Floor; // 바닥 스킨 슬롯

		public bool Show_Indicator_Wall;
		public bool Show_Indicator_Floor;

		public GameObject Indicator_Wall;
		public GameObject Indicator_Floor;

		public RsUIButton button_Wall;
		public RsUIButton button_Floor;

		public CDSkinItem skinItem_Wall;
		public CDSkinItem skinItem_Floor;

		/// <summary>
		/// Cached areas, filled either by SetArea or by the first read of the matching area
		/// property.
		/// </summary>
		private RsFieldArea mArea_Wall;
		private RsFieldArea mArea_Floor;

		public int	MyZoneId = -1;
		/// <summary>
		/// If the zone is not found, the cache stays null and the lookup is tried again on the next
		/// read.
		/// </summary>
		private RsFieldArea area_Wall
		{
			get
			{
				if (mArea_Wall == null)
				{
					RsFieldZone zone = null;
					if (RsFieldTileMgr.Get.GetFieldZone(MyZoneId, out zone))
					{
						mArea_Wall = zone.GetFieldArea(eRsFieldAreaKind.Wall);
					}
				}
				return mArea_Wall;
			}
		}
		private RsFieldArea area_Floor
		{
			get
			{
				if (mArea_Floor == null)
				{
					RsFieldZone zone = null;
					if (RsFieldTileMgr.Get.GetFieldZone(MyZoneId, out zone))
					{
						mArea_Floor = zone.GetFieldArea(eRsFieldAreaKind.Floor);
					}
				}
				return mArea_Floor;
			}
		}

		/// <summary>
		/// Only Wall and Floor areas are cached; for any other kind, only the zone id changes. The
		/// area must not be null.
		/// </summary>
		public void SetArea(int zoneId, RsFieldArea area)
		{
			MyZoneId = zoneId;
			if (area.Info.AreaKind == eRsFieldAreaKind.Wall)
			{
				mArea_Wall = area;
			}
			else if (area.Info.AreaKind == eRsFieldAreaKind.Floor)
			{
				mArea_Floor = area;
			}
		}

		public RsFieldArea GetArea(eRsFieldAreaKind kind)
		{
			RsFieldArea area = null;
			if (kind == eRsFieldAreaKind.Wall)
			{
				area = this.area_Wall;
			}
			else if (kind == eRsFieldAreaKind.Floor)
			{
				area = this.area_Floor;
			}
			return area;
		}

		/// <summary>
		/// Returns a fresh copy rather than the stored item, stamped with this slot's zone. For any
		/// kind other than Wall or Floor, the result is an empty item carrying only the zone id.
		/// </summary>
		public CDSkinItem GetSkinItem(eRsFieldAreaKind kind)
		{
			CDSkinItem item = new CDSkinItem();
			if (kind == eRsFieldAreaKind.Wall)
			{
				RsNetFunction.CopyTo(item, skinItem_Wall);
				item.Item_ID = skinItem_Wall.Item_ID;
			}
			else if (kind == eRsFieldAreaKind.Floor)
			{
				RsNetFunction.CopyTo(item, skinItem_Floor);
				item.Item_ID = skinItem_Floor.Item_ID;
			}

			item.Zone_ID = MyZoneId;
			return item;
		}

		// Use this for initialization
		void Start ()
		{
			// Start runs init once; calling init again discards both stored skin items.
			init ();
		}
		
		void OnEnable ()
		{

		}

		public void init ()
		{
			// Replacing both items drops any earlier assignment; SetSlotIconByZone then refills
			// them from the edit field.
			skinItem_Wall = new CDSkinItem();
			skinItem_Floor = new CDSkinItem();

			// Both buttons stay hidden until SetSlotIcon receives a non-empty icon name for that
			// side.
			ItemSlot_Wall.gameObject.SetActive (false);
			ItemSlot_Floor.gameObject.SetActive (false);

			SetDeActive_Indicators();

			SetSlotIconByZone();
		}

		//=================================================================================

		public void SetPosition(Vector3 pos)
		{
			transform.position = pos;
		}

		public void SetActive(bool flag)
		{
			gameObject.SetActive( flag );
		}
		//=================================================================================
		
		public void OnClickWall_Empty()
		{
			// 이전에 선택한 slot 의 아이템 정보 획득
			if (Show_Indicator_Wall)
			{
				// With the wall indicator on, the wall item is cleared even when no pending item
				// exists, which leaves the wall side empty.
				RsFieldSkinManager.instance.selectedSkinSlot = this;

				skinItem_Wall.Clear();			// 스킨 슬롯을 비우고.
	
				CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem();

				if (temp != null)
				{
					SetItemSlot_Wall(temp);
				}
			}
			else
			{
				// Without the indicator, this opens the bottom inventory filtered to skin items
				// and scrolled to ceiling skins. The wall side maps to CEILINGSKIN here and in
				// SetSlotIconByZone.
				RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
				RsUIMode.WindowRoomBottomEdit.SetScrollBySkinKind(Type_ItemPlaceSkinType.CEILINGSKIN);
				RsUIMode.WindowRoomBottomEdit.ShowBottomInven();
			}
		}

		public void OnClickFloor_Empty()
		{
			// 이전에 선택한 slot 의 아이템 정보 획득
			if (Show_Indicator_Floor)
			{
				RsFieldSkinManager.instance.selectedSkinSlot = this;

				skinItem_Floor.Clear();			// 스킨 슬롯을 비우고.

				CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem();

				if (temp != null)
				{
					SetItemSlot_Floor(temp);
				}
			}
			else
			{
				RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
				RsUIMode.WindowRoomBottomEdit.SetScrollBySkinKind(Type_ItemPlaceSkinType.FLOORSKIN);
				RsUIMode.WindowRoomBottomEdit.ShowBottomInven();
			}
		}

		public void OnClickWall_Enquip()
		{
			// 이전에 선택한 slot 의 아이템 정보 획득
			RsFieldSkinManager.instance.selectedSkinSlot = this;

			// A pending item replaces the wall skin only while the wall indicator is on. With no
			// pending item, the click shows skin info for this side instead.
			CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem();

			if (temp != null)
			{
				if (Show_Indicator_Wall)
				{
					SetItemSlot_Wall(temp);
				}
			}
			else
			{
				RsFieldSkinManager.instance.ShowSkinsInfo( this, eRsFieldAreaKind.Wall );
			}
		}

		public void OnClickFloor_Enquip()
		{
			// 이전에 선택한 slot 의 아이템 정보 획득
			RsFieldSkinManager.instance.selectedSkinSlot = this;
			
			// Floor counterpart of the equipped wall click.
			CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem();
			
			if (temp != null)
			{
				if (Show_Indicator_Floor)
				{
					SetItemSlot_Floor(temp);
				}
			}
			else
			{
				RsFieldSkinManager.instance.ShowSkinsInfo( this, eRsFieldAreaKind.Floor );
			}
		}
		
		//=================================================================================
		#region 인디케이터 설정
		public void SetActive_Indicator_Wall()
		{
			// The two indicator flags are kept mutually exclusive, and they decide which side the
			// click, drop and set methods will accept.
			Show_Indicator_Wall = true;
			Show_Indicator_Floor = false;

			// indicator 를 On/Off 해 주자
			if (Indicator_Wall != null)
			{
				Indicator_Wall.SetActive(true);
			}
			
			if (Indicator_Floor != null)
			{
				Indicator_Floor.SetActive(false);
			}
		}
		
		
		public void SetActive_Indicator_Floor()
		{
			Show_Indicator_Wall = false;
			Show_Indicator_Floor = true;
			
			// indicator 를 On/Off 해 주자
			if (Indicator_Wall != null)
			{
				Indicator_Wall.SetActive(false);
			}
			
			if (Indicator_Floor != null)
			{
				Indicator_Floor.SetActive(true);
			}
		}
		
		public void SetDeActive_Indicators()
		{
			// Clearing both flags makes every indicator-gated path ignore pending items until a
			// side is selected again.
			Show_Indicator_Wall = false;
			Show_Indicator_Floor = false;
			
			// indicator 를 On/Off 해 주자
			if (Indicator_Wall != null)
			{
				Indicator_Wall.SetActive(false);
			}
			
			if (Indicator_Floor != null)
			{
				Indicator_Floor.SetActive(false);
			}
		}
		
		#endregion
		
		//=================================================================================
		#region 아이템 슬롯 설정
		public void SetItemSlot_Wall( CDInventoryItem item )
		{
			if (item == null)
			{
				RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() InventorySlotInfo is Null!");
				return;
			}

			// 스킨이 같을 때 리턴!
			if (skinItem_Wall.Item_ID == item.Item_ID )
			{
				// Picking the skin already on this side shows a message and changes nothing.
				RsString.MsgBoxOk(string.Format("동일한 스킨입니다."));
				return;
			}

			// The flag is true only when a positive id is being replaced; an id of 0 counts as
			// empty and takes the setup path. For example, a current id of 0 leads to setup, while
			// a current id of 1203 leads to a change.
			bool flag = false;
			if (skinItem_Wall.Item_ID == 0)
			{
				flag = false;
			}
			else if (skinItem_Wall.Item_ID > 0 && skinItem_Wall.Item_ID != item.Item_ID)
			{
				flag = true;
			}
			

			
			try
			{
				if (flag)
				{   
					// The change path builds separate prev and next copies tagged with the zone
					// and client key, and does not modify skinItem_Wall here.
					CDSkinItem prevItem = new CDSkinItem();
					RsNetFunction.CopyTo( prevItem, skinItem_Wall);
					prevItem.Zone_ID = MyZoneId;
					prevItem.Item_ID = skinItem_Wall.Item_ID;
					prevItem.Item_ClientKey = skinItem_Wall.Item_ClientKey;

					CDSkinItem nextItem = new CDSkinItem();
					RsNetFunction.CopyTo( nextItem, item);
					nextItem.Zone_ID = MyZoneId;
					nextItem.Item_ID = item.Item_ID;
					nextItem.Item_ClientKey = item.Item_ClientKey;
					
					RsFieldSkinManager.instance.OnEdit_ChangeSkinItem(prevItem, nextItem);
				}
				else
				{
					// The setup path writes directly into the stored wall item and passes that
					// same instance to the manager.
					RsNetFunction.CopyTo( skinItem_Wall, item);
					skinItem_Wall.Zone_ID = MyZoneId;
					skinItem_Wall.Item_ID = item.Item_ID;
					skinItem_Wall.Item_ClientKey = item.Item_ClientKey;

					RsFieldSkinManager.instance.OnEdit_InvenToSkinSlotSetup(skinItem_Wall, true);
				}
			}
			catch (System.Exception e)
			{
				// Exceptions from copying or from the manager are logged at normal level and not
				// rethrown.
				RsDebug.Log (e.ToString ());
			}
		}

		/// <summary>
		/// Mirrors SetItemSlot_Wall for the floor side, with the same duplicate, setup and change
		/// rules.
		/// </summary>
		public void SetItemSlot_Floor( CDInventoryItem item )
		{
			if (item == null)
			{
				RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() InventorySlotInfo is Null!");
				return;
			}
			
			// 스킨이 같을 때 리턴!
			if (skinItem_Floor.Item_ID == item.Item_ID )
			{
				RsString.MsgBoxOk(string.Format("동일한 스킨입니다."));
				return;
			}
			
			bool flag = false;
			if (skinItem_Floor.Item_ID == 0)
			{
				flag = false;
			}
			else if (skinItem_Floor.Item_ID > 0 && skinItem_Floor.Item_ID != item.Item_ID)
			{
				flag = true;
			}
			
			try
			{
				if (flag)
				{   
					CDSkinItem prevItem = new CDSkinItem();
					RsNetFunction.CopyTo( prevItem, skinItem_Floor);
					
					prevItem.Zone_ID = MyZoneId;
					prevItem.Item_ID = skinItem_Floor.Item_ID;
					prevItem.Item_ClientKey = skinItem_Floor.Item_ClientKey;

					CDSkinItem nextItem = new CDSkinItem();
					RsNetFunction.CopyTo( nextItem, item);
					nextItem.Zone_ID = MyZoneId;
					nextItem.Item_ID = item.Item_ID;
					nextItem.Item_ClientKey = item.Item_ClientKey;
					
					RsFieldSkinManager.instance.OnEdit_ChangeSkinItem(prevItem, nextItem);
				}
				else
				{
					RsNetFunction.CopyTo( skinItem_Floor, item);
					skinItem_Floor.Zone_ID = MyZoneId;
					skinItem_Floor.Item_ID = item.Item_ID;
					skinItem_Floor.Item_ClientKey = item.Item_ClientKey;

					RsFieldSkinManager.instance.OnEdit_InvenToSkinSlotSetup(skinItem_Floor, true);
				}
			}
			catch (System.Exception e)
			{
				RsDebug.Log (e.ToString ());
			}
		}

		public void SetSlotIcon(eRsFieldAreaKind kind, Type_AtlasType atlasType, string name)
		{
			// Only Floor and Wall are handled. A name equal to string.Empty hides the button;
			// otherwise the sprite is loaded from the atlas and set as the button's normalSprite,
			// so the button keeps it.
			if (kind == eRsFieldAreaKind.Floor)
			{
				if (name != string.Empty)
				{
					RsUtil.SetActive(ItemSlot_Floor, true);
					RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot_Floor.GetComponent<UISprite>(), atlasType, name);
					ItemSlot_Floor.normalSprite = name;
				}
				else
				{
					ItemSlot_Floor.gameObject.SetActive(false);
				}
			}
			else if (kind == eRsFieldAreaKind.Wall)
			{
				if (name != string.Empty)
				{
					RsUtil.SetActive(ItemSlot_Wall, true);
					RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot_Wall.GetComponent<UISprite>(), atlasType, name);
					ItemSlot_Wall.normalSprite = name;
				}
				else
				{
					ItemSlot_Wall.gameObject.SetActive(false);
				}
			}
		}

		public void SetSlotIconByZone()
		{
			RsDebug.Log( eRsDebug.Field, "<<< SetSlotIconByZone >>>");

			// These items are only placeholders for the out parameters. A side is loaded only when
			// its area resolves, the edit field returns an item, and that item's id is positive;
			// otherwise the side keeps its previous button and stored item.
			CDSkinItem floorItem = new CDSkinItem();
			CDSkinItem wallItem = new CDSkinItem();

			if (area_Floor != null)
			{
				if (CDEditMode.Get.EditField.GetSkinItem (MyZoneId, Type_ItemPlaceSkinType.FLOORSKIN, out floorItem))
				{
					if (floorItem != null)
					{
						if (floorItem.Item_ID > 0)
						{
							SetSlotIcon (eRsFieldAreaKind.Floor, floorItem.ItemData.AtlasType, floorItem.ItemData.IconId);
							// Copying into the stored item lets later SetItemSlot calls compare
							// against the skin already placed.
							RsNetFunction.CopyTo (skinItem_Floor, floorItem);
							if (skinItem_Floor != null) {
								RsDebug.Log (eRsDebug.Field, "skinItem_Floor : " + skinItem_Floor.ItemData.IconId);
							}
						}
					}
				}
			}


			if (area_Wall != null)
			{
				if (CDEditMode.Get.EditField.GetSkinItem (MyZoneId, Type_ItemPlaceSkinType.CEILINGSKIN, out wallItem))
				{
					if (wallItem != null)
					{
						if (wallItem.Item_ID > 0)
						{
							SetSlotIcon (eRsFieldAreaKind.Wall, wallItem.ItemData.AtlasType, wallItem.ItemData.IconId);
							RsNetFunction.CopyTo (skinItem_Wall, wallItem);
							if (skinItem_Wall != null) {
								RsDebug.Log (eRsDebug.Field, "skinItem_Wall : " + skinItem_Wall.ItemData.IconId);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles an inventory drop by routing on the dragged item's skin type. It applies the
		/// manager's pending item rather than slotData itself, and only when the matching side's
		/// indicator is on.
		/// </summary>
		public void SetSkinByDrag(RsUILayoutInventorySlot.ItemSlotData slotData)
		{
			RsFieldSkinManager.instance.selectedSkinSlot = this;
			
			if (slotData.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.FLOORSKIN) {
				CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem ();
				if (temp != null) {
					if (Show_Indicator_Floor) {
						SetItemSlot_Floor (temp);
					}
				}
			} else if (slotData.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.CEILINGSKIN) {
				CDInventoryItem temp = RsFieldSkinManager.instance.GetTempInvenItem ();
				if(temp != null) {	
					if (Show_Indicator_Wall) {
						SetItemSlot_Wall(temp);
					}
				}
			}
		}
		#endregion
		
		//=================================================================================
	}
}
