/*
 * Models one farm plot on the client: what is planted, its growth timer, its harvest rewards and
 * the UI-bound values derived from them. Data enters through SetByDB (server records), SetByOther
 * (another plot) or InitFarmingByTutorial. Each of these paths fills the fields, then calls
 * UpdateInfo, UpdatePassValue and UpdateStatus in that order, so names, skip price and growth
 * stage match the new data. The inherited timer then drives UpdateTimer, which re-runs
 * UpdateStatus when the remaining time crosses the stage boundary or reaches zero. Status changes
 * are reported through OnStatusChanged, and the farm and item table rows are cached and fetched
 * again whenever their ids change.
 */
using System;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

using UnityEngine;
using System.Collections.Generic;


namespace ZenteDex.GameContext
{
    public class CDFarm : CDTimer, ICloneable
    {



        /// <summary>
        /// Incremented in the constructor and decremented in the finalizer, so it counts instances
        /// that were created and have not yet been finalized.
        /// </summary>
        public static long Debug_Count = 0;

        public delegate void _OnStatusChanged(eStatus prevStatus, eStatus currentStatus);

        /// <summary>
        /// Invoked from the CurrentStatus setter with the previous and new status; SetByOther sets
        /// it to null.
        /// </summary>
        public _OnStatusChanged mOnStatusChanged;
        public _OnStatusChanged OnStatusChanged { get { return mOnStatusChanged; } set { if (mOnStatusChanged != value) { mOnStatusChanged = value; } } }

        /// <summary>
        /// Set by the Farm_ID setter: true only while a positive farm id is stored. UpdateTimer
        /// does nothing while it is false.
        /// </summary>
        protected bool isUpdateTimer;
        /// <summary>
        /// None means nothing is growing and Producing means the growth timer is running;
        /// UpdateStatus treats any other value as finished.
        /// </summary>
        public eRsFarmState FarmState;

        public enum eStatus
        {
            Ready,     // EvtData.Farm_ID == 0
            StartByClient,
            Produce1, // 0 < RemainSeconds <= (GrowthTotalSeconds - GrowthDivideSeconds)
            Produce2, // 0 < RemainSeconds <= GrowthDivideSeconds
            Complete,  // RemainSeconds == 0 (획득가능)
            HarvestByClientStart,
            HarvestByClientEnd,
            None = Ready,    // not planted yet (Farm_ID 0)
        }
        /// <summary>
        /// Changed only through CurrentStatus, which locks it while a client-side harvest is in
        /// progress.
        /// </summary>
        private eStatus mStatus;

        /// <summary>
        /// When true, UpdatePassValue shows the free text and a pass value of 0 regardless of
        /// remaining time. Both SetByDB overloads reset it to false.
        /// </summary>
        public bool IsPayFree;

        #region DB Property

        /// <summary>
        /// Seed and harvest times; SetByDB(UserFieldObject) converts them from Unix timestamps and
        /// ApplyToVO converts them back.
        /// </summary>
        public DateTime StartTime = RsTimeSystem.MinValue;
        public DateTime CompleteTime = RsTimeSystem.MinValue;

        /// <summary>
        /// Reward maps from item id to amount. BaseItemDic is rebuilt from the farm table; the rare
        /// and quest maps are filled from the server record in SetByDB(UserFieldObject).
        /// </summary>
        public Dictionary<int, int> BaseItemDic = new Dictionary<int, int>();
        public Dictionary<int, int> RareItemDic = new Dictionary<int, int>();
        public Dictionary<int, int> QuestItemDic = new Dictionary<int, int>();
        #endregion

        #region Base Property
        private readonly Property<int> _privateFarm_IDProperty = new Property<int>();
        public Property<int> Farm_IDProperty
        {
            get { return _privateFarm_IDProperty; }
        }

        public int Farm_ID
        {
            get { return Farm_IDProperty.GetValue(); }
            // A positive id also turns timer updates on, and zero or less turns them off, so Clear
            // stops the countdown by zeroing the id.
            set { Farm_IDProperty.SetValue(value); isUpdateTimer = value > 0 ? true : false; }
        }


        private readonly Property<float> _privateGrowthDivideSecondsProperty = new Property<float>();
        public Property<float> GrowthDivideSecondsProperty
        {
            get { return _privateGrowthDivideSecondsProperty; }
        }

        /// <summary>
        /// Length of the second growth stage. UpdateStatus and UpdateTimer put the stage boundary
        /// at GrowthTotalSeconds minus this value.
        /// </summary>
        public float GrowthDivideSeconds
        {
            get { return GrowthDivideSecondsProperty.GetValue(); }
            set { GrowthDivideSecondsProperty.SetValue(value); }
        }

        private readonly Property<float> _privateGrowthTotalSecondsProperty = new Property<float>();
        public Property<float> GrowthTotalSecondsProperty
        {
            get { return _privateGrowthTotalSecondsProperty; }
        }

        /// <summary>
        /// Full growth duration from the farm table; also the divisor when the pass price is scaled
        /// by remaining time.
        /// </summary>
        public float GrowthTotalSeconds
        {
            get { return GrowthTotalSecondsProperty.GetValue(); }
            set { GrowthTotalSecondsProperty.SetValue(value); }
        }
        #endregion

        #region Info Property

        private readonly Property<string> _privateFarmNameProperty = new Property<string>();
        public Property<string> FarmNameProperty
        {
            get { return _privateFarmNameProperty; }
        }
        public string FarmName
        {
            get { return FarmNameProperty.GetValue(); }
            set { FarmNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateFarmIconNameProperty = new Property<string>();
        public Property<string> FarmIconNameProperty
        {
            get { return _privateFarmIconNameProperty; }
        }
        public string FarmIconName
        {
            get { return FarmIconNameProperty.GetValue(); }
            set { FarmIconNameProperty.SetValue(value); }
        }

        private readonly Property<int> _privateRewardUserExpProperty = new Property<int>();
        public Property<int> RewardUserExpProperty
        {
            get { return _privateRewardUserExpProperty; }
        }
        public int RewardUserExp
        {
            get { return RewardUserExpProperty.GetValue(); }
            set { RewardUserExpProperty.SetValue(value); }
        }
        #endregion

        #region PassValue Property

        private readonly PropertySafeBool _privateIsPassProperty = new PropertySafeBool();
        public PropertySafeBool IsPassProperty
        {
            get { return _privateIsPassProperty; }
        }
        public bool IsPass
        {
            get { return IsPassProperty.GetValue(); }
            set { IsPassProperty.SetValue(value); }
        }

        private readonly Property<string> _privatePassIconNameProperty = new Property<string>();
        public Property<string> PassIconNameProperty
        {
            get { return _privatePassIconNameProperty; }
        }
        public string PassIconName
        {
            get { return PassIconNameProperty.GetValue(); }
            set { PassIconNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privatePassValueTextProperty = new Property<string>();
        public Property<string> PassValueTextProperty
        {
            get { return _privatePassValueTextProperty; }
        }
        public string PassValueText
        {
            // Reading refreshes the value first, at most once per frame unless forced, so bound UI
            // sees a price that follows the remaining time.
            get { UpdatePassValue(false); return PassValueTextProperty.GetValue(); }
            set { PassValueTextProperty.SetValue(value); }
        }

        private readonly Property<int> _privateCurrentPassValueProperty = new Property<int>();
        public Property<int> CurrentPassValueProperty
        {
            get { return _privateCurrentPassValueProperty; }
        }
        public int CurrentPassValue
        {
            // Same refresh as PassValueText; UpdatePassValue writes through the setters, so it
            // does not call itself again.
            get { UpdatePassValue(false); return CurrentPassValueProperty.GetValue(); }
            set { CurrentPassValueProperty.SetValue(value); }
        }
        /// <summary>
        /// Frame number of the last priced computation; -1 makes the first read compute.
        /// </summary>
        protected int mPassValueFrame = -1;
        #endregion

        #region AmpulItem Property

        private readonly Property<bool> _privateIsAmpulItemProperty = new Property<bool>();
        public Property<bool> IsAmpulItemProperty
        {
            get { return _privateIsAmpulItemProperty; }
        }
        public bool IsAmpulItem
        {
            get { return IsAmpulItemProperty.GetValue(); }
            set { IsAmpulItemProperty.SetValue(value); }
        }

        private readonly PropertySafeInt _privateAmpulItem_IDProperty = new PropertySafeInt();
        public PropertySafeInt AmpulItem_IDProperty
        {
            get { return _privateAmpulItem_IDProperty; }
        }
        public int AmpulItem_ID
        {
            get { return AmpulItem_IDProperty.GetValue(); }
            set { AmpulItem_IDProperty.SetValue(value); }
        }
        private readonly Property<string> _privateAmpulItemNameProperty = new Property<string>();
        public Property<string> AmpulItemNameProperty
        {
            get { return _privateAmpulItemNameProperty; }
        }
        public string AmpulItemName
        {
            get { return AmpulItemNameProperty.GetValue(); }
            set { AmpulItemNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateAmpulItemDescProperty = new Property<string>();
        public Property<string> AmpulItemDescProperty
        {
            get { return _privateAmpulItemDescProperty; }
        }
        public string AmpulItemDesc
        {
            get { return AmpulItemDescProperty.GetValue(); }
            set { AmpulItemDescProperty.SetValue(value); }
        }
        #endregion

        #region HarvestCount Property
        private SafeInt m_RemainHarvestCount = new SafeInt();
        public int RemainHarvestCount
        {
            get { return m_RemainHarvestCount.Get(); }
            set { m_RemainHarvestCount.Set(value);  }
        }

        #endregion

        #region Status Property
        public eStatus CurrentStatus
        {
            get { return mStatus; }
            // While the status is HarvestByClientStart, every value except HarvestByClientEnd is
            // ignored, and that one is stored without updating the StatusIs flags or raising
            // OnStatusChanged. Otherwise the value is stored, the four flags are recomputed so at
            // most one is true, and the handler runs even if the value is unchanged.
            set
            {
                if (mStatus != eStatus.HarvestByClientStart)
                {
                    eStatus prevStatus = mStatus;
                    mStatus = value;

                    StatusIsReady = mStatus == eStatus.Ready;
                    StatusIsProduce1 = mStatus == eStatus.Produce1 ? true : false;
                    StatusIsProduce2 = mStatus == eStatus.Produce2 ? true : false;
                    StatusIsComplete = mStatus == eStatus.Complete ? true : false;

                    if (OnStatusChanged != null)
                    {
                        OnStatusChanged(prevStatus, mStatus);
                    }
                }
                else
                {
                    if (value == eStatus.HarvestByClientEnd)
                    {
                        mStatus = eStatus.HarvestByClientEnd;
                    }
                }
            }
        }

        private readonly Property<bool> _privateStatusIsReadyProperty = new Property<bool>();
        public Property<bool> StatusIsReadyProperty
        {
            get { return _privateStatusIsReadyProperty; }
        }
        public bool StatusIsReady
        {
            get { return StatusIsReadyProperty.GetValue(); }
            set { StatusIsReadyProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateStatusIsProduce1Property = new Property<bool>();
        public Property<bool> StatusIsProduce1Property
        {
            get { return _privateStatusIsProduce1Property; }
        }
        public bool StatusIsProduce1
        {
            get { return StatusIsProduce1Property.GetValue(); }
            set { StatusIsProduce1Property.SetValue(value); }
        }

        private readonly Property<bool> _privateStatusIsProduce2Property = new Property<bool>();
        public Property<bool> StatusIsProduce2Property
        {
            get { return _privateStatusIsProduce2Property; }
        }
        public bool StatusIsProduce2
        {
            get { return StatusIsProduce2Property.GetValue(); }
            set { StatusIsProduce2Property.SetValue(value); }
        }

        private readonly Property<bool> _privateStatusIsCompleteProperty = new Property<bool>();
        public Property<bool> StatusIsCompleteProperty
        {
            get { return _privateStatusIsCompleteProperty; }
        }
        public bool StatusIsComplete
        {
            get { return StatusIsCompleteProperty.GetValue(); }
            set { StatusIsCompleteProperty.SetValue(value); }
        }
        #endregion

        #region DBC Property
        private DBC_FarmData mDbcFarmData;

        /// <summary>
        /// The row is looked up again only when the cache is empty or holds a different farm id. A
        /// farm id of zero or less gives null, so callers must handle missing data.
        /// </summary>
        public DBC_FarmData FarmData
        {
            get
            {
                if (mDbcFarmData == null || mDbcFarmData.FarmId != Farm_ID)
                {
                    if (Farm_ID > 0)
                    {
                        mDbcFarmData = DBC_FarmData.GetData(Farm_ID);
                    }
                    else
                    {
                        mDbcFarmData = null;
                    }
                }

                return mDbcFarmData;
            }
        }

        private DBC_ItemData mDbcAmpulItemData;

        /// <summary>
        /// Cached the same way as FarmData, keyed by AmpulItem_ID; null when the id is zero or less
        /// or no row exists.
        /// </summary>
        public DBC_ItemData dbcAmpulItemData
        {
            get
            {
                if (mDbcAmpulItemData == null || mDbcAmpulItemData.ItemId != AmpulItem_ID)
                {
                    if (AmpulItem_ID > 0)
                    {
                        mDbcAmpulItemData = DBC_ItemData.GetData(AmpulItem_ID);
                    }
                    else
                    {
                        mDbcAmpulItemData = null;
                    }
                }

                return mDbcAmpulItemData;
            }
        }
        #endregion
        public CDFarm()
            : base()
        {
            Debug_Count++;

        }

        ~CDFarm()
        {
            Debug_Count--;

        }

        /// <summary>
        /// CopyTo moves the field values, then the three reward dictionaries are replaced with deep
        /// copies so the clone and the original do not share them.
        /// </summary>
        public virtual object Clone()
        {
            CDFarm newEvent = new CDFarm();

            RsNetFunction.CopyTo(newEvent, this);

            newEvent.BaseItemDic = RsNetFunction.DeepCopyDictionary(BaseItemDic);
            newEvent.RareItemDic = RsNetFunction.DeepCopyDictionary(RareItemDic);
            newEvent.QuestItemDic = RsNetFunction.DeepCopyDictionary(QuestItemDic);

            return newEvent;
        }

        /// <summary>
        /// Zeroing the id stops timer updates; the Ready assignment has no effect if a client
        /// harvest has started.
        /// </summary>
        public void Clear()
        {
            Farm_ID = 0;
            CurrentStatus = eStatus.Ready;
        }
        /// <summary>
        /// Copies another plot's state and gives this plot its own reward dictionaries. It clears
        /// the status handler before the refresh calls, so no handler fires for the copied state.
        /// </summary>
        public void SetByOther(CDFarm other)
        {
            RsNetFunction.CopyTo(this, other);

            BaseItemDic = RsNetFunction.DeepCopyDictionary(other.BaseItemDic);
            RareItemDic = RsNetFunction.DeepCopyDictionary(other.RareItemDic);
            QuestItemDic = RsNetFunction.DeepCopyDictionary(other.QuestItemDic);

            OnStatusChanged = null;

            UpdateInfo();
            UpdatePassValue(true);
            UpdateStatus();
        }
        /// <summary>
        /// Loads state from an RsDBFarm record. Pause and free skip are reset first; only the base
        /// rewards are rebuilt here.
        /// </summary>
        public void SetByDB(RsDBFarm dbFarm)
        {
            IsPause = false;
            IsPayFree = false;

            RsNetFunction.CopyTo(this, dbFarm);

            // Makes sure the dictionaries exist after the copy, so the code below can clear and
            // fill them.
            if (BaseItemDic == null) BaseItemDic = new Dictionary<int, int>();
            if (RareItemDic == null) RareItemDic = new Dictionary<int, int>();
            if (QuestItemDic == null) QuestItemDic = new Dictionary<int, int>();

            BaseItemDic.Clear();

            DBC_FarmData dbcFarmData = this.FarmData;
            if (dbcFarmData != null)
            {
                // Ids are paired with amounts by index. Entries past the shorter array are
                // skipped, and a repeated id sums its amounts: ids [7,7] with amounts [2,3] give
                // BaseItemDic[7] = 5.
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; i++)
                {
                    if (i < dbcFarmData.GetItemValueArray.Length)
                    {
                        int itemValue = 0;
                        BaseItemDic.TryGetValue(dbcFarmData.GetItemIdArray[i], out itemValue);
                        BaseItemDic[dbcFarmData.GetItemIdArray[i]] = itemValue + dbcFarmData.GetItemValueArray[i];
                    }
                }
            }

            // Resetting to Ready lets UpdateStatus below derive the stage again; the assignment
            // has no effect while a client harvest is in progress.
            CurrentStatus = CDFarm.eStatus.Ready;

            if (this.Farm_ID > 0)
            {
                DBC_FarmData farmData = this.FarmData;
                if (farmData != null)
                {
                    GrowthTotalSeconds = farmData.GrowthTime;
                    GrowthDivideSeconds = farmData.GrowthDivideTime;
                    // Starts the countdown at the full growth time. With no ObjectManager, or with
                    // timers ignored, InitTimer is skipped and the countdown stays at that value.
                    RemainSeconds = this.GrowthTotalSeconds;

                    if (ObjectManager.instance != null && ObjectManager.instance.IgnoreTimer == false)
                    {
                        // Hands the server receive time, the completion time and the record's
                        // remaining seconds to the inherited timer.
                        InitTimer(RsNetwork.PacketRecvServerTime, this.CompleteTime, dbFarm.RemainSeconds);
                    }
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Field, string.Format("CDFarm.SetByDB Error [ DBC_FarmData is null. Farm_ID = {0} ]", Farm_ID));
                }
            }

            this.UpdateInfo();
            this.UpdatePassValue(true);
            this.UpdateStatus();
        }

        /// <summary>
        /// Loads state from a server field object and converts the Unix timestamps for seed and
        /// harvest time. Unlike the RsDBFarm overload, it also sets the rare and quest rewards, the
        /// experience reward and FarmState.
        /// </summary>
        public void SetByDB(UserFieldObject fieldObjectVO)
        {
            IsPause = false;
            IsPayFree = false;

            Farm_ID = fieldObjectVO.farmingDataId;
            StartTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.seedTime);
            CompleteTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.harvestTime);

            if (BaseItemDic == null) BaseItemDic = new Dictionary<int, int>();
            if (RareItemDic == null) RareItemDic = new Dictionary<int, int>();
            if (QuestItemDic == null) QuestItemDic = new Dictionary<int, int>();

            BaseItemDic.Clear();

            DBC_FarmData dbcFarmData = this.FarmData;
            if (dbcFarmData != null)
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; i++)
                {
                    if (i < dbcFarmData.GetItemValueArray.Length)
                    {
                        int itemValue = 0;
                        BaseItemDic.TryGetValue(dbcFarmData.GetItemIdArray[i], out itemValue);
                        // The buffed amount is added once per array entry, so ids [7,7] with
                        // amounts [2,3] and a buff of 1 give BaseItemDic[7] = 7.
                        BaseItemDic[dbcFarmData.GetItemIdArray[i]] = itemValue + dbcFarmData.GetItemValueArray[i] + fieldObjectVO.buffedFarmAmount;
                    }
                }

                // Experience is the table value plus the buff; without table data only the buff is
                // left.
                this.RewardUserExp = dbcFarmData.UserExp + fieldObjectVO.buffedFarmExp;
            }
            else
            {
                this.RewardUserExp = fieldObjectVO.buffedFarmExp;
            }

            RareItemDic.Clear();
            if(fieldObjectVO.gachaRareItemIdList != null && fieldObjectVO.gachaRareItemAmountList != null)
            {
                int index = 0;
                // Ids and amounts are paired by position. The index advances for every id, so ids
                // beyond the end of the amount list get no entry, and repeated ids sum their
                // amounts.
                foreach (int itemId in fieldObjectVO.gachaRareItemIdList)
                {                    
                    if(index < fieldObjectVO.gachaRareItemAmountList.Count)
                    {
                        int itemValue = 0;
                        RareItemDic.TryGetValue(itemId, out itemValue);
                        RareItemDic[itemId] = itemValue + fieldObjectVO.gachaRareItemAmountList[index];
                    }

                    index++;
                }
            }

            QuestItemDic.Clear();
            if(fieldObjectVO.questItemIdList != null && fieldObjectVO.questItemAmountList != null)
            {
                int index = 0;
                foreach(int itemId in fieldObjectVO.questItemIdList)
                {
                    if(index < fieldObjectVO.questItemAmountList.Count)
                    {
                        int itemValue = 0;
                        QuestItemDic.TryGetValue(itemId, out itemValue);
                        QuestItemDic[itemId] = itemValue + fieldObjectVO.questItemAmountList[index];
                    }

                    index++;
                }
            }

            // FarmState becomes Producing only when a table row is found below. Otherwise it stays
            // None and UpdateStatus keeps the plot Ready.
            FarmState = eRsFarmState.None;
            CurrentStatus = CDFarm.eStatus.Ready;

            if (this.Farm_ID > 0)
            {
                DBC_FarmData farmData = this.FarmData;
                if (farmData != null)
                {
                    FarmState = eRsFarmState.Producing;
                    GrowthTotalSeconds = farmData.GrowthTime;
                    GrowthDivideSeconds = farmData.GrowthDivideTime;
                    RemainSeconds = this.GrowthTotalSeconds;
                    if (ObjectManager.instance != null && ObjectManager.instance.IgnoreTimer == false)
                    {
                        InitTimer(RsNetwork.PacketRecvServerTime, this.CompleteTime);
                    }
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Field, string.Format("CDFarm.SetByDB Error [ DBC_FarmData is null. Farm_ID = {0} ]", Farm_ID));
                }
            }

            this.UpdateInfo();
            this.UpdatePassValue(true);
            this.UpdateStatus();
        }

        /// <summary>
        /// Writes back only the farm id and the two times, as Unix timestamps; the other fields of
        /// the object keep their values.
        /// </summary>
        public void ApplyToVO(ref UserFieldObject fieldObjectVO)
        {
            fieldObjectVO.farmingDataId = this.Farm_ID;
            fieldObjectVO.seedTime = RsUtil.DateTimeToUnixTimeStamp(this.StartTime);
            fieldObjectVO.harvestTime = RsUtil.DateTimeToUnixTimeStamp(this.CompleteTime);
        }

        /// <summary>
        /// Checks two conditions before and after the base tick: whether the remaining time is
        /// below the stage boundary, and whether any time remains. UpdateStatus runs only when one
        /// of them flips. With 100 s total and a 40 s divide, the boundary is 60 s, so a tick from
        /// 60.5 to 59.5 s triggers it, and a tick that reaches 0 triggers it again.
        /// </summary>
        public override void UpdateTimer()
        {
            if (isUpdateTimer == false)
            {
                return;
            }

            // Clamped at zero so that a divide time longer than the total cannot give a negative
            // boundary.
            float growthStartSeconds = Mathf.Max(0.0f, GrowthTotalSeconds - GrowthDivideSeconds);

            bool prevIsProduce1 = (GrowthDivideSeconds > 0.0f && RemainSeconds < growthStartSeconds);
            bool prevIsComplete = (RemainSeconds != 0.0f);

            base.UpdateTimer();

            bool currentIsProduce1 = (GrowthDivideSeconds > 0.0f && RemainSeconds < growthStartSeconds);
            bool currentIsComplete = (RemainSeconds != 0.0f);

            if (prevIsProduce1 != currentIsProduce1)
            {
                UpdateStatus();
            }

            if (prevIsComplete != currentIsComplete)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Recomputes the skip price when forced or on the first call in a new frame. The price
        /// scales with the remaining share of growth time and rounds up: price 10 with 25 s left of
        /// 100 s gives ceil(2.5) = 3. The frame is recorded only on the priced path, so the free,
        /// no-data and zero-growth paths recompute on every call.
        /// </summary>
        public void UpdatePassValue(bool bForce)
        {
            if (mPassValueFrame != Time.frameCount || bForce == true)
            {
                UpdateTimeText();

                if (IsPayFree == true)
                {
                    this.PassValueText = RsString.Get(Ref_GameString.Farming_Pass_Free);
                    this.CurrentPassValue = 0;
                }
                else
                {
                    DBC_FarmData dbcFarmData = FarmData;
                    if (dbcFarmData != null)
                    {
                        if (GrowthTotalSeconds > 0.0f)
                        {
                            mPassValueFrame = Time.frameCount;

                            int pass = 0;
                            // No price or no remaining time leaves pass at 0, which shows the free
                            // text; the GrowthTotalSeconds check above keeps the division defined.
                            if (dbcFarmData.PassPriceValue > 0 && RemainSeconds > 0.0f)
                            {
                                pass = Mathf.CeilToInt(dbcFarmData.PassPriceValue * RemainSeconds / GrowthTotalSeconds);
                            }

                            if (pass <= 0)
                            {
                                this.PassValueText = RsString.Get(Ref_GameString.Farming_Pass_Free);
                            }
                            else
                            {
                                this.PassValueText = string.Format("{0}", pass);
                            }

                            this.CurrentPassValue = pass;
                        }
                        else
                        {
                            this.PassValueText = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills names, icons and the pass flag from the farm row and the ampul item row. A missing
        /// row blanks the matching fields, and IsPass is true only when farm data exists.
        /// </summary>
        private void UpdateInfo()
        {
            DBC_FarmData dbcFarmData = this.FarmData;
            if (dbcFarmData != null)
            {
                // A missing price type only blanks PassIconName; the farm name and icon are still
                // set.
                DBC_PriceType dbcPriceType = DBC_PriceType.GetData((int)dbcFarmData.PassPriceType);

                this.FarmIconName = dbcFarmData.IconId;
                this.FarmName = dbcFarmData.Name;
                this.IsPass = true;

                if (dbcPriceType != null)
                {
                    this.PassIconName = dbcPriceType.SmallIcon;
                }
                else
                {
                    this.PassIconName = string.Empty;
                }
            }
            else
            {
                this.FarmIconName = string.Empty;
                this.FarmName = string.Empty;
                this.IsPass = false;
                this.PassIconName = string.Empty;
                this.PassValueText = string.Empty;
            }

            if (dbcAmpulItemData != null)
            {
                this.IsAmpulItem = true;
                this.AmpulItemName = dbcAmpulItemData.Name;
                this.AmpulItemDesc = RsString.GetWithFormat(dbcAmpulItemData.Desc);
            }
            else
            {
                this.IsAmpulItem = false;
                this.AmpulItemName = string.Empty;
                this.AmpulItemDesc = string.Empty;
            }
        }

        /// <summary>
        /// Derives the stage from FarmState and the remaining time. Nothing happens for an empty
        /// plot or while a client start or client harvest is pending. While producing, more time
        /// left than the boundary gives Produce1 and otherwise Produce2; with no divide time it is
        /// always Produce1. If no time is left, Complete is then set, so OnStatusChanged can fire
        /// twice in one call. Any FarmState other than None or Producing counts as complete.
        /// </summary>
        private void UpdateStatus()
        {
            if (this.Farm_ID <= 0)
            {
                return;
            }

            if (CurrentStatus == eStatus.StartByClient || CurrentStatus == eStatus.HarvestByClientStart)
            {

            }
            else
            {
                if (FarmState == eRsFarmState.None)
                {
                    CurrentStatus = eStatus.Ready;
                }
                else if (FarmState == eRsFarmState.Producing)
                {
                    float growthStartSeconds = Mathf.Max(0.0f, GrowthTotalSeconds - GrowthDivideSeconds);

                    if (this.GrowthDivideSeconds > 0.0f)
                    {
                        if (this.RemainSeconds > growthStartSeconds)
                        {
                            this.CurrentStatus = eStatus.Produce1;
                        }
                        else
                        {
                            this.CurrentStatus = eStatus.Produce2;
                        }
                    }
                    else
                    {
                        this.CurrentStatus = eStatus.Produce1;
                    }

                    if (this.RemainSeconds <= 0.0f)
                    {
                        CurrentStatus = eStatus.Complete;
                    }
                }
                else
                {
                    CurrentStatus = eStatus.Complete;
                }
            }
        }

        /// <summary>
        /// Derives the status again once the inherited timer reports completion.
        /// </summary>
        protected override void OnCompleteTimer()
        {
            base.OnCompleteTimer();
            UpdateStatus();
        }

        /// <summary>
        /// 튜토리얼 중 아이템 받는 용도로 Farm  세팅. 
        /// </summary>
        public bool InitFarmingByTutorial(DBC_FarmData dbcFarmData, bool isPause, bool isPayFree)
        {
            // Returns false only when no farm data is given. Otherwise it sets up the plot
            // locally, with a fresh start time and a countdown of the full growth time, without a
            // server record.
            if (dbcFarmData == null)
            {
                return false;
            }

            // Set before the id and state so the plot shows growth right away; UpdateStatus below
            // derives it again from FarmState.
            this.CurrentStatus = CDFarm.eStatus.Produce1;
            this.Farm_ID = dbcFarmData.FarmId;

            //서버에 맞춤
            this.FarmState = eRsFarmState.Producing;

            this.StartTime = RsTimeSystem.UtcNow;
            IsPause = isPause;
            this.IsPayFree = isPayFree;
            // A negative table growth time is clamped to 0, which makes the completion time equal
            // to the start time.
            int growthTime = Mathf.Max(0, dbcFarmData.GrowthTime);
            this.GrowthTotalSeconds = growthTime;
            this.GrowthDivideSeconds = dbcFarmData.GrowthDivideTime;
            this.CompleteTime = this.StartTime + new TimeSpan(0, 0, growthTime);



            BaseItemDic.Clear();

            if (dbcFarmData != null)
            {
                for (int i = 0; i < dbcFarmData.GetItemIdArray.Length; i++)
                {
                    if (i < dbcFarmData.GetItemValueArray.Length)
                    {
                        int itemValue = 0;
                        BaseItemDic.TryGetValue(dbcFarmData.GetItemIdArray[i], out itemValue);
                        BaseItemDic[dbcFarmData.GetItemIdArray[i]] = itemValue + dbcFarmData.GetItemValueArray[i];
                    }
                }
            }


            // Starts the inherited countdown from the clamped growth seconds.
            this.InitTimer(growthTime);

            this.UpdateInfo();
            this.UpdatePassValue(true);
            this.UpdateStatus();
            return true;
        }
    }
}
