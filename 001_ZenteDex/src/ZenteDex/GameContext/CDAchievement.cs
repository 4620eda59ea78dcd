/*
 * Singleton store of a character's achievements keyed by achievement ID, plus an inherited timer
 * aimed at the nearest upcoming achievement end time. SetByDB fills it from a local DB record, and
 * the SetByValrinor overloads fill it from server data. Each SetAchievementInfo overload merges
 * entries, updating existing ones in place, optionally raises an obtain alarm for claimable
 * entries, and then calls UpdateAchievementState. That method recounts claimable entries for the
 * alarm badge and picks the earliest future end time, taken from periodic-event stamps on the
 * Valrinor network and from table strings otherwise. Periodic event times are stored by
 * SetLimitTimes_Valrinor and applied to entries by UpdateLimiTimes_Valrinor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDAchievement : CDTimer
    {
        // AchieveInfoTable Grade, numbered as Type_AchieveGrade
        public enum eGrade { BLONZE, SILVER, GOLD }

        private static CDAchievement m_instance = null;

        public static CDAchievement Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDAchievement();
                }
                return m_instance;
            }
        }

        private Dictionary<int, CDAchievementInfo> m_AchievementInfoDict = new Dictionary<int, CDAchievementInfo>();
        public Dictionary<int, CDAchievementInfo> AchievementInfoDict
        {
            get
            {
                return m_AchievementInfoDict;
            }
        }

		/// <summary>
		/// After the record's fields are copied onto this object, the dictionary is emptied and
		/// rebuilt from the progress map, then the complete map; an ID present in both ends with
		/// the complete entry's values, because the second pass updates in place.
		/// </summary>
		public void SetByDB(RsDBAchievement dbAchievement)
		{
            RsNetFunction.CopyTo(this, dbAchievement);

            m_AchievementInfoDict.Clear();
            SetAchievementInfo(dbAchievement.AchieveInfoProgressDict);
            SetAchievementInfo(dbAchievement.AchieveInfoCompleteDict);
		}
        /// <summary>
        /// The dictionary is not cleared, so entries missing from the response stay, and a later
        /// map overwrites an earlier one for the same ID; unlike the other overload, stored
        /// periodic times are not applied here.
        /// </summary>
        public void SetByValrinor(GetAchievementRes res)
        {
            if (null != res.userAchievementInfo)
            {
                //해당 캐릭터의 진행중인 업적들을 갱신
                SetAchievementInfo(res.userAchievementInfo.processingUserAchievementMap);
                SetAchievementInfo(res.userAchievementInfo.completedUserAchievementMap);
                SetAchievementInfo(res.userAchievementInfo.rewardedUserAchievementMap);

                // 기간 끝난 있적들
                SetAchievementInfo(res.userAchievementInfo.endedUserAchievementMap);
            }
        }

        /// <summary>
        /// Order matters: periodic times can only be applied to entries already merged, and state
        /// is recomputed afterwards so the new end times reach the timer.
        /// </summary>
        public void SetByValrinor(UserAchievementInfo userAchievementInfo)
        {
            if (null != userAchievementInfo)
            {
                //해당 캐릭터의 진행중인 업적들을 갱신
                SetAchievementInfo(userAchievementInfo.processingUserAchievementMap);
                SetAchievementInfo(userAchievementInfo.completedUserAchievementMap);
                SetAchievementInfo(userAchievementInfo.rewardedUserAchievementMap);

                // 기간 끝난 있적들
                SetAchievementInfo(userAchievementInfo.endedUserAchievementMap);

                UpdateLimiTimes_Valrinor();
                UpdateAchievementState();
            }
        }

		/// <summary>
		/// Every ID seen here is stored, new or not; the claimable list covers all claimable
		/// entries in the map, including ones that were already claimable before this call.
		/// </summary>
		public void SetAchievementInfo(Dictionary<int, RsDBAchievementInfo> ProgressDict,bool needAlarm = false)
		{
            List<int> completeIdList = new List<int>();

			foreach (RsDBAchievementInfo data in ProgressDict.Values)
			{
                CDAchievementInfo achievementInfo = null;
				if(AchievementInfoDict.TryGetValue(data.m_AchievementId, out achievementInfo) == true)
				{
					achievementInfo.SetByDB(data);
				}
				else
				{
                    achievementInfo = new CDAchievementInfo();
                    achievementInfo.SetByDB(data);
                    AchievementInfoDict.Add(data.m_AchievementId, achievementInfo);
				}

                if (achievementInfo != null && achievementInfo.IsEnableComplete)
                {
                    completeIdList.Add(achievementInfo.m_AchievementId);
                }
			}

            if(needAlarm == true && completeIdList.Count > 0)
            {
                ShowObtainAlarm(completeIdList);
            }

            UpdateAchievementState();
		}

		/// <summary>
		/// New entries are stored only when their table row exists, and the alarm, when requested,
		/// lists every claimable entry found in this map.
		/// </summary>
		public void SetAchievementInfo( Dictionary<int, UserAchievement> ProgressDict, bool needAlarm = false)
		{
            List<int> completeIdList = new List<int>();

			foreach (UserAchievement data in ProgressDict.Values)
			{
                CDAchievementInfo achievementInfo = null;
				if(AchievementInfoDict.TryGetValue(data.achieveId, out achievementInfo) == true)
				{
					achievementInfo.SetByDB(data);
				}
				else
				{
                    achievementInfo = new CDAchievementInfo();
                    achievementInfo.SetByDB(data);
                    if(achievementInfo.AchievementData != null)
                        AchievementInfoDict.Add(data.achieveId, achievementInfo);
				}

                if (achievementInfo != null && achievementInfo.IsEnableComplete)
                {
                    RsDebug.Log(eRsDebug.ByTed, "Complete Des  = " + (achievementInfo.AchievementData != null ? achievementInfo.AchievementData.AchieveDescription : string.Empty));
                    completeIdList.Add(achievementInfo.m_AchievementId);
                }
			}

            RsDebug.Log(eRsDebug.ByTed, "completeIdList.Count = "+ completeIdList.Count);

			if(needAlarm == true && completeIdList.Count > 0)
			{
				ShowObtainAlarm(completeIdList);
			}

			UpdateAchievementState();
		}

		public void RemoveAchievement(int AchievementID)
		{
			AchievementInfoDict.Remove(AchievementID);
		}

		/// <summary>
		/// Same lookup as GetAchievementInfo: returns the stored entry or null for an unknown ID.
		/// </summary>
		public CDAchievementInfo GetProgressAchievementInfo(int AchievementID)
		{
			CDAchievementInfo ret;
			if(AchievementInfoDict.TryGetValue(AchievementID, out ret) == true)
			{
				return ret;
			}
			else
			{
				return null;
			}
		}

        public CDAchievementInfo GetAchievementInfo(int AchievementID)
        {
            CDAchievementInfo ret;
            if (AchievementInfoDict.TryGetValue(AchievementID, out ret) == true)
            {
                return ret;
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// The badge is zeroed first, then set to the number of claimable entries;
		/// RsTimeSystem.MinValue marks that no future end time has been found yet.
		/// </summary>
		public void UpdateAchievementState()
		{
            if (null != RsUIAchieveAlarm.instance)
            {
                RsUIAchieveAlarm.instance.SetCount(0);
            }

            DateTime maxTime = RsTimeSystem.MinValue;
			List<int> completeIdList = new List<int>();
			int count = 0;
            foreach (CDAchievementInfo achievementInfo in AchievementInfoDict.Values)
            {
				// For example, end times of now plus 2 hours, now plus 30 minutes and now minus 1
				// hour leave maxTime at now plus 30 minutes, because past times are ignored and
				// the smallest future one wins.
				if(achievementInfo.IsEnableComplete == true)
				{
					count ++;		
					completeIdList.Add(achievementInfo.m_AchievementId);
				}


				if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
				{
					// An end stamp of 0 means the entry has no periodic limit and is left out.
					if(achievementInfo.mEndLimitTime > 0)
					{
						DateTime dt = RsUtil.UnixTimeStampToDateTime( achievementInfo.mEndLimitTime ); 
						// Server time is estimated as the last packet's server stamp plus client
						// time elapsed since that packet; for example, a stamp of 12:00:00
						// received at client 11:59:50, with client time now 12:00:20, gives
						// 12:00:30.
						DateTime servernow = RsNetwork.PacketRecvServerTime + ( RsTimeSystem.UtcNow - RsNetwork.PacketRecvClientTime );

						if (dt > servernow)
						{
							if (maxTime == RsTimeSystem.MinValue)
							{
								maxTime = dt;
							}
							else if (dt < maxTime)
							{
								// 더 짧은 시간값으로 설정
								maxTime = dt;
							}
						}
					}
				}
				else 
				{
					// Outside Valrinor, the end time comes from the table string, parsed with the
					// device's culture settings as local time and turned to UTC, as the times it is
					// compared with are.
					if(achievementInfo.AchievementData != null && !achievementInfo.AchievementData.LimitTimeEnd.Equals(string.Empty))
					{

						// A string that Convert.ToDateTime cannot parse throws FormatException,
						// which leaves this update unfinished.
						DateTime dt = System.Convert.ToDateTime(achievementInfo.AchievementData.LimitTimeEnd).ToUniversalTime();
						
						if (dt > RsTimeSystem.UtcNow)
						{
							if (maxTime == RsTimeSystem.MinValue)
							{
								maxTime = dt;
							}
							else if (dt < maxTime)
							{
								// 더 짧은 시간값으로 설정
								maxTime = dt;
							}
						}
					}
				}
            }

            if (null != RsUIAchieveAlarm.instance)
            {
                if (count > 0)
                {
                    RsUIAchieveAlarm.instance.SetCount(count);
                }
                else
                {
                    RsUIAchieveAlarm.instance.SetCount(0);
                }
            }

            InitTimer(RsNetwork.PacketRecvServerTime, maxTime);
        }
        
        /// <summary>
        /// Does nothing when no alarm UI instance exists.
        /// </summary>
        void ShowObtainAlarm(List<int> idList)
        {
            if (null != RsUIAchieveAlarm.instance)
            {
				RsUIAchieveAlarm.instance.ShowObtainAlarm(idList);
            }
        }        
        
        
        /// <summary>
        /// True as soon as any stored entry has its reward collected.
        /// </summary>
        public bool IsHasTitle()
        {
                foreach (CDAchievementInfo Info in AchievementInfoDict.Values)
                {
                    if(Info.RewardComplete)
                        return true;
                }

            return false;
        }

		private List<PeriodicEvent> periodicAchievementsTemp = new List<PeriodicEvent>(); // 조금 바뀌어 어쩔 수 없이 따로 맹글어야함.

		/// <summary>
		/// Keeps the caller's list itself, not a copy, so later changes to that list show up on the
		/// next UpdateLimiTimes_Valrinor.
		/// </summary>
		public void SetLimitTimes_Valrinor(List<PeriodicEvent> periodicAchievements)
		{
			periodicAchievementsTemp = periodicAchievements;
		}

		public void UpdateLimiTimes_Valrinor()
		{
			// Events whose ID has no stored entry are skipped, so this must follow the merge of
			// achievement entries.
			for(int i = 0; i < periodicAchievementsTemp.Count; i++)
			{
				PeriodicEvent data = periodicAchievementsTemp[i];
				CDAchievementInfo	achievementInfo;
				if(AchievementInfoDict.TryGetValue((int)data.id, out achievementInfo) == true)
				{
					achievementInfo.IsUseTimeLimit = true;
					achievementInfo.mStartLimitTime = data.startTime;
					achievementInfo.mEndLimitTime =data.endTime;
				}
			}
		}
    }
}
