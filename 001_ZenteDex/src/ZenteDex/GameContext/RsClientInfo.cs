/*
 * Client-side inventory item models. A base item holds a client key, item id, name, state and
 * count, and loads its table data when first asked for it. A stackable subtype is filled from a
 * UserStackItem record and also carries sort and grid positions. A unique subtype is filled from a
 * UserDressroomItem record and holds its own key, the key of the field object it is attached to,
 * and two skin colour ids. Each Clone override creates its own type and hands field copying to
 * RsNetFunction.CopyTo.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;      // protocol을 이용하기 위해서
using UnityEngine;
using EZData;
using Microsoft.Win32;

namespace ZenteDex.GameContext
{
	public class CDInventoryItem : Context, ICloneable
	{
		private SafeInt64 m_Item_ClientKey = new SafeInt64();
		public long Item_ClientKey
		{
			get { return m_Item_ClientKey.Get(); }
			set { m_Item_ClientKey.Set(value);}
		}

		private SafeInt m_Item_ID = new SafeInt();
		public int Item_ID
		{
			get { return m_Item_ID.Get(); }
			set { m_Item_ID.Set(value);}
		}
		
		private string m_ItemName;
		public eItemState ItemState;
		public string ItemName
		{
			get { return m_ItemName;}
			set { m_ItemName = value;}
		}

		private PropertySafeInt m_ItemCountProperty = new PropertySafeInt( 1 );
		private DBC_ItemData m_ItemData;
		public DBC_ItemData ItemData
		{
			get
			{
				// Loads the table row on first access and keeps it. A null result is not kept, so
				// later reads query the table again.
				if ( m_ItemData == null )
				{
					// A zero id is logged, but the lookup still runs.
					if ( Item_ID == 0 )
					{
						RsDebug.LogError( "CDInventoryStackItem.Item_ID is Empty!" );
					}

					m_ItemData = DBC_ItemData.GetData( Item_ID, true );
					if( m_ItemData == null)
					{
						RsDebug.LogError( "DBC_ItemData.GetData({0}) is Null!", Item_ID );
					}
				}
				return m_ItemData;
			}
		}
		public PropertySafeInt ItemCountProperty { get { return m_ItemCountProperty; } }
		public int Item_Count
		{
			get { return ItemCountProperty.GetValue(); }
			set { ItemCountProperty.SetValue(value); }
		}
		
		public bool IsEmpty;

		/// <summary>
		/// Subclasses override this so the copy is created as their own type before
		/// RsNetFunction.CopyTo fills it.
		/// </summary>
		public virtual object Clone()
		{
			var ns = new CDInventoryItem();
			RsNetFunction.CopyTo( ns, this );
			return ns;
		}
	}

	public class CDInventoryStackItem : CDInventoryItem
	{
		public int Item_TypeSortIndex;
		public int Item_SortIndex;
		
		public int Height_Idx;
		public int Width_Idx;

		/// <summary>
		/// Only the id and count come from the record. The sort and grid indices keep their current
		/// values.
		/// </summary>
		public void SetByDB(UserStackItem stackItemVO)
		{
			Item_ID = stackItemVO.itemId;
			Item_Count = stackItemVO.count;
		}

		public override object Clone()
		{
			var ns = new CDInventoryStackItem();
			RsNetFunction.CopyTo( ns, this );
			return ns;
		}
	}
	
	public class CDInventoryUniqItem : CDInventoryItem
	{
		private readonly PropertySafeInt64 _privateItem_UniqueKeyProperty = new PropertySafeInt64();
        public PropertySafeInt64 Item_UniqueKeyProperty
        {
            get { return _privateItem_UniqueKeyProperty; }
        }
        public long Item_UniqueKey
        {
            get { return Item_UniqueKeyProperty.GetValue(); }
            set { Item_UniqueKeyProperty.SetValue(value); }
        }
		public DateTime BuffEndTime;


		// 장착용 아이템이 부착된 필드 오브젝트의 UniqueKey를 지정함
		private SafeInt64 m_FieldObject_UniqueKey = new SafeInt64();
		public long FieldObject_UniqueKey
		{
			get { return m_FieldObject_UniqueKey.Get();}
			set { m_FieldObject_UniqueKey.Set(value);}
		}
		
		private readonly Property<int> _privateSkinColorIdAProperty = new Property<int>();
        public Property<int> SkinColorIdAProperty
        {
            get { return _privateSkinColorIdAProperty; }
        }
        public int SkinColorIdA
        {
            get { return SkinColorIdAProperty.GetValue(); }
            set { SkinColorIdAProperty.SetValue(value); }
        }
        private readonly Property<int> _privateSkinColorIdBProperty = new Property<int>();
        public Property<int> SkinColorIdBProperty
        {
            get { return _privateSkinColorIdBProperty; }
        }
        public int SkinColorIdB
        {
            get { return SkinColorIdBProperty.GetValue(); }
            set { SkinColorIdBProperty.SetValue(value); }
        }

        public virtual void SetByDB(UserDressroomItem uniqueItemVO ) 
		{
			Item_UniqueKey = uniqueItemVO.id;
			Item_ID = uniqueItemVO.itemId;
			SkinColorIdA = uniqueItemVO.skinColorIdA;
			SkinColorIdB = uniqueItemVO.skinColorIdB;

			// Item_ID must be set before ItemData is read, because the lookup uses it.
			DBC_ItemData itemData = ItemData;
			// A stored colour id of zero or below falls back to the table default. For example,
			// skinColorIdA 0 on an item with IsSkinColorA and SkinColorAId 7 ends with
			// SkinColorIdA 7, while a stored 3 stays 3.
			if ( itemData.IsSkinColorA && SkinColorIdA <= 0 )
			{
				SkinColorIdA = itemData.SkinColorAId;
			}
			if ( itemData.IsSkinColorB && SkinColorIdB <= 0 )
			{
				SkinColorIdB = itemData.SkinColorBId;
			}
		}

		public override object Clone()
		{
			var ns = new CDInventoryUniqItem() ;
			RsNetFunction.CopyTo( ns, this );
			return ns;
		}
	}
}
