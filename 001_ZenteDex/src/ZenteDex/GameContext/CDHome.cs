using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// 홈 정보
	/// </summary>
	public class CDHome : EZData.Context
	{
		/// <summary>
		/// Chosen by SettingCurrentField after a load: the first field in dictionary order whose
		/// table data has the DEFAULT buy price type. It is left unchanged if no field qualifies.
		/// </summary>
		public int CurrentFieldID;
		/// <summary>
		/// Keyed by Field_ID. Loading throws on a duplicate Field_ID because entries are added with
		/// Add.
		/// </summary>
		public Dictionary<int, CDField> FieldDic = new Dictionary<int, CDField>();

		/// <summary>
		/// 현재 필드
		/// </summary>
		public CDField CurrentField
		{
			get
			{
				// A linear scan of the values rather than a key lookup. It returns null when
				// CurrentFieldID names no owned field.
				return GetFieldByFieldID(CurrentFieldID);
			}
		}

		/// <summary>
		/// 보유 필드 개수
		/// </summary>
		public int FieldCount
		{
			get
			{
				return FieldDic.Count;
			}
		}

		#region 세팅

		/// <summary>
		/// 유저의 DB 정보로 세팅
		/// </summary>
		/// <param name="dbHome"></param>
		public void SetByDB(Network.RsDBHome dbHome)
		{
			// 1. 데이터 세팅

			// 클래스 변수 이름이 동일한 데이터만 복사
			Network.RsNetFunction.CopyTo(this, dbHome);

			// 필드 정보
			FieldDic.Clear();
			// The values are cast with "as", so a value that is not an RsDBField reaches
			// CDField.SetByDB as null.
			IDictionaryEnumerator e = dbHome.FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				Network.RsDBField dbField = e.Value as Network.RsDBField;
				CDField cdField = new CDField();
				cdField.SetByDB(dbField);

				FieldDic.Add(cdField.Field_ID, cdField);
			}

			// 2. 데이터를 세팅한 후, 위치 데이터를 세팅한다.
			{
				// 현재 필드
				SettingCurrentField();
			}
		}

		/// <summary>
		/// 유저의 DB 정보로 세팅
		/// </summary>
		/// <param name="userFieldData"></param>
		public void SetByDB(Network.UserFieldData userFieldData, List<Network.UserFoodTableEx> foodInfos)
		{
			// The dictionary is cleared before the loop, so a throw partway through leaves only
			// the fields added so far.
			FieldDic.Clear();

			// 1. 데이터 세팅
			foreach (Network.UserField fieldVO in userFieldData.fields)
			{
                CDField cdField = new CDField();
                // A null zones or fieldObjects list is passed on as null for every field, not as
                // an empty list.
                List<Network.UserZone> zones = userFieldData.zones != null ? userFieldData.zones.FindAll(x => x.fieldId == fieldVO.fieldId) : null;
                List<Network.UserFieldObject> objs = userFieldData.fieldObjects != null ? userFieldData.fieldObjects.FindAll(x => x.fieldId == fieldVO.fieldId) : null;
				cdField.SetByDB(fieldVO, zones, objs);

				FieldDic.Add(cdField.Field_ID, cdField);
			}

            // Food info must be applied after every field exists, because it is spread across
            // FieldDic.
            SetFoodInfo(foodInfos);
            // 2. 데이터를 세팅한 후, 위치 데이터를 세팅한다.
            {
				// 현재 필드
				SettingCurrentField();
			}
		}

        public void SetFoodInfo(List<Network.UserFoodTableEx> foodInfos)
        {
            // A null list leaves each field's food info as it was.
            if (null == foodInfos)
                return;
            IDictionaryEnumerator e = FieldDic.GetEnumerator();
            while (e.MoveNext())
            {
                CDField cdField = e.Value as CDField;
                if (cdField != null)
                {
                    cdField.SetFoodInfo(foodInfos);
                }
            }
        }

		/// <summary>
		/// 유저의 DB 정보로 세팅
		/// </summary>
		/// <param name="modifiedInfo"></param>
		public void SetByModifiedInfo(Network.ModifiedInfo<long, Network.UserFieldObject> modifiedInfo)
		{
			// Every field receives the whole change set, so each CDField must skip objects that
			// are not its own.
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					cdField.SetByModifiedInfo(modifiedInfo);
				}
			}
		}

		/// <summary>
		/// 유저의 DB 정보로 세팅
		/// </summary>
		/// <param name="added"></param>
		/// <param name="updated"></param>
		/// <param name="removed"></param>
		public void SetByModifiedInfo(Dictionary<long, Network.UserFieldObject> added, Dictionary<long, Network.UserFieldObject> updated, List<long> removed)
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					cdField.SetByModifiedInfo(added, updated, removed);
				}
			}
		}

		/// <summary>
		/// 현재 구역을 세팅한다.
		/// </summary>
		public void SettingCurrentField()
		{
			// This must run after FieldDic is filled. On an empty dictionary CurrentFieldID keeps
			// its previous value.
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					GameData.DBC_FieldList data = cdField.FieldData;
					if (data != null
						&& data.BuyPriceType == GameData.Ref_PriceType.DEFAULT)
					{
						CurrentFieldID = cdField.Field_ID;
						break;
					}
				}
			}
		}

		#endregion

		#region 가져오기

		/// <summary>
		/// 구역 정보를 가져온다
		/// </summary>
		/// <param name="fieldID"></param>
		/// <returns></returns>
		public CDField GetFieldByFieldID(int fieldID)
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField ret = e.Value as CDField;
				// Unlike the other scans, this one does no null check, so a null value in FieldDic
				// throws here.
				if (ret.Field_ID == fieldID)
				{
					return ret;
				}
			}
			return null;
		}

        /// <summary>
        /// 구역 정보를 가져온다
        /// </summary>
        /// <param name="zoneID"></param>
        /// <returns></returns>
        public CDField GetFieldByZoneID(int zoneID)
        {
            IDictionaryEnumerator e = FieldDic.GetEnumerator();
            while (e.MoveNext())
            {
                CDField ret = e.Value as CDField;
                if (ret != null)
                {
                    // Returns the first field whose GetZone finds the ID. If a zone ID appeared in
                    // two fields, the one earlier in dictionary order would win.
                    CDZone zone = ret.GetZone(zoneID);
                    if (zone != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
		/// 필드 오브젝트 정보를 가져온다
		/// </summary>
		/// <param name="fieldObjectUniqueKey"></param>
		/// <returns></returns>
		public CDField GetFieldByFieldObjectUniqueKey(long fieldObjectUniqueKey)
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField ret = e.Value as CDField;
				if (ret != null)
				{
					CDFieldObject fieldObj = ret.GetFieldObjectByFieldObjectUniqueKey(fieldObjectUniqueKey);
					if (fieldObj != null)
					{
						return ret;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// 필드 오브젝트 정보를 가져온다
		/// </summary>
		/// <param name="itemID"></param>
		/// <returns></returns>
        public List<CDFieldObject> FindFieldObjectsByItemID(int itemID)
        {
			// Matches from all fields are added to this one list. An empty list, never null, means
			// none were found.
			List<CDFieldObject> ret = new List<CDFieldObject>();

			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					cdField.FindFieldObjectsByItemID(itemID, ref ret);
				}
			}

			return ret;
        }

		/// <summary>
		/// 필드 오브젝트 정보를 가져온다
		/// </summary>
		/// <param name="fieldObjectUniqueKey"></param>
		/// <returns></returns>
        public CDFieldObject GetFieldObjectByFieldObjectUniqueKey(long fieldObjectUniqueKey)
        {
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField ret = e.Value as CDField;
				if (ret != null)
				{
					CDFieldObject fieldObj = ret.GetFieldObjectByFieldObjectUniqueKey(fieldObjectUniqueKey);
					if (fieldObj != null)
					{
						return fieldObj;
					}
				}
			}
			return null;
        }

		/// <summary>
		/// ID 로 구역을 가져온다.
		/// </summary>
		/// <param name="zoneID"></param>
		/// <returns></returns>
		public CDZone GetZone(int zoneID)
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					CDZone retZone = cdField.GetZone(zoneID);
					if (retZone != null)
					{
						return retZone;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Open되어 있는지 체크한다.
		/// </summary>
		/// <param name="zoneID"></param>
		/// <returns></returns>
		public bool IsCheckZoneOpen(int zoneID)
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					CDZone retZone = cdField.GetZone(zoneID);
					// A zone that exists in a field but is not Opened gives false, the same as a
					// zone that is not found.
					if (retZone != null && retZone.ZoneState == eRsZoneState.Opened)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region 업데이트(LateUpdate)

		/// <summary>
		/// LateUpdate - Open Condition
		/// </summary>
		public void LateUpdateOpenCondition()
		{
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					// The zone open conditions are evaluated before the upgrade conditions for
					// each field.
					cdField.LateUpdateZoneOpenCondition();
					cdField.LateUpdateUpgradeObjectCondition();
				}
			}
		}

		/// <summary>
		/// 장식 점수 계산
		/// </summary>
		/// <param name="currentDecoPointPlus"></param>
		/// <param name="currentDecoPointMinus"></param>
		/// <param name="currentTileCount"></param>
		/// <param name="totalTileCount"></param>
		/// <param name="ignoreFieldIDs"></param>
		public void CalculateDecoPoint(ref int currentDecoPointPlus, ref int currentDecoPointMinus, ref int currentTileCount, ref int totalTileCount, int[] ignoreFieldIDs, long[] ignoreFieldObjectClientKeys)
		{
			// The four ref totals are added to, not reset here. The caller has to zero them before
			// the first call.
			IDictionaryEnumerator e = FieldDic.GetEnumerator();
			while (e.MoveNext())
			{
				CDField cdField = e.Value as CDField;
				if (cdField != null)
				{
					bool isIgnore = false;
					// A null ignore list means no fields are skipped. The object-key filter is
					// passed on to each field unchanged.
					if (ignoreFieldIDs != null)
					{
						for (int i = 0; i < ignoreFieldIDs.Length; i++)
						{
							// 체크 해제
							if (ignoreFieldIDs[i] == cdField.Field_ID)
							{
								isIgnore = true;
								break;
							}
						}
					}

					if (isIgnore == true)
					{
						continue;
					}

					// 계산
					cdField.CalculateDecoPoint(ref currentDecoPointPlus, ref currentDecoPointMinus, ref currentTileCount, ref totalTileCount, ignoreFieldObjectClientKeys);
				}
			}
		}
		#endregion

		#region 유저 데이터 업데이트

		/// <summary>
		/// 구역 이동 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFieldEdit(Network.RES_FIELD_EDIT res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField cdfield = GetFieldByFieldID(res.FieldModifiedInfo.Field_ID);
				if (cdfield != null)
				{
					cdfield.SetByModifiedInfo(res.FieldModifiedInfo);
					cdfield.SetByZoneSkinModifiedInfo(res.FieldModifiedInfo);
				}
			}
		}

		/// <summary>
		/// 구역 이동 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFieldEdit(Network.FieldEditRes res)
		{
			CDField cdfield = GetFieldByFieldID(res.fieldId);
            // Field objects are applied only when the field was found. The skin and zone steps
            // below still run either way.
            if (cdfield != null && res.fieldObjects != null)
            {
                cdfield.SetByModifiedInfo(res.fieldObjects);
            }
            
            if (res.changeSkin != null)
            {
                foreach (Network.ZoneSkinInfo skinItem in res.changeSkin)
                {
                    CDSkinItem cdItem = new CDSkinItem(skinItem);

                    // cdfield is not null-checked on this path, so an unknown fieldId throws here
                    // when changeSkin is present.
                    cdfield.AddSkinItem(cdItem);
                }
            }
            // Also reached with cdfield null when the field is unknown, and it throws there.
            cdfield.UpdateZoneData();
		}

		/// <summary>
		/// 구역 확장 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByOpenZone(Network.RES_OPEN_ZONE res)
		{
			CDField cdfield = GetFieldByFieldID(res.Field_ID);
			if (cdfield != null)
			{
				cdfield.UpdateByOpenZone(res);
			}
		}

		/// <summary>
		/// 구역 확장 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByOpenZone(Network.OpenZoneRes res)
		{
			// res.zone must be non-null, or this throws before the field lookup.
			CDField cdfield = GetFieldByFieldID(res.zone.fieldId);
			if (cdfield != null)
			{
				cdfield.UpdateByOpenZone(res);
			}
		}

		/// <summary>
		/// 치트 - 잠금 구역 해제 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByCheatZoneOpen(Network.RES_CHEAT_COMMAND res)
		{
			if (res.zoneOpenDic != null)
			{
				IDictionaryEnumerator e = res.zoneOpenDic.GetEnumerator();
				while (e.MoveNext())
				{
					// The key is unboxed straight to int, so a key boxed as any other type throws
					// an InvalidCastException.
					int zone_id = (int)e.Key;
					List<Network.RsDBFieldObject> value = e.Value as List<Network.RsDBFieldObject>;

					CDZone cdzone = GetZone(zone_id);
					if (cdzone != null)
					{
						// The zone is marked Opened locally, whether or not the server sent any
						// unlocked objects for it.
						cdzone.ZoneState = eRsZoneState.Opened;
					}

					CDField cdfield = GetFieldByZoneID(zone_id);
					if (cdfield != null)
					{
						// value can be null here when the dictionary entry is not a List of
						// RsDBFieldObject.
						cdfield.UpdateByUnLockFieldObjects(value);
					}
				}
			}
		}

		/// <summary>
		/// 현재 유저 필드 리스트
		/// </summary>
		/// <returns></returns>
		public List<CDField> GetFieldList()
		{
			// A snapshot copy of the values, so callers can change FieldDic while iterating it.
			List<CDField> retList = new List<CDField>(FieldDic.Values);

			return retList;
		}


		/// <summary>
		/// True if any placed object of the item group, in any field, has a grade number greater
		/// than or equal to GradeValue.
		/// </summary>
		public bool IsCheckPlacementObject(int ItemGroupId, int GradeValue)
		{
			Dictionary<int, List<CDFieldObject>> dicFieldObjects = new Dictionary<int, List<CDFieldObject>>();
			List<CDField> lstFields = GetFieldList();

			foreach (CDField field in lstFields)
			{
				if (!dicFieldObjects.ContainsKey(field.Field_ID))
				{
					dicFieldObjects.Add(field.Field_ID, new List<CDFieldObject>());
				}
				// This assignment replaces the empty list added just above.
				dicFieldObjects[field.Field_ID] = field.GetFieldObjectsByItemGroupId(ItemGroupId);
			}

			foreach (KeyValuePair<int, List<CDFieldObject>> pair in dicFieldObjects)
			{
				foreach (CDFieldObject fieldObjcet in pair.Value)
				{
					if ((int)fieldObjcet.ItemData.Grade >= GradeValue)
					{
						return true;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// 경작물 수확 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFarmingHarvest(Network.RES_FARMING_HARVEST res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField cdfield = GetFieldByFieldID(res.Field_ID);
				if (cdfield != null)
				{
					cdfield.SetByModifiedInfo(res.FieldModifiedInfo);
				}
			}
		}

		/// <summary>
		/// 경작물 선택 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFarmingSelect(Network.RES_FARMING_SELECT res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField cdfield = GetFieldByFieldID(res.Field_ID);
				if (cdfield != null)
				{
					cdfield.SetByModifiedInfo(res.FieldModifiedInfo);
				}
			}
		}

		/// <summary>
		/// 경작물 시간단축 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFarmingComplete(Network.RES_FARMING_COMPLETE res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField cdfield = GetFieldByFieldID(res.Field_ID);
				if (cdfield != null)
				{
					cdfield.SetByModifiedInfo(res.FieldModifiedInfo);
				}
			}
		}

		/// <summary>
		/// 경작물 시간단축 - RES 에 의한 업데이트
		/// </summary>
		/// <param name="res"></param>
		public void UpdateByFarmingComplete(Network.CompleteFarmingObjectRes res)
		{
            if (res.userFieldObject != null)
            {
                // Looked up across all fields by unique key. An unknown key is ignored.
                CDFieldObject cDField = GetFieldObjectByFieldObjectUniqueKey(res.userFieldObject.id);
                if (cDField != null)
                {
                    cDField.SetByDB(res.userFieldObject);
                }
            }
		}
		#endregion
	}
}
