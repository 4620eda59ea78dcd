/*
 * Fills one achievement row of a scrolling list and keeps its reward button and countdown up to
 * date. OnSpawnedDrawItem receives the row's ItemSlotData, stores the achievement id and passes
 * the CDAchievementInfo to SetAchieveMainSlot. That method looks up the table row and picks one
 * sub-state: complete but unclaimed, normal, hidden or time-limited. Each state fills its own
 * widgets, and SetReward then draws the reward. Time-limited rows that are within an hour of their
 * end run the UpdateExpireTime coroutine, which refreshes the label every tenth of a second and
 * asks for a relayout when the label width changes.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using UnityEngine;

public class RsUILayoutAchieveMainSlot : RsUILayoutDrawItem
{
	public UISprite Icon_Medal;

	public UILabel Label_Title;

	public UILabel Label_Info;

	public UISprite Icon_RewardType;

	public UISprite Icon_RewardItem;

	public UISprite Sprite_BG_Price;

	public UILabel Label_PriceValue;

	public UILabel Label_BadgeAmount;

	public UIProgressBar Progress_Status;

	public UILabel Label_Status_Value;

	public UILabel Label_TimeInfo;

	public UILabel Label_Title_Limit;

	public UILabel Label_Info_Limit;

	public UISprite Icon_Medal_Complete;

	public UILabel Label_Title_Complete;

	public UILabel Label_Info_Complete;

	public RsUIButton Btn_GetReward;

	public UILabel Label_Hidden_Title;

	public UILabel Label_Hidden_Reward;

	public GameObject Widget_reward_info;

	public GameObject Sprite_gauge_fg;

	public Color ColorTimeNormal;

	public Color ColorTimeAlarm;

	/// <summary>
	/// Set at spawn from the slot data and read by OnClickGetReward, so a click acts on the
	/// achievement last drawn in this pooled slot.
	/// </summary>
	private int mAchieveId;

	/// <summary>
	/// Rebuilt on every spawn; SetAchieveMainSlot adds it to Btn_GetReward only when the row shows
	/// the complete state.
	/// </summary>
	private EventDelegate OnClickDelegate;

	/// <summary>
	/// Fetched once in Awake from this GameObject; SetAchieveMainSlot switches it to choose which
	/// group of widgets is shown.
	/// </summary>
	private RsUISubState SubState;

	public RsUILayoutAchieveMainSlot()
	{
	}

	protected override void Awake()
	{
		this.SubState = base.gameObject.GetComponent<RsUISubState>();
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		this.OnClickDelegate = new EventDelegate(new EventDelegate.Callback(this.OnClickGetReward));
		// Missing data, or data of any type other than exactly ItemSlotData (subclasses fail the
		// GetType check), leaves the slot untouched and reports None; a filled slot reports
		// UpdateRect.
		if (owner.mDrawData == null)
		{
			return eRsLayoutSpawnResult.None;
		}
		if (!owner.mDrawData.GetType().Equals(typeof(RsUILayoutAchieveMainSlot.ItemSlotData)))
		{
			return eRsLayoutSpawnResult.None;
		}
		RsUILayoutAchieveMainSlot.ItemSlotData mDrawData = owner.mDrawData as RsUILayoutAchieveMainSlot.ItemSlotData;
		if (mDrawData.AchieveSetInfo != null)
		{
			this.mAchieveId = mDrawData.AchieveSetInfo.m_AchievementId;
			this.SetAchieveMainSlot(mDrawData.AchieveSetInfo);
		}
		base.EventExecuteUpdateInfo();
		return eRsLayoutSpawnResult.UpdateRect;
	}

	public void OnClickGetReward()
	{
		RsUILayoutAchieveMainSlot.ItemSlotData ownerDrawData = this.OwnerDrawData as RsUILayoutAchieveMainSlot.ItemSlotData;
		// Only an unclaimed reward is forwarded to the achievement window, so a click after the
		// claim does nothing here.
		if (!ownerDrawData.AchieveSetInfo.RewardComplete)
		{
			RsUIMode.WindowAchievementMain.SetAchieveComplete(this.mAchieveId);
		}
	}

	public void SetAchieveMainSlot(CDAchievementInfo data)
	{
		// An id with no table row leaves the slot as it was, including its sub-state.
		DBC_AchieveInfoTable data1 = DBC_AchieveInfoTable.GetData(data.m_AchievementId, true);
		if (data1 == null)
		{
			return;
		}
		// Complete and unclaimed takes priority over every other state, even for time-limited or
		// secret achievements. The Contains check keeps the same delegate from being added twice
		// when the slot is refreshed.
		if (data.IsEnableComplete && !data.RewardComplete)
		{
			this.SubState.SetState(eRsUISubState.Achievement_Complete, false);
			this.SetComplete(data1);
			if (!this.Btn_GetReward.onClick.Contains(this.OnClickDelegate))
			{
				this.Btn_GetReward.onClick.Add(this.OnClickDelegate);
			}
		}
		else
		{
			// flag decides whether real progress is shown; only the secret case clears it, which
			// gives an empty bar and "?".
			bool flag = true;
			if (!data.IsUseTimeLimit)
			{
				this.SubState.SetState(eRsUISubState.Achievement_Normal, false);
				this.Label_TimeInfo.text = string.Empty;
				if (!data1.IsSecret)
				{
					this.SetNormal(data1);
					flag = true;
				}
				else
				{
					// Overrides the Normal state set just above.
					this.SubState.SetState(eRsUISubState.Achievement_Hidden, false);
					this.SetSecret();
					flag = false;
				}
			}
			else
			{
				this.SubState.SetState(eRsUISubState.Achievement_Limited, false);
				// Valrinor networks take the end time from the server data and server UTC; the other
				// path parses the table string against local time.
				if (RsNetwork.Get.Kind != eRsNetworkKind.Valrinor)
				{
					this.SetTimeLimit(data1);
				}
				else
				{
					this.SetTimeLimit_Valrinor(data1, data);
				}
				flag = true;
			}
			if (flag)
			{
				this.Progress_Status.value = data.GetProgressValue();
				// Shows raw counts such as "3 / 10", while the bar takes GetProgressValue.
				this.Label_Status_Value.text = string.Format("{0} / {1}", data.ProgressValue, data.CompleteValue);
			}
			else
			{
				this.Progress_Status.value = 0f;
				this.Label_Status_Value.text = string.Format("{0}", "?");
			}
		}
	}

	private void SetComplete(DBC_AchieveInfoTable info)
	{
		this.Icon_Medal_Complete.spriteName = info.IconId;
		this.Label_Title_Complete.text = info.AchieveName;
		this.Label_Info_Complete.text = info.AchieveDescription;
		this.SetReward(info);
	}

	private void SetNormal(DBC_AchieveInfoTable info)
	{
		this.Icon_Medal.spriteName = info.IconId;
		this.Label_Title.text = info.AchieveName;
		this.Label_Info.text = info.AchieveDescription;
		this.SetReward(info);
	}

	private void SetReward(DBC_AchieveInfoTable info)
	{
		// The price background is shown by default and hidden again only for ITEM rewards. Reward
		// types outside the listed cases keep the label and background but leave both icons as
		// they were.
		this.Label_PriceValue.text = string.Format("{0}", info.RewStatusValue);
		this.Sprite_BG_Price.gameObject.SetActive(true);
		switch (info.RewType)
		{
			case Ref_RewardType.GOLD:
			case Ref_RewardType.HEART:
			case Ref_RewardType.CASH:
			{
				this.Label_BadgeAmount.gameObject.SetActive(false);
				RsUtil.SetRewardIcon(this.Icon_RewardItem, info.RewType, false);
				RsUtil.SetRewardIcon(this.Icon_RewardType, info.RewType, true);
				break;
			}
			case Ref_RewardType.ITEM:
			{
				this.Sprite_BG_Price.gameObject.SetActive(false);
				DBC_ItemData dataFromItemId = DBC_ItemData.GetData(info.RewItemId, true);
				if (dataFromItemId != null)
				{
					RsUIAtlasManager.Get.SetSpriteInfo(this.Icon_RewardItem, dataFromItemId.AtlasType, dataFromItemId.IconId);
					// A count of 1 or less hides the badge, and a count of 3 shows "3". If the
					// item row is missing, the icon and badge keep their previous contents.
					if (info.RewItemCnt <= 1)
					{
						this.Label_BadgeAmount.gameObject.SetActive(false);
					}
					else
					{
						this.Label_BadgeAmount.gameObject.SetActive(true);
						UILabel labelBadgeAmount = this.Label_BadgeAmount;
						int rewItemCnt = info.RewItemCnt;
						labelBadgeAmount.text = string.Concat(rewItemCnt.ToString(), string.Empty);
					}
				}
				break;
			}
		}
	}

	private void SetSecret()
	{
		// Only the medal and status text change here; SetAchieveMainSlot then sets the status text
		// and bar again.
		this.Icon_Medal.spriteName = "icon_medal_hidden";
		this.Label_Status_Value.text = "?";
	}

	private void SetTimeLimit(DBC_AchieveInfoTable info)
	{
		this.Label_Title_Limit.text = info.AchieveName;
		this.Label_Info_Limit.text = info.AchieveDescription;
		DateTime dateTime = Convert.ToDateTime(info.LimitTimeEnd);
		// A local-time difference truncated to whole seconds; for example, an end 1 h 30 m away
		// gives 5400.
		TimeSpan dateTime1 = dateTime - DateTime.Now;
		int totalSeconds = (int)dateTime1.TotalSeconds;
		this.Label_TimeInfo.text = RsUtil.GetLabelTime(totalSeconds, false);
		// With more than an hour left (5400) or an end already past, the normal color and a static
		// label are used, and past ends read Time_Expired. From 0 to 3600 inclusive, for example
		// 1800, the alarm color is used and the countdown coroutine takes over.
		if (0 > totalSeconds || totalSeconds > 3600)
		{
			this.Label_TimeInfo.color = this.ColorTimeNormal;
			if (0 > totalSeconds)
			{
				this.Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired, new object[0]);
			}
		}
		else
		{
			this.Label_TimeInfo.color = this.ColorTimeAlarm;
			// The countdown measures against server UTC, so the local end time is handed on in UTC.
			base.StartCoroutine(this.UpdateExpireTime(dateTime.ToUniversalTime()));
		}
		this.SetReward(info);
	}

	private void SetTimeLimit_Valrinor(DBC_AchieveInfoTable info, CDAchievementInfo cdInfo)
	{
		this.Label_Title_Limit.text = info.AchieveName;
		this.Label_Info_Limit.text = info.AchieveDescription;
		// The end comes from the server's Unix timestamp and is compared with the computed server
		// UTC, so the device clock plays no part.
		DateTime endTime = RsUtil.UnixTimeStampToDateTime(cdInfo.mEndLimitTime);
		TimeSpan dateTime = endTime - RsNetwork.CalculateServerUtcNow;
		int totalSeconds = (int)dateTime.TotalSeconds;
		this.Label_TimeInfo.text = RsUtil.GetLabelTime(totalSeconds, false);
		if (cdInfo.m_AchievementId == 135)
		{
			object[] mEndLimitTime = new object[] { "2 SetTimeLimit_Valrinor 요리먹기 : ", endTime };
			RsDebug.Log(eRsDebug.ByTed, string.Concat(mEndLimitTime), new object[0]);
		}
		// Uses the same thresholds as SetTimeLimit; the end time is already UTC, so it goes to the
		// coroutine unchanged.
		if (0 > totalSeconds || totalSeconds > 3600)
		{
			this.Label_TimeInfo.color = this.ColorTimeNormal;
			if (0 > totalSeconds)
			{
				this.Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired, new object[0]);
			}
		}
		else
		{
			this.Label_TimeInfo.color = this.ColorTimeAlarm;
			this.StartCoroutine(this.UpdateExpireTime(endTime));
		}
		this.SetReward(info);
	}

	private IEnumerator UpdateExpireTime(DateTime EndData)
	{
		// Starts at 1 so the loop runs at least once. It exits after the first tick that finds no
		// time left, and that tick has already written Time_Expired.
		int tTotalSeconds = 1;
		float fOldLabelX = this.Label_TimeInfo.localSize.x;

		while (tTotalSeconds > 0)
		{
			TimeSpan dateTime = EndData - RsNetwork.CalculateServerUtcNow;
			tTotalSeconds = (int)dateTime.TotalSeconds;
			if (tTotalSeconds <= 0)
			{
				this.Label_TimeInfo.color = this.ColorTimeNormal;
				this.Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired, new object[0]);
			}
			else
			{
				this.Label_TimeInfo.text = RsUtil.GetLabelTime(tTotalSeconds, false);
				// Only a width change triggers EventExecuteUpdateInfo, for example when the text
				// shrinks from hours to minutes, so the layout is not rebuilt on every tick.
				if (fOldLabelX != this.Label_TimeInfo.localSize.x)
				{
					fOldLabelX = this.Label_TimeInfo.localSize.x;
					base.EventExecuteUpdateInfo();
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		private CDAchievementInfo m_AchieveSetInfo;

		public CDAchievementInfo AchieveSetInfo
		{
			get
			{
				return this.m_AchieveSetInfo;
			}
		}

		/// <summary>
		/// Stores the given object itself, so later changes to it show on the next draw.
		/// </summary>
		public ItemSlotData(CDAchievementInfo dbcAchieveSetInfo)
		{
			this.m_AchieveSetInfo = new CDAchievementInfo();
			this.m_AchieveSetInfo = dbcAchieveSetInfo;
		}

		public ItemSlotData(RsDBAchievementInfo dbcAchieveSetInfo)
		{
			// Builds a new CDAchievementInfo and fills it from the database record through
			// RsNetFunction.CopyTo.
			this.m_AchieveSetInfo = new CDAchievementInfo();
			RsNetFunction.CopyTo(this.m_AchieveSetInfo, dbcAchieveSetInfo);
		}
	}
}
