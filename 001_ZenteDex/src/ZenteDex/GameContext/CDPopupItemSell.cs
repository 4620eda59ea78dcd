/*
 * Holds the bindable state of an item-sell popup: the chosen count, the maximum count, the total
 * price and whether the plus and minus buttons are enabled. SetItemSellWindow opens it at a count
 * of 1 and stores the unit price. UpdatePrice depends on that stored price, so it has to be called
 * after SetItemSellWindow.
 */
using EZData;
using ZenteDex.GameData;
namespace ZenteDex.GameContext
{
	public class CDPopupItemSell : Context
	{
		private static CDPopupItemSell m_instance = null;

		/// <summary>
		/// Unit price kept as a plain field that the UI does not bind to; SetItemSellWindow sets it
		/// and UpdatePrice multiplies by it.
		/// </summary>
		private int ItemPrice;

		private readonly PropertySafeInt _privateItemCountProperty = new PropertySafeInt();

		private readonly PropertySafeInt _privateItemMaxCountProperty = new PropertySafeInt();

		private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();

		private readonly Property<bool> _privateIsEnableAddCountButtonProperty = new Property<bool>();

		private readonly Property<bool> _privateIsEnableMinusCountButtonProperty = new Property<bool>();

		public static CDPopupItemSell Get
		{
			get
			{
				if (CDPopupItemSell.m_instance == null)
				{
					CDPopupItemSell.m_instance = new CDPopupItemSell();
				}
				return CDPopupItemSell.m_instance;
			}
		}

		public PropertySafeInt ItemCountProperty
		{
			get
			{
				return this._privateItemCountProperty;
			}
		}

		public int ItemCount
		{
			get
			{
				return this.ItemCountProperty.GetValue();
			}
			set
			{
				this.ItemCountProperty.SetValue(value);
			}
		}

		public PropertySafeInt ItemMaxCountProperty
		{
			get
			{
				return this._privateItemMaxCountProperty;
			}
		}

		public int ItemMaxCount
		{
			get
			{
				return this.ItemMaxCountProperty.GetValue();
			}
			set
			{
				this.ItemMaxCountProperty.SetValue(value);
			}
		}

		public PropertySafeInt PriceValueProperty
		{
			get
			{
				return this._privatePriceValueProperty;
			}
		}

		public int PriceValue
		{
			get
			{
				return this.PriceValueProperty.GetValue();
			}
			set
			{
				this.PriceValueProperty.SetValue(value);
			}
		}

		public Property<bool> IsEnableAddCountButtonProperty
		{
			get
			{
				return this._privateIsEnableAddCountButtonProperty;
			}
		}

		public bool IsEnableAddCountButton
		{
			get
			{
				return this.IsEnableAddCountButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableAddCountButtonProperty.SetValue(value);
			}
		}

		public Property<bool> IsEnableMinusCountButtonProperty
		{
			get
			{
				return this._privateIsEnableMinusCountButtonProperty;
			}
		}

		public bool IsEnableMinusCountButton
		{
			get
			{
				return this.IsEnableMinusCountButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableMinusCountButtonProperty.SetValue(value);
			}
		}

		public CDPopupItemSell()
		{
		}

		/// <summary>
		/// The parameters share names with members, so this. is needed to reach the field and
		/// properties. Example: max 5 and price 100 give count 1, PriceValue 100, plus enabled and
		/// minus disabled; with max 1, both buttons are disabled.
		/// </summary>
		public void SetItemSellWindow(int ItemMaxCount, int ItemPrice)
		{
			this.ItemPrice = ItemPrice;
			this.ItemMaxCount = ItemMaxCount;
			this.ItemCount = 1;
			this.PriceValue = this.ItemCount * ItemPrice;
			this.IsEnableAddCountButton = ((this.ItemCount >= ItemMaxCount) ? false : true);
			this.IsEnableMinusCountButton = ((this.ItemCount > 1) ? true : false);
		}

		/// <summary>
		/// Stores the count as given, with no clamp to the range 1 through ItemMaxCount, then
		/// recomputes the total and both button states. Example: with max 5 and price 100, a count
		/// of 5 gives 500, plus disabled and minus enabled.
		/// </summary>
		public void UpdatePrice(int CurrentItemCount)
		{
			this.ItemCount = CurrentItemCount;
			this.PriceValue = this.ItemCount * this.ItemPrice;
			this.IsEnableAddCountButton = ((this.ItemCount >= this.ItemMaxCount) ? false : true);
			this.IsEnableMinusCountButton = ((this.ItemCount > 1) ? true : false);
		}
	}
}
