/*
 * Fills a popup list with one entry per hair color table row, each tagged with the given color
 * kind. ColorSetting clears the list, adds the rows in table order and selects index 0, and a null
 * table leaves the list empty. The parameterless constructor leaves the list empty until
 * ColorSetting runs.
 */
namespace ZenteDex.GameContext
{
    using System.Collections.Generic;

    using UnityEngine;
    using EZData;

    using ZenteDex;
    using ZenteDex.GameData;
    using ZenteDex.Network;

    public class CDEnumCharHairColor : CDUIPopupList
    {
        #region // 생성자 //

        public CDEnumCharHairColor()
        {
        }

        public CDEnumCharHairColor(Type_ColorKindType ColorKindType)
        {
			this.ColorSetting(ColorKindType);
        }

        #endregion

        #region // 인터페이스 //

        public void ColorSetting(Type_ColorKindType ColorKindType)
        {
            ItemCollection.Clear();

            List<DBC_CharHairColorSet> list = DBC_CharHairColorSet.GetAll();
            if (list != null)
            {
                foreach (var item in list)
                {
					ItemCollection.Add(new CDEnumCharHairColorData(item, ColorKindType));
                }
            }

            this.ItemCollection.SelectItem(0);
        }

        #endregion
    }
}
