/*
 * Wraps one achievement's step with flags for whether it can be claimed and whether its reward was
 * taken. The id-based constructor builds and seeds the step, then copies its completion into
 * IsEnableComplete.
 */
using System;
using ZenteDex.GameData;
namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBAchievementInfo : RsDBVersion, ICloneable
    {
        /// <summary>
        /// MemberwiseClone, with the clone given its own copy of StepInfo.
        /// </summary>
        public object Clone()
        {
            RsDBAchievementInfo clone = (RsDBAchievementInfo)MemberwiseClone();
            clone.StepInfo = (RsDBAchieveStepInfo)StepInfo.Clone();
            return clone;
        }

        public int m_AchievementId;
        public bool alreadyShowObtainUI = false;
        public bool IsEnableComplete;
        public bool RewardComplete;
        public int CompleteValue;
        public int ProgressValue;
        /// <summary>
        /// Non-null by default, so Clone works on instances made with the parameterless
        /// constructor.
        /// </summary>
        public RsDBAchieveStepInfo StepInfo = new RsDBAchieveStepInfo();

        public RsDBAchievementInfo()
        {
        }

        public RsDBAchievementInfo( int AchieveId, RsDBUser dbUser )
        {
            m_AchievementId = AchieveId;
            IsEnableComplete = false;

            StepInfo = new RsDBAchieveStepInfo(AchieveId, dbUser);
            CheckEnableComplete();

        }



        public void CheckEnableComplete()
        {
            IsEnableComplete = (StepInfo.IsComplete);
        }

        /// <summary>
        /// Forces the step complete and marks the achievement claimable, without touching progress
        /// values.
        /// </summary>
        public void StepComplete ( int CompleteStepId )
        {

            IsEnableComplete = true;      

            StepInfo.IsComplete = true;

        }
    }
}
