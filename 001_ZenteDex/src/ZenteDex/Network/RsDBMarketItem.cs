/*
 * Describes one market listing: the seller id, its unique key, the item and its count, the
 * per-unit reward, two skin colour ids, the listing time and the buyer's details. The full
 * constructor marks the listing Normal and stamps SignUpTime from RsTimeSystem.UtcNow. The
 * parameterless one leaves the state None, which RsDBMarket's per-item count and lookup skip.
 */
using UnityEngine;

using System;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBMarketItem : RsDBVersion, ICloneable
	{
		SafeInt64		m_UniqueKey = new SafeInt64();			// 유니크 키 ( UserId + millisec )
		public long UniqueKey							// 스택 아이템의 경우 0 값으로 온다.
		{ 
			get		{ return m_UniqueKey.Get(); }
			set		{ m_UniqueKey.Set(value); }
		}

		public eMarketItemState MarketItemState;
		
		public string UserID;
		
		SafeInt			m_ItemId = new SafeInt();
		public int ItemId										// 아이템 아이디 == 스택 , 코디도 이걸로 처리 해야 한다. 데이터가 아이템 으로 나누어 있기 때문이다.
		{ 
			get		{ return m_ItemId.Get(); }
			set		{ m_ItemId.Set(value); }
		}
		
		SafeInt			m_ItemCount = new SafeInt();			// 판매 갯수 로컬에선 1 이지만  스택 아이템의 경우 그 수량 확인해서 넣어준다.
		public int ItemCount
		{ 
			get		{ return m_ItemCount.Get(); }
			set		{ m_ItemCount.Set(value); }
		}
		SafeInt			m_RewardValue = new SafeInt();
		public int RewardUnitValue
		{
			get		{ return m_RewardValue.Get(); }
			set		{ m_RewardValue.Set(value); }
		}
		
		SafeFloat 		m_CommissionRate = new SafeFloat();
		/// <summary>
		/// Computed on each read as unit reward times count and never stored. For example, 150 per
		/// unit and 4 items gives 600; int multiplication wraps for very large products.
		/// </summary>
		public int RewardAllValue
		{
			get	{ return (RewardUnitValue * ItemCount); }
		}
		
		SafeInt			m_SkinColorIdA = new SafeInt();
		public int SkinColorIdA
		{
			get		{ return m_SkinColorIdA.Get(); }
			set		{ m_SkinColorIdA.Set(value); }
		}
		
		SafeInt			m_SkinColorIdB = new SafeInt();
		public int SkinColorIdB
		{
			get		{ return m_SkinColorIdB.Get(); }
			set		{ m_SkinColorIdB.Set(value); }
		}

		// 판매 등록된 시간
		public DateTime SignUpTime = default(DateTime);

		// 구매자 정보
		public string PurchaseUserProfileUrl = string.Empty;
		public string PurchaseUserNickName = string.Empty;

		/// <summary>
		/// Leaves every field at its initial value, with the state None keeping the object out of
		/// RsDBMarket's Normal-only results until the state is set.
		/// </summary>
		public RsDBMarketItem()
		{ MarketItemState = eMarketItemState.None; }

		public RsDBMarketItem(string UserID, long UniqueKey, int ItemId, int ItemCount, int RewardUnitValue, int SkinColorIdA, int SkinColorIdB)
		{
			this.UserID = UserID;
			MarketItemState = eMarketItemState.Normal;

			this.UniqueKey = UniqueKey;
			this.ItemId = ItemId;
			this.ItemCount = ItemCount;
			this.RewardUnitValue = RewardUnitValue;

			SignUpTime = RsTimeSystem.UtcNow;

			this.SkinColorIdA = SkinColorIdA;
			this.SkinColorIdB = SkinColorIdB;
		}

		public object Clone()
		{
			RsDBMarketItem obj = (RsDBMarketItem)MemberwiseClone();
			return obj;
		}
	}
}
