/*
 * Holds one achievement step's ID, progress and completion flag, copied from a DB step record or
 * set directly by CDAchievementInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDAchievementStepInfo : EZData.Context
    {
        public int StepId;
        public float ProgressValue;
        public bool IsComplete;

        public void SetByDB(RsDBAchieveStepInfo dbAchievementStepInfo)
        {
            RsNetFunction.CopyTo(this, dbAchievementStepInfo);
        }
    }
}
