// The Unity player's part for the game: the scenes the code loads by name with the start scripts they held,
// the frame loop, and the player's input (a click on a window's handler, text into a UIInput, the screen).
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace ZenteDex.Start
{
	public class Player
	{
		public const int MaxFrames = 6000, IdleFrames = 150;
		public bool Quit { get; private set; }

		// scene name -> the start scripts it held; the first one is the scene the player loads
		public static void RegisterScenes()
		{
			PlayerLoopStandIn.RegisterScene("Splash", () =>
			{
				// the scene holds the logo tween inactive: the splash shows it once the movie has played
				new GameObject("Splash").AddComponent<RsUIRootSplash>().tweenSplahDORTELIX.gameObject.SetActive(false);
			});
			PlayerLoopStandIn.RegisterScene("MainLogin", () => new GameObject("Start").AddComponent<RsStartLogin>());
			PlayerLoopStandIn.RegisterScene("MainPatch", () => new GameObject("Patch").AddComponent<RsUIPatcher>());
			PlayerLoopStandIn.RegisterScene("MainPrologue", () => new GameObject("Start").AddComponent<RsStartPrologue>());
			PlayerLoopStandIn.RegisterScene("MainRoom", () =>
			{
				GameObject go = new GameObject("Start");
				go.AddComponent<RsInitGame>();
				go.AddComponent<RsStartRoom>();
				GameObject camera = new GameObject("MainCamera");
				camera.tag = "MainCamera";
				camera.AddComponent<CameraCtrl>();
				ObjectManager objectManager = new GameObject("ObjectManager").AddComponent<ObjectManager>();
				EditAreaCtrl editArea = objectManager.EditArea.AddComponent<EditAreaCtrl>();
				for (int i = 0; i < editArea.arrows.Length; i++)
					editArea.arrows[i] = new GameObject("Arrow").AddComponent<tk2dSprite>();
				new GameObject("Viewmode").AddComponent<RsUIWindowViewmode>();
				RsObjectHandler roomChar = new GameObject("RoomChar").AddComponent<RsObjectHandler>();
				roomChar.DisplayType = RsObjectHandler.eDisplay.MyChar;
				roomChar.IsUniqueRoomChar = true;
				new GameObject("RsFieldSkinManager").AddComponent<RsFieldSkinManager>();
				new GameObject("FieldBalloon").AddComponent<RsUIPanelFieldBalloon>();
				new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
				new GameObject("RsInputManager").AddComponent<RsInputManager>();
				new GameObject("ResultObjMgr").AddComponent<RsUIPanelResultObjMgr>();
			});
		}

		public void Boot()
		{
			Platform.Configure();
			RegisterScenes();
			PlayerLoopStandIn.LoadScene("Splash");
			RunUntilIdle();
		}

		// Runs frames until the status stays and no task group has work for IdleFrames frames in a row (at most MaxFrames).
		public void RunUntilIdle()
		{
			eRsGameStatus status = eRsGameStatus.None;
			for (int frames = 0, idle = 0; frames < MaxFrames && idle < IdleFrames && !PlayerLoopStandIn.QuitRequested; frames++)
			{
				PlayerLoopStandIn.RunFrame();
				System.Threading.Thread.Sleep(1);	// the SDK's requests run on their own threads
				if (PlayerLoopStandIn.QuitRequested)
					break;
				idle = Busy() || status != (status = RsGlobalGameStatusMgr.Get.CurrentStatus) ? 0 : idle + 1;
			}
			Quit |= PlayerLoopStandIn.QuitRequested;
		}

		static bool Busy()
		{
			// the login's task group waits for the player to close the login bonus (RsTask_CashPromotionLogin)
			if (RsGlobalUserMgr.IsInstancing && RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow)
				return false;
			foreach (RsTaskGroup group in UnityEngine.Object.FindObjectsOfType<RsTaskGroup>())
				if (group.CurrentState == RsTaskGroup.eState.Begin || group.CurrentState == RsTaskGroup.eState.Doing)
					return true;
			return false;
		}

		public string Execute(string line)
		{
			string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return "";
			string result;
			switch (words[0])
			{
				case "show": result = null; break;
				case "quit":
					if (!Quit) PlayerLoopStandIn.Quit();
					Quit = true;
					return "bye";
				case "click": result = words.Length == 3 ? Click(words[1], words[2]) : "usage: click <Window> <Handler>"; break;
				case "type": result = words.Length >= 3 ? TypeText(words[1], words[2], words.Length == 4 ? words[3] : "") : "usage: type <Window> <Input> <text>"; break;
				default: return "commands: show | click <Window> <Handler> | type <Window> <Input> <text> | quit";
			}
			RunUntilIdle();
			return result == null ? Show() : result + "\n" + Show();
		}

		// the live window of that type that was shown last
		public static RsUIWindow FindWindow(string type)
		{
			RsUIWindow found = null;
			foreach (RsUIWindow w in UnityEngine.Object.FindObjectsOfType<RsUIWindow>())
				if (w.GetType().Name == type && w.IsShowWindow)
					found = w;
			return found;
		}

		// what NGUI's EventDelegate wired in the prefab does: calls a public handler of the window
		public static string Click(string window, string handler)
		{
			RsUIWindow w = FindWindow(window);
			if (w == null)
				return "no window " + window;
			MethodInfo m = w.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
			if (m == null)
				return window + " has no handler " + handler;
			try { m.Invoke(w, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return "clicked " + window + "." + handler;
		}

		// text typed into a window's UIInput (its field of that name)
		public static string TypeText(string window, string input, string text)
		{
			RsUIWindow w = FindWindow(window);
			FieldInfo f = w == null ? null : w.GetType().GetField(input, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			UIInput ui = f == null ? null : f.GetValue(w) as UIInput;
			if (ui == null)
				return w == null ? "no window " + window : window + " has no input " + input;
			ui.value = text;
			return window + "." + input + " = " + ui.value;
		}

		// the screen: the shown windows and their labels' text
		public string Show()
		{
			StringBuilder screen = new StringBuilder();
			screen.Append("[status ").Append(RsGlobalGameStatusMgr.IsInstancing ? RsGlobalGameStatusMgr.Get.CurrentStatus.ToString() : "-").Append(']');
			foreach (RsUIWindow w in UnityEngine.Object.FindObjectsOfType<RsUIWindow>())
			{
				if (!w.IsShowWindow)
					continue;
				screen.Append('\n').Append(w.GetType().Name).Append(':');
				foreach (UILabel label in w.GetComponentsInChildren<UILabel>())
					if (!string.IsNullOrEmpty(label.text))
						screen.Append(" \"").Append(label.text.Replace('\n', ' ')).Append('"');
			}
			return screen.ToString();
		}
	}
}
