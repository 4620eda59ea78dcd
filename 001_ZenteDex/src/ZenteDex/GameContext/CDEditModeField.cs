/*
 * Holds an editable copy of a CDField for edit mode, set up from the live field by Init, which
 * also keeps a reference to that field as the original. Selling a field object or skin item
 * credits the given profile, removes the item from the copy and records it in a sell dictionary.
 * GetEditMode_ModifiedInfo and GetEditMode_SkinItem_ModifiedInfo compare the copy with the kept
 * original to report what changed. RollBackToOriginZoneDic redraws every scene zone's floor and
 * wall skins from the original's zones. Init has to run before the comparison and rollback
 * methods, because they read the kept original.
 */
namespace ZenteDex.GameContext
{
    using System.Collections.Generic;
    using ZenteDex;
    using ZenteDex.Network;
    using ZenteDex.GameData;
    using UnityEngine;

    public class CDEditModeField : CDField
    {
        /// <summary>
        /// The field this copy was made from, set by Init. The diff methods compare against its
        /// FieldObjectDic and ZoneList, and the rollback reads its ZoneDic.
        /// </summary>
        CDField originalField;
        // 판매예약목록
        Dictionary<long, CDFieldObject> SellDic = new Dictionary<long, CDFieldObject>();

        /// <summary>
        /// Skin items sold in edit mode, keyed by Item_ClientKey. EditMode_SellSkinItem uses it to
        /// refuse a second sale of the same key, and Clear empties it.
        /// </summary>
        Dictionary<long, CDSkinItem> SellSkinDic = new Dictionary<long, CDSkinItem>();

        public CDEditModeField()
        {
        }

		/// <summary>
		/// Resets this copy, copies the given field into it, and then writes the scene furniture's
		/// current tile positions into the matching field objects.
		/// </summary>
		public void Init(CDField field)
		{
            // Clears first so that sell records from an earlier edit session don't carry into this
            // one.
            Clear();

            originalField = field;

			RsNetFunction.CopyTo(this, field);

			// The object and zone dictionaries are replaced with the results of
			// DeepCopyDictionary, so edits made here are made to these collections, not to the
			// ones held by the field.
			this.FieldObjectDic = RsNetFunction.DeepCopyDictionary(field.FieldObjectDic);
            this.ZoneDic = RsNetFunction.DeepCopyDictionary(field.ZoneDic);

            // Only Produce_Dynamic furniture that has context data is synced. It is stopped from
            // wandering, and if a field object with its unique key exists, that object takes the
            // furniture's current tile x and y and flip state. Furniture without a matching object
            // is skipped.
            foreach (RsPlacementObject obj in ObjectManager.instance.furnitures)
            {
                if (obj.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
                {
                    if (obj.contextData != null)
                    {
                        // 가구 흔들림 멈추기
                        obj.StopWandering();

                        // FieldObject.FieldCoord를 오브젝트들의 현재 타일 좌표로 수정(위치 이동했을 수 있다.)
                        CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(obj.contextData.FieldObject_UniqueKey);
                        if (fieldObject != null)
                        {
                            fieldObject.baseTileCoord_X = obj.MyCoord.x;
                            fieldObject.baseTileCoord_Y = obj.MyCoord.y;
                            fieldObject.isFlip = obj.IsFlip;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Along with the base reset, the field and skin sell records are emptied.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            SellDic.Clear();
            SellSkinDic.Clear();
        }

        /// <summary>
        /// // 편집모드에서 FieldObject를 판매한다.
        /// </summary>
        /// <param name="fieldObject"> 판매할 필드오브젝트 </param>
        /// <param name="profile"> 판매가격을 받을 프로필 </param>
        /// <returns> 판매 성공 여부 </returns>
        public bool EditMode_SellFieldObject(CDFieldObject fieldObject, CDProfile profile)
        {
            // The object is looked up again in this copy by its client key, and the copy's
            // instance is the one that is sold and recorded. An unknown key logs an error and
            // returns false, with nothing changed.
            CDFieldObject sellFieldObject = GetFieldObjectByClientKey(fieldObject.FieldObject_ClientKey);
            if (sellFieldObject == null)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.SellFieldObject Error!!! Have no FieldObject_ClientKey !!!  FieldObject_ClientKey = {0}, Item_ID = {1}",
                    fieldObject.FieldObject_ClientKey, fieldObject.Item_ID);
                return false;
            }

            #region Tutorial
            // The item table row supplies the sell price type and value. Without it the sale is
            // refused before the profile or the field is touched.
            DBC_ItemData dbcItemData = DBC_ItemData.GetData(sellFieldObject.Item_ID, true);
            if (dbcItemData == null)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.SellFieldObject Error!!! dbcItemData == null!!!  FieldObject_ClientKey = {0}, Item_ID = {1}",
                    sellFieldObject.FieldObject_ClientKey, sellFieldObject.Item_ID);
                return false;
            }

            if(RsTutorialManager.GET != null)
            {
                RsTutorialManager.GET.CheckTutorialItemSell(sellFieldObject.Item_ID);
            }
            #endregion

            // 판매가격 캐쉬를 늘린다.
            profile.SellPrice(dbcItemData.SellPriceType, dbcItemData.SellPriceValue);

            // The object is taken out of the field first and then recorded, so it is reported only
            // through the sell list.
            RemoveFieldObject(sellFieldObject);

            SellDic.Add(sellFieldObject.FieldObject_ClientKey, sellFieldObject);
            return true;
        }

        /// <summary>
        /// // 편집모드에서 SkinItem을 판매한다.
        /// </summary>
        /// <param name="skinItem"> 판매할 스킨아이템 </param>
        /// <param name="profile"> 판매가격을 받을 프로필 </param>
        /// <returns> 판매 성공 여부 </returns>
        public bool EditMode_SellSkinItem(CDSkinItem skinItem, CDProfile profile)
        {
            // A skin item already sold in this session returns false at once, so the price is
            // never credited twice.
            if (SellSkinDic.ContainsKey(skinItem.Item_ClientKey))
                return false;

            DBC_ItemData dbcItemData = DBC_ItemData.GetData(skinItem.Item_ID, true);
            if (dbcItemData == null)
            {
                RsDebug.LogError(eRsDebug.Field, "CDField.SellFieldObject Error!!! dbcItemData == null!!!  FieldObject_ClientKey = {0}, Item_ID = {1}",
                    skinItem.Item_ClientKey, skinItem.Item_ID);
                return false;
            }

            #region Tutorial
            if(RsTutorialManager.GET != null)
            {
                RsTutorialManager.GET.CheckTutorialItemSell(skinItem.Item_ID);
            }
            #endregion

            // 판매가격 캐쉬를 늘린다.
            profile.SellPrice(dbcItemData.SellPriceType, dbcItemData.SellPriceValue);

            // SkinItemDic 에서 삭제
            RemoveSkinItem(skinItem);

            if(false == SellSkinDic.ContainsKey(skinItem.Item_ClientKey))
                SellSkinDic.Add(skinItem.Item_ClientKey, skinItem);

            return true;
        }

        /// <summary>
        /// // 편집 모드를 나갈때 편집된 정보를 서버에 보내기위해서 사용하는 Dictionary
        /// </summary>
        /// <param name="newFieldObjectDic">새로 놓여진 정보들</param>
        /// <param name="removeFieldObjectDic">삭제된 정보들</param>
        /// <param name="modifiedFieldObjectDic">수정된 정보들</param>
        public bool GetEditMode_ModifiedInfo(ref Dictionary<long, CDFieldObject> newFieldObjectDic, 
                                             ref Dictionary<long, CDFieldObject> removeFieldObjectDic, 
                                             ref Dictionary<long, CDFieldObject> sellFieldObjectDic, 
                                             ref Dictionary<long, CDFieldObject> modifiedFieldObjectDic)
        {
            // The caller's dictionaries are emptied first because they are passed by ref and may
            // hold results from an earlier call.
            newFieldObjectDic.Clear();
            removeFieldObjectDic.Clear();
            modifiedFieldObjectDic.Clear();
            sellFieldObjectDic.Clear();


            Dictionary<long, CDFieldObject> originalFieldObjectDic = originalField.FieldObjectDic;
            Dictionary<long, CDFieldObject> newFieldObjectlDic = FieldObjectDic;

            // 변경하거나 삭제한 목록 추가
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)originalFieldObjectDic)
            {
                CDFieldObject tempItem = item.Value as CDFieldObject;
                // CollectFarming objects are skipped in both passes, so they never appear as new,
                // removed or modified.
                if (tempItem != null && tempItem.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming)
                {
                    CDFieldObject newObject = null;
                    // field타일에서 이전에 가지고 있던 Object의 key값으로 newFieldObject를 얻어온다.
                    if (false == newFieldObjectlDic.TryGetValue((long)item.Key, out newObject))
                    {
                        // 없으면 삭제된 것이므로 리스트에 넣어준다.
                        if(SellDic.ContainsKey((long)item.Key) == false)
                        {
                            removeFieldObjectDic.Add((long)item.Key, tempItem);
                        }
                    }
                    else
                    {
                        // 있지만 IsModifed가 false면 추가할 필요가 없다.
                        if (newObject.IsModifed(tempItem))
                        {
                            modifiedFieldObjectDic.Add((long)item.Key, newObject);
                        }
                    }
                }
            }

            // 추가된 목록 추가
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)newFieldObjectlDic)
            {
                CDFieldObject tempItem = item.Value as CDFieldObject;
                if (tempItem != null 
                    && tempItem.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming)
                {
                    // Any non-CollectFarming key present in the copy but not in the original is
                    // reported as new.
                    if (false == originalFieldObjectDic.ContainsKey((long)item.Key))
                    {
                        newFieldObjectDic.Add((long)item.Key, item.Value as CDFieldObject);
                    }
                }
            }

            // 판매된 목록 추가
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)SellDic)
            {
                // Every sold object is copied into the sell output as is.
                sellFieldObjectDic.Add((long)item.Key, item.Value as CDFieldObject);
            }

            // ----------------------<위치 이동 된 목록 추가 처리---------------------}
            // IsModify에 MyCoord가 추가되면서 newFieldObjectDic & removeFieldObjectDic에는 위치이동 된 것도 추가되는 문제 발생
            // newFieldObjectDic & removeFieldObjectDic에 있지만 Item_ID로 비교하여 같으면 수정되어도 있고 없는 이상한 실정..
            // => 수정되어도 있어야하기 때문에 위치이동 된 것은 IsModify()가 true면 오브젝트를 추가 해준다.

            // Item 키값이 2개로 나뉘기 때문에 한번에 삭제를 못하고 for문을 돌면서 삭제되지 않은 항목을 다시 비교해서 삭제
            List<KeyValuePair<CDFieldObject, CDFieldObject>> removeTempList = new List<KeyValuePair<CDFieldObject, CDFieldObject>>();

            // ----------------------<new로 판단한 것 중 remove로 된 것 판단-----}
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)newFieldObjectDic)
            {
                // Each new entry is checked against the removed entries to find one with the same
                // Item_ID, which is treated as the same object placed again.
                CDFieldObject tempItem = item.Value as CDFieldObject;

                CDFieldObject removeTempItem = null;

                // The pairing is by Item_ID, and only FarmingKind.None objects are matched. If
                // several removed entries match, the last one found wins. Each removed entry is
                // paired with at most one new entry.
                foreach (System.Collections.DictionaryEntry NewItem in (System.Collections.IDictionary)removeFieldObjectDic)
                {
                    CDFieldObject NewtempItem = NewItem.Value as CDFieldObject;
                    if (NewtempItem.Item_ID == tempItem.Item_ID
                        && false == removeTempList.Exists(p => p.Value == NewtempItem)
                        && tempItem.FarmingKind == CDFieldObject.eFarmingKind.None
                        && NewtempItem.FarmingKind == CDFieldObject.eFarmingKind.None)
                    {
                        removeTempItem = NewtempItem;
                    }
                }

                // 이동된 것
                if (removeTempItem != null)
                {
                    // Key is the new entry and Value the removed original one.
                    removeTempList.Add(new KeyValuePair<CDFieldObject, CDFieldObject>(tempItem, removeTempItem));
                }
            }

            // Example: original key 10 holds item 500 at tile (3,4). After the edit, key 10 is
            // gone and key 77 holds item 500 at (5,4). The first passes put 10 in removed and 77
            // in new, and they are paired as (77, 10). Here both are dropped from those lists,
            // entry 10 takes 77's values but keeps key 10, and it is added to modified under key
            // 10.
            foreach (KeyValuePair<CDFieldObject, CDFieldObject> pair in removeTempList)
            {
                // Despite the names, removeItem is the new entry and insertItem the removed
                // original one. isModified has to be computed before the copy, because once the
                // values are copied the two would no longer differ.
                CDFieldObject removeItem = pair.Key;
                CDFieldObject insertItem = pair.Value;

                // 수정되었다.
                bool isModified = removeItem.IsModifed(insertItem);

                // insert와  remove에서 삭제
                newFieldObjectDic.Remove(removeItem.FieldObject_ClientKey);
                // Removal from the new list uses the new entry's client key and removal from the
                // removed list uses the original's, because the dictionaries are looked up by
                // client key.
                removeFieldObjectDic.Remove(insertItem.FieldObject_ClientKey);

                // remove의 Unique_Key & ClientKey는 변하면 안된다. 나중에 이어서 삭제를 해야하기 때문.
                long tempClientKey = insertItem.FieldObject_ClientKey;
                long tempKey = insertItem.FieldObject_UniqueKey;

                // 바뀐값으로 초기화
                RsNetFunction.CopyTo(insertItem, removeItem);

                // The original's client and unique keys are put back after the copy, so the report
                // refers to the object the server already knows.
                insertItem.FieldObject_ClientKey = tempClientKey;
                insertItem.FieldObject_UniqueKey = tempKey;

                // 추가
                if (isModified == true)
                {
                    // A key cannot clash with the first pass, because the original keys found here
                    // were absent from the copy and so never entered the modified list there.
                    modifiedFieldObjectDic.Add(insertItem.FieldObject_ClientKey, insertItem);
                }
            }

            // Returns true when any of the four outputs has at least one entry.
            return (newFieldObjectDic.Count > 0 || removeFieldObjectDic.Count > 0 || modifiedFieldObjectDic.Count > 0 || sellFieldObjectDic.Count > 0);
        }

        /// <summary>
        /// Returns true as soon as a skin difference is found. It first checks zone floor and wall
        /// Item_IDs against the original, then the skin manager's inventory-to-zone and
        /// zone-to-sell lists.
        /// </summary>
        public bool GetEditMode_SkinItem_ModifiedInfo()
        {
            List<CDZone> originalZoneDic = originalField.ZoneList;

            for (int i = 0; i < originalZoneDic.Count; ++i)
            {
                CDZone originalZone = originalZoneDic[i];
                // The indexer needs every original zone id to be present in this copy's ZoneDic.
                // Skin ids are compared only when both zones have a skin on that side.
                CDZone newZone = ZoneDic[originalZone.Zone_ID];

                //바닥
                if (originalZone.Skin_Floor != null && newZone.Skin_Floor != null
                    && originalZone.Skin_Floor.Item_ID != newZone.Skin_Floor.Item_ID)
                    return true;
                //벽
                if (originalZone.Skin_Wall != null && newZone.Skin_Wall != null
                    && originalZone.Skin_Wall.Item_ID != newZone.Skin_Wall.Item_ID)
                    return true;
            }

            //인벤 -> 존
            if(RsFieldSkinManager.instance.GetZoneToInvenList().Count > 0)
                return true;

            //존 -> 판매
            if(RsFieldSkinManager.instance.GetZoneToSellList().Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Walks the original field's zones and, for each zone that the tile manager finds in the
        /// scene, resets every area's sprite and its skin slot icon from the original zone's skins.
        /// It changes nothing in this copy's data and returns true on every path.
        /// </summary>
        public bool RollBackToOriginZoneDic()
        {
            foreach(CDZone zone in originalField.ZoneDic.Values)
            {
                RsFieldZone rsZone;
                // A zone id not found in the scene is skipped.
                if(RsFieldTileMgr.Get.GetFieldZone(zone.Zone_ID, out rsZone))
                {
                    for(int i = 0 ; i < rsZone.MyAreaList.Count; ++i)
                    {
                        RsFieldArea area = rsZone.MyAreaList[i];

                        // 적용시킬 스프라이트 설정
                        string skinSS = string.Empty;
                        string skinIcon = string.Empty;

                        // 해당 area의 skin을 구한다.
                        eRsFieldAreaKind areaType = area.Info.AreaKind;
                        // An area that is neither floor nor wall keeps empty sprite and icon names
                        // and the Max atlas type.
                        Type_AtlasType atlasType = Type_AtlasType.Max;

                        // A skin with Item_ID above zero uses its ResId and IconId, and an empty
                        // string falls back to the floor default. With no skin, the default sprite
                        // and icon come from ICONATLAS. The wall branch below follows the same
                        // rules.
                        if (areaType == eRsFieldAreaKind.Floor)
                        {
                            if (zone.Skin_Floor != null && zone.Skin_Floor.Item_ID > 0)
                            {
                                // skin이 있다면 해당 skin의 sprite name을 가져옴
                                skinSS = (zone.Skin_Floor.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_FLOOR : zone.Skin_Floor.ItemData.ResId;
                                skinIcon = (zone.Skin_Floor.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_FLOOR : zone.Skin_Floor.ItemData.IconId;
                                RsDebug.Log(eRsDebug.Field, string.Format("--- Zone : {0}, Type : {1}, Sprite : {2}, Icon : {3}",
                                    rsZone.ZoneID, area.Info.AreaKind, skinSS, skinIcon));
                                atlasType = zone.Skin_Floor.ItemData.AtlasType;
                            }
                            else
                            {
                                // skin이 없다면 default sprite name을 사용
                                skinSS = Constants.DEFAULT_SKIN_FLOOR;
                                skinIcon = Constants.DEFAULT_ICON_FLOOR;
                                atlasType = Type_AtlasType.ICONATLAS;
                            }
                        }
                        else if (areaType == eRsFieldAreaKind.Wall)
                        {
                            if (zone.Skin_Wall != null && zone.Skin_Wall.Item_ID > 0)
                            {
                                // skin이 있다면 해당 skin의 sprite name을 가져옴
                                skinSS = (zone.Skin_Wall.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_WALL : zone.Skin_Wall.ItemData.ResId;
                                skinIcon = (zone.Skin_Wall.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_WALL : zone.Skin_Wall.ItemData.IconId;
                                RsDebug.Log(eRsDebug.Field, string.Format("--- Zone : {0}, Type : {1}, Sprite : {2}, Icon : {3}",
                                    rsZone.ZoneID, area.Info.AreaKind, skinSS, skinIcon));
                                atlasType = zone.Skin_Wall.ItemData.AtlasType;
                            }
                            else
                            {
                                // skin이 없다면 default sprite name을 사용
                                skinSS = Constants.DEFAULT_SKIN_WALL;
                                skinIcon = Constants.DEFAULT_ICON_WALL;
                                atlasType = Type_AtlasType.ICONATLAS;
                            }
                        }

                        // The sprite is set even when the skin slot update below is skipped.
                        area.SetAreaSprite(skinSS);

                        RsUIRoomSkinSlot skinSlot;
                        // The slot icon is updated only if the skin manager exists and returns a
                        // non-null slot for this area.
                        if (RsFieldSkinManager.instance != null 
                                && RsFieldSkinManager.instance.GetSkinSlot(area, out skinSlot)
                                && skinSlot != null)
                        {
                            skinSlot.SetSlotIcon(areaType, atlasType, skinIcon);
                        }
                    }
                }
            }

            return true;
        }
    }
}
