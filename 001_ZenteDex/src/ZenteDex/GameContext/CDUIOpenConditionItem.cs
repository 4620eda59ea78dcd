/*
 * Describes one content-open condition for display: whether it is met, its text, an icon taken
 * from the matching open-type table entry and, for item conditions, an item id. The constructor
 * sets all values once, and they are exposed as bindable properties.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDUIOpenConditionItem : EZData.Context
	{
		public CDUIOpenConditionItem(bool isOk, string desc, DBC_OpenData dbcOpenData = null, int openValue = 0)
		{
			IsConditionOk = isOk;
			Description = desc;
			// The icon flag is set to true in every case, even when no icon data is found.
			IsShowIconSprite = true;

			// Without open data, only the met flag, description and icon flag are set; icon name,
			// atlas and item id keep their initial property values.
			if (dbcOpenData == null)
			{
				return;
			}

			DBC_OpenType openType = DBC_OpenType.GetData((int)dbcOpenData.OpenType, true);

			if(openType != null)
			{
				IconName = openType.MediumIcon;
				IconAtlas = openType.AtlasType;

				// HAVEITEM shows the required item directly. HAVEITEMGRADE resolves an item id
				// from the item group and openValue through GetNextGradeItemID, falling back to 0
				// when no item data exists for it. Every other open type uses 0.
				if(dbcOpenData.OpenType == Ref_OpenType.HAVEITEM)
				{
					Item_ID = dbcOpenData.ItemId;
				}
				else if(dbcOpenData.OpenType == Ref_OpenType.HAVEITEMGRADE)
				{
					int itemID = RsNetGameData.Get.GetNextGradeItemID(dbcOpenData.ItemGroupId, openValue);
					DBC_ItemData itemData = DBC_ItemData.GetData(itemID, true);
					if(itemData != null)
					{
						Item_ID = itemData.ItemId;
					}
					else
					{
						Item_ID = 0;
					}
				}
				else
				{
					Item_ID = 0;
				}
			}
			else
			{
				// An open type missing from the table yields an empty icon name, the atlas
				// Type_AtlasType.Max and item id 0.
				IconName = string.Empty;
				IconAtlas = Type_AtlasType.Max;
				Item_ID = 0;
			}
		}
		/// <summary>
		/// Each value below lives in a Property and is read or written through its plain wrapper,
		/// so bindings follow the constructor's assignments.
		/// </summary>
		private readonly Property<bool> _privateIsConditionOkProperty = new Property<bool>();
		/// <summary> 오픈 조건 만족 여부 </summary>
		public Property<bool> IsConditionOkProperty
		{
			get
			{
				return _privateIsConditionOkProperty;
			}
		}
		/// <summary> 오픈 조건 만족 여부 </summary>
		public bool IsConditionOk
		{
			get
			{
				return IsConditionOkProperty.GetValue();
			}
			set
			{
				IsConditionOkProperty.SetValue(value);
			}
		}

		private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		/// <summary> 설명 </summary>
		public Property<string> DescriptionProperty
		{
			get
			{
				return _privateDescriptionProperty;
			}
		}
		/// <summary> 설명 </summary>
		public string Description
		{
			get
			{
				return DescriptionProperty.GetValue();
			}
			set
			{
				DescriptionProperty.SetValue(value);
			}
		}

		private readonly Property<Type_AtlasType> _privateIconAtlasProperty = new Property<Type_AtlasType>();
		/// <summary> 아틀라스 </summary>
		public Property<Type_AtlasType> IconAtlasProperty
		{
			get
			{
				return _privateIconAtlasProperty;
			}
		}
		/// <summary> 아틀라스 </summary>
		public Type_AtlasType IconAtlas
		{
			get
			{
				return IconAtlasProperty.GetValue();
			}
			set
			{
				IconAtlasProperty.SetValue(value);
			}
		}

		private readonly Property<string> _privateIconNameProperty = new Property<string>();
		/// <summary> 아틀라스내의 아이콘 이름 </summary>
		public Property<string> IconNameProperty
		{
			get
			{
				return _privateIconNameProperty;
			}
		}
		/// <summary> 아틀라스내의 아이콘 이름 </summary>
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

		private readonly Property<bool> _privateIsShowIconSpriteProperty = new Property<bool>();
		/// <summary>아이콘 보여줄지 여부</summary>
		public Property<bool> IsShowIconSpriteProperty
		{
			get
			{
				return _privateIsShowIconSpriteProperty;
			}
		}
		/// <summary>아이콘 보여줄지 여부</summary>
		public bool IsShowIconSprite
		{
			get
			{
				return IsShowIconSpriteProperty.GetValue();
			}
			set
			{
				IsShowIconSpriteProperty.SetValue(value);
			}
		}

		private readonly Property<int> _privateItem_IDProperty = new Property<int>();
		/// <summary> 아이템 ID </summary>
		public Property<int> Item_IDProperty
		{
			get
			{
				return _privateItem_IDProperty;
			}
		}
		/// <summary> 아이템 ID </summary>
		public int Item_ID
		{
			get
			{
				return Item_IDProperty.GetValue();
			}
			set
			{
				Item_IDProperty.SetValue(value);
			}
		}
	}
}
