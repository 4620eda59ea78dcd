/*
 * Holds the player's level and experience as bindable properties and derives from the level table
 * the values a progress bar needs. Each SetByDB overload and AddUserExp first writes UserLevel and
 * UserExp, then calls SettingInfo. SettingInfo fills UserMaxExp, the two display values and
 * IsMaxLevel from them, so code that changes level or experience directly must also call
 * SettingInfo or those fields go stale. Setting UserExp also pushes the new value into an attached
 * HUD, which is held only through a weak reference.
 */
using System;
using UnityEngine;
using EZData;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

namespace ZenteDex.GameContext
{
	public class CDLevelInfo : Context
	{
		/// <summary>
		/// Weak, so this context does not keep the HUD object alive; read it through HudDisplay,
		/// which yields null once the HUD has been collected.
		/// </summary>
		protected WeakReference mWeakHudDisplay;
		
		public CDLevelInfo()
		{
		}

		private readonly PropertySafeInt _privateUserLevelProperty = new PropertySafeInt();
		
		public PropertySafeInt UserLevelProperty
		{
			get
			{
				return _privateUserLevelProperty;
			}
		}
		
		public Int32 UserLevel
		{
			get
			{
				return UserLevelProperty.GetValue();
			}
			set
			{
				UserLevelProperty.SetValue(value);
			}
		}
		
		private readonly PropertySafeInt _privateUserExpProperty = new PropertySafeInt();
			
		public PropertySafeInt UserExpProperty
		{
			get
			{
				return _privateUserExpProperty;
			}
		}
		
		public Int32 UserExp
		{
			get
			{
				return UserExpProperty.GetValue();
			}
			set
			{
				UserExpProperty.SetValue(value);

				// Every experience change, including those made by SetByDB and AddUserExp, is
				// mirrored into the HUD's LevelInfo while a HUD is still alive.
				if (HudDisplay != null)
				{
					HudDisplay.LevelInfo.SetValue(value);
				}
			}
		}

		private readonly PropertySafeInt _privateUserMaxExpProperty = new PropertySafeInt();
			
		public PropertySafeInt UserMaxExpProperty
		{
			get
			{
				return _privateUserMaxExpProperty;
			}
		}
		
		public Int32 UserMaxExp
		{
			get
			{
				return UserMaxExpProperty.GetValue();
			}
			set
			{
				UserMaxExpProperty.SetValue(value);
			}
		}
		
		private readonly Property<Int32> _privateUserExp_DisplayCurProperty = new Property<Int32>();
		
		public Property<Int32> UserExp_DisplayCurProperty
		{
			get
			{
				return _privateUserExp_DisplayCurProperty;
			}
		}
		
		public Int32 UserExp_DisplayCur
		{
			get
			{
				return UserExp_DisplayCurProperty.GetValue();
			}
			set
			{
				UserExp_DisplayCurProperty.SetValue(value);
			}
		}
		
		private readonly Property<Int32> _privateUserExp_DisplayMaxProperty = new Property<Int32>();
		
		public Property<Int32> UserExp_DisplayMaxProperty
		{
			get
			{
				return _privateUserExp_DisplayMaxProperty;
			}
		}
		
		public Int32 UserExp_DisplayMax
		{
			get
			{
				return UserExp_DisplayMaxProperty.GetValue();
			}
			set
			{
				UserExp_DisplayMaxProperty.SetValue(value);
			}
		}
		
		private readonly Property<Boolean> _privateIsMaxLevelProperty = new Property<Boolean>();
		
		public Property<Boolean> IsMaxLevelProperty
		{
			get
			{
				return _privateIsMaxLevelProperty;
			}
		}
		
		public Boolean IsMaxLevel
		{
			get
			{
				return IsMaxLevelProperty.GetValue();
			}
			set
			{
				IsMaxLevelProperty.SetValue(value);
			}
		}
		
		protected CDHudDisplay HudDisplay
		{
			get
			{
				if (mWeakHudDisplay is WeakReference && mWeakHudDisplay.Target != null) {
					return mWeakHudDisplay.Target as CDHudDisplay;
				} else {
					return null;
				}
			}
			set
			{
				// Passing null detaches the HUD; a different instance replaces the weak reference,
				// while the same live instance keeps the existing one.
				if ( value != null )
				{
					if( mWeakHudDisplay == null || mWeakHudDisplay.Target != value)
					{
						mWeakHudDisplay = new WeakReference( value );
					} else {
						// WeakReference가 Free됬을경우의 방어 코드
						CDHudDisplay hudDisplay = mWeakHudDisplay.Target as CDHudDisplay;
						if(hudDisplay != value )
						{
							mWeakHudDisplay = new WeakReference( value );
						}
					}
				} else {
					mWeakHudDisplay = null;
				}
			}
		}
		
		public void SetHudDisplay( CDHudDisplay display )
		{
			HudDisplay = display;
		}
		
		public void SetByDB( RsDBLevelInfo levelInfo )
		{
			// Hands this object and the record to RsNetFunction.CopyTo before recomputing, so the
			// derived fields reflect whatever level and experience that call leaves here.
			RsNetFunction.CopyTo( this, levelInfo );
			
			// 정보 Setting
			SettingInfo();
		}
		
		public void SetByDB( UserGameData userGameData ) 
		{
			UserLevel = userGameData.level;
			UserExp = userGameData.exp;
						
			// Reports the level to the platform on every load, whereas the (int, int) overload
			// reports only when the level changes.
			RsPlatformMgr.SetPlayerLevel(UserLevel);
			
			// 정보 Setting
			SettingInfo();
		}
		
		public void SetByDB( int level, int exp ) 
		{
			// Compared before UserLevel is overwritten below, so the platform report and the
			// analytics event fire only on a real level change; moving the assignment above this
			// check would suppress both.
			if(UserLevel != level)
			{
				RsPlatformMgr.SetPlayerLevel(level);
				
				// AppsFlyer에서 Level Up 이벤트를 요구해서
				// 10, 15에 Event를 추가한다.
				if(level == 10 || level == 15)
				{
					Dictionary<string, string> eventValue = new Dictionary<string, string>();
					eventValue.Add("af_level",level.ToString());
					AppsFlyer.trackRichEvent ("af_level_achieved", eventValue);
				}
			}
			
			UserLevel = level;
			UserExp = exp;
			
			// 정보 Setting
			SettingInfo();
		}
		
		public void LateUpdateLevelInfo()
		{
			// 샵의 세팅할 상품을 변경한다
			CDShop.Get.SetShopItemInfoByLevelUp();
		}

		
		public void SettingInfo()
		{
			// Example: at level 5 with UserExp 1200, where the table lists 1000 for level 5 and
			// 1500 for level 6, this yields UserMaxExp 1500, UserExp_DisplayCur 200 and
			// UserExp_DisplayMax 500. At or above the cap, or with no row for the next level, all
			// three become 0 and IsMaxLevel is true. With no row for the current level nothing is
			// changed.
			if(UserLevel < RsNetGameData.Get.MaxUserLevel)
			{
				// 현재 레벨 정보 Setting
				ZenteDex.GameData.DBC_LevelTable levelCurData = ZenteDex.GameData.DBC_LevelTable.GetData(UserLevel);
				
				if( levelCurData != null )
				{
					ZenteDex.GameData.DBC_LevelTable levelNextData = ZenteDex.GameData.DBC_LevelTable.GetData(UserLevel + 1);
						
					if( levelNextData != null )
					{				
						UserMaxExp = levelNextData.UserExp;
						
						UserExp_DisplayCur = UserExp - levelCurData.UserExp;
						UserExp_DisplayMax = levelNextData.UserExp - levelCurData.UserExp;
						
						IsMaxLevel = false;
					}
					else
					{
						UserExp_DisplayCur = 0;
						UserExp_DisplayMax = 0;
						UserMaxExp = 0;
						
						IsMaxLevel = true;
					}
				}
			}
			else
			{
				UserExp_DisplayCur = 0;
				UserExp_DisplayMax = 0;
				UserMaxExp = 0;
				
				IsMaxLevel = true;
			}
		}
		
		/// <summary>
		/// 유저가 얻은 경험치를 추가한다.
		/// </summary>
		/// <returns>레벨업이 됬을경우 True, 레벨업이 안됬을경우 False</returns>
		/// <param name="addExp">추가로 더할 양.</param>
		public bool AddUserExp(int addExp)
		{
			// level cap에 도달했으면 최대 레벨과 최대 경험치로 고정한다.
			if(UserLevel >= RsNetGameData.Get.MaxUserLevel)
			{
				// At the cap, level and experience are pinned to the configured maxima and
				// SettingInfo is not called, so the derived fields keep their last values.
				UserLevel 	= RsNetGameData.Get.MaxUserLevel;
				UserExp 	= RsNetGameData.Get.MaxUserExp;
				
				return false;
			}
			else
			{
				int levelPrev	= UserLevel;
				int levelCur 	= 0;
				int expCur 		= 0;
				
				// RsNetGameData works out the resulting level and experience from the current
				// total plus the gain and writes them into levelCur and expCur, which then replace
				// both stored values.
				RsNetGameData.Get.GetUserLevelInfoByExp(UserExp, addExp, ref levelCur, ref expCur);
				
				UserLevel 	= levelCur;
				UserExp 	= expCur;
				
				// 정보 Setting
				SettingInfo();
				
				// Returns true only when the level actually increased.
				return levelCur > levelPrev;
			}
		}
	}
}
