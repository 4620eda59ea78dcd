/*
 * Holds the state of an item detail window as one shared EZData.Context instance, created lazily
 * through Get, which exposes every shown value and visibility flag as an EZData property.
 * ShowItemInfo is the entry point: it checks the item id, loads the item's table data, stores it
 * in m_CurrentItemData, and then runs the Set* methods in a fixed order. Each Set* method fills
 * one group of properties. Later flags such as IsShowTopInfoWidget and IsShowParentWidget are
 * computed from flags that earlier steps have already set. UpdateItemSlotCount and
 * UpdateBuffTimeLabel refresh parts of the window afterwards without running the whole sequence
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDItemInfo : EZData.Context
    {
        /// <summary>
        /// Header slot context for the shown item. SetBaseItemInfo fills it and UpdateItemSlotCount
        /// changes its count. Its IsShowSizeInfo is one of the inputs to IsShowTopInfoWidget. Every
        /// use is null-checked, so a caller may set it to null to skip the header.
        /// </summary>
        public CDOutGameItemSlot TopItemInfo = new CDOutGameItemSlot();
        /// <summary>
        /// End instant that UpdateBuffTimeLabel counts down to. It is public and is not assigned in
        /// ShowItemInfo, so until a caller sets it, it holds default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime BuffEndTime = new DateTime();

        /// <summary>
        /// Remaining span from the last UpdateBuffTimeLabel call. It is kept as a field, but each
        /// call overwrites it before reading it.
        /// </summary>
        private TimeSpan GapTime;
        public bool IsUseBuff = false;

        /// <summary>
        /// Price table row for the buy currency. It is assigned only when ShowItemInfo takes the
        /// buying branch, so showing an item without a GoodsId leaves the row from the previous
        /// purchasable item in place.
        /// </summary>
        public GameData.DBC_PriceType PriceTypeData;

        /// <summary>
        /// Each private readonly property below is the storage behind one public XProperty/X pair
        /// further down. Because the fields are readonly, the object handed out by an XProperty
        /// getter stays the same for the life of the shared instance, so a binding made once keeps
        /// seeing later SetValue calls.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsShowParentWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowBuffWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowCraftingWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowFoodBonusWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowEatingUserWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowButtonWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowButtonCenterSellProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowButtonSmallSellProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowButtonUsingProperty = new EZData.Property<bool> ();
		private readonly EZData.Property<bool> _privateIsEnableButtonUsingProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateIsEnableSellButtonProperty = new EZData.Property<bool> ();
        private readonly EZData.Property<bool> _privateIsShowColorWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowSkinColorWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsUseBoyProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsUseGirlProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGenderWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowSkinColorAProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowSkinColorBProperty = new EZData.Property<bool>();
        /// <summary>
        /// Display colors for the two skin color swatches. SetColorInfo writes them only when the
        /// matching IsShowSkinColorA/B flag is on, so a hidden swatch keeps its older color.
        /// </summary>
        private readonly EZData.Property<UnityEngine.Color> _privateSkinColorAProperty = new EZData.Property<UnityEngine.Color>();
        private readonly EZData.Property<UnityEngine.Color> _privateSkinColorBProperty = new EZData.Property<UnityEngine.Color>();
        private readonly EZData.Property<bool> _privateIsShowDecoWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateItemDecoPointProperty = new EZData.Property<string>();
		private readonly EZData.Property<bool> _privateIsShowCountWidgetProperty = new EZData.Property<bool> ();
		private readonly EZData.Property<string> _privateItemCountTextProperty = new EZData.Property<string> ();
        private readonly EZData.Property<bool> _privateIsShowTopInfoWidgetProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateButtonUsingTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateBuffTimeTextProperty = new EZData.Property<string>();
		private readonly EZData.Property<bool> _privateIsShowBuyingWidgetProperty = new EZData.Property<bool> ();
		private readonly EZData.Property<bool> _privateIsShowGetItemProperty = new EZData.Property<bool> ();
        private readonly EZData.Property<bool> _privateIsShowGetItemShopProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemFarmProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemMarketProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemRequestProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemCraftingProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemShopNpcProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemFriendVisitProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowGetItemInvenProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowPreviewButtonProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateIsShowProductTimeProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateProductTimeTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateIsShowEatProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateEatCountTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateIsShowFoodProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateFoodCountTextProperty = new EZData.Property<string>();
        /// <summary>
        /// Remaining and maximum food counts. SetTimeFoodInfo formats them into EatCountText and
        /// FoodCountText.
        /// </summary>
        private readonly EZData.Property<int> _privateRemainFoodCountProperty = new EZData.Property<int>();
        private readonly EZData.Property<int> _privateMaxFoodCountProperty = new EZData.Property<int>();
        private readonly EZData.Property<bool> _privateIsShowFoodButtonProperty = new EZData.Property<bool>();
        /// <summary>
        /// Bonus entries shown for an emptied food item. SetTimeFoodInfo clears and rebuilds the
        /// list on every call, adding item entries first and currency entries after them.
        /// </summary>
        public List<CDFoodEmptyBonusSlot> FoodEmptyBonusSlotList = new List<CDFoodEmptyBonusSlot>();
        /// <summary>
        /// Crafting rows for the shown item. SetCraftGrid clears the list at its start and then
        /// adds one CDCraftingDetailSlot per recipe id it finds.
        /// </summary>
        public List<CDCraftingDetailSlot> ItemCraftingSlotList = new List<CDCraftingDetailSlot>();
        /// <summary>
        /// The share price type, icon and value come from the game feed record with id 11 in
        /// SetTimeFoodInfo. If that record is missing, they fall back to HEART and 0.
        /// </summary>
        private readonly EZData.Property<Ref_PriceType> _privateSharePriceTypeProperty = new EZData.Property<Ref_PriceType>();
        private readonly EZData.Property<string> _privateSharePriceIconNameProperty = new EZData.Property<string>();
        private readonly EZData.Property<int> _privateSharePriceValueProperty = new EZData.Property<int>();
        private readonly EZData.Property<string> _privateExpTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateIsShowExpProperty = new EZData.Property<bool>();
        /// <summary>
        /// Dye colors of a color potion style item. SetColorInfo rebuilds the list only when
        /// IsShowColorWidget turns on, so for other items it keeps its previous contents behind the
        /// hidden widget.
        /// </summary>
        public List<GameData.DBC_ColorListData> ItemColorSlotList = new List<GameData.DBC_ColorListData>();
		private readonly EZData.Property<string> _privateSmallIconNameProperty = new EZData.Property<string> ();
		/// <summary>
		/// Unlike the other int values, the buy price is stored in a PropertySafeInt. The
		/// PriceValue wrapper still reaches it through the same GetValue/SetValue calls.
		/// </summary>
		private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt ();

		/// <summary>
		/// Shared instance behind Get. It stays null until the first access.
		/// </summary>
		private static CDItemInfo m_instance = null;

        /// <summary>
        /// GoodsId given to the last ShowItemInfo call. Any nonzero value turns the buying widget
        /// on; 0 means the item is shown without a price.
        /// </summary>
        public int CurrentGoodsId = 0;
        public Goods_BuyPlaceType CurrentBuyPlaceType;

        /// <summary>
        /// Read by SetCountInfo. When true, -1 is passed to GetItemCountText as the shop fix count;
        /// otherwise 0 is passed.
        /// </summary>
        public bool IsShopEditMode;

        /// <summary>
        /// Lazily creates the shared context on first access. m_instance is assigned before
        /// InitItemInfo runs, so anything reached from InitItemInfo that reads Get gets this same
        /// object instead of creating a second one.
        /// </summary>
        public static CDItemInfo Get
        {
            get
            {
                if(m_instance == null)
                {
                    m_instance = new CDItemInfo();
                    InitItemInfo();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Every value in this class comes as a pair: XProperty returns the backing EZData property
        /// object for binding, and X reads or writes that object's value through GetValue and
        /// SetValue.
        /// </summary>
        public EZData.Property<bool> IsShowParentWidgetProperty
        {
            get
            {
                return _privateIsShowParentWidgetProperty;
            }
        }

        /// <summary>
        /// Visibility of the lower detail area. ShowItemInfo computes it last, as true when any of
        /// the buff, crafting, color, food bonus or eating user widgets is shown.
        /// </summary>
        public bool IsShowParentWidget
        {
            get
            {
                return IsShowParentWidgetProperty.GetValue();
            }
            set
            {
                IsShowParentWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowBuffWidgetProperty
        {
            get
            {
                return _privateIsShowBuffWidgetProperty;
            }
        }

        /// <summary>
        /// SetBuffInfo turns this off when the item has no buff descriptions, or when it is an
        /// eatable item viewed as a field object.
        /// </summary>
        public bool IsShowBuffWidget
        {
            get
            {
                return IsShowBuffWidgetProperty.GetValue();
            }
            set
            {
                IsShowBuffWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowCraftingWidgetProperty
        {
            get
            {
                return _privateIsShowCraftingWidgetProperty;
            }
        }

        /// <summary>
        /// SetCraftGrid turns this off when no recipe map is returned, or for an eatable field
        /// object. Otherwise it is on, even if the map is empty.
        /// </summary>
        public bool IsShowCraftingWidget
        {
            get
            {
                return IsShowCraftingWidgetProperty.GetValue();
            }
            set
            {
                IsShowCraftingWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowFoodBonusWidgetProperty
        {
            get
            {
                return _privateIsShowFoodBonusWidgetProperty;
            }
        }

        /// <summary>
        /// SetTimeFoodInfo turns this on for eatable items that do not show a production time.
        /// </summary>
        public bool IsShowFoodBonusWidget
        {
            get
            {
                return IsShowFoodBonusWidgetProperty.GetValue();
            }
            set
            {
                IsShowFoodBonusWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowEatingUserWidgetProperty
        {
            get
            {
                return _privateIsShowEatingUserWidgetProperty;
            }
        }

        /// <summary>
        /// Mirrors the haveEatingUser argument passed to ShowItemInfo.
        /// </summary>
        public bool IsShowEatingUserWidget
        {
            get
            {
                return IsShowEatingUserWidgetProperty.GetValue();
            }
            set
            {
                IsShowEatingUserWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowButtonWidgetProperty
        {
            get
            {
                return _privateIsShowButtonWidgetProperty;
            }
        }

        /// <summary>
        /// Visibility of the action button row. ShowItemInfo shows it only for the player's own
        /// items, and hides it when an eatable field object shows the food button instead, or when
        /// the caller disables both use and sell.
        /// </summary>
        public bool IsShowButtonWidget
        {
            get
            {
                return IsShowButtonWidgetProperty.GetValue();
            }
            set
            {
                IsShowButtonWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowButtonCenterSellProperty
        {
            get
            {
                return _privateIsShowButtonCenterSellProperty;
            }
        }

        /// <summary>
        /// Full-width sell button. It is used when the use button is hidden, for example for
        /// material items, posted items, items already in use, or when the caller hides the use
        /// button.
        /// </summary>
        public bool IsShowButtonCenterSell
        {
            get
            {
                return IsShowButtonCenterSellProperty.GetValue();
            }
            set
            {
                IsShowButtonCenterSellProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowButtonSmallSellProperty
        {
            get
            {
                return _privateIsShowButtonSmallSellProperty;
            }
        }

        /// <summary>
        /// Sell button shown next to the use button. It is shown only together with
        /// IsShowButtonUsing, because ShowItemInfo converts a lone small sell into the center sell.
        /// </summary>
        public bool IsShowButtonSmallSell
        {
            get
            {
                return IsShowButtonSmallSellProperty.GetValue();
            }
            set
            {
                IsShowButtonSmallSellProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowButtonUsingProperty
        {
            get
            {
                return _privateIsShowButtonUsingProperty;
            }
        }

        /// <summary>
        /// Visibility of the use/place/equip button. SetButton sets it from the item type and the
        /// in-use flag, and ShowItemInfo forces it off when showUseButton is false.
        /// </summary>
        public bool IsShowButtonUsing
        {
            get
            {
                return IsShowButtonUsingProperty.GetValue();
            }
            set
            {
                IsShowButtonUsingProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsEnableButtonUsingProperty
        {
            get
            {
                return _privateIsEnableButtonUsingProperty;
            }
        }

        /// <summary>
        /// SetButton resets this to true on each call. Cloth items then enable it only when the
        /// state carries the IsWear flag.
        /// </summary>
        public bool IsEnableButtonUsing
        {
            get
            {
                return IsEnableButtonUsingProperty.GetValue ();
            }
            set
            {
                IsEnableButtonUsingProperty.SetValue (value);
            }
        }

        public EZData.Property<bool> IsEnableSellButtonProperty
        {
            get
            {
                return _privateIsEnableSellButtonProperty;
            }
        }

        /// <summary>
        /// SetButton resets this to true on each call. Place items then take their IsSell value
        /// from the table.
        /// </summary>
        public bool IsEnableSellButton
        {
            get
            {
                return IsEnableSellButtonProperty.GetValue ();
            }
            set
            {
                IsEnableSellButtonProperty.SetValue (value);
            }
        }

        public EZData.Property<bool> IsShowColorWidgetProperty
        {
            get
            {
                return _privateIsShowColorWidgetProperty;
            }
        }

        /// <summary>
        /// Set by SetColorInfo: on when the item's UseAloneType is nonzero.
        /// </summary>
        public bool IsShowColorWidget
        {
            get
            {
                return IsShowColorWidgetProperty.GetValue();
            }
            set
            {
                IsShowColorWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowSkinColorWidgetProperty
        {
            get
            {
                return _privateIsShowSkinColorWidgetProperty;
            }
        }

        /// <summary>
        /// On only for cloth items that show at least one skin swatch and are not color potions.
        /// </summary>
        public bool IsShowSkinColorWidget
        {
            get
            {
                return IsShowSkinColorWidgetProperty.GetValue();
            }
            set
            {
                IsShowSkinColorWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsUseBoyProperty
        {
            get
            {
                return _privateIsUseBoyProperty;
            }
        }

        /// <summary>
        /// SetColorInfo sets this and IsUseGirl from the item's required body types. Both start
        /// false on each call.
        /// </summary>
        public bool IsUseBoy
        {
            get
            {
                return IsUseBoyProperty.GetValue();
            }
            set
            {
                IsUseBoyProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsUseGirlProperty
        {
            get
            {
                return _privateIsUseGirlProperty;
            }
        }

        /// <summary>
        /// True when the required body types include GIRL01.
        /// </summary>
        public bool IsUseGirl
        {
            get
            {
                return IsUseGirlProperty.GetValue();
            }
            set
            {
                IsUseGirlProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowGenderWidgetProperty
        {
            get
            {
                return _privateIsShowGenderWidgetProperty;
            }
        }

        /// <summary>
        /// Shown only when exactly one of IsUseBoy and IsUseGirl is true. Items for both body
        /// types, or with no body type listed, hide the gender mark.
        /// </summary>
        public bool IsShowGenderWidget
        {
            get
            {
                return IsShowGenderWidgetProperty.GetValue();
            }
            set
            {
                IsShowGenderWidgetProperty.SetValue(value);
            }
        }
        
        public EZData.Property<bool> IsShowSkinColorAProperty
        {
            get
            {
                return _privateIsShowSkinColorAProperty;
            }
        }

        /// <summary>
        /// For cloth items: if the window has a current unique item, this is on when that item's
        /// SkinColorIdA is nonzero; otherwise it comes from the table's IsSkinColorA.
        /// </summary>
        public bool IsShowSkinColorA
        {
            get
            {
                return IsShowSkinColorAProperty.GetValue();
            }
            set
            {
                IsShowSkinColorAProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowSkinColorBProperty
        {
            get
            {
                return _privateIsShowSkinColorBProperty;
            }
        }

        /// <summary>
        /// Same rule as IsShowSkinColorA, but using SkinColorIdB and IsSkinColorB.
        /// </summary>
        public bool IsShowSkinColorB
        {
            get
            {
                return IsShowSkinColorBProperty.GetValue();
            }
            set
            {
                IsShowSkinColorBProperty.SetValue(value);
            }
        }

        public EZData.Property<UnityEngine.Color> SkinColorAProperty
        {
            get
            {
                return _privateSkinColorAProperty;
            }
        }

        /// <summary>
        /// Resolved through RsUtil.GetColorById from the chosen skin color id.
        /// </summary>
        public UnityEngine.Color SkinColorA
        {
            get
            {
                return SkinColorAProperty.GetValue();
            }
            set
            {
                SkinColorAProperty.SetValue(value);
            }
        }

        public EZData.Property<UnityEngine.Color> SkinColorBProperty
        {
            get
            {
                return _privateSkinColorBProperty;
            }
        }

        public UnityEngine.Color SkinColorB
        {
            get
            {
                return SkinColorBProperty.GetValue();
            }
            set
            {
                SkinColorBProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowDecoWidgetProperty
        {
            get
            {
                return _privateIsShowDecoWidgetProperty;
            }
        }

        /// <summary>
        /// SetDecoInfo hides this when the item's DecoPoint is 0.
        /// </summary>
        public bool IsShowDecoWidget
        {
            get
            {
                return IsShowDecoWidgetProperty.GetValue();
            }
            set
            {
                IsShowDecoWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<string> ItemDecoPointProperty
        {
            get
            {
                return _privateItemDecoPointProperty;
            }
        }

        /// <summary>
        /// Signed text of the deco points: 5 becomes "+5", -2 stays "-2", and 0 becomes "0".
        /// </summary>
        public string ItemDecoPoint
        {
            get
            {
                return ItemDecoPointProperty.GetValue();
            }
            set
            {
                ItemDecoPointProperty.SetValue(value);
            }
        }

		public EZData.Property<bool> IsShowCountWidgetProperty
		{
			get
			{
				return _privateIsShowCountWidgetProperty;
			}
		}

		/// <summary>
		/// Follows the item's IsLimit flag through SetCountInfo.
		/// </summary>
		public bool IsShowCountWidget
		{
			get
			{
				return IsShowCountWidgetProperty.GetValue ();
			}
			set
			{
				IsShowCountWidgetProperty.SetValue (value);
			}
		}

		public EZData.Property<string> ItemCountTextProperty
		{
			get
			{
				return _privateItemCountTextProperty;
			}
		}

		/// <summary>
		/// Filled by SetCountInfo only while the count widget is shown, so a hidden widget may
		/// still hold the text from an earlier item.
		/// </summary>
		public string ItemCountText
		{
			get
			{
				return ItemCountTextProperty.GetValue ();
			}
			set
			{
				ItemCountTextProperty.SetValue (value);
			}
		}

        public EZData.Property<bool> IsShowTopInfoWidgetProperty
        {
            get
            {
                return _privateIsShowTopInfoWidgetProperty;
            }
        }

        /// <summary>
        /// True when the deco widget, the count widget, or the header slot's size info is shown. It
        /// is computed after all three have been set.
        /// </summary>
        public bool IsShowTopInfoWidget
        {
            get
            {
                return IsShowTopInfoWidgetProperty.GetValue();
            }
            set
            {
                IsShowTopInfoWidgetProperty.SetValue(value);
            }
        }

        public EZData.Property<string> ButtonUsingTextProperty
        {
            get
            {
                return _privateButtonUsingTextProperty;
            }
        }

        /// <summary>
        /// Label of the use button, taken from RsString by SetButton: place, use, dye, equip or
        /// take off, depending on the item type and state.
        /// </summary>
        public string ButtonUsingText
        {
            get
            {
                return ButtonUsingTextProperty.GetValue();
            }
            set
            {
                ButtonUsingTextProperty.SetValue(value);
            }
        }

        public EZData.Property<string> BuffTimeTextProperty
        {
            get
            {
                return _privateBuffTimeTextProperty;
            }
        }

        /// <summary>
        /// Formatted remaining buff time, rewritten by each UpdateBuffTimeLabel call.
        /// </summary>
        public string BuffTimeText
        {
            get
            {
                return BuffTimeTextProperty.GetValue();
            }
            set
            {
                BuffTimeTextProperty.SetValue(value);
            }
        }

		public EZData.Property<bool> IsShowBuyingWidgetProperty
		{
			get
			{
				return _privateIsShowBuyingWidgetProperty;
			}
		}

		/// <summary>
		/// On exactly when ShowItemInfo receives a nonzero GoodsId.
		/// </summary>
		public bool IsShowBuyingWidget
		{
			get
			{
				return IsShowBuyingWidgetProperty.GetValue ();
			}
			set
			{
				IsShowBuyingWidgetProperty.SetValue (value);
			}
		}

		public EZData.Property<bool> IsShowGetItemProperty
		{
			get
			{
				return _privateIsShowGetItemProperty;
			}
		}

		/// <summary>
		/// The public value is named IsShowGetItemWidget, while its property object is
		/// IsShowGetItemProperty. Bindings use the property name.
		/// </summary>
		public bool IsShowGetItemWidget
		{
			get
			{
				return IsShowGetItemProperty.GetValue ();
			}
			set
			{
				IsShowGetItemProperty.SetValue (value);
			}
		}

        public EZData.Property<bool> IsShowGetItemShopProperty
        {
            get
            {
                return _privateIsShowGetItemShopProperty;
            }
        }

        /// <summary>
        /// This and the seven flags after it each mirror one bit of the eQuickMove value in
        /// SetGetItem. They are written only when the state is exactly IsGetItem.
        /// </summary>
        public bool IsShowGetItemShop
        {
            get
            {
                return IsShowGetItemShopProperty.GetValue();
            }
            set
            {
                IsShowGetItemShopProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemFarmProperty
        {
            get
            {
                return _privateIsShowGetItemFarmProperty;
            }
        }

        /// <summary>
        /// Mirrors the Farm bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemFarm
        {
            get
            {
                return IsShowGetItemFarmProperty.GetValue();
            }
            set
            {
                IsShowGetItemFarmProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemMarketProperty
        {
            get
            {
                return _privateIsShowGetItemMarketProperty;
            }
        }

        /// <summary>
        /// Mirrors the Market bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemMarket
        {
            get
            {
                return IsShowGetItemMarketProperty.GetValue();
            }
            set
            {
                IsShowGetItemMarketProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemRequestProperty
        {
            get
            {
                return _privateIsShowGetItemRequestProperty;
            }
        }

        /// <summary>
        /// Mirrors the Request bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemRequest
        {
            get
            {
                return IsShowGetItemRequestProperty.GetValue();
            }
            set
            {
                IsShowGetItemRequestProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemCraftingProperty
        {
            get
            {
                return _privateIsShowGetItemCraftingProperty;
            }
        }

        /// <summary>
        /// Mirrors the Crafting bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemCrafting
        {
            get
            {
                return IsShowGetItemCraftingProperty.GetValue();
            }
            set
            {
                IsShowGetItemCraftingProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemShopNpcProperty
        {
            get
            {
                return _privateIsShowGetItemShopNpcProperty;
            }
        }

        /// <summary>
        /// Mirrors the ShopNpc bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemShopNpc
        {
            get
            {
                return IsShowGetItemShopNpcProperty.GetValue();
            }
            set
            {
                IsShowGetItemShopNpcProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemFriendVisitProperty
        {
            get
            {
                return _privateIsShowGetItemFriendVisitProperty;
            }
        }

        /// <summary>
        /// Mirrors the FriendVisit bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemFriendVisit
        {
            get
            {
                return IsShowGetItemFriendVisitProperty.GetValue();
            }
            set
            {
                IsShowGetItemFriendVisitProperty.SetValue(value);
            }
        }
        public EZData.Property<bool> IsShowGetItemInvenProperty
        {
            get
            {
                return _privateIsShowGetItemInvenProperty;
            }
        }

        /// <summary>
        /// Mirrors the Inven bit of the eQuickMove value.
        /// </summary>
        public bool IsShowGetItemInven
        {
            get
            {
                return IsShowGetItemInvenProperty.GetValue();
            }
            set
            {
                IsShowGetItemInvenProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowPreviewButtonProperty
        {
            get
            {
                return _privateIsShowPreviewButtonProperty;
            }
        }
                
        /// <summary>
        /// SetPreviewInfo turns this on for place and cloth items only.
        /// </summary>
        public bool IsShowPreviewButton
        {
            get
            {
                return IsShowPreviewButtonProperty.GetValue();
            }
            set
            {
                IsShowPreviewButtonProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowProductTimeProperty
        {
            get
            {
                return _privateIsShowProductTimeProperty;
            }
        }

        /// <summary>
        /// On for a place item of produce type with a nonzero FarmId, but only if its farm row
        /// exists.
        /// </summary>
        public bool IsShowProductTime
        {
            get
            {
                return IsShowProductTimeProperty.GetValue();
            }
            set
            {
                IsShowProductTimeProperty.SetValue(value);
            }
        }

        public EZData.Property<string> ProductTimeTextProperty
        {
            get
            {
                return _privateProductTimeTextProperty;
            }
        }

        /// <summary>
        /// Growth time of the farm row, formatted by RsUtil.GetLabelTime. It is written only when
        /// the product time is shown.
        /// </summary>
        public string ProductTimeText
        {
            get
            {
                return ProductTimeTextProperty.GetValue();
            }
            set
            {
                ProductTimeTextProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowEatProperty
        {
            get
            {
                return _privateIsShowEatProperty;
            }
        }

        /// <summary>
        /// On for an eatable item viewed as a field object that does not show a production time.
        /// </summary>
        public bool IsShowEat
        {
            get
            {
                return IsShowEatProperty.GetValue();
            }
            set
            {
                IsShowEatProperty.SetValue(value);
            }
        }

        public EZData.Property<string> EatCountTextProperty
        {
            get
            {
                return _privateEatCountTextProperty;
            }
        }

        /// <summary>
        /// Remaining over maximum, for example "2/5" when remainFoodCount is 2 and EatableCnt is 5.
        /// </summary>
        public string EatCountText
        {
            get
            {
                return EatCountTextProperty.GetValue();
            }
            set
            {
                EatCountTextProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowFoodProperty
        {
            get
            {
                return _privateIsShowFoodProperty;
            }
        }

        /// <summary>
        /// The inventory counterpart of IsShowEat: an eatable item that is not a field object and
        /// has no production time.
        /// </summary>
        public bool IsShowFood
        {
            get
            {
                return IsShowFoodProperty.GetValue();
            }
            set
            {
                IsShowFoodProperty.SetValue(value);
            }
        }

        public EZData.Property<string> FoodCountTextProperty
        {
            get
            {
                return _privateFoodCountTextProperty;
            }
        }

        /// <summary>
        /// Shows only the maximum count, for example "5".
        /// </summary>
        public string FoodCountText
        {
            get
            {
                return FoodCountTextProperty.GetValue();
            }
            set
            {
                FoodCountTextProperty.SetValue(value);
            }
        }

        public EZData.Property<int> RemainFoodCountProperty
        {
            get
            {
                return _privateRemainFoodCountProperty;
            }
        }

        /// <summary>
        /// Copied from the remainFoodCount argument of ShowItemInfo.
        /// </summary>
        public int RemainFoodCount
        {
            get
            {
                return RemainFoodCountProperty.GetValue();
            }
            set
            {
                RemainFoodCountProperty.SetValue(value);
            }
        }

        public EZData.Property<int> MaxFoodCountProperty
        {
            get
            {
                return _privateMaxFoodCountProperty;
            }
        }

        /// <summary>
        /// Taken from the item's EatableCnt.
        /// </summary>
        public int MaxFoodCount
        {
            get
            {
                return MaxFoodCountProperty.GetValue();
            }
            set
            {
                MaxFoodCountProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowFoodButtonProperty
        {
            get
            {
                return _privateIsShowFoodButtonProperty;
            }
        }

        /// <summary>
        /// On only for the player's own eatable field object, and only when the caller passes
        /// showFoodButton as true.
        /// </summary>
        public bool IsShowFoodButton
        {
            get
            {
                return IsShowFoodButtonProperty.GetValue();
            }
            set
            {
                IsShowFoodButtonProperty.SetValue(value);
            }
        }

        public EZData.Property<Ref_PriceType> SharePriceTypeProperty
        {
            get
            {
                return _privateSharePriceTypeProperty;
            }
        }

        /// <summary>
        /// Currency type of the share price. Its table row gives the icon name.
        /// </summary>
        public Ref_PriceType SharePriceType
        {
            get
            {
                return SharePriceTypeProperty.GetValue();
            }
            set
            {
                SharePriceTypeProperty.SetValue(value);
            }
        }

        public EZData.Property<string> SharePriceIconNameProperty
        {
            get
            {
                return _privateSharePriceIconNameProperty;
            }
        }

        /// <summary>
        /// MediumIcon of the share price type, or an empty string when the price type row is
        /// missing.
        /// </summary>
        public string SharePriceIconName
        {
            get
            {
                return SharePriceIconNameProperty.GetValue();
            }
            set
            {
                SharePriceIconNameProperty.SetValue(value);
            }
        }

        public EZData.Property<int> SharePriceValueProperty
        {
            get
            {
                return _privateSharePriceValueProperty;
            }
        }

        /// <summary>
        /// Share price amount from the feed record, or 0 when the record is missing.
        /// </summary>
        public int SharePriceValue
        {
            get
            {
                return SharePriceValueProperty.GetValue();
            }
            set
            {
                SharePriceValueProperty.SetValue(value);
            }
        }

        public EZData.Property<string> ExpTextProperty
        {
            get
            {
                return _privateExpTextProperty;
            }
        }

        /// <summary>
        /// Signed user experience text, for example "+30".
        /// </summary>
        public string ExpText
        {
            get
            {
                return ExpTextProperty.GetValue();
            }
            set
            {
                ExpTextProperty.SetValue(value);
            }
        }

        public EZData.Property<bool> IsShowExpProperty
        {
            get
            {
                return _privateIsShowExpProperty;
            }
        }

        /// <summary>
        /// On only for produce type place items whose farm row grants positive user experience.
        /// </summary>
        public bool IsShowExp
        {
            get
            {
                return IsShowExpProperty.GetValue();
            }
            set
            {
                IsShowExpProperty.SetValue(value);
            }
        }

		public EZData.Property<string> SmallIconNameProperty
		{
			get
			{
				return _privateSmallIconNameProperty;
			}
		}

		/// <summary>
		/// Small icon of the buy currency, set together with PriceTypeData.
		/// </summary>
		public string SmallIconName
		{
			get
			{
				return SmallIconNameProperty.GetValue ();
			}
			set
			{
				SmallIconNameProperty.SetValue (value);
			}
		}

		public PropertySafeInt PriceValueProperty
		{
			get
			{
				return _privatePriceValueProperty;
			}
		}

		/// <summary>
		/// Discounted total buy price computed in the buying branch of ShowItemInfo.
		/// </summary>
		public int PriceValue
		{
			get
			{
				return PriceValueProperty.GetValue ();
			}
			set
			{
				PriceValueProperty.SetValue (value);
			}
		}

        /// <summary>
        /// Runs once, from the first Get access. Its body is empty.
        /// </summary>
        private static void InitItemInfo()
        {
        }

        /// <summary>
        /// Table data of the item last shown. ShowItemInfo sets it only after a successful lookup,
        /// and UpdateItemSlotCount reads it to redo the count text.
        /// </summary>
        DBC_ItemData m_CurrentItemData;
        /// <summary>
        /// Read-only view of the last shown item's table data. It is null until the first
        /// successful ShowItemInfo call.
        /// </summary>
        public DBC_ItemData CurrentItemData
        {
            get
            {
                return m_CurrentItemData;
            }
        }

        /// <summary>
        /// 아이템 상세 정보를 보여준다.
        /// </summary>
        /// <param name="Item_ID">아이템 식별자</param>
        /// <param name="Item_State">아이템이 가질 수 있는 행동</param>
        /// <param name="GoodsId">구입할수 있다면 GoodsId(상점 사용시)</param>
        /// <param name="IsFieldObject">우리집 배치 아이템 정보 보기인지</param>
        public void ShowItemInfo(RsUIInventoryItemSlot ItemInfoSlot, RsUIItemBuffSlot[] BuffSlots, int Item_ID, eItemState Item_State
            ,bool IsMine=false, int Item_Count = 1, DateTime Item_BuffEndTime = new DateTime(), int GoodsId =0
            , bool IsFieldObject = false, int remainFoodCount = 0, bool haveEatingUser = false
            , int SkinColorAId = 0, int SkinColorBId = 0
            , bool showSellButton = true
            , bool showUseButton = true
            , bool showFoodButton = false)
        {
            // Both early returns here happen before any property is touched, so an id of 0 or an
            // id missing from the table leaves the window showing the previous item.
            if(Item_ID == 0)
            {
                RsDebug.LogError("RsUIWindowItemInfo.ShowItemInfo() Item_ID = 0!");
                return;
            }
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
            if (itemData == null)
            {
                RsDebug.LogError("RsUIWindowItemInfo.ShowItemInfo() Item_ID = {0} is Null!", Item_ID);
                return;
            }
            
            m_CurrentItemData = itemData;

            // The order matters. The deco, count and header steps must run before
            // IsShowTopInfoWidget is computed, and the buff, crafting, color and food steps must
            // run before IsShowParentWidget is computed at the end.
            SetBaseItemInfo(ItemInfoSlot, itemData, Item_Count, SkinColorAId, SkinColorBId);
            SetBuffInfo(BuffSlots, itemData, IsFieldObject);
            // SetBuffTime has an empty body, so the buff end time passed in here has no effect on
            // the shown values.
            SetBuffTime(itemData, Item_State, Item_BuffEndTime);
            SetCraftGrid(itemData, IsFieldObject);
            SetColorInfo(itemData);
            SetDecoInfo(itemData);
            SetCountInfo(itemData);
			SetGetItem (itemData, Item_State);
            SetPreviewInfo(itemData);
            SetTimeFoodInfo(itemData, IsMine, IsFieldObject, remainFoodCount, haveEatingUser);
            SetExpInfo(itemData);
            // The null test keeps this from throwing if TopItemInfo was cleared. In that case only
            // the deco and count widgets decide the result.
            IsShowTopInfoWidget = IsShowDecoWidget || IsShowCountWidget || (TopItemInfo!=null && TopItemInfo.IsShowSizeInfo == true);

            // For the player's own eatable field object, the food button takes the place of the
            // whole button row.
            if (IsFieldObject == true && IsMine == true && itemData.Eatable == true)
            {
                IsShowFoodButton = showFoodButton;
                IsShowButtonWidget = false;
            }
            else
            {
                IsShowFoodButton = false;
                // Otherwise the button row is shown only for the player's own items.
                IsShowButtonWidget = IsMine ? true : false;
            }

            // SetButton runs only when the row is visible. When it is hidden, the individual
            // button flags keep the values from the last call that did show the row.
            if (IsShowButtonWidget == true)
            {
                SetButton(itemData, Item_State);
            }

            // The caller's show flags then override what SetButton chose. For example, a place
            // item not in use with showUseButton false: SetButton shows the small sell and the use
            // button, the use button is hidden below, and the lone small sell is turned into the
            // center sell.
            if(showUseButton == false && showSellButton == false)
            {
                IsShowButtonWidget = false;
            }
            if (showUseButton == false)
            {
                IsShowButtonUsing = false;
            }
            if(showSellButton == false)
            {
                IsShowButtonSmallSell = false;
                IsShowButtonCenterSell = false;
            }
            // A small sell button without the use button next to it is always replaced by the
            // center sell button.
            if (IsShowButtonUsing == false && IsShowButtonSmallSell)
            {
                IsShowButtonSmallSell = false;
                IsShowButtonCenterSell = true;
            }
            CurrentGoodsId = GoodsId;
            IsShowBuyingWidget = CurrentGoodsId == 0 ? false : true;
            if (IsShowBuyingWidget)
            {
                // If the price type row is missing, the method returns here, before
                // IsShowParentWidget is recomputed, so that flag keeps its previous value.
                DBC_PriceType prData = DBC_PriceType.GetData((int)itemData.BuyPriceType);
                if (prData == null)
                {
                    RsDebug.LogError("CDInventoryExtend.SetBuyPriceIconName() DBC_PriceType.GetData({0}) is Null!", itemData.BuyPriceType);
                    return;
                }
                PriceTypeData = prData;
                SmallIconName = prData.SmallIcon;
                // The total is the unit price times the count, for example 120 × 3 = 360.
                // RsUtil.GetPriceValue then combines it with the shop discount for this item id.
                int price = itemData.BuyPriceValue * Item_Count;
                int discount = CDShop.Get.GetDisCountByItemId(itemData.ItemId);
                PriceValue = RsUtil.GetPriceValue(price, discount);
            }
            // The lower detail area opens as soon as any one of its sections has content.
            IsShowParentWidget = IsShowBuffWidget || IsShowCraftingWidget || IsShowColorWidget || IsShowFoodBonusWidget || IsShowEatingUserWidget ? true : false;
        }
        /// <summary>
        /// Only TopItemInfo is updated here. The count and the two skin color ids are passed
        /// through to InitItemSlot.
        /// </summary>
        public void SetBaseItemInfo(RsUIInventoryItemSlot ItemInfoSlot, DBC_ItemData dbcItemData, int Item_Count = 1, int SkinColorAId = 0, int SkinColorBId = 0)
        {
            if (TopItemInfo != null)
            {
                TopItemInfo.InitItemSlot(dbcItemData, Item_Count, SkinColorAId, SkinColorBId);
            }
        }
        /// <summary>
        /// Refreshes the header count and the count text after the owned quantity changes, without
        /// rerunning ShowItemInfo. Before any successful ShowItemInfo call, m_CurrentItemData is
        /// null and only the slot count changes.
        /// </summary>
        public void UpdateItemSlotCount(int Item_Count)
        {
            if(TopItemInfo != null)
            {
                TopItemInfo.UpdateItemSlotCount(Item_Count);
            }
            if(m_CurrentItemData != null)
            {
                SetCountInfo(m_CurrentItemData);
            }
        }

        /// <summary>
        /// Chooses which of the three action buttons appear and what the use button says. Both
        /// enable flags are reset to true first, so values from a previous item do not carry over.
        /// Item types not handled in the switch leave the show flags and the label as they were.
        /// </summary>
        public void SetButton(DBC_ItemData itemData, eItemState Item_State)
        {
            // Item_State is a bit field. An item already in use keeps only the center sell button,
            // and every handled type except material follows this rule.
            bool isUseItem = (Item_State & eItemState.IsUseItem) == eItemState.IsUseItem;
			IsEnableButtonUsing = true;
			IsEnableSellButton = true;
            // A posted item can only be sold, whatever its type, so this check comes before the
            // type switch.
            if ((Item_State & eItemState.IsPost) == eItemState.IsPost)
            {
                IsShowButtonSmallSell = false;
                IsShowButtonUsing = false;
                IsShowButtonCenterSell = true;
                return;
            }
            switch (itemData.ItemType)
            {
                // Material items have no use action and always show only the center sell button.
                case Ref_ItemType.MATERIALITEM:
                    IsShowButtonSmallSell = false;
                    IsShowButtonUsing = false;
                    IsShowButtonCenterSell = true;
                    break;
                case Ref_ItemType.PLACEITEM:
                    ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Place);
                    IsShowButtonSmallSell = !isUseItem;
                    IsShowButtonUsing = !isUseItem;
                    IsShowButtonCenterSell = isUseItem;
                    // The sell button stays visible but is enabled only when the table marks the
                    // item as sellable.
                    IsEnableSellButton = itemData.IsSell;
                    break;
                case Ref_ItemType.USEITEM:
                    // Any UseAloneType other than the color potion gets the same use label as type
                    // 0. Only color potions read as dye.
                    if (itemData.UseAloneType == 0)
                    {
                        ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Use);
                    }
                    else if (itemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
                    {
                        ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Dye);
                    }
                    else
                    {
                        ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Use);
                    }
                    IsShowButtonSmallSell = !isUseItem;
                    IsShowButtonUsing = !isUseItem;
                    IsShowButtonCenterSell = isUseItem;
                    break;
                case Ref_ItemType.CLOTHITEM:
                    // An equipped item offers take off instead of equip.
                    bool isEquip = (Item_State & eItemState.IsEquip) == eItemState.IsEquip;
                    if (isEquip)
                    {
                        ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Takeoff);
                    }
                    else
                    {
                        ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Equip);
                    }
                    IsShowButtonSmallSell = !isUseItem;
                    IsShowButtonUsing = !isUseItem;
                    IsShowButtonCenterSell = isUseItem;
					// The use button of a cloth item is enabled only when the state carries
					// IsWear, even if the button is shown.
					IsEnableButtonUsing = (Item_State & eItemState.IsWear) == eItemState.IsWear;
                    break;
            }
        }
        /// <summary>
        /// Has an empty body. ShowItemInfo still calls it with the buff end time.
        /// </summary>
        public void SetBuffTime(DBC_ItemData dbcItemData, eItemState Item_State, DateTime Item_BuffEndTime)
        {
        }
        /// <summary>
        /// Builds description and formatted value strings index by index from BuffDescArray and
        /// BuffDescValueArray. BuffDescValueArray needs at least as many entries, and each buff id
        /// must have a BuffDesc row; otherwise the loop throws before any flag is set.
        /// </summary>
        public void SetBuffInfo(RsUIItemBuffSlot[] BuffSlots, DBC_ItemData dbcItemData, bool IsFieldObject)
        {
            string[] buffDescStrings = new string[dbcItemData.BuffDescArray.Length];
            string[] buffDescValueStrings = new string[dbcItemData.BuffDescArray.Length];

            for (int i = 0; i < dbcItemData.BuffDescArray.Length; i++)
            {
                Ref_BuffDesc re = dbcItemData.BuffDescArray[i];
                int value = dbcItemData.BuffDescValueArray[i];

                DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)re);
                DBC_ValueFormatType formatType = DBC_ValueFormatType.GetData((int)dbcBuffDesc.ValueFormat);
                buffDescStrings[i] = dbcBuffDesc.Desc;
                buffDescValueStrings[i] = RsUtil.GetBuffValueFormat(formatType, value);
            }
            
            // With no buffs the slots are not touched, so they keep older contents, but the hidden
            // widget keeps them off screen.
            if (buffDescStrings.Length <= 0)
            {
                IsShowBuffWidget = false;
                return;
            }
            // Eatable field objects never show buffs, even if they have some.
            IsShowBuffWidget = (IsFieldObject == true && dbcItemData.Eatable == true) ? false : true;

            // Fills the first buff count slots and clears the rest. With 2 buffs and 4 slots,
            // slots 0 and 1 show text and slots 2 and 3 are hidden. Buffs beyond the number of
            // slots are not shown.
            for(int i = 0; i < BuffSlots.Length; i++)
            {
                CDItemInfoBuffSlot cd = BuffSlots[i].GetContext<CDItemInfoBuffSlot>();
                if (buffDescStrings.Length > i)
                {
                    cd.SetItemBuffInfo(true, buffDescStrings[i], buffDescValueStrings[i]);
                }
                else
                {
                    cd.SetItemBuffInfo(false, null, null);
                }
            }
        }
        public void UpdateBuffTimeLabel()
        {
            // Uses RsTimeSystem.UtcNow, so BuffEndTime is expected in UTC. Once the end has
            // passed, the span is negative and so are its parts.
            GapTime = BuffEndTime - RsTimeSystem.UtcNow;

            // The parts are passed separately; for example, 1 day 2:03:04 remaining gives
            // GetLabelTime(1, 2, 3, 4, false).
            BuffTimeText = RsUtil.GetLabelTime(GapTime.Days, GapTime.Hours, GapTime.Minutes, GapTime.Seconds, false);
        }
        public void SetCraftGrid(DBC_ItemData dbcItemData, bool IsFieldObject)
        {
            // The list is cleared first, so a null map or an early return never leaves rows from
            // the previous item.
            ItemCraftingSlotList.Clear();
            // Only the values of the map are used here, as crafting data ids; the keys are
            // ignored.
            Dictionary<int, int> CraftItemInfoDic = RsNetGameData.Get.GetCraftItemIDList(dbcItemData.ItemId);
            if (CraftItemInfoDic == null)
            {
                IsShowCraftingWidget = false;
                return;
            }
            IsShowCraftingWidget = (IsFieldObject == true && dbcItemData.Eatable == true) ? false : true;
            foreach (KeyValuePair<int, int> pair in CraftItemInfoDic)
            {
                DBC_CraftingData data = DBC_CraftingData.GetData(pair.Value);
                if (data == null)
                {
                    RsDebug.LogError(eRsDebug.UI, "CDItemInfo.SetCraftGrid() Data is Null. CraftinfID:{0}", pair.Value);
                    // A missing recipe row stops the loop. The rows added so far stay, and the
                    // widget remains shown.
                    return;
                }
                ItemCraftingSlotList.Add(new CDCraftingDetailSlot(data));
            }
        }

        public void SetColorInfo(DBC_ItemData dbcItemData)
        {
            // A null item returns before any color or gender flag changes.
            if(dbcItemData == null)
            {
                return;
            }
            IsShowColorWidget = dbcItemData.UseAloneType != 0 ? true : false;
            if (IsShowColorWidget)
            {
                ItemColorSlotList.Clear();
                foreach (int colorId in dbcItemData.DyeColorIdListArray)
                {
                    DBC_ColorListData dbcColorListData = DBC_ColorListData.GetData(colorId);
                    ItemColorSlotList.Add(dbcColorListData);
                }
            }

            // Both flags are cleared before the scan, so only body types listed for this item can
            // turn them on.
            IsUseBoy = false;
            IsUseGirl = false;
            foreach(Ref_CharData charCode in dbcItemData.ReqBodyTypeArray)
            {
                if(charCode == Ref_CharData.BOY01)
                {
                    IsUseBoy = true;
                }
                else if(charCode == Ref_CharData.GIRL01)
                {
                    IsUseGirl = true;
                }
            }
            // Example: BOY01 alone gives a gender mark. Both body types, or none listed, hide it,
            // because the item then fits either body type.
            IsShowGenderWidget = (IsUseBoy && IsUseGirl) || (IsUseBoy == false && IsUseGirl == false) ? false : true;

            if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)
            {
                // A unique item open in the window supplies its own skin color ids. Without one,
                // the table defaults for the item are used.
                int skinColorId = RsUIMode.WindowItemInfo.CurrentUniqItem != null ? RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdA : dbcItemData.SkinColorAId;

                // For a unique item, visibility depends on the id being nonzero. For a table item,
                // it depends on the table flag, even if the default id is 0.
                IsShowSkinColorA = RsUIMode.WindowItemInfo.CurrentUniqItem != null ? (skinColorId != 0) : dbcItemData.IsSkinColorA;
                if(IsShowSkinColorA)
                {
                    SkinColorA = RsUtil.GetColorById(skinColorId);
                }

                skinColorId = RsUIMode.WindowItemInfo.CurrentUniqItem != null ? RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdB : dbcItemData.SkinColorBId;

                IsShowSkinColorB = RsUIMode.WindowItemInfo.CurrentUniqItem != null ? (skinColorId != 0) : dbcItemData.IsSkinColorB;
                if (IsShowSkinColorB)
                {
                    SkinColorB =RsUtil.GetColorById(skinColorId);
                }
                // Color potions never show skin swatches, even when a swatch flag is on.
                IsShowSkinColorWidget = (dbcItemData.UseAloneType != Type_ItemUseAloneType.COLORPOTION && (IsShowSkinColorA || IsShowSkinColorB)) ? true : false;
            }
            else
            {
                // Non-cloth items hide the widget but leave the A/B flags and colors from earlier
                // calls unchanged.
                IsShowSkinColorWidget = false;
            }
        }

        public void SetDecoInfo(DBC_ItemData dbcItemData)
        {
            if (dbcItemData == null)
            {
                return;
            }
            IsShowDecoWidget = dbcItemData.DecoPoint == 0 ? false : true;
            // Only positive values get an explicit plus sign. Negative values already carry their
            // minus sign from ToString.
            ItemDecoPoint = dbcItemData.DecoPoint > 0 ? string.Format("+{0}", dbcItemData.DecoPoint) : dbcItemData.DecoPoint.ToString();
        }

		public void SetGetItem(DBC_ItemData dbcItemData, eItemState Item_State)
		{
            // This tests for equality, not for a bit. The get-item panel appears only when the
            // state is exactly IsGetItem, with no other flags combined.
            IsShowGetItemWidget = Item_State == eItemState.IsGetItem;
            if (Item_State == eItemState.IsGetItem)
            {
                eQuickMove getType = RsGetItemMgr.GetItemQuickMove(dbcItemData.ItemId, Item_State);
                // eQuickMove.None hides the panel, but the flags below are still all written, and
                // all come out false.
                if(getType == eQuickMove.None)
                {
                    IsShowGetItemWidget = false;
                }
                IsShowGetItemShop = (getType & eQuickMove.Shop) == eQuickMove.Shop;
                IsShowGetItemFarm = (getType & eQuickMove.Farm) == eQuickMove.Farm;
                IsShowGetItemMarket = (getType & eQuickMove.Market) == eQuickMove.Market;
                IsShowGetItemRequest = (getType & eQuickMove.Request) == eQuickMove.Request;
                IsShowGetItemCrafting = (getType & eQuickMove.Crafting) == eQuickMove.Crafting;
                IsShowGetItemShopNpc = (getType & eQuickMove.ShopNpc) == eQuickMove.ShopNpc;
                IsShowGetItemFriendVisit = (getType & eQuickMove.FriendVisit) == eQuickMove.FriendVisit;
                IsShowGetItemInven = (getType & eQuickMove.Inven) == eQuickMove.Inven;
            }
        }
        public void SetPreviewInfo(DBC_ItemData dbcItemData)
        {
            // A null item simply hides the preview button.
            IsShowPreviewButton = dbcItemData != null && (dbcItemData.ItemType == Ref_ItemType.PLACEITEM || dbcItemData.ItemType == Ref_ItemType.CLOTHITEM);
        }

        public void SetTimeFoodInfo(DBC_ItemData dbcItemData, bool IsMine, bool IsFieldObject, int remainFoodCount, bool haveEatingUser)
        {
            // Product time applies only to produce type place items that are tied to a farm id.
            IsShowProductTime = dbcItemData.ItemType == Ref_ItemType.PLACEITEM && dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE && dbcItemData.FarmId != 0;

            // Eatable items show the eat counter when placed in the field and the food count in
            // the inventory. Neither is shown when a production time is shown.
            IsShowEat = (IsShowProductTime == false && (IsFieldObject == true) && dbcItemData.Eatable == true);
            IsShowFood = (IsShowProductTime == false && IsFieldObject == false && dbcItemData.Eatable == true);
            IsShowFoodBonusWidget = IsShowProductTime == false && dbcItemData.Eatable == true;
            IsShowEatingUserWidget = haveEatingUser;

            RemainFoodCount = remainFoodCount;
            MaxFoodCount = dbcItemData.EatableCnt;
            // Produce items whose farm row is missing also lose the production time label, so no
            // time is shown for them.
            DBC_FarmData farmData = DBC_FarmData.GetData(dbcItemData.FarmId, false);
            if(farmData == null)
            {
                IsShowProductTime = false;
            }
            if(IsShowProductTime == true && farmData != null)
            {
                ProductTimeText = RsUtil.GetLabelTime(farmData.GrowthTime, false);
            }
            // Both count texts are always rewritten, even when their widgets are hidden.
            EatCountText = string.Format("{0}/{1}", RemainFoodCount, MaxFoodCount);
            FoodCountText = MaxFoodCount.ToString();

            FoodEmptyBonusSlotList.Clear();
            // The bonus list is filled only for eatable items with a positive EatableCnt. The
            // single & evaluates both sides, which gives the same result as && here.
            if ((dbcItemData.Eatable & dbcItemData.EatableCnt > 0) == true)
            {
                for (int i = 0; i < dbcItemData.EFBonusItemIdArray.Length; i++)
                {
                    // Item ids and counts are paired by index up to the shorter array. With 3 ids
                    // and 2 counts, only 2 entries are added.
                    if (i < dbcItemData.EFBounsCntArray.Length)
                    {
                        CDFoodEmptyBonusSlot cd = new CDFoodEmptyBonusSlot();
                        cd.ItemID = dbcItemData.EFBonusItemIdArray[i];
                        cd.ItemCount = dbcItemData.EFBounsCntArray[i];
                        // Item entries carry PriceType Max with value 0, while the currency
                        // entries added below carry item id 0 and count 0.
                        cd.PriceType = GameData.Ref_PriceType.Max;
                        cd.PriceValue = 0;
                        FoodEmptyBonusSlotList.Add(cd);
                    }
                }

                // Currency rewards are paired the same way, by index up to the shorter of the type
                // and value arrays.
                for (int i = 0; i < dbcItemData.EFBonusRewPriceTypeListArray.Length; i++)
                {
                    if (i < dbcItemData.EFBonusRewPriceValueListArray.Length)
                    {
                        CDFoodEmptyBonusSlot cd = new CDFoodEmptyBonusSlot();
                        cd.ItemID = 0;
                        cd.ItemCount = 0;
                        cd.PriceType = dbcItemData.EFBonusRewPriceTypeListArray[i];
                        cd.PriceValue = dbcItemData.EFBonusRewPriceValueListArray[i];
                        FoodEmptyBonusSlotList.Add(cd);
                    }
                }
            }
            // The feed record with id 11 supplies the share price. If it is missing, the price
            // falls back to HEART and 0.
            DBC_GameFeed gameFeed = DBC_GameFeed.GetData(11);
            if (gameFeed != null)
            {
                SharePriceType = gameFeed.SharePriceType;
                SharePriceValue = gameFeed.SharePriceValue;
            }
            else
            {
                SharePriceType = Ref_PriceType.HEART;
                SharePriceValue = 0;
            }

            // The icon is looked up after the fallback, so a missing feed record still shows the
            // HEART icon if its price row exists.
            DBC_PriceType prd = DBC_PriceType.GetData((int)SharePriceType);
            if (prd != null)
            {
                SharePriceIconName = prd.MediumIcon;
            }
            else
            {
                SharePriceIconName = string.Empty;
            }
        }

        /// <summary>
        /// Experience text is shown only for produce type place items. If the farm row is missing,
        /// the flag is hidden and ExpText keeps its old value. For example, UserExp 30 gives "+30".
        /// </summary>
        public void SetExpInfo(DBC_ItemData dbcItemData)
        {
            if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM && dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                DBC_FarmData farmData = DBC_FarmData.GetData(dbcItemData.FarmId, false);
                if (farmData == null)
                {
                    IsShowExp = false;
                    return;
                }
                IsShowExp = farmData.UserExp > 0;
                ExpText = farmData.UserExp > 0 ? string.Format("+{0}", farmData.UserExp) : farmData.UserExp.ToString();
            }
            else
            {
                IsShowExp = false;
            }
        }

		/// <summary>
		/// A null item returns and leaves the count widget and its text as they were.
		/// </summary>
		public void SetCountInfo(DBC_ItemData dbcItemData)
		{
            if (dbcItemData == null)
            {
                return;
            }
            // Only items marked IsLimit show a count.
            IsShowCountWidget = dbcItemData.IsLimit;
            if (IsShowCountWidget == true)
            {
                int shopFixCount = IsShopEditMode ? -1 : 0;
                // The count text comes from the current user's data for this item, with the shop
                // fix count chosen by IsShopEditMode.
                ItemCountText = RsGlobalUserMgr.Get.MyData.GetItemCountText(dbcItemData, shopFixCount);
            }
		}
    }
}
