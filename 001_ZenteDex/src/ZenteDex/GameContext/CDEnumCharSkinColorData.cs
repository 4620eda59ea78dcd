/*
 * Popup list entry for one body color row. It takes the name and an RGBA Color32 from the row, and
 * keeps the color kind in an EZData Property.
 */
namespace ZenteDex.GameContext
{
    using UnityEngine;

    using ZenteDex;
    using ZenteDex.GameData;
    using EZData;
    public class CDEnumCharSkinColorData : CDUIPopupListItem
    {
        #region // 생성자 //

        public CDEnumCharSkinColorData(DBC_CharBodyColorSet dbcItemType
			, Type_ColorKindType ColorKindType)
        {
            this.Name           = dbcItemType.ColorName;
			// Each channel is cast to byte, so table values are expected to lie in the 0 to 255
			// range.
			ItemColor = new Color32((byte)dbcItemType.ColorR
					, (byte)dbcItemType.ColorG
					, (byte)dbcItemType.ColorB
					, (byte)dbcItemType.ColorA);
			this.ColorKindType	= ColorKindType;
        }

        #endregion

        #region // 프로퍼티 //
		/// <summary>
		/// Backing store for ColorKindType. Reads and writes of ColorKindType go through this
		/// Property's GetValue and SetValue.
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
