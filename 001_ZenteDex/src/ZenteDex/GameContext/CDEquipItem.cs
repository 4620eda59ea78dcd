/*
 * Builds client-side equipment items from server or database records and fills SkinName from the
 * item table. Each SetByDB overload first takes the item fields from its source, then looks up
 * DBC_ItemData by item id; if no table row exists, SkinName keeps its previous value.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDEquipItem : CDInventoryUniqItem
    {
        /// <summary>
        /// Filled from the DBC_ItemData row for the current item id by every SetByDB overload.
        /// </summary>
        public string SkinName;

        public CDEquipItem()
            : base()
        {
        }

        /// <summary>
        /// Creates a fresh instance and copies this item's fields into it through
        /// RsNetFunction.CopyTo.
        /// </summary>
        public override object Clone()
        {
            CDEquipItem newItem = new CDEquipItem();

            RsNetFunction.CopyTo(newItem, this);

            return newItem;
        }

        public void SetByDB(RsDBEquipItem equipItem)
        {
            RsNetFunction.CopyTo(this, equipItem);

            DBC_ItemData dbcItemData = DBC_ItemData.GetData(equipItem.Item_ID);
            if (dbcItemData != null)
            {
                SkinName = dbcItemData.SkinName;
            }
        }

        public override void SetByDB(UserDressroomItem userDressroomItem)
        {
            base.SetByDB(userDressroomItem);

            DBC_ItemData dbcItemData = DBC_ItemData.GetData(userDressroomItem.itemId);
            if (dbcItemData != null)
            {
                SkinName = dbcItemData.SkinName;
            }
        }

        /// <summary>
        /// Refreshes only SkinName from the current Item_ID, for items whose other fields were
        /// already set.
        /// </summary>
        public void SetByDB()
        {
            DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID);
            if (dbcItemData != null)
            {
                SkinName = dbcItemData.SkinName;
            }
        }

        /// <summary>
        /// Sets the item id and both skin colors directly, then resolves SkinName the same way as
        /// the other overloads.
        /// </summary>
        public void SetByDB(int itemID, int colorA, int colorB)
        {
            Item_ID = itemID;
            SkinColorIdA = colorA;
            SkinColorIdB = colorB;

            DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID);

            if (dbcItemData != null)
            {
                this.SkinName = dbcItemData.SkinName;
            }
        }
    }
}
