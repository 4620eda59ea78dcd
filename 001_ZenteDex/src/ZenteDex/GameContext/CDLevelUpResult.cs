/*
 * Singleton context for the level-up result window: it holds the bindable level and reward values
 * and routes level-up data to RsUIMode.WindowLevelUpResult. The crafting variants queue the window
 * behind the end of the crafting-result mode, while the other variants fill the window and show it
 * at once. Overloads that take a list of LevelUpInfo use only its last entry and do nothing for an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using UnityEngine;
using EZData;
using ZenteDex.GameData;

// 패킷 관련 네임스페이스 추가.
using ZenteDex.Network;

using ZenteDex.GameContext;

namespace ZenteDex.GameContext
{
	public class CDLevelUpResult : Context
	{
		private readonly PropertySafeInt _privateLevelValueProperty = new PropertySafeInt();
		
		public PropertySafeInt LevelValueProperty
		{
			get
			{
				return _privateLevelValueProperty;
			}
		}
		
		public Int32 LevelValue
		{
			get
			{
				return LevelValueProperty.GetValue();
			}
			set
			{
				LevelValueProperty.SetValue(value);
			}
		}
		
		private readonly PropertySafeInt _privateRewardValueProperty = new PropertySafeInt();
		
		public PropertySafeInt RewardValueProperty
		{
			get
			{
				return _privateRewardValueProperty;
			}
		}
		
		public Int32 RewardValue
		{
			get
			{
				return RewardValueProperty.GetValue();
			}
			set
			{
				RewardValueProperty.SetValue(value);
			}
		}
		
		/// <summary>
		/// Kept in a SafeInt64 with no bound Property, so changing it notifies no view.
		/// </summary>
		SafeInt64 m_TotalValue = new SafeInt64();

		public Int64 TotalValue
		{
			get
			{
				return m_TotalValue.Get();
			}
			set
			{
				m_TotalValue.Set(value);
			}
		}
		
		private readonly Property<Boolean> _privateIsBtnShareProperty = new Property<Boolean>();
		public Property<Boolean> IsBtnShareProperty
		{
			get
			{
				return _privateIsBtnShareProperty;
			}
		}
		public Boolean IsBtnShare
		{
			get
			{
				return IsBtnShareProperty.GetValue();
			}
			set
			{
				IsBtnShareProperty.SetValue(value);
			}
		}
		
		public CDLevelUpResult()
		{
		}
		
		static CDLevelUpResult m_instance = null;
		/// <summary>
		/// Created on first access and shared afterwards; the public constructor still allows
		/// separate instances.
		/// </summary>
		public static CDLevelUpResult Get
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = new CDLevelUpResult();
				}
				return m_instance;
			}
		}
		
		/// <summary>
		/// LevelResult 초기화
		/// </summary>
		public void InitLevelUpResult()
		{
		}
		
		/// <summary>
		/// Crafting결과를 보고 레벨업이 됬을경우에 표시 (자신이 제조를 하였을경우)
		/// </summary>
		/// <param name="LevelUpInfo">Level UpI nfo.</param>
		public void ShowWindowByCraftingResult_Client( ResLevelUpInfo LevelUpInfo )
		{
			RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow( LevelUpInfo );
			
			// Task를 추가한다.
			List<RsTask_Base> taskList = new List<RsTask_Base>();
			// Both tasks go in as one list, so the window coroutine runs only after the
			// Craft_Result mode has ended and the level-up window does not open over the crafting
			// result.
			taskList.Add( new RsTask_WaitEndMode( eRsUIMode.Craft_Result ) );
			taskList.Add( new RsTask_Enumerator( RsUIMode.WindowLevelUpResult.Task_ShowLevelUpResultWindow(), 100, 0 ) );
			RsTask.Get.AddTaskAtNextList( taskList );
		}

		public void ShowWindowByCraftingResult_Valrinor(List<LevelUpInfo> levelUpInfos)
		{
			if(levelUpInfos.Count > 0)
			{
				// When several entries arrive, only the last one fills the window. The list must
				// not be null, because Count is read without a check.
				RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow( levelUpInfos[levelUpInfos.Count - 1] );
				
				// Task를 추가한다.
				List<RsTask_Base> taskList = new List<RsTask_Base>();
				taskList.Add( new RsTask_WaitEndMode( eRsUIMode.Craft_Result ) );
				taskList.Add( new RsTask_Enumerator( RsUIMode.WindowLevelUpResult.Task_ShowLevelUpResultWindow(), 100, 0 ) );
				RsTask.Get.AddTaskAtNextList( taskList );
			}
		}
		
		/// <summary>
		/// Crafitng 결과에 죽은 사람이 있어 다른사람에게 요청했을경우에
		/// </summary>
		/// <param name="LevelUpInfo">Level UpI nfo.</param>
		public void ShowWindowByRequestAccept_Client( ResLevelUpInfo LevelUpInfo )
		{
			// Shows the window immediately, without waiting for any mode to end.
			RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow( LevelUpInfo );
			RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
		}

		public void ShowWindowByRequestAccept_Valrinor(List<LevelUpInfo> levelUpInfos)
		{
			if(levelUpInfos.Count > 0)
			{
				RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow( levelUpInfos[levelUpInfos.Count - 1] );
				RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
			}
		}

		
		public void ShowLevelUpInfo( ResLevelUpInfo LevelUpInfo )
		{
			// Skips null input and results that report no level-up, so a caller can pass every
			// result through.
			if( LevelUpInfo != null && LevelUpInfo.IsLevelUp )
			{
				RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow( LevelUpInfo );
				RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
			}
		}

		public void ShowLevelUpInfo(List<LevelUpInfo> levelUpInfos)
		{
			if(levelUpInfos != null && levelUpInfos.Count > 0)
			{
				RsUIMode.WindowLevelUpResult.SetLevelUpResultWindow(levelUpInfos[levelUpInfos.Count - 1]);
				RsUIMode.WindowLevelUpResult.ShowLevelUpResultWindow();
			}
		}
		
		/// <summary>
		/// 레벨업시에 Value값 세팅
		/// </summary>
		/// <param name="rewardValue">Reward value.</param>
		public void SetLevelUpResultRewardValue( int rewardValue )
		{
			RewardValue = rewardValue;
		}
		
		public void SetLevelUpResultRewardValue( Reward reward )
		{
			// Only GOODFEELING rewards set RewardValue; any other type leaves it unchanged and
			// logs an error naming the type.
			if( reward.rewardType == (int)Ref_RewardType.GOODFEELING )
			{
				RewardValue = reward.statusValue;
			}
			else
			{
				RsDebug.LogError(eRsDebug.ContextData, "CDLevelUpResult.SetLevelUpResultRewardValue.rewardType = {0}", new object[] { reward.rewardType });
			}
		}
		
		/// <summary>
		/// 현재 레벨 값 세팅
		/// </summary>
		public void SetCurrentLevel()
		{
			// Copies the level from the local player's LevelInfo, so call this after that value
			// has been updated.
			LevelValue = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		}
	}
}
