using System;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBItem : RsDBVersion, ICloneable
	{
		/// <summary>
		/// Base stackable item. The ID and count are held in SafeInt wrappers.
		/// </summary>
		public eItemState ItemState;
		protected GameData.DBC_ItemData mDbcItemData;

		private SafeInt m_Item_ID = new SafeInt();
		private SafeInt m_ItemCount = new SafeInt();

		public RsDBItem()
		{
			Init(0, 1);
		}

		public RsDBItem(int itemID, int itemCount=1)
		{
			Init(itemID, itemCount);
		}

		public int Item_ID
		{
			set
			{
				m_Item_ID.Set(value);
			}
			get
			{
				return m_Item_ID.Get();
			}
		}

		//!< 아이템의 수량을 의미한다. 스택이 쌓이는 아이템은 이것이 정확이 표시되며, 스택이 쌓이지 않은 아이템은 이것이 무시된다(1)
		public int ItemStackCount
		{
			set
			{
				m_ItemCount.Set(value);
			}
			get
			{
				return m_ItemCount.Get();
			}
		}

		protected void Init(int itemID, int itemCount=1)
		{
			Item_ID = itemID;

			m_ItemCount.Set(itemCount);
		}

		public GameData.DBC_ItemData GetDBCItemData()
		{
			// The cached table row is refetched whenever Item_ID has changed since it was cached.
			if (mDbcItemData == null || mDbcItemData.ItemId != Item_ID) {
				mDbcItemData = GameData.DBC_ItemData.GetData(Item_ID, true);
			}
			return mDbcItemData;
		}

		public object Clone()
		{
			// A shallow copy: the cached row is shared, while the SafeInt fields are given their own
			// copies.
			RsDBItem clone = (RsDBItem)this.MemberwiseClone();
			clone.m_Item_ID = new SafeInt(Item_ID);
			clone.m_ItemCount = new SafeInt(ItemStackCount);
			return clone;
		}
	}
}
