using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using ZenteDex.Network;
using ZenteDex.Start;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenteDex.Tests
{
	/// <summary>
	/// The game as a player meets it, through the start (ZenteDex.Start.Player): a new local user in the room, status
	/// Playing. The game and the Unity stand-in are static, so one game runs per test process (its data path a new
	/// folder) and tests run one at a time; each host sends the previous user back to login (the game's ReLogin) and signs a new
	/// local user up through the login window, the prologue's account creation and the login bonus.
	/// </summary>
	public sealed class GameHost
	{
		static Player s_Player;

		public Player Player { get { return s_Player; } }
		public string UserID { get; private set; }
		public string NickName { get; private set; }

		public static eRsGameStatus Status { get { return RsGlobalGameStatusMgr.Get.CurrentStatus; } }

		public GameHost()
		{
			ToLoginWindow();
			string id = Guid.NewGuid().ToString("N").Substring(0, 8);
			UserID = "user" + id;
			NickName = "Nick" + id;
			Do("type RsUIWindowLoginMain InputName " + UserID);
			Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Do("type RsUIWindowAccountCreate InputNickName " + NickName);
			Do("click RsUIWindowAccountCreate OnClickCreateComplete");
			Do("click RsUIWindowLoginBonusWeekly CloseWindow");
			Assert.Equal(eRsGameStatus.Playing, Status);
		}

		/// <summary>Boots the game on first use; later, returns to login (ReLogin: task groups stopped, users saved). Ends at the login window.</summary>
		public static Player ToLoginWindow()
		{
			if (s_Player == null)
			{
				Environment.SetEnvironmentVariable("ZENTEDEX_DATA_PATH", Path.Combine(Path.GetTempPath(), "zentedex-tests", Guid.NewGuid().ToString("N")));
				s_Player = new Player();
				s_Player.Boot();
			}
			else
			{
				// message boxes an earlier test left open are closed unanswered (Ok on the invalid-name one quits the game,
				// and so does Cancel on the platform start's retry)
				foreach (RsUIMessageBox box in UnityEngine.Object.FindObjectsOfType<RsUIMessageBox>())
					if (box.IsShowWindow)
						box.CloseMsgBox();
				RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
				s_Player.RunUntilIdle();
			}
			Assert.Equal(eRsGameStatus.Login, Status);
			return s_Player;
		}

		/// <summary>The local server's stored copy of a user (the Client kind's server side); the logged-in user by default.</summary>
		public static RsDBUser Server(string userId = null)
		{
			RsDBUser user = null;
			RsGlobalLocalDBMgr.IsLocalDbAvailable = true;	// as the in-process server opens the store
			try { RsGlobalLocalDBMgr.Get.UserDB.GetData(userId ?? RsNetwork.Get.UserID, ref user); }
			finally { RsGlobalLocalDBMgr.IsLocalDbAvailable = false; }
			return user;
		}

		/// <summary>The local server's stored copy of a user edited and stored again (the clock's part in a test).</summary>
		public static void EditServer(string userId, Action<RsDBUser> edit)
		{
			RsDBUser user = Server(userId);
			edit(user);
			RsGlobalLocalDBMgr.IsLocalDbAvailable = true;
			try { RsGlobalLocalDBMgr.Get.UserDB.SetData(userId, user); }
			finally { RsGlobalLocalDBMgr.IsLocalDbAvailable = false; }
		}

		/// <summary>What a cheat button of the console sends (RsUICheatHandler), run until idle.</summary>
		public static void Cheat(string command)
		{
			RsUIMode.WindowCheatConsole.RequestCheatCommand(command);
			s_Player.RunUntilIdle();
		}

		/// <summary>The player's gold and free cash set through the cheat console's command.</summary>
		public static void SetGold(long gold) { Cheat("gold." + (gold - Server().Profile.Gold)); }
		public static void SetCash(int cash) { Cheat("cash_f." + (cash - Server().Profile.Cash_Free)); }

		/// <summary>A line of the screen: the window, control or slot it starts with ("" if none).</summary>
		public static string Line(string screen, string start)
		{
			return screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(start)) ?? "";
		}

		/// <summary>The room again, no message box left open.</summary>
		public static void Back()
		{
			RsUIWindow box;
			while ((box = Player.FindWindow("RsUIMessageBox")) != null)
				((RsUIMessageBox)box).CloseMsgBox();
			RsUIMode.Init(eRsUIMode.Room);
			RsUIMode.Begin(eRsUIMode.Room);
			s_Player.RunUntilIdle();
		}

		/// <summary>A request the UI would send, run until idle; returns the screen.</summary>
		public static string Run(IEnumerator request)
		{
			RsTask.Get.Request(request);
			return s_Player.Execute("show");
		}

		/// <summary>A typed line of the player (click, type, show); returns the screen after it.</summary>
		public string Do(string line)
		{
			return s_Player.Execute(line);
		}

		/// <summary>Runs frames until the condition holds (false if it does not within maxFrames).</summary>
		public static bool PumpUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				PlayerLoopStandIn.RunFrame();
				Thread.Sleep(1);
			}
			return condition();
		}
	}
}
