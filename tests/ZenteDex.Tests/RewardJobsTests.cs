using System;
using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.Tests
{
	/// <summary>Login bonus, post box, quests, achievements, level-up reward, tutorial reward, cheat console, options.</summary>
	public class RewardJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;
		static CDUser Me { get { return RsGlobalUserMgr.Get.MyData; } }

		public RewardJobsTests(GameHost host)
		{
			m_Host = host;
		}

		// the local server's copy of the user (the store)
		static RsDBUser Server(Action<RsDBUser> edit = null)
		{
			RsGlobalLocalDBMgr.IsLocalDbAvailable = true;
			RsDBUser user = null;
			RsNetFunction.GetUserInfo(RsNetwork.Get.UserID, ref user, true);
			if (edit != null)
			{
				edit(user);
				RsNetFunction.SetUserInfo(RsNetwork.Get.UserID, user, true);
			}
			RsGlobalLocalDBMgr.IsLocalDbAvailable = false;
			return user;
		}

		// a line typed into the cheat console (its window shown as the HUD's console button does)
		string Cheat(string command)
		{
			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_CheatConsole);
			m_Host.Do("type RsUIWindowCheatConsole m_Input " + command);
			return m_Host.Do("click RsUIWindowCheatConsole Input_Cheat");
		}

		// the mode a HUD button's RsUIModeHandler begins
		string Begin(eRsUIMode mode)
		{
			RsUIMode.Begin(mode);
			return m_Host.Do("show");
		}

		string Run(System.Collections.IEnumerator request)
		{
			RsTask.Get.Request(request);
			return m_Host.Do("show");
		}

		// quest 1 anew, its one step passed for cash, then completed in the quest window
		string CompleteQuestOne()
		{
			Cheat("cash_f.100");
			Cheat("questclear");
			Cheat("quest.1");
			RsUIMode.WindowQuestMain.SetQuestInfo(1);
			m_Host.Do("show");
			RsUIMode.WindowQuestMain.OnButton_StepPass(0);
			m_Host.Do("show");
			return m_Host.Do("click RsUIWindowQuestMain OnButton_Complete");
		}

		// the login bonus falls due again, as on the next day (lastDay: the day claimed last)
		void NextDay(int lastDay = -1)
		{
			Server(u => { if (lastDay >= 0) u.LoginBonus.LastReceiveDayNum = lastDay; u.LoginBonus.LastReceiveDate = RsTimeSystem.UtcNow.AddDays(-1); });
			RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());
			m_Host.Do("show");
			m_Host.Do("click RsUIWindowLoginBonusWeekly CloseWindow");
		}

		static CDGameOption SavedOption()
		{
			return RsNetConstants.LoadXml<CDGameOption>(RsUtil.pathForDocumentsFile(Constants.FILE_GAMEOPTION));
		}

		void LogBackIn()
		{
			m_Host.Do("type RsUIWindowLoginMain InputName " + m_Host.UserID);
			Assert.Contains("[status Playing]", m_Host.Do("click RsUIWindowLoginMain OnButton_LoginToLocal"));
		}

		[Fact]
		public void LoginBonus_SameDayGivesNothing_NextDayPostsThatDaysReward()
		{
			int day = Server().LoginBonus.LastReceiveDayNum;
			int mails = Server().PostBox.PostDict.Count;
			RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());
			m_Host.Do("show");
			Assert.True(Me.LoginBonus.hasReceived);
			Assert.Equal(day, Server().LoginBonus.LastReceiveDayNum);
			Assert.Equal(mails, Server().PostBox.PostDict.Count);

			string screen = Cheat(".loginbonus.nextday");
			Assert.Contains("RsUIWindowLoginBonusWeekly", screen);
			Assert.Equal((day + 1) % 7, Me.LoginBonus.dayNum);
			Assert.False(Me.LoginBonus.hasReceived);
			RsDBUser server = Server();
			Assert.Equal(mails + 1, server.PostBox.PostDict.Count);
			Assert.Equal(server.PostBox.PostDict.Keys.OrderBy(k => k), Me.PostBox.PostDict.Keys.OrderBy(k => k));
			Assert.Contains(server.PostBox.PostDict.Values, p => p.MailBoxType == Ref_MailBox.Mailbox_DailyReward && p.Post_DailyRewardDay == (day + 1) % 7 + 1);
			m_Host.Do("click RsUIWindowLoginBonusWeekly CloseWindow");
		}

		[Fact]
		public void LoginBonus_AfterTheSeventhDay_StartsTheWeekAgain()
		{
			NextDay(6);
			Assert.Equal(0, Me.LoginBonus.dayNum);
			Assert.Equal(0, Server().LoginBonus.LastReceiveDayNum);
			Assert.Contains(Me.PostBox.PostDict.Values, p => p.Post_DailyRewardDay == 1 && p.Post_ValueKind == Ref_RewardType.GOLD && p.Post_SubValue == 100);
		}

		[Fact]
		public void PostBox_ListsTheMail_ReceivesOneThenAll_AndDeletesExpiredMail()
		{
			for (int i = 0; i < 3; i++)
				NextDay();	// three days in a row: gold and item mail
			Assert.Contains("RsUIWindowPostBox", Begin(eRsUIMode.Post_main));
			RsUIWindowPostBox box = RsUIMode.WindowPostBox;
			Assert.Equal(Server().PostBox.PostDict.Keys.OrderBy(k => k), Me.PostBox.PostDict.Keys.OrderBy(k => k));

			CDPost gold = Me.PostBox.PostDict.Values.First(p => p.Post_ValueKind == Ref_RewardType.GOLD);
			long goldBefore = Me.Profile.Gold;
			box.ReceivePost(gold);	// a mail slot's receive button
			m_Host.Do("show");
			Assert.Equal(goldBefore + gold.Post_SubValue, Me.Profile.Gold);
			Assert.Equal(Me.Profile.Gold, Server().Profile.Gold);
			Assert.False(Server().PostBox.PostDict.ContainsKey(gold.Post_UniqueKey));
			Assert.False(Me.PostBox.PostDict.ContainsKey(gold.Post_UniqueKey));

			int items = Me.PostBox.PostDict.Values.Where(p => p.StackItem != null && p.StackItem.Item_ID == 1002).Sum(p => p.Post_SubValue);
			int itemsBefore = Me.Inventory.GetItemCount(1002);
			Assert.True(items > 0);
			m_Host.Do("click RsUIWindowPostBox OnClickAllReceive");
			Assert.Empty(Server().PostBox.PostDict);
			Assert.Empty(Me.PostBox.PostDict);
			Assert.Equal(itemsBefore + items, Me.Inventory.GetItemCount(1002));
			Assert.Equal(itemsBefore + items, Server().Inventory.GetItemCount(1002, Server()));

			// mail past its keeping time (the MailBox table's ExpireTime) is deleted when the list loads
			NextDay();
			long old = Server().PostBox.PostDict.Keys.Single();
			Server(u => u.PostBox.PostDict[old].CreateDate = DateTime.Now.AddDays(-8).ToString("yyyyMMddHHmmss"));
			m_Host.Do("click RsUIWindowPostBox OnClickRefresh");
			Assert.Empty(Server().PostBox.PostDict);
			Assert.Empty(Me.PostBox.PostDict);
			RsUIMode.End(eRsUIMode.Post_main);
		}

		[Fact]
		public void Quest_StepPassedForCash_ThenCompleted_PaysTheRewardAndOffersTheNextQuests()
		{
			Cheat("cash_f.100");
			Cheat("questclear");
			Cheat("quest.2");
			Assert.Equal(new long[] { 2 }, Me.Quest.QuestInfoDict.Keys.ToArray());
			RsUIMode.WindowQuestMain.SetQuestInfo(2);	// a quest slot of the room's quest list
			m_Host.Do("show");
			Assert.False(Server().Quest.QuestInfoProgressDict[2].IsNew);

			// a quest whose steps are not done cannot be completed
			m_Host.Do("click RsUIWindowQuestMain OnButton_Complete");
			Assert.True(Server().Quest.QuestInfoProgressDict.ContainsKey(2));

			int cash = Me.Profile.Cash_Free;
			RsUIMode.WindowQuestMain.OnButton_StepPass(0);
			m_Host.Do("show");
			Assert.Equal(cash - 5, Me.Profile.Cash_Free);
			Assert.Equal(cash - 5, Server().Profile.Cash_Free);
			Assert.True(Me.Quest.GetProgressQuestInfo(2).IsEnableComplete);

			int items = Me.Inventory.GetItemCount(2201);
			string screen = m_Host.Do("click RsUIWindowQuestMain OnButton_Complete");
			Assert.Contains("RsUIWindowQuestResult", screen);
			Assert.Equal(2201, CDQuestMain.Get.RewItemId1);	// the result window's reward slot
			Assert.Equal(items + 1, Me.Inventory.GetItemCount(2201));
			Assert.Equal(items + 1, Server().Inventory.GetItemCount(2201, Server()));
			Assert.Contains(2, Server().Quest.QuestCompleteList);
			// the quests the server offers now (quest 1 again, after questclear) come with the response
			Assert.Equal(Server().Quest.QuestInfoProgressDict.Keys.Select(k => (long)k).OrderBy(k => k), Me.Quest.QuestInfoDict.Keys.OrderBy(k => k));
			Assert.DoesNotContain(2L, Me.Quest.QuestInfoDict.Keys);
		}

		[Fact]
		public void Achievement_ReachingLevelTwoMakesItClaimable_ClaimingPaysTheCash()
		{
			Cheat("ulv.1.5");	// level 1, 5 exp short of level 2
			CompleteQuestOne();	// +20 exp
			Assert.Equal(2, Me.LevelInfo.UserLevel);
			Assert.True(Me.Achievement.AchievementInfoDict[2].IsEnableComplete);

			Assert.Contains("RsUIWindowAchievement", Begin(eRsUIMode.Achievement));
			int cash = Me.Profile.Cash_Free;
			RsUIMode.WindowAchievementMain.SetAchieveComplete(2);	// an achievement slot's claim button
			string screen = m_Host.Do("show");
			Assert.Contains("RsUIWindowAchieveCompletePopup", screen);
			Assert.Equal(cash + 5, Me.Profile.Cash_Free);
			Assert.Equal(cash + 5, Server().Profile.Cash_Free);
			Assert.True(Me.Achievement.AchievementInfoDict[2].RewardComplete);
			Assert.True(Server().Achievement.AchieveInfoCompleteDict.ContainsKey(2));
			RsUIMode.End(eRsUIMode.Achievement);
		}

		[Fact]
		public void LevelUp_GivesTheLevelTablesCash_AndShowsTheResultWindow()
		{
			Cheat("ulv.1.5");
			int cash = Me.Profile.Cash_Free;
			string screen = Cheat("uexp.10");
			Assert.Contains("RsUIWindowLevelUpResult", screen);
			Assert.Equal(2, Me.LevelInfo.UserLevel);
			Assert.Equal(2, Server().LevelInfo.UserLevel);
			Assert.Equal(cash + DBC_LevelTable.GetData(2).RewCashValue, Me.Profile.Cash_Free);
			Assert.Equal(Me.Profile.Cash_Free, Server().Profile.Cash_Free);
		}

		[Fact]
		public void Tutorial_MainRoomSavePointIsStored_AndItsRewardIsGivenOnce()
		{
			Assert.True(Me.Tutorial.isTutorialComplete_MainRoom);
			Assert.Contains(190100, Server().Tutorial.Complete_SavePointList);

			long gold = Me.Profile.Gold;
			int items = Me.Inventory.GetItemCount(1001);
			string screen = Run(RsTutorialManager.GET.RequestRewardItem(1));	// a reward step of the tutorial
			Assert.Contains("RsUIWindowTutorialReward", screen);
			Assert.Equal(gold + 100, Me.Profile.Gold);
			Assert.Equal(gold + 100, Server().Profile.Gold);
			Assert.Equal(items + 2, Me.Inventory.GetItemCount(1001));

			Run(RsTutorialManager.GET.RequestRewardItem(1));
			Assert.Equal(gold + 100, Server().Profile.Gold);
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		[Fact]
		public void CheatConsole_ServerCommandsChangeBothSides_ListCommandsStayLocal_UnknownIsRefused()
		{
			long gold = Me.Profile.Gold;
			Assert.Contains("gold.500", Cheat("gold.500"));
			Assert.Equal(gold + 500, Me.Profile.Gold);
			Assert.Equal(gold + 500, Server().Profile.Gold);

			int items = Me.Inventory.GetItemCount(1001);
			Cheat("item.1001.4");
			Assert.Equal(items + 4, Me.Inventory.GetItemCount(1001));
			Assert.Equal(items + 4, Server().Inventory.GetItemCount(1001, Server()));

			Cheat("zoneopenall");
			int zones = RsNetGameData.Get.GetZoneList(Me.Home.CurrentFieldID).Count;
			Assert.Equal(zones, Server().Home.FieldDic.Values.Cast<RsDBField>().Single(f => f.Field_ID == Me.Home.CurrentFieldID).ZoneDic.Count);
			Assert.Equal(zones, Me.Home.CurrentField.ZoneList.Count);

			RsUIWindowCheatConsole console = RsUIMode.WindowCheatConsole;
			Cheat(".value");
			Assert.Contains(".gold.value", console.m_ConsoleList);
			Assert.Equal("", console.m_Input.value);

			Assert.Contains("RsUIMessageBox", Cheat("gold.lots"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");
			Assert.Equal(gold + 500, Server().Profile.Gold);
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		[Fact]
		public void Options_SoundAndPushToggles_AreSavedToTheOptionFile()
		{
			Assert.Contains("RsUIWindowGameOption", Begin(eRsUIMode.Setting_main));
			RsUIWindowGameOption window = RsUIMode.WindowGameOption;
			bool fx = !RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON, push = !RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
			window.Toggle_Sound_FX.value = fx;
			window.SetSoundFX(window.Toggle_Sound_FX);	// the toggles' onChange
			window.Toggle_Push.value = push;
			window.SetPushAlarm(window.Toggle_Push);
			m_Host.Do("click RsUIWindowGameOption SubmitGameOption");
			CDGameOption saved = SavedOption();
			Assert.Equal(fx, saved.Sound_FX_ON);
			Assert.Equal(push, saved.Push_Alarm_ON);
			RsUIMode.End(eRsUIMode.Setting_main);
		}

		[Fact]
		public void Options_LogOut_ForgetsTheLastUserAndReturnsToLogin()
		{
			Begin(eRsUIMode.Setting_main);
			Assert.Equal(m_Host.UserID, SavedOption().LastUserID);
			Assert.Contains("RsUIWindowLoginMain", m_Host.Do("click RsUIWindowGameOption OnClickLogOut"));
			Assert.Equal(eRsGameStatus.Login, GameHost.Status);
			Assert.Equal("", SavedOption().LastUserID);	// the next start asks for a name
			LogBackIn();
			Assert.Equal(m_Host.UserID, SavedOption().LastUserID);
		}

		[Fact]
		public void Options_Leave_AsksFirst_CancelKeepsPlaying_OkReturnsToLogin()
		{
			Begin(eRsUIMode.Setting_main);
			Assert.Contains("RsUIMessageBox", m_Host.Do("click RsUIWindowGameOption OnClickSignOut"));
			m_Host.Do("click RsUIMessageBox OnButtonCancel");
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);

			m_Host.Do("click RsUIWindowGameOption OnClickSignOut");
			Assert.Contains("RsUIWindowLoginMain", m_Host.Do("click RsUIMessageBox OnButtonOk"));
			Assert.Equal(eRsGameStatus.Login, GameHost.Status);
			LogBackIn();
		}
	}
}
