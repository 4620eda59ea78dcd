/*
 * Keeps the client-side state of one field: its placed objects in FieldObjectDic, keyed by client
 * key, and its zones in ZoneDic, keyed by zone id. The state is built from one of two server
 * shapes: an RsDBField packet, or UserField, UserZone and UserFieldObject lists. After that, the
 * SetByModifiedInfo, UpdateByOpenZone and skin methods change it piece by piece. Each path that
 * adds or removes objects through SetByDB or SetByModifiedInfo ends with SettingParent, which
 * derives every Parent_ClientKey from the stored Parent_UniqueKey. Lookups by unique key scan
 * every object, while lookups by client key are dictionary hits. UpdateZoneData pushes each zone's
 * floor and wall skins to the tile areas, and CalculateDecoPoint sums decoration points and tile
 * counts over unlocked objects and opened zones.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext {

    public class CDField: EZData.Context
    {
        /// <summary>
        /// Cached table row for the current Field_ID, filled lazily by FieldData.
        /// </summary>
        private DBC_FieldList           dbcFieldList;
     
        /// <summary>
        /// Display name starting from a fixed string; no other code in this class writes it.
        /// </summary>
        public  string                  FieldName = "공방";

        /// <summary>
        /// Backing store for Field_ID; every read and write goes through its Get and Set.
        /// </summary>
        private SafeInt m_Field_ID = new SafeInt();

        /// <summary>
        /// Holds regular field objects and collect farms in the same map, keyed by
        /// FieldObject_ClientKey. Their server unique keys are found only by scanning the values.
        /// </summary>
        public Dictionary<long, CDFieldObject>         FieldObjectDic = new Dictionary<long, CDFieldObject>();
        /// <summary>
        /// One CDZone per zone id. It also holds zones created locally in the Closed state for ids
        /// the table lists but the server did not send.
        /// </summary>
        public Dictionary<int, CDZone>                 ZoneDic = new Dictionary<int,CDZone>();

        #region Properties
        
        #region int Field_ID           => property
        public int Field_ID
        {
            // Field_ID is read by GetZoneList, GetZone creation, FieldData and the fieldId filter
            // in SetByModifiedInfo, so set it before any of those.
            get { return m_Field_ID.Get(); }
            set { m_Field_ID.Set(value); }
        }
        #endregion

        #region DBC_FieldList FieldData    => property
        /// <summary>
        /// 공방 정보
        /// </summary>
        public DBC_FieldList FieldData
        {
            get
            {
                // Reloads the row when the cached one belongs to another field. For example, after
                // Field_ID changes from 1 to 2, the next read fetches row 2. If GetData returns
                // null, the lookup is repeated on every read.
                if (null == dbcFieldList || dbcFieldList.FieldId != Field_ID)
                {
                    dbcFieldList = DBC_FieldList.GetData(Field_ID);
                }
                return dbcFieldList;
            }
        }
        #endregion

        #region List<CDFieldObject> FieldObjectList    => property
        /// <summary>
        /// 공방의 모든 오브젝트
        /// </summary>
        public List<CDFieldObject> FieldObjectList
        {
            // Builds a new list on every read, so a caller may add or remove dictionary entries
            // while walking the result; repeated reads each allocate.
            get { return FieldObjectDic.Values.ToList<CDFieldObject>(); }
        }
        #endregion

        #region List<CDZone> ZoneList    => property
        /// <summary>
        /// 공방의 모든 구역 정보
        /// </summary>
        public List<CDZone> ZoneList
        {
            // Also a fresh copy on each read, in the dictionary's enumeration order.
            get { return ZoneDic.Values.ToList<CDZone>(); }
        }
        #endregion
        #endregion

        // ------------------------------------------------------------------------------
        // CDField
        // ------------------------------------------------------------------------------
        #region CDField => Constructor
        public CDField() : base()
        {
        }
        #endregion

        #region void Clear()
        /// <summary>
        /// Empties both maps but leaves Field_ID and the cached table row in place.
        /// </summary>
        public virtual void Clear()
        {
            FieldObjectDic.Clear();
            ZoneDic.Clear();
        }
        #endregion

        #region Serializing - void SetByDB(RsDBField dbField)
        public void SetByDB(RsDBField dbField)
        {
            // Copies the packet's matching members onto this instance first; Field_ID, as it
            // stands after this copy, drives the zone table lookup further down.
            RsNetFunction.CopyTo(this, dbField);
            
            //필드 오브젝트
            FieldObjectDic.Clear();
            // Objects are rebuilt from scratch, so entries missing from the packet disappear. Each
            // entry is added with locked zone 0, and a duplicate unique key is logged and dropped.
            var rsObjectDic = dbField.FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (rsObjectDic.MoveNext())
            {
                var dbObject = rsObjectDic.Value as RsDBFieldObject;
                AddFieldObject(dbObject, 0);
            }

            // 수집형 파밍
            var collectIter = dbField.CollectFarmDic.GetEnumerator() as IDictionaryEnumerator;
            // Collect farms are not cleared separately, because they live in FieldObjectDic, which
            // was just emptied. A farm whose unique key matches an object already added is
            // rejected by AddCollectFarm.
            while (collectIter.MoveNext())
            {
                var dbCollectFarm = collectIter.Value as RsDBCollectFarm;
                AddCollectFarm(dbCollectFarm);
            }

            //구역정보
            ZoneDic.Clear();
            // Zones are reset after the objects are loaded; the two steps do not depend on each
            // other.
            var rsZoneDic = dbField.ZoneDic.GetEnumerator() as IDictionaryEnumerator;
            while (rsZoneDic.MoveNext())
            {
                var dbZone = rsZoneDic.Value as RsDBZone;
                var cdZone = new CDZone();
                cdZone.SetByDB(dbZone);
                // The zone is stored before its skins are filled; the skins are copied only when
                // the packet carries them, otherwise they stay as the zone's SetByDB left them.
                ZoneDic[dbZone.Zone_ID] = cdZone;
                if (null != dbZone.Skin_Floor)
                {
                    cdZone.Skin_Floor.SetByDB(dbZone.Skin_Floor);
                }
                if (null != dbZone.Skin_Wall)
                {
                    cdZone.Skin_Wall.SetByDB(dbZone.Skin_Wall);
                }
            }

            // Adds every zone the table lists for this field that the server did not send, so that
            // ZoneDic covers the full layout. Example: the server sent zones 1 and 2 and the table
            // lists 1, 2 and 3, so zone 3 is added as Closed.
            var dbcDic = RsNetGameData.Get.GetZoneList(Field_ID);    //기획서로 정리된 존아이디
            var iter = (null != dbcDic) ? dbcDic.GetEnumerator() as IDictionaryEnumerator : null;
            while (null != iter && iter.MoveNext())
            {
                var dbcZone = iter.Value as DBC_ZoneList;
                // With bMake set to true, GetZone creates and stores a missing zone as Closed with
                // this Field_ID.
                var cdZone = GetZone(dbcZone.ZoneId, true);
                if (null == cdZone)
                {
                    cdZone = new CDZone();
                    cdZone.Zone_ID = dbcZone.ZoneId;
                    cdZone.ZoneState = eRsZoneState.Closed;
                    ZoneDic[dbcZone.ZoneId] = cdZone;
                }
            }
            // Runs last, so parent client keys resolve against the complete object set.
            SettingParent();
        }
        #endregion

        #region Serializing - void SetByDB(UserField fieldVO, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList)
        /// <summary>
        /// Builds the field from the separate user records: zones first, then table zones filled
        /// in, then objects. Unlike the packet path, collect farms are not loaded here.
        /// </summary>
        public void SetByDB(UserField fieldVO, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList)
        {
            // Must be set before GetZoneList and GetZone(…, true), which read Field_ID.
            Field_ID = fieldVO.fieldId;

            // 구역정보
            ZoneDic.Clear();
            // A zoneId that appears twice keeps the last record, because the indexer overwrites.
            foreach (var zoneVO in zoneVOList)
            {
                var cdZone = new CDZone();
                cdZone.SetByDB(zoneVO);
                ZoneDic[zoneVO.zoneId] = cdZone;
            }

            var zones = RsNetGameData.Get.GetZoneList(Field_ID);    //기획서로 정리된 존아이디
            if (null != zones)
            {
                var iter = zones.GetEnumerator() as IDictionaryEnumerator;
                while (iter.MoveNext())
                {
                    var zoneList = iter.Value as DBC_ZoneList;
                    // Called only for its side effect: a table zone missing from the user records
                    // is created as Closed.
                    GetZone(zoneList.ZoneId, true);
                }
            }

            // 필드 오브젝트
            FieldObjectDic.Clear();
            foreach (var fieldObjectVO in fieldObjectVOList)
            {
                // AddFieldObject rejects null entries, duplicate ids and item ids that have no
                // DBC_ItemData row, and logs each rejection. The loop still carries on with the
                // remaining entries.
                AddFieldObject(fieldObjectVO);
            }

            // Links parents only after every object exists, since a child can come before its
            // parent in the list.
            SettingParent();
        }
        #endregion

        #region void ClearFoodInfo()
        /// <summary>
        /// Clears food info on every object in the field; entries that are not CDFieldObject are
        /// skipped.
        /// </summary>
        public void ClearFoodInfo()
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                if (null != fieldObject)
                {
                    fieldObject.ClearFoodInfo();
                }
            }
        }
        #endregion

        #region void SetFoodInfo(List<UserFoodTableEx> foodInfos)
        /// <summary>
        /// Matches each food entry to an object by userFieldObjectId and removes matched entries
        /// from the caller's list. Example: three entries, two of which belong to objects here,
        /// leave the list holding one entry.
        /// </summary>
        public void SetFoodInfo(List<UserFoodTableEx> foodInfos)
        {
            if (null == foodInfos)
            {
                // A null list returns at once, without clearing the food info already on the
                // objects.
                return;
            }

            // Clears everything first, so objects with no entry in the list end up with no food
            // info.
            ClearFoodInfo();

            // Removal is deferred, because removing from a List during its own foreach throws
            // InvalidOperationException.
            var removeList = new List<UserFoodTableEx>();
            foreach (var foodTableEx in foodInfos)
            {
                var fieldObject = GetFieldObjectByFieldObjectUniqueKey(foodTableEx.userFieldObjectId);
                if (null != fieldObject)
                {
                    fieldObject.SetFoodInfo(foodTableEx);
                    removeList.Add(foodTableEx);
                }
            }

            foreach (var remove in removeList)
            {
                foodInfos.Remove(remove);
            }
        }
        #endregion

        #region void SettingParent()
        /// <summary>
        /// Parent_UniqueKey is the stored link, and Parent_ClientKey is derived from it here. Each
        /// pass does a linear unique-key search per child, so the cost grows with the square of the
        /// object count.
        /// </summary>
        public void SettingParent()
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                // Only positive unique keys count as a parent link; zero or negative keys clear
                // the client key.
                if (fieldObject.Parent_UniqueKey > 0)
                {
                    var parent = GetFieldObjectByFieldObjectUniqueKey(fieldObject.Parent_UniqueKey);
                    if (null != parent)
                    {
                        // Points the child at the parent's current client key, which is the key
                        // GetChildFieldObject and GetFieldObjectByClientKey compare against.
                        fieldObject.Parent_ClientKey = parent.FieldObject_ClientKey;
                    }
                    else
                    {
                        var itemData = fieldObject.ItemData;
                        if (null != itemData)
                        {
                            RsDebug.LogWarning(eRsDebug.Field, "CDField.Parent Setting failed!!! Item_Name={0}", itemData.Name);
                        }
                        // The parent is gone, for example removed by unique key earlier in the
                        // same update. The child is detached with a warning rather than left
                        // pointing at a stale client key.
                        fieldObject.Parent_ClientKey = 0;
                    }
                }
                else
                {
                    fieldObject.Parent_ClientKey = 0;
                }
            }      
        }
        #endregion

        #region void SetByModifiedInfo(RsPacketFieldModifiedInfo modifiedInfo)
        /// <summary>
        /// Applies a packet delta in a fixed order: object updates, object removals, collect farm
        /// updates, collect farm removals, then a single SettingParent over the result.
        /// </summary>
        public void SetByModifiedInfo(RsPacketFieldModifiedInfo modifiedInfo)
        {
            var updateIter = modifiedInfo.UpdateFieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (updateIter.MoveNext())
            {
                var updateInfo = updateIter.Value as RsDBFieldObject;
                var cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(updateInfo.FieldObject_UniqueKey);
                if (null != cdFieldObject)
                {
                    // An existing object is overwritten in place, so its client key and dictionary
                    // slot stay the same.
                    cdFieldObject.SetByDB(updateInfo);
                }
                else
                {
                    // An update for an unknown unique key is treated as an addition, with locked
                    // zone 0.
                    AddFieldObject(updateInfo, 0);
                }
            }

            foreach (var removeInfo in modifiedInfo.RemoveFieldObjectList)
            {
                // A key that is not present is logged as an error, because isLogError keeps its
                // default of true.
                RemoveFieldObjectByFieldObjectUniqueKey(removeInfo);
            }

            // 수집형 파밍
            updateIter = modifiedInfo.UpdateCollectFarmDic.GetEnumerator() as IDictionaryEnumerator;
            while (updateIter.MoveNext())
            {
                var updateInfo = updateIter.Value as RsDBCollectFarm;
                var cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(updateInfo.CollectFarm_UniqueKey);
                if (null != cdFieldObject)
                {
                    // Existing farms are refreshed with the flag false, while newly added farms go
                    // through AddCollectFarm, which passes true.
                    cdFieldObject.SetByDB(updateInfo, false);
                }
                else
                {
                    AddCollectFarm(updateInfo);
                }
            }

            foreach (var removeInfo in modifiedInfo.RemoveCollectFarmList)
            {
                // Collect farm removals use the same unique-key removal as objects, since both
                // share FieldObjectDic.
                RemoveFieldObjectByFieldObjectUniqueKey(removeInfo);
            }

            SettingParent();
        }
        #endregion

        #region void SetByModifiedInfo(ModifiedInfo<long, UserFieldObject> modifiedInfo)
        /// <summary>
        /// Unwraps the added, updated and removed members and forwards them; a null argument only
        /// logs a warning and changes nothing.
        /// </summary>
        public void SetByModifiedInfo(ModifiedInfo<long, UserFieldObject> modifiedInfo)
        {
            if (null != modifiedInfo)
            {
                SetByModifiedInfo(modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed);
            }
            else
            {
                RsDebug.LogWarning(eRsDebug.Field, "CDField::SetByModifiedInfo [ modifiedInfo is null. ]");
            }
        }
        #endregion

        #region void SetByModifiedInfo(Dictionary<long, UserFieldObject> addedDic, Dictionary<long, UserFieldObject> updatedDic, List<long> removed)
        /// <summary>
        /// Turns the two dictionaries into lists of their values. A null dictionary stays a null
        /// list, which the list overload skips.
        /// </summary>
        public void SetByModifiedInfo(Dictionary<long, UserFieldObject> addedDic, Dictionary<long, UserFieldObject> updatedDic, List<long> removed)
        {
			List<UserFieldObject> added = null;
            List<UserFieldObject> updated = null;

            if (null != addedDic)
            {
                added = addedDic.Values.ToList<UserFieldObject>();
            }

            if (null != updatedDic)
            {
                updated = updatedDic.Values.ToList<UserFieldObject>();
            }

            SetByModifiedInfo(added, updated, removed);
        }
        #endregion

        #region void SetByModifiedInfo(List<UserFieldObject> added, List<UserFieldObject> updated, List<long> removed)
		/// <summary>
		/// Added and updated records that belong to another field are ignored, while removals are
		/// applied by unique key with no field check. Example: with Field_ID 3, an added record
		/// with fieldId 5 is skipped.
		/// </summary>
		public void SetByModifiedInfo(List<UserFieldObject> added, List<UserFieldObject> updated, List<long> removed)
        {
			if (null != added)
			{
				foreach (var inFieldObject in added)
				{
					if (inFieldObject.fieldId != Field_ID)
					{
						continue;
					}

					// Failures such as a duplicate id or missing item data are logged inside
					// AddFieldObject, and the loop continues.
					AddFieldObject(inFieldObject);
				}
			}

			if (null != updated)
			{
				foreach (var inFieldObject in updated)
				{
					if (inFieldObject.fieldId != Field_ID)
					{
						continue;
					}
					// Unlike the packet overload, an update whose id is not present is dropped
					// rather than added.
					CDFieldObject cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(inFieldObject.id);
					if (null != cdFieldObject)
					{
						cdFieldObject.SetByDB(inFieldObject, true);
					}
				}
			}

            if (null != removed)
            {
                foreach (var inFieldObjectUniqueKey in removed)
                {
                    // Missing keys are logged as errors but do not stop the remaining removals.
                    RemoveFieldObjectByFieldObjectUniqueKey(inFieldObjectUniqueKey);
                }
            }

            // Re-links parents once after all three steps, so an object added in the same delta
            // can serve as a parent.
            SettingParent();
        }
        #endregion

        #region CDFieldObject GetFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        /// <summary>
        /// The dictionary is keyed by client key, so a unique-key lookup walks every value and
        /// returns the first match, or null when none matches.
        /// </summary>
        public CDFieldObject GetFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.FieldObject_UniqueKey == uniqueKey)
                {
                    return fieldObject;
                }
            }
            return null;
        }
        #endregion

        #region CDFieldObject GetFieldObjectByClientKey(long clientKey)
        /// <summary>
        /// TryGetValue sets result to null when the key is absent, so a missing key returns null.
        /// </summary>
        public CDFieldObject GetFieldObjectByClientKey(long clientKey)
        {
            CDFieldObject result;
            FieldObjectDic.TryGetValue(clientKey, out result);
            return result;
        }
        #endregion

        #region CDFieldObject GetFieldObjectsByUILinked(Ref_UiLinkType UiLinkType)
        /// <summary>
        /// Returns the first object in dictionary enumeration order whose item has the given link
        /// type; when several match, which one comes back depends on insertion and removal history.
        /// </summary>
        public CDFieldObject GetFieldObjectsByUILinkeType(Ref_UiLinkType UiLinkType)
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.ItemData.UiLinkType == UiLinkType)
                {
                    return fieldObject;
                }
            }
            return null;
        }
        #endregion

        #region void FindFieldObjectsByItemID(int itemID, ref List<CDFieldObject> resultList)
        /// <summary>
        /// Appends matches to the caller's list without clearing it first, so repeated calls add up
        /// results.
        /// </summary>
        public void FindFieldObjectsByItemID(int itemID, ref List<CDFieldObject> resultList)
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.Item_ID == itemID)
                {
                    resultList.Add(fieldObject);
                }
            }
        }
        #endregion

        #region bool IsHaveFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        /// <summary>
        /// The same linear scan as the unique-key getter, kept as a yes or no check; every add path
        /// calls it to refuse duplicates.
        /// </summary>
        public bool IsHaveFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                var fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.FieldObject_UniqueKey == uniqueKey)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region List<CDFieldObject> GetFieldObjectsByItemId(int ItemId)
        /// <summary>
        /// Like FindFieldObjectsByItemID, but it returns a new list each time, which is empty when
        /// nothing matches.
        /// </summary>
        public List<CDFieldObject> GetFieldObjectsByItemId(int ItemId)
        {
            List<CDFieldObject> result = new List<CDFieldObject>();

            IDictionaryEnumerator iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDFieldObject fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.Item_ID == ItemId)
                {
                    result.Add(fieldObject);
                }
            }
            return result;
        }
        #endregion

        #region List<CDFieldObject> GetFieldObjectsByItemGroupId(int ItemGroupId)
        /// <summary>
        /// Matches on the group id taken from each object's item data rather than on the item id.
        /// </summary>
        public List<CDFieldObject> GetFieldObjectsByItemGroupId(int ItemGroupId)
        {
            List<CDFieldObject> result = new List<CDFieldObject>();

            IDictionaryEnumerator iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDFieldObject fieldObject = iterator.Value as CDFieldObject;
                if (fieldObject.ItemData.ItemGroupId == ItemGroupId)
                {
                    result.Add(fieldObject);
                }
            }
            return result;
        }
        #endregion

        #region bool IsHaveFieldObjectByClientKey(long clientKey)
        /// <summary>
        /// A direct dictionary check, unlike the unique-key check, which scans.
        /// </summary>
        public bool IsHaveFieldObjectByClientKey(long clientKey)
        {
            return FieldObjectDic.ContainsKey(clientKey);
        }
        #endregion

        #region bool AddFieldObject(RsDBFieldObject dbFieldObject, int lockedZoneID)
        /// <summary>
        /// Rejects a second object with the same server unique key. The dictionary key is the
        /// client key read after SetByDB, and Dictionary.Add throws ArgumentException if that
        /// client key is already present.
        /// </summary>
        public bool AddFieldObject(RsDBFieldObject dbFieldObject, int lockedZoneID)
        {
            if (IsHaveFieldObjectByFieldObjectUniqueKey(dbFieldObject.FieldObject_UniqueKey))
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.AddFieldObject Error!!! Duplication UniqueKey = {0}!!! dbFieldObject.Item_ID={1}", dbFieldObject.FieldObject_UniqueKey, dbFieldObject.Item_ID);
                return false;
            }

            CDFieldObject cdFieldObject = new CDFieldObject();
            cdFieldObject.SetByDB(dbFieldObject);
            // A positive locked zone makes CalculateDecoPoint skip the object; every call in this
            // class passes 0.
            cdFieldObject.LockedZone_ID = lockedZoneID;
            FieldObjectDic.Add(cdFieldObject.FieldObject_ClientKey, cdFieldObject);
            return true;
        }
        #endregion 

        #region bool AddFieldObject(UserFieldObject fieldObjectVO)
        public bool AddFieldObject(UserFieldObject fieldObjectVO)
        {
            if (null == fieldObjectVO)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.AddFieldObject Error!!! fieldObjectVO is null.");
                return false;
            }

            if (IsHaveFieldObjectByFieldObjectUniqueKey(fieldObjectVO.id))
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.AddFieldObject Error!!! Duplication fieldObjectVO.id = {0}!!! fieldObjectVO.itemId={1}", fieldObjectVO.id, fieldObjectVO.itemId);
                return false;
            }

            // The item must exist in the item table; without a row the object is refused before
            // anything is created.
            var dbcItemData = DBC_ItemData.GetData(fieldObjectVO.itemId);
            if (null == dbcItemData)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.AddFieldObject Error!!! fieldObjectVO.id = {0}, fieldObjectVO.itemId={1}, DBC_ItemData is null.", fieldObjectVO.id, fieldObjectVO.itemId);
                return false;
            }

            CDFieldObject cdFieldObject = new CDFieldObject();
            // Converts the record with the flag true, and LockedZone_ID is left at its default.
            cdFieldObject.SetByDB(fieldObjectVO, true);
            FieldObjectDic.Add(cdFieldObject.FieldObject_ClientKey, cdFieldObject);
            return true;
        }
        #endregion

        #region bool AddCollectFarm(RsDBCollectFarm dbCollectFarm)
        /// <summary>
        /// Collect farms become ordinary CDFieldObject entries, so the duplicate check compares
        /// their unique key against every object already in the field, farms included.
        /// </summary>
        public bool AddCollectFarm(RsDBCollectFarm dbCollectFarm)
        {
            if (IsHaveFieldObjectByFieldObjectUniqueKey(dbCollectFarm.CollectFarm_UniqueKey))
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.AddCollectFarm Error!!! Duplication UniqueKey = {0}!!! dbCollectFarm.Item_ID={1}", dbCollectFarm.CollectFarm_UniqueKey, dbCollectFarm.Item_ID);
                return false;
            }

            CDFieldObject cdFieldObject = new CDFieldObject();
            cdFieldObject.SetByDB(dbCollectFarm, true);
            FieldObjectDic.Add(cdFieldObject.FieldObject_ClientKey, cdFieldObject);
            return true;
        }
        #endregion

        #region CDFieldObject AddFieldObject(int Item_ID, long parentClientKey, bool isFlip, int parentCoordX, int parentCoordY)
        /// <summary>
        /// Creates an object placed locally at the given tile, with optional flip and parent, and
        /// returns it. A parent is linked only when parentClientKey resolves; otherwise both parent
        /// keys keep their defaults.
        /// </summary>
        public CDFieldObject AddFieldObject(int Item_ID, long parentClientKey, bool isFlip, int tileCoordX, int tileCoordY)
        {
            CDFieldObject cdParentFieldObject = GetFieldObjectByClientKey(parentClientKey);

            CDFieldObject cdFieldObject = new CDFieldObject();
            cdFieldObject.Item_ID = Item_ID;
            cdFieldObject.Field_ID = Field_ID;

            if (null != cdParentFieldObject)
            {
                cdFieldObject.Parent_ClientKey = parentClientKey;
                // Both parent keys are set together, so a later SettingParent resolves the
                // parent's unique key back to this same client key.
                cdFieldObject.Parent_UniqueKey = cdParentFieldObject.FieldObject_UniqueKey;
            }

            cdFieldObject.isFlip = isFlip;
            cdFieldObject.baseTileCoord_X = tileCoordX;
            cdFieldObject.baseTileCoord_Y = tileCoordY;

            // Item_ID is assigned above, before ItemData is read here. Eatable items start with
            // EatableCnt servings.
            if (true == cdFieldObject.ItemData.Eatable)
            {
                cdFieldObject.RemainCount = cdFieldObject.ItemData.EatableCnt;
            }
            else
            {
                // A non-eatable item gets a count only if it is base farming with a consume farm
                // type and a farm row exists. Example: LifeCnt 4 gives RemainCount 4. In any other
                // case the count keeps its default.
                if ((cdFieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming))
                {
                    if (cdFieldObject.ItemData.FarmType == Type_FarmType.CONSUMETYPE)
                    {
                        DBC_FarmData dbcFarmData = DBC_FarmData.GetData(cdFieldObject.ItemData.FarmId);
                        if (null != dbcFarmData)
                        {
                            cdFieldObject.RemainCount = dbcFarmData.LifeCnt;
                        }
                    }
                }
            }
            
            // The object is stored under whatever client key it holds at this point.
            FieldObjectDic.Add(cdFieldObject.FieldObject_ClientKey, cdFieldObject);
            return cdFieldObject;
        }
        #endregion

        #region bool RemoveFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        /// <summary>
        /// Finds the object by unique key and removes it by client key. Children are not removed;
        /// the next SettingParent detaches them, with a warning for each.
        /// </summary>
        public bool RemoveFieldObjectByFieldObjectUniqueKey(long uniqueKey, bool isLogError = true)
        {
            CDFieldObject cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(uniqueKey);
            if (null == cdFieldObject)
            {
                // Passing false lets callers probe for a removal without logging an error.
                if (true == isLogError)
                {
                    RsDebug.LogError(eRsDebug.Field, "CDField.RemoveFieldObjectByFieldObjectUniqueKey Error!!! Have no uniqueKey !!!  uniqueKey = {0}", uniqueKey);
                }
                
                return false;
            }
            FieldObjectDic.Remove(cdFieldObject.FieldObject_ClientKey);
            return true;
        }

        /// <summary>
        /// 지정 오브젝트의 자식들을 참조하여 리스트로 반환
        /// </summary>
        /// <param name="cdFieldObject"></param>
        public List<CDFieldObject> GetChildFieldObject(CDFieldObject cdFieldObject)
        {
            // Returns direct children only, matched by Parent_ClientKey, so the result depends on
            // SettingParent having run since the last change.
            List<CDFieldObject> list = new List<CDFieldObject>();

            IDictionaryEnumerator iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDFieldObject child = iterator.Value as CDFieldObject;
                // 부모의 ClientKey == child의 부모키
                if (null != child && child.Parent_ClientKey == cdFieldObject.FieldObject_ClientKey)
                {
                    list.Add(child);
                }
            }
            return list;
        }

        /// <summary>
        /// Removes by the object's client key. The result is true whenever the argument is
        /// non-null, even if that key was not in the dictionary.
        /// </summary>
        public bool RemoveFieldObject(CDFieldObject cdFieldObject)
        {
            if (null == cdFieldObject)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.RemoveFieldObject Error!!! cdFieldObject is null.");
                return false;
            }
            FieldObjectDic.Remove(cdFieldObject.FieldObject_ClientKey);
            return true;
        }

        #endregion

        #region CDZone GetZone(int zoneID, bool bMake)
        /// <summary>
        /// Without bMake, a missing zone returns null. With bMake, a Closed zone carrying this
        /// Field_ID is created, stored and returned.
        /// </summary>
        public CDZone GetZone(int zoneID, bool bMake = false)
        {
            CDZone zone = null;
            if (false == ZoneDic.TryGetValue(zoneID, out zone))
            {
                if (bMake)
                {
                    zone = new CDZone();
                    zone.Field_ID = Field_ID;
                    zone.Zone_ID = zoneID;
                    zone.ZoneState = eRsZoneState.Closed;
                    ZoneDic[zoneID] = zone;
                }
            }
            return zone;
        }
        #endregion

        #region bool IsLockZoneID(int zoneID)
        /// <summary>
        /// Locked means known and not Opened; a zone id that is not in ZoneDic counts as unlocked.
        /// </summary>
        public bool IsLockZoneID(int zoneID)
        {
            CDZone zone = GetZone(zoneID, false);  // 설치가능하더라도 unlock 처리를 해줘야함
            if (null != zone)
            {
                if (zone.ZoneState != eRsZoneState.Opened) 
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region void UpdateByOpenZone(RES_OPEN_ZONE res)
        /// <summary>
        /// Acts only on a known zone that is not yet Opened; both an unknown zone and one already
        /// open fall through to the error log.
        /// </summary>
        public void UpdateByOpenZone(RES_OPEN_ZONE res)
        {
            CDZone cdZone = GetZone(res.Zone_ID, false);
            if (null != cdZone
                && cdZone.ZoneState != eRsZoneState.Opened)
            {
                cdZone.ZoneState = eRsZoneState.Opened;
                if (cdZone.ZoneState == eRsZoneState.Opened)
                {
                    if (null != res.UnLockedFieldObjects)
                    {
                        // The unlocked objects are added with locked zone 0; entries whose unique
                        // key already exists are logged and skipped.
                        UpdateByUnLockFieldObjects(res.UnLockedFieldObjects);
                    }
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Field, "UpdateByFieldZoneOpen.Zone find failed !!! [ Zone_ID = {0} ]", res.Zone_ID);
            }
        }

        /// <summary>
        /// Creates the zone if needed and takes its state from the response. Objects are applied
        /// only when that state is Opened.
        /// </summary>
        public void UpdateByOpenZone(OpenZoneRes res)
        {
            CDZone cdZone = GetZone(res.zone.zoneId, true);
            cdZone.SetByDB(res.zone);

            if (cdZone.ZoneState == eRsZoneState.Opened)
            {
                if (null != res.fieldObjects)
                {
                    // Goes through the ModifiedInfo overload, so added and updated records from
                    // another field are ignored and parents are re-linked.
                    SetByModifiedInfo(res.fieldObjects);
                }
            }
        }

        /// <summary>
        /// Forces the zone open without any state check and adds the given objects. A null
        /// dictionary adds nothing, but SettingParent still runs.
        /// </summary>
        public void UpdateByOpenZone(int zoneId, Dictionary<long, UserFieldObject> unLockedFieldObjects)
        {
            CDZone cdZone = GetZone(zoneId, true);
            cdZone.ZoneState = eRsZoneState.Opened;

            SetByModifiedInfo(unLockedFieldObjects, null, null);
        }
        #endregion

        #region void UpdateByOpenZone(int zoneID, List<RsDBFieldObject> unLockedFieldObjects)
        /// <summary>
        /// The same guard as the RES_OPEN_ZONE overload, but it takes the zone id and the object
        /// list directly.
        /// </summary>
        public void UpdateByOpenZone(int zoneID, List<RsDBFieldObject> unLockedFieldObjects)
        {
            CDZone cdZone = GetZone(zoneID, false);
            if (null != cdZone
                && cdZone.ZoneState != eRsZoneState.Opened)
            {
                cdZone.ZoneState = eRsZoneState.Opened;
                if (cdZone.ZoneState == eRsZoneState.Opened)
                {
                    if (null != unLockedFieldObjects)
                    {
                        UpdateByUnLockFieldObjects(unLockedFieldObjects);
                    }
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Field, "UpdateByFieldZoneOpen.Zone find failed !!! [ Zone_ID = {0} ]", zoneID);
            }
        }
        #endregion

        #region void UpdateByUnLockFieldObjects(List<RsDBFieldObject> unlockedFieldObjects)
        /// <summary>
        /// Adds each unlocked object that is not already present; it does not re-link parents
        /// itself.
        /// </summary>
        public void UpdateByUnLockFieldObjects(List<RsDBFieldObject> unlockedFieldObjects)
        {
            if (null == unlockedFieldObjects)
            {
                return;
            }

            foreach (RsDBFieldObject dbFieldObject in unlockedFieldObjects)
            {
                CDFieldObject cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(dbFieldObject.FieldObject_UniqueKey);
                if (null != cdFieldObject)
                {
                    RsDebug.LogError(eRsDebug.Field, "FieldObjectUnLock.FieldObject already exist fieldObject!!! [ UniqueKey = {0}, DB_ItemID = {1}, CD_ItemID = {2} ]", dbFieldObject.FieldObject_UniqueKey, dbFieldObject.Item_ID, cdFieldObject.Item_ID);
                    continue;
                }
                
                AddFieldObject(dbFieldObject, 0);
            }
        }
        #endregion

        #region void UpdateByFarmingHarvestOne(RES_FARMING_HARVEST_ONE res)
        /// <summary>
        /// Applies the harvest result's field delta through the packet overload of
        /// SetByModifiedInfo.
        /// </summary>
        public void UpdateByFarmingHarvestOne(RES_FARMING_HARVEST res)
        {
            SetByModifiedInfo(res.FieldModifiedInfo);
        }
        #endregion

        #region void LateUpdateZoneOpenCondition()
        /// <summary>
        /// Lets every zone re-evaluate its open condition; null entries are skipped.
        /// </summary>
        public void LateUpdateZoneOpenCondition()
        {
            var iterator = ZoneDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDZone cdZone = iterator.Value as CDZone;
                if (null == cdZone)
                {
                    continue;
                }
                cdZone.LateUpdateZoneOpenCondition();
            }
        }
        #endregion

        #region void LateUpdateUpgradeObjectCondition()
        /// <summary>
        /// Asks every object to recompute its state.
        /// </summary>
        public void LateUpdateUpgradeObjectCondition()
        {
            var iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDFieldObject fieldObject = iterator.Value as CDFieldObject;
                fieldObject.SettingFieldObjectState();
            }
        }
        #endregion

        #region CalculateDecoPoint
        /// <summary>
        /// Adds to the caller's counters without resetting them, so callers zero them first.
        /// Decoration points and used tiles come from unlocked, non-ignored objects, and total
        /// tiles from opened zones only.
        /// </summary>
        public void CalculateDecoPoint(ref int currentDecoPointPlus, ref int currentDecoPointMinus, ref int currentTileCount, ref int totalTileCount, long[] ignoreFieldObjectClientKeys)
        {
            IDictionaryEnumerator iterator = FieldObjectDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDFieldObject fieldObject = iterator.Value as CDFieldObject;
                if (null == fieldObject)
                {
                    continue;
                }

                // A positive LockedZone_ID marks an object in a zone that is not yet unlocked; it
                // adds neither points nor tiles.
                if (fieldObject.LockedZone_ID > 0)
                {
                    continue; // 아직 미해금 구역
                }

                bool ignore = false;
                if (null != ignoreFieldObjectClientKeys)
                {
                    // A linear check against the ignore list, for example to leave out objects
                    // being moved; a null list ignores nothing.
                    for (int i = 0; i < ignoreFieldObjectClientKeys.Length; i++)
                    {
                        if (ignoreFieldObjectClientKeys[i] == fieldObject.FieldObject_ClientKey)
                        {
                            ignore = true;
                            break;
                        }
                    }
                }

                if (true == ignore)
                {
                    continue;
                }

                DBC_ItemData itemData = fieldObject.ItemData;
                if (null != itemData)
                {
                    // Only unplaced types and produce items other than collect farms count.
                    // Example: DecoPoint 5 with a 2x3 footprint adds 5 to plus and 6 tiles.
                    if (itemData.PlaceType == Type_ItemPlaceType.NONETYPE 
                    || (itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE && itemData.FarmType != Type_FarmType.COLLECTTYPE))      // 타일 배치 체크!!
                    {
                        if (itemData.DecoPoint > 0)
                        {
                            currentDecoPointPlus += itemData.DecoPoint;
                        }
                        else
                        {
                            // Zero and negative values land here. Example: -2 lowers minus by 2,
                            // and 0 changes nothing except the tile count.
                            currentDecoPointMinus += itemData.DecoPoint;
                        }
                        currentTileCount += itemData.PlaceWidth * itemData.PlaceHeight;
                    }
                }
            }

            iterator = ZoneDic.GetEnumerator() as IDictionaryEnumerator;
            while (iterator.MoveNext())
            {
                CDZone cdZone = iterator.Value as CDZone;
                if (null == cdZone)
                {
                    continue;
                }

                if (cdZone.ZoneState != eRsZoneState.Opened)
                {
                    continue;
                }

                // Total capacity is the sum of placeable tiles over every area row of each opened
                // zone; a zone with no rows adds nothing.
                List<DBC_ZoneAreaInfo> zoneAreaInfoList = (DBC_ZoneAreaInfo.GetAll(cdZone.Zone_ID));
                if (null != zoneAreaInfoList)
                {
                    foreach (DBC_ZoneAreaInfo zoneAreaInfo in zoneAreaInfoList)
                    {
                        totalTileCount += zoneAreaInfo.PlaceableTileCount;
                    }
                }
            }
        }
        #endregion

        #region GetSkinItem
        /// <summary>
        /// item always comes back non-null. On success it is the zone's current floor or wall skin,
        /// stamped with zoneId. An unknown zone or any other skin type returns false with a fresh
        /// empty item.
        /// </summary>
        public bool GetSkinItem(int zoneId, Type_ItemPlaceSkinType skinType, out CDSkinItem item)
        {
            item = new CDSkinItem();
            CDZone zone = GetZone(zoneId, false);
            if (null != zone)
            {
                if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    item = zone.Skin_Floor;
                    item.Zone_ID = zoneId;
                    return true;
                }
                else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    item = zone.Skin_Wall;
                    item.Zone_ID = zoneId;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region AddSkinItem
        /// <summary>
        /// The item's Item_ID decides between install and clear. A non-zero id replaces the
        /// matching slot with a new CDSkinItem filled by CopyTo. A zero id clears the slot named by
        /// item.placeSkinType, because no item data is available to read the type from.
        /// </summary>
        public bool AddSkinItem(CDSkinItem item)
        {            
            var zoneId = item.Zone_ID;
            var zone = GetZone(zoneId, false);

            // The zone is fetched without creation, so the skin is applied only to zones already
            // in ZoneDic.
            if (item.Item_ID != 0)
            {
                RsDebug.Log(eRsDebug.Field, "CDField-AddSkinItem : {0}", item.ToString());
                if (item.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor = new CDSkinItem();
                    RsNetFunction.CopyTo(zone.Skin_Floor, item);
                    return true;
                }
                else if (item.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall = new CDSkinItem();
                    RsNetFunction.CopyTo(zone.Skin_Wall, item);
                    return true;
                }
            }
            else
            {
                if (item.placeSkinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor.Clear();
                    return true;
                }
                else if (item.placeSkinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall.Clear();
                    return true;
                }
            }
            // Reached only for skin types other than floor and wall.
            return false;
        }
        #endregion

        #region RemoveSkinItem
        /// <summary>
        /// Resolves the slot from the item's data; a null item returns false.
        /// </summary>
        public bool RemoveSkinItem(CDSkinItem item)
        {
            if (item == null) return false;

            int zoneID = item.Zone_ID;
            return RemoveSkinItem(zoneID, item.ItemData.PlaceSkinType);
        }

        /// <summary>
        /// Replaces the slot with a new, cleared skin instead of clearing the old instance, so
        /// earlier references to the old skin keep their values. An unknown zone or any other type
        /// returns false.
        /// </summary>
        public bool RemoveSkinItem(int zoneID, Type_ItemPlaceSkinType placeType)
        {
            CDZone zone = GetZone(zoneID, false);
            if (null != zone)
            {
                if (placeType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor = new CDSkinItem();
                    zone.Skin_Floor.Clear();
                    return true;
                }
                else if (placeType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall = new CDSkinItem();
                    zone.Skin_Wall.Clear();
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Applies removals before updates, so a slot that is both removed and updated in one
        /// packet ends with the update.
        /// </summary>
        public void SetByZoneSkinModifiedInfo(RsPacketFieldModifiedInfo info)
        {
            for (int i = 0; i < info.RemoveZoneSkinItemList.Count; i++)
            {
                RsDBSkinItem zone = info.RemoveZoneSkinItemList[i];
                // The slot type comes from the item data, so entries without it cannot be removed
                // and are skipped.
                if (null != zone && null != zone.ItemData)
                {
                    RsDebug.Log(eRsDebug.Field,string.Format("---삭제 Zone : {0}, Type : {1}", zone.Zone_ID, zone.ItemData.PlaceSkinType));
                    RemoveSkinItem(zone.Zone_ID, zone.ItemData.PlaceSkinType);
                }
            }
            for (int i = 0; i < info.UpdateZoneSkinItemList.Count; i++)
            {
                RsDBSkinItem zone = info.UpdateZoneSkinItemList[i];
                CDSkinItem item = new CDSkinItem();
                if (null != zone)
                {
                    RsDebug.Log(eRsDebug.Field, "== ZoneID :{0} / ItemID : {1} ==", zone.Zone_ID, zone.Item_ID);
                    // Each update becomes a new local skin item, and AddSkinItem installs or
                    // clears it depending on its Item_ID.
                    item.SetByDB(zone);
                    AddSkinItem(item);
                }
            }
        }

        /// <summary>
        /// For every zone that the tile manager knows, gives each floor and wall area its sprite
        /// and, when a skin slot exists, its icon. An empty skin or an empty ResId or IconId falls
        /// back to the default constants.
        /// </summary>
        public void UpdateZoneData()
        {
            RsDebug.Log(eRsDebug.Field, "------- UpdateZoneData -------");
            foreach (CDZone zone in ZoneDic.Values)
            {
                RsFieldZone rfz;
                if (RsFieldTileMgr.Get.GetFieldZone(zone.Zone_ID, out rfz))
                {
                    // Declared per zone, not per area, so an area that falls back to defaults
                    // passes on the atlas type set by an earlier area of the same zone, or Max if
                    // none set one.
                    Type_AtlasType Atype = Type_AtlasType.Max;
                    for (int j = 0; j < rfz.MyAreaList.Count; j++)
                    {
                        RsFieldArea area = rfz.MyAreaList[j];
                        string fieldSprite = string.Empty;
                        string fieldIconSprite = string.Empty;
                        // Area kinds other than Floor and Wall leave both strings empty, and the
                        // area still receives that empty sprite below.
                        switch (area.Info.AreaKind)
                        {
                            case eRsFieldAreaKind.Floor:
                                // Item_ID 0 is the cleared state left by RemoveSkinItem and by
                                // AddSkinItem's clear path, so that state shows the default floor.
                                if (zone.Skin_Floor != null && zone.Skin_Floor.Item_ID > 0)
                                {
                                    fieldSprite = (zone.Skin_Floor.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_FLOOR : zone.Skin_Floor.ItemData.ResId;
                                    fieldIconSprite = (zone.Skin_Floor.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_FLOOR : zone.Skin_Floor.ItemData.IconId;
                                    Atype = zone.Skin_Floor.ItemData.AtlasType;
                                    RsDebug.Log(eRsDebug.Field, string.Format("--- Zone : {0}, Type : {1}, Sprite : {2}, Icon : {3}", rfz.ZoneID, area.Info.AreaKind, fieldSprite, fieldIconSprite));
                                }
                                else
                                {
                                    fieldSprite = Constants.DEFAULT_SKIN_FLOOR;
                                    fieldIconSprite = Constants.DEFAULT_ICON_FLOOR;
                                }
                                break;
                            case eRsFieldAreaKind.Wall:
                                if (zone.Skin_Wall != null && zone.Skin_Wall.Item_ID > 0)
                                {
                                    fieldSprite = (zone.Skin_Wall.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_WALL : zone.Skin_Wall.ItemData.ResId;
                                    fieldIconSprite = (zone.Skin_Wall.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_WALL : zone.Skin_Wall.ItemData.IconId;
                                    Atype = zone.Skin_Wall.ItemData.AtlasType;
                                    RsDebug.Log(eRsDebug.Field, string.Format("--- Zone : {0}, Type : {1}, Sprite : {2}, Icon : {3}", rfz.ZoneID, area.Info.AreaKind, fieldSprite, fieldIconSprite));
                                }
                                else
                                {
                                    fieldSprite = Constants.DEFAULT_SKIN_WALL;
                                    fieldIconSprite = Constants.DEFAULT_ICON_WALL;
                                }
                                break;
                        }
                        // The area sprite is always set, while the icon update needs both the skin
                        // manager instance and a slot for the area.
                        area.SetAreaSprite(fieldSprite);
                        RsUIRoomSkinSlot skinSlot;
                        if(RsFieldSkinManager.instance != null &&
                            RsFieldSkinManager.instance.GetSkinSlot(area, out skinSlot) &&
                            skinSlot != null)
                        {
                            skinSlot.SetSlotIcon(area.Info.AreaKind, Atype, fieldIconSprite);
                        }
                    }
                }
            }
        }
    }

}
