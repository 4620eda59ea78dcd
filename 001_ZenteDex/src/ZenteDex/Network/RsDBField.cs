/*
 * Holds one field's server-side state: its zones, the objects placed in it and its collect farms,
 * each kept in a dictionary keyed by zone id or unique key. Create builds the starting zones from
 * game data; the other methods apply client packets for placing, moving, removing, selling,
 * harvesting and farm selection to those dictionaries. Every change is also written to
 * ModifiedInfo when it is set, so a caller can attach a change record, run several operations,
 * read the record and then call ClearModifiedInfo. Collect farms are refilled by
 * UpdateCollectFarms up to a count that depends on the user's level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	/// <summary>
	/// Zentedex DB field.
	/// </summary>
	[Version(1)]
	public class RsDBField : RsDBVersion, ICloneable
	{
		/// <summary>
		/// Change record for the current operation, excluded from serialization. It stays null
		/// unless a caller assigns it, and then every mutating method below adds updated objects or
		/// removed keys to it.
		/// </summary>
		[NonSerialized]
		protected RsPacketFieldModifiedInfo	m_ModifiedInfo;
		public	string						FieldName = "방";
		/// <summary>
		/// Backing store for Field_ID, read and written only through the property.
		/// </summary>
		private	SafeInt						m_Field_ID = new SafeInt();
		/// <summary>
		/// Placed objects keyed by FieldObject_UniqueKey; the Add and Remove methods use this key
		/// to detect duplicates and missing entries.
		/// </summary>
		public	Dictionary<long, RsDBFieldObject>	FieldObjectDic = new Dictionary<long, RsDBFieldObject>();
		/// <summary>
		/// Zones keyed by Zone_ID; AddZone keeps at most one zone per id.
		/// </summary>
		public	Dictionary<int, RsDBZone>	ZoneDic = new Dictionary<int, RsDBZone>();
		/// <summary>
		/// Collect farms keyed by CollectFarm_UniqueKey, rebuilt to the level-based limits by
		/// UpdateCollectFarms.
		/// </summary>
		public	Dictionary<long, RsDBCollectFarm>	CollectFarmDic = new Dictionary<long, RsDBCollectFarm>();

		#region Properties
		public int Field_ID
		{
			get { return m_Field_ID.Get(); }
			set { m_Field_ID.Set(value);}
		}
		
		public RsPacketFieldModifiedInfo ModifiedInfo
		{
			get
			{
				return m_ModifiedInfo;
			}
			// Assigning a record stamps it with this field's id so the collected changes say which
			// field they belong to; assigning null only clears it.
			set
			{
				m_ModifiedInfo = value;
				if(m_ModifiedInfo != null) m_ModifiedInfo.Field_ID = Field_ID;
			}
		}
		#endregion //Properties

		#region Methods
		/// <summary>
		/// The three dictionaries are replaced with deep copies so the clone can be changed without
		/// touching this field's objects. MemberwiseClone still leaves other reference fields,
		/// including ModifiedInfo, shared with the original.
		/// </summary>
		public object Clone()
		{
			RsDBField clone = (RsDBField)this.MemberwiseClone();
			clone.FieldObjectDic = RsNetFunction.DeepCopyDictionary(FieldObjectDic);
			clone.ZoneDic = RsNetFunction.DeepCopyDictionary(ZoneDic);
			clone.CollectFarmDic = RsNetFunction.DeepCopyDictionary(CollectFarmDic);
			return clone;
		}

		/// <summary>
		/// Builds a new field from a game-data row and adds a zone for each zone of that field
		/// whose buy price types include DEFAULT. Zones without a DEFAULT price type are not
		/// created here, and if the game data has no zone list the field starts with no zones.
		/// </summary>
		static public RsDBField Create(string userid, DBC_FieldList dbcField)
		{
			RsDBField newField = new RsDBField();
			newField.FieldName = dbcField.Name;
			newField.Field_ID = dbcField.FieldId;
			var dicZones = RsNetGameData.Get.GetZoneList(dbcField.FieldId);
			if(dicZones != null)
			{
				IDictionaryEnumerator enumerator = dicZones.GetEnumerator();
				while(enumerator.MoveNext())
				{
					var dbcZone = enumerator.Value as DBC_ZoneList;
					// Used only as a flag: it becomes 1 at the first DEFAULT entry and the loop
					// stops there.
					int defaultPriceTypeCnt = 0;
					for(int n = 0; n < dbcZone.BuyPriceTypeArray.Length; n++)
					{
						if(dbcZone.BuyPriceTypeArray[n] == Ref_PriceType.DEFAULT)
						{
							defaultPriceTypeCnt = 1;
							break;
						}
					}
					
					if(defaultPriceTypeCnt > 0)
					{
						newField.AddZone(userid, dbcZone.ZoneId);
					}
				}
			}
			return newField;
		}
		
		/// <summary>
		/// Ids of zero or below return null without a lookup, so callers such as the skin methods
		/// treat them as an unknown zone.
		/// </summary>
		public RsDBZone GetZone(int zoneID)
		{
			RsDBZone zone = null;
			if(zoneID > 0)
				ZoneDic.TryGetValue(zoneID, out zone);
			return zone;
		}
		
		/// <summary>
		/// Builds the preset objects for one zone of this field, adds each through AddFieldObject
		/// so they get remain counts, a placement time and farming state, and returns them. With no
		/// presets for the field an empty list is returned and nothing is added.
		/// </summary>
		public List<RsDBFieldObject>	MakePresetFieldObjects(string userid, int zone_ID, RsDBUser dbUser, int starTreeID)
		{
			List<DBC_FieldPreset> list = DBC_FieldPreset.GetAll(this.Field_ID);
			if(list.Count > 0)
			{
				List<RsDBFieldObject> listPresetObjects = GetPresetFieldObjects(userid, zone_ID, list, dbUser, starTreeID);
				foreach(var presetObject in listPresetObjects)
					AddFieldObject(presetObject, dbUser);
				return listPresetObjects;
			}
			else
			{
				return new List<RsDBFieldObject>();
			}
		}
		
		/// <summary>
		/// Works in two passes. The first creates one object per preset row of this field and zone,
		/// keyed by the row's CreateIndex. The second turns each row's ParentIndex into the parent
		/// object's unique key. Example: row A with CreateIndex 1 and ParentIndex 0, and row B with
		/// CreateIndex 2 and ParentIndex 1, give B.Parent_UniqueKey equal to A's new key. Objects
		/// are only returned when their zone already exists in ZoneDic.
		/// </summary>
		private	List<RsDBFieldObject> GetPresetFieldObjects(string userid, int zone_ID, List<DBC_FieldPreset> presetList, RsDBUser dbUser, int starTreeID)
		{
			List<RsDBFieldObject>	listPresetObjects = new List<RsDBFieldObject>();
			Dictionary<int, Dictionary<int, KeyValuePair<RsDBFieldObject, int>>> dicKeyParent = new Dictionary<int, Dictionary<int, KeyValuePair<RsDBFieldObject, int>>>();
			foreach(var dbcFieldPreset in presetList)
			{
				if(dbcFieldPreset.FieldId != this.Field_ID)
					continue;
				if(dbcFieldPreset.ZoneId != zone_ID)
					continue;
				var newFieldObject = new RsDBFieldObject();
				// Preset rows with item id 3099 take the starTreeID argument as their item instead
				// of the row's own item id.
				if(dbcFieldPreset.ItemId == 3099)
				{
					newFieldObject.Item_ID = starTreeID;
				}
				else
				{
					newFieldObject.Item_ID = dbcFieldPreset.ItemId;
				}
				newFieldObject.Field_ID = this.Field_ID;
				newFieldObject.Zone_ID = zone_ID;
				// Every preset object gets a fresh unique key from the key generator; parent links
				// are filled in later, once every key exists.
				newFieldObject.FieldObject_UniqueKey = RsKeyGenerator.Instance.NewKey(userid, string.Format("MakePresetFieldObject[FieldId={0}]", dbcFieldPreset.FieldId));
				newFieldObject.Parent_UniqueKey = 0;
				newFieldObject.isFlip = dbcFieldPreset.IsFlip;
				newFieldObject.baseTileCoord_X = dbcFieldPreset.TileCoordX;
				newFieldObject.baseTileCoord_Y = dbcFieldPreset.TileCoordY;
				
				Dictionary<int, KeyValuePair<RsDBFieldObject, int>> dicKeyParents = null;
				if(dicKeyParent.TryGetValue(dbcFieldPreset.ZoneId, out dicKeyParents) == false)
				{
					dicKeyParents = new Dictionary<int, KeyValuePair<RsDBFieldObject, int>>();
					dicKeyParent[dbcFieldPreset.ZoneId] = dicKeyParents;
				}

				// Dictionary.Add throws if two preset rows in the same zone share a CreateIndex.
				dicKeyParents.Add(dbcFieldPreset.CreateIndex, new KeyValuePair<RsDBFieldObject, int>(newFieldObject, dbcFieldPreset.ParentIndex));
			}
			
			// Parents are resolved only after every object is created, so a child can come before
			// its parent in the preset list.
			IDictionaryEnumerator enumKeyParent = dicKeyParent.GetEnumerator();
			while(enumKeyParent.MoveNext())
			{
				int zoneId = (int)enumKeyParent.Key;
				var dicKeyParents = enumKeyParent.Value as Dictionary<int, KeyValuePair<RsDBFieldObject, int>>;
				RsDBZone dbZone = GetZone(zoneId);
				// Objects for a zone that has not been added to this field are dropped and never
				// returned.
				if(dbZone == null)
					continue;
				IDictionaryEnumerator enumKeyParents = dicKeyParents.GetEnumerator();
				while(enumKeyParents.MoveNext())
				{
					int index = (int)enumKeyParents.Key;
					var keyValuePair = (KeyValuePair<RsDBFieldObject, int>)enumKeyParents.Value;
					var fieldObject = keyValuePair.Key;
					int parentIndex = keyValuePair.Value;
					if(fieldObject != null)
					{
						// A ParentIndex of zero or below means the object has no parent, so its
						// Parent_UniqueKey stays 0.
						if(parentIndex > 0)
						{
							KeyValuePair<RsDBFieldObject, int> parentKeyValuePair;
							if(dicKeyParents.TryGetValue(parentIndex, out parentKeyValuePair))
							{
								var parentFieldObject = parentKeyValuePair.Key;
								fieldObject.Parent_UniqueKey = parentFieldObject.FieldObject_UniqueKey;
							}
							else
							{
								// A ParentIndex with no matching CreateIndex is logged and the
								// object is kept with no parent.
								RsDebug.LogError(eRsDebug.GameData
									, "MakePresetFieldObject Parent Find Failed!!! Field_ID = {0}, ItemId = {1}, CreateIndex = {2}, ParentIndex = {3}"
									, Field_ID, fieldObject.Item_ID, index, parentIndex);
							}
						}
						listPresetObjects.Add(fieldObject);
					}
				}
			}
			
			
			return listPresetObjects;
		}
		
		/// <summary>
		/// Returns false without changes when the zone already exists. Otherwise it creates the
		/// zone with a generated unique key, this field's id and the current UTC time.
		/// </summary>
		public bool AddZone(string userID, int zoneID)
		{
			if(this.GetZone(zoneID) != null)
				return false;
				
			var newZone = new RsDBZone();
			newZone.Zone_UniqueKey = RsKeyGenerator.Instance.NewKey(userID, string.Format("Create Zone[FieldId={0},ZoneID={1}]", this.Field_ID, zoneID));
			newZone.Zone_ID = zoneID;
			newZone.Field_ID = this.Field_ID;
			newZone.regData = RsTimeSystem.UtcNow;
			ZoneDic[newZone.Zone_ID] = newZone;
			return true;
		}

		/// <summary>
		/// Adds a single object and returns false, changing nothing, when its unique key is already
		/// present. Before the add it sets RemainCount: eatable items take EatableCnt, and
		/// consume-type farm items take the farm data's LifeCnt. It also stamps the placement time
		/// and starts farming state.
		/// </summary>
		public bool AddFieldObject(RsDBFieldObject newFieldObject, RsDBUser dbUser)
		{
			if(FieldObjectDic.ContainsKey(newFieldObject.FieldObject_UniqueKey) == false)
			{
				if(newFieldObject.ItemData.Eatable == true)
				{
					newFieldObject.RemainCount = newFieldObject.ItemData.EatableCnt;
				}
				else if(newFieldObject.ItemData.FarmType == Type_FarmType.CONSUMETYPE)
				{
					var farmData = DBC_FarmData.GetData(newFieldObject.ItemData.FarmId, true);
					// If the farm data lookup returns null, RemainCount is left unchanged.
					if(farmData != null)
					{
						newFieldObject.RemainCount = farmData.LifeCnt;
					}
				}
				
				newFieldObject.PlacementTime = RsTimeSystem.UtcNow;
				newFieldObject.InitFarming(dbUser);
				if(this.ModifiedInfo != null)
					this.ModifiedInfo.UpdateFieldObjectDic[newFieldObject.FieldObject_UniqueKey] = newFieldObject;
				FieldObjectDic.Add(newFieldObject.FieldObject_UniqueKey, newFieldObject);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns false when the key is not present. The removal is logged in ModifiedInfo before
		/// the object leaves the dictionary.
		/// </summary>
		public bool RemoveFieldObject(RsDBFieldObject removeFieldObject)
		{
			if(FieldObjectDic.ContainsKey(removeFieldObject.FieldObject_UniqueKey))
			{
				if(this.ModifiedInfo != null)
					this.ModifiedInfo.RemoveFieldObjectList.Add(removeFieldObject.FieldObject_UniqueKey);
				FieldObjectDic.Remove(removeFieldObject.FieldObject_UniqueKey);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Only records the given object as changed in ModifiedInfo; it does not replace the
		/// dictionary entry. It returns true when the key is present even if no change record is
		/// attached.
		/// </summary>
		public bool	UpdateFieldObject(RsDBFieldObject fieldObject)
		{
			if(FieldObjectDic.ContainsKey(fieldObject.FieldObject_UniqueKey))
			{
				if(this.ModifiedInfo != null)
					this.ModifiedInfo.UpdateFieldObjectDic[fieldObject.FieldObject_UniqueKey] = fieldObject;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Places objects sent from the inventory. KeyPairDic maps client-side keys to server
		/// unique keys for both the object and its parent. A missing mapping is logged, and the
		/// object is still passed to AddFieldObject, which skips it if its key is already in use.
		/// </summary>
		public void AddFieldObject(string userid, Dictionary<long, long> KeyPairDic, RsPacketInvenToFieldObject[] invenToFieldObjects, RsDBUser dbUser)
		{
			for(int i = 0; i < invenToFieldObjects.Length; ++i)
			{
				var newObj = new RsDBFieldObject();
				RsNetFunction.CopyTo(newObj, invenToFieldObjects[i]);
				long uniqueKey = 0;
				if(KeyPairDic.TryGetValue(invenToFieldObjects[i].FieldObject_ClientKey, out uniqueKey))
				{
					newObj.FieldObject_UniqueKey = uniqueKey;
				}
				else
				{
					RsNetFunction.LogError("RsDBField.AddFieldobject [ KeyPairDic find failed. myClientKey = {0}, itemID = {1}, itemName = {2}", invenToFieldObjects[i].FieldObject_ClientKey, newObj.Item_ID, newObj.ItemData.Name);
				}
				
				// A Parent_ClientKey of 0 means the object has no parent, so no mapping is looked
				// up.
				if(invenToFieldObjects[i].Parent_ClientKey != 0)
				{
					long parentUniquKey = 0;
					if(KeyPairDic.TryGetValue(invenToFieldObjects[i].Parent_ClientKey, out parentUniquKey))
					{
						newObj.Parent_UniqueKey = parentUniquKey;
					}
					else
					{
						RsNetFunction.LogError("RsDBField.AddFieldobject [ KeyPairDic find failed. parentClientKey = {0}, itemID = {1}, itemName = {2}", invenToFieldObjects[i].Parent_ClientKey, newObj.Item_ID, newObj.ItemData.Name);
					}
				}
				
				AddFieldObject(newObj, dbUser);
			}
		}
		
		/// <summary>
		/// Applies position, flip and parent changes to existing objects. Entries whose unique key
		/// is not in FieldObjectDic are skipped without error.
		/// </summary>
		public void MoveFieldObject(Dictionary<long, long> KeyPairDic, RsPacketFieldObjectMove[] FieldObjectMoves)
		{
			for(int i = 0; i < FieldObjectMoves.Length; ++i)
			{
				RsDBFieldObject targetObj = null;
				if(FieldObjectDic.TryGetValue(FieldObjectMoves[i].FieldObject_UniqueKey, out targetObj))
				{
					//재배시간 체크를 위한 처리
					if(targetObj.isFlip != FieldObjectMoves[i].isFlip || targetObj.baseTileCoord_X != FieldObjectMoves[i].baseTileCoord_X || targetObj.baseTileCoord_Y != FieldObjectMoves[i].baseTileCoord_Y)
					{
						targetObj.PlacementTime = RsTimeSystem.UtcNow;
					}
					
					RsNetFunction.CopyTo(targetObj, FieldObjectMoves[i]);
					
					// Set after CopyTo so this mapping decides the parent. A positive client key
					// with a mapping links to that parent; an unmapped or non-positive key
					// detaches the object by setting 0.
					if(FieldObjectMoves[i].Parent_ClientKey > 0)
					{
						long parent_UniqueKey = 0;
						if(KeyPairDic.TryGetValue(FieldObjectMoves[i].Parent_ClientKey, out parent_UniqueKey))
						{
							targetObj.Parent_UniqueKey = parent_UniqueKey;
						}
						else
						{
							targetObj.Parent_UniqueKey = 0;
						}
					}
					else
					{
						targetObj.Parent_UniqueKey = 0;
					}
					
					if(this.ModifiedInfo != null)
						this.ModifiedInfo.UpdateFieldObjectDic[targetObj.FieldObject_UniqueKey] = targetObj;
				}
			}
		}
		
		/// <summary>
		/// Returns objects to the inventory and returns true if any entry failed, either because
		/// the key is unknown or the item id differs. Valid entries are still removed, so a true
		/// result can come with partial changes.
		/// </summary>
		public bool	RemoveFieldObject(RsPacketFieldObjectToInven[] fieldObjectToInvens, ref RsDBProfile dbProfile)
		{
			bool isError = false;
			for(int i = 0; i < fieldObjectToInvens.Length; ++i)
			{
				RsDBFieldObject targetObj = null;
				if(FieldObjectDic.TryGetValue(fieldObjectToInvens[i].FieldObject_UniqueKey, out targetObj))
				{
					if(targetObj.Item_ID== fieldObjectToInvens[i].Item_ID)
					{
						FieldObjectDic.Remove(fieldObjectToInvens[i].FieldObject_UniqueKey);
						if(this.ModifiedInfo != null)
							this.ModifiedInfo.RemoveFieldObjectList.Add(fieldObjectToInvens[i].FieldObject_UniqueKey);
					}
					else
					{
						isError = true;
					}
				}
				else
				{
					isError = true;
				}
			}
			return isError;
		}
		
		/// <summary>
		/// Same checks and return value as the inventory variant, but each removed object also
		/// credits dbProfile with its item's sell price type and value. If the item data lookup
		/// returns null, the object is removed without payment.
		/// </summary>
		public bool	RemoveFieldObject(RsPacketFieldObjectSell[] fieldObjectSells, ref RsDBProfile dbProfile)
		{
			bool isError = false;
			for(int i = 0; i < fieldObjectSells.Length; ++i)
			{
				RsDBFieldObject targetObj = null;
				if(FieldObjectDic.TryGetValue(fieldObjectSells[i].FieldObject_UniqueKey, out targetObj))
				{
					if(targetObj.Item_ID == fieldObjectSells[i].Item_ID)
					{
                        DBC_ItemData dbcItemData = DBC_ItemData.GetData(targetObj.Item_ID, true);
                        if(dbcItemData != null)
                            RsNetFunction.AddMoney(dbProfile, dbcItemData.SellPriceType, dbcItemData.SellPriceValue);
						FieldObjectDic.Remove(fieldObjectSells[i].FieldObject_UniqueKey);
						if(this.ModifiedInfo != null)
							this.ModifiedInfo.RemoveFieldObjectList.Add(fieldObjectSells[i].FieldObject_UniqueKey);
					}
					else
					{
						isError = true;
					}
				}
				else
				{
					isError = true;
				}
			}
			return isError;
		}
		
		/// <summary>
		/// Thin wrappers over TryGetValue; the out value is null when the key is absent.
		/// </summary>
		public bool GetFieldObject(long fieldObjectUniqueKey, out RsDBFieldObject dbFieldObject)
		{
			return FieldObjectDic.TryGetValue(fieldObjectUniqueKey, out dbFieldObject);
		}

		public bool GetCollectFarm(long collectFarmUniqueKey, out RsDBCollectFarm dbFarm)
		{
			return CollectFarmDic.TryGetValue(collectFarmUniqueKey, out dbFarm);
		}

		/// <summary>
		/// Creates a collect farm only for collect-type farm data with a positive item id, and
		/// returns false otherwise. A null argument or another farm type returns false without
		/// logging.
		/// </summary>
		public bool AddCollectFarm(string userid, DBC_FarmData dbcFarmData, RsDBUser dbUser)
		{
			if(dbcFarmData != null 
				&& dbcFarmData.FarmType == Type_FarmType.COLLECTTYPE)
			{
				if(dbcFarmData.ItemId > 0)
				{
					var newFarm = new RsDBCollectFarm();
					newFarm.CollectFarm_UniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBField.AddCollectFarm");
					newFarm.Item_ID = dbcFarmData.ItemId;
					// The farm starts its farming state with 0 as the second argument.
					newFarm.InitFarming(dbcFarmData, 0, dbUser);
					CollectFarmDic.Add(newFarm.CollectFarm_UniqueKey, newFarm);
					if(this.ModifiedInfo != null)
						this.ModifiedInfo.UpdateCollectFarmDic[newFarm.CollectFarm_UniqueKey] = newFarm;
					return true;
				}
				else
				{
					RsNetFunction.LogError("RsDBField.AddCollectFarm [ ItemID is zero. FarmID = {0}, FarmName = {1}", dbcFarmData.FarmId, dbcFarmData.Name);
				}
			}
			return false;
		}

		public void RemoveCollectFarm(long collectFarmUniqueKey)
		{
			RsDBCollectFarm dbFarm;
			if(GetCollectFarm(collectFarmUniqueKey, out dbFarm))
			{
				if(this.ModifiedInfo != null)
					this.ModifiedInfo.RemoveCollectFarmList.Add(collectFarmUniqueKey);
				CollectFarmDic.Remove(collectFarmUniqueKey);
			}
		}

		/// <summary>
		/// Tops up collect farms to the limit for each gather type and returns true if any were
		/// created. For each collect data row, the limit is the LimitCntArray entry at the last
		/// index whose level is at or below the user's level. Example: levels {1,10,20} with counts
		/// {2,3,5} at user level 12 gives 3. Existing farms of that type are subtracted, so with
		/// one existing farm two new ones are created.
		/// </summary>
		public bool UpdateCollectFarms(string userid, RsDBUser dbUser)
		{
			bool isModified = false;
			Dictionary<Type_GatherFarmType, int> dicFarmType = new Dictionary<Type_GatherFarmType, int>();
			List<DBC_FieldCollectData> listFieldCollectData = DBC_FieldCollectData.GetAll(this.Field_ID);
			foreach(var fieldCollectData in listFieldCollectData)
			{
				int limitCnt = 0;
				for(int i = 0; i < fieldCollectData.LimitCntLevelArray.Length; ++i)
				{
					if(fieldCollectData.LimitCntLevelArray[i] <= dbUser.LevelInfo.UserLevel)
					{
						// A level entry with no matching count entry leaves the limit as it was.
						if(i < fieldCollectData.LimitCntArray.Length)
							limitCnt = fieldCollectData.LimitCntArray[i];
					}
				}
				
				// When two rows share a gather type, the later row's limit replaces the earlier
				// one.
				dicFarmType[fieldCollectData.GatherFarmType] = limitCnt;
			}
			
			var removeCollectFarmList = new List<long>();
			IDictionaryEnumerator dicEnumerator = CollectFarmDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var key = (long)dicEnumerator.Key;
				var collectFarm = dicEnumerator.Value as RsDBCollectFarm;
				if(collectFarm != null)
				{
					var farmData = collectFarm.FarmData;
					if(farmData != null
						&& farmData.FarmType == Type_FarmType.COLLECTTYPE)
					{
						int limitCnt = 0;
						if(dicFarmType.TryGetValue(farmData.GatherFarmType, out limitCnt))
						{
							// Counts can go negative when more farms exist than the limit; such
							// types create nothing.
							dicFarmType[farmData.GatherFarmType] = limitCnt - 1;
						}
					}
					else
					{
						// Farms without farm data or whose farm data is not collect-type are
						// marked for removal.
						removeCollectFarmList.Add(key);
					}
				}
				else
				{
					removeCollectFarmList.Add(key);
				}
			}
			
			// Removal happens after the loop because changing a Dictionary while enumerating it
			// throws InvalidOperationException.
			foreach(var key in removeCollectFarmList)
			{
				CollectFarmDic.Remove(key);
			}
			
			dicEnumerator = dicFarmType.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var farmType = (Type_GatherFarmType)dicEnumerator.Key;
				var createCount = (int)dicEnumerator.Value;
				if(createCount > 0)
				{
					var listFarmData = RsNetGameData.Get.GetFarmDatasByGatherFarmType(farmType);
					if(listFarmData == null)
						continue;
					
					var listAvailableFarmData = new List<DBC_FarmData>();
					foreach(var farmData in listFarmData)
					{
						// Only farm data whose open conditions the user meets is used for random
						// selection; if none qualify the type is logged and skipped.
						if(RsNetFunction.IsCheckOpenCondition(dbUser, farmData.OpenDataIdArray, farmData.OpenValueArray))
						{
							listAvailableFarmData.Add(farmData);
						}
					}
					
					if(listAvailableFarmData.Count > 0)
					{
						var farmDataArray = listAvailableFarmData.ToArray();
						for(int i = 0; i < createCount; ++i)
						{
							// Each new farm picks one qualifying farm data row by a random index,
							// so the same row can be picked more than once.
							int random = RsNetRandom.CreateRandomNumber(0, farmDataArray.Length);
							AddCollectFarm(userid, farmDataArray[random], dbUser);
							isModified = true;
						}
					}
					else
					{
						RsNetFunction.LogError("RsDBField.UpdateCollectFarms [ FarmList is zero. gatherFarmType = {0}", farmType);
					}
				}
			}
			
			return isModified;
		}

		/// <summary>
		/// Harvests either a placed object or a collect farm; a positive fieldObjectUniqueKey takes
		/// precedence. For objects, the client's flip and coordinates are applied first. After a
		/// successful harvest a consume-type object is kept while RemainCount is above zero and
		/// removed at zero, a collect-type object is removed, and other objects are recorded as
		/// updated. Failure results are mapped to the matching response codes.
		/// </summary>
		public RES_FARMING_HARVEST.eResult DoHarvest(string userid, long fieldObjectUniqueKey, long collectFarmUniqueKey, bool isFlip, int coordX, int coordY, ref RsDBUser dbUser, Res_Base sendData)
		{
			if(fieldObjectUniqueKey > 0)
			{
				RsDBFieldObject dbFieldObject = null;
				if(GetFieldObject(fieldObjectUniqueKey, out dbFieldObject))
				{
					dbFieldObject.isFlip = isFlip;
					dbFieldObject.baseTileCoord_X = coordX;
					dbFieldObject.baseTileCoord_Y = coordY;
					
					var result = dbFieldObject.DoHarvest(userid, ref dbUser, sendData);
					if(result == RsDBFarm.eFarmResult.Success)
					{
						if(dbFieldObject.ItemData.FarmType == Type_FarmType.CONSUMETYPE)
						{
							if(dbFieldObject.RemainCount > 0)
							{
								UpdateFieldObject(dbFieldObject);
							}
							else
							{
								RemoveFieldObject(dbFieldObject);
							}
						}
						else if(dbFieldObject.ItemData.FarmType == Type_FarmType.COLLECTTYPE)
						{
							RemoveFieldObject(dbFieldObject);
						}
						else
						{
							UpdateFieldObject(dbFieldObject);
						}
					}
					else
					{
						if(result == RsDBFarm.eFarmResult.NotFarmingObject)
						{
							return RES_FARMING_HARVEST.eResult.NotFarmingObject;
						}
						else if(result == RsDBFarm.eFarmResult.NotFarmingComplete)
						{
							return RES_FARMING_HARVEST.eResult.NotFarmingComplete;
						}
						else if(result == RsDBFarm.eFarmResult.MissmathPassPrice)
						{
							return RES_FARMING_HARVEST.eResult.MissmathPassPrice;
						}
						else if(result == RsDBFarm.eFarmResult.NotEnoughPassPrice)
						{
							return RES_FARMING_HARVEST.eResult.NotEnoughPassPrice;
						}
						else
						{
							return RES_FARMING_HARVEST.eResult.UnDefinedError;
						}
					}
				}
				else
				{
					return RES_FARMING_HARVEST.eResult.Unknown_FieldObject;
				}
			}
			else if(collectFarmUniqueKey > 0)
			{
				RsDBCollectFarm dbCollectFarm = null;
				if(GetCollectFarm(collectFarmUniqueKey, out dbCollectFarm))
				{
					// A successful collect-farm harvest removes the farm and immediately calls
					// UpdateCollectFarms, so the farm count is refilled up to the current limit.
					var result = dbCollectFarm.DoHarvestReward(userid, ref dbUser, sendData);
					if(result == RsDBFarm.eFarmResult.Success)
					{
						RemoveCollectFarm(collectFarmUniqueKey);
						UpdateCollectFarms(userid, dbUser);
					}
					else
					{
						if(result == RsDBFarm.eFarmResult.NotFarmingObject)
						{
							return RES_FARMING_HARVEST.eResult.NotFarmingObject;
						}
						else if(result == RsDBFarm.eFarmResult.NotFarmingComplete)
						{
							return RES_FARMING_HARVEST.eResult.NotFarmingComplete;
						}
					}
				}
				else
				{
					return RES_FARMING_HARVEST.eResult.Unknown_CollectFarm;
				}
			}
			return RES_FARMING_HARVEST.eResult.Success;
		}
		
		/// <summary>
		/// Runs a farm selection on a placed object. The client's select time must lie between
		/// clientStartTime and clientEndTime, and the seconds remaining until the end are passed
		/// on. Example: start 10:00:00, select 10:00:30, end 10:01:00 gives 30 and 30; a select
		/// time before the start makes startTime negative.
		/// </summary>
		public RES_FARMING_SELECT.eResult DoFarmingSelect(string userid, RsRequestFarmingSelectEntity selectEntity, DateTime clientStartTime, DateTime clientEndTime, ref RsDBUser dbUser)
		{
			if(selectEntity.FieldObject_UniqueKey > 0)
			{
				RsDBFieldObject dbFieldObject = null;
				if(GetFieldObject(selectEntity.FieldObject_UniqueKey, out dbFieldObject))
				{
					double startTime = (selectEntity.ClientSelectTime - clientStartTime).TotalSeconds;
					double endTime = (clientEndTime - selectEntity.ClientSelectTime).TotalSeconds;
					if(startTime < 0f || endTime < 0f)
					{
						// The object is still recorded as updated when the time check fails and
						// WrongSelectTime is returned.
						UpdateFieldObject(dbFieldObject);
						return RES_FARMING_SELECT.eResult.WrongSelectTime;
					}
					
					var result = dbFieldObject.DoFarmingSelect(selectEntity.Select_FarmID, endTime, ref dbUser);
					if(result == RES_FARMING_SELECT.eResult.Success)
					{
						// After a successful selection, consume-type and collect-type objects
						// leave the field; all others are recorded as updated.
						if(dbFieldObject.ItemData.FarmType == Type_FarmType.CONSUMETYPE 
							|| dbFieldObject.ItemData.FarmType == Type_FarmType.COLLECTTYPE)
						{
							RemoveFieldObject(dbFieldObject);
						}
						else
						{
							UpdateFieldObject(dbFieldObject);
						}
					}
					
					return result;					
				}
				else
				{
					return RES_FARMING_SELECT.eResult.Unknown_FieldObject;
				}
			}
			return RES_FARMING_SELECT.eResult.Unknown_FieldObject;
		}
		
		/// <summary>
		/// Completes farming on a placed object using the given pass price. On success the object
		/// is recorded as updated; failures map to the matching response codes, and any code not
		/// listed becomes UnDefinedError.
		/// </summary>
		public RES_FARMING_COMPLETE.eResult DoFarmingComplete(string userid, long fieldObjectUniqueKey, Ref_PriceType passPriceType, int passPriceValue, RsDBUser dbUser)
		{
			if(fieldObjectUniqueKey > 0)
			{
				RsDBFieldObject dbFieldObject = null;
				if(GetFieldObject(fieldObjectUniqueKey, out dbFieldObject))
				{
					var result = dbFieldObject.DoFarmingComplete(userid, passPriceType, passPriceValue, dbUser);
					if(result == RsDBFarm.eFarmResult.Success)
					{
						UpdateFieldObject(dbFieldObject);
						return RES_FARMING_COMPLETE.eResult.Success;
					}
					else
					{
						if(result == RsDBFarm.eFarmResult.NotFarmingObject)
						{
							return RES_FARMING_COMPLETE.eResult.NotFarmingObject;
						}
						else if(result == RsDBFarm.eFarmResult.MissmathPassPrice)
						{
							return RES_FARMING_COMPLETE.eResult.MissmathPassPrice;
						}
						else if(result == RsDBFarm.eFarmResult.NotEnoughPassPrice)
						{
							return RES_FARMING_COMPLETE.eResult.NotEnoughPassPrice;
						}
						else
						{
							return RES_FARMING_COMPLETE.eResult.UnDefinedError;
						}
					}
				}
				else
				{
					return RES_FARMING_COMPLETE.eResult.Unknown_FieldObject;
				}
			}
			return RES_FARMING_COMPLETE.eResult.Unknown_FieldObject;
		}
		
		/// <summary>
		/// Linear scan over every placed object; the returned list is new and empty when nothing
		/// matches.
		/// </summary>
		public List<RsDBFieldObject> GetFieldObjectsByItemId(int ItemId)
		{
			List<RsDBFieldObject> listFieldObject = new List<RsDBFieldObject>();
			IDictionaryEnumerator dicEnumerator = FieldObjectDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var fieldObject = dicEnumerator.Value as RsDBFieldObject;
				if(fieldObject.Item_ID == ItemId)
				{
					listFieldObject.Add(fieldObject);
				}
			}
			return listFieldObject;
		}
		
		/// <summary>
		/// Matches on the item data's group id rather than the item id, again by a full scan.
		/// </summary>
		public List<RsDBFieldObject> GetFieldObjectsByItemGroupId(int ItemGroupId)
		{
			List<RsDBFieldObject> listFieldObject = new List<RsDBFieldObject>();
			IDictionaryEnumerator dicEnumerator = FieldObjectDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var fieldObject = dicEnumerator.Value as RsDBFieldObject;
				if(fieldObject.ItemData.ItemGroupId == ItemGroupId)
				{
					listFieldObject.Add(fieldObject);
				}
			}
			return listFieldObject;
		}
		
		/// <summary>
		/// Passes a user-info change to every placed object, collect farm and zone, and returns
		/// true if any of them reports a change. When updateKind has the CollectFarmList bit set,
		/// it also refills collect farms using the profile's user id.
		/// </summary>
		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			bool isModified = false;
			IDictionaryEnumerator dicEnumerator = FieldObjectDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var fieldObject = dicEnumerator.Value as RsDBFieldObject;
				if(fieldObject != null && fieldObject.UpdateUserInfo(updateKind, dbUser) == true)
					isModified = true;
			}

			dicEnumerator = CollectFarmDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var collectFarm = dicEnumerator.Value as RsDBCollectFarm;
				if(collectFarm != null && collectFarm.UpdateUserInfo(updateKind, dbUser) == true)
					isModified = true;
			}
			
			dicEnumerator = ZoneDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				var zone = dicEnumerator.Value as RsDBZone;
				if(zone != null && zone.UpdateUserInfo(updateKind, dbUser) == true)
					isModified = true;
			}
			
			if((updateKind & eRsDBUpdate.CollectFarmList) == eRsDBUpdate.CollectFarmList &&
					UpdateCollectFarms(dbUser.Profile.UserID, dbUser))
				isModified = true;
			
			return isModified;
		}

		/// <summary>
		/// Goes through the property setter, which skips stamping when given null.
		/// </summary>
		public void ClearModifiedInfo()
		{
			ModifiedInfo = null;
		}
		
		//Skin
		public bool	GetSkinItem(int zoneId, Type_ItemPlaceSkinType skinType, out RsDBSkinItem item)
		{
			// The out value is given a new item first so it is set even when false is returned.
			item = new RsDBSkinItem();
			RsDBZone zone = GetZone(zoneId);
			if(zone == null)
				return false;
			// FLOORSKIN returns the zone's Skin_Floor and CEILINGSKIN returns its Skin_Wall; any
			// other skin type, or an unknown zone, returns false.
			if(skinType == Type_ItemPlaceSkinType.FLOORSKIN)
			{
				item = zone.Skin_Floor;
				return true;
			}
			else if(skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
			{
				item = zone.Skin_Wall;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// The change is handed to the zone identified in the packet. It returns false when that
		/// zone does not exist, including for ids of zero or below.
		/// </summary>
		public bool	AddSkinItem(RsPacketInvenToZoneSkinItem item)
		{
			int zoneId = item.SkinItem_ZoneID;
			
			RsDBZone zone = GetZone(zoneId);
			
			if(zone != null)
			{
				zone.AddSkinItem(item);
				return true;
			}
			
			return false;
		}
		
		public bool	RemoveSkinItem(RsPacketZoneToInvenSkinItem item)
		{
			int zoneId = item.SkinItem_ZoneID;
			
			RsDBZone zone = GetZone(zoneId);
			
			if(zone != null)
			{
				zone.RemoveSkinItem(item);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// A sold skin is removed the same way as one returned to the inventory, and no money is
		/// added here.
		/// </summary>
		public bool RemoveSkinItemBySell(RsPacketZoneToSellSkinItem item)
		{
			return RemoveSkinItem(item);
		}
		
		/// <summary>
		/// Counts the zones whose floor or wall skin uses the item. A zone with both skins matching
		/// counts twice, so two such zones give 4.
		/// </summary>
		public int GetZoneSkinItemCount(int ItemID)
		{
			int count = 0;
			
			IDictionaryEnumerator dicEnumerator = ZoneDic.GetEnumerator();
			while(dicEnumerator.MoveNext())
			{
				RsDBZone zone = dicEnumerator.Value as RsDBZone;
				if(zone.Skin_Floor.Item_ID == ItemID)
				{
					count++;
				}
				
				if(zone.Skin_Wall.Item_ID == ItemID)
				{
					count++;
				}
			}
			
			
			return count;
		}
		#endregion //Methods
	};
}
