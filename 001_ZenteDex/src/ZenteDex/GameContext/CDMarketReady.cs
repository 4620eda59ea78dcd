/*
 * Holds the state of the market listing form: how many of the chosen inventory item to list, the
 * unit price, the resulting total, and whether each plus and minus button is enabled. SetCountInfo
 * and SetPriceInfo store new values and recompute the button flags in the same step.
 * UpdatePriceInfo derives the total from the current count and price. Callers set count and price
 * first and then call UpdatePriceInfo, because the setters do not refresh the total.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDMarketReady : EZData.Context
    {
        private static CDMarketReady m_instance = null;
        public static CDMarketReady Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMarketReady();
                return m_instance;
            }
        }

        /// <summary>
        /// UpdatePriceInfo computes a total only while this is non-null; while it is null the total
        /// keeps whatever it last held.
        /// </summary>
        public CDInventoryItem CurrentInventoryItem;

        public int PriceChangeUnit;
        /// <summary>
        /// The price bounds are plain fields rather than bindings, and SetPriceInfo reads them
        /// right after it assigns them.
        /// </summary>
        public int PriceMinValue;
        public int PriceMaxValue;

        private readonly PropertySafeInt _privateCountValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateCountMaxValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateRewardValueProperty = new PropertySafeInt();

        private readonly Property<bool> _privateIsEnableAddCountButtonProperty = new Property<bool>();
        private readonly Property<bool> _privateIsEnableMinusCountButtonProperty = new Property<bool>();
        private readonly Property<bool> _privateIsEnableAddPriceButtonProperty = new Property<bool>();
        private readonly Property<bool> _privateIsEnableMinusPriceButtonProperty = new Property<bool>();      

        /// <summary>
        /// Writing CountValue directly does not recompute the count button flags; only SetCountInfo
        /// does that.
        /// </summary>
        public PropertySafeInt CountValueProperty { get { return _privateCountValueProperty; } }
        public int CountValue
        {
            get { return CountValueProperty.GetValue(); }
            set { CountValueProperty.SetValue(value); }
        }

        public PropertySafeInt CountMaxValueProperty { get { return _privateCountMaxValueProperty; } }
        public int CountMaxValue
        {
            get { return CountMaxValueProperty.GetValue(); }
            set { CountMaxValueProperty.SetValue(value); }
        }

        public PropertySafeInt PriceValueProperty { get { return _privatePriceValueProperty; } }
        public int PriceValue
        {
            get { return PriceValueProperty.GetValue(); }
            set { PriceValueProperty.SetValue(value); }
        }

        public PropertySafeInt RewardValueProperty { get { return _privateRewardValueProperty; } }
        public int RewardValue
        {
            get { return RewardValueProperty.GetValue(); }
            set { RewardValueProperty.SetValue(value); }
        }

        public Property<bool> IsEnableAddCountButtonProperty { get { return _privateIsEnableAddCountButtonProperty; } }
        public bool IsEnableAddCountButton
        {
            get { return IsEnableAddCountButtonProperty.GetValue(); }
            set { IsEnableAddCountButtonProperty.SetValue(value); }
        }

        public Property<bool> IsEnableMinusCountButtonProperty { get { return _privateIsEnableMinusCountButtonProperty; } }
        public bool IsEnableMinusCountButton
        {
            get { return IsEnableMinusCountButtonProperty.GetValue(); }
            set { IsEnableMinusCountButtonProperty.SetValue(value); }
        }

        public Property<bool> IsEnableAddPriceButtonProperty { get { return _privateIsEnableAddPriceButtonProperty; } }
        public bool IsEnableAddPriceButton
        {
            get { return IsEnableAddPriceButtonProperty.GetValue(); }
            set { IsEnableAddPriceButtonProperty.SetValue(value); }
        }

        public Property<bool> IsEnableMinusPriceButtonProperty { get { return _privateIsEnableMinusPriceButtonProperty; } }
        public bool IsEnableMinusPriceButton
        {
            get { return IsEnableMinusPriceButtonProperty.GetValue(); }
            set { IsEnableMinusPriceButtonProperty.SetValue(value); }
        }   

        /// <summary>
        /// Stores the values as given, without clamping, and sets the buttons from them. Plus is on
        /// while Count is below MaxCount and minus is on while Count is above 1, so 1 acts as the
        /// smallest count. For Count 1 and MaxCount 10, plus is enabled and minus is not; for Count
        /// 10 and MaxCount 10 it is the reverse.
        /// </summary>
        public void SetCountInfo(int Count, int MaxCount)
        {
            CountValue = Count;
            CountMaxValue = MaxCount;
            IsEnableAddCountButton = CountValue < MaxCount ? true : false;
            IsEnableMinusCountButton = CountValue > 1 ? true : false;
        }

        /// <summary>
        /// The bounds are stored before the comparisons so the flags use the new range; with
        /// CurrentPrice 100, MinPrice 100 and MaxPrice 500, plus is enabled and minus is disabled.
        /// </summary>
        public void SetPriceInfo(int CurrentPrice,  int MinPrice, int MaxPrice)
        {
            PriceMinValue = MinPrice;
            PriceMaxValue = MaxPrice;
            PriceValue = CurrentPrice;
            IsEnableAddPriceButton = PriceValue < PriceMaxValue ? true : false;
            IsEnableMinusPriceButton = PriceValue > PriceMinValue ? true : false;
        }

        /// <summary>
        /// Sets the total to count times unit price, so 3 items at 250 give 750.
        /// </summary>
        public void UpdatePriceInfo()
        {
            if (CurrentInventoryItem != null)
            {
                int totalValue = (int)(CountValue * PriceValue);
                RewardValue = totalValue;
            }
        }
    }
}
