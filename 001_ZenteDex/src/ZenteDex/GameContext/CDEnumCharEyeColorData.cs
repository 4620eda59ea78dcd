/*
 * Popup list entry for one eye color row. It takes the name and an RGBA Color32 from the row, and
 * holds the color kind in an EZData Property that the ColorKindType accessors read and write.
 */
namespace ZenteDex.GameContext
{
    using UnityEngine;

    using ZenteDex;
    using ZenteDex.GameData;
    using EZData;

    public class CDEnumCharEyeColorData : CDUIPopupListItem
    {
        #region // 생성자 //

        public CDEnumCharEyeColorData()
        {
        }

        public CDEnumCharEyeColorData(DBC_CharEyeColorSet dbcItemType
			, Type_ColorKindType ColorKindType)
        {
            this.Name           = dbcItemType.ColorName;
            // Each channel is cast to byte, so table values are expected to lie in the 0 to 255
            // range.
            this.ItemColor		= new Color32((byte)dbcItemType.ColorR
					, (byte)dbcItemType.ColorG
					, (byte)dbcItemType.ColorB
					, (byte)dbcItemType.ColorA);
			this.ColorKindType	= ColorKindType;
        }

        #endregion

        #region // 프로퍼티 //
		/// <summary>
		/// Backing store for ColorKindType. The public accessor exposes the Property object itself,
		/// not its value.
		/// </summary>
		private readonly Property<Type_ColorKindType> _privateColorKindTypeProperty = new Property<Type_ColorKindType>();
		public EZData.Property<Type_ColorKindType> ColorKindTypeProperty
		{
			get
			{
				return this._privateColorKindTypeProperty;
			}
		}

		public Type_ColorKindType ColorKindType
		{
			get
			{
				return this.ColorKindTypeProperty.GetValue();
			}

			set
			{
				this.ColorKindTypeProperty.SetValue(value);
			}
		}
        #endregion
    }
}
