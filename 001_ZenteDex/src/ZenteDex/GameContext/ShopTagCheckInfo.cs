using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// 상점 Tag(Mark) 체크
	/// </summary>
	public class ShopTagCheckInfo
	{
		/// <summary>
		/// Tabs whose marks count toward the main menu mark; filled on first use.
		/// </summary>
		List<int> ShopTabList = null;
		/// <summary>
		/// All state is keyed by user ID first, so several accounts on one device keep separate
		/// marks.
		/// </summary>
		public Dictionary<string, Dictionary<int, bool>> NewTagInfos = new Dictionary<string, Dictionary<int, bool>>();
		/// <summary>
		/// The inner dictionary maps shop ID to itself and works as a set of goods the player has
		/// already seen.
		/// </summary>
		public Dictionary<string, Dictionary<int, Dictionary<int, int>>> ShopItemByTabInfos = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>();

        public Dictionary<string, Dictionary<int, int>> PrevDisCountInfos = new Dictionary<string, Dictionary<int, int>>(); // Dictionary<UseID ,Dictionary<ItemID, 할인량>>
		public ShopTagCheckInfo()
		{ 
		}

		/// <summary>
		/// 상점 아아템 설정
		/// </summary>
		/// <param name="ShopTabID"></param>
		/// <param name="GoodsList"></param>
		public void SetItemListByTab(int ShopTabID, List<DBC_ShopGoods> GoodsList)
		{
			string UserID = RsNetwork.Get.UserID;
			//아이템 변경을 체크해서 Change를 달리해준다.
			if (ShopItemByTabInfos != null)
			{
				if (!ShopItemByTabInfos.ContainsKey(UserID))
				{
					ShopItemByTabInfos.Add(UserID, new Dictionary<int, Dictionary<int, int>>());	//키 유저별키
				}

				bool IsNewCheck = false; // 새로갱신해줘야 하는지 확인

				// 기존에 ShopItemByTab 아이템 목록 생성을 하지 않았을 경우 바로 생성한다.
				if (!ShopItemByTabInfos[UserID].ContainsKey(ShopTabID))
				{
					// The first build of a tab marks it new, including locked goods, because they
					// are part of the stored set too.
					IsNewCheck = true;		// 신규 아이템이 등록되었으므로 변화 여부 참

					ShopItemByTabInfos[UserID].Add(ShopTabID, new Dictionary<int, int>());
					foreach (DBC_ShopGoods Goods in GoodsList)
					{
						if (!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(Goods.ShopID))
						{
							ShopItemByTabInfos[UserID][ShopTabID].Add(Goods.ShopID, Goods.ShopID);	// 리스트 잠긴 상품 합함
						}
					}
				}
				// 추가된 목록이 있는지 확인후 추가합니다.
				else
				{
					List<int> ItemAddList = new List<int>();

					foreach (DBC_ShopGoods Goods in GoodsList)
					{
						if (!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(Goods.ShopID))
						{
							ItemAddList.Add(Goods.ShopID);
						}
					}

					// 추가할 아이템이 있는지 확인
					if (ItemAddList.Count > 0)
					{
						IsNewCheck = true;
						foreach (int ShopID in ItemAddList)
						{
							if (!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(ShopID))
							{
								ShopItemByTabInfos[UserID][ShopTabID].Add(ShopID, ShopID);	// 리스트 잠긴 상품 합함
							}
						}
					}

				}

                // The discount snapshot is refreshed on every call to the check, so only the first
                // tab checked after a change sees it.
                bool IsDisCountCheck = false; // 할인 정보 갱신 여부
                // 할인정보 있으면 체크
                if (CDShop.Get.IsExistDisCountInfo())
                {
                    IsDisCountCheck = this.IsNewCheckDisCountInfo(ShopTabID);
                }

                // 갱신필요

                if (!IsNewCheck )
                {
                    // 갱신 필요 없을때 New_ko Tag는 미표시일 경우 갱신 강제
                    if(this.IsNewTagByTab(ShopTabID))
                    {
                        return;
                    }
                    
                    SetTagValue(ShopTabID, IsDisCountCheck);
				}
				else
                {
					// 갱신 필요할때 New_ko Tag는 미표시일 경우 갱신 강제
					SetTagValue(ShopTabID, IsNewCheck);
				}
			}
		}

		/// <summary>
		/// 상점 아아템 설정
		/// </summary>
		/// <param name="ShopTabID"></param>
		/// <param name="GoodsList"></param>
		public void SetItemListByTab(int ShopTabID, List<UserShopSetInfo> GoodsList)
		{
			// Set goods carry only a shop ID here; that is all the seen-set comparison reads.
			List<DBC_ShopGoods> NewGoodsList = new List<DBC_ShopGoods>();
			foreach (UserShopSetInfo userShopSetInfo in GoodsList)
			{
				DBC_ShopGoods Goods = new DBC_ShopGoods();
				Goods.ShopID = userShopSetInfo.shopSetId;
				NewGoodsList.Add(Goods);
			}
			SetItemListByTab(ShopTabID, NewGoodsList);
		}

		public void SetTagValue(int ShopTabID, bool IsNew)
		{
			string UserID = RsNetwork.Get.UserID;
			//New ko Tag Mark
			if (!NewTagInfos.ContainsKey(UserID))
			{
				NewTagInfos.Add(UserID, new Dictionary<int, bool>());
			}

			// This null check comes after NewTagInfos is already used above.
			if (NewTagInfos != null)
			{
				if (!NewTagInfos[UserID].ContainsKey(ShopTabID))
				{
					NewTagInfos[UserID].Add(ShopTabID, IsNew);
				}
				else
				{
					NewTagInfos[UserID][ShopTabID] = IsNew;
				}
			}
		}

		public bool IsNewTagByTab(int ShopTabID)
		{
			string UserID = RsNetwork.Get.UserID;
			if (NewTagInfos != null && NewTagInfos.ContainsKey(UserID))
			{
				if (NewTagInfos[UserID].ContainsKey(ShopTabID))
				{
					return NewTagInfos[UserID][ShopTabID];
				}
			}
			// Unknown users or tabs read as not new.
			return false;
		}

		public bool IsNewTagByShopTab()
		{
			if (ShopTabList == null)
			{
				ShopTabList = new List<int>();
				ShopTabList.Add(101);
				ShopTabList.Add(102);
				ShopTabList.Add(103);
				ShopTabList.Add(104);
			}

			string UserID = RsNetwork.Get.UserID;
			if (NewTagInfos != null && NewTagInfos.ContainsKey(UserID))
			{
				foreach (int ShopTabID in ShopTabList)
				{
					if (NewTagInfos[UserID].ContainsKey(ShopTabID))
					{

						if (NewTagInfos[UserID][ShopTabID] == true)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

        /// <summary>
        /// 할인 정보 갱신 여부 체크
        /// </summary>
        /// <returns></returns>
        public bool IsNewCheckDisCountInfo(int ShopTabID = 0, bool IsAll = false)
        {
            string UserID = RsNetwork.Get.UserID;
            if (PrevDisCountInfos.ContainsKey(UserID) == false)
            {
                PrevDisCountInfos.Add(UserID, new Dictionary<int,int>());
            }

            Dictionary<int, int> PrevInfo = PrevDisCountInfos[UserID];
            Dictionary<int, int> CurInfo = CDShop.Get.GetDisCountInfos();
            Dictionary<int, int> DisCountCheck = new Dictionary<int, int>(); // 할인데이터 상품 체크(최신정보
            
            // 할인정보 갱신
            foreach (KeyValuePair<int, int> info in CurInfo)
            {
                // 이전정보가 있다면
                if (PrevInfo.ContainsKey(info.Key))
                {
                    // 이전 데이터와 다를때만 갱신
                    if (PrevInfo[info.Key] != info.Value)
                    {
                        DisCountCheck.Add(info.Key, info.Value); //최신 할인정보 갱신
                    }
                }
                else // 현재 데이터만 있다면
                {
                    DisCountCheck.Add(info.Key, info.Value);
                }
            }

            // 지금 할인정보 최신화
            PrevDisCountInfos[UserID] = new Dictionary<int, int>(CurInfo);

            // A removed discount is not counted as a change; only new or changed values are.
            if (DisCountCheck.Count <= 0) // 최신화된 할인정보 없으면
            {
                return false;
            }

            // 특정 탭만 갱신
            if (ShopTabID != 0 && !IsAll)
            {
                // 유저 상점에 할인정보가 있는지 확인
                if (this.ShopItemByTabInfos.ContainsKey(UserID) &&
                   this.ShopItemByTabInfos[UserID].ContainsKey(ShopTabID))
                {
                    foreach (KeyValuePair<int, int> GoodsInfo in this.ShopItemByTabInfos[UserID][ShopTabID])
                    {
                        // Keys are shop IDs, mapped back to item IDs because discounts are keyed
                        // by item.
                        DBC_ShopGoods goods = DBC_ShopGoods.GetData(GoodsInfo.Key);
                        if(goods != null)
                        {
                            // 해당 상품에 할인정보가 있는지 확인
                            if (DisCountCheck.ContainsKey(goods.ItemId) )
                            {
                                return true;
                            }
                        }
                    }                    
                }

                return false;
            }

            // 모든 탭 체크
            if (this.ShopItemByTabInfos.ContainsKey(UserID))
            { 
                foreach(KeyValuePair<int, Dictionary<int, int>> ShopInfo in this.ShopItemByTabInfos[UserID])
                {
                    foreach(KeyValuePair<int, int>Goods in ShopInfo.Value)
                    {
                        // 해당 상품에 할인정보가 있는지 확인
                        DBC_ShopGoods goods = DBC_ShopGoods.GetData(Goods.Key);
                        if (goods != null)
                        {
                            if(DisCountCheck.ContainsKey(goods.ItemId))
                            {
                                this.SetTagValue(ShopInfo.Key, true);
                                break;
                            }
                        }                        
                    }                    
                } 
            }

            return true;
        }
	}
}
