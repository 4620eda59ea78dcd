/*
 * Tracks one farm plot through its growth cycle, from start through completion to harvest.
 * InitFarming sets the farm ID, backdates the start time and derives the completion time from the
 * table growth time and the character's farming buffs, then CalculateProduceItem rolls the bonus
 * drops into RareItemDic. UpdateUserInfo moves a producing farm to Complete once RemainSeconds
 * reaches zero, and DoFarmingComplete can do the same early for a payment. DoHarvestReward accepts
 * only a Complete farm and pays the table items, the rolled RareItemDic entries and RewardUserExp
 * to the user.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBFarm : RsDBVersion, ICloneable
    {
        public eRsFarmState FarmState;
        /// <summary>
        /// Cache behind FarmData; reloaded whenever its FarmId no longer matches Farm_ID.
        /// </summary>
        DBC_FarmData mFarmData = null;

        SafeInt m_Farm_ID = new SafeInt();
        public DateTime StartTime = RsTimeSystem.MinValue;
        public DateTime CompleteTime = RsTimeSystem.MinValue;
        SafeInt m_RewardUserExp = new SafeInt();
        SafeInt m_AmpulItem_ID = new SafeInt();

        public Dictionary<int, int> RareItemDic = new Dictionary<int, int>();

        public enum eFarmResult
        {
            Success = 0,
            NotFarmingObject,
            NotFarmingComplete,
            AlreadyComplete,
            MissmathPassPrice,
            NotEnoughPassPrice,
        }

        public int Farm_ID
        {
            get { return m_Farm_ID.Get(); }
            set { m_Farm_ID.Set(value); }
        }

        /// <summary>
        /// Clamped at 0, so a farm past its CompleteTime reports 0 rather than a negative count.
        /// </summary>
        public float RemainSeconds
        {
            get { return UnityEngine.Mathf.Max(0f, (float)(CompleteTime - RsTimeSystem.UtcNow).TotalSeconds); }
        }

        public int RewardUserExp
        {
            get { return m_RewardUserExp.Get(); }
            set { m_RewardUserExp.Set(value); }
        }

        public int AmpulItem_ID
        {
            get { return m_AmpulItem_ID.Get(); }
            set { m_AmpulItem_ID.Set(value); }
        }

        /// <summary>
        /// Reloads the row when the cache is empty or belongs to another ID, and yields null while
        /// Farm_ID is 0 or negative, which the harvest and completion methods report as
        /// NotFarmingObject.
        /// </summary>
        public DBC_FarmData FarmData
        {
            get
            {
                if (null == mFarmData || mFarmData.FarmId != Farm_ID)
                {
                    if (Farm_ID > 0)
                    {
                        mFarmData = DBC_FarmData.GetData(Farm_ID);
                    }
                    else
                    {
                        mFarmData = null;
                    }
                }

                return mFarmData;
            }
        }

        /// <summary>
        /// Span from StartTime to CompleteTime, which already includes any buff reduction made by
        /// InitFarming.
        /// </summary>
        public double GrowthSeconds
        {
            get { return (CompleteTime - StartTime).TotalSeconds; }
        }

        public object Clone()
        {
            RsDBFarm clone = (RsDBFarm)base.MemberwiseClone();
            clone.RareItemDic = RsNetFunction.DeepCopyDictionary<int, int>(RareItemDic);
            return clone;
        }





        public bool InitFarming(DBC_FarmData dbcFarmData, double elapsedSeconds, RsDBUser dbUser )
        {
            if (null == dbcFarmData)
            {
                return false;
            }

          // 필드에 설정
            Farm_ID = dbcFarmData.FarmId;
            FarmState = eRsFarmState.Producing;
            // StartTime is backdated by the whole seconds already elapsed, dropping the fraction;
            // with elapsedSeconds 100.7 the start lies 100 seconds before now.
            StartTime = RsTimeSystem.UtcNow - new TimeSpan(0, 0, 0, (int)Math.Floor(elapsedSeconds));
            // The flat FARMTIME buff is subtracted first and the FARMTIME_PERCENTAGE buff applied
            // to the rest, each clamped at zero with integer division: GrowthTime 600, FARMTIME 60
            // and 10 percent give 540 * 90 / 100 = 486 seconds.
            int completeSeconds = UnityEngine.Mathf.Max(0, dbcFarmData.GrowthTime - dbUser.Char.GetBuffValue(Type_BuffType.FARMTIME));
            completeSeconds = UnityEngine.Mathf.Max(0, completeSeconds * (100 - dbUser.Char.GetBuffValue(Type_BuffType.FARMTIME_PERCENTAGE)) / 100);
            // CompleteTime counts from the backdated start, so in the example above with 100
            // seconds elapsed, 386 seconds remain.
            CompleteTime = StartTime + new TimeSpan(0, 0, 0, completeSeconds);

            // Farm_ID is set before this call because the quest drop check inside compares against
            // it.
            CalculateProduceItem(dbcFarmData, dbUser);
            return true;
        }

        /// <summary>
        /// Rebuilds RareItemDic from scratch on each call, so drops are rerolled rather than added
        /// to. It also sets RewardUserExp to UserExp * max(0, 100 + FARMEXP) / 100: 50 with a buff
        /// of 20 gives 60, and a FARMEXP of -150 gives 0.
        /// </summary>
        public void CalculateProduceItem(DBC_FarmData dbcFarmData, RsDBUser dbUser)
        {
            RareItemDic.Clear();
            int farmingRareBonusValue = dbUser.Char.GetBuffValue(Type_BuffType.RARERATE);

            int outputBonusValue = 0;
            // One RAREOUTPUT roll per call decides whether every rare pick below gets one extra
            // unit.
            if (RsNetRandom.CreateRandomNumber(0, 100) < dbUser.Char.GetBuffValue(Type_BuffType.RAREOUTPUT))
            {
                outputBonusValue = 1;
            }
            if ((dbcFarmData.RareItemIdArray.Length > 0) && (dbcFarmData.RareItemRateArray.Length > 0))
            {
                // RareItemCnt picks are drawn, each scaling every table rate by (100 +
                // DecoBonusRate + RARERATE) / 100, so a rate of 20 with bonuses of 10 and 5
                // becomes 20 * 115 / 100 = 23. A picked index outside the id or value arrays adds
                // nothing, and repeat picks of one item add up.
                for (int i = 0; i < dbcFarmData.RareItemCnt; ++i)
                {
                    int[] apBase = new int[dbcFarmData.RareItemRateArray.Length];

                    for (int j = 0; j < dbcFarmData.RareItemRateArray.Length; j++)
                    {
                        apBase[j] = (dbcFarmData.RareItemRateArray[j] * (100 + dbUser.Profile.DecoBonusRate + farmingRareBonusValue)) / 100;
                    }

                    int selectIdx = RsNetFunction.SelectChance(apBase, dbcFarmData.RareItemRateMax, true);
                    if ((selectIdx >= 0) && (selectIdx < dbcFarmData.RareItemIdArray.Length) && (selectIdx < dbcFarmData.RareItemValueArray.Length))
                    {
                        int rareItemId = dbcFarmData.RareItemIdArray[selectIdx];
                        int value = dbcFarmData.RareItemValueArray[selectIdx] + outputBonusValue;

                        int addValue = 0;
                        RareItemDic.TryGetValue(rareItemId, out addValue);
                        RareItemDic[rareItemId] = addValue + value;

                    }
                }
            }

            //Buff
            int outputBonusRateValue = RsNetRandom.CreateRandomNumber(0, 100);
            // A FARMOUTPUT roll below the buff value adds one more of each normal item; these land
            // in RareItemDic, so DoHarvestReward pays them alongside the rare drops.
            if (outputBonusRateValue < dbUser.Char.GetBuffValue(Type_BuffType.FARMOUTPUT))
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; ++i)
                {
                    int rareItemId = dbcFarmData.GetItemIdArray[i];

                    int addValue = 0;
                    RareItemDic.TryGetValue(rareItemId, out addValue);
                    RareItemDic[rareItemId] = addValue + 1;
                }
            }
            //Buff

            //Quest
            Dictionary<int, int> dictTable = dbUser.Quest.GetStepTypeDict(Ref_StepType.GET_ITEM_FROM_LIST);

            // Each GET_ITEM_FROM_LIST quest step whose Value5Array lists this Farm_ID gets one
            // roll per match against Value3 read as a fraction, so 0.25 means a roll below 25. A
            // hit adds item Value1 in a random count between the first and last entries of
            // Value4Array.
            if (dictTable != null)
            {
                System.Collections.IDictionaryEnumerator enumerator = dictTable.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DBC_QuestStepTable stepTable = DBC_QuestStepTable.GetData((int)enumerator.Key);
                    for (int i = 0; i < stepTable.Value5Array.Length; i++)
                    {
                        if (Farm_ID == stepTable.Value5Array[i] && RsNetRandom.CreateRandomNumber(0, 100) < stepTable.Value3 * 100.0f)
                        {
                            int itemId = stepTable.Value1;
                            int value = RsNetRandom.CreateRandomNumber(stepTable.Value4Array[0], stepTable.Value4Array[stepTable.Value4Array.Length-1]);

                            int addValue = 0;
                            RareItemDic.TryGetValue(itemId, out addValue);
                            RareItemDic[itemId] = addValue + value;
                        }
                    }
                }
            }
            //Quest

            RewardUserExp = dbcFarmData.UserExp * Math.Max(0, 100 + dbUser.Char.GetBuffValue(Type_BuffType.FARMEXP)) / 100; // 농장 보상 수치
        }

        /// <summary>
        /// Acts only when the FarmingTime flag is set in updateKind, and returns true only for the
        /// Producing-to-Complete switch, so callers can tell whether the record changed.
        /// </summary>
        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool isUpdated = false;

            if ((updateKind & eRsDBUpdate.FarmingTime) == eRsDBUpdate.FarmingTime)
            {
                if (FarmState == eRsFarmState.Producing && RemainSeconds <= 0f)
                {
                    FarmState = eRsFarmState.Complete;
                    isUpdated = true;
                }
            }
            return isUpdated;
        }

        /// <summary>
        /// Pays nothing unless the farm is Complete. Table items pair GetItemIdArray with
        /// GetItemValueArray by index, and an ID without a matching value is skipped.
        /// </summary>
        public eFarmResult DoHarvestReward(string userid, ref RsDBUser dbUser, Res_Base sendData)
        {
            DBC_FarmData farmData = FarmData;
            if (null == farmData)
            {
                return eFarmResult.NotFarmingObject;
            }
            if (FarmState != eRsFarmState.Complete)
            {
                return eFarmResult.NotFarmingComplete;
            }

            for (int i = 0; i < farmData.GetItemIdArray.Length; ++i)
            {
                if (i < farmData.GetItemValueArray.Length)
                {
                    dbUser.Inventory.AddItemToInventory(userid, "Harvest Normal", farmData.GetItemIdArray[i], farmData.GetItemValueArray[i], false, ref dbUser, sendData.LevelUpInfo, 0, 0);
                }
            }

            System.Collections.IDictionaryEnumerator enumerator = RareItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int item_ID = (int)enumerator.Key;
                int value = (int)enumerator.Value;

                dbUser.Inventory.AddItemToInventory(userid, "Harvest Rare", item_ID, value, false, ref dbUser, sendData.LevelUpInfo, 0, 0);
            }

        // 경험치 보상			
            dbUser.LevelInfo.AddUserExp(RewardUserExp, ref dbUser.Home, sendData.LevelUpInfo);

            return eFarmResult.Success;
        }

        /// <summary>
        /// Ends growth early for a payment. The price type must match the table, and the passed
        /// value may not be below the pro-rated minimum; the passed value, not the minimum, is what
        /// gets charged.
        /// </summary>
        public eFarmResult DoFarmingComplete(string userid, Ref_PriceType passPriceType, int passPriceValue, ref RsDBProfile profile)
        {
            DBC_FarmData farmData = FarmData;
            if (null == farmData)
            {
                return eFarmResult.NotFarmingObject;
            }

			if (passPriceType != farmData.PassPriceType)
			{
				return eFarmResult.MissmathPassPrice;
			}

            // 클라이언트 값 체크 ( 시간 계산 오차 )
            int clientPrice = 0;
            if (farmData.PassPriceValue > 0 && RemainSeconds > 0f)
            {
                // The minimum is the table price scaled by the remaining share of the table
                // GrowthTime, rounded up: PassPriceValue 30, 120 seconds left and GrowthTime 600
                // give 30 * 120 / 600 = 6. With no time left or a zero price the minimum is 0.
                clientPrice = (int)Math.Ceiling((double)(farmData.PassPriceValue * RemainSeconds) / farmData.GrowthTime);
            }
            if( clientPrice > passPriceValue )
            {
                return eFarmResult.MissmathPassPrice;  // 보안관련..
            }
            clientPrice = passPriceValue;

            if (!profile.IsCanPayment(passPriceType, clientPrice))
            {
                return eFarmResult.NotEnoughPassPrice;
            }

            // Once paid, the farm is marked Complete, so DoHarvestReward will accept it.
            profile.PaymentPrice(farmData.PassPriceType, clientPrice);
			FarmState = eRsFarmState.Complete;

			return eFarmResult.Success;
        }
    }
}
