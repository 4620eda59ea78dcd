/*
 * Holds a user's home as a map from field ID to field record, plus the ID of the field the user is
 * in. Most lookups scan every field in dictionary order and return the first match for a zone or
 * placed object, or sum counts across fields. InitByServer rebuilds the map from the default field
 * table and places preset objects in each zone. Clone copies the object memberwise, then swaps the
 * shared map reference for one built by RsNetFunction.DeepCopyDictionary. UpdateUserInfo and
 * ClearModifiedInfo forward the call to every field.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ZenteDex.GameData;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBHome : RsDBVersion, ICloneable
	{
		//! 현제 유저가 위치한 필드의 ID를 얻는다.
		public int CurrentFieldID;

		//! 홈의 필드를 의미한다.
		public  Dictionary< int,RsDBField>		 FieldDic = new Dictionary<int, RsDBField>();

		public RsDBHome()
		{
		}

		public object Clone()
		{
			RsDBHome home = (RsDBHome)this.MemberwiseClone();
			
			// MemberwiseClone leaves the clone pointing at the same dictionary instance, so the
			// map is replaced before the clone is returned.
			home.FieldDic = RsNetFunction.DeepCopyDictionary<int, RsDBField>(this.FieldDic);

			return home;
		}

		public void InitByServer(string userid, RsDBUser dbUser, int starTreeID)
		{
			// Any earlier fields are dropped by replacing the map rather than merging into it.
			this.FieldDic = new Dictionary<int, RsDBField>();

			foreach (DBC_FieldList field in RsNetGameData.Get.DefaultFields)
			{
				RsDBField dbField = RsDBField.Create(userid, field);
				// This is overwritten on each pass, so after the loop it holds the ID of the last
				// entry in DefaultFields. With no default fields it keeps its earlier value.
				CurrentFieldID = dbField.Field_ID;

				// 기본 설치 아이템을 넣는다
				var zoneList = dbField.ZoneDic.Values.ToList();
				// The loop walks a list copy of the zones, so it does not enumerate ZoneDic itself
				// while MakePresetFieldObjects runs on each zone.
				foreach (RsDBZone zone in zoneList)
				{
					dbField.MakePresetFieldObjects(userid, zone.Zone_ID, dbUser, starTreeID);
				}

				// Dictionary.Add throws if two default fields share a Field_ID.
				FieldDic.Add(dbField.Field_ID, dbField);
			}
		}

		public bool GetFieldByFieldID(int Field_ID, out RsDBField field)
		{
			// This is a direct key lookup; GetFieldByID reaches the same result by scanning values
			// instead.
			return FieldDic.TryGetValue(Field_ID, out field);
		}

		public bool GetFieldByFieldObjectUniqueKey(long fieldObjectUniqueKey, out RsDBField field, out RsDBFieldObject fieldObject)
		{
			// Returns the first field, in enumeration order, whose GetFieldObject finds the key.
			// On a miss both out values are null.
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField findfield = It.Value as RsDBField;
				RsDBFieldObject outfield;
				if (findfield != null && findfield.GetFieldObject(fieldObjectUniqueKey, out outfield))
				{
					field = findfield;
					fieldObject = outfield;
					return true;
				}
			}

			field = null;
			fieldObject = null;
			return false;
		}

		public bool GetFieldByID(int fieldID, out RsDBField field)
		{
			// Compares each value's Field_ID rather than the dictionary key. InitByServer keys
			// every entry by that same ID.
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField findfield = It.Value as RsDBField;
				if (findfield.Field_ID == fieldID)
				{
					field = findfield;
					return true;
				}
			}

			field = null;
			return false;
		}

		public bool GetZone(int zoneID, out RsDBZone zone)
		{
			// A zone ID is matched against each field in turn, and the first non-null result is
			// returned.
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				if (field != null)
				{
					zone = field.GetZone(zoneID);
					if (zone != null)
					{
						return true;
					}
				}
			}

			zone = null;
			return false;
		}

		public RsDBFieldObject GetFieldObjectByUniqueKey(long fieldObjectUniqueKey)
		{
			// Same search as GetFieldByFieldObjectUniqueKey, but returns only the object, or null
			// when no field has it.
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				RsDBFieldObject fieldObject;
				if (field != null && field.GetFieldObject(fieldObjectUniqueKey, out fieldObject))
				{
					return fieldObject;
				}
			}

			return null;
		}

		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			bool update = false;

			// Every field gets the update even after one reports a change. The result is true if
			// any field changed.
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				if (field.UpdateUserInfo(updateKind, dbUser))
				{
					update = true;
				}
			}

			return update;
		}

		public void ClearModifiedInfo()
		{
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				field.ClearModifiedInfo();
			}
		}

		public bool IsCheckPlacementObject(int ItemGroupId, int GradeValue)
		{
			// For each field, gathers its objects in the item group, then reports whether any has
			// a grade at or above GradeValue. Example: grades 2 and 4 with GradeValue 3 gives
			// true.
			Dictionary<int, List<RsDBFieldObject>> placed  = new Dictionary<int, List<RsDBFieldObject>>();
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				if (field == null) { continue; }

				if (!placed.ContainsKey(field.Field_ID)) {
					placed.Add (field.Field_ID, new List<RsDBFieldObject>());
				}
				// The list returned by the field replaces whatever is stored under its ID.
				placed[field.Field_ID] = field.GetFieldObjectsByItemGroupId(ItemGroupId);
			}

			foreach(KeyValuePair< int, List<RsDBFieldObject> > pairs in placed) {
				foreach(RsDBFieldObject p in pairs.Value) {
					if(p.ItemData.Grade >= GradeValue)
						return true;
				}
			}

			return false;
		}

		public bool IsCheckZoneOpen(int zoneID)
		{
			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				// A zone counts as open as soon as any field returns it.
				RsDBZone zone = field.GetZone(zoneID);

				if (zone != null)
				{
					return true;
				}
			}

			return false;
		}

		public int GetFieldItemCount(int ItemID)
		{
			int Count = 0;
			List<RsDBFieldObject> objects = new List<RsDBFieldObject>();
			DBC_ItemData item = DBC_ItemData.GetData(ItemID, true);

			IDictionaryEnumerator It = FieldDic.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBField field = It.Value as RsDBField;
				if (field == null) { continue; }

				// Skin-type items are counted through the field's zone skins; other items are
				// counted as placed objects with that ID. Counts add up across fields, so 2
				// objects in one field and 1 in another give 3.
				if (item.PlaceType == Type_ItemPlaceType.SKINTYPE)
				{
					Count += field.GetZoneSkinItemCount(ItemID);
				}
				else
				{
					objects = field.GetFieldObjectsByItemId(ItemID);
					Count += objects.Count;
				}
			}
			return Count;
		}
	}
}
