/*
 * Tracks the weekly login bonus: the current day index, whether today's reward has been received,
 * and the list of rewards to show. SetByClient fills it from a RES_LOGINBONUS response plus the
 * DBC_DailyReward table, and SetByValrinor fills it from a CheckInGamePromotionRes. Both choose as
 * curResult the reward whose list index equals dayNum, subscribe to the UI batch event, and open
 * the weekly window when a reward is pending. The event handler later queues an RsTask_LoginBonus
 * when the room is shown while dailyReset is set.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDLoginBonus : EZData.Context
    {
        public const int MaxDayCount = 7;

        /// <summary>
        /// Starts at -1, which matches no list index until a response sets it.
        /// </summary>
        private SafeInt m_dayNum = new SafeInt(-1);
        private SafeBoolean m_hasReceived = new SafeBoolean();
        private SafeBoolean m_dailyReset = new SafeBoolean(false);

        private bool m_isShowLoginBonusWindow;

        private List<CDLoginBonusRewardInfo> m_RewardList = new List<CDLoginBonusRewardInfo>();
        public List<CDLoginBonusRewardInfo> rewardList { get { return m_RewardList; } }

        private CDLoginBonusRewardResult m_RewardResult;
        /// <summary>
        /// Logs when no result has been set but still returns null, so callers must check for null.
        /// </summary>
        public CDLoginBonusRewardResult curResult
        {
            get
            {
                if (null == m_RewardResult) RsDebug.LogError("CDLoginBonusInfo.curResult Empty..!!");
                return m_RewardResult;
            }
        }

        public int dayNum
        {
            get { return m_dayNum.Get(); }
            set { m_dayNum.Set(value); }
        }

        public bool hasReceived
        {
            get { return 0 != m_hasReceived.Get(); }
            set { m_hasReceived.Set(value); }
        }

        public bool dailyReset
        {
            get { return 0 != m_dailyReset.Get(); }
            set { m_dailyReset.Set(value); }
        }

        public bool isShowLoginBonusWindow
        {
            get { return m_isShowLoginBonusWindow; }
            set { m_isShowLoginBonusWindow = value; }
        }




        public void SetByClient(RES_LOGINBONUS res)
        {
            dayNum = res.m_Day;
            // The response flag is inverted: m_HasReward true yields hasReceived false, which
            // opens the window further down.
            hasReceived = !res.m_HasReward;

            // m_RewardResult is not cleared here, so if no row matches dayNum the previous result
            // remains.
            m_RewardList.Clear();

            var dbcList = DBC_DailyReward.GetAll();
            if (dbcList != null)
            {
                // 보상 순서대로 정렬
                dbcList.Sort((DBC_DailyReward lhs, DBC_DailyReward rhs) => { return lhs.DailyRewDay.CompareTo(rhs.DailyRewDay); });

                for (int i = 0; i < dbcList.Count; ++i)
                {
                    // At most MaxDayCount (7) rows are kept; any further rows are skipped.
                    if (MaxDayCount <= m_RewardList.Count) break;   // DailyReward 리스트가 7이 넘으면 에러임.

                    m_RewardList.Add(new CDLoginBonusRewardInfo(dbcList[i]));

                    // dayNum is compared with the zero-based position in the sorted table, not
                    // with DailyRewDay; for example, dayNum 2 selects the third row after sorting.
                    if (dayNum == i)
                    {
                        m_RewardResult = new CDLoginBonusRewardResult(res, dbcList[i]);
                    }
                }
            }
            else RsDebug.LogError("CDLoginBonus::Init DBC_DailyReward Load Error..!!");

            SetEventCallback();

            if (false == hasReceived && null != RsUIMode.WindowLoginBonusWeekly)
            {
                RsUIMode.WindowLoginBonusWeekly.ShowLoginBonus(true);
            }

        }

        public void SetByValrinor(CheckInGamePromotionRes res)
        {
            m_RewardResult = null;

            m_RewardList.Clear();

            UserPromotionHistory userReward = null;
            // If several entries have the type "daily", the last one sets dayNum and supplies the
            // reward.
            foreach (UserPromotionHistory reward in res.rewards)
            {
                if ("daily" == reward.promotionType)
                {
                    var jd = LitJson.JsonMapper.ToObject(reward.resultText);

                    // dailyLoopCount is read from the entry's JSON text; a non-numeric value makes
                    // Convert.ToInt32 throw.
                    dayNum = Convert.ToInt32(jd["dailyLoopCount"].ToString());  // 서버내 현재 적용 Index
                    userReward = reward;
                }
            }

            // Without a daily entry, the reward list stays empty and hasReceived becomes true, so
            // no window opens.
            if(null != userReward)
            {
                hasReceived = false;
                for ( int i =0; i < res.dailyRewardMaster.Count; i++ )
                {
                    PromotionReward pr = res.dailyRewardMaster[i];

                    m_RewardList.Add(new CDLoginBonusRewardInfo(i, pr));

                    if (i==dayNum)
                    {
                        int rewardItemId = userReward.rewardItemId;
                        int rewardAmount = userReward.rewardAmount;
                        string rewardName = string.Empty;
                        // Only Korean, English and Japanese have titles; other languages pass an
                        // empty name. The result constructor replaces the name anyway with the
                        // item's name when DBC_ItemData has that item.
                        if( RsLanguage.eDefine._Kor == RsLanguage.CurrentLanguage)
                        {
                            rewardName = pr.title_kor;
                        }
                        else if(RsLanguage.eDefine._Eng == RsLanguage.CurrentLanguage)
                        {
                            rewardName = pr.title_eng;
                        }
                        else if(RsLanguage.eDefine._Jpn == RsLanguage.CurrentLanguage)
                        {
                            rewardName = pr.title_jpn;
                        }
                        m_RewardResult = new CDLoginBonusRewardResult(dayNum, rewardItemId, rewardAmount, rewardName);
                    }
                }                
            }
            else
            {
                hasReceived = true;
            }

            SetEventCallback();

            if (false == hasReceived && null != RsUIMode.WindowLoginBonusWeekly)
            {
                RsUIMode.WindowLoginBonusWeekly.ShowLoginBonus(true);
            }

        }

        public void SetEventCallback()
        {
            // Both setters call this to hook the handler below to the global show/hide event.
            RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter += OnEvent_ShowHideBatchProcessingAfter;
        }

        private void OnEvent_ShowHideBatchProcessingAfter(string keyName, RsUIModeArgs batchEventArgs)
        {
            if (null == batchEventArgs) return;

            if (eRsUIMode.Room == batchEventArgs.CurrentMode)
            {
                // 새로운날로 바뀌거나
                if (false == dailyReset) return;
                // 튜토리얼 끝나거나
                if (false == RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom) return;
                // 로그인 직후가 아니면..
                if (eRsGameStatus.Playing != RsGlobalGameStatusMgr.Get.CurrentStatus) return;
                // Cleared before queuing, so the task is queued once per reset even though the
                // event fires on every batch show or hide.
                dailyReset = false;
                RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());
            }

        }
    }

}
