/*
 * Counts down to the daily reset: SetDailyResetTimer arms it, UpdateTimer ticks the base timer
 * only while armed, and completion disarms it, requests the daily data reset and marks the login
 * bonus reset.
 */
using System;
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

using ZenteDex.GameContext;

public class CDDailyResetTimer : CDTimer
{
	protected bool isUpdateTimer;

	public CDDailyResetTimer()
	{
		
	}

	public void SetDailyResetTimer( DateTime currentServerTime, long remainMiliseconds )
	{
		isUpdateTimer = true;
		InitTimer( currentServerTime, currentServerTime.AddedDateTime( remainMiliseconds ) );
	}
	public override void UpdateTimer()
	{
		if(!isUpdateTimer)
		{
			return;
		}

		base.UpdateTimer();
	}
	protected override void OnCompleteTimer()
	{
		base.OnCompleteTimer();

		isUpdateTimer = false;

		RsRequest.Do_ResetDailyGameData();

		RsGlobalUserMgr.Get.MyData.LoginBonus.dailyReset = true;
	}
}
