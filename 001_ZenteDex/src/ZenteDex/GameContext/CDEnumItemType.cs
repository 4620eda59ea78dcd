/*
 * Fills a popup list with one entry per item type table row as soon as it is constructed.
 * CollectSetting clears the list, adds the rows in table order and selects index 0, and a null
 * table leaves the list empty.
 */
namespace ZenteDex.GameContext
{
    using System.Collections.Generic;

    using UnityEngine;

    using ZenteDex;
    using ZenteDex.GameData;
    using ZenteDex.Network;

    public class CDEnumItemType : CDUIPopupList
    {
        #region // 생성자 //

        public CDEnumItemType()
        {
            CollectSetting();
        }

        #endregion

        #region // 인터페이스 //

        public void CollectSetting()
        {
            ItemCollection.Clear();

            List<DBC_ItemType> list = DBC_ItemType.GetAll();
            if (list != null)
            {
                foreach (var item in list)
                {
                    ItemCollection.Add(new CDEnumItemTypeData(item));
                }
            }
            this.ItemCollection.SelectItem(0);
        }

        #endregion
    }
}
