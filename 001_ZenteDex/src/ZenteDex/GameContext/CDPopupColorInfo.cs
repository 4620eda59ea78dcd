/*
 * Turns one or two color IDs into a display name and a Unity Color for a color info popup, reading
 * each from the color list table. The constructor simply runs SetPopupColorInfo, which can be
 * called again to refill the same instance.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDPopupColorInfo : Context
    {
        #region Properties
        private readonly Property<string> _privateColorNameProperty = new Property<string>();
        public Property<string> ColorNameProperty
        {
            get { return _privateColorNameProperty; }
        }
        public string ColorName
        {
            get { return ColorNameProperty.GetValue(); }
            set { ColorNameProperty.SetValue(value); }
        }

        private readonly Property<Color> _privateColorValueProperty = new Property<Color>();
        public Property<Color> ColorValueProperty
        {
            get { return _privateColorValueProperty; }
        }
        public Color ColorValue
        {
            get { return ColorValueProperty.GetValue(); }
            set { ColorValueProperty.SetValue(value); }
        }


        /// <summary>
        /// Whether the second color is shown; reset to false on every refill and set true only when
        /// the second ID resolves to a row.
        /// </summary>
        private readonly Property<bool> _privateIsShowColorBProperty = new Property<bool>();
        public Property<bool> IsShowColorBProperty
        {
            get { return _privateIsShowColorBProperty; }
        }
        public bool IsShowColorB
        {
            get { return IsShowColorBProperty.GetValue(); }
            set { IsShowColorBProperty.SetValue(value); }
        }

        private readonly Property<string> _privateColorNameBProperty = new Property<string>();
        public Property<string> ColorNameBProperty
        {
            get { return _privateColorNameBProperty; }
        }
        public string ColorNameB
        {
            get { return ColorNameBProperty.GetValue(); }
            set { ColorNameBProperty.SetValue(value); }
        }

        private readonly Property<Color> _privateColorValueBProperty = new Property<Color>();
        public Property<Color> ColorValueBProperty
        {
            get { return _privateColorValueBProperty; }
        }
        public Color ColorValueB
        {
            get { return ColorValueBProperty.GetValue(); }
            set { ColorValueBProperty.SetValue(value); }
        }
        #endregion

        public CDPopupColorInfo(int colorId, int colorId_B)
        {
            SetPopupColorInfo(colorId, colorId_B);
        }

        /// <summary>
        /// An ID of 0, or one missing from the table, skips that color. For the first color nothing
        /// is reset, so its name and value keep whatever an earlier call set; the second color is
        /// hidden instead.
        /// </summary>
        public void SetPopupColorInfo(int colorId, int colorId_B)
        {
            if (colorId != 0)
            {
                DBC_ColorListData data = DBC_ColorListData.GetData(colorId);
                if (data != null)
                {
                    ColorName = data.Name;
                    // Table channels are on a 0-255 scale and Color takes 0-1, so each is divided
                    // by 255: ColorR 255 gives 1.0 and 51 gives 0.2. Alpha is taken from the row
                    // as well.
                    ColorValue = new Color((float)data.ColorR / 255.0f, (float)data.ColorG / 255.0f, (float)data.ColorB / 255.0f, (float)data.ColorA / 255.0f);
                }
            }

            IsShowColorB = false;
            if (colorId_B != 0)
            {
                DBC_ColorListData data = DBC_ColorListData.GetData(colorId_B);
                if (data != null)
                {
                    ColorNameB = data.Name;
                    ColorValueB = new Color((float)data.ColorR / 255.0f, (float)data.ColorG / 255.0f, (float)data.ColorB / 255.0f, (float)data.ColorA / 255.0f);
                    IsShowColorB = true;
                }
            }
        }
    }
}
