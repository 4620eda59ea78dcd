using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>Login bonus, post box, quests, achievements and titles, level-up reward, tutorial reward, cheat console, options, run by the player's typed lines from the room.</summary>
	public class RewardJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;
		static CDUser Me { get { return RsGlobalUserMgr.Get.MyData; } }

		public RewardJobsTests(GameHost host)
		{
			m_Host = host;
			Back();
		}

		string Do(string line) { return m_Host.Do(line); }

		static int Count(string screen, string start)
		{
			return screen.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l.Trim(), "^" + start + "\\d+:"));
		}

		// the local server's copy of the user (the store), edited first if asked (the clock's part in a test)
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

		// a line typed into the cheat console, opened with the room's console button, and sent
		string Console(string command)
		{
			Do("click RsUIWindowMainMenu Cheat");
			Do("type RsUIWindowCheatConsole m_Input " + command);
			return Do("click RsUIWindowCheatConsole Send");
		}

		// quest 1 anew from the room's quest list: its step passed for cash if it is open, then completed
		string CompleteQuestOne()
		{
			Console("cash_f.100");
			Console("questclear");
			Console("quest.1");
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1");
			Do("click RsUIWindowQuestMain StepPass1");
			Do("click RsUIMessageBox m_Type2_Button_Ok");	// its price asked
			return Do("click RsUIWindowQuestMain Complete");
		}

		// level 2 (achievement 2's goal) reached by quest 1's exp, the achievement window opened
		string ReachLevelTwo()
		{
			Console("ulv.1.5");	// level 1, 5 exp short of level 2
			CompleteQuestOne();	// +20 exp
			Back();
			return Do("click RsUIWindowMainMenu Achievement");
		}

		// the login bonus falls due again, as on the next day (lastDay: the day claimed last)
		void NextDay(int lastDay = -1)
		{
			Server(u => { if (lastDay >= 0) u.LoginBonus.LastReceiveDayNum = lastDay; u.LoginBonus.LastReceiveDate = RsTimeSystem.UtcNow.AddDays(-1); });
			RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());
			Do("show");
			Do("click RsUIWindowLoginBonusWeekly CloseWindow");
		}

		static CDGameOption SavedOption()
		{
			return RsNetConstants.LoadXml<CDGameOption>(RsUtil.pathForDocumentsFile(Constants.FILE_GAMEOPTION));
		}

		void LogBackIn()
		{
			Do("type RsUIWindowLoginMain InputName " + m_Host.UserID);
			Assert.Contains("[status Playing]", Do("click RsUIWindowLoginMain OnButton_LoginToLocal"));
		}

		[Fact]
		public void LoginBonus_SameDayGivesNothing_NextDayPostsThatDaysReward()
		{
			Server(u => u.LoginBonus.LastReceiveDate = RsTimeSystem.UtcNow);	// the bonus taken just now (the sign-up's may be yesterday's)
			int day = Server().LoginBonus.LastReceiveDayNum;
			int mails = Server().PostBox.PostDict.Count;
			RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());	// what each login runs
			Do("show");
			Assert.True(Me.LoginBonus.hasReceived);
			Assert.Equal(day, Server().LoginBonus.LastReceiveDayNum);
			Assert.Equal(mails, Server().PostBox.PostDict.Count);

			Assert.Contains("RsUIWindowLoginBonusWeekly:", Console(".loginbonus.nextday"));
			Assert.Equal((day + 1) % CDLoginBonus.MaxDayCount, Me.LoginBonus.dayNum);
			RsDBUser server = Server();
			Assert.Equal(mails + 1, server.PostBox.PostDict.Count);
			Assert.Contains(server.PostBox.PostDict.Values, p => p.MailBoxType == Ref_MailBox.Mailbox_DailyReward && p.Post_DailyRewardDay == (day + 1) % CDLoginBonus.MaxDayCount + 1);
			Do("click RsUIWindowLoginBonusWeekly CloseWindow");
			Back();
			Assert.Equal(mails + 1, Count(Do("click RsUIWindowMainMenu Postbox"), "RsUILayoutPostSlot#"));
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
		public void PostBox_ReceivesOneThenAll_AndDeletesExpiredMail()
		{
			for (int i = 0; i < 3; i++)
				NextDay();	// three days in a row: gold and item mail
			Back();
			int mails = Server().PostBox.PostDict.Count;
			Assert.Equal(mails, Count(Do("click RsUIWindowMainMenu Postbox"), "RsUILayoutPostSlot#"));

			// a slot's receive button
			Assert.Equal(mails - 1, Count(Do("click RsUIWindowPostBox Receive"), "RsUILayoutPostSlot#"));
			Assert.Equal(mails - 1, Server().PostBox.PostDict.Count);

			RsDBUser before = Server();
			long gold = before.Profile.Gold + before.PostBox.PostDict.Values.Where(p => p.Post_ValueKind == Ref_RewardType.GOLD).Sum(p => p.Post_SubValue);
			int items = before.GetItemCurrentCount(1002) + before.PostBox.PostDict.Values.Where(p => p.m_Stackitem != null && p.m_Stackitem.Item_ID == 1002).Sum(p => p.Post_SubValue);
			Assert.Equal(0, Count(Do("click RsUIWindowPostBox AllReceive"), "RsUILayoutPostSlot#"));
			Assert.Empty(Server().PostBox.PostDict);
			Assert.Equal(items, Server().GetItemCurrentCount(1002));
			Assert.Contains("\"" + gold + "\"", Line(Do("click RsUIWindowPostBox Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(gold, Server().Profile.Gold);

			// mail past its keeping time (the MailBox table's ExpireTime) is deleted when the list loads
			NextDay();
			long old = Server().PostBox.PostDict.Keys.Single();
			Server(u => u.PostBox.PostDict[old].CreateDate = DateTime.Now.AddDays(-8).ToString("yyyyMMddHHmmss"));
			Do("click RsUIWindowMainMenu Postbox");
			Assert.Equal(0, Count(Do("click RsUIWindowPostBox Refresh"), "RsUILayoutPostSlot#"));
			Assert.Empty(Server().PostBox.PostDict);
		}

		[Fact]
		public void PostBox_AClothWithTheDressRoomFull_OffersTheDressRoomsExtension_ExtendedItIsReceived()
		{
			Console("item.3101." + (Me.Inventory.MaxUniqueSlotCount - Me.Inventory.UniqueItemList.Count));	// the dress room filled
			long mail = RsKeyGenerator.Instance.NewKey(m_Host.UserID, "test");	// a cloth in the post box, as a full dress room mails it
			Server(u => u.PostBox.AddPost(mail, new RsDBPost(Ref_MailBox.Mailbox_Dressroom_Fail, new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(m_Host.UserID, "test"), 3101))));
			SetCash(100);
			Back();
			string screen = Do("click RsUIWindowMainMenu Postbox");
			string slot = screen.Split('\n').Select(l => l.Trim()).First(l => l.Contains("\"Mailbox_Dressroom_Fail\"")).Split(':')[0];

			// refused: the next step's added slots and price are shown, the mail stays
			DBC_DressroomExpandData next = DBC_DressroomExpandData.GetData(Me.Inventory.DressRoomExpandDataID + 1);
			Assert.StartsWith("RsUIWindowDressRoomInventoryExtend: \"Expand_Dressroom_Ask\" \"" + next.AddCnt + "\" \"" + next.BuyPriceValue + "\"", Line(Do("click RsUIWindowPostBox " + slot + "/Receive"), "RsUIWindowDressRoomInventoryExtend:"));
			Assert.True(Server().PostBox.PostDict.ContainsKey(mail));

			// extended for cash (asked first): the window closes, the price is taken on both sides
			Do("click RsUIWindowDressRoomInventoryExtend Extend");
			Assert.DoesNotContain("RsUIWindowDressRoomInventoryExtend:", Do("click RsUIMessageBox m_Type2_Button_Ok"));
			Assert.Equal(next.DressroomId, Server().Inventory.DressRoomExpandDataID);
			Assert.Equal(100 - next.BuyPriceValue, Server().Profile.Cash_Free);
			Assert.Equal(100 - next.BuyPriceValue, Me.Profile.Cash_Free);

			int clothes = Server().Inventory.InventoryUniqItemDict.Count;
			Assert.DoesNotContain("\"Mailbox_Dressroom_Fail\"", Do("click RsUIWindowPostBox " + slot + "/Receive"));
			Assert.False(Server().PostBox.PostDict.ContainsKey(mail));
			Assert.Equal(clothes + 1, Server().Inventory.InventoryUniqItemDict.Count);
		}

		[Fact]
		public void Quest_StepPassedForCash_ThenCompleted_PaysTheReward()
		{
			Console("questclear");
			Console("quest.2");
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			string screen = Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1");
			Assert.StartsWith("RsUIWindowQuestMain: \"Quest 2\"", Line(screen, "RsUIWindowQuestMain:"));
			Assert.False(Server().Quest.QuestInfoProgressDict[2].IsNew);
			// a quest whose steps are not done offers no complete button
			Assert.DoesNotContain("Complete:", screen);

			// the pass costs 5 cash: refused short of it, the step stays open; else asked, then paid
			SetCash(2);
			Assert.Contains("\"NotEnough_Cash\"", Line(Do("click RsUIWindowQuestMain StepPass1"), "RsUIMessageBox:"));
			Assert.DoesNotContain("Complete:", Do("click RsUIMessageBox m_Type2_Button_Cancel"));
			Assert.Equal(2, Server().Profile.Cash_Free);
			SetCash(100);
			int items = Server().GetItemCurrentCount(2201);
			Assert.Contains("\"Cash_Pay_Ask\"", Line(Do("click RsUIWindowQuestMain StepPass1"), "RsUIMessageBox:"));
			Assert.Contains("Complete:", Do("click RsUIMessageBox m_Type2_Button_Ok"));
			Assert.Equal(95, Server().Profile.Cash_Free);

			Assert.StartsWith("RsUIWindowQuestResult: \"Quest 2\"", Line(Do("click RsUIWindowQuestMain Complete"), "RsUIWindowQuestResult:"));
			Assert.Equal(items + 1, Server().GetItemCurrentCount(2201));
			Assert.Contains(2, Server().Quest.QuestCompleteList);
			Assert.DoesNotContain(2, Server().Quest.QuestInfoProgressDict.Keys);
		}

		[Fact]
		public void Quest_StepShortcut_ShowsTheStepsMoves_AMoveGoesThere_ASingleMoveIsTakenAtOnce()
		{
			Console("item.1001.1");	// held: the inventory is one of its moves, the seed shop (a seed yields it) another
			Console("questclear");
			Console("quest.1");
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1");
			string screen = Do("click RsUIWindowQuestMain StepShortcut1");
			Assert.StartsWith("RsUIWindowQuestStepShortcut: \"Quest 1\" \"Step 101\"", Line(screen, "RsUIWindowQuestStepShortcut:"));
			Assert.Equal(1001, RsUIMode.WindowQuestStepShortcut.GetItemData().ItemId);
			Assert.Equal("ToInven:", Line(screen, "ToInven:"));
			Assert.DoesNotContain("ToCrafting:", screen);	// Item 1001 is made by no recipe
			screen = Do("click RsUIWindowQuestStepShortcut ToShop");
			Assert.Contains("\"Item 2001\"", Line(screen, "RsUILayoutShopSlot#1:"));
			Assert.DoesNotContain("RsUIWindowQuestStepShortcut:", screen);

			// quest 2's step (craft Item 1101) has one move, crafting: the recipe opens at once
			CompleteQuestOne();
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1");
			Assert.Contains("\"Item 1002\"", Line(Do("click RsUIWindowQuestMain StepShortcut1"), "Material2:"));	// the make window, its materials
		}

		[Fact]
		public void Achievement_ReachingLevelTwoMakesItClaimable_ClaimingPaysTheCash_ItsTitleIsUsedAndCleared()
		{
			Assert.Contains("\"Achievement 2\"", Line(ReachLevelTwo(), "RsUILayoutAchieveMainSlot#1:"));
			Assert.Equal(2, Server().LevelInfo.UserLevel);
			int cash = Server().Profile.Cash_Free;
			string screen = Do("click RsUIWindowAchievement Btn_GetReward");
			Assert.StartsWith("RsUIWindowAchieveCompletePopup: \"Achievement 2\" \"5\"", Line(screen, "RsUIWindowAchieveCompletePopup:"));
			Assert.True(Server().Achievement.AchieveInfoCompleteDict.ContainsKey(2));
			Assert.Equal(cash + 5, Server().Profile.Cash_Free);

			// the claimed slot now shows the unfinished Achievement 1: no claim button, nothing more is paid; the window
			// opened on the achievement tab, so the claimed one's title is not listed with them
			screen = Do("click RsUIWindowAchieveCompletePopup Close");
			Assert.Contains("\"Achievement 1\"", Line(screen, "RsUILayoutAchieveMainSlot#1:"));
			Assert.DoesNotContain("RsUILayoutTitleNameSlot", screen);
			Assert.StartsWith("RsUIWindowAchievement has no control", Do("click RsUIWindowAchievement Btn_GetReward"));
			Assert.False(Server().Achievement.AchieveInfoCompleteDict.ContainsKey(1));
			Assert.Equal(cash + 5, Server().Profile.Cash_Free);

			// the title tab lists the achievement's title alone: use it, then clear it
			screen = Do("click RsUIWindowAchievement Toggle_TitleNames");
			Assert.Contains("\"Title 2\"", Line(screen, "RsUILayoutTitleNameSlot#1:"));
			Assert.DoesNotContain("RsUILayoutAchieveMainSlot", screen);
			Do("click RsUIWindowAchievement Btn_UseTitle");
			Assert.Equal(2, Server().Achievement.CurrentAchiveTitieID);
			Assert.Equal(DBC_AchieveInfoTable.GetData(2, true).TitleName, Server().Profile.Title);

			Do("click RsUIWindowAchievement Btn_UnUseTitle");
			Assert.Equal(0, Server().Achievement.CurrentAchiveTitieID);
			Assert.Equal(string.Empty, Server().Profile.Title);

			// the achievement tab again lists the achievements alone
			screen = Do("click RsUIWindowAchievement Toggle_Achievement");
			Assert.Contains("\"Achievement 1\"", Line(screen, "RsUILayoutAchieveMainSlot#1:"));
			Assert.DoesNotContain("RsUILayoutTitleNameSlot", screen);
		}

		[Fact]
		public void Achievement_AClaimedOne_IsNotCountedAgainAfterLoggingBackIn()
		{
			GameHost other = new GameHost();	// a new user: its achievement 2 not claimed yet
			try
			{
				ReachLevelTwo();
				Do("click RsUIWindowAchievement Btn_GetReward");
				Do("click RsUIWindowAchieveCompletePopup Close");
				Assert.Equal("Achievement:", Line(Do("click RsUIWindowAchievement Close"), "Achievement:"));

				ToLoginWindow();
				Do("type RsUIWindowLoginMain InputName " + other.UserID);
				Assert.Contains("[status Playing]", Do("click RsUIWindowLoginMain OnButton_LoginToLocal"));
				Assert.Equal("Achievement:", Line(Do("show"), "Achievement:"));
			}
			finally
			{
				ToLoginWindow();
				LogBackIn();
			}
		}

		[Fact]
		public void Achievement_ACopysStepCompleted_LeavesTheOriginalsStepOpen()
		{
			RsDBAchievementInfo achievement = new RsDBAchievementInfo();
			((RsDBAchievementInfo)achievement.Clone()).StepComplete(0);
			Assert.False(achievement.StepInfo.IsComplete);
		}

		[Fact]
		public void Achievement_ATimedOnesEnd_IsReadInTheDevicesTimeZone()
		{
			string shipped = Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_AchieveInfoTable._QuotedTableName + ".sql");
			string zone = Environment.GetEnvironmentVariable("TZ");
			try
			{
				// a device nine hours ahead of UTC; achievement 1 ends an hour from now, in the table's local time
				Environment.SetEnvironmentVariable("TZ", "Asia/Seoul");
				TimeZoneInfo.ClearCachedData();
				DBC_AchieveInfoTable.LoadByEditor(Encoding.UTF8.GetBytes(File.ReadAllText(shipped)
					+ "\nUPDATE AchieveInfoTable SET UsePeriod = 1, LimitTimeEnd = '" + DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE AchieveId = 1;"));
				Me.Achievement.SetByDB(Server().Achievement);	// the achievements read anew, as at login
				Assert.InRange(Me.Achievement.RemainSeconds, 3000, 7200);	// not ten hours
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
				DBC_AchieveInfoTable.LoadByEditor(File.ReadAllBytes(shipped));
				Me.Achievement.SetByDB(Server().Achievement);
			}
		}

		// the request board, the request table edited first; the board renewed at this read if asked, else kept
		string RequestBoard(string edit, bool renew)
		{
			string shipped = Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_RequestData._QuotedTableName + ".sql");
			DBC_RequestData.LoadByEditor(Encoding.UTF8.GetBytes(File.ReadAllText(shipped) + "\n" + edit));
			Server(u => u.Request.UpdateTime = RsTimeSystem.UtcNow.AddDays(renew ? -1 : 1));
			return Do("touch Item_2503");
		}

		[Fact]
		public void Request_AnNpcRequestsHeartReward_IsCountedUpToTheHeartsHeld()
		{
			try
			{
				new GameHost();	// a new user: request 1 (2 x item 1001, of the 5 it holds) on its board
				// request 1's second reward, 10 exp, made 7 hearts; the cash held unlike the hearts
				string screen = RequestBoard("UPDATE RequestData SET RewType2 = 3, RewStatusValue2 = 7 WHERE RequestId = 1;", false);
				SetCash(50);
				string slot = screen.Split('\n').Select(l => l.Trim()).Single(l => l.StartsWith("RsUILayoutRequestNpcSlot#") && l.Contains("\"50\""));
				Do("click RsUIWindowRequest " + slot.Substring(0, slot.IndexOf(':')));
				Do("click RsUIWindowRequestInfo Accept");
				// the hearts' pop-up, which the room's heart counter counts up to as it arrives
				RsFarmingResultExp hearts = UnityEngine.Resources.FindObjectsOfTypeAll<RsFarmingResultExp>().Single(p => p.RewardType == Ref_RewardType.HEART && p.RewardValue == 7);
				Assert.Equal(Server().Profile.Heart, hearts.TotalValue);
			}
			finally
			{
				DBC_RequestData.LoadByEditor(File.ReadAllBytes(Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_RequestData._QuotedTableName + ".sql")));
				ToLoginWindow();
				LogBackIn();
			}
		}

		[Fact]
		public void Request_AFriendsRequest_StaysOnTheRenewedBoard_WhenNoNpcRequestIsOpenToThePlayer()
		{
			try
			{
				// a second user asks for 1 x item 1002, and a new user follows it
				GameHost requester = new GameHost();
				Do("touch Item_2503");
				Do("click RsUIWindowRequest RsUILayoutRequestUserSlot#1");
				Do("click RsUIWindowRequestSelect RsUILayoutRequestSelectItemSlot#2");
				Do("click RsUIWindowRequestReady Signup");
				Do("click RsUIMessageBox m_Type2_Button_Ok");
				new GameHost();
				GameHost.Run(RsRequest._Edit_Friend(requester.UserID, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, requester.NickName));
				Back();
				// every NPC request asks for level 99
				Assert.Contains("RsUILayoutRequestFriendSlot#1:", RequestBoard("UPDATE RequestData SET RequestMinLv = 99;", true));
			}
			finally
			{
				DBC_RequestData.LoadByEditor(File.ReadAllBytes(Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_RequestData._QuotedTableName + ".sql")));
				ToLoginWindow();
				LogBackIn();
			}
		}

		[Fact]
		public void LevelUp_GivesTheLevelTablesCash_AndShowsTheResultWindow()
		{
			Console("ulv.1.5");
			int cash = Server().Profile.Cash_Free;
			string screen = Console("uexp.10");
			Assert.StartsWith("RsUIWindowLevelUpResult: \"2\" \"" + DBC_LevelTable.GetData(2).RewCashValue + "\"", Line(screen, "RsUIWindowLevelUpResult:"));
			Assert.Equal(2, Server().LevelInfo.UserLevel);
			Assert.Equal(cash + DBC_LevelTable.GetData(2).RewCashValue, Server().Profile.Cash_Free);
			Assert.DoesNotContain("RsUIWindowLevelUpResult:", Do("click RsUIWindowLevelUpResult Close"));
		}

		[Fact]
		public void Tutorial_MainRoomSavePointIsStored_AndItsRewardIsGivenOnce()
		{
			Assert.True(Me.Tutorial.isTutorialComplete_MainRoom);
			Assert.Contains(190100, Server().Tutorial.Complete_SavePointList);

			long gold = Me.Profile.Gold;
			int items = Me.Inventory.GetItemCount(1001);
			string screen = GameHost.Run(RsTutorialManager.GET.RequestRewardItem(1));	// a reward step of the tutorial
			Assert.Contains("RsUIWindowTutorialReward", screen);
			Assert.Contains("RsUILayoutRewardSlot#1", screen);	// the reward's list
			Assert.Equal(gold + 100, Me.Profile.Gold);
			Assert.Equal(gold + 100, Server().Profile.Gold);
			Assert.Equal(items + 2, Me.Inventory.GetItemCount(1001));

			Do("click RsUIWindowTutorialReward Close");
			GameHost.Run(RsTutorialManager.GET.RequestRewardItem(1));
			Assert.Equal(gold + 100, Server().Profile.Gold);
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		[Fact]
		public void TutorialArrow_RemovedByName_CanBeShownAgainUnderThatName()
		{
			string name = "Arrow" + Guid.NewGuid().ToString("N").Substring(0, 8);
			RsTask_TutorialStep_Arrow show = new RsTask_TutorialStep_Arrow { ArrowName = name, ArrowTargetTile_X = 4, ArrowTargetTile_Y = 9 };
			RsTask_TutorialStep_Arrow remove = new RsTask_TutorialStep_Arrow { ShowArrow = false, RemoveTargetName = name };

			GameHost.Run(show._DoTask(null));	// the tutorial's arrow step, on the floor's tile (4,9)
			UnityEngine.GameObject first = RsTutorialManager.GET.ArrowObjectList[name];
			GameHost.Run(remove._DoTask(null));	// a later step removes it by its name
			Assert.True(first == null);
			Assert.False(RsTutorialManager.GET.ArrowObjectList.ContainsKey(name));

			GameHost.Run(show._DoTask(null));	// and another shows it again
			Assert.True(RsTutorialManager.GET.ArrowObjectList[name] != null);
			RsTutorialManager.GET.ClearAllArrows();
			Assert.Empty(RsTutorialManager.GET.ArrowObjectList);
		}

		[Fact]
		public void CheatConsole_ServerCommandsChangeBothSides_ListCommandsStayLocal_UnknownIsRefused()
		{
			long gold = Server().Profile.Gold;
			Assert.Contains("\"gold.500 ", Line(Console("gold.500"), "RsUIWindowCheatConsole:"));
			Assert.Equal(gold + 500, Server().Profile.Gold);

			int items = Server().GetItemCurrentCount(1001);
			Console("item.1001.4");
			Assert.Equal(items + 4, Server().GetItemCurrentCount(1001));

			Console("zoneopenall");
			int zones = RsNetGameData.Get.GetZoneList(Me.Home.CurrentFieldID).Count;
			Assert.Equal(zones, Server().Home.FieldDic.Values.Cast<RsDBField>().Single(f => f.Field_ID == Me.Home.CurrentFieldID).ZoneDic.Count);
			Assert.Equal(zones, Me.Home.CurrentField.ZoneList.Count);

			Assert.Contains("m_Input:", Console(".value").Split('\n').Select(l => l.Trim()));	// a list command: the input is emptied, nothing is sent
			Assert.Contains(".gold.value", RsUIMode.WindowCheatConsole.m_ConsoleList);

			Assert.Contains("RsUIMessageBox:", Console("gold.lots"));
			Assert.Equal(gold + 500, Server().Profile.Gold);
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		[Fact]
		public void Options_SoundAndPushToggles_AreSavedToTheOptionFile()
		{
			bool fx = !RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON, push = !RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
			Assert.Contains("RsUIWindowGameOption:", Do("click RsUIWindowMainMenu Setting"));
			Do("click RsUIWindowGameOption Toggle_Sound_FX");
			Do("click RsUIWindowGameOption Toggle_Push");
			Assert.DoesNotContain("RsUIWindowGameOption:", Do("click RsUIWindowGameOption Close"));
			CDGameOption saved = SavedOption();
			Assert.Equal(fx, saved.Sound_FX_ON);
			Assert.Equal(push, saved.Push_Alarm_ON);
		}

		[Fact]
		public void Options_LogOut_ForgetsTheLastUserAndReturnsToLogin()
		{
			Do("click RsUIWindowMainMenu Setting");
			Assert.Equal(m_Host.UserID, SavedOption().LastUserID);
			string screen = Do("click RsUIWindowGameOption LogOut");
			Assert.Contains("RsUIWindowLoginMain:", screen);
			Assert.Contains("\"Option_Logout_Success\"", Line(screen, "RsUIMessageBox:"));
			Assert.Equal(eRsGameStatus.Login, GameHost.Status);
			Assert.Equal("", SavedOption().LastUserID);	// the next start asks for a name
			Do("click RsUIMessageBox m_Type1_Button_Ok");
			LogBackIn();
			Assert.Equal(m_Host.UserID, SavedOption().LastUserID);
		}
	}
}
