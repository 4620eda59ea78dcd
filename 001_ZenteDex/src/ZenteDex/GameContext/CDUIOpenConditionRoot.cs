/*
 * Bindable state for a content-open condition panel: an overall met flag, an icon name and atlas
 * type, a bottom description, and a collection of CDUIOpenConditionItem entries. The class only
 * stores these values; callers fill the properties and the collection.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// 콘텐츠 오픈 조건 Context
	/// </summary>
	public class CDUIOpenConditionRoot : Context
	{
        /// <summary>
        /// The met flag uses PropertySafeBool, unlike the plain Property fields here, but reads and
        /// writes still go through GetValue and SetValue.
        /// </summary>
        private readonly PropertySafeBool _privateIsOpenConditionOkProperty = new PropertySafeBool();
        /// <summary>콘텐츠 오픈 조건 만족 여부</summary>
        public PropertySafeBool IsOpenConditionOkProperty
        {
            get
            {
                return _privateIsOpenConditionOkProperty;
            }
        }

        /// <summary>콘텐츠 오픈 조건 만족 여부</summary>
        public bool IsOpenConditionOk
        {
            get
            {
                return IsOpenConditionOkProperty.GetValue();
            }
            set
            {
                IsOpenConditionOkProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Paired with AtlasType below, in the same way CDUIOpenConditionItem pairs IconName with
        /// IconAtlas.
        /// </summary>
        private readonly Property<string> _privateIconNameProperty = new Property<string>();
		/// <summary> 아이콘 이름 </summary>
		public Property<string> IconNameProperty
		{
			get
			{
				return _privateIconNameProperty;
			}
		}
		/// <summary> 아이콘 이름 </summary>
		public string IconName
		{
			get
			{
				return IconNameProperty.GetValue();
			}
			set
			{
				IconNameProperty.SetValue(value);
			}
		}

        private readonly Property<Type_AtlasType> _privateAtlasTypeProperty = new Property<Type_AtlasType>();
        /// <summary> 아틀라스 타입 </summary>
        public Property<Type_AtlasType> AtlasTypeProperty
        {
            get
            {
                return _privateAtlasTypeProperty;
            }
        }

        /// <summary> 아틀라스 타입 </summary>
        public Type_AtlasType AtlasType
        {
            get
            {
                return AtlasTypeProperty.GetValue();
            }
            set
            {
                AtlasTypeProperty.SetValue(value);
            }
        }

		/// <summary>
		/// Stored as given, including an empty string.
		/// </summary>
		private readonly Property<string> _privateOpenDescProperty = new Property<string>();
		/// <summary>하단 설명</summary>
		public Property<string> OpenDescProperty
		{
			get
			{
				return _privateOpenDescProperty;
			}
		}
		/// <summary>하단 설명</summary>
		public string OpenDesc
		{
			get
			{
				return OpenDescProperty.GetValue();
			}
			set
			{
				OpenDescProperty.SetValue(value);
			}
		}

        /// <summary>
        /// The field is readonly, so the collection object is never replaced; callers add and
        /// remove items on it, and bindings to OpenConditionItemCollection keep pointing at the
        /// same instance.
        /// </summary>
        private readonly Collection<CDUIOpenConditionItem> _privateOpenConditionItemCollection = new Collection<CDUIOpenConditionItem>(false);
		/// <summary>오픈조건 리스트</summary>
		public Collection<CDUIOpenConditionItem> OpenConditionItemCollection
        {
            get
            {
                return _privateOpenConditionItemCollection;
            }
        }
	}
}
