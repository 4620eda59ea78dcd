/*
 * Holds one quest step's bindable display state: an icon name with two skin strings and two
 * colors, an NPC icon, an atlas type, progress and target numbers, a description, several flags
 * and a gold amount. As in CDQuestMain, each value lives in a readonly EZData Property<T>, exposed
 * both as the holder and as a plain forwarding property. CDQuestMain builds three of these in its
 * constructor and calls InitItemIcon on each from its DataInit.
 */
using UnityEngine;
using UnityEngine.Networking;


using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Has no constructor logic or shared instance of its own, and each instance owns separate
    /// holders.
    /// </summary>
    public class CDQuestStep : Context
    {

		#region 직렬화 변수 부분

		#region 속성 - IsVisible
		/// <summary>
		/// Same pattern as CDQuestMain: the readonly holder never changes, so a binding taken from
		/// IsVisibleProperty stays valid for the life of the step.
		/// </summary>
		private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>();

		public Property<bool> IsVisibleProperty
		{
			get
			{
				return this._privateIsVisibleProperty;
			}
		}

		public bool IsVisible
		{
			get
			{
				return this.IsVisibleProperty.GetValue();
			}
			set
			{
				this.IsVisibleProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IconName
		private readonly Property<string> _privateIconNameProperty = new Property<string>();

		public Property<string> IconNameProperty
		{
			get
			{
				return this._privateIconNameProperty;
			}
		}

		public string IconName
		{
			get
			{
				return this.IconNameProperty.GetValue();
			}
			set
			{
				this.IconNameProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IconSkinA
		private readonly Property<string> _privateIconSkinAProperty = new Property<string>();

		public Property<string> IconSkinAProperty
		{
			get
			{
				return this._privateIconSkinAProperty;
			}
		}

		public string IconSkinA
		{
			get
			{
				return this.IconSkinAProperty.GetValue();
			}
			set
			{
				this.IconSkinAProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IconSkinB
		private readonly Property<string> _privateIconSkinBProperty = new Property<string>();

		public Property<string> IconSkinBProperty
		{
			get
			{
				return this._privateIconSkinBProperty;
			}
		}

		public string IconSkinB
		{
			get
			{
				return this.IconSkinBProperty.GetValue();
			}
			set
			{
				this.IconSkinBProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - SkinColorA
		/// <summary>
		/// Color is a Unity struct, so the getter returns a copy. Changing a channel on that copy
		/// does not alter the stored color; assign the whole Color back through the setter.
		/// </summary>
		private readonly Property<Color> _privateSkinColorAProperty = new Property<Color>();

		public Property<Color> SkinColorAProperty
		{
			get
			{
				return this._privateSkinColorAProperty;
			}
		}

		public Color SkinColorA
		{
			get
			{
				return this.SkinColorAProperty.GetValue();
			}
			set
			{
				this.SkinColorAProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - SkinColorB
		private readonly Property<Color> _privateSkinColorBProperty = new Property<Color>();

		public Property<Color> SkinColorBProperty
		{
			get
			{
				return this._privateSkinColorBProperty;
			}
		}

		public Color SkinColorB
		{
			get
			{
				return this.SkinColorBProperty.GetValue();
			}
			set
			{
				this.SkinColorBProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - NpcIconName
		/// <summary>
		/// Has the same name as CDQuestMain.NpcIconName but is a separate holder, so writing one
		/// leaves the other unchanged.
		/// </summary>
		private readonly Property<string> _privateNpcIconNameProperty = new Property<string>();

		public Property<string> NpcIconNameProperty
		{
			get
			{
				return this._privateNpcIconNameProperty;
			}
		}

		public string NpcIconName
		{
			get
			{
				return this.NpcIconNameProperty.GetValue();
			}
			set
			{
				this.NpcIconNameProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - AtlasType
		private readonly Property<Type_AtlasType> _privateAtlasTypeProperty = new Property<Type_AtlasType>();

		public Property<Type_AtlasType> AtlasTypeProperty
		{
			get
			{
				return this._privateAtlasTypeProperty;
			}
		}

		public Type_AtlasType AtlasType
		{
			get
			{
				return this.AtlasTypeProperty.GetValue();
			}
			set
			{
				this.AtlasTypeProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - ProgressValue
		/// <summary>
		/// ProgressValue and ComplateValue are plain ints with no check between them here; nothing
		/// stops progress from going above ComplateValue or below zero.
		/// </summary>
		private readonly Property<int> _privateProgressValueProperty = new Property<int>();

		public Property<int> ProgressValueProperty
		{
			get
			{
				return this._privateProgressValueProperty;
			}
		}

		public int ProgressValue
		{
			get
			{
				return this.ProgressValueProperty.GetValue();
			}
			set
			{
				this.ProgressValueProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - ComplateValue
		private readonly Property<int> _privateComplateValueProperty = new Property<int>();

		public Property<int> ComplateValueProperty
		{
			get
			{
				return this._privateComplateValueProperty;
			}
		}

		public int ComplateValue
		{
			get
			{
				return this.ComplateValueProperty.GetValue();
			}
			set
			{
				this.ComplateValueProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - Desc
		private readonly Property<string> _privateDescProperty = new Property<string>();

		public Property<string> DescProperty
		{
			get
			{
				return this._privateDescProperty;
			}
		}

		public string Desc
		{
			get
			{
				return this.DescProperty.GetValue();
			}
			set
			{
				this.DescProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsPass
		private readonly Property<bool> _privateIsPassProperty = new Property<bool>();

		public Property<bool> IsPassProperty
		{
			get
			{
				return this._privateIsPassProperty;
			}
		}

		public bool IsPass
		{
			get
			{
				return this.IsPassProperty.GetValue();
			}
			set
			{
				this.IsPassProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - PassPriceValue
		/// <summary>
		/// IsPass and PassPriceValue are stored independently, so setting a price does not set the
		/// flag.
		/// </summary>
		private readonly Property<int> _privatePassPriceValueProperty = new Property<int>();

		public Property<int> PassPriceValueProperty
		{
			get
			{
				return this._privatePassPriceValueProperty;
			}
		}

		public int PassPriceValue
		{
			get
			{
				return this.PassPriceValueProperty.GetValue();
			}
			set
			{
				this.PassPriceValueProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsGoFindItem
		private readonly Property<bool> _privateIsGoFindItemProperty = new Property<bool>();

		public Property<bool> IsGoFindItemProperty
		{
			get
			{
				return this._privateIsGoFindItemProperty;
			}
		}

		public bool IsGoFindItem
		{
			get
			{
				return this.IsGoFindItemProperty.GetValue();
			}
			set
			{
				this.IsGoFindItemProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsClear
		private readonly Property<bool> _privateIsClearProperty = new Property<bool>();

		public Property<bool> IsClearProperty
		{
			get
			{
				return this._privateIsClearProperty;
			}
		}

		public bool IsClear
		{
			get
			{
				return this.IsClearProperty.GetValue();
			}
			set
			{
				this.IsClearProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewGold
		/// <summary>
		/// Separate from CDQuestMain.RewGold. DataInit on the main object zeroes that one but
		/// leaves this one as it was.
		/// </summary>
		private readonly Property<int> _privateRewGoldProperty = new Property<int>();

		public Property<int> RewGoldProperty
		{
			get
			{
				return this._privateRewGoldProperty;
			}
		}

		public int RewGold
		{
			get
			{
				return this.RewGoldProperty.GetValue();
			}
			set
			{
				this.RewGoldProperty.SetValue((value));
			}
		}
		#endregion

		#endregion

		#region Public 함수

		/// <summary>
		/// Sets the four icon strings to string.Empty, not null. Colors, AtlasType, numbers, flags,
		/// Desc and RewGold are left as they were, so after this call a step can still show old
		/// progress until those values are set as well.
		/// </summary>
		public void InitItemIcon()
        {
            IconName = string.Empty;
            IconSkinA = string.Empty;
            IconSkinB = string.Empty;

            // Clears NpcIconName together with the three item icon strings, even though it sits
            // apart from them in the class.
            NpcIconName = string.Empty;
        }
        #endregion
    }

}
