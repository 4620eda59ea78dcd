/*
 * One non-stackable item copy, identified by a unique key, with two skin color IDs and a buff end
 * time, built on RsDBItem's item ID. Both constructors go through Init, which sets the base item
 * with count 1 and fills zero color arguments from the item's table row. SetBuffEndTime sets the
 * end time and marks the item as used.
 */
using System;
using ZenteDex.GameData;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBUniqItem : RsDBItem, ICloneable
	{
		public DateTime BuffEndTime;

		private SafeInt64 m_Item_UniqueKey = new SafeInt64();
		private SafeInt m_SkinColorIdA = new SafeInt();
		private SafeInt m_SkinColorIdB = new SafeInt();

		public RsDBUniqItem()
		{
			Init(0, 0, 0, 0);
		}

		public RsDBUniqItem(long uniqueKey, int itemID, int SkinColorIdA = 0, int SkinColorIdB = 0)
		{
			Init(uniqueKey, itemID, SkinColorIdA, SkinColorIdB);
		}

		public long Item_UniqueKey
		{
			set
			{
				m_Item_UniqueKey.Set(value);
			}
			get
			{
				return m_Item_UniqueKey.Get();
			}
		}

		public int SkinColorIdA
		{
			set
			{
				m_SkinColorIdA.Set(value);
			}
			get
			{
				return m_SkinColorIdA.Get();
			}
		}

		public int SkinColorIdB
		{
			set
			{
				m_SkinColorIdB.Set(value);
			}
			get
			{
				return m_SkinColorIdB.Get();
			}
		}

		public object Clone()
		{
			// Unlike RsDBItem.Clone, no SafeInt fields are reassigned; the copy is only what
			// MemberwiseClone produces.
			return (RsDBUniqItem)this.MemberwiseClone();
		}

		private void Init(long uniqueKey, int itemID, int SkinColorIdA = 0, int SkinColorIdB = 0)
		{
			// With a single argument this resolves to RsDBItem's Init, so the count is 1.
			Init(itemID);

			this.Item_UniqueKey = uniqueKey;

			// Item ID 0, as used by the parameterless constructor, skips the table lookup.
			if(itemID > 0) {
				DBC_ItemData itemData = DBC_ItemData.GetData(itemID, true);
				if (itemData != null) {
					// A nonzero argument wins, and 0 falls back to the item's default color.
					this.SkinColorIdA = ((SkinColorIdA != 0) ? SkinColorIdA : itemData.SkinColorAId);
					this.SkinColorIdB = ((SkinColorIdB != 0) ? SkinColorIdB : itemData.SkinColorBId);
				} else {
					RsDebug.LogError("RsDBUniqItem.Init() DBC_ItemData({0}) is Null!", Item_ID);
				}
			} 
		}

		public void SetBuffEndTime(int BuffTimeTotalSeconds)
		{
			// The end time is UTC now plus the given seconds, so 3600 ends one hour from now. The
			// flag is OR-ed in, so other state flags are kept.
			BuffEndTime = RsTimeSystem.UtcNow + new TimeSpan(0,0,0,BuffTimeTotalSeconds);

			ItemState |= eItemState.IsUseItem;
		}
	}
}
