/*
 * Fills a popup list with one entry per body color table row, each tagged with the given color
 * kind. The only constructor builds the list at once. ColorSetting clears the list, adds the rows
 * in order and selects index 0, and a null table leaves the list empty.
 */
namespace ZenteDex.GameContext
{
    using System.Collections.Generic;

    using UnityEngine;

    using ZenteDex;
    using ZenteDex.GameData;
    using ZenteDex.Network;

    public class CDEnumCharSkinColor : CDUIPopupList
    {
        #region // 생성자 //

        public CDEnumCharSkinColor(Type_ColorKindType ColorKindType)
        {
			ColorSetting(ColorKindType);
        }

        #endregion

        #region // 인터페이스 //

        public void ColorSetting(Type_ColorKindType ColorKindType)
        {
            ItemCollection.Clear();

            List<DBC_CharBodyColorSet> list = DBC_CharBodyColorSet.GetAll();
            if (list != null)
            {
                foreach (var item in list)
                {
					ItemCollection.Add(new CDEnumCharSkinColorData(item, ColorKindType));
                }
            }

            this.ItemCollection.SelectItem(0);
        }

        #endregion
    }
}
