/*
 * Checks start-up and shared game machinery from the login window: making a new local user through
 * the prologue and signing in again from the saved user file, leaving the game, an NPC visit that
 * is due, reuse of a pooled message box, the request task queue and an event listener's Awake. No
 * fixture is shared; each test calls ToLoginWindow or makes its own GameHost, so no state but the
 * saved local files carries between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.Start;

namespace ZenteDex.Tests
{
	public class StartTests
	{
		[Fact]
		public void NewLocalUser_CreatesCharacterThroughPrologue_ThenLogsStraightIntoTheRoom()
		{
			Player player = GameHost.ToLoginWindow();
			// A random suffix keeps the name from matching a user saved by an earlier run, so the
			// prologue path is taken.
			string userId = "player" + System.Guid.NewGuid().ToString("N").Substring(0, 6);

			Assert.Contains("RsUIWindowLoginMain", player.Execute("show"));
			// an empty name is refused
			Assert.Contains("InValid PlayerID!!", player.Execute("click RsUIWindowLoginMain OnButton_LoginToLocal"));
			// The refusal leaves a message box up, so the login window is reached again before a
			// name is typed.
			GameHost.ToLoginWindow();
			player.Execute("type RsUIWindowLoginMain InputName " + userId);
			string screen = player.Execute("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Contains("[status Prologue]", screen);
			Assert.Contains("RsUIWindowAccountCreate", screen);

			// a blank nickname is refused by the window, a valid one creates the character
			Assert.Contains("RsUIMessageBox", player.Execute("click RsUIWindowAccountCreate OnClickCreateComplete"));
			// The window refuses an empty nickname with a box, and its Ok returns to the same
			// creation window.
			player.Execute("click RsUIMessageBox OnButtonOk");
			player.Execute("type RsUIWindowAccountCreate InputNickName Alice");
			screen = player.Execute("click RsUIWindowAccountCreate OnClickCreateComplete");
			Assert.Contains("RsUIWindowLoginBonusWeekly", screen);
			Assert.Contains("[status Playing]", player.Execute("click RsUIWindowLoginBonusWeekly CloseWindow"));
			Assert.Equal("Alice", RsGlobalUserMgr.Get.MyData.Profile.NickName);

			// log out (saves the local users), then the same name logs straight into the room
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
			player.RunUntilIdle();
			Assert.Contains(userId, File.ReadAllText(Path.Combine(Application.persistentDataPath, "LocalUserData.xml")));
			player.Execute("type RsUIWindowLoginMain InputName " + userId);
			screen = player.Execute("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Contains("[status Playing]", screen);
			Assert.DoesNotContain("RsUIWindowAccountCreate", screen);
			Assert.Equal("Alice", RsGlobalUserMgr.Get.MyData.Profile.NickName);
		}

		[Fact]
		public void Leave_AsksFirst_CancelKeepsPlaying_OkRemovesTheLocalUser_TheSameNameThenCreatesAnAccount()
		{
			GameHost host = new GameHost();
			host.Do("click RsUIWindowMainMenu Setting");
			Assert.Contains("\"Option_Deactivate_Ask\"", GameHost.Line(host.Do("click RsUIWindowGameOption Leave"), "RsUIMessageBox:"));
			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
			host.Do("click RsUIWindowGameOption Leave");
			Assert.Contains("\"Option_Deactivate_Success\"", host.Do("click RsUIMessageBox m_Type2_Button_Ok"));
			// The server store holds no data for a user who has left.
			Assert.Null(GameHost.Server(host.UserID));
			Assert.DoesNotContain(host.UserID, File.ReadAllText(Path.Combine(Application.persistentDataPath, "LocalUserData.xml")));

			// Closing the success box leads back to the login window, where the same name is
			// treated as new.
			host.Do("click RsUIMessageBox m_Type1_Button_Ok");
			host.Do("type RsUIWindowLoginMain InputName " + host.UserID);
			string screen = host.Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Contains("[status Prologue]", screen);
			Assert.Contains("RsUIWindowAccountCreate", screen);
		}

		[Fact]
		public void NpcVisit_WhenItsTimeHasCome_AnNpcIsInTheField_AndItsTouchSaysItsLine()
		{
			GameHost.ToLoginWindow();
			RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);	// the saved visit time, long past
			RsGlobalLocalDBMgr.Get.SaveOption();
			GameHost host = new GameHost();	// into the room, which reads it

			// The NPC is found by the "Npc_" prefix of its object name in the field line; its
			// suffix builds the name it shows.
			string npc = GameHost.Line(host.Do("show"), "field:").Split(' ').FirstOrDefault(o => o.StartsWith("Npc_"));
			Assert.NotNull(npc);
			string name = "Npc " + npc.Substring(4);
			Assert.Equal("RsUIWindowNPCTalk: \"" + name + "\" \"" + name + " hello\"", GameHost.Line(host.Do("touch " + npc), "RsUIWindowNPCTalk:"));
		}

		[Fact]
		public void MessageBox_ClosedWithoutAnAnswer_DoesNotRunItsCallbackWhenReused()
		{
			Player player = GameHost.ToLoginWindow();
			int answers = 0;
			// The callback counts every answer, so any call to it after the close would show up in
			// answers.
			RsUIMessageBox box = RsString.MsgBox(Ref_FreeBundleString.NZGameServer_Error, (msgBox, result) => answers++, 1);
			box.CloseMsgBox();	// as a window that closes the box it asked with
			player.RunUntilIdle();
			// the pool hands the same box out for a notice without a callback
			box.Show(Ref_MessageBox.Max, Type_MessageBoxKind.Ok, "notice", null, null, null, false, null);
			box.OnButtonOk();
			Assert.Equal(0, answers);
		}

		[Fact]
		public void Request_BegunInTheFrameTheLastRunEnds_RunsTheRequestsQueuedBehindIt()
		{
			Player player = GameHost.ToLoginWindow();
			RsTaskGroup group = RsTask.Get.RequestTaskGroup;
			RsTask.Get.Request(Frames(1, null));
			// Pumps until the group reaches Finish, so the requests below are made in the same
			// frame the run ends.
			Assert.True(GameHost.PumpUntil(() => group.CurrentState == RsTaskGroup.eState.Finish));	// the run's last frame
			bool first = false, second = false;
			RsTask.Get.Request(Frames(2, () => first = true));	// begins a new run
			RsTask.Get.Request(Frames(1, () => second = true));	// queued behind it
			player.RunUntilIdle();
			Assert.True(first);
			Assert.True(second);
			// Both coroutines ran, and the group has returned to None with nothing left in its
			// queue.
			Assert.Equal(RsTaskGroup.eState.None, group.CurrentState);
		}

		[Fact]
		public void ObjectEventListener_Awake_RunsTheObjectBaseAwakeToo()
		{
			GameHost.ToLoginWindow();
			GameObject go = new GameObject("Listener");
			go.AddComponent<tk2dSprite>();
			ObjectEventListener listener = go.AddComponent<ObjectEventListener>();	// Awake on being added
			// m_ObjectTransform is set only by ObjectBase's Awake, so a matching transform shows
			// the listener's Awake called it.
			Assert.Same(go.transform, listener.m_ObjectTransform);	// set by ObjectBase's Awake
			UnityEngine.Object.DestroyImmediate(go);
		}

		/// <summary>
		/// Yields one frame per count, e.g. 2 yields then done, so a request lasts a known number
		/// of frames.
		/// </summary>
		static System.Collections.IEnumerator Frames(int count, Action done)
		{
			for (int i = 0; i < count; i++)
				yield return null;
			if (done != null)
				done();
		}
	}
}
