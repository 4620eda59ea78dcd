/*
 * Keeps one user's quest state as two sets: quests in progress keyed by quest id, and the ids of
 * finished quests. A quest opens through FindEnableQuest when it is in neither set and
 * IsEnableQuest passes; QuestAdd then builds its steps from the step table. User actions feed
 * CheckQuest, which hands each event to the matching RsDBQuestStepInfo objects and refreshes
 * completion on RsDBQuestInfo. QuestComplete moves a quest to the finished list. Prerequisites
 * read that list, so a later FindEnableQuest can open follow-up quests.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// 유저의 퀘스트(로컬 서버 데이터): 진행 중인 퀘스트와 끝낸 퀘스트. 조건(앞 퀘스트, 레벨, NPC 호감도, 기간)을
    /// 채운 퀘스트를 열고, 유저 행동(단계 종류)마다 진행 중인 단계를 갱신한다. 바뀐 퀘스트는 응답의 ChangeQuestDict로 간다.
    /// </summary>
    [Version(1)]
    public class RsDBQuest : RsDBVersion, ICloneable
    {
        public Dictionary<int, RsDBQuestInfo> QuestInfoProgressDict = new Dictionary<int, RsDBQuestInfo>();
        public List<int> QuestCompleteList = new List<int>();

        public object Clone()
        {
            // Deep copy: each in-progress quest is cloned, which also clones its steps, and the
            // finished list is copied, so changes to the clone leave this object untouched.
            RsDBQuest clone = (RsDBQuest)MemberwiseClone();
            clone.QuestInfoProgressDict = new Dictionary<int, RsDBQuestInfo>();
            foreach (KeyValuePair<int, RsDBQuestInfo> pair in QuestInfoProgressDict)
                clone.QuestInfoProgressDict.Add(pair.Key, (RsDBQuestInfo)pair.Value.Clone());
            clone.QuestCompleteList = new List<int>(QuestCompleteList);
            return clone;
        }

        public void InitByServer(RsDBUser dbUser)
        {
            // After the clear the finished list is empty, so only quests with ReqQuestId 0 can
            // pass the prerequisite check in this scan.
            QuestRemoveAll();
            FindEnableQuest(dbUser);
        }

        public void QuestRemoveAll()
        {
            QuestInfoProgressDict.Clear();
            QuestCompleteList.Clear();
        }

        public void FindEnableQuest(RsDBUser dbUser)
        {
            Dictionary<int, RsDBQuestInfo> changeQuestDict;
            // Same scan, with the dictionary of opened quests discarded.
            FindEnableQuest(dbUser, out changeQuestDict);
        }

        /// <summary>
        /// 아직 열리지도 끝나지도 않았고 조건을 채운 퀘스트를 모두 연다. 연 퀘스트를 changeQuestDict에 담는다.
        /// </summary>
        public void FindEnableQuest(RsDBUser dbUser, out Dictionary<int, RsDBQuestInfo> changeQuestDict)
        {
            changeQuestDict = new Dictionary<int, RsDBQuestInfo>();

            foreach (DBC_QuestInfoTable data in DBC_QuestInfoTable.GetAll())
            {
                // Opening a quest never adds to QuestCompleteList, so one pass is enough; a quest
                // needing another finished cannot open in the same pass that opens its
                // predecessor.
                if (QuestInfoProgressDict.ContainsKey(data.QuestId) || QuestCompleteList.Contains(data.QuestId))
                    continue;

                if (!IsEnableQuest(data, dbUser))
                    continue;

                RsDBQuestInfo info = QuestAdd(data.QuestId, dbUser);
                if (info != null)
                    changeQuestDict[data.QuestId] = info;
            }
        }

        private bool IsEnableQuest(DBC_QuestInfoTable data, RsDBUser dbUser)
        {
            // 0 means no prerequisite; otherwise the earlier quest must be finished, not merely in
            // progress.
            if (data.ReqQuestId != 0 && !QuestCompleteList.Contains(data.ReqQuestId))
                return false;

            int level = dbUser.LevelInfo.UserLevel;
            // A bound of 0 or less means no bound. Example: ReqMinLv 5 and ReqMaxLv 10 admit
            // levels 5 through 10, while levels 4 and 11 fail.
            if (data.ReqMinLv > 0 && level < data.ReqMinLv)
                return false;
            if (data.ReqMaxLv > 0 && level > data.ReqMaxLv)
                return false;

            // Friendship is checked only when an NPC is named and at least one bound is set; the
            // minimum is then compared even when it is 0, while a maximum of 0 means no maximum.
            if (data.ReqNpcId != 0 && (data.ReqNpcGFMinLv > 0 || data.ReqNpcGFMaxLv > 0))
            {
                int gfLevel = dbUser.GFInfo.GetGFLevelByNPCId(data.ReqNpcId);
                if (gfLevel < data.ReqNpcGFMinLv || (data.ReqNpcGFMaxLv > 0 && gfLevel > data.ReqNpcGFMaxLv))
                    return false;
            }

            if (data.UsePeriod)
            {
                // An empty string leaves that side open. Convert.ToDateTime parses with the
                // current culture and throws FormatException on text it cannot read; the start
                // must not be after now and the end must not be before now.
                DateTime now = RsTimeSystem.Now;
                if (!string.IsNullOrEmpty(data.LimitTimeStart) && Convert.ToDateTime(data.LimitTimeStart) > now)
                    return false;
                if (!string.IsNullOrEmpty(data.LimitTimeEnd) && Convert.ToDateTime(data.LimitTimeEnd) < now)
                    return false;
            }
            return true;
        }

        public RsDBQuestInfo QuestAdd(int questId, RsDBUser dbUser)
        {
            // Unknown quest ids return null, and FindEnableQuest then leaves them out of
            // changeQuestDict.
            if (DBC_QuestInfoTable.GetData(questId, true) == null)
                return null;

            // Adding a finished quest again reopens it, and an existing in-progress entry is
            // replaced, losing its progress.
            QuestCompleteList.Remove(questId);
            RsDBQuestInfo info = new RsDBQuestInfo(questId, dbUser);
            QuestInfoProgressDict[questId] = info;
            return info;
        }

        /// <summary>
        /// 퀘스트를 끝낸 목록으로 옮긴다. 넘기지 않은 '건네주기' 단계의 아이템은 이때 가져간다.
        /// </summary>
        public bool QuestComplete(int questId, ref RsDBUser dbUser)
        {
            RsDBQuestInfo info;
            // IsEnableComplete is not consulted here; the caller decides whether the quest may
            // finish. Returns false only when the quest is not in progress.
            if (!QuestInfoProgressDict.TryGetValue(questId, out info))
                return false;

            foreach (RsDBQuestStepInfo step in info.StepInfoDict.Values)
            {
                DBC_QuestStepTable stepData = step.dbcQuestStepData;
                // Only unfinished give-item steps take items. UpdateStepInfo never sets IsComplete
                // for this type, so a step skipped here was marked through StepComplete. Value1 is
                // the item and Value2 the count removed.
                if (stepData == null || stepData.StepType != Ref_StepType.GIVE_ITEM || step.IsComplete)
                    continue;

                // Unique items go through RemoveUniqItem and stackable ones through SubtractItem,
                // both with the same id and count.
                if (dbUser.Inventory.IsUniqueItem(stepData.Value1))
                    dbUser.Inventory.RemoveUniqItem(stepData.Value1, stepData.Value2);
                else
                    dbUser.Inventory.SubtractItem(stepData.Value1, stepData.Value2);
            }

            QuestInfoProgressDict.Remove(questId);
            // The guard keeps the finished list free of duplicates.
            if (!QuestCompleteList.Contains(questId))
                QuestCompleteList.Add(questId);
            return true;
        }

        public bool GetQuestStepInfo(int questId, int stepId, out RsDBQuestStepInfo stepInfo)
        {
            stepInfo = null;
            RsDBQuestInfo info;
            // False when the quest is not in progress or has no such step; stepInfo is null in
            // both cases.
            return QuestInfoProgressDict.TryGetValue(questId, out info) && info.StepInfoDict.TryGetValue(stepId, out stepInfo);
        }

        /// <summary>
        /// 그 종류의 끝나지 않은 단계들: 단계 ID -> 퀘스트 ID.
        /// </summary>
        public Dictionary<int, int> GetStepTypeDict(Ref_StepType stepType)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            foreach (RsDBQuestInfo info in QuestInfoProgressDict.Values)
            {
                foreach (RsDBQuestStepInfo step in info.StepInfoDict.Values)
                {
                    if (!step.IsComplete && step.dbcQuestStepData != null && step.dbcQuestStepData.StepType == stepType)
                        dict[step.StepId] = info.m_QuestId;
                }
            }
            // Returns null, not an empty dictionary, when no step matches, so callers must check
            // for null.
            return (dict.Count > 0) ? dict : null;
        }

        public void CheckQuest(out Dictionary<int, RsDBQuestInfo> changeQuestDict, RsDBUser dbUser, params Ref_StepType[] stepTypes)
        {
            // With id 0 and value 0, target matching is skipped and additive steps gain nothing,
            // but counting types such as BUY_NPC_ITEM still rise by one and state-reading types
            // recompute.
            CheckQuest(0, 0, out changeQuestDict, dbUser, stepTypes);
        }

        /// <summary>
        /// 사건(대상 id, 수량)을 그 종류의 진행 중 단계들에 반영한다. 바뀐 퀘스트를 changeQuestDict에 담는다.
        /// </summary>
        public void CheckQuest(int id, int value, out Dictionary<int, RsDBQuestInfo> changeQuestDict, RsDBUser dbUser, params Ref_StepType[] stepTypes)
        {
            changeQuestDict = new Dictionary<int, RsDBQuestInfo>();

            foreach (RsDBQuestInfo info in QuestInfoProgressDict.Values)
            {
                bool changed = false;
                foreach (RsDBQuestStepInfo step in info.StepInfoDict.Values)
                {
                    DBC_QuestStepTable stepData = step.dbcQuestStepData;
                    // An empty stepTypes array matches nothing, so the result stays empty.
                    if (stepData == null || Array.IndexOf(stepTypes, stepData.StepType) < 0)
                        continue;

                    // No break after a change: every matching step of the quest sees the same
                    // event.
                    if (step.UpdateStepInfo(id, value, dbUser))
                        changed = true;
                }

                if (changed)
                {
                    // Completion is re-evaluated only for quests that changed; the others keep
                    // their current flag.
                    info.CheckEnableComplete();
                    changeQuestDict[info.m_QuestId] = info;
                }
            }
        }
    }
}
