using UnityEngine;

using System;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBLastGame : RsDBVersion, ICloneable
	{
		public int				World_ID;                     //  최종 접속한 월드 ID
		public long				MinigameStartUniqueKey;       //  최종 플레이한 미니게임
		public int				Minigame_ID;                  //  최종 플레이한 미니게임
		public DateTime			MinigameStartTime;            //  최종 플레이한 미니게임 시작 시각.

		public RsDBLastGame()
		{
		}

		public object Clone()
		{
			// Every field is a value type, so the memberwise copy is already independent of the
			// source.
			RsDBLastGame obj = (RsDBLastGame)MemberwiseClone();
			return obj;
		}
	}
}
