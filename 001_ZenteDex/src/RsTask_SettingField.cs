/*
 * Brings the scene's placed field objects in line with a field's context data, then rebuilds the
 * field state that depends on them. The constructor sorts the field's objects into reset, add and
 * remove sets. With no client or Valrinor modification set it does a full rebuild; otherwise it
 * works only from the keys the given set lists. _DoTask then loads the field's tile manager when
 * needed and applies zone states. It runs removals, resets, additions and collect-farm placement
 * in a fixed order, then sets up balloons, the post box, pathfinding, the character position and
 * depth. The lists are filled only by the constructor and read by _DoTask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsTask_SettingField : RsTask_Base
{
    /* Context Field */
    public eRsSettingFieldOption SettingOption;
    /// <summary>
    /// Source of zones, objects and Field_ID; a tile manager whose FieldID differs from this field
    /// is destroyed and replaced in _DoTask.
    /// </summary>
    private CDField CurrentField;
    /// <summary>
    /// Player character tile captured at construction, before any object changes, and later handed
    /// to SettingRoomCharPosition; it stays a default TileCoord when no room character exists.
    /// </summary>
    private TileCoord PrevCharCoord = new TileCoord();
    /// <summary>
    /// Reset lists hold data for scene objects that already exist with the same resource name and
    /// only need their data reapplied.
    /// </summary>
    private List<CDFieldObject> ResetNormalItems = new List<CDFieldObject>();
    private List<CDFieldObject> ResetPutOnItems = new List<CDFieldObject>();
    /// <summary>
    /// Add lists hold data whose scene object must be created or bound to a leftover key-zero
    /// object.
    /// </summary>
    private List<CDFieldObject> AddNormalItems = new List<CDFieldObject>();
    private List<CDFieldObject> AddPutOnItems = new List<CDFieldObject>();
    /// <summary>
    /// Scene objects whose unique key is zero or less, excluding ones flagged
    /// HarvestFarming_Direction. Additions reuse a match by resource name and position, and every
    /// entry still left after the put-on additions is removed.
    /// </summary>
    private List<RsPlacementObject> UniqueKeyZeroFieldObjectList = new List<RsPlacementObject>();
    /// <summary>
    /// Keyed by client key. Entries added here can be taken out again by the classification loop
    /// when an update shows the object still matches, so only the remainder is removed.
    /// </summary>
    private Dictionary<long, RsPlacementObject> RemoveFieldObjectDic = new Dictionary<long, RsPlacementObject>();
    /// <summary>
    /// Collect-farm counterparts of the lists above; _DoTask handles all three only after every
    /// normal and put-on object is done.
    /// </summary>
    private List<CDFieldObject> ResetCollectFarms = new List<CDFieldObject>();
    private List<CDFieldObject> AddCollectFarms = new List<CDFieldObject>();
    private Dictionary<long, RsPlacementObject> RemoveCollectFarmDic = new Dictionary<long, RsPlacementObject>();

    /// <summary>
    /// Fills the lists in two steps: first choose the removal candidates and the data to examine,
    /// then classify each examined entry as reset, add or replace.
    /// </summary>
    public RsTask_SettingField(CDField field, eRsSettingFieldOption charOption,
                               RsPacketFieldModifiedInfo modifiedInfo_Client = null,
                               object modifiedInfo_Http = null,
                               ModifiedInfo<long, global::ZenteDex.Network.UserFieldObject> modifiedInfo_Valrinor = null) {
        CurrentField = field;
        SettingOption = charOption;
        if (RsObjectHandler.UniqueRoomCharHandler != null &&
            RsObjectHandler.UniqueRoomCharHandler.CharObj != null) {
            PrevCharCoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;
        }

        m_MyTaskAmount = 10000;

        ResetNormalItems.Clear();
        ResetPutOnItems.Clear();
        AddNormalItems.Clear();
        AddPutOnItems.Clear();
        RemoveFieldObjectDic.Clear();
        ResetCollectFarms.Clear();
        AddCollectFarms.Clear();
        RemoveCollectFarmDic.Clear();

        List<CDFieldObject> updateFieldObjectList = new List<CDFieldObject>();

        // Full-rebuild mode: every keyed scene object starts out marked for removal, and the loop
        // at the end takes back each one still present in the field data, so objects gone from the
        // data disappear.
        if (modifiedInfo_Client == null && modifiedInfo_Valrinor == null) {
            /**
             * - Init
             *   EditModeTest 에서 사용하는 RefreshRoom 함수로 들어오는 영역
             *   modifiedInfo가 전부 null이면 Init 모드로 결정해서 Update, Remove 처리하지 않는다.
             */

            foreach (RsPlacementObject cur in ObjectManager.instance.furnitures) {
                if (cur.contextData.FieldObject_UniqueKey > 0) {
                    if (cur.contextData.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming) {
                        // Dictionary.Add throws ArgumentException if two scene objects share a
                        // client key.
                        RemoveFieldObjectDic.Add(cur.contextData.FieldObject_ClientKey, cur);
                    } else {
                        RemoveCollectFarmDic.Add(cur.contextData.FieldObject_ClientKey, cur);
                    }
                } else {
                    // Objects flagged HarvestFarming_Direction are left out, so the key-zero pass
                    // neither reuses nor removes them.
                    if ((cur.contextData.ClientStatus & CDFieldObject.eStatus.HarvestFarming_Direction) != CDFieldObject.eStatus.HarvestFarming_Direction) {
                        UniqueKeyZeroFieldObjectList.Add(cur);
                    }
                }
            }

            // Refers to the field's own list instead of copying it; the classification loop only
            // reads it.
            updateFieldObjectList = field.FieldObjectList;
        } else {
            // In modification mode only key-zero objects are gathered here; keyed objects are
            // removed only when the modification set lists them.
            foreach (RsPlacementObject cur in ObjectManager.instance.furnitures) {
                if (cur.contextData.FieldObject_UniqueKey <= 0 &&
                    (cur.contextData.ClientStatus & CDFieldObject.eStatus.HarvestFarming_Direction) != CDFieldObject.eStatus.HarvestFarming_Direction) {
                    UniqueKeyZeroFieldObjectList.Add(cur);
                }
            }

            updateFieldObjectList.Clear();

            // When both modification sets are given, the client set wins and the Valrinor set is
            // ignored.
            if (modifiedInfo_Client != null) {
                System.Collections.IDictionaryEnumerator enumerator = modifiedInfo_Client.UpdateFieldObjectDic.GetEnumerator();
                while (enumerator.MoveNext()) {
                    RsDBFieldObject DBFieldObject = enumerator.Value as RsDBFieldObject;
                    if (DBFieldObject != null) {
                        // Entries are resolved to the field's own data by unique key; an entry
                        // whose key is not in the field data is dropped without a log.
                        CDFieldObject cd = field.GetFieldObjectByFieldObjectUniqueKey(DBFieldObject.FieldObject_UniqueKey);
                        if (cd != null) {
                            updateFieldObjectList.Add(cd);
                        }
                    }
                }

                // Collect-farm updates go into the same list and are told apart later by
                // FarmingKind.
                enumerator = modifiedInfo_Client.UpdateCollectFarmDic.GetEnumerator();
                while (enumerator.MoveNext()) {
                    RsDBCollectFarm DBFieldObject = enumerator.Value as RsDBCollectFarm;
                    if (DBFieldObject != null) {
                        CDFieldObject cd = field.GetFieldObjectByFieldObjectUniqueKey(DBFieldObject.CollectFarm_UniqueKey);
                        if (cd != null) {
                            updateFieldObjectList.Add(cd);
                        }
                    }
                }

                // A removal key with no matching scene object is skipped.
                foreach (long UniqueKey in modifiedInfo_Client.RemoveFieldObjectList) {
                    RsPlacementObject rpo = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(UniqueKey);
                    if (rpo != null) {
                        RemoveFieldObjectDic.Add(rpo.contextData.FieldObject_ClientKey, rpo);
                    }
                }

                foreach (long UniqueKey in modifiedInfo_Client.RemoveCollectFarmList) {
                    RsPlacementObject rpo = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(UniqueKey);
                    if (rpo != null) {
                        RemoveCollectFarmDic.Add(rpo.contextData.FieldObject_ClientKey, rpo);
                    }
                }
            } else if (modifiedInfo_Valrinor != null) {
                // The Valrinor set has no separate collect-farm removals; every removal goes to
                // RemoveFieldObjectDic, and any collect farm among them is removed in the first
                // removal pass.
                System.Collections.IDictionaryEnumerator enumerator = null;
                // Added and updated entries share one list, so whether an entry becomes an
                // addition or a reset depends on whether a scene object already exists, not on
                // which set it came from.
                if (modifiedInfo_Valrinor.added != null) {
                    enumerator = modifiedInfo_Valrinor.added.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        UserFieldObject DBFieldObject = enumerator.Value as UserFieldObject;
                        if (DBFieldObject != null) {
                            CDFieldObject cd = field.GetFieldObjectByFieldObjectUniqueKey(DBFieldObject.id);
                            if (cd != null) {
                                updateFieldObjectList.Add(cd);
                            }
                        }
                    }
                }
                if (modifiedInfo_Valrinor.updated != null) {
                    enumerator = modifiedInfo_Valrinor.updated.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        UserFieldObject DBFieldObject = enumerator.Value as UserFieldObject;
                        if (DBFieldObject != null) {
                            CDFieldObject cd = field.GetFieldObjectByFieldObjectUniqueKey(DBFieldObject.id);
                            if (cd != null) {
                                updateFieldObjectList.Add(cd);
                            }
                        }
                    }
                }

                if (modifiedInfo_Valrinor.removed != null) {
                    foreach (long UniqueKey in modifiedInfo_Valrinor.removed) {
                        RsPlacementObject rpo = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(UniqueKey);
                        if (rpo != null) {
                            RemoveFieldObjectDic.Add(rpo.contextData.FieldObject_ClientKey, rpo);
                        }
                    }
                }
            }
        }

        // Classification: for each keyed entry, look up the scene object with that unique key. If
        // it shows the same resource, it is reset and any pending removal is cancelled. If it
        // shows a different resource, the old object is scheduled for removal and the data is
        // added anew. If there is no scene object, the data is simply added. Example: key 42
        // changes from a table to a chair, so the table goes into RemoveFieldObjectDic and the
        // chair into AddNormalItems.
        foreach(CDFieldObject cd in updateFieldObjectList) {
            if (cd.FieldObject_UniqueKey > 0) {
                if (cd.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming) {
                    RsPlacementObject rpo = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cd.FieldObject_UniqueKey);
                    if (rpo != null) {
                        if (rpo.IsSameResourceName(cd)) {
                            if (RemoveFieldObjectDic.ContainsKey(rpo.contextData.FieldObject_ClientKey)) {
                                RemoveFieldObjectDic.Remove(rpo.contextData.FieldObject_ClientKey);
                            }

                            // A reset counts as put-on if it has a parent key, or if the scene
                            // object currently sits on the Furniture_Puton layer without one.
                            if (cd.Parent_UniqueKey != 0) {
                                ResetPutOnItems.Add(cd);
                            } else {
                                if (rpo.CurrentRoomLayerKind == RsFieldDepthChecker.eLayerKind.Furniture_Puton) {
                                    ResetPutOnItems.Add(cd);
                                } else {
                                    ResetNormalItems.Add(cd);
                                }
                            }
                        } else {
                            // Guarded because full-rebuild mode already put every keyed object
                            // into this dictionary, and a second Add would throw.
                            if (!RemoveFieldObjectDic.ContainsKey(rpo.contextData.FieldObject_ClientKey)) {
                                RemoveFieldObjectDic.Add(rpo.contextData.FieldObject_ClientKey, rpo);
                            }

                            // A newly added object has no scene layer yet, so only
                            // Parent_UniqueKey decides whether it is put-on.
                            if (cd.Parent_UniqueKey != 0) {
                                AddPutOnItems.Add(cd);
                            } else {
                                AddNormalItems.Add(cd);
                            }
                        }
                    } else {
                        if (cd.Parent_UniqueKey != 0) {
                            AddPutOnItems.Add(cd);
                        } else {
                            AddNormalItems.Add(cd);
                        }
                    }
                } else {
                    // Collect farms follow the same reset, replace or add rule without a put-on
                    // split.
                    RsPlacementObject rpo = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cd.FieldObject_UniqueKey);
                    if (rpo != null) {
                        if (rpo.IsSameResourceName(cd)) {
                            if (RemoveCollectFarmDic.ContainsKey(rpo.contextData.FieldObject_ClientKey)) {
                                RemoveCollectFarmDic.Remove(rpo.contextData.FieldObject_ClientKey);
                            }

                            ResetCollectFarms.Add(cd);
                        } else {
                            if (!RemoveCollectFarmDic.ContainsKey(rpo.contextData.FieldObject_ClientKey)) {
                                RemoveCollectFarmDic.Add(rpo.contextData.FieldObject_ClientKey, rpo);
                            }

                            AddCollectFarms.Add(cd);
                        }
                    } else {
                        AddCollectFarms.Add(cd);
                    }
                }
            } else {
                // Entries with no unique key are logged and never placed.
                RsDebug.LogError(eRsDebug.Field, "RsTask_SettingField. All UniqueKey zero Object. [ Item_ID = {0} ]", cd.Item_ID);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first key-zero object matching the data's resource name and
    /// position, or null; callers remove the match from the list so each leftover object is bound
    /// at most once.
    /// </summary>
    private RsPlacementObject FindInUniqueKeyZeroList(CDFieldObject cdFieldObject) {
        foreach (RsPlacementObject rpo in UniqueKeyZeroFieldObjectList) {
            if (rpo.IsSameResourceNameWithPos(cdFieldObject)) {
                return rpo;
            }
        }

        return null;
    }

    public override IEnumerator _DoTask(RsProgressPrint print) {
        // The prefab is reloaded when no tile manager exists or it belongs to another field. The
        // instantiated object is not kept, and the check below reads RsFieldTileMgr.Get again and
        // ends the task if it is still null.
        if (RsFieldTileMgr.Get == null || RsFieldTileMgr.Get.FieldID != CurrentField.Field_ID) {
            if (RsFieldTileMgr.Get != null) {
                GameObject.DestroyObject(RsFieldTileMgr.Get.gameObject);
            }

            DBC_FieldList field = DBC_FieldList.GetData(CurrentField.Field_ID);
            if (field != null) {
                GameObject obj = GameObject.Instantiate(RsUtil.ResourcesLoad(field.FieldPrefabName, eBundleNameType.Field)) as GameObject;
            }
        }

        if (RsFieldTileMgr.Get == null) {
            RsDebug.LogError(eRsDebug.Field, "RsTask_SettingField [ FieldTileMgr is null !!!]");
            yield break;
        }

        RsFieldTileMgr CurrentTileMgr = RsFieldTileMgr.Get;
        List<CDZone> zoneList = CurrentField.ZoneList;
        // Zone states are applied before any object is placed.
        for (int index = 0; index < zoneList.Count; ++index) {
            CDZone cdZone = zoneList[index];
            CurrentTileMgr.SetZoneState(cdZone.Zone_ID, cdZone.ZoneState);
        }

        int count = 0;
        // Removals run first. When a resource change put an old object here and its new data into
        // an add list, only the new instance carries that unique key afterwards.
        System.Collections.IDictionaryEnumerator enumerator = RemoveFieldObjectDic.GetEnumerator();
        while (enumerator.MoveNext()) {
            ObjectManager.instance.RemoveFurniture((RsPlacementObject)enumerator.Value);
        }

        bool IsDirtyCoord = false;

        // Backup values are shared across iterations but read only when isDynamicBackup was set
        // for the same item.
        Vector3 dynamicObjectPos = new Vector3();
        TileCoord dynamicObjectCoord = new TileCoord();
        bool dynamicIsLeft = false;

        // Resets reapply data in place. A Produce_Dynamic object keeps its current position, tile
        // and facing through the reapply unless DynamicIsFirstSet is set. Any other object whose
        // tile or flip differs from the data marks the coordinates dirty for the depth pass.
        foreach(CDFieldObject cdFieldObject in ResetNormalItems) {
            bool isDynamicBackup = false;

            RsPlacementObject PlacementObj = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey);
            if (PlacementObj != null) {
                if (PlacementObj.ObjectKind == eRsFieldObjectKind.Produce_Dynamic &&
                    (SettingOption & eRsSettingFieldOption.DynamicIsFirstSet) != eRsSettingFieldOption.DynamicIsFirstSet) {
                    isDynamicBackup = true;
                    dynamicObjectPos = PlacementObj.transform.position;
                    dynamicObjectCoord = PlacementObj.MyCoord;
                    if (PlacementObj.SkelAnimControl != null) {
                        dynamicIsLeft = PlacementObj.SkelAnimControl.IsDirLeft;
                    }
                } else {
                    if (PlacementObj.MyCoord.x != cdFieldObject.baseTileCoord_X ||
                        PlacementObj.MyCoord.y != cdFieldObject.baseTileCoord_Y ||
                        PlacementObj.IsFlip != cdFieldObject.isFlip) {
                        IsDirtyCoord = true;
                    }
                }
            }

            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey, cdFieldObject);

            if (isDynamicBackup) {
                // The object is looked up again after the data is applied, and the saved values
                // are written onto that result.
                PlacementObj = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey);
                if (PlacementObj != null) {
                    PlacementObj.transform.position = dynamicObjectPos;
                    PlacementObj.MyCoord = dynamicObjectCoord;
                    if (PlacementObj.SkelAnimControl != null) {
                        PlacementObj.SkelAnimControl.IsDirLeft = dynamicIsLeft;
                    }
                }
            }
        }

        // Progress counts only additions and is reported before count is incremented. With 4
        // additions the outputs are 0, 0.25, 0.5 and 0.75. With none, neither loop runs and no
        // division happens.
        int TotalCount = AddNormalItems.Count + AddPutOnItems.Count;

        for (int index = 0; index < AddNormalItems.Count; ++index) {
            CDFieldObject cd = AddNormalItems[index];
            RsPlacementObject findObj = FindInUniqueKeyZeroList(cd);
            if (findObj != null) {
                UniqueKeyZeroFieldObjectList.Remove(findObj);
                ObjectManager.instance.ApplyContextDataByClientKey(findObj.contextData.FieldObject_ClientKey, cd);
            } else {
                ObjectManager.instance.AddFurniture(cd);
            }

            // Window animation checks run only for normal additions, not for put-on ones.
            CheckAnimationState(cd);

            // A frame is yielded per addition only when a progress printer is given; without one
            // all additions happen in the same frame.
            if (print != null) {
                print.Output((float)count / (float)TotalCount); 
                ++count;
                yield return null;
            }
        }

        // Put-on resets and additions come after all normal additions.
        for (int index = 0; index < ResetPutOnItems.Count; ++index) {
            CDFieldObject cd = ResetPutOnItems[index];
            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cd.FieldObject_UniqueKey, cd);
        }

        for (int index = 0; index < AddPutOnItems.Count; ++index) {
            CDFieldObject cd = AddPutOnItems[index];
            RsPlacementObject findObj = FindInUniqueKeyZeroList(cd);
            if (findObj != null) {
                UniqueKeyZeroFieldObjectList.Remove(findObj);
                ObjectManager.instance.ApplyContextDataByClientKey(findObj.contextData.FieldObject_ClientKey, cd);
            } else {
                ObjectManager.instance.AddFurniture(cd);
            }

            if (print != null) {
                print.Output((float)count / (float)TotalCount); 
                ++count;
                yield return null;
            }
        }

        // Key-zero objects that no addition reused are removed here.
        for (int index = 0; index < UniqueKeyZeroFieldObjectList.Count; ++index) {
            RsPlacementObject obj = UniqueKeyZeroFieldObjectList[index];
            ObjectManager.instance.RemoveFurniture(obj);
        }

        // Collect farms are processed only after the normal and put-on objects.
        enumerator = RemoveCollectFarmDic.GetEnumerator();
        while (enumerator.MoveNext()) {
            ObjectManager.instance.RemoveFurniture((RsPlacementObject)enumerator.Value);
        }

        // Same dirty-coordinate check as normal resets, without the dynamic-object backup.
        for (int index = 0; index < ResetCollectFarms.Count; ++index) {
            CDFieldObject cd = ResetCollectFarms[index];
            RsPlacementObject PlacementObj = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cd.FieldObject_UniqueKey);
            if (PlacementObj != null) {
                if (PlacementObj.MyCoord.x != cd.baseTileCoord_X ||
                    PlacementObj.MyCoord.y != cd.baseTileCoord_Y ||
                    PlacementObj.IsFlip != cd.isFlip) {
                    IsDirtyCoord = true;
                }
            }

            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cd.FieldObject_UniqueKey, cd);
        }

        for (int index = 0; index < AddCollectFarms.Count; ++index) {
            CDFieldObject cd = AddCollectFarms[index];
            ObjectManager.instance.AddFurniture(cd);
        }

        // A true result means at least one gather-farm type was given new tiles, which forces the
        // depth pass.
        if (CollectFarmPosSetting() == true) {
            IsDirtyCoord = true;
        }

        ObjectManager.instance.SettingCollectFarmsVisible(CurrentField, CurrentTileMgr);

        CurrentTileMgr.UpdateZoneVisible();

        bool isEditMode = (SettingOption & eRsSettingFieldOption.IsEditMode) == eRsSettingFieldOption.IsEditMode;
        bool isFriendVisit = (SettingOption & eRsSettingFieldOption.FriendVisit) == eRsSettingFieldOption.FriendVisit;

        // Most balloon setters get true in edit mode or on a friend visit; the friend-visit and
        // market balloons get only the friend-visit flag.
        if (RsUIPanelFieldBalloon.Get != null) {
            RsUIPanelFieldBalloon.Get.SettingZoneOpenBalloon(CurrentTileMgr, CurrentField, (isEditMode || isFriendVisit));
            RsUIPanelFieldBalloon.Get.SettingFarmingBalloon(CurrentField, (isEditMode || isFriendVisit));
            RsUIPanelFieldBalloon.Get.SettingUILinkBalloon((isEditMode || isFriendVisit));
            RsUIPanelFieldBalloon.Get.SettingUpgradeObjectBalloon((isEditMode || isFriendVisit));
            RsUIPanelFieldBalloon.Get.SettingFriendVisitBalloon(CurrentField, isFriendVisit);
            RsUIPanelFieldBalloon.Get.SettingMarketBalloon(CurrentField, isFriendVisit);
        }

        // The post box is refreshed only outside edit mode in the player's own home. Otherwise its
        // new-post state is cleared and PostBoxObjectState is called with true and null.
        if (!isEditMode &&
            !ObjectManager.instance.isFriendHome) {
            RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        } else {
            RsGlobalUserMgr.Get.MyData.PostBox.NewPostState(false);
            RsGlobalUserMgr.Get.MyData.PostBox.PostBoxObjectState(true, null);
        }

        CurrentTileMgr.UpdateChildChar_TileCoord();
        yield return new WaitForEndOfFrame();

        // 이렇게 세팅해줄 때는 CharObj가 아직 Visible상태가 아니라, 세팅을 하지 않고, 1Frame 기다리도록 한다.
        yield return new WaitForEndOfFrame();

        // Walkable tiles are computed only after all objects are placed and the child characters'
        // tiles are updated.
        CurrentTileMgr.SettingPathFinder_Walkables(isEditMode);

        // 플레이어 캐릭터는 여기서 이동시키고, 다른 Char는  Spawn사운드의 Flyweight의 State처리를 위해 RsUIMode에서 한다.
        RsGlobalUserMgr.Get.SettingRoomCharPosition(SettingOption, PrevCharCoord);

        // Depth is recalculated only when something was added, a put-on object was reset, a
        // coordinate changed, or the character is set for the first time. Resets of unmoved normal
        // objects and collect farms alone skip it.
        bool isCharFirstSet = (SettingOption & eRsSettingFieldOption.CharIsFirstSet) == eRsSettingFieldOption.CharIsFirstSet;
        if (AddCollectFarms.Count > 0 ||
            AddNormalItems.Count > 0 ||
            AddPutOnItems.Count > 0 ||
            ResetPutOnItems.Count > 0 ||
            IsDirtyCoord == true ||
            isCharFirstSet == true) {
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Background | RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind, "RsTask_SettingRoom");
        }

        yield return new WaitForEndOfFrame();

        // On a friend visit, friend avatars and NPCs are despawned only after the field is fully
        // set.
        if (isFriendVisit == true &&
            RsFriendAvatarManager.GET != null) {
            RsFriendAvatarManager.GET.DespawnAllImmediate();
        }

        if (isFriendVisit == true &&
            RsNPCManager.Get != null) {
            RsNPCManager.Get.DespawnEveryNPC();
        }

        yield return new WaitForEndOfFrame();
    }

    /* CollectFarm 새로 추가하거나, 씨를 심었으나 갯수가 늘어나면, Coord 세팅을 해줘야함. (ResetCollectFarm,AddCollectFarm중에서) */
    private bool CollectFarmPosSetting() {
        // Looks at every field object flagged CollectFarm_Need_PosSetting. Complete farms are
        // grouped by GatherFarmType for fresh tiles. A farm in any other state except the two
        // client-harvest states is moved to RealEndCoord minus one on each axis and keeps its
        // flag, so (30, 20) gives (29, 19).
        RsFieldTileMgr CurrentTileMgr = RsFieldTileMgr.Get;
        List<CDFieldObject> FieldObjectList = CurrentField.FieldObjectList;

        Dictionary<Type_GatherFarmType, List<CDFieldObject>> collectFarmTypeDic = new Dictionary<Type_GatherFarmType, List<CDFieldObject>>();

        foreach (CDFieldObject cd in FieldObjectList) {
            if ((cd.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting) {
                // cd.CurrentFarm is dereferenced without a null check for every flagged object.
                if (cd.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete) {
                    DBC_FarmData FarmData = cd.CurrentFarm.FarmData;
                    if (FarmData != null) {
                        List<CDFieldObject> collectFarmList = null;
                        if (!collectFarmTypeDic.TryGetValue(cd.CurrentFarm.FarmData.GatherFarmType, out collectFarmList)) {
                            collectFarmList = new List<CDFieldObject>();
                            collectFarmTypeDic.Add(cd.CurrentFarm.FarmData.GatherFarmType, collectFarmList);
                        }

                        collectFarmList.Add(cd);
                    } else {
                        RsDebug.LogWarning(eRsDebug.Field, "RsTask_SettingField.CollectFarm's FarmData is null. [ Item_ID = {0} ]", cd.Item_ID);
                    }
                } else {
                    if (cd.CurrentFarm.CurrentStatus != CDFarm.eStatus.HarvestByClientStart &&
                        cd.CurrentFarm.CurrentStatus != CDFarm.eStatus.HarvestByClientEnd) {
                        // Seed 상태의 경우는 해금에 의해 PosSetting이 필요하다. 그래서 여기로 그냥 통과하도록 한다.
                        cd.baseTileCoord_X = CurrentTileMgr.RealEndCoord.x - 1;
                        cd.baseTileCoord_Y = CurrentTileMgr.RealEndCoord.y - 1;
                        ObjectManager.instance.ApplyContextDataByClientKey(cd.FieldObject_ClientKey, cd);
                    }
                }
            }
        }

        // Returns false when no complete farm needs tiles, even if farms were moved above, so
        // those moves alone do not force a depth pass.
        if (collectFarmTypeDic.Count == 0) {
            // Normal해서 바로 리턴
            return false;
        }

        // 채집작물이 있으면..
        CurrentTileMgr.CalculateStatusByArea(false);
        // Together with the area pass above, this refreshes tile status before new gather-farm
        // tiles are requested.
        CurrentTileMgr.CalculateStatusByFieldObject(false);

        System.Collections.IDictionaryEnumerator enumerator = collectFarmTypeDic.GetEnumerator();
        while (enumerator.MoveNext()) {
            Type_GatherFarmType gatherFarmType = (Type_GatherFarmType)enumerator.Key;
            List<CDFieldObject> collectFarmList = enumerator.Value as List<CDFieldObject>;

            // One tile is requested per farm of this type, and tiles are paired with farms in list
            // order. The flag is cleared, and data reapplied, only for farms that received a tile.
            List<TileCoord> tileCoords = CurrentTileMgr.GetNewGatherFarmTileCoords(gatherFarmType, collectFarmList.Count);
            {
                System.Collections.IEnumerator enumerator2 = collectFarmList.GetEnumerator();
                int index = 0;
                foreach (TileCoord newCoord in tileCoords) {
                    enumerator2.MoveNext();
                    CDFieldObject cd = (enumerator2.Current as CDFieldObject);
                    if (cd != null) {
                        cd.baseTileCoord_X = newCoord.x;
                        cd.baseTileCoord_Y = newCoord.y;
                        // Clearing the flag keeps the next call from moving this farm again.
                        cd.ClientStatus = (cd.ClientStatus & (~CDFieldObject.eStatus.CollectFarm_Need_PosSetting));

                        ObjectManager.instance.ApplyContextDataByClientKey(cd.FieldObject_ClientKey, cd);
                    }

                    ++index;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Runs the shop NPC, request board and market checks against the scene object with this data's
    /// client key; each check returns early on null data or a missing object.
    /// </summary>
    private void CheckAnimationState(CDFieldObject cdFieldObject) {
        CheckShopNpcState(cdFieldObject);
        CheckRequestBoardState(cdFieldObject);

        CheckMarketState(cdFieldObject);
    }

    private void CheckMarketState(CDFieldObject cdFieldObject)
    {
        if (cdFieldObject == null)
        {
            return;
        }

        RsPlacementObject PlacementObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
        if (PlacementObj != null)
        {
            // Every placed addition is passed to the market window.
            RsUIMode.WindowMarketMain.CheckChangeAnimObject(PlacementObj);
        }
    }

    private void CheckShopNpcState(CDFieldObject cdFieldObject) {
        if(cdFieldObject == null) {
            return;
        }

        RsPlacementObject PlacementObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
        if(PlacementObj != null) {
            // Only an object whose child RsFieldActionCtrl begins a UI mode named after Shop_NPC
            // is handed to the shop NPC window; the mode is compared as a string against the enum
            // name.
            RsFieldActionCtrl actionCtrl = PlacementObj.GetComponentInChildren<RsFieldActionCtrl>();
            if (actionCtrl != null &&
                actionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode &&
                actionCtrl.UIMode == eRsUIMode.Shop_NPC.ToString()) {
                RsUIMode.WindowShopNpc.SetShopNpcAnimObject(PlacementObj);
            }
        }
    }

    private void CheckRequestBoardState(CDFieldObject cdFieldObject) {
        if (cdFieldObject == null) {
            return;
        }

        RsPlacementObject PlacementObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
        if (PlacementObj != null) {
            RsFieldActionCtrl actionCtrl = PlacementObj.GetComponentInChildren<RsFieldActionCtrl>();
            if (actionCtrl != null &&
                actionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode &&
                actionCtrl.UIMode == eRsUIMode.Request.ToString()) {
                // The board object is stored before ChangeAnimObject is called.
                RsUIMode.WindowRequestMain.RequestBoardObject = PlacementObj;
                RsUIMode.WindowRequestMain.ChangeAnimObject();
            }
        }
    }

    public override string DebugString() {
        return string.Format("RsTask_SettingRoom()");
    }
}
