/*
 * Tracks one quest step's progress against its table row. UpdateStepInfo folds an event or the
 * user's current state into ProgressValue and sets IsComplete once it reaches Value2. GetPassPrice
 * prices skipping whatever remains. RsDBQuestInfo and RsDBQuest read the two completion flags.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// 진행 중인 퀘스트 단계 하나(로컬 서버 데이터): 표(DBC_QuestStepTable)의 목표 Value1(대상), Value2(수량)를 향한 진행값.
    /// </summary>
    [Version(1)]
    public class RsDBQuestStepInfo : RsDBVersion, ICloneable
    {
        public int StepId;
        /// <summary>
        /// An int copy of the table's type; the logic here reads dbcQuestStepData.StepType instead.
        /// </summary>
        public int StepType;
        public int ProgressValue;
        public bool IsComplete;
        public bool IsGiveTypeComplete;

        protected DBC_QuestStepTable mDbcQuestStepData;

        public DBC_QuestStepTable dbcQuestStepData
        {
            get
            {
                // Reloads when nothing is cached or StepId no longer matches the cached row, so a
                // deserialized or reassigned step picks up its row on first use.
                if (mDbcQuestStepData == null || mDbcQuestStepData.StepId != StepId)
                    mDbcQuestStepData = DBC_QuestStepTable.GetData(StepId, true);
                return mDbcQuestStepData;
            }
        }

        public RsDBQuestStepInfo()
        {
        }

        /// <summary>
        /// 지금 상태를 읽는 단계(레벨, 꾸미기 점수, 보유/배치 수, 구역, 건네줄 아이템)는 만들 때 바로 계산하고,
        /// 횟수를 세는 단계는 0에서 시작한다.
        /// </summary>
        public RsDBQuestStepInfo(int stepId, RsDBUser dbUser)
        {
            StepId = stepId;
            StepType = (int)dbcQuestStepData.StepType;
            switch (dbcQuestStepData.StepType)
            {
                case Ref_StepType.PUT_ITEM:
                case Ref_StepType.HAVE_ITEM:
                case Ref_StepType.GIVE_ITEM:
                case Ref_StepType.LEVELUP:
                case Ref_StepType.DECOPOINT:
                case Ref_StepType.TOTALDECOPOINT:
                case Ref_StepType.EXPAND_ZONE:
                    // Key 0 skips the target check. A step whose current value is 0 stays
                    // incomplete even when Value2 is 0, because an unchanged value returns before
                    // the completion test. Example: LEVELUP with Value2 5 and user level 7 starts
                    // complete.
                    UpdateStepInfo(0, 0, dbUser);
                    break;
            }
        }

        public object Clone()
        {
            // Shallow copy; the cached table row is shared by reference.
            return MemberwiseClone();
        }

        /// <summary>
        /// 재화로 단계를 넘기는 값: 고정이 아니면 남은 비율만큼(올림).
        /// </summary>
        public int GetPassPrice()
        {
            DBC_QuestStepTable data = dbcQuestStepData;
            if (data.PassValueFixed || data.Value2 <= 0)
                return data.PassPriceValue;

            // Example: PassPriceValue 100, Value2 4 and progress 1 give ratio 0.75 and price 75;
            // progress 5 gives -25, which is clamped to 0.
            float ratio = 1f - ((float)ProgressValue / (float)data.Value2);
            return Math.Max(0, (int)Math.Ceiling(data.PassPriceValue * ratio));
        }

        /// <summary>
        /// 사건 하나를 반영하고 진행이 바뀌었거나 완료되면 true. key가 0이 아니고 표의 Value1도 0이 아니면 같아야 한다.
        /// </summary>
        public bool UpdateStepInfo(int key, int value, RsDBUser dbUser)
        {
            if (IsComplete)
                return false;

            DBC_QuestStepTable data = dbcQuestStepData;
            // Value1 0 accepts any target, and key 0 matches any Value1.
            if (data.Value1 != 0 && key != 0 && data.Value1 != key)
                return false;

            int oldValue = ProgressValue;
            switch (data.StepType)
            {
                case Ref_StepType.BUY_NPC_ITEM:
                case Ref_StepType.CHANGE_CHAR:
                case Ref_StepType.REQUEST_FINISH:
                case Ref_StepType.REQUEST_FINISH_FRIEND:
                case Ref_StepType.REQUEST_ASK:
                    // Counting types add one per call and ignore value.
                    ProgressValue++;
                    break;
                case Ref_StepType.PUT_ITEM:
                    ProgressValue = dbUser.Home.GetFieldItemCount(data.Value1);
                    break;
                case Ref_StepType.HAVE_ITEM:
                    ProgressValue = dbUser.Inventory.GetItemCount(data.Value1, dbUser);
                    break;
                case Ref_StepType.GIVE_ITEM:
                    // Capped at Value2 and never sets IsComplete, which is excluded below, so the
                    // quest can finish on IsGiveTypeComplete while the items stay until
                    // QuestComplete takes them.
                    ProgressValue = Math.Min(data.Value2, dbUser.Inventory.GetItemCount(data.Value1, dbUser));
                    IsGiveTypeComplete = ProgressValue >= data.Value2;
                    break;
                case Ref_StepType.LEVELUP:
                    ProgressValue = dbUser.LevelInfo.UserLevel;
                    break;
                case Ref_StepType.DECOPOINT:
                case Ref_StepType.TOTALDECOPOINT:
                    // Both types read the same DecoPoint.
                    ProgressValue = dbUser.Profile.DecoPoint;
                    break;
                case Ref_StepType.EXPAND_ZONE:
                    if (dbUser.Home.IsCheckZoneOpen(data.Value1))
                        ProgressValue = Math.Max(1, data.Value2);
                    break;
                // Cutscene steps never change here; only StepComplete finishes them.
                case Ref_StepType.SHOW_CUTSCENE:
                    break;
                default:
                    ProgressValue += value;
                    break;
            }

            // Unchanged progress reports no change, even for GIVE_ITEM.
            if (ProgressValue == oldValue)
                return false;

            // Progress can fall later, as with HAVE_ITEM after items are spent, but IsComplete
            // stays set and the early return above blocks further updates.
            if (data.StepType != Ref_StepType.GIVE_ITEM && ProgressValue >= data.Value2)
                IsComplete = true;
            return true;
        }
    }
}
