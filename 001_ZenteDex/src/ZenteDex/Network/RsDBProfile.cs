/*
 * Holds a user's profile: identity and display text, the currencies (gold, heart, free cash, paid
 * cash), decoration points, social counters and profile pictures, with most numbers in SafeInt or
 * SafeInt64 wrappers behind properties. InitByServer seeds a new user from the shared UserPreset,
 * and the Add, Sub and payment methods change the currencies. The decoration methods run in order:
 * clear the accumulators, add points and tile counts, compute with GetCalculateDecoPoint, then
 * store the result with ApplyDecoPoint.
 */
using UnityEngine;

using System;

using ZenteDex.GameData;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBProfile : RsDBVersion, ICloneable
	{
		public string UserID = "러블리딸기슈";
		public string NickName = "러블리딸기슈";
		public string TodayMessage = "좋은 하루 되세요!";
		

		SafeInt64		m_Gold = new SafeInt64();
		public long Gold
		{
			get		{ return m_Gold.Get(); }
			set		{ m_Gold.Set(value); }
		}

		SafeInt			m_Heart = new SafeInt();
		public int Heart
		{
			get		{ return m_Heart.Get(); }
			set		{ m_Heart.Set(value); }
		}

		SafeInt			m_Cash_Free = new SafeInt();
		public int Cash_Free
		{
			get		{ return m_Cash_Free.Get(); }
			set		{ m_Cash_Free.Set(value); }
		}

		SafeInt			m_Cash_Pay = new SafeInt();
		public int Cash_Pay
		{
			get		{ return m_Cash_Pay.Get(); }
			set		{ m_Cash_Pay.Set(value); }
		}

		SafeInt			m_DecoPoint = new SafeInt();
		public int DecoPoint
		{
			get		{ return m_DecoPoint.Get(); }
			set		{ m_DecoPoint.Set(value); }
		}

		SafeInt			m_DecoBonusRate = new SafeInt();
		public int DecoBonusRate
		{
			get		{ return m_DecoBonusRate.Get(); }
			set		{ m_DecoBonusRate.Set(value); }
		}

		SafeInt			m_PlusDecoPoint = new SafeInt();
		public int PlusDecoPoint
		{
			get		{ return m_PlusDecoPoint.Get(); }
			set		{ m_PlusDecoPoint.Set(value); }
		}

		SafeInt			m_MinusDecoPoint = new SafeInt();
		public int MinusDecoPoint
		{
			get		{ return m_MinusDecoPoint.Get(); }
			set		{ m_MinusDecoPoint.Set(value); }
		}

		public int MainProfileUrlIdx;
		public string ProfileUrl;
		public string Profile2Url;
		public string Profile3Url;

		public DateTime Birthday = RsTimeSystem.MinValue;
		public bool ShowBirthday;
		
		SafeInt			m_Gender = new SafeInt();
		public int Gender
		{
			get		{ return m_Gender.Get(); }
			set		{ m_Gender.Set(value); }
		}
		
		SafeInt			m_Rank = new SafeInt();
        public int Rank
        {
			get		{ return m_Rank.Get(); }
			set		{ m_Rank.Set(value); }
        }

		public string Title;

		SafeInt			m_StarTreeID = new SafeInt();
		public int StarTreeID
		{
			get		{ return m_StarTreeID.Get(); }
			set		{ m_StarTreeID.Set(value); }
		}

		SafeInt			m_Followers = new SafeInt();
		public int Followers
		{
			get		{ return m_Followers.Get(); }
			set		{ m_Followers.Set(value); }
		}

		SafeInt			m_Following = new SafeInt();
		public int Following
		{
			get		{ return m_Following.Get(); }
			set		{ m_Following.Set(value); }
		}

		SafeInt			m_TodayVisited = new SafeInt();
		public int TodayVisited
		{
			get		{ return m_TodayVisited.Get(); }
			set		{ m_TodayVisited.Set(value); }
		}

		public DateTime LastPlayTime = RsTimeSystem.MinValue;

		public RsDBProfile()
		{
		}

		public object Clone()
		{
			RsDBProfile obj = (RsDBProfile)MemberwiseClone();

			obj.UserID = String.Copy(UserID);
			obj.NickName = String.Copy(NickName);
			// the safe values are objects: the copy gets its own, so a request that is refused after changing it changes nothing here
			obj.m_Gold = new SafeInt64(Gold); obj.m_Heart = new SafeInt(Heart); obj.m_Cash_Free = new SafeInt(Cash_Free); obj.m_Cash_Pay = new SafeInt(Cash_Pay);
			obj.m_DecoPoint = new SafeInt(DecoPoint); obj.m_DecoBonusRate = new SafeInt(DecoBonusRate); obj.m_PlusDecoPoint = new SafeInt(PlusDecoPoint); obj.m_MinusDecoPoint = new SafeInt(MinusDecoPoint);
			obj.m_Gender = new SafeInt(Gender); obj.m_Rank = new SafeInt(Rank); obj.m_StarTreeID = new SafeInt(StarTreeID);
			obj.m_Followers = new SafeInt(Followers); obj.m_Following = new SafeInt(Following); obj.m_TodayVisited = new SafeInt(TodayVisited);
			return obj;
		}

		/// <summary>
		/// Sets only the id, the four currencies from UserPreset and the profile pictures.
		/// MainProfileUrlIdx becomes 1 and all three URLs are random; the decoration and social
		/// counters keep their current values.
		/// </summary>
		public void InitByServer(string userid)
		{
			UserID = userid;

			Heart = RsNetGameData.Get.UserPreset.Heart;
			Gold = RsNetGameData.Get.UserPreset.Gold;
			Cash_Free = RsNetGameData.Get.UserPreset.CashFree;
			Cash_Pay = RsNetGameData.Get.UserPreset.CashPay;

			MainProfileUrlIdx = 1;
			ProfileUrl = RsNetFunction.GetRandomProfileUrl();
			Profile2Url = RsNetFunction.GetRandomProfileUrl();
			Profile3Url = RsNetFunction.GetRandomProfileUrl();
		}

		public void AddGold(long gold)
		{
			Gold += gold;
		}

		/// <summary>
		/// Changes nothing when the balance is short. With Gold at 100, SubGold(150) returns false,
		/// while SubGold(100) leaves Gold at 0.
		/// </summary>
		public bool SubGold(long gold)
		{
			if (Gold < gold)
				return false;

			Gold -= gold;
			return true;
		}

		public void AddCash(int value)
		{
			Cash_Pay += value;
		}

		/// <summary>
		/// Checks and spends only Cash_Pay; free cash is drawn on only by PaymentPrice with CASH.
		/// </summary>
		public bool SubCash(int value)
		{
			if (Cash_Pay < value)
				return false;

			Cash_Pay -= value;
			return true;
		}

		public void AddCashfree(int value)
		{
			Cash_Free += value;
		}

		public bool SubCashfree(int value)
		{
			if (Cash_Free < value)
				return false;

			Cash_Free -= value;
			return true;
		}

		public void AddHeart(int value)
		{
			Heart += value;
		}

		public bool SubHeart(int value)
		{
			if (Heart < value)
				return false;

			Heart -= value;
			return true;
		}
		public void AddFollowers()
		{
			Followers++;
		}

		public void SubFollowers()
		{
			Followers--;
		}

		public void AddFollowing()
		{
			Following++;
		}

		public void SubFollowing()
		{
			Following--;
		}

		public void AddTodayVisited()
		{
			TodayVisited++;
		}



		/// <summary>
		/// CASH counts free and paid cash together, and DEFAULT is payable whatever the amount. Any
		/// other type, REALCASH included, reports false. For GOLD with Gold at 50, a price of 50
		/// passes and 51 fails.
		/// </summary>
		public bool IsCanPayment(Ref_PriceType priceType, int priceValue)
		{
			switch (priceType)
			{
				case Ref_PriceType.GOLD:
					if (Gold >= priceValue)
						return true;
					break;
				case Ref_PriceType.CASH:
					if ((Cash_Free + Cash_Pay) >= priceValue)
						return true;
					break;
				case Ref_PriceType.HEART:
					if (Heart >= priceValue)
						return true;
					break;
				case Ref_PriceType.DEFAULT:
					return true;
				default:
					break;
			}

			return false;
		}

		/// <summary>
		/// Also requires a positive price, so zero or a negative price returns false even for
		/// DEFAULT. A DEFAULT price that passes returns true without deducting anything.
		/// </summary>
		public bool PaymentPrice(Ref_PriceType priceType, int priceValue)
		{
			if (IsCanPayment(priceType, priceValue) == true && priceValue > 0)
			{
				switch (priceType)
				{
					case Ref_PriceType.GOLD:
						{
							Gold -= priceValue;
						}
						break;
					case Ref_PriceType.CASH:
						{
							// Spends paid cash first and takes the rest from free cash: with
							// Cash_Pay 30, Cash_Free 50 and a price of 70, Cash_Pay becomes 0 and
							// Cash_Free 10. IsCanPayment has already checked that the sum covers
							// the price, so Cash_Free cannot go below zero.
							if (Cash_Pay >= priceValue)
							{
								Cash_Pay -= priceValue;
							}
							else
							{
								priceValue -= Cash_Pay;
								Cash_Pay = 0;
								Cash_Free -= priceValue;
							}
						}
						break;
					case Ref_PriceType.HEART:
						{
							Heart -= priceValue;
						}
						break;
                    default:
                        break;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// CASH credits free cash while REALCASH credits paid cash; DEFAULT and any other type
		/// change nothing.
		/// </summary>
		public void AddPrice(Ref_PriceType priceType, int priceValue)
		{
			switch (priceType)
			{
				case Ref_PriceType.GOLD:
					Gold += priceValue;
					break;
				case Ref_PriceType.CASH:
					Cash_Free += priceValue;
					break;
				case Ref_PriceType.HEART:
					Heart += priceValue;
					break;
				case Ref_PriceType.REALCASH:
					Cash_Pay += priceValue;
					break;
                default:
                    break;
			}
		}

		protected int mCalculateDecoPointPlus = 0;
		protected int mCalculateDecoPointMinus = 0;
		protected int mCalculateTotalTileCount = 0;
		protected int mCalculateUseTileCount = 0;

		public void ClearCalculateDecoPoint()
		{
			mCalculateDecoPointPlus = 0;
			mCalculateDecoPointMinus = 0;
			mCalculateTotalTileCount = 0;
			mCalculateUseTileCount = 0;
		}

		/// <summary>
		/// Positive points go to the plus total and zero or negative points to the minus total.
		/// Adding 5, -3 and -2 gives a plus total of 5 and a minus total of -5.
		/// </summary>
		public void AddCalculateDecoPoint(int point)
		{
			if (point > 0)
				mCalculateDecoPointPlus += point;
			else
				mCalculateDecoPointMinus += point;
		}

		public void AddCalculateUseTileCount(int tileCount)
		{
			mCalculateUseTileCount += tileCount;
		}

		public void AddCalculateTotalTileCount(int tileCount)
		{
			mCalculateTotalTileCount += tileCount;
		}

		public void GetCalculateDecoPoint(RsDBUser dbUser, ref int decoPoint, ref int plusDeco, ref int minusDeco)
		{
			// The tile penalty rate is clamped to 0..100, then scaled by 100 plus the DECOPENALTY
			// buff, floored at 0. A rate of 80 with a buff of 25 gives 80*125/100 = 100, and with
			// a buff of -50 gives 40.
			int decoRate = RsNetGameData.Get.GetDecoPenaltyByTileCount(mCalculateUseTileCount, mCalculateTotalTileCount, null);
			decoRate = Math.Max(0, decoRate);
			decoRate = Math.Min(100, decoRate);

			// 캐릭터 꾸미기 배치 패널티 변경 버프
			decoRate = (decoRate * Math.Max((100 + dbUser.Char.GetBuffValue(Type_BuffType.DECOPENALTY)), 0)) / 100;

			// The preset DecoPoint is added to the plus points, and the net total is scaled by the
			// rate with integer division. Plus 40, preset 10, minus -20 and a rate of 80 give
			// (40+10-20)*80/100 = 24, with plusDeco 50 and minusDeco -20.
			decoPoint = (mCalculateDecoPointPlus + RsNetGameData.Get.UserPreset.DecoPoint + mCalculateDecoPointMinus) * decoRate / 100;
			plusDeco = mCalculateDecoPointPlus + RsNetGameData.Get.UserPreset.DecoPoint;
			minusDeco = mCalculateDecoPointMinus;
		}

		/// <summary>
		/// Only when at least one of the three values differs does it store them and recompute
		/// DecoBonusRate from the new point. The return value says whether anything changed.
		/// </summary>
		public bool ApplyDecoPoint(int newDecoPoint, int newPlusDeco, int newMinusDeco)
		{
			if (DecoPoint != newDecoPoint || PlusDecoPoint != newPlusDeco || MinusDecoPoint != newMinusDeco)
			{
				DecoBonusRate = RsNetGameData.Get.GetDecoBonusRate(newDecoPoint);
				DecoPoint = newDecoPoint;
				PlusDecoPoint = newPlusDeco;
				MinusDecoPoint = newMinusDeco;

				return true;
			}
			return false;
		}
	}
}
