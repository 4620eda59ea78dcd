/*
 * Holds the dye screen's display values as one shared binding context: colors, flags and names.
 * Each value lives in its own EZData Property that views can bind to. Nothing here computes or
 * checks a value; callers write the plain properties and readers get whatever was last set. The
 * instance is created on first use of Get and kept, and no member of this class clears it, so
 * values from an earlier visit remain until a caller overwrites them.
 */
using EZData;
using UnityEngine;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 염색 화면 컨텍스트: 염색할 아이템과 염료, 두 염색 부위(A/B)의 색, 결과 색.
    /// </summary>
    public class CDDye : Context
    {
        private static CDDye m_Instance = null;
        public static CDDye Get
        {
            get
            {
                // Created on the first Get and returned from then on. No member here replaces or
                // resets the instance.
                if (m_Instance == null)
                    m_Instance = new CDDye();
                return m_Instance;
            }
        }

        /// <summary>
        /// Every value below follows this pattern. A readonly Property field keeps the same object
        /// for the context's life, so bindings made to it stay valid. The plain property reads
        /// through GetValue and writes through SetValue on that object, so writing the plain
        /// property reaches any binding.
        /// </summary>
        private readonly Property<Color> _privateDyeColorProperty = new Property<Color>();
        public Property<Color> DyeColorProperty { get { return _privateDyeColorProperty; } }
        public Color DyeColor { get { return DyeColorProperty.GetValue(); } set { DyeColorProperty.SetValue(value); } }

        private readonly Property<Color> _privateColorAProperty = new Property<Color>();
        public Property<Color> ColorAProperty { get { return _privateColorAProperty; } }
        public Color ColorA { get { return ColorAProperty.GetValue(); } set { ColorAProperty.SetValue(value); } }

        private readonly Property<Color> _privateColorBProperty = new Property<Color>();
        public Property<Color> ColorBProperty { get { return _privateColorBProperty; } }
        public Color ColorB { get { return ColorBProperty.GetValue(); } set { ColorBProperty.SetValue(value); } }

        private readonly Property<Color> _privateDyeablePartColorProperty = new Property<Color>();
        public Property<Color> DyeablePartColorProperty { get { return _privateDyeablePartColorProperty; } }
        public Color DyeablePartColor { get { return DyeablePartColorProperty.GetValue(); } set { DyeablePartColorProperty.SetValue(value); } }

        /// <summary>
        /// Setting ResultColor does not touch IsResultColorChange or ResultColorName; callers
        /// update each one separately.
        /// </summary>
        private readonly Property<Color> _privateResultColorProperty = new Property<Color>();
        public Property<Color> ResultColorProperty { get { return _privateResultColorProperty; } }
        public Color ResultColor { get { return ResultColorProperty.GetValue(); } set { ResultColorProperty.SetValue(value); } }

        /// <summary>
        /// ReadyColorA and ReadyColorB are stored apart from ColorA and ColorB, and writing one
        /// pair leaves the other unchanged.
        /// </summary>
        private readonly Property<Color> _privateReadyColorAProperty = new Property<Color>();
        public Property<Color> ReadyColorAProperty { get { return _privateReadyColorAProperty; } }
        public Color ReadyColorA { get { return ReadyColorAProperty.GetValue(); } set { ReadyColorAProperty.SetValue(value); } }

        private readonly Property<Color> _privateReadyColorBProperty = new Property<Color>();
        public Property<Color> ReadyColorBProperty { get { return _privateReadyColorBProperty; } }
        public Color ReadyColorB { get { return ReadyColorBProperty.GetValue(); } set { ReadyColorBProperty.SetValue(value); } }

        private readonly Property<Color> _privateDyeItemIconColorProperty = new Property<Color>();
        public Property<Color> DyeItemIconColorProperty { get { return _privateDyeItemIconColorProperty; } }
        public Color DyeItemIconColor { get { return DyeItemIconColorProperty.GetValue(); } set { DyeItemIconColorProperty.SetValue(value); } }

        /// <summary>
        /// The flags are independent. Nothing here keeps, for example, IsColorA and IsColorB from
        /// both being true, or ties IsTargetItemNull to TargetItemName.
        /// </summary>
        private readonly Property<bool> _privateIsColorPartIVisibleProperty = new Property<bool>();
        public Property<bool> IsColorPartIVisibleProperty { get { return _privateIsColorPartIVisibleProperty; } }
        public bool IsColorPartIVisible { get { return IsColorPartIVisibleProperty.GetValue(); } set { IsColorPartIVisibleProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsBtnShareProperty = new Property<bool>();
        public Property<bool> IsBtnShareProperty { get { return _privateIsBtnShareProperty; } }
        public bool IsBtnShare { get { return IsBtnShareProperty.GetValue(); } set { IsBtnShareProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsTargetItemNullProperty = new Property<bool>();
        public Property<bool> IsTargetItemNullProperty { get { return _privateIsTargetItemNullProperty; } }
        public bool IsTargetItemNull { get { return IsTargetItemNullProperty.GetValue(); } set { IsTargetItemNullProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsResultColorChangeProperty = new Property<bool>();
        public Property<bool> IsResultColorChangeProperty { get { return _privateIsResultColorChangeProperty; } }
        public bool IsResultColorChange { get { return IsResultColorChangeProperty.GetValue(); } set { IsResultColorChangeProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsColorAProperty = new Property<bool>();
        public Property<bool> IsColorAProperty { get { return _privateIsColorAProperty; } }
        public bool IsColorA { get { return IsColorAProperty.GetValue(); } set { IsColorAProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsColorBProperty = new Property<bool>();
        public Property<bool> IsColorBProperty { get { return _privateIsColorBProperty; } }
        public bool IsColorB { get { return IsColorBProperty.GetValue(); } set { IsColorBProperty.SetValue(value); } }

        /// <summary>
        /// String values use the same pattern. This class puts no limit on them and does not turn
        /// null into an empty string.
        /// </summary>
        private readonly Property<string> _privateTargetItemNameProperty = new Property<string>();
        public Property<string> TargetItemNameProperty { get { return _privateTargetItemNameProperty; } }
        public string TargetItemName { get { return TargetItemNameProperty.GetValue(); } set { TargetItemNameProperty.SetValue(value); } }

        private readonly Property<string> _privateResultColorNameProperty = new Property<string>();
        public Property<string> ResultColorNameProperty { get { return _privateResultColorNameProperty; } }
        public string ResultColorName { get { return ResultColorNameProperty.GetValue(); } set { ResultColorNameProperty.SetValue(value); } }

        private readonly Property<string> _privateDyeItemNameProperty = new Property<string>();
        public Property<string> DyeItemNameProperty { get { return _privateDyeItemNameProperty; } }
        public string DyeItemName { get { return DyeItemNameProperty.GetValue(); } set { DyeItemNameProperty.SetValue(value); } }

        private readonly Property<string> _privateDyeItemIconProperty = new Property<string>();
        public Property<string> DyeItemIconProperty { get { return _privateDyeItemIconProperty; } }
        public string DyeItemIcon { get { return DyeItemIconProperty.GetValue(); } set { DyeItemIconProperty.SetValue(value); } }
    }
}
