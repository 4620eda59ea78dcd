/*
 * Describes a wall or floor skin placed in a zone. It keeps the zone and item ids in SafeInt
 * fields and loads the item table row for the current id on demand. RsDBZone holds two of these
 * and clones them along with itself.
 */
namespace ZenteDex.Network
{
	using System;
	using ZenteDex.GameData;


	public class RsDBSkinItem : RsDBVersion, ICloneable
	{
		protected DBC_ItemData mItemData;

		private SafeInt m_Zone_ID = new SafeInt();

		private SafeInt m_Item_ID = new SafeInt();
		public RsDBSkinItem() { }
		public int Zone_ID
		{
			get { return m_Zone_ID.Get(); }
			set { m_Zone_ID.Set(value); }
		}
		public int Item_ID
		{
			get { return m_Item_ID.Get(); }
			set { m_Item_ID.Set(value); }
		}
		public DBC_ItemData ItemData
		{
			get
			{
				// Reloads when nothing is cached or the cached row belongs to another id, so
				// setting Item_ID is enough to switch the data. An id of 0 or less gives null.
				if (mItemData == null || mItemData.ItemId != Item_ID)
				{
					if (Item_ID > 0)
					{
						mItemData = DBC_ItemData.GetData(Item_ID);
					}
					else
					{
						mItemData = null;
					}
				}

				return mItemData;
			}
		}
		public object Clone()
		{
			RsDBSkinItem retItem = (RsDBSkinItem)MemberwiseClone();

			return retItem;
		}
		protected void Init(long uniqueKey, int itemID)
		{
			Item_ID = itemID;
		}

		public override string ToString()
		{
			if (ItemData != null)
			{
				return string.Format("[RsDBSkinItem] Zone_ID : {0}, Item_Name : {1}, Item_ID : {2}", Zone_ID.ToString(), ItemData.Name, Item_ID.ToString());
			}
			else
			{

				// Without item data, the name part of the text is left empty.
				return string.Format("[RsDBSkinItem] Zone_ID : {0}, Item_Name : {1}, Item_ID : {2}", Zone_ID.ToString(), string.Empty, Item_ID.ToString());
			}
		}
	}
}
