/*
 * Holds the steps of one in-progress quest and whether all of them are done. The building
 * constructor creates one RsDBQuestStepInfo for each matching row of the step table, then sets the
 * end time and the completion flag. StepComplete and RsDBQuest.CheckQuest keep IsEnableComplete
 * current afterwards.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// 진행 중인 퀘스트 하나(로컬 서버 데이터): 단계들(StepId 키)과 새 퀘스트 표시, 완료 가능 여부.
    /// </summary>
    [Version(1)]
    public class RsDBQuestInfo : RsDBVersion, ICloneable
    {
        public int m_QuestId;
        public bool IsNew = true;
        public bool IsEnableComplete;
        /// <summary>
        /// Stays DateTime.MaxValue unless the quest uses a period with a LimitTimeEnd.
        /// </summary>
        public DateTime endDateTime = DateTime.MaxValue;
        public Dictionary<int, RsDBQuestStepInfo> StepInfoDict = new Dictionary<int, RsDBQuestStepInfo>();

        /// <summary>
        /// Leaves StepInfoDict empty and IsNew true.
        /// </summary>
        public RsDBQuestInfo()
        {
        }

        public RsDBQuestInfo(int questId, RsDBUser dbUser)
        {
            m_QuestId = questId;

            foreach (DBC_QuestStepTable stepData in DBC_QuestStepTable.GetAll())
            {
                // The whole step table is scanned; a repeated StepId keeps the first row. Each
                // step constructor may already read the user's current state.
                if (stepData.QuestId == questId && !StepInfoDict.ContainsKey(stepData.StepId))
                    StepInfoDict.Add(stepData.StepId, new RsDBQuestStepInfo(stepData.StepId, dbUser));
            }

            DBC_QuestInfoTable questData = DBC_QuestInfoTable.GetData(questId, false);
            if (questData != null && questData.UsePeriod && !string.IsNullOrEmpty(questData.LimitTimeEnd))
                endDateTime = Convert.ToDateTime(questData.LimitTimeEnd);

            // Run now so that a quest whose state steps are already met, or that has no steps, is
            // completable from the start.
            CheckEnableComplete();
        }

        public object Clone()
        {
            RsDBQuestInfo clone = (RsDBQuestInfo)MemberwiseClone();
            clone.StepInfoDict = new Dictionary<int, RsDBQuestStepInfo>();
            foreach (KeyValuePair<int, RsDBQuestStepInfo> pair in StepInfoDict)
                clone.StepInfoDict.Add(pair.Key, (RsDBQuestStepInfo)pair.Value.Clone());
            return clone;
        }

        /// <summary>
        /// 모든 단계가 끝났으면(건네줄 아이템 단계는 아이템이 다 모였으면) 완료할 수 있다.
        /// </summary>
        public void CheckEnableComplete()
        {
            // Starts true and is cleared by any step that is neither complete nor give-complete;
            // with no steps it stays true.
            IsEnableComplete = true;
            foreach (RsDBQuestStepInfo step in StepInfoDict.Values)
            {
                if (!step.IsComplete && !step.IsGiveTypeComplete)
                    IsEnableComplete = false;
            }
        }

        public void StepComplete(int stepId)
        {
            RsDBQuestStepInfo step;
            if (StepInfoDict.TryGetValue(stepId, out step))
            {
                step.IsComplete = true;
                if (step.dbcQuestStepData != null)
                    step.ProgressValue = Math.Max(step.ProgressValue, step.dbcQuestStepData.Value2);
            }
            // Runs even when stepId is unknown.
            CheckEnableComplete();
        }
    }
}
