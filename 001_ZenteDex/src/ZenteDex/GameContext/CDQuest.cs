/*
 * Keeps the client-side model of the player's active quests and of the quest cut-scene view, built
 * from server or database records and from the quest and step tables. CDQuest owns a map of
 * CDQuestInfo objects keyed by quest id, and each of those holds a list of CDQuestStepInfo
 * objects. Every path that loads, merges or removes quests ends in UpdateQuestState, which
 * rebuilds the summary tags, the quest count and the timer deadline. For give-item steps, progress
 * comes from the player's inventory count and not from the server value, so UpdateStepTypeGiveItem
 * must be called again when the inventory changes. CDQuestCutScene and CDQuestCutSceneNpc only
 * hold display values for a dialogue scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Aggregates the player's in-progress quests and derives summary flags from them, passing the
    /// earliest upcoming quest end time to its CDTimer base.
    /// </summary>
    public class CDQuest : CDTimer
    {
        /// <summary>
        /// Quest id to quest state, keyed by long; int ids passed to TryGetValue, Add and Remove
        /// widen to long, so both kinds of key refer to the same entry.
        /// </summary>
        private Dictionary<long, CDQuestInfo> m_QuestInfoDict = new Dictionary<long, CDQuestInfo>();

        public Dictionary<long, CDQuestInfo> QuestInfoDict { get { return m_QuestInfoDict; } }
        #region Property

        /// <summary>
        /// Each summary value below is held in an EZData.Property and exposed twice: as the
        /// property object and as a plain get/set wrapper over GetValue/SetValue. UpdateQuestState
        /// is the only method here that writes them.
        /// </summary>
        private readonly EZData.Property<int> _privateProgressQuestCountProperty = new EZData.Property<int>();
        public EZData.Property<int> ProgressQuestCountProperty
        {
            get { return this._privateProgressQuestCountProperty; }
        }
        public int ProgressQuestCount
        {
            get { return this.ProgressQuestCountProperty.GetValue(); }
            set { this.ProgressQuestCountProperty.SetValue(value); }
        }
        /// <summary>
        /// True only when neither the new tag nor the clear tag is shown, so the UI shows at most
        /// one of the count, new or clear indicators.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsVisibleCountProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsVisibleCountProperty
        {
            get { return this._privateIsVisibleCountProperty; }
        }
        public bool IsVisibleCount
        {
            get { return this.IsVisibleCountProperty.GetValue(); }
            set { this.IsVisibleCountProperty.SetValue(value); }
        }

        /// <summary>
        /// Set when at least one quest is unread, unless the clear tag is also set.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsTagNewProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsTagNewProperty
        {
            get { return this._privateIsTagNewProperty; }
        }
        public bool IsTagNew
        {
            get { return this.IsTagNewProperty.GetValue(); }
            set { this.IsTagNewProperty.SetValue(value); }
        }

        /// <summary>
        /// Set when at least one quest reports IsEnableComplete.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsTagClearProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsTagClearProperty
        {
            get { return this._privateIsTagClearProperty; }
        }
        public bool IsTagClear
        {
            get { return this.IsTagClearProperty.GetValue(); }
            set { this.IsTagClearProperty.SetValue(value); }
        }

        #endregion

        /// <summary>
        /// A full load: scalar fields are copied from the record, and the map is cleared before it
        /// is rebuilt, so quests missing from the record are dropped.
        /// </summary>
        public void SetByDB(RsDBQuest dbQuest)
        {
            RsNetFunction.CopyTo(this, dbQuest);

            m_QuestInfoDict.Clear();
            SetQuestInfo(dbQuest.QuestInfoProgressDict);
        }

        /// <summary>
        /// Takes a list of periodic events and changes no state.
        /// </summary>
        public void SetByDB(List<PeriodicEvent> periodicQuests)
        {
        }

        /// <summary>
        /// Unlike the RsDBQuest overload, this merges into the existing map without clearing it, so
        /// quests not in the argument stay.
        /// </summary>
        public void SetByDB(Dictionary<int, UserQuest> userQuest)
        {
            SetQuestInfo(userQuest);
        }

        /// <summary>
        /// Merges database quest records: existing entries are refreshed in place, and new ones are
        /// created and may spawn their NPC. The summary is recomputed once after the whole loop,
        /// not once per quest.
        /// </summary>
        public void SetQuestInfo(Dictionary<int, RsDBQuestInfo> ProgressDict)
        {
            IDictionaryEnumerator iter = ProgressDict.GetEnumerator();
            while (iter.MoveNext())
            {
                var pos = iter.Value as RsDBQuestInfo;
                var id = (int)iter.Key;

                CDQuestInfo info = null;
                // The lookup uses the record's m_QuestId, while a new entry is stored under the
                // source dictionary's key.
                if (QuestInfoDict.TryGetValue(pos.m_QuestId, out info))
                {
                    info.SetByDB(pos);
                }
                else
                {
                    info = new CDQuestInfo();
                    info.SetByDB(pos);
                    QuestInfoDict.Add(id, info);

                    // The NPC is spawned only when an entry is first created, so refreshing an
                    // existing quest never spawns a second NPC. It also needs the main-room
                    // tutorial to be finished, a visit-NPC quest and an unread quest.
                    if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom
                        && info.QuestData.IsVisitNpc
                        && info.IsNew == true)
                    {
                        RsNPCManager.Get.SpwanQuestNPC(info.QuestData.ReqNpcId, info.m_QuestId);
                    }
                }
            }

            UpdateQuestState();
        }

        /// <summary>
        /// Same merge as the database overload, but for server UserQuest objects, keyed by each
        /// quest's questId.
        /// </summary>
        public void SetQuestInfo(Dictionary<int, UserQuest> progressQuestInfoVOList)
        {
            IDictionaryEnumerator iter = progressQuestInfoVOList.GetEnumerator();
            while (iter.MoveNext())
            {
                var pos = iter.Value as UserQuest;
                var id = pos.questId;

                CDQuestInfo info = null;
                // Lookup and insertion both use questId. Add runs only when TryGetValue failed, so
                // it cannot hit an existing key.
                if (QuestInfoDict.TryGetValue(pos.questId, out info))
                {
                    info.SetByDB(pos);
                }
                else
                {
                    info = new CDQuestInfo();
                    info.SetByDB(pos);
                    QuestInfoDict.Add(pos.questId, info);

                    if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom
                        && info.QuestData.IsVisitNpc
                        && info.IsNew == true)
                    {
                        RsNPCManager.Get.SpwanQuestNPC(info.QuestData.ReqNpcId, info.m_QuestId);
                    }
                }
            }

            UpdateQuestState();
        }

        /// <summary>
        /// Merges a single server quest and recomputes the summary right away, for updates that
        /// arrive one quest at a time.
        /// </summary>
        public void SetQuestInfo(UserQuest progressQuestInfo)
        {
            var id = progressQuestInfo.questId;

            CDQuestInfo info = null;
            if (QuestInfoDict.TryGetValue(progressQuestInfo.questId, out info))
            {
                info.SetByDB(progressQuestInfo);
            }
            else
            {
                info = new CDQuestInfo();
                info.SetByDB(progressQuestInfo);
                QuestInfoDict.Add(progressQuestInfo.questId, info);

                if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom
                    && info.QuestData.IsVisitNpc
                    && info.IsNew == true)
                {
                    RsNPCManager.Get.SpwanQuestNPC(info.QuestData.ReqNpcId, info.m_QuestId);
                }
            }

            UpdateQuestState();
        }

        /// <summary>
        /// Resyncs incomplete give-item steps with the current inventory and rebuilds each quest's
        /// summed ProgressValue. The summary and the UI quest list are refreshed only when some
        /// step value actually changed.
        /// </summary>
        public void UpdateStepTypeGiveItem()
        {
            bool IsChangeData = false;
            IDictionaryEnumerator iter = QuestInfoDict.GetEnumerator();
            while (iter.MoveNext())
            {
                var isChangeSteptypeGiveItem = false;
                var info = iter.Value as CDQuestInfo;

                // The quest total is rebuilt from scratch as the sum of all step values, including
                // completed steps, whose ProgressValue was set to their target when loaded.
                // CompleteValue is left untouched here.
                info.ProgressValue = 0;

                for (int i = 0; i < info.QuestStepInfoList.Count; i++)
                {
                    CDQuestStepInfo stepInfo = info.QuestStepInfoList[i];
                    if (stepInfo.StepType == (int)Ref_StepType.GIVE_ITEM && stepInfo.IsComplete == false)
                    {
                        var stepData = DBC_QuestStepTable.GetData(stepInfo.StepId);
                        if (stepData != null)
                        {
                            var itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(stepData.Value1);
                            // Quest Value2 필요 재료에 대한 체킹
                            if (itemCount >= stepData.Value2)
                            {
                                // The count is capped at the step target. With a target of 5,
                                // holding 7 items gives 5 and holding 3 gives 3, so surplus items
                                // never push progress past 100%.
                                itemCount = stepData.Value2;
                            }

                            // Step state is written only when the capped count differs from the
                            // stored one, and only that difference marks the quest as changed.
                            if (stepInfo.ProgressValue != itemCount)
                            {
                                isChangeSteptypeGiveItem = true;
                                stepInfo.ProgressValue = itemCount;
                                stepInfo.IsGiveTypeComplete = stepInfo.ProgressValue >= stepData.Value2 ? true : false;
                            }
                        }
                    }

                    // This runs for every step, changed or not, so the quest total is always fully
                    // recomputed.
                    info.ProgressValue += stepInfo.ProgressValue;
                }

                // Completability is re-evaluated only for quests that changed. A quest can
                // complete when every incomplete step is a give-item step whose items are already
                // held. Any other incomplete step type blocks completion.
                if (isChangeSteptypeGiveItem == true)
                {
                    IsChangeData = true;
                    info.IsEnableComplete = true;
                    for (int i = 0; i < info.QuestStepInfoList.Count; i++)
                    {
                        if (info.QuestStepInfoList[i].IsComplete == false)
                        {
                            var data = DBC_QuestStepTable.GetData(info.QuestStepInfoList[i].StepId);
                            if (data.StepType == Ref_StepType.GIVE_ITEM)
                            {
                                if (info.QuestStepInfoList[i].IsGiveTypeComplete == false)
                                {
                                    info.IsEnableComplete = false;
                                }
                            }
                            else
                            {
                                info.IsEnableComplete = false;
                            }
                        }
                    }
                }
            }

            // The summary and the UI refresh run at most once per call, even when several quests
            // changed.
            if (IsChangeData == true)
            {
                UpdateQuestState();
                RsUIMode.WindowRoomQuest.UpdateQuestList();
            }
        }


        /// <summary>
        /// Removing an id that is not present does nothing to the map, but the summary is still
        /// recomputed.
        /// </summary>
        public void RemoveQuest(int QuestID)
        {
            QuestInfoDict.Remove(QuestID);
            UpdateQuestState();
        }

        /// <summary>
        /// Returns null when the quest is not in progress. The lookup is the same as GetQuestInfo.
        /// </summary>
        public CDQuestInfo GetProgressQuestInfo(int QuestID)
        {
            CDQuestInfo info = null;
            QuestInfoDict.TryGetValue(QuestID, out info);
            return info;
        }

        public CDQuestInfo GetQuestInfo(int QuestID)
        {
            CDQuestInfo info = null;
            QuestInfoDict.TryGetValue(QuestID, out info);
            return info;
        }

        /// <summary>
        /// Rebuilds every summary value from the current map. It resets all flags first, so the
        /// result never depends on the previous state.
        /// </summary>
        public void UpdateQuestState()
        {
            IsTagNew = false;
            IsTagClear = false;
            IsVisibleCount = false;

            // The MinValue sentinel means no upcoming deadline. It stays that way when no quest
            // has a future end time and is then passed to InitTimer as it is.
            DateTime dTime = RsTimeSystem.MinValue;
            IDictionaryEnumerator iter = QuestInfoDict.GetEnumerator();
            while (iter.MoveNext())
            {
                var pos = iter.Value as CDQuestInfo;
                if (pos.IsEnableComplete == true)
                {
                    IsTagClear = true;
                }

                if (pos.IsNew == true)
                {
                    IsTagNew = true;
                }

                // Only quests with an end time count toward the deadline, and the string must
                // parse with Convert.ToDateTime. Parsing fails with an exception otherwise.
                if (pos.QuestData.LimitTimeEnd.Length != 0)
                {
                    // 기간 종료일 === best date
                    var bestDate = Convert.ToDateTime(pos.QuestData.LimitTimeEnd);
                    // Picks the earliest end time that is still after the last server time. With
                    // one quest already ended and two ending at later times T1 < T2, dTime ends up
                    // as T1.
                    if (bestDate > RsNetwork.PacketRecvServerTime)
                    {
                        if (dTime == RsTimeSystem.MinValue || bestDate < dTime)
                        {
                            dTime = bestDate;
                        }
                    }
                }
            }

            // The clear tag takes priority: when both apply, only the clear tag stays set.
            if (true == IsTagNew && true == IsTagClear)
            {
                IsTagNew = false;
            }

            // With no quests at all, both tags are false, so the count is visible and shows zero.
            IsVisibleCount = (false == IsTagNew && false == IsTagClear);

            ProgressQuestCount = QuestInfoDict.Count;

            // Passes the last known server time and the nearest deadline to the base timer.
            InitTimer(RsNetwork.PacketRecvServerTime, dTime);
        }

        /// <summary>
        /// Marks the quest as read but does not call UpdateQuestState, so IsTagNew keeps its old
        /// value until the next recompute.
        /// </summary>
        public void ReadQuest(int QuestID)
        {
            CDQuestInfo questInfo = GetQuestInfo(QuestID);

            questInfo.IsNew = false;
        }
    }

    /// <summary>
    /// One quest's state. The progress totals, the completable flag and the step list are rebuilt
    /// by each SetByDB call.
    /// </summary>
    public class CDQuestInfo : EZData.Context
    {
        public int m_QuestId;
        /// <summary>
        /// Set from the server read state (0 means unread). UpdateQuestState and the NPC spawn
        /// check read it.
        /// </summary>
        public bool IsNew;

        public bool IsEnableComplete;

        /// <summary>
        /// CompleteValue is the sum of step targets and ProgressValue the sum of step progress, and
        /// their ratio is GetProgressValue.
        /// </summary>
        public int CompleteValue;
        public int ProgressValue;

        /// <summary>
        /// Filled only when the quest is inside its time window at load time. endLimitTime is then
        /// the remaining seconds, and 0 otherwise.
        /// </summary>
        public DateTime endDateTime;
        public long endLimitTime;

        #region Property

        private DBC_QuestInfoTable m_QuestInfoData;
        /// <summary>
        /// Loads the table row on first access and caches it. A lookup that returns null is retried
        /// on the next access, but once found it stays cached even if m_QuestId changes later.
        /// </summary>
        public DBC_QuestInfoTable QuestData
        {
            get
            {
                if(m_QuestInfoData == null)
                {
                    if (m_QuestId == 0) RsDebug.LogError("CDQuestInfo.Quest_ID is Empty!");
                    m_QuestInfoData = DBC_QuestInfoTable.GetData(m_QuestId);
                    if (m_QuestInfoData == null) RsDebug.LogError("DBC_QuestInfoTable.GetData({0}) is Null!", m_QuestId);
                }

                return m_QuestInfoData;
            }
        }

        public List<CDQuestStepInfo> QuestStepInfoList = new List<CDQuestStepInfo>();
        #endregion

        /// <summary>
        /// Rebuilds the quest from a database record. The quest is completable only if every step
        /// is already complete.
        /// </summary>
        public void SetByDB(RsDBQuestInfo dbQuestInfo)
        {
            RsNetFunction.CopyTo(this, dbQuestInfo);

            ProgressValue = 0;
            CompleteValue = 0;
            QuestStepInfoList.Clear();

            // Starts as true so that a quest with no steps counts as completable. Each incomplete
            // step then clears it.
            IsEnableComplete = true;

            IDictionaryEnumerator iter = dbQuestInfo.StepInfoDict.GetEnumerator();
            while (iter.MoveNext())
            {
                var pos = iter.Value as RsDBQuestStepInfo;
                var key = (int)iter.Key;

                CDQuestStepInfo info = new CDQuestStepInfo();

                info.SetByDB(pos);

                QuestStepInfoList.Add(info);

                if (info.IsComplete == false)
                {
                    IsEnableComplete = false;
                }

                // The step table is looked up by the dictionary key, not by the step's copied
                // StepId. Steps missing from the table add nothing to either total.
                var stepTable = DBC_QuestStepTable.GetData(key);
                if (stepTable != null)
                {
                    if (info.IsComplete == true)
                    {
                        ProgressValue += stepTable.Value2;
                        CompleteValue += stepTable.Value2;
                    }
                    else
                    {
                        ProgressValue += info.ProgressValue;
                        // Incomplete steps with a target of 0 add 1 to CompleteValue so the
                        // denominator is not zero. For example, a completed step with target 3
                        // plus a step at 2 of 5 gives 5 / 8 = 0.625.
                        CompleteValue += stepTable.Value2 == 0 ? 1 : stepTable.Value2;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the quest from a server UserQuest. m_QuestId is assigned first because
        /// QuestData below looks up the table by that id.
        /// </summary>
        public void SetByDB(UserQuest QuestInfoVO)
        {
            m_QuestId = QuestInfoVO.questId;
            if (QuestInfoVO.readState == 0)
            {
                IsNew = true;
            }
            else
            {
                IsNew = false;
            }

            // 초기화
            ProgressValue = 0;
            CompleteValue = 0;
            QuestStepInfoList.Clear();

            // The remaining time is reset on every load, but endDateTime keeps its old value when
            // the quest is outside its window.
            endLimitTime = 0;

            // Both limit strings must be non-empty for the window check to run. A quest with only
            // an end time gets no endLimitTime here, although UpdateQuestState still uses that end
            // time.
            if (QuestData.LimitTimeStart != string.Empty &&
                QuestData.LimitTimeEnd != string.Empty)
            {
                var startDate = Convert.ToDateTime(QuestData.LimitTimeStart);
                var endDate = Convert.ToDateTime(QuestData.LimitTimeEnd);

                // Both bounds are strict, so a server time exactly at the start or the end counts
                // as outside the window.
                if (RsNetwork.PacketRecvServerTime > startDate &&
                    RsNetwork.PacketRecvServerTime < endDate)
                {
                    endDateTime = endDate;

                    // The cast drops the fractional part: 90.7 seconds remaining is stored as 90.
                    endLimitTime = (long)(endDate - RsNetwork.PacketRecvServerTime).TotalSeconds;
                }
            }

            IsEnableComplete = true;

            for (int i = 0; i < QuestInfoVO.userQuestSteps.Count; ++i)
            {
                var pos = QuestInfoVO.userQuestSteps[i];
                // Entries with step id 0 are skipped entirely and affect neither the list nor the
                // totals.
                if (pos.stepId == 0)
                    continue;

                var info = new CDQuestStepInfo();
                info.SetByDB(pos);

                QuestStepInfoList.Add(info);

                // A give-item step counts as done when the server marks it complete (state 1) or
                // when the inventory already holds enough items. Any other step type needs state
                // 1.
                if (info.StepData.StepType == Ref_StepType.GIVE_ITEM)
                {
                    if (pos.state != 1) // Quest Step 완료 체크
                    {
                        if (info.IsGiveTypeComplete == false)
                        {
                            IsEnableComplete = false;
                        }
                    }
                }
                else
                {
                    if (pos.state != 1)
                    {
                        IsEnableComplete = false;
                    }
                }

                var stepTable = DBC_QuestStepTable.GetData(pos.stepId);
                if (stepTable != null)
                {
                    // Give Type 퀘스트가 달성한 경우 ProgressValue 도 업데이트 해줘야 화면에서 제대로 보임
                    if (info.IsComplete == true ||
                        (stepTable.StepType == Ref_StepType.GIVE_ITEM && info.IsGiveTypeComplete == true))
                    {
                        // The step's own value is overwritten with the target too, so
                        // UpdateStepTypeGiveItem, which sums step values, gets the same quest
                        // total as this loop.
                        info.ProgressValue = stepTable.Value2;

                        ProgressValue += stepTable.Value2;
                        CompleteValue += stepTable.Value2;
                    }
                    else
                    {
                        ProgressValue += info.ProgressValue;
                        // Same divide-by-zero guard as the database overload: an incomplete step
                        // with a target of 0 adds 1.
                        CompleteValue += stepTable.Value2 == 0 ? 1 : stepTable.Value2;
                    }
                }
            }
        }

        /// <summary>
        /// Returns ProgressValue / CompleteValue, for example 5 / 8 = 0.625, or 0 when
        /// CompleteValue is 0, such as when no steps were found in the table.
        /// </summary>
        public float GetProgressValue()
        {
            return ((CompleteValue != 0) ? (float)ProgressValue / (float)CompleteValue : 0f);
        }
    }

    /// <summary>
    /// One quest step's state: its progress, its completion flags and the price to skip the rest of
    /// the step.
    /// </summary>
    public class CDQuestStepInfo : EZData.Context
    {
        public int StepId;
        public int StepType;
        public int ProgressValue;
        public bool IsComplete;
        /// <summary>
        /// True when the inventory covers a give-item step's target even though the server has not
        /// marked the step complete. The methods here only set it for steps that are not complete.
        /// </summary>
        public bool IsGiveTypeComplete;
        public int PassPriceValue;

        #region Property

        private DBC_QuestStepTable m_QuestStepData;

        /// <summary>
        /// Loaded and cached the same way as CDQuestInfo.QuestData, but keyed by StepId.
        /// </summary>
        public DBC_QuestStepTable StepData
        {
            get
            {
                if(m_QuestStepData == null)
                {
                    if (StepId == 0) RsDebug.LogError("CDQuestStepInfo.StepId is Empty!");
                    m_QuestStepData = DBC_QuestStepTable.GetData(StepId);
                    if (m_QuestStepData == null) RsDebug.LogError("CDQuestStepInfo.GetData({0}) is Null!", StepId);
                }

                return m_QuestStepData;
            }
        }
        #endregion

        /// <summary>
        /// The skip price is computed from the copied progress before the give-item completion
        /// check below.
        /// </summary>
        public void SetByDB(RsDBQuestStepInfo dbQuestStepInfo)
        {
            RsNetFunction.CopyTo(this, dbQuestStepInfo);

            var questStepData = DBC_QuestStepTable.GetData(StepId);
            // A fixed price is used as it is. Otherwise the price scales with the fraction still
            // missing and is rounded up: with a base price of 100, a target of 4 and progress 1,
            // the ratio is 0.75 and the price is 75.
            if (questStepData.PassValueFixed == true)
            {
                PassPriceValue = questStepData.PassPriceValue;
            }
            else
            {
                var ratio = 1f - ((float)ProgressValue / (float)questStepData.Value2);
                var val = (float)questStepData.PassPriceValue * ratio;
                PassPriceValue = (int)Math.Ceiling(val);
            }

            // Progress at or above the target marks a give-item step complete, but an already
            // complete step is never reset to incomplete here.
            if (questStepData.StepType == Ref_StepType.GIVE_ITEM)
            {
                if (IsComplete == false)
                {
                    IsComplete = (ProgressValue >= questStepData.Value2);
                }
            }
        }

        /// <summary>
        /// Rebuilds the step from a server UserQuestStep. For incomplete give-item steps, the
        /// inventory overrides the server's progress value.
        /// </summary>
        public void SetByDB(UserQuestStep userQuestStep)
        {
            StepId = userQuestStep.stepId;
            StepType = userQuestStep.stepType;
            ProgressValue = (int)userQuestStep.val;
            IsComplete = (userQuestStep.state == 1 ? true : false); // 1 이면 해당 퀘스트 Step이 완료됨

            var questStepData = DBC_QuestStepTable.GetData(StepId);
            // When the step is not in the table, the method returns early, leaving
            // IsGiveTypeComplete and PassPriceValue as they were.
            if (questStepData == null)
            {
                RsDebug.LogError(string.Format("CDQuest::SetByDB DBC_QuestStepTable.GetData(StepId={0})  Failed!!!", StepId.ToString()));
                return;
            }

            if (questStepData.StepType == Ref_StepType.GIVE_ITEM)
            {
                if (IsComplete == false)
                {
                    // 재료 아이템 수와 퀘스트 현황 비교할 진행 값과 ItemCount가 다르면 갱신해 줘야함
                    ProgressValue = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(questStepData.Value1);
                    // The inventory count is capped at the target, and reaching the target sets
                    // IsGiveTypeComplete. Holding 12 of a target of 10 stores progress 10.
                    if (ProgressValue >= questStepData.Value2)
                    {
                        IsGiveTypeComplete = true;
                        ProgressValue = questStepData.Value2;
                    }
                    else
                    {
                        IsGiveTypeComplete = false;
                    }
                }
            }

            // The price is computed after the inventory cap, so a give-item step whose items are
            // all held gets a ratio of 0 and a price of 0. With a base price of 50, a target of 10
            // and 4 items held, the price is ceil(50 × 0.6) = 30.
            if (questStepData.PassValueFixed == true)
            {
                PassPriceValue = questStepData.PassPriceValue;
            }
            else
            {
                var ratio = 1f - ((float) ProgressValue / (float) questStepData.Value2);
                var val = (float) questStepData.PassPriceValue*ratio;
                PassPriceValue = (int) Math.Ceiling(val);
            }
        }

        /// <summary>
        /// Recomputes the price from the current ProgressValue without storing it. It reflects
        /// progress changed later by UpdateStepTypeGiveItem, which the stored PassPriceValue field
        /// does not.
        /// </summary>
        public int GetPassPriceValue()
        {
            // This local variable shadows the field of the same name, so the field is not updated.
            int PassPriceValue = 0;

            var questStepData = DBC_QuestStepTable.GetData(StepId);
            if (questStepData.PassValueFixed == true)
            {
                PassPriceValue = questStepData.PassPriceValue;
            }
            else
            {
                var ratio = 1f - ((float)ProgressValue / (float)questStepData.Value2);
                var val = (float)questStepData.PassPriceValue * ratio;
                PassPriceValue = (int)Math.Ceiling(val);
            }

            return PassPriceValue;
        }
    }


    /// <summary>
    /// Display values for a quest cut-scene: three NPC slots, six emotion strings and whether the
    /// player's avatar is shown.
    /// </summary>
    public class CDQuestCutScene : EZData.Context
    {
        /// <summary>
        /// Creates the shared instance on first access. The constructor is public, so instances
        /// made with new are separate from this one.
        /// </summary>
        public static CDQuestCutScene Get
        {
            get { return (m_instance == null) ? m_instance = new CDQuestCutScene() : m_instance; }
        }
        static CDQuestCutScene m_instance = null;
        /// <summary>
        /// The NPC slots are created here so that Init and bindings can use them right after
        /// construction.
        /// </summary>
        public CDQuestCutScene()
        {
            Npc0 = new CDQuestCutSceneNpc();
            Npc1 = new CDQuestCutSceneNpc();
            Npc2 = new CDQuestCutSceneNpc();
        }
        public CDQuestCutSceneNpc Npc0;
        public CDQuestCutSceneNpc Npc1;
        public CDQuestCutSceneNpc Npc2;

        #region Property

        private readonly EZData.Property<bool> _privateIsShowMyAvataProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowMyAvataProperty
        {
            get { return this._privateIsShowMyAvataProperty; }
        }
        public bool IsShowMyAvata
        {
            get { return this.IsShowMyAvataProperty.GetValue(); }
            set { this.IsShowMyAvataProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion0Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion0Property
        {
            get { return this._privateEmotion0Property; }
        }
        public string Emotion0
        {
            get { return this.Emotion0Property.GetValue(); }
            set { this.Emotion0Property.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion1Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion1Property
        {
            get { return this._privateEmotion1Property; }
        }
        public string Emotion1
        {
            get { return this.Emotion1Property.GetValue(); }
            set { this.Emotion1Property.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion2Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion2Property
        {
            get { return this._privateEmotion2Property; }
        }
        public string Emotion2
        {
            get { return this.Emotion2Property.GetValue(); }
            set { this.Emotion2Property.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion3Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion3Property
        {
            get { return this._privateEmotion3Property; }
        }
        public string Emotion3
        {
            get { return this.Emotion3Property.GetValue(); }
            set { this.Emotion3Property.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion4Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion4Property
        {
            get { return this._privateEmotion4Property; }
        }
        public string Emotion4
        {
            get { return this.Emotion4Property.GetValue(); }
            set { this.Emotion4Property.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateEmotion5Property = new EZData.Property<string>();
        public EZData.Property<string> Emotion5Property
        {
            get { return this._privateEmotion5Property; }
        }
        public string Emotion5
        {
            get { return this.Emotion5Property.GetValue(); }
            set { this.Emotion5Property.SetValue(value); }
        }
        #endregion

        /// <summary>
        /// Resets only the emotions and the NPC visibility. The NPC names and dialogue and
        /// IsShowMyAvata keep their values.
        /// </summary>
        public void Init()
        {
            Emotion0 = string.Empty;
            Emotion1 = string.Empty;
            Emotion2 = string.Empty;
            Emotion3 = string.Empty;
            Emotion4 = string.Empty;
            Emotion5 = string.Empty;

            Npc0.IsVisible = false;
            Npc1.IsVisible = false;
            Npc2.IsVisible = false;
        }
    }

    /// <summary>
    /// One speaking NPC in the cut-scene: its name, its dialogue line and its visibility, each held
    /// in an EZData.Property.
    /// </summary>
    public class CDQuestCutSceneNpc : EZData.Context
    {
        #region Property

        private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
        public EZData.Property<string> NameProperty
        {
            get { return this._privateNameProperty; }
        }
        public string Name
        {
            get { return this.NameProperty.GetValue(); }
            set { this.NameProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateDialogueProperty = new EZData.Property<string>();
        public EZData.Property<string> DialogueProperty
        {
            get { return this._privateDialogueProperty; }
        }
        public string Dialogue
        {
            get { return this.DialogueProperty.GetValue(); }
            set { this.DialogueProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsVisibleProperty
        {
            get { return this._privateIsVisibleProperty; }
        }
        public bool IsVisible
        {
            get { return this.IsVisibleProperty.GetValue(); }
            set { this.IsVisibleProperty.SetValue(value); }
        }
        #endregion
    }
}
