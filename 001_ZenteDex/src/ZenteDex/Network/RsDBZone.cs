/*
 * Holds one zone of a user's home: its unique key, zone id and field id in SafeInt64 and SafeInt
 * fields, a creation time, and separate wall and floor skin items. The zone table row is loaded on
 * demand for the current Zone_ID. Skin packets replace or reset the matching skin slot, chosen by
 * the item's place skin type. UpdateUserInfo adds the zone's placeable tile counts to the
 * profile's deco point tally.
 */
namespace ZenteDex.Network
{
	using System;
	using System.Collections.Generic;
	using ZenteDex.GameData;

	[Version(1)]
	public class RsDBZone : RsDBVersion, ICloneable
	{
		private SafeInt64 m_Zone_UniqueKey = new SafeInt64();

		private SafeInt m_Zone_ID = new SafeInt();

		private SafeInt m_Field_ID = new SafeInt();
		private RsDBSkinItem m_Skin_Wall = new RsDBSkinItem();
		private RsDBSkinItem m_Skin_Floor = new RsDBSkinItem();

		/// <summary>
		/// Set from RsTimeSystem.UtcNow when the object is built.
		/// </summary>
		public DateTime regData = RsTimeSystem.UtcNow;

		protected DBC_ZoneList mZoneData;

		public RsDBZone() { }

		public long Zone_UniqueKey
		{
			get { return m_Zone_UniqueKey.Get(); }
			set { m_Zone_UniqueKey.Set(value); }
		}
		public int Zone_ID
		{
			get { return m_Zone_ID.Get(); }
			set { m_Zone_ID.Set(value); }
		}
		public int Field_ID
		{
			get { return m_Field_ID.Get(); }
			set { m_Field_ID.Set(value); }
		}
		public RsDBSkinItem Skin_Wall { get { return m_Skin_Wall; } set { m_Skin_Wall = value; } }
		public RsDBSkinItem Skin_Floor { get { return m_Skin_Floor; } set { m_Skin_Floor = value; } }
		public DBC_ZoneList ZoneData
		{
			get
			{
				// Uses the same caching as RsDBSkinItem.ItemData: the row reloads when the id has
				// changed, and an id of 0 or less gives null.
				if (mZoneData == null || mZoneData.ZoneId != Zone_ID)
				{
					if (Zone_ID > 0)
					{
						mZoneData = DBC_ZoneList.GetData(Zone_ID);
					}
					else
					{
						mZoneData = null;
					}
				}

				return mZoneData;
			}
		}

		public object Clone()
		{
			RsDBZone retItem = (RsDBZone)MemberwiseClone();
			// The skins are cloned so the copy and the source do not share skin objects.
			retItem.Skin_Wall = (RsDBSkinItem)Skin_Wall.Clone();
			retItem.Skin_Floor = (RsDBSkinItem)Skin_Floor.Clone();
			return retItem;
		}

		public void AddSkinItem(RsPacketInvenToZoneSkinItem item)
		{
			// The item id must exist in the item table; a null row would throw at the next line.
			var data = DBC_ItemData.GetData(item.Item_ID);

			var skinType = data.PlaceSkinType;

			// room:skin -> zone:wall,floor
			if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
			{
				Skin_Floor = new RsDBSkinItem();
				// Copies the same-named members from the table row first, then sets the zone and
				// item ids so the packet's values win.
				RsNetFunction.CopyTo(Skin_Floor, data);

				Skin_Floor.Zone_ID = item.SkinItem_ZoneID;
				Skin_Floor.Item_ID = item.Item_ID;
			}
			else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
			{
				// A CEILINGSKIN item goes into the wall slot; any other skin type leaves both
				// slots unchanged.
				Skin_Wall = new RsDBSkinItem();
				RsNetFunction.CopyTo(Skin_Wall, data);

				Skin_Wall.Zone_ID = item.SkinItem_ZoneID;
				Skin_Wall.Item_ID = item.Item_ID;
			}

		}

		public void RemoveSkinItem(RsPacketZoneToInvenSkinItem item)
		{
			var data = DBC_ItemData.GetData(item.Item_ID);

			var skinType = data.PlaceSkinType;

			if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
			{
				// Removal puts an empty skin item in place instead of null, so Skin_Floor and
				// Skin_Wall stay non-null for Clone.
				Skin_Floor = new RsDBSkinItem();
			}
			else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
			{
				Skin_Wall = new RsDBSkinItem();
			}
		}

		/// <summary>
		/// <para>DecoPoint 갱신 시 존 영역들의 배치 가능 타일 수를 프로필 계산에 더한다.</para>
		/// </summary>
		/// <param name="updateKind">갱신 종류</param>
		/// <returns>항상 false</returns>
		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			if ((updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
			{
				// Each area of the zone adds its PlaceableTileCount; a null result adds nothing.
				var zoneAreaDatas = DBC_ZoneAreaInfo.GetAll(Zone_ID);
				if (zoneAreaDatas != null)
				{
					foreach (DBC_ZoneAreaInfo iter in zoneAreaDatas)
					{
						dbUser.Profile.AddCalculateTotalTileCount(iter.PlaceableTileCount);
					}
				}
			}

			return false;
		}
	}
}
