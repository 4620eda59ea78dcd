/*
 * Keeps a user's achievements in two maps, one for those in progress and one for completed ones,
 * plus an index from step type to the ids of in-progress achievements. FindEnableAchievement scans
 * the achievement table and adds each row that is not yet tracked, whose prerequisite is complete
 * and whose time window is open. AchievementAdd creates the entry and indexes it. CheckAchievement
 * sends an event to the ids indexed under the given step types and collects the changed entries.
 * AchievementComplete moves an entry to the completed map and drops it from the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBAchievement : RsDBVersion, ICloneable
    {
        public object Clone()
        {
            //전체 복사
            RsDBAchievement clone = (RsDBAchievement)MemberwiseClone();

            // deepcopy
            clone.AchieveInfoCompleteDict = RsNetFunction.DeepCopyDictionary(AchieveInfoCompleteDict);
            clone.AchieveInfoProgressDict = RsNetFunction.DeepCopyDictionary(AchieveInfoProgressDict);

            // The step index is rebuilt into a new dictionary holding RsNetFunction.DeepCopyList
            // of each list; a null index becomes an empty one in the clone.
            Dictionary<Ref_StepType, List<int>> dic = new Dictionary<Ref_StepType,List<int>>();
 
            if(StepTypeIDDict != null)
            {
                foreach(KeyValuePair<Ref_StepType, List<int>> pair in StepTypeIDDict)
                {
                    dic.Add(pair.Key, RsNetFunction.DeepCopyList(pair.Value));
                }
            }
            clone.StepTypeIDDict = dic;
            return clone;
        }
        public int CurrentAchiveTitieID;

        public Dictionary<int, RsDBAchievementInfo> AchieveInfoCompleteDict = new Dictionary<int,RsDBAchievementInfo>();
        public Dictionary<int, RsDBAchievementInfo> AchieveInfoProgressDict = new Dictionary<int, RsDBAchievementInfo>();

        public Dictionary<Ref_StepType, List<int>> StepTypeIDDict = new Dictionary<Ref_StepType, List<int>>();//업적 Step별 Group

        public void InitByServer(RsDBUser dbUser)
        {
            // Only achievements added by the scan below enter the fresh index; entries already in
            // either map are skipped by that scan.
            StepTypeIDDict = new Dictionary<Ref_StepType, List<int>>();
            FindEnableAchievement(dbUser);
        }

        public void FindEnableAchievement(RsDBUser dbUser)
        {
            // Passing null means new entries are added but not reported to any caller.
            Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict = null;

            
            FindEnableAchievement(dbUser, ref ChangeAchievementDict);
        }


        public void FindEnableAchievement(RsDBUser dbUser, ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict)
        {
            List<DBC_AchieveInfoTable> all_list = DBC_AchieveInfoTable.GetAll();
            for (int i = 0; i < all_list.Count; i++)
            {
                DBC_AchieveInfoTable data = all_list[i];

                // An id already in progress or complete is never re-added by the scan.
                if (AchieveInfoProgressDict.ContainsKey(data.AchieveId))
                {
                    continue;
                }

                if (AchieveInfoCompleteDict.ContainsKey(data.AchieveId))
                {
                    continue;
                }

                // 이전업적이 있는가?
                if (data.ReqAchieveId != 0 && !AchieveInfoCompleteDict.ContainsKey(data.ReqAchieveId))
                {
                    continue;
                }

                //시작시간
                if (data.LimitTimeStart.Length != 0)
                {
                    // Both limits are parsed with Convert.ToDateTime using the current culture and
                    // compared with local time, and an empty string means no limit. A start in the
                    // future or an end in the past skips the row for this scan.
                    System.DateTime timeStart = Convert.ToDateTime(data.LimitTimeStart);
                    if (timeStart > System.DateTime.Now)
                    {
                        continue;
                    }
                }


                // 마감시간
                if (data.LimitTimeEnd.Length != 0)
                {
                    System.DateTime timeEnd = Convert.ToDateTime(data.LimitTimeEnd);
                    if (timeEnd < System.DateTime.Now)
                    {
                        continue;
                    }
                }


                // 새로 만들어주고
                if (data.ReqAchieveId != 0)
                {
                    RsDebug.Log(eRsDebug.ByTed, "After : " + data.ToString() + " / " + AchieveInfoCompleteDict.ContainsKey(data.ReqAchieveId));
                }

                if (data.AchieveId == 10)
                {
                    RsDebug.Log(eRsDebug.ByTed, "2 : 업적 11");
                }
                // Adding entries here does not unlock their dependents in the same pass, because
                // the prerequisite check reads the completed map, which this pass leaves
                // unchanged.
                RsDBAchievementInfo addInfo = AchievementAdd(data.AchieveId, dbUser);


                if (addInfo != null)
                {
                    if (ChangeAchievementDict != null)
                    {
                        // An existing entry for the id is replaced, so the caller sees the latest
                        // info.
                        if (ChangeAchievementDict.ContainsKey(data.AchieveId))
                        {
                            ChangeAchievementDict.Remove(data.AchieveId);
                        }

                        ChangeAchievementDict.Add(data.AchieveId, addInfo);
                    }
                }
            }
        }


        // 뭔가 만족했을 때 호출해주어야하낟.

        public RsDBAchievementInfo AchievementAdd( int AchievementID, RsDBUser dbUser)
        {
            DBC_AchieveInfoTable dbcAchievementData;
            dbcAchievementData = DBC_AchieveInfoTable.GetData(AchievementID, true);
            // An id absent from the table yields null and changes nothing.
            if (dbcAchievementData == null)
            {
                return null;
            }


                // Building the info seeds the step from the user's current state, so the step may
                // already be complete when added.
                RsDBAchievementInfo AchievementInfo = new RsDBAchievementInfo(AchievementID, dbUser);

                // Any existing entry in either map is dropped first, so calling this for a
                // completed id moves it back to in progress with fresh progress.
                if (AchieveInfoCompleteDict.ContainsKey(AchievementID))
                {
                    AchieveInfoCompleteDict.Remove(AchievementID);
                }

                if (AchieveInfoProgressDict.ContainsKey(AchievementID))
                {
                    AchieveInfoProgressDict.Remove(AchievementID);
                }
                      
                RsDBAchieveStepInfo StepInfo = AchievementInfo.StepInfo;

                List<int> idList = null;
                // The id is indexed under its step type once; later adds leave the list unchanged.
                if (StepTypeIDDict.TryGetValue(StepInfo.dbcAchieveData.StepType, out idList) == false)
                {
                    idList = new List<int>();
                    idList.Add(StepInfo.AchieveId);
                    StepTypeIDDict.Add(StepInfo.dbcAchieveData.StepType, idList);

                }
                else
                {
                    if (!idList.Contains(StepInfo.AchieveId))
                    {
                        idList.Add(StepInfo.AchieveId);
                        StepTypeIDDict[StepInfo.dbcAchieveData.StepType] = idList;
                    }
                }

                if (AchievementID == 10)
                {
                    RsDebug.Log(eRsDebug.ByTed, "3 : 업적 11");
                }
                AchieveInfoProgressDict.Add(AchievementID, AchievementInfo);

                return AchievementInfo;
        }

        public bool AchievementComplete(int CompleteID, ref RsDBUser dbUser)
        {
          
            RsDBAchievementInfo AchievementInfo = null;

            // Does nothing when the id is not in progress, and returns true either way. A found
            // entry moves from in progress to completed, with RewardComplete set and
            // IsEnableComplete cleared.
            if (AchieveInfoProgressDict.TryGetValue(CompleteID, out AchievementInfo))
            {
                AchievementInfo.IsEnableComplete = false;
                AchievementInfo.RewardComplete = true;

                AchieveInfoCompleteDict.Add(CompleteID, AchievementInfo);
                AchieveInfoProgressDict.Remove(CompleteID);
                // Only this ID is removed from its step-type group.
                RemoveAchievementStep(AchievementInfo.StepInfo.dbcAchieveData.StepType, CompleteID);



                if (AchievementInfo.m_AchievementId == 10)
                {
                    RsDebug.Log(eRsDebug.ByTed, "1 : 업적 11");
                }
            }
            return true;
        }

        void RemoveAchievementStep(Ref_StepType StepType, int achieveID)
        {
            List<int> idList = null;
            StepTypeIDDict.TryGetValue(StepType, out idList);
            // The emptied list stays in the index; GetStepTypeList reports an empty list as null.
            if (idList != null && idList.Contains(achieveID))
            {
                idList.Remove(achieveID);
            }
        }
        void RemoveAchievementStep( RsDBAchievementInfo AchievementInfo)
        {
            
         
        }

        /// <summary>
        /// Yields a step only for an in-progress achievement whose step is not yet complete.
        /// Completed steps stay in the progress map until AchievementComplete and are skipped here.
        /// </summary>
        bool GetAchievementStepInfo(int AchievementID, out RsDBAchieveStepInfo StepInfo)
        {
            RsDBAchievementInfo achievementInfo = null;
            if( AchieveInfoProgressDict.TryGetValue( AchievementID, out achievementInfo ) )
            {
                StepInfo = achievementInfo.StepInfo;

                if(StepInfo.IsComplete)
                {
                    StepInfo = null;
                    return false;
                }

                return true;
            }
            StepInfo = null;
            return false;
        }

        public List<int> GetStepTypeList(Ref_StepType StepType)
        {
            if( StepTypeIDDict == null )
            {
                return null;
            }

            List<int> idList = null;
            StepTypeIDDict.TryGetValue(StepType, out idList);

            // Callers get null both for a missing step type and for one whose list is empty.
            return (idList != null && idList.Count > 0) ? idList : null;
        }


        public void CheckAchievement(ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict, RsDBUser dbUser, params Ref_StepType[] StepType)
        {
            // Key 0 bypasses the key filter and value 0 adds nothing to summing counters, so this
            // overload mainly re-evaluates step types computed from the user's state.
            CheckAchievement(0, 0, ref ChangeAchievementDict, dbUser, StepType);
        }
        /// <summary>
        /// ChangeAchievementDict must be non-null, since changed entries are written into it. Each
        /// listed id is updated with the same key and value, and any reported change replaces the
        /// id's entry with its current in-progress info.
        /// </summary>
        public void CheckAchievement(int ID, int Value, ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict, RsDBUser dbUser, params Ref_StepType[] StepTypes)
        {
            foreach( Ref_StepType StepType in StepTypes)
            {

                List<int> list = GetStepTypeList(StepType);
                if (list == null)
                {
                    continue;
                }

                if (StepType == Ref_StepType.FARMINGTYPE_COUNT)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        RsDebug.Log(eRsDebug.ByTed, "_AchievementID = " + list[i]);
                    }
                }


                foreach (int AchievementID in list)
                {
                    RsDBAchieveStepInfo Step = null;
                    if (GetAchievementStepInfo(AchievementID, out Step) == true)
                    {
                        if (Step.IsComplete == false)
                        {
                            // A step that becomes complete makes UpdateStepInfo report true, so
                            // the call that completes it also records it. Later calls skip it
                            // through GetAchievementStepInfo.
                            if (Step.UpdateStepInfo(ID, Value, dbUser) == true)
                            {
                                if (ChangeAchievementDict.ContainsKey(Step.dbcAchieveData.AchieveId))
                                {
                                    ChangeAchievementDict.Remove(Step.dbcAchieveData.AchieveId);
                                }

                                RsDBAchievementInfo info = null;
                                AchieveInfoProgressDict.TryGetValue(Step.dbcAchieveData.AchieveId, out info);

                                ChangeAchievementDict.Add(Step.dbcAchieveData.AchieveId, info);

                            }
                        }
                    }
                }
            }
        }
    }
}
