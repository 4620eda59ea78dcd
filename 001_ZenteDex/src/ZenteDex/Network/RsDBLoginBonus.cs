/*
 * Stores the most recent login-bonus collection time and day number; a new record starts at the
 * current UTC time with day -1.
 */
using UnityEngine;

using System;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBLoginBonus : RsDBVersion, ICloneable
	{
		public DateTime LastReceiveDate = DateTime.UtcNow;			// 최근 수령 날짜
		public int LastReceiveDayNum = -1;							// 최근 수령 일차

		public RsDBLoginBonus()
		{
		}

		public object Clone()
		{
			RsDBLoginBonus obj = (RsDBLoginBonus)MemberwiseClone();
			return obj;
		}
	}
}
