/*
 * Keeps one user's NPC shop goods list, a map from slot key to goods entry. SetShopNpcGoodsList
 * rebuilds it from the day-shop table whenever CheckShopNpcGoodsList finds it missing or past
 * UpdateTime. Today's weekday, real or overridden by CheatDayofWeek, indexes each row's
 * IsAppointedArray, which forces goods onto the list, and its DailyRateArray, which weights random
 * picks. Between rebuilds only stock timers advance, and a purchase either restocks the same goods
 * or swaps a weighted random replacement into the same slot. IsPossibleAddGoods gates every
 * candidate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBShopNpc : RsDBVersion, System.ICloneable//npc상점 DB
    {
        /// <summary>
        /// Null until the first SetShopNpcGoodsList. A rebuild assigns slot keys from 0 upward, and
        /// a purchase replacement reuses the slot key of the goods it replaces.
        /// </summary>
        public Dictionary<int, RsDBShopNpcItem> m_ShopNpcItems = null;
        public DateTime UpdateTime = new DateTime();
        /// <summary>
        /// -1 means the real weekday is used; any other value replaces it in DayofWeek.
        /// </summary>
        public int CheatDayofWeek = -1;

        public RsDBShopNpc(){}

        /// <summary>
        /// The real value follows System.DayOfWeek, 0 for Sunday to 6 for Saturday, and serves as
        /// the index into each goods row's per-day arrays.
        /// </summary>
        public int DayofWeek
        {
            get
            {
                if( CheatDayofWeek == -1 )
                {
                    return (int)RsTimeSystem.UtcNow.DayOfWeek;
                }
                return CheatDayofWeek;
            }
        }

        // 서버 => 클라이언트 복사시 Clone 호출
        public System.Object Clone()
        {
            // MemberwiseClone would share the goods map, so the clone's map is replaced with the
            // result of DeepCopyDictionary.
            RsDBShopNpc DestItem = (RsDBShopNpc)this.MemberwiseClone();

            DestItem.m_ShopNpcItems = RsNetFunction.DeepCopyDictionary( m_ShopNpcItems );
            return DestItem;
        }

        //상점 npc 리스트 리턴
        public Dictionary<int, RsDBShopNpcItem> GetShopNpcGoodsList()
        {
            // Returns the live map, which is null before the first build.
            return m_ShopNpcItems;
        }

        //상점 npc 리스트 체크
        public void CheckShopNpcGoodsList(RsDBUser dbUser)
        {
            //만약 리스트가 없거나 리셋해줄 시간이면 재설정
            if (m_ShopNpcItems == null || UpdateTime <= RsTimeSystem.UtcNow)
            {
                // The default UpdateTime is in the past, so the first call always builds the list.
                SetShopNpcGoodsList(dbUser);
            }
            else
            {
                foreach (KeyValuePair<int, RsDBShopNpcItem> pair in m_ShopNpcItems)
                {
                    //주기적인 요청.
                    pair.Value.CheckStockTime();
                }
            }
        }

        //입고시간이 지난 판매목록 변경
        public bool SetGoodsPassStockTime(int ShopGoodsId)
        {
            // Changes only the first slot with this goods id that is in WaitStock. Returns false,
            // changing nothing, when no slot matches.
            foreach (KeyValuePair<int, RsDBShopNpcItem> pair in m_ShopNpcItems)
            {
                if (ShopGoodsId == pair.Value.ShopGoodsID && pair.Value.ShopNpcItemState == eShopNpcItemState.WaitStock)
                {
                    pair.Value.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
                    return true;
                }
            }
            return false;
        }

        //상점 구매후 판매목록 변경
        public RsDBShopNpcItem ChangeShopGoodsbyBuying(RsDBUser dbUser, int ShopGoodsId)
        {
            //기존 리스트 제거.
            int RemeberKey = 0;
            // DayofWeek is read once, so every per-day array lookup below uses the same weekday.
            int DayofWeekId = DayofWeek;
            RsDBShopNpcItem changeShopNpcItem = null;
            foreach (KeyValuePair<int, RsDBShopNpcItem> pair in m_ShopNpcItems)
            {
                if (ShopGoodsId == pair.Value.ShopGoodsID)
                {
                    // Goods appointed for today are not replaced. The same entry moves to
                    // WaitStock with its StockTime timer and is returned.
                    if (pair.Value.GetShopGoodsData().IsAppointedArray != null && pair.Value.GetShopGoodsData().IsAppointedArray.Length > DayofWeekId
                        && pair.Value.GetShopGoodsData().IsAppointedArray[DayofWeekId])
                    {
                        pair.Value.ShopNpcItemState = eShopNpcItemState.WaitStock;
                        pair.Value.SetStockEndTime(pair.Value.GetShopGoodsData().StockTime);
                        return pair.Value;
                    }
                    else
                    {
                        RemeberKey = pair.Key;
                        changeShopNpcItem = pair.Value;
                    }
                    break;
                }
            }
            if (changeShopNpcItem == null)
            {
                RsDebug.LogError("RsDBShopNpc.ChangeShopGoodsbyBuying() m_ShopNpcItems Dictionary is Not Contain! ShopGoodsId : {0}", ShopGoodsId);
                return null;
            }
            // Zeroing the id lets the bought goods pass IsPossibleAddGoods' listed check, so it
            // can be drawn as its own replacement. It also lets the check after the draw tell that
            // nothing replaced this entry.
            changeShopNpcItem.ShopGoodsID = 0;
            //새로 교체.
            List<DBC_ShopGoods> dayShopList = RsNetGameData.Get.GetDayShopGoodsData();
            if (dayShopList == null)
            {
                RsDebug.LogError("RsDBShopNpc.ChangeShopGoodsbyBuying() RsNetGameData.Get.GetDayShopGoodsData() is Null!");
                return null;
            }
            //설정하는 방식은 randomkey와 출현확률 두가지를 받으므로, table에서 중복으로 ShopId를 제거해보자.
            //먼저 모든 확률의 값을 가지고있는다.
            int DayofWeekProbNumber = 0;
            List<DBC_ShopGoods> checkStockOkList = new List<DBC_ShopGoods>();
            foreach (DBC_ShopGoods DBC in dayShopList)
            {
                //일단 되는지 검열(굿필링, 레벨...)
                if (IsPossibleAddGoods(dbUser, DBC))
                {
                    checkStockOkList.Add(DBC);
                    if (DBC.DailyRateArray != null && DBC.DailyRateArray.Length > DayofWeekId)
                    {
                        DayofWeekProbNumber += DBC.DailyRateArray[DayofWeekId];
                    }
                }
            }

            int probnumber = 0;
            // The pick is cumulative. With today's weights 3, 4 and 1 the running totals are 3, 7
            // and 8, so a random number of 5 selects the second goods, the first total it is
            // below.
            int randomnumber = RsNetRandom.CreateRandomNumber(0, DayofWeekProbNumber);//APPROBABILITY는 설정에따라 받아온다. 예를들어, 3, 4, 1, 3일때 적용확률 1.0을 넣으면 랜덤숫자를 0~11 중에서 선택, 즉 확률화.
            foreach (DBC_ShopGoods DBC in checkStockOkList)
            {
                if (DBC.DailyRateArray != null && DBC.DailyRateArray.Length > DayofWeekId)
                {
                    probnumber += DBC.DailyRateArray[DayofWeekId];
                    if (randomnumber < probnumber)
                    {
                        // The replacement is a new entry under the same slot key, starting in
                        // WaitStock with its own StockTime timer.
                        m_ShopNpcItems.Remove(RemeberKey);
                        changeShopNpcItem = new RsDBShopNpcItem(DBC.ShopID, eShopNpcItemState.WaitStock);
                        changeShopNpcItem.SetStockEndTime(DBC.StockTime);
                        m_ShopNpcItems.Add(RemeberKey, changeShopNpcItem);
                        break;
                    }
                }
            }

            // The id is still 0 when the draw chose nothing, for example when no eligible goods
            // have a weight for today. The slot then keeps the old entry with ShopGoodsID 0, and
            // null is returned.
            if (changeShopNpcItem.ShopGoodsID == 0)
            {
                RsDebug.LogError("RsDBShopNpc.ChangeShopGoodsbyBuying() changeShopNpcItem.ShopGoodsID Setting Fail!!");
                return null;
            }
            return changeShopNpcItem;
        }

        //상점 npc 리스트 설정
        //강제로 갱신해주는방식으로 갈것이므로, 있든없든 무조건 날리고 재설정해준다.
        public void SetShopNpcGoodsList(RsDBUser dbUser, bool IsForceUpdate = false)
        {
            //Init
            m_ShopNpcItems = new Dictionary<int, RsDBShopNpcItem>();

            //GetTable.
            List<DBC_ShopGoods> dayShopList = RsNetGameData.Get.GetDayShopGoodsData();
            // If the table is missing, the map stays empty and UpdateTime is not advanced, so a
            // check that was already due rebuilds again next time.
            if (dayShopList == null)
            {
                RsDebug.LogError("RsDBShopNpc.SetShopNpcList() RsNetGameData.Get.GetDayShopGoodsData() is Null!");
                return;
            }

            //조건과 랜덤확률
            List<DBC_ShopGoods> checkStockOkList = new List<DBC_ShopGoods>();
            // The map is still empty during this filtering, so IsPossibleAddGoods rejects goods
            // here only by open condition and limit count.
            foreach (DBC_ShopGoods DBC in dayShopList)
            {
                //굿필링, 레벨체크등.
                if (IsPossibleAddGoods(dbUser, DBC))
                {
                    checkStockOkList.Add(DBC);
                }
            }
            int randomTargetNumber = 0;
            int dictionaryKey = 0;
            // Holds today's weekday index from DayofWeek, used to read IsAppointedArray and
            // DailyRateArray.
            int afterSetTodayItemCount = DayofWeek;

            // Goods appointed for today are listed first with keys 0, 1, ... and are kept out of
            // the random pool. Only non-appointed goods add their weight to randomTargetNumber.
            List<DBC_ShopGoods> forceSettingList = new List<DBC_ShopGoods>();
            foreach (DBC_ShopGoods DBC in checkStockOkList)
            {
                bool isSetYes = false;
                if (DBC.IsAppointedArray != null && DBC.IsAppointedArray.Length > afterSetTodayItemCount)
                {
                    isSetYes = DBC.IsAppointedArray[afterSetTodayItemCount];
                    if (isSetYes)
                    {
                        if (!m_ShopNpcItems.ContainsKey(dictionaryKey))
                        {
                            m_ShopNpcItems.Add(dictionaryKey, new RsDBShopNpcItem(DBC.ShopID, eShopNpcItemState.AvailablePurchase));
                        }
                        forceSettingList.Add(DBC);
                        dictionaryKey++;
                    }
                }
                if (!isSetYes && DBC.DailyRateArray != null && DBC.DailyRateArray.Length > afterSetTodayItemCount)
                {
                    randomTargetNumber += DBC.DailyRateArray[afterSetTodayItemCount];
                }
            }

            //blackout에서는 강제로 적용되게끔 해줫지만, 여기서도 어짜피 isset이 0일때만 체크하고, 그것도 넣어주므로 ㅎ 리스트를 제외시켜보자.
            foreach (DBC_ShopGoods DBC in forceSettingList)
            {
                checkStockOkList.Remove(DBC);
            }

            //isset에 관계없이 설정되지 않은 아이템이 설정할 수 있는 수 보다 적으면 전부 넣고, 많으면 랜덤확률에 의해 전부 뽑자.
            if (checkStockOkList.Count <= RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT)
            {
                // Appointed goods count toward SHOPNPC_MAX_GOODS_COUNT in the draw below but not
                // in this branch. With a maximum of 6, 2 appointed and 6 other goods give 8 slots,
                // while 2 appointed and 10 others give 2 plus 4 drawn.
                foreach (DBC_ShopGoods DBC in checkStockOkList)
                {
                    if (!m_ShopNpcItems.ContainsKey(dictionaryKey))
                    {
                        m_ShopNpcItems.Add(dictionaryKey, new RsDBShopNpcItem(DBC.ShopID, eShopNpcItemState.AvailablePurchase));
                        dictionaryKey++;
                    }
                }
            }
            else
            {
                // Each pick removes its item and subtracts its weight, so draws are without
                // replacement. If every remaining weight is 0 the loop picks nothing and stops.
                while (dictionaryKey < RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT)
                {
                    int probnumber = 0;
                    int randomnumber = RsNetRandom.CreateRandomNumber(0, randomTargetNumber);//APPROBABILITY는 설정에따라 받아온다. 예를들어, 3, 4, 1, 3일때 적용확률 1.0을 넣으면 랜덤숫자를 0~11 중에서 선택, 즉 확률화.
                    DBC_ShopGoods nextCheckSelectItem = null;
                    foreach (DBC_ShopGoods DBC in checkStockOkList)
                    {
                        // Goods with no weight entry for today are never drawn.
                        if (DBC.DailyRateArray != null && DBC.DailyRateArray.Length > afterSetTodayItemCount)
                        {
                            probnumber += DBC.DailyRateArray[afterSetTodayItemCount];
                            if (randomnumber < probnumber)
                            {
                                m_ShopNpcItems.Add(dictionaryKey, new RsDBShopNpcItem(DBC.ShopID, eShopNpcItemState.AvailablePurchase));
                                dictionaryKey++;
                                randomTargetNumber -= DBC.DailyRateArray[afterSetTodayItemCount];
                                nextCheckSelectItem = DBC;
                                break;
                            }
                        }
                    }

                    if (nextCheckSelectItem != null)
                    {
                        checkStockOkList.Remove(nextCheckSelectItem);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //UpdateTime
            if (!IsForceUpdate)
            {
                // With IsForceUpdate the list is rebuilt but UpdateTime keeps its schedule.
                // Otherwise it moves to the next DAILY_RESET_TIME hour in UTC: today if that hour
                // is still ahead, else tomorrow.
                if (RsTimeSystem.UtcNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
                {
                    UpdateTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day,
                        RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                }
                else
                {
                    DateTime resetTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day,
                        RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                    resetTime = resetTime.AddDays(1.0);
                    UpdateTime = resetTime;
                }
            }
        }

        /// <summary>
        /// Rejects goods already listed in any slot and goods whose item row is missing. Otherwise
        /// the item's open condition and the user's limit count for the goods' ItemId and ItemValue
        /// must both pass.
        /// </summary>
        public bool IsPossibleAddGoods(RsDBUser dbUser, DBC_ShopGoods dbcShopGoods)
        {
            //이미 한판매목록으로 설정되어 있는지 체크
            foreach (KeyValuePair<int, RsDBShopNpcItem> pair in m_ShopNpcItems)
            {
                if (pair.Value.ShopGoodsID == dbcShopGoods.ShopID)
                {
                    return false;
                }
            }

            //추가할 판매목록의 ItemData와 체크해야할 Data
            DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbcShopGoods.ItemId);
            if (dbcItemData == null)
            {
                RsDebug.LogError("RsDBShopNpc.IsPossibleAddGoods() DBC_ItemData.GetData({0}) is Null!", dbcShopGoods.ItemId);
                return false;
            }

            bool isCheckOpenCondition = RsNetFunction.IsCheckOpenCondition(dbUser, dbcItemData.OpenDataIdArray, dbcItemData.OpenValueArray);
            bool isEnableTrade = dbUser.IsEnoughLimitCount(dbcShopGoods.ItemId, dbcShopGoods.ItemValue);

            if (isCheckOpenCondition && isEnableTrade)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
