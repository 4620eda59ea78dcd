/*
 * Describes a skin item placed in a zone. It adds to the inventory item a zone id, a placement
 * skin type and two 64-bit keys kept in SafeInt wrappers. An instance can be created empty, from
 * server zone skin info, or filled from a DB record through RsNetFunction.CopyTo.
 */
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDSkinItem : CDInventoryItem
	{
		public Type_ItemPlaceSkinType placeSkinType;
		private SafeInt m_Zone_ID = new SafeInt();

		private SafeInt64 m_FieldObject_UniqueKey = new SafeInt64();
		private SafeInt64 m_Item_UniqueKey = new SafeInt64();

		public CDSkinItem()
		{
			Item_ClientKey = RsKeyGenerator.Instance.NewKey("Local Client", "CDFieldObject.Create");
		}

		public CDSkinItem(ZoneSkinInfo info)
		{
			// The client key is generated per current user id, unlike the parameterless
			// constructor's fixed local scope.
			Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			Zone_ID = info.zoneId;
			Item_ID = info.skinItemId;
			placeSkinType = info.type;
		}

		public int Zone_ID
		{
			get { return m_Zone_ID.Get(); }
			set { m_Zone_ID.Set(value); }
		}

		public long FieldObject_UniqueKey
		{
			get { return m_FieldObject_UniqueKey.Get(); }
			set { m_FieldObject_UniqueKey.Set(value); }
		}

		public long Item_UniqueKey
		{
			get { return m_Item_UniqueKey.Get(); }
			set { m_Item_UniqueKey.Set(value); }
		}

		public void SetByDB(RsDBSkinItem dbSkinItem)
		{
			RsNetFunction.CopyTo(this, dbSkinItem);
		}

		public Type_ItemPlaceSkinType GetItemPlaceSkinType()
		{
			// Max stands for no placement type when the item has no table data.
			if (ItemData is null)
				return Type_ItemPlaceSkinType.Max;

			return ItemData.PlaceSkinType;
		}

		public override string ToString()
		{
			if (ItemData is null) return string.Format("[CDSkinItem] Zone_ID : {0}, Item_Name : {1}, Item_ID : {2}, ItemClientKey : {3}", Zone_ID.ToString(), string.Empty, Item_ID.ToString(), Item_ClientKey.ToString());
			else return string.Format("[CDSkinItem] Zone_ID : {0}, Item_Name : {1}, Item_ID : {2}, ItemClientKey : {3}", Zone_ID.ToString(), ItemData.Name, Item_ID.ToString(), Item_ClientKey.ToString());
		}

		public void Clear()
		{
			// Zone_ID is set to -1 while the other fields go to 0; placeSkinType is left
			// unchanged.
			Zone_ID = -1;
			FieldObject_UniqueKey = 0;
			Item_UniqueKey = 0;
			Item_ClientKey = 0;
			Item_ID = 0;
			Item_Count = 0;
		}
	}
}
