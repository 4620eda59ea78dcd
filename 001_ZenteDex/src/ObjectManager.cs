/*
 * Keeps the room's placed field objects (furniture, farms, wall items) in a dictionary keyed by
 * client key, and drives the room edit mode that moves a single selected object. Objects come from
 * ObjectPoolManager through AddFurniture and are registered with RsFieldTileMgr. Removal reverses
 * this: unregister from the tiles, despawn, drop the dictionary entry. Editing starts with
 * SetAttatchObject or SetEditMode. OnMouseDown records the object's screen point, and OnMouseDrag
 * moves the object from it. Each edit ends through SaveEditPosition, EditCancel, ItemKeep or
 * ClearAttatchObject. View modes, skin edit and farm visibility loop over the same dictionary, and
 * flat tile colours are looked up from the DBC_FlatColorData table.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 


    /// <summary>
    /// Scene component reached through the static instance. Most edit calls assume an object is
    /// attached and that the UI singletons they call are present.
    /// </summary>
    public class ObjectManager : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy only when it still points to this component,
        /// so a later ObjectManager is not wiped by an older one being destroyed.
        /// </summary>
        public static ObjectManager instance;
        public bool isEditMode;
        public bool isFriendHome;

        /// <summary>
        /// Holds the arrow controls around the object being edited. It is hidden in Awake and shown
        /// by SetEditMode only while an object is attached.
        /// </summary>
        public GameObject EditArea;

        /// <summary>
        /// Backing field for attachObject. Write through the property so tile status and depth are
        /// recalculated whenever the selection changes.
        /// </summary>
        RsPlacementObject mAttachObject;
        [HideInInspector]
        public string attachedObjectName;
        public bool selectedFurniture;
        /// <summary>
        /// 추가된 가구의 프리팹주소 양식 : /Resources/Prefabs/Furnitures/0_Bed/Std
        /// </summary>
        public string[] furniturePrefabNames;

        /// <summary>
        /// Client key that EditCancel compares with the attached object's key; on a match, and
        /// outside shop edit, the object is passed to OnEdit_FieldObjectToInven.
        /// </summary>
        [HideInInspector]
        public long tempObjectClientKey;

        public ViewModeType CurrentViewMode;

        public bool IgnoreTimer;

        /// <summary>
        /// Any Inspector value is replaced in Awake by the CANPUT and CANNOTPUT entries of the flat
        /// colour table, or by black when the table has no entry.
        /// </summary>
        public Color SystemColor_Possible;
        public Color SystemColor_Impossible;

        [HideInInspector]
        public GameObject OutlineManager;

        /// <summary>
        /// Single source of truth for placed objects, keyed by FieldObject_ClientKey. That key can
        /// be changed later by ChangeClientKey and the ApplyContextData methods, so it may differ
        /// from the key inside the object's own context data.
        /// </summary>
        Dictionary<long, RsPlacementObject> furnitureDic = new Dictionary<long, RsPlacementObject>();
        /// <summary>
        /// 펜션친구집 ubernode 이슈 용
        /// </summary>
        Dictionary<long, RsPlacementObject> removeAnimationDic = new Dictionary<long, RsPlacementObject>();

        [HideInInspector]
        public List<Tile> lastTiles = new List<Tile>();

        /// <summary>
        /// Currently selected object in edit mode, or null.
        /// </summary>
        public RsPlacementObject attachObject
        {
            get
            {
                return mAttachObject;
            }
            set
            {
                // Skips all work when the same object is assigned again. Otherwise it refreshes
                // the tile status from field objects when a tile manager exists, and always
                // recalculates field depth and layer kind.
                if (mAttachObject != value)
                {
                    mAttachObject = value;
                    if (RsFieldTileMgr.Get != null)
                    {
                        RsFieldTileMgr.Get.CalculateStatusByFieldObject();
                    }
                    RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
                }
            }
        }

        /// <summary>
        /// Screen position that the drag accumulates into. It is set on mouse down and moved by
        /// each drag delta. AutoSetting_Wall_FrontSide resets it after a flip so the next delta
        /// starts from the shifted object.
        /// </summary>
        Vector3 mouseDownScreenPoint;

        [HideInInspector]
        public List<RsPlacementObject> furnitures
        {
            get
            {
                // Each read builds a new list from the dictionary values, so the order follows
                // dictionary enumeration and changes to the list do not affect the dictionary.
                return furnitureDic.Values.ToList();
            }
        }
        [HideInInspector]
        public bool isShowTimer = false;


        private void Awake()
        {
            instance = this;
            if (EditArea != null)
            {
                EditArea.SetActive(false);
            }

            // Colours are read here, after instance is set, so tile checks made later can use them
            // without touching the table again.
            SystemColor_Possible = GetSystemTileColor(Type_FlatColorSystemType.CANPUT);
            SystemColor_Impossible = GetSystemTileColor(Type_FlatColorSystemType.CANNOTPUT);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        private void LateUpdate()
        {
        }

        public bool isSkinEditMode = false;

        /// <summary>
        /// Static scratch coordinates passed by ref to GetTileInfoByScreenPos, reused on every call
        /// instead of being allocated.
        /// </summary>
        private static TileCoord touchCoord = new TileCoord();
        private static TileCoord touchFloorCoord = new TileCoord();

        /// <summary>
        /// Flips a selected wall item to face the side of the wall it is over. It acts only while
        /// an object is attached, selectedFurniture is true and a tile manager exists. The tile is
        /// taken under the collider centre. Over a left wall a flipped item is unflipped, and over
        /// a right wall an unflipped item is flipped. Any other case leaves the item alone and only
        /// updates the arrows.
        /// </summary>
        public void AutoSetting_Wall_FrontSide()
        {
            if ((attachObject != null) && (selectedFurniture == true) && (RsFieldTileMgr.Get != null))
            {
                if (attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
                {
                    // Works out where the object must move so that, with the collider offset
                    // mirrored in x, the collider centre stays put. Example: position (0,0) and
                    // collider centre (1,2) give delta (1,2). The mirrored delta is (-1,2), the
                    // flip centre is (-1,2), and the new position is (0,0)+(1,2)-(-1,2) = (2,0),
                    // which puts the mirrored centre back at (1,2).
                    Vector3 colliderPosition = attachObject.GetColliderCenter();
                    Vector3 originalPosition = attachObject.transform.position;
                    Vector3 colliderDeltaPosition = colliderPosition - originalPosition;
                    colliderDeltaPosition.x *= -1f;
                    Vector3 flipCenterPosition = originalPosition + colliderDeltaPosition;
                    Vector3 flipObjectPosition = originalPosition + colliderPosition - flipCenterPosition;
                    Vector3 wpos = Camera.main.WorldToScreenPoint(attachObject.GetColliderCenter());
                    RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfoByScreenPos(wpos, ref touchCoord, ref touchFloorCoord);
                    if (tileInfo != null)
                    {
                        // Both wall checks test a single flag bit in StatusByArea, so a tile can
                        // carry other status bits and still match.
                        if (((tileInfo.StatusByArea & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft) && (attachObject.IsFlip == true))
                        {
                            attachObject.IsFlip = false;
                            attachObject.transform.position = flipObjectPosition;
                            // The drag anchor is reset to the shifted position, or the next drag
                            // delta would be applied from the pre-flip spot.
                            mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
                        }
                        else if (((tileInfo.StatusByArea & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight) && (attachObject.IsFlip == false))
                        {
                            attachObject.IsFlip = true;
                            attachObject.transform.position = flipObjectPosition;
                            mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
                        }
                    }
                    // Arrows are refreshed even when no tile was found or no flip happened.
                    EditAreaCtrl.instance.SetArrowAngle(attachObject.placeLocate, attachObject.IsRealFlip);
                }

            }
        }

        public void initItemList()
        {
        }

        /// <summary>
        /// Spawns a pooled object for the item and registers it, optionally selecting it for
        /// editing. Only NORMALTYPE and PRODUCETYPE items create objects. SKINTYPE only refreshes
        /// the skin inventory slots, and other place types do nothing. A null argument is logged
        /// and ignored.
        /// </summary>
        public void AddFurniture(CDFieldObject cdFurniture, bool isAttatchObject = false, bool immediateUpdateStatus = false)
        {
            if (cdFurniture != null)
            {
                DBC_ItemData data = DBC_ItemData.GetData(cdFurniture.Item_ID);
                if (data.PlaceType == Type_ItemPlaceType.NORMALTYPE || data.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    RsPlacementObject obj = ObjectPoolManager.instance.Spawn(transform, cdFurniture, eRsSpawnType.Field);
                    if (obj != null)
                    {
                        // The object is added under the client key taken from cdFurniture. A
                        // duplicate key is logged and the object stays spawned but is not tracked.
                        AddFurnitureToDic(cdFurniture.FieldObject_ClientKey, obj, immediateUpdateStatus);
                    }

                    if (isAttatchObject)
                    {
                        SetAttatchObject(obj);
                    }

                    // During the tutorial, each farm item spawned this way increments the
                    // tutorial's farm purchase counter.
                    if (Constants.IsStartTutorial && obj.dbcItemData.ItemId == Constants.Farm_Id)
                    {
                        RsTutorialManager.GET.BuyFarmCount++;
                    }
                }
                else if (data.PlaceType == Type_ItemPlaceType.SKINTYPE)
                {
                    RsUIMode.WindowRoomBottomEdit.SetCurrentSkinsInvenSlot();
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Editor, " cdFurniture is null");
            }
        }

        /// <summary>
        /// Returns false and leaves both the dictionary and the tile manager untouched when the key
        /// is already present. On success the object is also registered with the tile manager if
        /// one exists, with immediateUpdateStatus passed through.
        /// </summary>
        public bool AddFurnitureToDic(long fieldObjectClientKey, RsPlacementObject obj, bool immediateUpdateStatus)
        {
            if (furnitureDic.ContainsKey(fieldObjectClientKey) == false)
            {
                furnitureDic[fieldObjectClientKey] = obj;
                if (RsFieldTileMgr.Get)
                {
                    RsFieldTileMgr.Get.RegistFieldObject(obj, immediateUpdateStatus);
                }
                return true;
            }
            else
            {
                RsDebug.LogError(eRsDebug.Editor, " AddFurnitureToDic [ Duplcation client key ]");
            }
            return false;
        }

        /// <summary>
        /// Looks up by the client key stored in cdFurniture, which can differ from the dictionary
        /// key after a key change.
        /// </summary>
        public void RemoveFurniture(CDFieldObject cdFurniture, bool immediateUpdateStatus = false)
        {
            RemoveFurniture(cdFurniture.FieldObject_ClientKey, immediateUpdateStatus);
        }

        /// <summary>
        /// Tear-down order for a tracked object: unregister from the tiles, remove the outline,
        /// return it to the pool, then drop the entry. An unknown key is logged and returns false
        /// with nothing changed.
        /// </summary>
        public bool RemoveFurniture(long fieldObjectClientKey, bool immediateUpdateStatus = false)
        {
            RsPlacementObject obj;
            if (furnitureDic.TryGetValue(fieldObjectClientKey, out obj))
            {
                if (RsFieldTileMgr.Get)
                {
                    RsFieldTileMgr.Get.UnRegistFieldObject(obj, immediateUpdateStatus);
                }
                //Tile-Area제거
                obj.RemoveOutline();
                ObjectPoolManager.instance.Despawn(obj);
                furnitureDic.Remove(fieldObjectClientKey);
                return true;
            }
            else
            {
                RsDebug.LogError(eRsDebug.Editor, " RemoveFurniture [ Wrong client key ]");
            }
            return false;
        }


        /// <summary>
        /// 맵 안에 있는 GameObject중 특정 itemID를 가진 오브젝트 리턴.
        /// 시간오래걸림.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<RsPlacementObject> GetFurnituresByItemId(int id)
        {
            List<RsPlacementObject> objs = new List<RsPlacementObject>();
            for (int i = 0; i < furnitures.Count; i++)
            {
                if (furnitures[i].dbcItemData.ItemId == id)
                {
                    objs.Add(furnitures[i]);
                }
            }
            return objs;
        }


        /// <summary>
        /// Returns objects whose current farm has the given Farm_ID. Objects without a farm are
        /// skipped. Objects without context data are skipped with a warning, and every farm checked
        /// is logged.
        /// </summary>
        public List<RsPlacementObject> GetFarmItemById(int id)
        {
            List<RsPlacementObject> objs = new List<RsPlacementObject>();
            for (int i = 0; i < furnitures.Count; i++)
            {
                if (furnitures[i].contextData != null)
                {
                    if (furnitures[i].contextData.CurrentFarm != null)
                    {
                        RsDebug.Log(eRsDebug.ByTed, "{0} {1} FarmId = {2}", furnitures[i].dbcItemData.ItemId, furnitures[i].dbcItemData.Name, furnitures[i].contextData.CurrentFarm.Farm_ID);
                        if (furnitures[i].contextData.CurrentFarm.Farm_ID == id)
                        {
                            objs.Add(furnitures[i]);
                        }
                    }
                }
                else
                {
                    RsDebug.LogWarning("ObjectManager.GetFarmItemById [ contextData is null ]");
                }
            }
            return objs;
        }

        /// <summary>
        /// Counts by item id over all tracked objects. The result is zero when none match.
        /// </summary>
        public int GetItemCount(int id)
        {
            int cntItem = 0;

            for (int i = 0; i < furnitures.Count; i++)
            {
                if (furnitures[i].dbcItemData.ItemId == id)
                {
                    cntItem++;
                }
            }
            return cntItem;
        }

        /// <summary>
        /// Unregisters and despawns the given object whether or not it is in the dictionary. The
        /// return value only reports whether an entry under its current client key existed and was
        /// removed.
        /// </summary>
        public bool RemoveFurniture(RsPlacementObject obj, bool immediateUpdateStatus = false)
        {
            long id = obj.FieldObject_ClientKey;
            if (RsFieldTileMgr.Get)
            {
                RsFieldTileMgr.Get.UnRegistFieldObject(obj, immediateUpdateStatus);
            }
            ObjectPoolManager.instance.Despawn(obj);
            if (furnitureDic.ContainsKey(id))
            {
                furnitureDic.Remove(id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes every tracked object whose context unique key is zero or negative. Objects
        /// without context data are kept. Keys are gathered first because removing from a
        /// Dictionary while enumerating it would make the enumerator throw. The result is true even
        /// when nothing was removed.
        /// </summary>
        public bool RemoveAll_UniqueKeyZeroFurniture(bool immediateUpdateStatus)
        {
            List<long> removeEndObject = new List<long>();
            IDictionaryEnumerator E = (IDictionaryEnumerator)furnitureDic.GetEnumerator();
            while (E.MoveNext())
            {
                RsPlacementObject obj = E.Value as RsPlacementObject;
                if ((obj != null) && (obj.contextData != null) && (obj.contextData.FieldObject_UniqueKey <= 0))
                {
                    removeEndObject.Add(obj.FieldObject_ClientKey);
                }
            }

            // Each removal goes through RemoveFurniture by key, so tile unregistration, outline
            // removal and despawn all happen.
            foreach (long objKey in removeEndObject)
            {
                RemoveFurniture(objKey, immediateUpdateStatus);
            }

            return true;
        }

        /// <summary>
        /// CDFieldObject.FieldObject_ClientKey와 ObjectManager의 furnitureDic에서 사용하는 ClientKey와는 다를수 있음.<br/>
        /// 이유 : 인게임과 현장에서 오브젝트생성을 구분하기 때문에 이런 코드가 생길수 있음.
        /// </summary>
        /// <param name="fieldObjectClientKey"></param>
        /// <returns></returns>
        public bool IsHaveFurnitureByClientKey(long fieldObjectClientKey)
        {
            return furnitureDic.ContainsKey(fieldObjectClientKey);
        }

        /// <summary>
        /// Linear scan through GetFurnitureByFieldObjectUniqueKey.
        /// </summary>
        public bool IsHaveFurnitureByFieldObjectUniqueKey(long fieldObjectUniqueKey)
        {
            RsPlacementObject obj = this.GetFurnitureByFieldObjectUniqueKey(fieldObjectUniqueKey);
            if (obj != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A missing key returns null.
        /// </summary>
        public RsPlacementObject GetFurnitureByClientKey(long clientKey, bool IsDebugLog = true)
        {
            if (furnitureDic.ContainsKey(clientKey) == false)
            {
                return null;
            }
            return furnitureDic[clientKey];
        }

        /// <summary>
        /// Linear scan that returns the first match in dictionary enumeration order. Objects
        /// without context data never match. Since unique keys of zero or below are treated as a
        /// group elsewhere, several objects can share such a key and only one of them is returned.
        /// </summary>
        public RsPlacementObject GetFurnitureByFieldObjectUniqueKey(long uniqueKey)
        {
            IDictionaryEnumerator E = (IDictionaryEnumerator)furnitureDic.GetEnumerator();
            while (E.MoveNext())
            {
                RsPlacementObject obj = E.Value as RsPlacementObject;
                if ((obj != null) && (obj.contextData != null) && (obj.contextData.FieldObject_UniqueKey == uniqueKey))
                {
                    return obj;
                }
            }

            return null;
        }

        /// <summary>
        /// currentClientKey와 newClientKey로 생성하는 CDFieldObject는<br/> 
        /// CDFieldObject.FieldObject_UniqueKey가 서로 같아야 합니다.
        /// </summary>
        /// <param name="currentClientKey"></param>
        /// <param name="newClientKey"></param>
        /// <returns></returns>
        public bool ChangeClientKey(long currentClientKey, long newClientKey)
        {
            // Moves the same object to a new dictionary key. Returns false when currentClientKey
            // is not tracked.
            RsPlacementObject obj = GetFurnitureByClientKey(currentClientKey);
            if ((obj != null) && (furnitureDic.Remove(currentClientKey) == true))
            {
                furnitureDic.Add(newClientKey, obj);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the key is not tracked. If cdFurniture carries a different client key,
        /// the entry is moved under that key first, then the context data is applied and loaded.
        /// </summary>
        public RsPlacementObject ApplyContextDataByClientKey(long fieldObjectClientKey, CDFieldObject cdFurniture)
        {
            RsPlacementObject obj = GetFurnitureByClientKey(fieldObjectClientKey);
            if (obj != null)
            {
                // Re-keying happens before ApplyContextData, so later lookups by the new client
                // key find the object.
                if ((fieldObjectClientKey != cdFurniture.FieldObject_ClientKey) && (furnitureDic.Remove(fieldObjectClientKey) == true))
                {
                    furnitureDic.Add(cdFurniture.FieldObject_ClientKey, obj);
                }
                return ApplyContextData(obj, cdFurniture);
            }
            return null;
        }

        /// <summary>
        /// Finds the object by unique key, then applies cdFurniture to it. Returns null when no
        /// object matches or the match has no context data, which is logged.
        /// </summary>
        public RsPlacementObject ApplyContextDataByFieldObjectUniqueKey(long fieldObjectUniqueKey, CDFieldObject cdFurniture)
        {
            RsPlacementObject obj = GetFurnitureByFieldObjectUniqueKey(fieldObjectUniqueKey);
            if (obj != null)
            {
                if (obj.contextData != null)
                {
                    // The entry is moved when the passed key differs from cdFurniture's client key
                    // or the parent unique key changed. The old dictionary key used is the
                    // object's own FieldObject_ClientKey.
                    if ((fieldObjectUniqueKey != cdFurniture.FieldObject_ClientKey) || (obj.contextData.Parent_UniqueKey != cdFurniture.Parent_UniqueKey))
                    {
                        if (furnitureDic.Remove(obj.FieldObject_ClientKey) == true)
                        {
                            furnitureDic.Add(cdFurniture.FieldObject_ClientKey, obj);
                        }
                    }
                    return ApplyContextData(obj, cdFurniture);
                }
                else
                {
                    RsDebug.LogError("ApplyContextDataByFieldObjectUniqueKey [ obj = {0}, contextData is null.]", obj.name);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// SetContextData runs before LoadData, so loading reads the new context. Returns the same
        /// object, or null for a null object.
        /// </summary>
        private RsPlacementObject ApplyContextData(RsPlacementObject fieldObject, CDFieldObject cdFurniture)
        {
            if (fieldObject != null)
            {
                fieldObject.SetContextData(cdFurniture);

                fieldObject.LoadData();
                return fieldObject;
            }
            return null;
        }

        /// <summary>
        /// Clears every pooled spawn through DespawnAll, then empties the dictionary. No tile
        /// unregistration is done here.
        /// </summary>
        public void ClearAllObject()
        {
            ObjectPoolManager.instance.DespawnAll();
            furnitureDic.Clear();
        }

        /// <summary>
        /// Builds the option flags for RsTask_SettingField and queues it, then the environment
        /// task, and in play mode a last-view-mode task, in that call order. Example: isEditMode
        /// false with dynamicIsFirstSet true gives UseIngameGuestBook | CharSetStandAni |
        /// UsePrevCoord | DynamicIsFirstSet.
        /// </summary>
        public void SettingRoom(CDField room, bool isEditMode = true, bool dynamicIsFirstSet = false)
        {
            // The guest book option is only used outside edit mode, and IsEditMode is added only
            // inside it.
            eRsSettingFieldOption option = (isEditMode == true) ? (eRsSettingFieldOption.NONE) : (eRsSettingFieldOption.UseIngameGuestBook);

            if (isEditMode == true)
            {
                option |= eRsSettingFieldOption.IsEditMode;
            }
            option |= eRsSettingFieldOption.CharSetStandAni;

            option |= eRsSettingFieldOption.UsePrevCoord;

            if (dynamicIsFirstSet == true)
            {
                option |= eRsSettingFieldOption.DynamicIsFirstSet;
            }
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(room, option));

            SettingEnviroment(room, isEditMode);

            if (isEditMode == false)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
            }
        }

        /// <summary>
        /// Queues the environment setup as a task, so it does not run within this call.
        /// </summary>
        public void SettingEnviroment(CDField enviro, bool isEditMode)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(enviro, isEditMode));
        }

        public void initPreset()
        {
        }

        /// <summary>
        /// 실질적인 편집모드 진입 및 탈피. 편집윈도우를 보여주는건 Furniture_Button의 우클릭이벤트로 구현.
        /// </summary>
        public void SetEditMode(CDInventoryStackItem cdInvenItem,
            CDFieldObject cdFieldObject,
            bool isEditModeOn = true,
            bool callFocusEdit = true
            )
        {
            // When turning on, edit mode starts first. Arrows, circle UI, grids and outlines are
            // then set up only if an object is already attached. When turning off, the selection
            // is cleared before EditModeComplete removes outlines.
            RsDebug.Log(eRsDebug.ByTed, "[SetEditMode] isEditMode = " + isEditModeOn + " callFocusEdit =" + callFocusEdit);
            if (isEditModeOn)
            {
                EditModeStart();
                if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
                {
                    RsUIMode.WindowRoomBottomEdit.SetEditModeValue(cdInvenItem, cdFieldObject, callFocusEdit);
                }
                if (attachObject != null)
                {
                    EditArea.SetActive(true);
                    EditAreaCtrl.instance.SetArrrowsPosition(attachObject.GetTransformForArrow());
                    EditAreaCtrl.instance.SetArrowAngle(attachObject.placeLocate, attachObject.IsRealFlip);
                    RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.SetEditMode", false);

                    if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
                    {
                        RsUIMode.WindowCircleUI.ShowCircleUI();
                    }
                    // Wall items show only the wall grid. Every other kind shows only the floor
                    // grid.
                    if (attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
                    {
                        RsRoomGridMaker.instance.SetGrid_Floor(false);
                        RsRoomGridMaker.instance.SetGrid_Wall(true);

                    }
                    else
                    {
                        RsRoomGridMaker.instance.SetGrid_Wall(false);
                        RsRoomGridMaker.instance.SetGrid_Floor(true);
                    }
                    // Outlines are initialised on objects sharing a placement surface with the
                    // selection. The selected object itself always has its outline turned off,
                    // even if it matched.
                    foreach (RsPlacementObject fur in furnitureDic.Values)
                    {
                        bool show = CheckShowline(attachObject.PlaceOption, fur.PlaceOption);
                        if (show)
                        {
                            fur.initOutLine();
                        }
                        if (fur == attachObject)
                        {
                            fur.SetOutLineActive(false);
                        }
                    }
                }
            }
            else
            {
                ClearAttatchObject();
                EditModeComplete();

            }
        }



        /// <summary>
        /// True when both options share at least one of the floor, beach, fishery, wall or ground
        /// flags. Example: a selection flagged floor and wall against a wall-only object returns
        /// true through the wall check; a floor-only object against a wall-only one returns false.
        /// </summary>
        bool CheckShowline(eRsPlaceOption attatch, eRsPlaceOption fur)
        {

            if (((fur & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor) && ((attatch & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor))
            {
                return true;
            }
            else if (((fur & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach) && ((attatch & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach))
            {
                return true;
            }
            else if (((fur & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery) && ((attatch & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery))
            {
                return true;
            }
            else if (((fur & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall) && ((attatch & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall))
            {
                return true;
            }
            else if (((fur & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround) && ((attatch & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround))
            {
                return true;
            }



            return false;
        }
        /// <summary>
        /// Does nothing without a selection.
        /// </summary>
        public void FlipAttatchObject()
        {
            if (attachObject == null)
                return;
            attachObject.ObjectFlip();
            // 편집모드 플립시 벽타일 다시 체크.
            attachObject.CheckPutOnParent();

        }

        /// <summary>
        /// 편집모드를 Cancel함.
        /// </summary>
        public bool EditCancel()
        {
            // Undoes the current edit: hides the UI and grids, restores the object's previous
            // position and full opacity, turns off all outlines and clears the selection. Grids
            // and the edit area are hidden even when nothing is attached. It always returns true.
            if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
            {
                RsUIMode.WindowCircleUI.HideCircleUI();
            }
            RsRoomGridMaker.instance.SetGrid_Wall(false);
            RsRoomGridMaker.instance.SetGrid_Floor(false);

            if (EditArea != null)
            {
                EditArea.SetActive(false);
            }
            if (attachObject != null)
            {
                // The position is reverted before the view mode is reset, so the object returns to
                // its previous spot before its view state is restored.
                attachObject.RevertPosition();
                ChangeAlphaOfAttatchObject(1f);
                RsUIMode.WindowRequestMain.CheckChangeAnimObject(instance.attachObject);

                // Cancelling an object whose key equals tempObjectClientKey sends it back through
                // OnEdit_FieldObjectToInven, except during shop edit.
                if (attachObject.FieldObject_ClientKey == tempObjectClientKey && RsUIMode.WindowShopEditCircle.IsShopEdit == false)
                {
                    RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectToInven(tempObjectClientKey);
                }

                attachObject.SetViewMode();
                foreach (RsPlacementObject fur in furnitureDic.Values) //가구의 상태를 전부 보통모드로
                {
                    fur.SetOutLineActive(false);
                }

                ClearAttatchObject();

                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.EditCancel", false);
            }
            // Result does not depend on whether an object was attached.
            return true;
        }

        /// <summary>
        /// 편집모드에서 가구를 인벤토리로 되돌림(보관.)
        /// </summary>
        public bool ItemKeep()
        {
            // Uses the bottom edit window's focused client key rather than attachObject. A key of
            // 0 means nothing is focused, so it only logs a warning and returns false.
            long clientKey = RsUIMode.WindowRoomBottomEdit.FocusedFieldObjectClientKey;
            if (clientKey != 0)
            {
                RsUIMode.WindowCircleUI.HideCircleUI();
                if (EditArea != null)
                {
                    EditArea.SetActive(false);
                }
                RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectToInven(clientKey);
                RsUIMode.WindowRoomBottomEdit.SetSubState( eRsUISubState.Window_Show );
                ClearAttatchObject();

                return true;
            }
            Debug.LogWarning("ItemKeep : TargetKey is 0 .");
            return false;
        }

        /// <summary>
        /// Commits the drag only when the edit area does not report the spot as impossible;
        /// otherwise the call does nothing and the object stays attached. On commit the coordinate
        /// is derived from the current position before GetSaveData is called.
        /// </summary>
        public void SaveEditPosition(bool attachObjectClear)
        {
            // EditArea is dereferenced here without a null check, unlike in EditCancel and
            // ItemKeep.
            if (EditAreaCtrl.instance.isItemOnImpossible == false)
            {
                if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
                {
                    RsUIMode.WindowCircleUI.HideCircleUI();
                }
                RsRoomGridMaker.instance.SetGrid_Wall(false);
                RsRoomGridMaker.instance.SetGrid_Floor(false);
                EditArea.SetActive(false);
                if (attachObject != null)
                {
                    // Pass attachObjectClear false to keep the object selected after saving.
                    attachObject.SetMyCoordByPosition();
                    ChangeAlphaOfAttatchObject(1f);
                    attachObject.SetViewMode();
                    attachObject.GetSaveData();

                    if (attachObjectClear == true)
                    {
                        ClearAttatchObject();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection, then leaves edit mode.
        /// </summary>
        public void AllEditComplete()
        {
            ClearAttatchObject();
            EditModeComplete();
        }

        /// <summary>
        /// Only flips the flag and UI. Selecting an object and showing the arrows happen in
        /// SetEditMode.
        /// </summary>
        public void EditModeStart()
        {
            isEditMode = true;
            RsIndicatorCharMove.Get.Hide();
            if (EditModeCommonCtrl.instance != null)
            {
                EditModeCommonCtrl.instance.ShowUI();
            }

        }

        /// <summary>
        /// Leaves edit mode: hides both grids, strips outlines from every tracked object, then
        /// refreshes the view mode window.
        /// </summary>
        public void EditModeComplete()
        {
            isEditMode = false;

            RsRoomGridMaker.instance.SetGrid_Wall(false);
            RsRoomGridMaker.instance.SetGrid_Floor(false);
            //Outline제거
            foreach (RsPlacementObject fur in furnitureDic.Values)
            {
                fur.RemoveOutline();
            }

            RsUIWindowViewmode.Get.SetViewMode();
        }

        /// <summary>
        /// Linear search through the furnitures list for the first object with the given client
        /// key. Returns null when none matches.
        /// </summary>
        public RsPlacementObject GetGameObjectFromPoolByID(long key)
        {
            RsPlacementObject placeObj = null;
            for (int i = 0; i < instance.furnitures.Count; i++)
            {
                var temp = instance.furnitures[i].GetComponent<RsPlacementObject>();
                if (temp.FieldObject_ClientKey == key)
                {
                    placeObj = instance.furnitures[i];
                    break;
                }
            }
            return placeObj;
        }

        #region Editing furnitures functions
        /// <summary>
        /// Ignored without a selection. The bottom edit UI is hidden on the first drag while it is
        /// shown.
        /// </summary>
        public void OnDrag(Vector2 delta)
        {
            if (attachObject != null)
            {
                if (RsUIMode.WindowRoomBottomEdit.CurUIState == RsUIWindow.UIState.Show)
                {
                    RsUIMode.WindowRoomBottomEdit.hideEditUI();
                }
                OnMouseDrag(attachObject.transform, delta);
            }
        }

        /// <summary>
        /// Shifts the attached object by a screen delta scaled by tk2dCamera.UI_PIXELSIZE. It
        /// assumes an object is attached.
        /// </summary>
        public void MoveDelta(Vector2 delta)
        {
            delta *= tk2dCamera.UI_PIXELSIZE;
            Vector3 newPos = (Vector3)delta;
            newPos.z = 30.0f;

            attachObject.transform.localPosition += newPos;
        }

        /// <summary>
        /// Re-runs UpdatePosition for the current selection.
        /// </summary>
        public void RePosition()
        {
            UpdatePosition(instance.attachObject);
        }

        /// <summary>
        /// Converts the attached object's transform through CameraCtrl.ConvertWorldToUI using the
        /// given object's cached transform, with zero offset.
        /// </summary>
        public void UpdatePosition(RsPlacementObject buildBase)
        {
            // Check if Building is null
            if (buildBase == null) return;

            // Move box a it's position offset it's position with Camera
            CameraCtrl.instance.ConvertWorldToUI(attachObject.transform, buildBase.cachedTransform, new Vector2(0f, 0f));
        }

        /// <summary>
        /// Must be called before dragging, since OnMouseDrag builds on this screen point. It
        /// assumes an object is attached.
        /// </summary>
        public void OnMouseDown()
        {
            mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
            selectedFurniture = true;
        }

        /// <summary>
        /// Moves the selection by snapping a dragged screen point to the tile under it. Drags are
        /// ignored during the tutorial while the item drag lock is set.
        /// </summary>
        public void OnMouseDrag(Transform target, Vector2 delta)
        {
            if (Constants.IsStartTutorial)
            {
                if (RsTutorialManager.GET.LockItemDrag == true)
                {
                    return;
                }
                if(attachObject.contextData!=null)
                {
                    // In the tutorial, once the target item sits on the target tile, the selection
                    // is released and the move is not applied, which keeps it in place.
                    if (RsTutorialManager.GET.TargetItemId == attachObject.contextData.Item_ID
                        && RsTutorialManager.GET.TargetTileCoord.Equals(attachObject.MyCoord))
                    {
                        selectedFurniture = false;
                        return;
                    }
                }
                else
                {
                    RsDebug.LogWarning("ObjectManager.OnMouseDrag [ attachobject.contextData is null. ]");
                }
            }
            
            RsDebug.Log("attachObject.PlaceOption=" + attachObject.PlaceOption);
            // Objects without the IsCanMove flag stay where they are and the arrows are not moved.
            if ((attachObject.PlaceOption & eRsPlaceOption.IsCanMove) == eRsPlaceOption.IsCanMove)
            {
                // The anchor itself is advanced, so successive deltas add up. Example: anchor
                // (100,200) with deltas (5,0) then (0,-3) ends at (105,197).
                Vector3 mouseMovePos = mouseDownScreenPoint = mouseDownScreenPoint + (Vector3)delta;
                Vector3 WorldMovePos = Camera.main.ScreenToWorldPoint(mouseMovePos);
                WorldMovePos.z = Constants.FURNITURE_ONEDIT_Z;

                // The object jumps to the tile's position rather than following the cursor
                // smoothly. When no tile is under the point the object does not move, but the
                // anchor has still advanced.
                var tileInfo = RsFieldTileMgr.Get.GetTileInfoByWorldPos(WorldMovePos);
                if (tileInfo != null)
                {
                    target.position = tileInfo.position;
                }

                // The wall side check runs after the snap so it reads the tile at the new
                // position, before the parent check and arrow update.
                AutoSetting_Wall_FrontSide();

                attachObject.CheckPutOnParent();

                EditAreaCtrl.instance.SetArrrowsPosition(attachObject.GetTransformForArrow());
            }
        }
        #endregion

        /// <summary>
        /// 편집창 좌표 계산.
        /// </summary>
        /// <param name="circleUI"></param>
        public void MoveCircleUI(GameObject circleUI)
        {
            // Calculate position to put a child
            Vector3 circleUIPos = CalcWorldToNguiForCircleUI(attachObject, circleUI);
            // Puts the circle UI over the selection's collider centre in the UI camera's space.
            circleUI.transform.position = circleUIPos;
        }

        /// <summary>
        /// Projects the collider centre to the game camera's viewport, then to world space of the
        /// UI camera that renders the target's layer, and zeroes z. A null object gives the zero
        /// vector.
        /// </summary>
        public Vector3 CalcWorldToNguiForCircleUI(RsPlacementObject fur, GameObject target)
        {
            Vector3 pos;
            pos = new Vector3();
            if (fur != null)
            {
                Camera gameCamera = CameraCtrl.instance.MainCamera;
                Camera nguiCamera = NGUITools.FindCameraForLayer(target.layer);
                pos = nguiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(fur.GetColliderCenter()));
                pos.z = 0;
            }

            return pos;

        }

        /// <summary>
        /// Same projection for a given collider centre, using the target's own layer to find the UI
        /// camera. A null target gives the zero vector.
        /// </summary>
        public Vector3 CalcWorldToNguiForCircleUI(int Layer, Vector3 ColliderCenter, GameObject target)
        {
            Vector3 pos;
            pos = new Vector3();
            if (target != null)
            {
                Camera gameCamera = CameraCtrl.instance.MainCamera;
                Camera nguiCamera = NGUITools.FindCameraForLayer(target.layer);
                pos = nguiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(ColliderCenter));
                pos.z = 0;
            }

            return pos;

        }

        /// <summary>
        /// No effect when nothing is attached.
        /// </summary>
        public void ChangeAlphaOfAttatchObject(float alpha)
        {
            if (attachObject != null)
            {
                attachObject.SetAlpha(alpha);
            }
        }


        // CircleUI창 연다.
        public void showTimer(RsPlacementObject fur)
        {
            // Places the hold timer window over the object's collider centre and starts it with
            // its default timing.
            isShowTimer = true;
            RsUIMode.WindowTimerHold.transform.position = CalcWorldToNguiForCircleUI(fur, RsUIMode.WindowTimerHold.gameObject);
            RsUIMode.WindowTimerHold.StartTimer();
        }
        /// <summary>
        /// Same placement from an explicit point, with show and cool times passed to the timer.
        /// </summary>
        public void showTimer(int layer, Vector3 ColliderCenter, float ShowTime, float CoolTime)
        {
            isShowTimer = true;

            RsUIMode.WindowTimerHold.transform.position = CalcWorldToNguiForCircleUI(layer, ColliderCenter, RsUIMode.WindowTimerHold.gameObject);
            RsUIMode.WindowTimerHold.StartTimer(ShowTime, CoolTime);
        }

        // CircleUI창을 닫고 누르고있던 목표물 없앤다.
        public void closeTimer()
        {
            // The flag makes repeated calls stop the timer only once.
            if (isShowTimer)
            {
                RsUIMode.WindowTimerHold.StopTimer();
                isShowTimer = false;
            }
        }

        /// <summary>
        /// Switches the selection. The previous object leaves edit mode first. The new one is drawn
        /// at the drag depth and its name is recorded. The previous object has its room layer kind
        /// reset only after the property setter has recalculated depth for the new selection.
        /// </summary>
        public void SetAttatchObject(RsPlacementObject obj)
        {
            RsPlacementObject prevViewModePopObject = null;
            if (attachObject != null)
            {
                prevViewModePopObject = attachObject;
                prevViewModePopObject.EditModeOff();
            }

            // Assigning through the property triggers tile status and depth recalculation when the
            // object actually changes. Passing null just clears the selection.
            attachObject = obj;
            if (attachObject != null)
            {
                attachObject.ResetRoomLayerKind();
                int positionZ = Constants.FURNITURE_ONDRAG_DEPTH;
                attachObject.SetSpriteDepth(RsSortingLayer.Field, ref positionZ);
                attachedObjectName = attachObject.name;
            }

            if (prevViewModePopObject != null)
            {
                prevViewModePopObject.ResetRoomLayerKind();
            }
        }

        /// <summary>
        /// 편집모드를 종료하고, 선택해제
        /// </summary>
        public void ClearAttatchObject()
        {
            // With a selection, opacity is restored, edit mode is turned off, depth is
            // recalculated and all outlines are disabled. The view mode window is refreshed even
            // when nothing was attached.
            if (attachObject != null)
            {
                attachObject.SetAlpha(1f);
                attachObject.EditModeOff();

                attachObject = null;
                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.ClearAttachObject", false);

                foreach (RsPlacementObject fur in furnitureDic.Values)
                {
                    fur.SetOutLineActive(false);
                }
            }
            RsUIWindowViewmode.Get.SetViewMode();
        }


        /// <summary>
        /// Refreshes zone data and, in edit mode, the skin inventory slots. No objects are spawned
        /// here.
        /// </summary>
        public void SetRoomSkinItems(CDField mField, bool isEditMode)
        {
            mField.UpdateZoneData();
            if (isEditMode == true)
            {
                RsUIMode.WindowRoomBottomEdit.SetCurrentSkinsInvenSlot();
            }
        }

        /// <summary>
        /// Despawns only the tracked objects and empties the dictionary. Unlike RemoveFurniture,
        /// tile registrations and outlines are not touched.
        /// </summary>
        public void ResetField()
        {
            foreach (RsPlacementObject obj in furnitureDic.Values)
            {
                ObjectPoolManager.instance.Despawn(obj);
            }
            furnitureDic.Clear();
        }

        /// <summary>
        /// Each of these three helpers passes the button type that SetViewMode maps to the mode it
        /// names. Example: this one passes FLAT, which becomes ViewModeType.NORMAL and calls
        /// SetNormalMode on the objects.
        /// </summary>
        public void SetViewMode_Normal()
        {
            RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.NormalMode);
            SetViewMode(RoomViewModeButtonType.FLAT);
        }

        public void SetViewMode_Flat()
        {
            RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.FlatMode);
            SetViewMode(RoomViewModeButtonType.CARPET);
        }

        public void SetViewMode_Carpet()
        {
            RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.CarpetMode);
            SetViewMode(RoomViewModeButtonType.NORMAL);
        }

        /// <summary>
        /// Button types map to modes shifted by one: NORMAL gives CARPET, CARPET gives FLAT, and
        /// FLAT gives NORMAL. Unknown types leave CurrentViewMode unchanged and skip the per-object
        /// switch.
        /// </summary>
        public void SetViewMode(RoomViewModeButtonType type)
        {
            switch (type)
            {
                case RoomViewModeButtonType.NORMAL:
                    CurrentViewMode = ViewModeType.CARPET;
                    break;
                case RoomViewModeButtonType.CARPET:
                    CurrentViewMode = ViewModeType.FLAT;
                    break;
                case RoomViewModeButtonType.FLAT:
                    CurrentViewMode = ViewModeType.NORMAL;
                    break;
                default:
                    break;
            }

            // The selected object is always kept in normal mode with its flat tile shown, whatever
            // mode is chosen.
            foreach (var obj in furnitures)
            {
                if ((this.attachObject != null) && (this.attachObject.FieldObject_ClientKey == obj.FieldObject_ClientKey))
                {
                    obj.SetNormalMode();
                    obj.SetFlatTileActive(true);

                }
                else
                {
                    // Collect farms whose current farm is not complete keep their present look.
                    // Farms that are complete, or have no current farm, switch like other objects.
                    if ((obj.contextData != null) && (obj.contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming))
                    {
                        if ((obj.contextData.CurrentFarm != null) && (obj.contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete))
                        {
                            continue;
                        }
                    }
                    switch (type)
                    {
                        case RoomViewModeButtonType.NORMAL:
                            obj.SetCarpetMode();
                            break;
                        case RoomViewModeButtonType.CARPET:
                            obj.SetFlatMode();
                            break;
                        case RoomViewModeButtonType.FLAT:
                            obj.SetNormalMode();
                            break;
                        default:
                            break;
                    }
                }

            }

            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.SetViewMode", false);
        }

        /// <summary>
        /// NORMALTYPE items are matched by place location and floor or wall type, and PRODUCETYPE
        /// items by make type. Other place types, or no table match, give black.
        /// </summary>
        public Color GetFlatTileColor(DBC_ItemData itemData)
        {
            List<DBC_FlatColorData> data = DBC_FlatColorData.GetAll();
            Color returnColor = Color.black;
            Type_ItemPlaceType placeType = itemData.PlaceType;
            switch (placeType)
            {
                case Type_ItemPlaceType.NORMALTYPE:
                    return GetFlatTileColor(data, itemData.PlaceLocate, itemData.FloorType, itemData.WallType);
                case Type_ItemPlaceType.PRODUCETYPE:
                    return GetFlatTileColor(data, itemData.MakeType);
                default:
                    return returnColor;
            }
        }


        /// <summary>
        /// Returns the outline colour of the first table row whose system type is Max, or black
        /// when there is none.
        /// </summary>
        public Color GetFlatTileOutLineColor(DBC_ItemData itemData)
        {
            List<DBC_FlatColorData> data = DBC_FlatColorData.GetAll();
            Color returnColor = Color.black;
            for (int i = 0; i < data.Count; i++)
            {
                DBC_FlatColorData fc = data[i];
                if (fc.fc_SystemType == Type_FlatColorSystemType.Max)
                {
                    return ConvertColor(fc.fc_OutlineColorR, fc.fc_OutlineColorG, fc.fc_OutlineColorB, fc.fc_OutlineColorA);
                }
            }

            return returnColor;
        }

        /// <summary>
        /// The first FCOBJECT row matching the floor type (for floor items) or the wall type (for
        /// wall items) wins. Other locations give black.
        /// </summary>
        public Color GetFlatTileColor(List<DBC_FlatColorData> datas, Type_ItemPlaceLocateType placeLocate, Type_ItemFloorType floorType, Type_ItemWallType wallType)
        {
            Color returnColor = Color.black;
            switch (placeLocate)
            {
                case Type_ItemPlaceLocateType.FLOORTYPE:
                    foreach (var tempData in datas)
                    {
                        if (tempData.fc_Type == Type_FlatColorType.FCOBJECT && tempData.fc_FloorType == floorType)
                        {
                            return ConvertColor(tempData.fc_FaceColorR, tempData.fc_FaceColorG, tempData.fc_FaceColorB, tempData.fc_FaceColorA);
                        }
                    }
                    break;
                case Type_ItemPlaceLocateType.WALLTYPE:
                    foreach (var tempData in datas)
                    {
                        if (tempData.fc_Type == Type_FlatColorType.FCOBJECT && tempData.fc_WallType == wallType)
                        {
                            return ConvertColor(tempData.fc_FaceColorR, tempData.fc_FaceColorG, tempData.fc_FaceColorB, tempData.fc_FaceColorA);
                        }
                    }
                    break;
                default:
                    break;
            }
            return returnColor;
        }

        /// <summary>
        /// The first FCOBJECT row for PRODUCETYPE with the same make type wins, otherwise black.
        /// </summary>
        public Color GetFlatTileColor(List<DBC_FlatColorData> datas, Type_MakeType makeType)
        {
            Color returnColor = Color.black;
            foreach (var tempData in datas)
            {
                if (tempData.fc_Type == Type_FlatColorType.FCOBJECT
                    && tempData.fc_PlaceType == Type_ItemPlaceType.PRODUCETYPE
                    && tempData.fc_MakeType == makeType)
                {
                    return ConvertColor(tempData.fc_FaceColorR, tempData.fc_FaceColorG, tempData.fc_FaceColorB, tempData.fc_FaceColorA);
                }
            }
            return returnColor;
        }


        /// <summary>
        /// The first row with the given system type supplies the face colour, otherwise black.
        /// </summary>
        public Color GetSystemTileColor(Type_FlatColorSystemType systemType)
        {
            Color returnColor = Color.black;

            List<DBC_FlatColorData> data = DBC_FlatColorData.GetAll();
            foreach (var tempData in data)
            {
                if (tempData.fc_SystemType == systemType)
                {
                    return ConvertColor(tempData.fc_FaceColorR, tempData.fc_FaceColorG, tempData.fc_FaceColorB, tempData.fc_FaceColorA);
                }
            }
            return returnColor;
        }

        /// <summary>
        /// Maps 0–255 channel values to Unity's 0–1 range. Example: (255, 128, 0, 255) gives (1,
        /// about 0.502, 0, 1). Values outside 0–255 are not clamped here.
        /// </summary>
        public Color ConvertColor(int r, int g, int b, int a)
        {
            return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);
        }

        /// <summary>
        /// For collect farms only, records the locked zone the object sits in, or 0 when its zone
        /// is not locked, then refreshes its farming display.
        /// </summary>
        public void SettingCollectFarmsVisible(CDField cdField, RsFieldTileMgr tileMgr, bool ignoreHarvestDirection = true)
        {
            IDictionaryEnumerator E = (IDictionaryEnumerator)furnitureDic.GetEnumerator();
            while (E.MoveNext())
            {
                RsPlacementObject obj = E.Value as RsPlacementObject;
                if ((obj != null) && (obj.contextData != null) && (obj.contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming))
                {
                    int zoneID = tileMgr.FindFieldObjectZoneID(obj);
                    if (cdField.IsLockZoneID(zoneID) == true)
                    {
                        obj.CurrentLockZoneID = zoneID;
                    }
                    else
                    {
                        obj.CurrentLockZoneID = 0;
                    }

                    // With ignoreHarvestDirection true, objects flagged with
                    // HarvestFarming_Direction skip the display refresh. Passing false refreshes
                    // every collect farm.
                    if ((ignoreHarvestDirection == false) || ((obj.contextData.ClientStatus & CDFieldObject.eStatus.HarvestFarming_Direction) != CDFieldObject.eStatus.HarvestFarming_Direction))
                    {
                        obj.UpdateByFarmingInfo();
                    }
                }
            }
        }

        /// <summary>
        /// 아파트 - 가구 배치 기능
        /// </summary>
        public void SetEditSkinMode()
        {
            // Zooms for skin editing and dims every placeable non-skin item to half opacity,
            // leaving skin items fully visible.
            isSkinEditMode = true;
            CameraCtrl.instance.SetCameraZoomMax(ZoomMaxType.EDIT_SKIN);
            foreach (var obj in furnitures)
            {
                if (obj.dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
                {
                    if (obj.dbcItemData.PlaceType != Type_ItemPlaceType.SKINTYPE)
                    {
                        obj.SetAlpha(0.5f);
                    }
                }
            }
        }

        /// <summary>
        /// 아파트 - 가구 배치 기능
        /// </summary>
        public void EndEditSkinMode()
        {
            // Rolls back the zoom and restores full opacity to the same set of items that
            // SetEditSkinMode dimmed.
            isSkinEditMode = false;
            CameraCtrl.instance.RollBackZoom();
            foreach (var obj in furnitures)
            {
                if (obj.dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
                {
                    if (obj.dbcItemData.PlaceType != Type_ItemPlaceType.SKINTYPE)
                    {
                        obj.SetAlpha(1f);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the completion animation on every tracked object. Whether each one plays it is
        /// left to the object.
        /// </summary>
        public void SetFarmingCompleteObjAnimation(Ref_AnimationLists aniType)
        {
            foreach (RsPlacementObject obj in furnitureDic.Values)
            {
                obj.PlayFarmingCompleteAnimation(aniType);
            }
        }

        void OnDrawGizmos()
        {
        }

    }
