using System.Linq;
using Xunit;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>
	/// The room's quest, achievement, post box and login bonus windows show what their scripts fill, and the room's
	/// parts that nothing created (the achievement alarm, the slot indicator) work, played by typed lines from the room.
	/// </summary>
	public class QuestWindowsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public QuestWindowsTests(GameHost host)
		{
			m_Host = host;
			Back();
		}

		string Do(string line) { return m_Host.Do(line); }

		// quest 1 anew at level 1, its exp that many short of level 2, opened from the room's quest list (its step passed
		// for cash if it is open)
		string OpenQuestOne(int expShort)
		{
			foreach (string command in new[] { "cash_f.100", "ulv.1." + expShort, "questclear", "quest.1" })
				Cheat(command);
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1");
			Do("click RsUIWindowQuestMain StepPass1");
			Do("click RsUIMessageBox m_Type2_Button_Ok");
			return Do("show");
		}

		// the login bonus falls due again as on the next day, the second one (2 of Item 1002, posted to the post box)
		void NextDayLoginBonus()
		{
			EditServer(RsNetwork.Get.UserID, u => { u.LoginBonus.LastReceiveDayNum = 0; u.LoginBonus.LastReceiveDate = RsTimeSystem.UtcNow.AddDays(-1); });
			RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());	// what each login runs
			Do("show");
			Do("click RsUIWindowLoginBonusWeekly CloseWindow");
		}

		[Fact]
		public void Quest_TheWindowAndItsResultShowTheRewards_TheMenuCountsTheQuests()
		{
			Assert.EndsWith("\"Quest 1 reward\" \"100\" \"20\"", Line(OpenQuestOne(50), "RsUIWindowQuestMain:"));	// 100 gold, 20 exp
			Assert.Equal("RsUIWindowQuestResult: \"Quest 1\" \"Npc 1\" \"Quest 1 reward\" \"100\" \"20\"", Line(Do("click RsUIWindowQuestMain Complete"), "RsUIWindowQuestResult:"));

			// quest 2 follows, new (a tag, no count); once read, the menu counts it
			Back();
			Do("click RsUIWindowRoomQuest QuestListOpen");
			Assert.Equal("RsUIWindowRoomQuest:", Line(Do("show"), "RsUIWindowRoomQuest:"));
			Assert.EndsWith("\"Quest 2 reward\" \"1\"", Line(Do("click RsUIWindowRoomQuest RsUILayoutQuestSlot#1"), "RsUIWindowQuestMain:"));	// its item, 1 of it
			Assert.Equal("RsUIWindowRoomQuest: \"1\"", Line(Do("click RsUIWindowQuestMain Close"), "RsUIWindowRoomQuest:"));
		}

		[Fact]
		public void Achievement_ReachedItsPopupShowsThenCloses_TheMenuCountsItUntilItsRewardIsTaken()
		{
			OpenQuestOne(5);
			string screen = Do("click RsUIWindowQuestMain Complete");	// level 2: achievement 2
			Assert.StartsWith("RsUIWindowAchieveObtainPopup: \"Achievement 2\"", Line(screen, "RsUIWindowAchieveObtainPopup:"));
			Assert.Equal("Achievement: \"1\"", Line(screen, "Achievement:"));
			Assert.DoesNotContain("RsUIWindowAchieveObtainPopup:", Do("show"));

			Back();
			Do("click RsUIWindowMainMenu Achievement");
			Assert.StartsWith("RsUIWindowAchieveCompletePopup: \"Achievement 2\" \"5\"", Line(Do("click RsUIWindowAchievement Btn_GetReward"), "RsUIWindowAchieveCompletePopup:"));	// 5 cash
			Do("click RsUIWindowAchieveCompletePopup Close");
			Assert.Equal("Achievement:", Line(Do("click RsUIWindowAchievement Close"), "Achievement:"));
		}

		[Fact]
		public void PostBox_ShowsItsCount_EmptiedItsEmptyText()
		{
			NextDayLoginBonus();
			int mails = Server().PostBox.PostDict.Count;
			string screen = Do("click RsUIWindowMainMenu Postbox");
			Assert.Equal("RsUIWindowPostBox: \"" + mails + "\" \"100\"", Line(screen, "RsUIWindowPostBox:"));
			Assert.Equal("RsUIWindowPostBox: \"0\" \"100\" \"Dsc_post_none\"", Line(Do("click RsUIWindowPostBox AllReceive"), "RsUIWindowPostBox:"));
		}

		[Fact]
		public void LoginBonus_TheResultsRewardIconShowsTheRewardsName()
		{
			NextDayLoginBonus();
			Assert.Equal("RsUIWindowTooltipString: \"Item 1002\"", Line(Do("click RsUIWindowLoginBonusResult m_RewardIcon"), "RsUIWindowTooltipString:"));
		}

		[Fact]
		public void RoomEdit_RollBackShowsOnceThereIsAnEditToUndo()
		{
			Assert.Equal("", Line(Do("touch Item_2111 hold"), "RollBack:"));
			Do("drag RsUIWindowObjectCircleUI DragArea_BG Floor_101");
			Assert.Equal("RollBack:", Line(Do("click RsUIWindowObjectCircleUI ComfirmButton"), "RollBack:"));
			Do("click RsUIWindowRoomBottomEdit RollBack");
			Assert.Equal("", Line(Do("click RsUIMessageBox m_Type2_Button_Ok"), "RollBack:"));
			Do("click RsUIWindowRoomBottomEdit EditComplete");
		}

		[Fact]
		public void Indicator_AGetItemMoveToTheNpcShopPointsAtTheItemsSlot_UntilTheShopCloses()
		{
			Do("touch Item_2101");
			Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1");
			Do("click RsUIWindowCraftingMake Material2");	// Item 1002's info
			string screen = Do("click RsUIWindowItemInfo GetItemShopNpc");
			string slot = Line(screen, "indicator: RsUIWindowShopNpc ").Split(' ').Last();
			Assert.StartsWith("RsUILayoutShopNpcSlot#", slot);
			Assert.Contains("\"Item 1002\"", Line(screen, slot + ":"));
			Assert.Equal("", Line(Do("click RsUIWindowShopNpc Close"), "indicator:"));
		}
	}
}
