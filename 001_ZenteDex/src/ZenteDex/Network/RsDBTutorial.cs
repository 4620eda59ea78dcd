namespace ZenteDex.Network
{
	using System;
	using System.Collections.Generic;
	using ZenteDex.GameData;
	
	public class RsDBTutorial : RsDBVersion, ICloneable
	{
		/*
		 * 튜토리얼 저장 포인트 
		 * 
		 * 룸콘텐츠에서 포인트 하나(log_enter) 저장하면 이전 기록은 다 날라감. Complete_TutorialBaseList 참고
		 * 
		 * 룸콘텐츠에 들어갈 때 초기화됨.
		 * 
		 * 집에 들어갈때 클리어 기록 저장(집 저장, Complete_TutorialBaseList)
		 * isTutorialComplete_MainRoom <-- true, 
		 * 서버에 있던 포인트는 삭제.(마지막 세이브 리스트 = 0)
		 * 마지막 세이브 포인트 비우기
		 * Complete_TutorialBaseList에 있는 세이브 포인트 모두 백업
		 * RewardedDic 모두 초기화
		 * 
		 * 집에 있을 때만 튜토리얼 진행
		 * */
		
		public bool isTutorialComplete_MainRoom = false;			//user데이터에 저장
		
		public int Saved_SavePointId = 0;							//user데이터에 저장
		
		public List<int> Complete_TutorialBaseList = new List<int>();		//user데이터에 저장

		public List<int> RewardedDic = new List<int>();										//user데이터에 저장
		
		/// <summary>
		/// Unlike the other lists, this one is not cleared by Init.
		/// </summary>
		public List<int> Complete_SavePointList = new List<int>();	//서버에는 없음
		
		public RsDBTutorial() {}
		
		/// <summary>
		/// Lss 구조체에 있는 정보를 복사합니다.
		/// </summary>
		public object Clone()
		{
			// The lists are copied, so the clone does not share them with the source object.
			RsDBTutorial retItem = (RsDBTutorial)MemberwiseClone();
			retItem.Complete_TutorialBaseList = new List<int>(this.Complete_TutorialBaseList);
			retItem.RewardedDic = new List<int>(this.RewardedDic);
			retItem.Complete_SavePointList = new List<int>(this.Complete_SavePointList);
			
			return retItem;
		}
		
		public void Init()											//만들 때 초기화
		{
			this.isTutorialComplete_MainRoom = false;
			this.Saved_SavePointId = 0;
			this.Complete_TutorialBaseList.Clear();
			this.RewardedDic.Clear();
		}
		
		public bool CheckRewardComplete(int rewardId)
		{
			return RewardedDic.Contains(rewardId);
		}
		
		/// <summary>
		/// Adding is idempotent and always returns true, even for an id already recorded.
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
			return Complete_TutorialBaseList.Contains(baseId);
		}
		
		/// <summary>
		/// Idempotent like AddRewardComplete; it always returns true.
		/// </summary>
		public bool AddTutorialBaseComplete(int baseId)
		{
			if (Complete_TutorialBaseList.Contains(baseId) == false)
			{
				Complete_TutorialBaseList.Add(baseId);
			}
			return true;
		}		
	}
}
