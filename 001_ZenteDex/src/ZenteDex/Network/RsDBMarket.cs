/*
 * Keeps a user's market listings in a dictionary keyed by a generated unique key, along with the
 * id of the last unlocked market slot. AddMarketItem draws a fresh key from RsKeyGenerator and
 * stores a new listing. The lookup and count methods read the same dictionary, and the per-item
 * ones count or return only listings in the Normal state.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBMarket : RsDBVersion, ICloneable
	{
		public Dictionary<long, RsDBMarketItem>		m_MyMarketProducts = new Dictionary<long, RsDBMarketItem>();
		
		SafeInt			m_MarketExpandId = new SafeInt();
		public int MarketExpandId
		{
			get		{ return m_MarketExpandId.Get(); }
			set		{ m_MarketExpandId.Set(value); }
		}
        
		public RsDBMarket()
		{
		}

		public object Clone()
		{
			RsDBMarket obj = (RsDBMarket)MemberwiseClone();
            
			// MemberwiseClone would leave the dictionary and the SafeInt shared with this
			// instance; both are replaced here, the expansion id with a new SafeInt holding the
			// same value.
			obj.m_MyMarketProducts = RsNetFunction.DeepCopyDictionary<long, RsDBMarketItem>(this.m_MyMarketProducts);
			obj.m_MarketExpandId = new SafeInt(MarketExpandId);
			
			return obj;
		}

		public void InitByServer(string userid, RsDBUser dbUser)                                                         
		{
        
		}

		public Dictionary<long, RsDBMarketItem> GetMyMarketProducts()
		{ return m_MyMarketProducts; }

		public RsDBMarketItem FindMarketItem(long Uniquekey)
		{
			if(m_MyMarketProducts.ContainsKey(Uniquekey))
				return m_MyMarketProducts[Uniquekey];

			return null;
		}

		/// <summary>
		/// Returns null if the generated key is already present or the dictionary is null, and the
		/// listing built above is then discarded. Otherwise the stored listing starts in the Normal
		/// state with SignUpTime set to now.
		/// </summary>
		public RsDBMarketItem AddMarketItem(string userid, int ItemId, int ItemCount, int RewardUnitValue, int SkinColorIdA, int SkinColorIdB)
		{
			long Uniquekey = RsKeyGenerator.Instance.NewKey( userid, "RsDBMarket.AddProduct");

			RsDBMarketItem marketItem = new RsDBMarketItem(userid, Uniquekey, ItemId, ItemCount, RewardUnitValue, SkinColorIdA, SkinColorIdB);

			if(m_MyMarketProducts != null && !m_MyMarketProducts.ContainsKey(Uniquekey) )
			{
				m_MyMarketProducts.Add(Uniquekey, marketItem);
				
				return marketItem;
			}
			
			return null;
		}
		

		public bool RemoveMarketItem(long Uniquekey)
		{
			if(m_MyMarketProducts.ContainsKey(Uniquekey))
			{
				m_MyMarketProducts.Remove(Uniquekey);
				return true;
			}

			return false;
		}
        
        
		/// <summary>
		/// Unlocks one more slot only while the next id stays within MarketExpandMaxId. With a
		/// maximum of 3, going from 2 to 3 succeeds, while at 3 the call returns false and leaves
		/// the id at 3.
		/// </summary>
		public bool MarketOpenSlot()
		{
			int OpenId = MarketExpandId + 1;
			bool ExpandResult = (OpenId <= RsNetGameData.Get.MarketExpandMaxId ? true: false);

			if(ExpandResult)
			{
				MarketExpandId = OpenId;
				return true;
			}
			
			return false;
		}


		public  int GetMarketItemCount(int ItemId)
		{
			int cnt = 0;
			
			foreach(KeyValuePair<long, RsDBMarketItem> item in m_MyMarketProducts)
			{
				if(item.Value.ItemId == ItemId )
				{
					if(item.Value.MarketItemState == eMarketItemState.Normal)
						++cnt;
				}
			}
			
			return cnt;
		}

		public  List<RsDBMarketItem> GetMarketItems(int ItemId)
		{
			List<RsDBMarketItem> ret = new List<RsDBMarketItem>();

			foreach(KeyValuePair<long, RsDBMarketItem> item in m_MyMarketProducts)
			{
				if(item.Value.ItemId == ItemId)
				{
					if(item.Value.MarketItemState == eMarketItemState.Normal)
						ret.Add(item.Value);
				}
			}
			
			return ret;
		}
	}
}
