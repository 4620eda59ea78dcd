/*
 * Holds one achievement's state: its ID, current step, claimable and rewarded flags, and the
 * progress and target values behind a progress ratio. One SetByDB overload reads a local DB record
 * with a nested step record, and the other reads a server UserAchievement with a numeric state.
 * Both zero the values and rebuild the target from the table row's Value2. AchievementData loads
 * and caches that row, logging an error for ID 0 or a missing row, and GetProgressValue divides
 * progress by target.
 */
using UnityEngine;
using System.Collections.Generic;


using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDAchievementInfo : EZData.Context
    {
        #region var

        public int m_AchievementId;
        public CDAchievementStepInfo StepInfo = new CDAchievementStepInfo();
        /// <summary>
        /// CDAchievement counts entries with this flag for the alarm badge and the obtain alarm.
        /// </summary>
        public bool IsEnableComplete;
        public bool alreadyShowObtainUI = false;
        public bool RewardComplete;
        public float CompleteValue;   // 데이터 테이블에서 가져온 Compleate 값의 합 , 최종 Compleate 값
        public float ProgressValue;   // 진행중인 옵션 달성값을 합산한 값 

		/// <summary>
		/// Unix-style stamps filled from periodic events; an end value of 0 means no limit, and
		/// CDAchievement only uses end values above 0.
		/// </summary>
		public long mStartLimitTime = 0;
		public long mEndLimitTime = 0;
		public bool IsUseTimeLimit = false;

        private DBC_AchieveInfoTable m_AchievementInfoData;

        #endregion

        public DBC_AchieveInfoTable AchievementData
        {
            get
            {
                // Only a found row is cached, so a missing row is looked up and logged again on
                // every read.
                if (null == m_AchievementInfoData)
                {
                    if (m_AchievementId == 0)
                    {
                        RsDebug.LogError("CDAchievementInfo.Achievement_ID is 0!");
                    }

                    m_AchievementInfoData = DBC_AchieveInfoTable.GetData(m_AchievementId);

                    if (null == m_AchievementInfoData)
                    {
                        RsDebug.LogError("DBC_AchievementInfoTable.GetData({0}) is Null!", m_AchievementId);
                    }
                }

                return m_AchievementInfoData;
            }
        }
        public void SetByDB(RsDBAchievementInfo dbAchievementInfo)
        {
            RsNetFunction.CopyTo(this, dbAchievementInfo);

            m_AchievementId = dbAchievementInfo.m_AchievementId;
            ProgressValue = 0.0f;
            CompleteValue = 0.0f;
            RewardComplete = dbAchievementInfo.RewardComplete;
            // The entry is claimable only when its step is complete and its reward has not been
            // collected.
            IsEnableComplete = !RewardComplete;
            StepInfo.SetByDB(dbAchievementInfo.StepInfo);

            if (false == dbAchievementInfo.StepInfo.IsComplete)
            {
                IsEnableComplete = false;
            }


            DBC_AchieveInfoTable data = DBC_AchieveInfoTable.GetData(dbAchievementInfo.m_AchievementId);


            if (null != data)
            {
                // A finished step sets both values to Value2, giving a ratio of 1; otherwise
                // progress comes from the step and the target is Value2, or 1 when Value2 is 0;
                // for example, Value2 10 with progress 4 gives 0.4.
                if (StepInfo.IsComplete)
                {
                    ProgressValue += data.Value2;
                    CompleteValue += data.Value2;
                }
                else
                {
                    ProgressValue += StepInfo.ProgressValue;
                    CompleteValue += (data.Value2 == 0 ? 1.0f : data.Value2);
                }
            }

        }

        public void SetByDB(UserAchievement data)
        {
            RsNetFunction.CopyTo(this, data);

			m_AchievementId = data.achieveId;
			ProgressValue = 0.0f;
			CompleteValue = 0.0f;

            StepInfo.StepId = data.progressId;
            StepInfo.ProgressValue = data.progressValue;


            // State 1 marks the entry claimable and not yet rewarded, state 2 marks it rewarded
            // with its step complete, and any other state clears all three flags.
            if(data.state == 1 )
            {
                IsEnableComplete = true;
                RewardComplete = false;
                StepInfo.IsComplete = false;
            }
            else if(data.state == 2 )
            {
                IsEnableComplete = false;
                RewardComplete = true;
                StepInfo.IsComplete = true;
                
            }
			else
			{
				IsEnableComplete = false;
				RewardComplete = false;
				StepInfo.IsComplete = false;
			}

            // Progress is always the raw server value, so with state 2, Value2 5 and progress 5,
            // the ratio is 1.
            ProgressValue = data.progressValue; 
			
			DBC_AchieveInfoTable achieveInfoTable = DBC_AchieveInfoTable.GetData(data.achieveId);
			if (null != achieveInfoTable)
			{
				if (StepInfo.IsComplete)
				{
					CompleteValue += achieveInfoTable.Value2;
				}
				else
				{
					// A zero Value2 becomes 1 here, so the ratio divides by 1 instead of 0 for
					// incomplete steps.
					CompleteValue += (achieveInfoTable.Value2 == 0 ? 1.0f : achieveInfoTable.Value2);
                }
            }

            RsDebug.Log(eRsDebug.ByTed, "[SetByValrinor] ID : {0} / State : {1}", m_AchievementId, data.state);
        }

        /// <summary>
        /// Returns 0 when the target is 0, which happens only when no table row was found.
        /// </summary>
        public float GetProgressValue()
        {
            if (CompleteValue != 0)
                return ProgressValue / CompleteValue;
            else
                return 0;
        }

        public string ToString()
        {
            return string.Format( "CDAchievementInfo : Name={0}, AchieveID ={1}, SortIndex = {6}, IsEnableComplete ={2}, RewardComplete={3}, CompleteValue={4}, ProgressValue={5}" ,  AchievementData.AchieveName , m_AchievementId ,  IsEnableComplete , RewardComplete , CompleteValue , ProgressValue  , AchievementData.SortIndex );
        }
    }
}
