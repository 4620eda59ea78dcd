/*
 * Popup list entry for one item type row, holding its numeric value, name, medium icon and the
 * same value as a Ref_ItemType.
 */
namespace ZenteDex.GameContext
{
    using UnityEngine;

    using ZenteDex;
	using ZenteDex.GameData;
    using EZData;

    public class CDEnumItemTypeData : CDUIPopupListItem
    {
        #region // 생성자 //

        public CDEnumItemTypeData(DBC_ItemType dbcItemType)
        {
            Value           = dbcItemType.Value;
            Name            = dbcItemType.Name;
			IconName		= dbcItemType.MediumIcon;
			// ItemType is the row's Value cast to the enum, so the numeric value and the enum
			// always agree.
			ItemType		= (Ref_ItemType)dbcItemType.Value;
        }

        #endregion

        #region // 프로퍼티 //
		/// <summary>
		/// Backing store for ItemType. Its accessors read and write through this Property's
		/// GetValue and SetValue.
		/// </summary>
		private readonly Property<Ref_ItemType> _privateItemTypeProperty = new Property<Ref_ItemType>();
		public EZData.Property<Ref_ItemType> ItemTypeProperty
		{
			get
			{
				return this._privateItemTypeProperty;
			}
		}

		public Ref_ItemType ItemType
		{
			get
			{
				return this.ItemTypeProperty.GetValue();
			}

			set
			{
				this.ItemTypeProperty.SetValue(value);
			}
		}
        #endregion
    }
}
