/*
 * Holds one NPC shop slot: a shop goods id kept in a SafeInt, a state and a restock end time. The
 * goods table row is looked up on first use and then cached. CheckStockTime makes a waiting slot
 * purchasable once the deadline from SetStockEndTime has passed on the RsTimeSystem clock.
 */
namespace ZenteDex.Network
{
	using System;
	using ZenteDex.GameData;

	[Version(1)]
	public class RsDBShopNpcItem :RsDBVersion, ICloneable
	{

		public eShopNpcItemState ShopNpcItemState;
		public DateTime StockEndTime = new DateTime();

		private SafeInt m_ShopGoodsID = new SafeInt();
		/// <summary>
		/// Reads the item id through the cached goods row.
		/// </summary>
		public int Item_ID { get { return GetShopGoodsData().ItemId; } }
		public int ShopGoodsID
		{
			get { return m_ShopGoodsID.Get(); }
			set { m_ShopGoodsID.Set(value); }
		}

		protected bool mDbcInit = false;
		protected DBC_ShopGoods mDbcShopGoodsData = null;

		public RsDBShopNpcItem()
		{
			Init(0, eShopNpcItemState.None);

		}
		public RsDBShopNpcItem(int shopGoodsId, eShopNpcItemState shopNpcItemState)
		{
			Init(shopGoodsId, shopNpcItemState);
		}


		/// <summary>
		/// The lookup runs only once. Changing ShopGoodsID later does not refresh the cached row,
		/// and a row that was not found stays cached as null.
		/// </summary>
		public DBC_ShopGoods GetShopGoodsData()
		{
			if (mDbcInit == false)
			{
				mDbcShopGoodsData = DBC_ShopGoods.GetData(ShopGoodsID, true);
				mDbcInit = true;
			}

			return mDbcShopGoodsData;
		}

		public object Clone()
		{
			RsDBShopNpcItem retItem = (RsDBShopNpcItem)MemberwiseClone();

			return retItem;
		}



		/// <summary>
		/// 구매하기로 대기하는 있는 시간을 세팅한다.
		/// </summary>
		/// <param name="StockTime">Stock time.</param>
		public void SetStockEndTime(int StockTime)
		{
			// StockTime is in seconds: 90 gives the current time plus 1 minute 30 seconds.
			StockEndTime = RsTimeSystem.UtcNow + new System.TimeSpan(0, 0, 0, StockTime);
		}

		public void CheckStockTime()
		{
			if (ShopNpcItemState == eShopNpcItemState.WaitStock && StockEndTime <= RsTimeSystem.UtcNow)
			{
				ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
			}
		}


		protected void Init(int shopGoodsId, eShopNpcItemState shopNpcItemState)
		{
			ShopGoodsID = shopGoodsId;
			ShopNpcItemState = shopNpcItemState;
		}
	}
}
