/*
 * Holds the editable quantity and price state used while preparing a request, and derives its
 * reward, commission and total cost. SetCountInfo and SetPriceInfo store the current values and
 * their limits, and turn those limits into enable flags for the plus and minus buttons.
 * UpdatePriceInfo then reads CountValue, PriceValue and ItemData to recompute the three derived
 * amounts. One shared instance is reached through Get. ItemData must be assigned before
 * UpdatePriceInfo, or that method leaves the amounts unchanged.
 */
using EZData;
using ZenteDex.GameData;
namespace ZenteDex.GameContext
{
	public class CDRequestReady : Context
	{
		public CDRequestReady() : base()
		{
		}
		static	CDRequestReady	m_instance	= null;
		public	static	CDRequestReady	Get
		{
			get
			{
				if (m_instance == null)
					m_instance = new CDRequestReady();

				return m_instance;
			}
		}

		private	readonly	PropertySafeInt	_privateCountValueProperty = new PropertySafeInt();
		public PropertySafeInt	CountValueProperty {
			get
			{
				return _privateCountValueProperty;
			}
		}
		public int	CountValue
		{
			get
			{
				return CountValueProperty.GetValue();
			}
			set
			{
				CountValueProperty.SetValue(value);
			}
		}
		private	readonly	PropertySafeInt	_privateCountMaxValueProperty = new PropertySafeInt();
		public PropertySafeInt	CountMaxValueProperty {
			get
			{
				return _privateCountMaxValueProperty;
			}
		}
		public int	CountMaxValue
		{
			get
			{
				return CountMaxValueProperty.GetValue();
			}
			set
			{
				CountMaxValueProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Plain fields, not bindable properties. ItemData's SellPriceValue is the base price the
		/// commission is charged on, and the min/max fields bound the price buttons in
		/// SetPriceInfo.
		/// </summary>
		public DBC_ItemData	ItemData;
		public int			PriceChangeUnit;
		public int			PriceMinValue;
		public int			PriceMaxValue;
		private	readonly	PropertySafeInt	_privatePriceValueProperty = new PropertySafeInt();
		public PropertySafeInt	PriceValueProperty {
			get
			{
				return _privatePriceValueProperty;
			}
		}
		public int	PriceValue
		{
			get
			{
				return PriceValueProperty.GetValue();
			}
			set
			{
				PriceValueProperty.SetValue(value);
			}
		}

		private	readonly	PropertySafeInt	_privateRewardValueProperty = new PropertySafeInt();
		public PropertySafeInt	RewardValueProperty {
			get
			{
				return _privateRewardValueProperty;
			}
		}
		public int	RewardValue
		{
			get
			{
				return RewardValueProperty.GetValue();
			}
			set
			{
				RewardValueProperty.SetValue(value);
			}
		}
		private	readonly	PropertySafeInt	_privateCommissionValueProperty = new PropertySafeInt();
		public PropertySafeInt	CommissionValueProperty {
			get
			{
				return _privateCommissionValueProperty;
			}
		}
		public int	CommissionValue
		{
			get
			{
				return CommissionValueProperty.GetValue();
			}
			set
			{
				CommissionValueProperty.SetValue(value);
			}
		}
		private	readonly	PropertySafeInt	_privateAllPriceValueProperty = new PropertySafeInt();
		public PropertySafeInt	AllPriceValueProperty {
			get
			{
				return _privateAllPriceValueProperty;
			}
		}
		public int	AllPriceValue
		{
			get
			{
				return AllPriceValueProperty.GetValue();
			}
			set
			{
				AllPriceValueProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<bool>	_privateIsEnableAddCountButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsEnableAddCountButtonProperty {
			get
			{
				return _privateIsEnableAddCountButtonProperty;
			}
		}
		public bool	IsEnableAddCountButton
		{
			get
			{
				return IsEnableAddCountButtonProperty.GetValue();
			}
			set
			{
				IsEnableAddCountButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsEnableMinusCountButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsEnableMinusCountButtonProperty {
			get
			{
				return _privateIsEnableMinusCountButtonProperty;
			}
		}
		public bool	IsEnableMinusCountButton
		{
			get
			{
				return IsEnableMinusCountButtonProperty.GetValue();
			}
			set
			{
				IsEnableMinusCountButtonProperty.SetValue(value);
			}
		}

		private	readonly	EZData.Property<bool>	_privateIsEnableAddPriceButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsEnableAddPriceButtonProperty {
			get
			{
				return _privateIsEnableAddPriceButtonProperty;
			}
		}
		public bool	IsEnableAddPriceButton
		{
			get
			{
				return IsEnableAddPriceButtonProperty.GetValue();
			}
			set
			{
				IsEnableAddPriceButtonProperty.SetValue(value);
			}
		}
		private	readonly	EZData.Property<bool>	_privateIsEnableMinusPriceButtonProperty = new EZData.Property<bool>();
		public EZData.Property<bool>	IsEnableMinusPriceButtonProperty {
			get
			{
				return _privateIsEnableMinusPriceButtonProperty;
			}
		}
		public bool	IsEnableMinusPriceButton
		{
			get
			{
				return IsEnableMinusPriceButtonProperty.GetValue();
			}
			set
			{
				IsEnableMinusPriceButtonProperty.SetValue(value);
			}
		}

		/// <summary>
		/// The count buttons allow values from 1 up to MaxCount. For example, Count 1 with MaxCount
		/// 5 enables plus and disables minus, and Count 5 with MaxCount 5 disables plus and enables
		/// minus.
		/// </summary>
		public void SetCountInfo(int Count, int MaxCount)
		{
			CountValue = Count;
			CountMaxValue = MaxCount;

			IsEnableAddCountButton = (CountValue < MaxCount) ? true : false;
			IsEnableMinusCountButton = (CountValue > 1) ? true : false;
		}

		/// <summary>
		/// The limits are stored before PriceValue so that the enable checks below compare against
		/// the new bounds. At CurrentPrice equal to MinPrice, only the plus button is enabled.
		/// </summary>
		public void SetPriceInfo(int CurrentPrice, int MinPrice, int MaxPrice)
		{
			PriceMinValue = MinPrice;
			PriceMaxValue = MaxPrice;
			PriceValue = CurrentPrice;

			IsEnableAddPriceButton = (PriceValue < PriceMaxValue) ? true : false;
			IsEnableMinusPriceButton = (PriceValue > PriceMinValue) ? true : false;
		}

		/// <summary>
		/// Recomputes the amounts from the current count and price. It must be called again after
		/// either one changes, because the setters do not trigger it.
		/// </summary>
		public void UpdatePriceInfo()
		{
			// 총가격 = (등록가격 * 갯수) + 수수료
			if (ItemData != null)
			{
				int rewardValue = CountValue * PriceValue;
				// The commission is the markup over the sell price, times the count, divided by
				// REQUEST_COMMISION_RATE and rounded up. For example, count 3, price 105, sell 100
				// and rate 10 give 15 / 10, which truncates to 1.
				float temp_commission = CountValue * (PriceValue - ItemData.SellPriceValue) / RsServerConstants.Get.REQUEST_COMMISION_RATE;
				int commissionValue = (int)(temp_commission);
				// A positive remainder bumps the truncated value up by one: 15 % 10 = 5, so the
				// commission becomes 2. When the price is at or below the sell price, the
				// remainder is never positive, so no bump happens and the commission is zero or
				// negative.
				if ((CountValue * (PriceValue - ItemData.SellPriceValue)) % RsServerConstants.Get.REQUEST_COMMISION_RATE > 0)
				{
					commissionValue = (int)temp_commission + 1;
				}
				// Continuing the example, the reward is 3 × 105 = 315 and the total is 315 + 2 =
				// 317.
				int allPriceValue = rewardValue + commissionValue;

				RewardValue = rewardValue;
				CommissionValue = commissionValue;
				AllPriceValue = allPriceValue;
			}
		}
	}
}
