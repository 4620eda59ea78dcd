/*
 * Keeps the user's level and experience in SafeInt wrappers and moves them through the shared
 * game-data tables. AddUserExp hands the current experience and the gain to RsNetGameData, which
 * works out the new level and experience. SetUserLevelWithExp sets both from the table entry for a
 * given level.
 */
using UnityEngine;

using System;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBLevelInfo : RsDBVersion, ICloneable
	{
		SafeInt		m_UserLevel = new SafeInt(1);
		public int UserLevel
		{
			get		{ return m_UserLevel.Get(); }
			set		{ m_UserLevel.Set(value); }
		}

		SafeInt		m_UserExp = new SafeInt();              //  경험치.
		public int UserExp
		{
			get		{ return m_UserExp.Get(); }
			set		{ m_UserExp.Set(value); }
		}

		public RsDBLevelInfo()
		{
		}

		public object Clone()
		{
			RsDBLevelInfo obj = (RsDBLevelInfo)MemberwiseClone();
			return obj;
		}

		/// <summary>
		/// Once the level has reached MaxUserLevel, it pins level and experience to the table
		/// maximums and returns false. Otherwise both values are overwritten with what
		/// GetUserLevelInfoByExp returns, with levelUpInfo passed through to it.
		/// </summary>
		public bool AddUserExp(int addExp, ref RsDBHome home, ResLevelUpInfo levelUpInfo)
		{
			if (UserLevel >= RsNetGameData.Get.MaxUserLevel)
			{
				UserLevel = RsNetGameData.Get.MaxUserLevel;
				UserExp = RsNetGameData.Get.MaxUserExp;
				return false;
			}

			int level = 0;
			int exp = 0;
			RsNetGameData.Get.GetUserLevelInfoByExp(UserExp, addExp, ref level, ref exp, levelUpInfo);

			// 사용자 레벨과 경험치를 반영한다.
			UserLevel = level;
			UserExp = exp;
			return true;
		}

		public void SetUserLevelWithExp(int level)
		{
			int nLvStart = 0;
			int nExp = 0;
			RsNetGameData.Get.GetUserLevelInfoByLevel(level, ref nLvStart, ref nExp);

			UserLevel = nLvStart;
			UserExp = nExp;
		}
	}
}
