/*
 * Fills a popup list with one entry per eye color table row, each tagged with the given color
 * kind. ColorSetting clears the list, adds the rows in table order and selects index 0. A null
 * table leaves the list empty. The parameterless constructor leaves the list empty until
 * ColorSetting is called.
 */
namespace ZenteDex.GameContext
{
    using System.Collections.Generic;

    using UnityEngine;

    using ZenteDex;
    using ZenteDex.GameData;
    using ZenteDex.Network;

    public class CDEnumCharEyeColor : CDUIPopupList
    {
        #region // 생성자 //

        public CDEnumCharEyeColor()
        {
        }

        public CDEnumCharEyeColor(Type_ColorKindType ColorKindType)
        {
			this.ColorSetting(ColorKindType);
        }

        #endregion

        #region // 인터페이스 //

        public void ColorSetting(Type_ColorKindType ColorKindType)
        {
            ItemCollection.Clear();

            List<DBC_CharEyeColorSet> list = DBC_CharEyeColorSet.GetAll();
            if (list != null)
            {
                foreach (var item in list)
                {
					ItemCollection.Add(new CDEnumCharEyeColorData(item, ColorKindType));
                }
            }

            this.ItemCollection.SelectItem(0);
        }

        #endregion
    }
}
