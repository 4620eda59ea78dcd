/*
 * Keeps the player's tutorial progress as a singleton: an overall status, a saved save-point id,
 * and lists of completed tutorials, completed save points and claimed rewards. It is filled either
 * from a DB record through SetByDB or from server data through the SetByValrinor overloads, and
 * both paths load the tutorial and save-point definition tables. The Check methods test membership
 * in those lists, and the Add methods append without duplicates.
 */
using System;
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	public class CDTutorial : Context
	{
		//0:tutorial none 1:main tutorial comp 2: complete all tutorial
		public int CompleteTutorialStatus;

		public bool isCompletedAllTutorial;
		public bool isTutorialComplete_MainRoom;
		public int Saved_SavePointId;

		public List<int> Complete_TutorialBaseList = new List<int>();
		public List<int> RewardedDic = new List<int>();

		public List<UserTutorial> UserTutorialList = new List<UserTutorial>();
		
		public List<DBC_TutorialData> TutorialDBCDatas = new List<DBC_TutorialData>();

		public List<DBC_TutorialSavePoint> SavePointDBCDatas = new List<DBC_TutorialSavePoint>();
		public List<int> Complete_SavePointList = new List<int>();

        private static CDTutorial m_instance = null;
        public static CDTutorial Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDTutorial();
                }
                return m_instance;
            }
        }
        private readonly Property<string> _privateCommentProperty = new Property<string>();

        /// <summary>코멘트</summary>
        public Property<string> CommentProperty
        {
            get
            {
                return _privateCommentProperty;
            }
        }

        /// <summary>코멘트</summary>
        public string Comment
        {
            get
            {
                return CommentProperty.GetValue();
            }
            set
            {
                CommentProperty.SetValue(value);
            }
        }

		public void SetByDB(RsDBTutorial data)
		{
			// The flag is assigned before RsNetFunction.CopyTo runs, and the two lists are then
			// replaced by DeepCopyList results built from the record's lists.
			isTutorialComplete_MainRoom = data.isTutorialComplete_MainRoom;
			RsNetFunction.CopyTo(this, data);

			Complete_TutorialBaseList = RsNetFunction.DeepCopyList(data.Complete_TutorialBaseList);
			RewardedDic = RsNetFunction.DeepCopyList(data.RewardedDic);

			InitTutorialDBCDatas();
		}

		public void SetByValrinor(List<UserTutorial> userTutorials)
		{
			// A null list leaves all progress untouched, including the definition tables.
			if (userTutorials == null)
			{
				return;
			}

			UserTutorialList = userTutorials;

			InitTutorialDBCDatas();

			// A tutorial counts as complete when the number of user entries with its id equals the
			// number of its save-point definitions, e.g. 3 and 3. A tutorial with no definitions
			// and no entries matches at 0 and is also marked complete, and duplicate entries are
			// counted twice.
			foreach (DBC_TutorialData tutBaseData in TutorialDBCDatas)
			{
				int tutorialId = tutBaseData.TutorialId;
				int totalSavePointCnt = 0;
				int completeSavePointCnt = 0;

				for (int i = 0; i < SavePointDBCDatas.Count; i++)
				{
					if (SavePointDBCDatas[i].TutorialId == tutorialId)
					{
						totalSavePointCnt++;
					}
				}

				for (int i = 0; i < userTutorials.Count; i++)
				{
					if (userTutorials[i].tutorialId == tutorialId)
					{
						completeSavePointCnt++;
					}
				}

				if (totalSavePointCnt == completeSavePointCnt)
				{
					AddTutorialBaseComplete(tutorialId);
				}
			}


			// The lists are only appended to, never cleared, so earlier progress stays; the last
			// entry's savePointId becomes Saved_SavePointId, and an empty list leaves that value
			// as it was.
			for (int i = 0; i < userTutorials.Count; i++)
			{
				UserTutorial tutoData = userTutorials[i];
				if (Complete_SavePointList.Contains(tutoData.savePointId) == false)
				{
					Complete_SavePointList.Add(tutoData.savePointId);
				}

				if (tutoData.rewardId > 0)
				{
					AddRewardComplete(tutoData.rewardId);
				}

				if (i == userTutorials.Count - 1)
				{
					Saved_SavePointId = tutoData.savePointId;
				}
			}
		}

		public void SetByValrinor(UserInfo userInfo)
		{

			// Status values other than 0, 1 or 2 leave both flags as they were.
			CompleteTutorialStatus = userInfo.gameData.completedAllTutorial;
			if (CompleteTutorialStatus == 0)
			{
				isCompletedAllTutorial = false;
				isTutorialComplete_MainRoom = false;
			}
			else if (CompleteTutorialStatus == 1)
			{
				isCompletedAllTutorial = false;
				isTutorialComplete_MainRoom = true;
			}
			else if (CompleteTutorialStatus == 2)
			{
				isTutorialComplete_MainRoom = true;
				isCompletedAllTutorial = true;
			}
		}

		public void SetByValrinor(SaveTutorialRes data)
		{
			CompleteTutorialStatus = data.completedAllTutorial;
			if (CompleteTutorialStatus == 0)
			{
				isCompletedAllTutorial = false;
				isTutorialComplete_MainRoom = false;
			}
			else if (CompleteTutorialStatus == 1)
			{
				isCompletedAllTutorial = false;
				isTutorialComplete_MainRoom = true;

                // Reaching status 1 through this response also reports an AppsFlyer achievement
                // event.
                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("af_tutorial_complete", string.Empty);
                AppsFlyer.trackRichEvent("af_achievement_unlocked", eventValues);
			}
			else if (CompleteTutorialStatus == 2)
			{
				isTutorialComplete_MainRoom = true;
				isCompletedAllTutorial = true;
			}

			// The save point is recorded before the tutorial manager handles the reward for this
			// response.
			Saved_SavePointId = data.savePointId;
			if (Complete_SavePointList.Contains(Saved_SavePointId) == false)
			{
				Complete_SavePointList.Add(Saved_SavePointId);
			}

			RsTutorialManager.GET.Onres_RewaraItem_Valrinor(data);
		}

		public void InitTutorialDBCDatas()
		{
			// Replaces both definition lists with the full GetAll results on every call.
			TutorialDBCDatas = DBC_TutorialData.GetAll();
			SavePointDBCDatas = DBC_TutorialSavePoint.GetAll();			
		}

		public bool CheckRewardComplete(int rewardId)
		{
			return RewardedDic.Contains(rewardId);
		}

		/// <summary>
		/// Always returns true; an id already present is not added again.
		/// </summary>
		public bool AddRewardComplete(int rewardId)
		{
			if (RewardedDic.Contains(rewardId) == false)
			{
				RewardedDic.Add(rewardId);
			}
			return true;
		}
		public bool CheckTutorialBaseComplete(int baseId)
		{
			bool isComplete = Complete_TutorialBaseList.Contains(baseId);
			return isComplete;
		}
		public bool AddTutorialBaseComplete(int baseId)
		{
			if (Complete_TutorialBaseList.Contains(baseId) == false)
			{
				Complete_TutorialBaseList.Add(baseId);
			}
			return true;
		}

		public bool CheckSavePointComplete(int savePointId)
		{
			bool isComplete = Complete_SavePointList.Contains(savePointId);
			return isComplete;
		}	
	}
}
