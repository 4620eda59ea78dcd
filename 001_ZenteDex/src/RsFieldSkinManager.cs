/*
 * Builds and manages the skin-edit slots that sit over a room's walls and floors, and tracks skin
 * moves between the field, the inventory and selling until they are confirmed or cancelled. Setup
 * makes one slot per wall control zone and points the floor areas of the same zone at that same
 * slot, so both dictionaries share one set of slot objects. While editing is shown, Update moves
 * each slot to the screen point of its wall every frame. Each edit first changes the edit field
 * and inventory, then adds an entry to one of four pending lists. ConfirmSkinEdit copies those
 * lists into the committed lists that the getters return, and CancelSkinEdit replays them in
 * reverse. ShowSkinsInfo sets the shared selection (slot, area, item), the store and sell handlers
 * read it, and initSelectArea or RollBackSelectArea clears it.
 */
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using UnityEngine;

public class RsFieldSkinManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last manager that woke up.
    /// </summary>
    public static RsFieldSkinManager instance;
    /// <summary>
    /// Cloned as a child of this object for each wall zone. When it is null, AddSkinSlots returns
    /// null and SetAreaWall stops adding slots.
    /// </summary>
    public GameObject slotPrefab;
    
    /// <summary>
    /// One entry per distinct wall control zone, keyed by the first wall area of that zone. Show,
    /// hide, reposition, indicator and lookup code iterate only these values.
    /// </summary>
    private Dictionary<RsFieldArea, RsUIRoomSkinSlot> areasDic_Wall;
    /// <summary>
    /// Each floor area maps to the same slot object as the wall of its zone, so a slot can appear
    /// in both dictionaries.
    /// </summary>
    private Dictionary<RsFieldArea, RsUIRoomSkinSlot> areasDic_Floor;
    
    /// <summary>
    /// True while slots are shown. Update repositions slots only while it is set, and
    /// Show/HideAllSlots act only when it changes.
    /// </summary>
    public bool isShowSkinEdit;
    /// <summary>
    /// Selected by ShowSkinsInfo, read by the store and sell handlers, and set to null by
    /// initSelectArea and RollBackSelectArea.
    /// </summary>
    public RsUIRoomSkinSlot selectedSkinSlot;
    /// <summary>
    /// Skin item of the selected slot for the selected kind. The keep and sell callbacks act on it.
    /// </summary>
    private CDSkinItem selectedSkinItem;
    /// <summary>
    /// Inventory item chosen for placement by OnEdit_InvenToSkinSlot. ClearTempInvenItem resets it
    /// and also closes the indicators.
    /// </summary>
    private CDInventoryItem tempInvenItem;
    /// <summary>
    /// Area of the selected kind. The store and sell paths read its AreaKind to decide whether to
    /// clear the slot's floor item or wall item.
    /// </summary>
    private RsFieldArea selectedArea;

    /// <summary>
    /// Committed lists, filled only by ConfirmSkinEdit and exposed through the Get...List methods.
    /// </summary>
    private List<RsPacketInvenToZoneSkinItem> InvenToZoneSkins = new List<RsPacketInvenToZoneSkinItem>();
    private List<RsPacketZoneToInvenSkinItem> ZoneToInvenSkins = new List<RsPacketZoneToInvenSkinItem>();
    private List<RsPacketZoneToSellSkinItem> ZoneToSellSkins = new List<RsPacketZoneToSellSkinItem>();
    private List<RsPacketInvenToSellSkinItem> InvenToSellSkins = new List<RsPacketInvenToSellSkinItem>();

    /// <summary>
    /// Pending lists that grow while the user edits. ConfirmSkinEdit moves them to the committed
    /// lists, and CancelSkinEdit undoes them.
    /// </summary>
    private List<RsPacketInvenToZoneSkinItem> tempInvenToZoneSkins = new List<RsPacketInvenToZoneSkinItem>();
    private List<RsPacketZoneToInvenSkinItem> tempZoneToInvenSkins = new List<RsPacketZoneToInvenSkinItem>();
    private List<RsPacketZoneToSellSkinItem> tempZoneToSellSkins = new List<RsPacketZoneToSellSkinItem>();
    private List<RsPacketInvenToSellSkinItem> tempInvenToSellSkins = new List<RsPacketInvenToSellSkinItem>();
    
    private CDEditModeInventory lastEditInventory;

    private string title_Floor;
    private string title_Wall;
    
    /// <summary>
    /// Parent passed to init. RollBack and UpdateSlots use it to rebuild, and UpdateSlots only
    /// repositions slots when it is set.
    /// </summary>
    private GameObject currentParent;

    /// <summary>
    /// Slot that was selected before the last initSelectArea call.
    /// </summary>
    private RsUIRoomSkinSlot lastSelectedSlot;
    
	void Awake()
	{
	    // Dictionaries and localized floor/wall titles are created once here. The titles are used
	    // as the first argument of the change and store messages.
	    instance = this;

        areasDic_Wall = new Dictionary<RsFieldArea, RsUIRoomSkinSlot>();
        areasDic_Floor = new Dictionary<RsFieldArea, RsUIRoomSkinSlot>();
        
        title_Floor = RsString.Get(Ref_UIString.Title_floor);
        title_Wall = RsString.Get(Ref_UIString.Title_wall);
    }

    /// <summary>
    /// Builds slots only when the wall dictionary is empty, so repeated calls do not duplicate
    /// slots. Always returns true.
    /// </summary>
    public bool init(GameObject parent)
    {
        currentParent = parent;

        if (areasDic_Wall == null)
        {
            areasDic_Wall = new Dictionary<RsFieldArea, RsUIRoomSkinSlot>();
        }
        if (areasDic_Floor == null)
        {
            areasDic_Floor = new Dictionary<RsFieldArea, RsUIRoomSkinSlot>();
        }
        
        if (areasDic_Wall != null && areasDic_Wall.Count < 1 )
        {
            SetAreaWall();
            SetAreaFloor();

            // HideAllSlots only acts while the flag is true, so it is set first to make sure the
            // new slots really get deactivated.
            isShowSkinEdit = true;
            HideAllSlots();
        }
        return true;
    }

    /// <summary>
    /// Rebuilds every slot when the number of floor areas no longer matches the floor dictionary.
    /// For example, 3 floor areas against 2 entries means remove, rebuild and show; otherwise the
    /// existing slots are just shown.
    /// </summary>
    public void CheckZoneCountAndShowSlots()
    {
        var lst_arEA = RsFieldTileMgr.Get.GetAreaList(false, eRsFieldAreaKind.Floor);
        if (lst_arEA.Count != areasDic_Floor.Count)
        {
            RemoveAllSlots();
            SetAreaWall();
            SetAreaFloor();
            ShowAllSlots();
        }
        else
        {
            ShowAllSlots();
        }
    }

    /// <summary>
    /// Adds a slot each time the zone ID differs from the previous wall entry, so consecutive walls
    /// of one zone share a single slot. Zones [5,5,7] give two slots, keyed by the first wall of 5
    /// and the wall of 7. Because prevZoneID starts at 0, a zone with ID 0 gets no slot.
    /// </summary>
    private void SetAreaWall()
    {
        areasDic_Wall.Clear();
        
        var areaList = RsFieldTileMgr.Get.GetAreaList(false, eRsFieldAreaKind.Wall);
        int prevZoneID = 0;
        for (int i = 0; i < areaList.Count; i++)
        {
            int zoneID = areaList[i].MyControlZoneID;
            if (prevZoneID != zoneID)
            {
                prevZoneID = zoneID;

                Vector3 startWorldPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(areaList[i].Info.StartCoord);
                Vector3 mid1WorldPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(areaList[i].Info.Mid1);

                // The slot sits at the midpoint of the area's StartCoord and Mid1 world positions,
                // converted into NGUI space. UpdateSlots uses the same formula every frame.
                Vector3 area_Pos = (mid1WorldPos + startWorldPos) * 0.5f;
                Vector3 ngui_Pos = RsUtil.CalcWorldToNgui(area_Pos);

                GameObject add_Prefab = AddSkinSlots(ngui_Pos);
                // A missing prefab ends the whole loop. Slots added before that point stay in the
                // dictionary.
                if (add_Prefab == null) return;

                // Left walls mirror the slot by negating its x scale, so the graphic faces along
                // the wall.
                if(areaList[i].GetWallKind() == TileCoord.eWallKind.Left)
                {
                    Vector3 localScale = add_Prefab.transform.localScale;
                    localScale.x *= -1;
                    add_Prefab.transform.localScale = localScale;
                }

                RsUIRoomSkinSlot slot = add_Prefab.GetComponent<RsUIRoomSkinSlot>();
                slot.SetArea(zoneID, areaList[i]);
                
                areasDic_Wall.Add(areaList[i], slot);
            }
        }
    }

    /// <summary>
    /// Needs SetAreaWall to run first. For each wall slot, every floor area with the same control
    /// zone is given to that slot through SetArea and added under that floor area. Floor areas in a
    /// zone with no wall slot get no entry. The keys are copied to a list before the loop.
    /// </summary>
    private void SetAreaFloor()
    {
        areasDic_Floor.Clear();

        var areaList = RsFieldTileMgr.Get.GetAreaList(false, eRsFieldAreaKind.Floor);
        var keyList = areasDic_Wall.Keys.ToList();

        foreach (var area in keyList)
        {
            int zoneID = area.MyControlZoneID;

            for (int i = 0; i < areaList.Count; i++)
            {
                if (zoneID == areaList[i].MyControlZoneID)
                {
                    RsUIRoomSkinSlot slot = areasDic_Wall[area].GetComponent<RsUIRoomSkinSlot>();
                    slot.SetArea(zoneID, areaList[i]);
                    areasDic_Floor.Add(areaList[i], slot);
                }
            }
        }
    }

    void Update()
    {
        if (isShowSkinEdit)
        {
            UpdateSlots();
        }
    }

    /// <summary>
    /// NGUITools.AddChild parents the clone to this manager. Position is then set in world space,
    /// which callers pass already converted to NGUI coordinates.
    /// </summary>
    public GameObject AddSkinSlots(Vector3 pos)
    {
        if (slotPrefab == null)
        {
            return null;
        }
        
        GameObject go = NGUITools.AddChild(gameObject, slotPrefab);
        go.transform.position = pos;

        return go;
    }

    /// <summary>
    /// Keeps each slot over its wall by recomputing the midpoint position every frame. If the wall
    /// dictionary is missing, it rebuilds through init, preferring the bottom edit window as
    /// parent. Exceptions are logged and not rethrown, so Update tries again next frame.
    /// </summary>
    private void UpdateSlots()
    {
        try
        {
            if (areasDic_Wall == null)
            {
                // Cleared before init. init then sets it and HideAllSlots clears it again, so
                // rebuilt slots stay hidden until ShowAllSlots.
                isShowSkinEdit = false;
                if (RsUIMode.WindowRoomBottomEdit != null)
                {
                    init(RsUIMode.WindowRoomBottomEdit.gameObject);
                }
                else
                {
                    init(currentParent);
                }
            }
            else
            {
                foreach (var piece in areasDic_Wall.Keys)
                {
                    if (RsFieldTileMgr.Get != null && currentParent != null)
                    {
                        Vector3 worldPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(piece.Info.StartCoord);
                        Vector3 mid1WorldPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(piece.Info.Mid1);
                        Vector3 area_Pos = ((mid1WorldPos + worldPos) * 0.5f);
                        Vector3 nguiPos = RsUtil.CalcWorldToNgui(area_Pos);

                        RsUIRoomSkinSlot roomSlot;
                        if (areasDic_Wall.TryGetValue(piece, out roomSlot))
                        {
                            roomSlot.transform.position = nguiPos;
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            RsDebug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Returns false only when the wall dictionary does not exist. Floor entries share the same
    /// slot objects, so activating the wall values covers every slot.
    /// </summary>
    public bool ShowAllSlots()
    {
        if (areasDic_Wall == null)
        {
            return false;
        }
        
        if (!isShowSkinEdit)
        {
            isShowSkinEdit = true;
            foreach (var slot in areasDic_Wall.Values)
            {
                slot.SetActive(true);
            }
        }

        return true;
    }
    
    /// <summary>
    /// Mirror of ShowAllSlots: deactivates the wall slots only on the shown-to-hidden change.
    /// </summary>
    public void HideAllSlots()
    {
        if (areasDic_Wall == null)
        {
            return;
        }
        
        if (isShowSkinEdit)
        {
            isShowSkinEdit = false;
            foreach (var slot in areasDic_Wall.Values)
            {
                slot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wall slots are destroyed first. The floor entries point to the same objects, which Unity's
    /// overloaded null check then reports as null, so the second loop skips them.
    /// </summary>
    public void RemoveAllSlots()
    {
        if (areasDic_Wall == null)
        {
            return;
        }

        foreach (var slot in areasDic_Wall.Values)
        {
            DestroyImmediate(slot.gameObject);
        }
        areasDic_Wall.Clear();

        if (areasDic_Floor == null)
        {
            return;
        }

        foreach (var slot in areasDic_Floor.Values)
        {
            if (slot != null)
            {
                DestroyImmediate(slot.gameObject);
            }
        }
        areasDic_Floor.Clear();
    }

    public void SetLastEditInvenData(CDEditModeInventory data)
    {
        lastEditInventory = data;
    }

    /// <summary>
    /// 스킨추가 및 변경상태 취소를 통해 원본으로 복구
    /// </summary>
    public void RollBack()
    {   
        // Clearing first makes init see an empty wall dictionary and rebuild from the current tile
        // data.
        RemoveAllSlots();
        init(currentParent);
    }

    /// <summary>
    /// FLOORSKIN lights the floor indicator and CEILINGSKIN lights the wall indicator on every
    /// slot; any other type does nothing. The Unity bool check skips destroyed slots.
    /// </summary>
    public void ShowSlotIndicator(Type_ItemPlaceSkinType type)
    {
        if (type == Type_ItemPlaceSkinType.FLOORSKIN)
        {
            foreach (var slot in areasDic_Wall.Values)
            {
                if(slot)
                    slot.SetActive_Indicator_Floor();
            }
        }
        else if (type == Type_ItemPlaceSkinType.CEILINGSKIN)
        {
            foreach (var slot in areasDic_Wall.Values)
            {
                if(slot)
                    slot.SetActive_Indicator_Wall();
            }
        }
    }
    
    /// <summary>
    /// Turns indicators off on all live slots. ClearTempInvenItem calls it whenever the chosen
    /// inventory item is dropped.
    /// </summary>
    public void CloseAllIndicator()
    {
        foreach (var slot in areasDic_Wall.Values)
        {
            if(slot)
                slot.SetDeActive_Indicators();
        }
    }
    
    /// <summary>
    /// Starts placing an inventory skin. If editing is not shown, it switches the bottom window to
    /// the SkinEdit sub-state, builds and shows the slots, then looks up the item by client key.
    /// Returns true only when the item is found and the indicator coroutine has started.
    /// </summary>
    public bool OnEdit_InvenToSkinSlot(long itemClientKey)
    {
        if (!isShowSkinEdit)
        {
            RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);
            init(RsUIMode.WindowRoomBottomEdit.gameObject);

            if (ShowAllSlots())
            {
                SetTempInvenItem(CDEditMode.Get.EditInventory.GetItem(itemClientKey));
                if (tempInvenItem != null)
                {
                    StartCoroutine(ShowSlotIndicatorHandler(tempInvenItem.ItemData.PlaceSkinType));
                    return true;
                }
            }
        }
        else
        {
            SetTempInvenItem(CDEditMode.Get.EditInventory.GetItem(itemClientKey));
            if (tempInvenItem != null)
            {
                StartCoroutine(ShowSlotIndicatorHandler(tempInvenItem.ItemData.PlaceSkinType));
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Waits 0.1 seconds of scaled game time before lighting the indicators for the item's place
    /// type.
    /// </summary>
    private System.Collections.IEnumerator ShowSlotIndicatorHandler(Type_ItemPlaceSkinType type)
    {
        yield return new WaitForSeconds(0.1f);
        ShowSlotIndicator(type);
    }

    /// <summary>
    /// A client key of 0 or less rejects the item. Returns false if adding to the edit field
    /// fails. The pending lists are updated only after the field accepts the skin.
    /// </summary>
    public bool OnEdit_InvenToSkinSlotSetup(CDSkinItem newItem, bool showMsg)
    {
        // Keys of 0 or less fall through to the final return false without touching the field.
        if (newItem.Item_ClientKey > 0)
        {
            RsDebug.Log(eRsDebug.DalneVik, "Add SkinItem : {0}", newItem.ToString());

            if (CDEditMode.Get.EditField.AddSkinItem(newItem))
            {
                // AddInvenToZoneList already cancels a matching pending store entry. The explicit
                // RemoveZoneToInvenList then removes any leftover entry with the same zone and
                // item.
                AddInvenToZoneList(newItem.Item_ClientKey, newItem.Zone_ID, newItem.Item_ID);
                RemoveZoneToInvenList(newItem.Zone_ID, newItem.Item_ID);

                // The inventory UI refresh and clearing of the chosen item happen only when the
                // inventory accepts the removal. The method still returns true if it does not.
                if (CDEditMode.Get.EditInventory.EditMode_RemoveItem(newItem.Item_ID))
                {
                    RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem();
                    ClearTempInvenItem();
                }

                if (showMsg)
                {
                    // With showMsg set, the selection is committed and cleared before the success
                    // message is built from the item's place type and name.
                    initSelectArea();
                    string itemType = newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN ? title_Floor : title_Wall;
                    string itemName = newItem.ItemData.Name;
                    RsString.MsgBox(Ref_MessageBox.Item_Change_Success, delegate { }, itemType, itemName);
                }

                RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;

                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Swaps a placed skin. It removes the old one from the field, clears the slot's item of the
    /// new one's type, and places the new skin without a message. It then returns the old skin to
    /// the inventory if there is room; otherwise it offers to sell it. Nothing happens when the
    /// field cannot remove the old item.
    /// </summary>
    public void OnEdit_ChangeSkinItem(CDSkinItem oldItem, CDSkinItem newItem)
    {         
        if (CDEditMode.Get.EditField.RemoveSkinItem(oldItem))
        {
            if (selectedSkinSlot != null)
            {
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    // Clear empties the slot's existing item object rather than replacing it with
                    // null.
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }
            
            RsDebug.Log(eRsDebug.DalneVik, "Change SkinItem OldItem : {0}", oldItem.ToString());
            RsDebug.Log(eRsDebug.DalneVik, "Change SkinItem NewItem : {0}", newItem.ToString());

            if (OnEdit_InvenToSkinSlotSetup(newItem, false))
            {
                // Selection is pointed at the slot's item of the new skin's type, so later store
                // or sell calls on this slot act on it.
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedArea = selectedSkinSlot.GetArea(eRsFieldAreaKind.Floor);
                    selectedSkinItem = selectedSkinSlot.skinItem_Floor;
                }
                else
                {
                    selectedArea = selectedSkinSlot.GetArea(eRsFieldAreaKind.Wall);
                    selectedSkinItem = selectedSkinSlot.skinItem_Wall;
                }

                // Checks for inventory room before queueing the store entry. When there is no
                // room, the old skin is already off the field and the new one placed, and the sell
                // popup decides what happens next.
                if (CDEditMode.Get.EditInventory.IsCheck_InventorySlot(oldItem.ItemData))
                {
                    AddZoneToInvenList(oldItem.Item_ClientKey, oldItem.Zone_ID, oldItem.Item_ID);
                    
                    if (CDEditMode.Get.EditInventory.EditMode_AddItem(oldItem.ItemData, oldItem.Item_UniqueKey))
                    {
                        var itemType = string.Empty;
                        if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                        {
                            itemType = title_Floor;
                            selectedSkinSlot.skinItem_Floor = newItem;
                        }
                        else
                        {
                            itemType = title_Wall;
                            selectedSkinSlot.skinItem_Wall = newItem;
                        }
                        
                        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem();
                        RsString.MsgBox(Ref_MessageBox.Item_Change_Storage_Success, delegate { }, itemType, newItem.ItemData.Name, oldItem.ItemData.Name);
                        initSelectArea();
                    }
                }
                else
                {
                    CallPopup_Sell_byInvenFull(oldItem,newItem);
                }
            }
        }
    }

    /// <summary>
    /// Asks the user to sell the old skin because the inventory is full. Its item data and price
    /// type supply the name, sell price and currency name. If either lookup fails, the error is
    /// logged and no popup opens. OK sells, Cancel undoes the swap, and any other result does
    /// nothing.
    /// </summary>
    public void CallPopup_Sell_byInvenFull(CDSkinItem oldItem, CDSkinItem newItem)
    {
        var dbc = DBC_ItemData.GetData(oldItem.Item_ID);
        if (dbc == null)
        {
            RsDebug.LogError(eRsDebug.DalneVik, "CallPopup_Sell dbcItemData is null. ItemID = {0}", oldItem.Item_ID);
            return;
        }

        var dbcSellPrice = DBC_PriceType.GetData((int)dbc.SellPriceType);
        if (dbcSellPrice == null)
        {
            RsDebug.LogError(eRsDebug.DalneVik, "CallPopup_Sell dbcPriceType is null. ItemID = {0}", oldItem.Item_ID);
            return;
        }

        RsString.MsgBox(Ref_MessageBox.Item_Change_Failed_Inventory_IsFull,
                        delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                        {
                            if (result == Type_MessageBoxResult.OK)
                            {
                                ShowContentsOfPopupSell(oldItem, newItem);
                            }

                            if (result == Type_MessageBoxResult.Cancel)
                            {
                                ResetChangeSkin(oldItem, newItem);
                            }
                        }
                        , dbc.Name, dbc.SellPriceValue, dbcSellPrice.Name);
    }
    
    /// <summary>
    /// OK branch of the full-inventory popup. The old skin is sold through the item overload, which
    /// queues a zone or inventory sale, and then the new skin is queued as placed and added to the
    /// field. The sub-state reset and removal of the old skin's pending placement run whenever the
    /// sale succeeds, even if adding the new skin fails.
    /// </summary>
    private void ShowContentsOfPopupSell(CDSkinItem oldItem, CDSkinItem newItem)
    {
        RsDebug.Log(eRsDebug.DalneVik, "0 : {0} / {1}", oldItem.ToString(), newItem.ToString());
        
        if (OnEdit_SkinSlotToSell(oldItem, false))
        {
            AddInvenToZoneList(newItem.Item_ClientKey, newItem.Zone_ID, newItem.Item_ID);

            RsDebug.Log(eRsDebug.DalneVik, "1 : {0} / {1}", oldItem.ToString(), newItem.ToString());
            
            if (CDEditMode.Get.EditField.AddSkinItem(newItem))
            {
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedSkinSlot.skinItem_Floor = newItem;
                }
                else
                {
                    selectedSkinSlot.skinItem_Wall = newItem;
                }
                
                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem();
                ClearTempInvenItem();
                initSelectArea();

                var itemType = title_Wall;
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    itemType = title_Floor;
                }
                string oldItemName = oldItem.ItemData.Name;
                string newItemName = newItem.ItemData.Name;

                RsString.MsgBox(Ref_MessageBox.Item_Change_Sell_Success, delegate { }, itemType, newItemName, oldItemName);
            }
        
            RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);
            RemoveInvenToZoneList(oldItem.Zone_ID, oldItem.Item_ID);
        }
    }

    /// <summary>
    /// Cancel branch of the swap. Setting selectedSkinItem to the new skin lets the store path find
    /// it. The new skin goes back to the inventory silently, its pending placement is dropped, and
    /// the old skin is put back on the field and into the slot.
    /// </summary>
    private void ResetChangeSkin(CDSkinItem oldItem, CDSkinItem newItem)
    {
        selectedSkinItem = newItem;
        if (OnEdit_SkinSlotToInven(newItem, false))
        {
            RemoveInvenToZoneList(newItem.Zone_ID, newItem.Item_ID);
            if (CDEditMode.Get.EditField.AddSkinItem(oldItem))
            {
                if (oldItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedSkinSlot.skinItem_Floor = oldItem;
                }
                else
                {
                    selectedSkinSlot.skinItem_Wall = oldItem;
                }

                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem();
                initSelectArea();
                
                RsDebug.Log(eRsDebug.DalneVik, "스킨 교체 취소 완료");
            }
        }
    }
    
    /// <summary>
    /// Matches the keep-button callback that ShowSkinsInfo passes to the item info window. The key
    /// is not read; the target is always selectedSkinItem, and a message is shown.
    /// </summary>
    public bool OnEdit_SkinSlotToInven(long itemClientKey)
    {
        return OnEdit_SkinSlotToInven(selectedSkinItem, true);
    }
    
    /// <summary>
    /// Looks up the field's current skin for the item's zone and place type. If there is room, it
    /// queues a store entry, adds the skin to the inventory and removes it from the field. Returns
    /// false when the field has no skin there, when the inventory is full (with a message), or when
    /// removal fails.
    /// </summary>
    private bool OnEdit_SkinSlotToInven(CDSkinItem skinItem, bool showMsg = true)
    {
        if (skinItem == null)
        {
            return false;
        }

        RsDebug.Log(eRsDebug.DalneVik, "OnEdit_SkinSlotToInven : " + skinItem.Item_ID + " / Zone ID : " + skinItem.Zone_ID);
        
        RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);

        CDSkinItem item;
        if (CDEditMode.Get.EditField.GetSkinItem(skinItem.Zone_ID, skinItem.ItemData.PlaceSkinType, out item))
        {
            bool canAddInventory = CDEditMode.Get.EditInventory.IsCheck_InventorySlot(item.ItemData);

            if (canAddInventory)
            {
                // Copies the zone ID onto the field item before queueing, so the store entry
                // carries the requested zone.
                item.Zone_ID = skinItem.Zone_ID;

                AddZoneToInvenList(item.Item_ClientKey, item.Zone_ID, item.Item_ID);

                CDEditMode.Get.EditInventory.EditMode_AddItem(item.ItemData, item.Item_UniqueKey);
                if (CDEditMode.Get.EditField.RemoveSkinItem(item))
                {
                    ClearTempInvenItem();
                    RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem();

                    RsDebug.Log(eRsDebug.DalneVik, "SkinSlotToInven : {0}", item.ToString());
                    
                    if (item.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                    {
                        selectedSkinSlot.skinItem_Floor.Clear();
                    }
                    else
                    {
                        selectedSkinSlot.skinItem_Wall.Clear();
                    }
                    
                    if (showMsg)
                    {
                        string itemName = item.ItemData.Name;
                        RsString.MsgBox(Ref_MessageBox.Item_Store_Success, delegate { }, itemName);
                        initSelectArea();
                    }

                    // When showMsg is true, initSelectArea above has already set selectedSkinSlot
                    // to null, so this second clear only runs when showMsg is false.
                    if (selectedSkinSlot != null)
                    {
                        if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                        {
                            selectedSkinSlot.skinItem_Floor.Clear();
                        }
                        else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                        {
                            selectedSkinSlot.skinItem_Wall.Clear();
                        }
                    }
                    RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;

                    return true;
                }
            }
            else
            {
                RsString.MsgBox(Ref_MessageBox.Item_Storage_Failed_Inventory_Is_Full, delegate { });
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Sell-by-key path used by the sell window. It finds the field skin matching
    /// selectedSkinItem's zone and place type, so a selection is required. It queues the sale,
    /// tells the edit field to sell it against the edit profile and clears the slot's item for the
    /// selected area kind. The key is only used in the failure log.
    /// </summary>
    public bool OnEdit_SkinSlotToSell(long clientKey)
    {   
        CDSkinItem item;
        CDEditMode.Get.EditField.GetSkinItem(selectedSkinItem.Zone_ID, selectedSkinItem.ItemData.PlaceSkinType, out item);

        if (item != null)
        {            
            AddZoneToSellList(item.Item_ClientKey, item.Zone_ID, item.Item_ID);

            CDEditMode.Get.EditField.EditMode_SellSkinItem(item, CDEditMode.Get.EditProfile);
            RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;
            
            if (selectedSkinSlot != null)
            {
                if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                {
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }
            return true;
        }
        RsDebug.LogError(eRsDebug.DalneVik, "OnEdit_SkinSlotToSell Failed!!! clientKey={0}", clientKey);
        return false;
    }

    /// <summary>
    /// Same sale as the key overload, but for a given item without a field lookup. updateZone also
    /// commits and clears the selection. Returns false only when the item is null.
    /// </summary>
    public bool OnEdit_SkinSlotToSell(CDSkinItem SkinItem, bool updateZone)
    {
        if (SkinItem != null)
        {
            AddZoneToSellList(SkinItem.Item_ClientKey, SkinItem.Zone_ID, SkinItem.Item_ID);

            CDEditMode.Get.EditField.EditMode_SellSkinItem(SkinItem, CDEditMode.Get.EditProfile);
            RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;

            if (selectedSkinSlot != null)
            {
                if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                {
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }

            if (updateZone)
            {
                initSelectArea();
            }

            return true;
        }
        RsDebug.LogError(eRsDebug.DalneVik, "OnEdit_SkinSlotToSell Failed!!! clientKey={0}");
        return false;
    }

    /// <summary>
    /// Called when a slot is picked. It stores the slot, the area and the item for the kind, then
    /// copies the item into a fresh stack item for display; that item stays empty when the slot has
    /// no skin. The info window's keep and sell buttons call back into this manager.
    /// </summary>
    public void ShowSkinsInfo(RsUIRoomSkinSlot skinSlot, eRsFieldAreaKind kind) 
    {   
        selectedSkinSlot = skinSlot;

        selectedArea = skinSlot.GetArea(kind);
        selectedSkinItem = skinSlot.GetSkinItem(kind);
        
        CDInventoryStackItem tempItem = new CDInventoryStackItem();
        
        if (selectedSkinItem != null)
        {
            RsNetFunction.CopyTo(tempItem, selectedSkinItem);
        }
        
        RsUIMode.WindowItemInfo.ShowItemInfo(tempItem, Ref_UIString.Btn_Item_Keep, Call_Popup_Sell_Skin, OnEdit_SkinSlotToInven);
    }

    /// <summary>
    /// When nothing is selected, the item data lookup uses ID 0. It fails early if the item data or
    /// its price type is missing; otherwise it opens the sell window with ShowContentsOfPopupSell
    /// as the confirm callback.
    /// </summary>
    public bool Call_Popup_Sell_Skin(long itemClientKey)
    {
        int itemId = 0;
        if (selectedSkinItem != null)
        {
            itemId = selectedSkinItem.Item_ID;
        }
        
        var dbc = DBC_ItemData.GetData(itemId);
        if (dbc == null)
        {
            RsDebug.LogError(eRsDebug.DalneVik, "CallPopup_Sell dbcItemData is null. ItemID = {0}", itemId);
            return false;
        }

        var dbcSellPrice = DBC_PriceType.GetData((int)dbc.SellPriceType);
        if (dbcSellPrice == null)
        {
            RsDebug.LogError(eRsDebug.DalneVik, "CallPopup_Sell dbcPriceType is null. ItemID = {0}", itemId);
            return false;
        }
        
        RsUIMode.WindowItemSell.ShowItemSellWindow(ShowContentsOfPopupSell, itemClientKey, itemId);
        return true;
    }

    /// <summary>
    /// After a successful sale, it drops the selected skin's pending placement and store entries
    /// and commits the selection. Both popups close either way, and it always returns true.
    /// </summary>
    private bool ShowContentsOfPopupSell(long itemClientKey)
    {
        if (OnEdit_SkinSlotToSell(itemClientKey))
        {
            if (selectedSkinItem != null)
            {
                RemoveSkins(selectedSkinItem);
            }
            initSelectArea();
        }
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false);
        return true;
    }

    /// <summary>
    /// Clears both pending move directions for one zone/item pair. Through RemoveInvenToZoneList,
    /// it also removes the current selection from the field.
    /// </summary>
    public void RemoveSkins(CDSkinItem item)
    {
        int zoneID = item.Zone_ID;
        int itemID = item.Item_ID;

        RemoveInvenToZoneList(zoneID, itemID);
        RemoveZoneToInvenList(zoneID, itemID);
    }
    
    /// <summary>
    /// Commits the field's zone data and drops the selection. Clear empties the selected item
    /// object in place, and the slot is remembered in lastSelectedSlot before being set to null.
    /// </summary>
    public void initSelectArea()
    {
        CDEditMode.Get.EditField.UpdateZoneData();
        selectedArea = null;
        if (selectedSkinItem != null)
        {
            selectedSkinItem.Clear();
        }
        lastSelectedSlot = selectedSkinSlot;
        selectedSkinSlot = null;
    }

    /// <summary>
    /// Like initSelectArea, but it restores the field's original zone dictionary instead of
    /// committing, and leaves lastSelectedSlot unchanged.
    /// </summary>
    public void RollBackSelectArea()
    {
        CDEditMode.Get.EditField.RollBackToOriginZoneDic();

        selectedArea = null;
        if (selectedSkinItem != null)
        {
            selectedSkinItem.Clear();
        }
        selectedSkinSlot = null;
    }

    /// <summary>
    /// Linear search over the wall slots for the first one whose area of the given kind has this
    /// control zone. Returns null when none matches, and CancelSkinEdit uses the result without a
    /// check.
    /// </summary>
    public RsUIRoomSkinSlot GetSkinSlot(eRsFieldAreaKind areaKind, int zoneId)
    {
        var dic = new List<RsUIRoomSkinSlot>(areasDic_Wall.Values);

        for (int i = 0; i < dic.Count; i++)
        {
            if (dic[i].GetArea(areaKind).MyControlZoneID == zoneId)
            {
                return dic[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Routes by the area's kind to the floor or wall dictionary. Any other kind, or a missing
    /// dictionary, gives false with a null slot.
    /// </summary>
    public bool GetSkinSlot(RsFieldArea area, out RsUIRoomSkinSlot slot)
    {
        slot = null;
        if (areasDic_Floor != null && area.Info.AreaKind == eRsFieldAreaKind.Floor)
        {
            return areasDic_Floor.TryGetValue(area, out slot);
        }
        if (areasDic_Wall != null && area.Info.AreaKind == eRsFieldAreaKind.Wall)
        {
            return areasDic_Wall.TryGetValue(area, out slot);
        }
        return false;
    }

    /// <summary>
    /// If the same zone/item is pending a store, placing it back cancels that entry instead of
    /// adding one. For example, storing skin 101 from zone 3 and then placing it back in zone 3
    /// leaves neither list holding it. Otherwise an entry is added unless one already exists. The
    /// item data lookup runs before any check, so the item ID must exist in the data.
    /// </summary>
    public void AddInvenToZoneList(long clientKey, int zoneID, int itemID)
    {
        Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID).PlaceSkinType;

        if (isContainItemTemps(SkinDataType.ZONEtoINVEN, zoneID, itemID))
        {
            RemoveZoneToInvenList(zoneID, itemID);
        }
        else if (isContainItemTemps(SkinDataType.INVENtoZONE, zoneID, itemID) == false)
        {
            tempInvenToZoneSkins.Add(new RsPacketInvenToZoneSkinItem(zoneID, itemID, clientKey, type));
        }
        RsDebug.Log(eRsDebug.DalneVik, "[Add- Inven To Zone List] Add: {0} / Keep : {1} / Sell : {2} / InvenSell : {3}", tempInvenToZoneSkins.Count, tempZoneToInvenSkins.Count, tempZoneToSellSkins.Count, tempInvenToSellSkins.Count);
    }

    /// <summary>
    /// Mirror of AddInvenToZoneList. A pending placement of the same zone/item is cancelled by the
    /// store; otherwise a store entry is added once.
    /// </summary>
    public void AddZoneToInvenList(long clientKey, int zoneID, int itemID)
    {
        if (isContainItemTemps(SkinDataType.INVENtoZONE, zoneID, itemID))
        {
            RemoveInvenToZoneList(zoneID, itemID);
        }
        else if (isContainItemTemps(SkinDataType.ZONEtoINVEN, zoneID, itemID) == false)
        {
            Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID).PlaceSkinType;
            tempZoneToInvenSkins.Add(new RsPacketZoneToInvenSkinItem(zoneID, itemID, clientKey, type));
        }
        RsDebug.Log(eRsDebug.DalneVik, "[Add- Zone To Inven List] Add: {0} / Keep : {1} / Sell : {2} / InvenSell : {3}", tempInvenToZoneSkins.Count, tempZoneToInvenSkins.Count, tempZoneToSellSkins.Count, tempInvenToSellSkins.Count);
    }

    /// <summary>
    /// 존에 있는 스킨 판매목록 추가
    /// </summary>
    public void AddZoneToSellList(long clientKey, int zoneID, int itemID)
    {
        // If this zone/item was placed from the inventory during this session, it is recorded as
        // an inventory sale of 1 rather than a zone sale. Either way, the pending placement is
        // removed afterwards.
        bool addInvenToSellList = false;
        for (int i = 0; i < tempInvenToZoneSkins.Count; i++)
        {
            var invenItem = tempInvenToZoneSkins[i];
            if (invenItem.SkinItem_ZoneID == zoneID && invenItem.Item_ID == itemID)
            {
                addInvenToSellList = true;
            }
        }

        if (addInvenToSellList)
        {
            AddInvenToSellList(clientKey, itemID, 1);
        }
        else
        {
            Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID).PlaceSkinType;
            tempZoneToSellSkins.Add(new RsPacketZoneToSellSkinItem(zoneID, itemID, type));
        }

        // 추가시 키테이블에 있다면 키테이블에서 삭제
        RemoveInvenToZoneList(zoneID, itemID);

        RsDebug.Log(eRsDebug.DalneVik, "[Add- Zone To Sell List] Add: {0} / Keep : {1} / Sell : {2} / InvenSell : {3}", tempInvenToZoneSkins.Count, tempZoneToInvenSkins.Count, tempZoneToSellSkins.Count, tempInvenToSellSkins.Count);
    }


    /// <summary>
    /// 인벤에 있는 스킨 판매목록 추가
    /// </summary>
    public void AddInvenToSellList(long clientKey, int itemID, int count)
    {
        // Appends without a duplicate check, so each call adds one sale entry.
        tempInvenToSellSkins.Add(new RsPacketInvenToSellSkinItem(clientKey, itemID, count));
    }

    /// <summary>
    /// 지역 스킨 편집을 확정 짓습니다.
    /// </summary>
    public void ConfirmSkinEdit()
    {
        // 서버로 보내기전에 로그
        RsDebug.Log(eRsDebug.DalneVik, "[ConfirmSkinEdit] Before : Add: {0} / Keep : {1} / Sell : {2}", tempInvenToZoneSkins.Count, tempZoneToInvenSkins.Count, tempZoneToSellSkins.Count);

        // 기존 데이터 정리
        InvenToZoneSkins.Clear();
        // The committed lists are cleared and refilled in place, so callers holding a list from a
        // getter see the new contents.
        ZoneToInvenSkins.Clear();
        ZoneToSellSkins.Clear();
        InvenToSellSkins.Clear();

        // 임시 데이터 삽입
        for(int i = 0; i < tempInvenToZoneSkins.Count; i++)
        {
            InvenToZoneSkins.Add(tempInvenToZoneSkins[i]);
        }
        for (int i = 0; i < tempInvenToSellSkins.Count; i++)
        {
            InvenToSellSkins.Add(tempInvenToSellSkins[i]);
        }
        for (int i = 0; i < tempZoneToInvenSkins.Count; i++)
        {
            ZoneToInvenSkins.Add(tempZoneToInvenSkins[i]);
        }
        for (int i = 0; i < tempZoneToSellSkins.Count; i++)
        {
            ZoneToSellSkins.Add(tempZoneToSellSkins[i]);
        }


        // 서버로 보내기전에 로그
        RsDebug.Log(eRsDebug.DalneVik, "[ConfirmSkinEdit] After : Add: {0} / Keep : {1} / Sell : {2} / InvenSell : {3}", InvenToZoneSkins.Count, ZoneToInvenSkins.Count, ZoneToSellSkins.Count, tempInvenToSellSkins.Count);

        // 임시 데이터 비우기
        tempInvenToZoneSkins.Clear();
        // Pending lists are emptied after the copy, so a second confirm with no new edits leaves
        // the committed lists empty.
        tempZoneToInvenSkins.Clear();
        tempZoneToSellSkins.Clear();
        tempInvenToSellSkins.Clear();
    }

    /// <summary>
    /// 지역 스킨에 대한 모든 것을 취소합니다.
    /// </summary>
    public void CancelSkinEdit()
    {
        // Undoes each pending placement by building a skin item from its zone and item ID,
        // removing it from the field, returning it to the inventory and clearing the matching
        // slot's item.
        foreach (var item in tempInvenToZoneSkins)
        {
            var zoneObject = new CDSkinItem();
            zoneObject.Zone_ID = item.SkinItem_ZoneID;
            zoneObject.Item_ID = item.Item_ID;
            
            CDEditMode.Get.EditField.RemoveSkinItem(zoneObject);
            CDEditMode.Get.EditInventory.EditMode_AddItem(zoneObject.ItemData, zoneObject.Item_UniqueKey);
            
            if (zoneObject.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Floor, zoneObject.Zone_ID);
                zoneSlot.skinItem_Floor.Clear();
            }
            else
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Wall, zoneObject.Zone_ID);
                zoneSlot.skinItem_Wall.Clear();
            }
        }
        // Undoes each pending store: the skin goes back onto the field with its client key, leaves
        // the inventory and becomes the slot's item again.
        foreach (var item in tempZoneToInvenSkins)
        {
            var zoneObject = new CDSkinItem();
            zoneObject.Zone_ID = item.SkinItem_ZoneID;
            zoneObject.Item_ID = item.Item_ID;
            zoneObject.Item_ClientKey = item.ClientKey;
            
            CDEditMode.Get.EditField.AddSkinItem(zoneObject);
            CDEditMode.Get.EditInventory.EditMode_RemoveItem(zoneObject.Item_ID);
            
            if (zoneObject.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Floor, zoneObject.Zone_ID);
                zoneSlot.skinItem_Floor = zoneObject;
            }
            else
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Wall, zoneObject.Zone_ID);
                zoneSlot.skinItem_Wall = zoneObject;
            }
        }
        // Undoes zone sales by putting the skin back on the field and the slot. The inventory is
        // not touched.
        foreach (var item in tempZoneToSellSkins)
        {
            var zoneObject = new CDSkinItem();
            zoneObject.Zone_ID = item.SkinItem_ZoneID;
            zoneObject.Item_ID = item.Item_ID;
            
            CDEditMode.Get.EditField.AddSkinItem(zoneObject);
            
            if (zoneObject.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Floor, zoneObject.Zone_ID);
                zoneSlot.skinItem_Floor = zoneObject;
            }
            else
            {
                var zoneSlot = GetSkinSlot(eRsFieldAreaKind.Wall, zoneObject.Zone_ID);
                zoneSlot.skinItem_Wall = zoneObject;
            }
        }
        // Undoes inventory sales by adding each sold item back to the inventory.
        foreach (var item in tempInvenToSellSkins)
        {
            var invenObject = new CDSkinItem();
            invenObject.Item_ClientKey = item.ClientKey;
            invenObject.Item_ID = item.Item_ID;
            CDEditMode.Get.EditInventory.EditMode_AddItem(invenObject.ItemData, invenObject.Item_UniqueKey);
        }

        // After replaying, the pending lists and chosen item are cleared, the selection is dropped
        // and the inventory UI is refreshed, so the next edit starts from the original room.
        ClearTempInvenItem();
        
        tempInvenToZoneSkins.Clear();
        tempZoneToInvenSkins.Clear();
        tempZoneToSellSkins.Clear();
        tempInvenToSellSkins.Clear();

        RollBackSelectArea();
        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUI(false);

        CDEditMode.Get.EditField.RollBackToOriginZoneDic();
    }

    /// <summary>
    /// Removes pending placements matching zone and item. When a selection exists, it also removes
    /// selectedSkinItem from the field, whatever the arguments.
    /// </summary>
    public void RemoveInvenToZoneList(int zoneID, int itemID)
    {
        for (int i = 0; i < tempInvenToZoneSkins.Count; i++)
        {
            var tempItem = tempInvenToZoneSkins[i];
            if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
            {
                tempInvenToZoneSkins.Remove(tempItem);
            }
        }
        
        if (selectedSkinItem != null)
        {
            CDEditMode.Get.EditField.RemoveSkinItem(selectedSkinItem);
        }
    }
    /// <summary>
    /// Removes pending store entries matching both zone ID and item ID.
    /// </summary>
    public void RemoveZoneToInvenList(int zoneID, int itemID)
    {
        for (int i = 0; i < tempZoneToInvenSkins.Count; i++)
        {
            var tempItem = tempZoneToInvenSkins[i];
            if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
            {
                tempZoneToInvenSkins.Remove(tempItem);
            }
        }
    }
    /// <summary>
    /// Removes pending zone-sale entries matching both zone ID and item ID.
    /// </summary>
    public void RemoveZoneToSellList(int zoneID, int itemID)
    {
        for (int i = 0; i < tempZoneToSellSkins.Count; i++)
        {
            var tempItem = tempZoneToSellSkins[i];
            if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
            {
                tempZoneToSellSkins.Remove(tempItem);
            }
        }
    }

    /// <summary>
    /// Looks only in the pending list chosen by type, matching zone ID and item ID. Any other type
    /// returns false, and inventory sales are never searched.
    /// </summary>
    public bool isContainItemTemps(SkinDataType type, int zoneID, int itemID)
    {
        if(type == SkinDataType.INVENtoZONE)
        {
            for (int i = 0; i < tempInvenToZoneSkins.Count; i++)
            {
                var tempItem = tempInvenToZoneSkins[i];
                if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
                {
                    return true;
                }
            }
        }
        else if(type == SkinDataType.ZONEtoINVEN)
        {
            for (int i = 0; i < tempZoneToInvenSkins.Count; i++)
            {
                var tempItem = tempZoneToInvenSkins[i];
                if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
                {
                    return true;
                }
            }
        }
        else if (type == SkinDataType.ZONEtoSELL)
        {
            for (int i = 0; i < tempZoneToSellSkins.Count; i++)
            {
                var tempItem = tempZoneToSellSkins[i];
                if (tempItem.SkinItem_ZoneID == zoneID && tempItem.Item_ID == itemID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first pending placement in the zone with the same skin type. On a miss, cItem is
    /// null and the result is false.
    /// </summary>
    public bool isSameTypeItem(int zoneID, Type_ItemPlaceSkinType type, out RsPacketInvenToZoneSkinItem cItem)
    {
        for (int i = 0; i < tempInvenToZoneSkins.Count; i++)
        {
            var tempItem = tempInvenToZoneSkins[i];
            if (tempItem.SkinItem_ZoneID == zoneID && tempItem.SkinType == type)
            {
                cItem = tempItem;
                return true;
            }
        }

        cItem = null;
        return false;
    }
    
    /// <summary>
    /// Returns the committed list itself, not a copy.
    /// </summary>
    public List<RsPacketInvenToZoneSkinItem> GetInvenToZoneList()
    {
        return InvenToZoneSkins;
    }

    public List<RsPacketZoneToInvenSkinItem> GetZoneToInvenList()
    {
        return ZoneToInvenSkins;
    }

    public List<RsPacketZoneToSellSkinItem> GetZoneToSellList()
    {
        return ZoneToSellSkins;
    }

    public List<RsPacketInvenToSellSkinItem> GetInvenToSellList()
    {
        return InvenToSellSkins;
    }

    public CDInventoryItem GetTempInvenItem()
    {
        return tempInvenItem;
    }

    public void SetTempInvenItem(CDInventoryItem item)
    {
        tempInvenItem = item;
    }

    /// <summary>
    /// Also turns off every slot indicator, so dropping the chosen item removes its placement
    /// hints.
    /// </summary>
    public void ClearTempInvenItem()
    {
        tempInvenItem = null;
        CloseAllIndicator();
    }
}
