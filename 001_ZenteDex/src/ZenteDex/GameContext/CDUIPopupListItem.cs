/*
 * One selectable entry for the popup list context, whose ItemCollection holds these items. Each of
 * its values (an int, an icon sprite name, display text, a selected flag and a Color32) lives in
 * its own bindable Property. Each plain property reads and writes through that Property, so bound
 * views follow changes.
 */
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// <see cref="RsUIPopupList"/> 에서 선택할 아이템
	/// </summary>
	public class CDUIPopupListItem : Context
	{
        /// <summary> 값 </summary>
        private readonly Property<int> _privateValueProperty = new Property<int>();
		/// <summary> 값 </summary>
		public Property<int> ValueProperty
        {
            get
            {
                return _privateValueProperty;
            }
        }
		/// <summary> 값 </summary>
		public int Value
        {
            // Value is kept apart from Name, so the displayed text can change without changing the
            // number the entry carries.
            get
            {
                return ValueProperty.GetValue();
            }
            set
            {
                ValueProperty.SetValue(value);
            }
        }

        /// <summary>
        /// The icon is chosen by sprite name only; this item holds no atlas.
        /// </summary>
        private readonly Property<string> _privateIconNameProperty = new Property<string>();
		/// <summary> 아이콘으로 사용하는 sprite 이름 </summary>
		public Property<string> IconNameProperty
        {
            get
            {
                return _privateIconNameProperty;
            }
        }
		/// <summary> 아이콘으로 사용하는 sprite 이름 </summary>
		public string IconName
        {
            get
            {
                return IconNameProperty.GetValue();
            }
            // Writes go to IconNameProperty, the same object that bindings subscribe to.
            set
            {
                IconNameProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateNameProperty = new Property<string>();
		/// <summary> 표시할 텍스트 </summary>
		public Property<string> NameProperty
        {
            get
            {
                return _privateNameProperty;
            }
        }
		/// <summary> 표시할 텍스트 </summary>
		public string Name
        {
            get
            {
                return NameProperty.GetValue();
            }
            set
            {
                NameProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Stored per item; nothing here clears it on other items when one is selected, so keeping
        /// a single selection is up to the code that sets it.
        /// </summary>
        private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
		/// <summary> 선택 여부 </summary>
		public Property<bool> IsSelectedProperty
        {
            get
            {
                return _privateIsSelectedProperty;
            }
        }
		/// <summary> 선택 여부 </summary>
		public bool IsSelected
        {
            get
            {
                return IsSelectedProperty.GetValue();
            }
            set
            {
                IsSelectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Stored as Color32, with byte channels from 0 to 255.
        /// </summary>
        private readonly Property<Color32> _privateItemColorProperty = new Property<Color32>();
		/// <summary> 아이템의 Color </summary>
		public Property<Color32> ItemColorProperty
        {
            get
            {
                return _privateItemColorProperty;
            }
        }
		/// <summary> 아이템의 Color </summary>
		public Color32 ItemColor
        {
            get
            {
                return ItemColorProperty.GetValue();
            }
            set
            {
                ItemColorProperty.SetValue(value);
            }
        }
	}
}
