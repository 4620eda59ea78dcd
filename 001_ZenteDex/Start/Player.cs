// The Unity player's part for the game: the scenes the code loads by name with the start scripts they held,
// the frame loop, and the player's input (a click on a window's control, text into a UIInput, a touch on a field
// object, a drag from a window onto one, the screen).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace ZenteDex.Start
{
	public class Player
	{
		public const int MaxFrames = 6000, IdleFrames = 150;
		public const string Commands = "commands: show | click <Window> <Control> | type <Window> <Input> <text> | touch <Object> [hold] | drag <Window> <Control> <Object> | quit";
		public bool Quit { get; private set; }

		// scene name -> the start scripts it held; the first one is the scene the player loads
		public static void RegisterScenes()
		{
			PlayerLoopStandIn.RegisterScene("Splash", () =>
			{
				// the scene holds the logo tween inactive: the splash shows it once the movie has played
				new GameObject("Splash").AddComponent<RsUIRootSplash>().tweenSplahDORTELIX.gameObject.SetActive(false);
				// and the music player, kept over the scenes (IsDontDestroyOnLoad), with its track (no art: a blank clip)
				RsBGMPlay bgm = new GameObject("BGMPlay").AddComponent<RsBGMPlay>();
				GameObject track = new GameObject("BGM");
				track.transform.SetParent(bgm.transform, false);
				bgm.AudioSourceList.Add(track.AddComponent<AudioSource>());
			});
			// the login scene's start script with its wiring: the login window's prefab
			PlayerLoopStandIn.RegisterScene("MainLogin", () => new GameObject("Start").AddComponent<RsStartLogin>().LoginWindowPrefab.PrefabObject = (GameObject)Resources.Load("ui/Login_main"));
			PlayerLoopStandIn.RegisterScene("MainPatch", () => new GameObject("Patch").AddComponent<RsUIPatcher>());
			PlayerLoopStandIn.RegisterScene("MainPrologue", () => new GameObject("Start").AddComponent<RsStartPrologue>());
			PlayerLoopStandIn.RegisterScene("MainRoom", () =>
			{
				GameObject go = new GameObject("Start");
				go.AddComponent<RsInitGame>();
				go.AddComponent<RsStartRoom>();
				// the room's field (the first one): the camera reads its scroll limits from the first frame; the field's
				// setting keeps it for the user's current field or puts that one in its place
				UnityEngine.Object.Instantiate(Resources.Load("field/Field_1"));
				GameObject camera = new GameObject("Room_Camera");
				camera.tag = "MainCamera";
				camera.transform.position = new Vector3(0f, 0f, -100f);
				camera.AddComponent<UICamera>();	// touches that hit no widget fall through to the room's camera
				camera.AddComponent<CameraCtrl>();
				ObjectManager objectManager = new GameObject("ObjectManager").AddComponent<ObjectManager>();
				EditAreaCtrl editArea = objectManager.EditArea.AddComponent<EditAreaCtrl>();
				for (int i = 0; i < editArea.arrows.Length; i++)
					editArea.arrows[i] = new GameObject("Arrow").AddComponent<tk2dSprite>();
				// the view-mode window, shown with the room: a button for each view leads on to the next one
				RsUIWindowViewmode viewmode = new GameObject("Viewmode").AddComponent<RsUIWindowViewmode>();
				foreach (RoomViewModeButtonType type in Enum.GetValues(typeof(RoomViewModeButtonType)))
				{
					GameObject button = new GameObject(type.ToString());
					button.transform.SetParent(viewmode.transform, false);
					button.AddComponent<UIButton>();
					button.AddComponent<RsUIRoomViewModeHandler>().type = type;
				}
				viewmode.Invoke("ShowWindow", 0f);
				RsObjectHandler roomChar = new GameObject("RoomChar").AddComponent<RsObjectHandler>();
				roomChar.DisplayType = RsObjectHandler.eDisplay.MyChar;
				roomChar.IsUniqueRoomChar = true;
				// the zones' skin slots are widgets of the room's interface, beside the view-mode buttons
				RsFieldSkinManager skins = new GameObject("RsFieldSkinManager").AddComponent<RsFieldSkinManager>();
				skins.transform.SetParent(viewmode.transform, false);
				skins.slotPrefab = (GameObject)Resources.Load("ui/Room_Skin_Slot");
				UnityEngine.Object.DestroyImmediate(skins.selectedSkinSlot.gameObject);	// no slot is chosen yet (gone before it starts)
				new GameObject("FieldBalloon").AddComponent<RsUIPanelFieldBalloon>();
				new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
				new GameObject("RsInputManager").AddComponent<RsInputManager>();
				new GameObject("ResultObjMgr").AddComponent<RsUIPanelResultObjMgr>();
				RsUIPanelIndicatorMgr indicators = new GameObject("IndicatorMgr").AddComponent<RsUIPanelIndicatorMgr>();
				indicators.IndicatorDefault = indicators.IndicatorDefault_Shop = Resources.Load<RsUIIndicator>("ui/UI_Indicator");
				// the capture camera's owner (the full shot renders through its camera, off until then) and the camera that
				// renders the interface into a picture (the timeline's field article)
				RsPanoramaManager panorama = new GameObject("PanoramaManager").AddComponent<RsPanoramaManager>();
				panorama.PanoramaDelay = 3600f;	// the idle panorama after an hour untouched (the scene's value is not here): a typed line is five seconds of game time, and only a touch or drag presses the pointer
				panorama.CaptureCamera = new GameObject("CaptureCamera").AddComponent<Camera>();
				panorama.CaptureCamera.gameObject.SetActive(false);
				GameObject renderCam = new GameObject("RenderCam");
				renderCam.AddComponent<Camera>();
				renderCam.AddComponent<RsUIRenderCamMgr>();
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
			// the platform login waits on the network: from the sign-in to the room the game goes on by itself
			switch (RsGlobalGameStatusMgr.Get.CurrentStatus)
			{
				case eRsGameStatus.Login_Kakao: case eRsGameStatus.Login_Device: case eRsGameStatus.VersionCheck:
				case eRsGameStatus.InitGame: case eRsGameStatus.GameServerConnect: case eRsGameStatus.LoadingHome:
					return true;
				// at the login window the platform's start (which signs in again from valrinor.conf) shows the game's wait
				case eRsGameStatus.Login:
					if (RsUIGlobalCommon.Get.IsShowPacketWaitWindow)
						return true;
					break;
			}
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
				case "click": result = words.Length == 3 ? Click(words[1], words[2]) : "usage: click <Window> <Control>"; break;
				case "type": result = words.Length >= 3 ? TypeText(words[1], words[2], words.Length == 4 ? words[3] : "") : "usage: type <Window> <Input> <text>"; break;
				case "touch": result = words.Length == 2 || words.Length == 3 && words[2] == "hold" ? Touch(words[1], words.Length == 3) : "usage: touch <Object> [hold]"; break;
				case "drag": result = words.Length == 4 ? Drag(words[1], words[2], words[3]) : "usage: drag <Window> <Control> <Object>"; break;
				default: return Commands;
			}
			RunUntilIdle();
			return result == null ? Show() : result + "\n" + Show();
		}

		// the order windows were shown in (a pooled window, such as a message box, is shown again as a new one)
		static readonly Dictionary<RsUIWindow, int> s_Shown = new Dictionary<RsUIWindow, int>();
		static int s_ShowCount;
		static Player()
		{
			RsUIWindow.OnWindowStateChanged += (window, type, before, now) =>
			{
				if (now == RsUIWindow.UIState.ShowAction || (now == RsUIWindow.UIState.Show && before != RsUIWindow.UIState.ShowAction))
					s_Shown[window] = ++s_ShowCount;
			};
		}

		// the live window of that type that was shown last
		public static RsUIWindow FindWindow(string type)
		{
			RsUIWindow found = null;
			foreach (RsUIWindow w in UnityEngine.Object.FindObjectsOfType<RsUIWindow>())
				if (w.GetType().Name == type && w.IsShowWindow && (found == null || Shown(w) > Shown(found)))
					found = w;
			return found;
		}

		static int Shown(RsUIWindow w)
		{
			return s_Shown.TryGetValue(w, out int order) ? order : 0;
		}

		// a named child object of the window, or "<Component>#<n>": the n-th live object under it holding that component (a list's slot)
		public static GameObject FindControl(RsUIWindow w, string control)
		{
			GameObject shown = Controls(w).FirstOrDefault(c => c.Key == control).Value;
			if (shown != null)
				return shown;
			int hash = control.LastIndexOf('#');
			if (hash > 0 && int.TryParse(control.Substring(hash + 1), out int n))
			{
				Component[] found = Array.FindAll(w.GetComponentsInChildren<Component>(), c => c.GetType().Name == control.Substring(0, hash));
				return n >= 1 && n <= found.Length ? found[n - 1].gameObject : null;
			}
			foreach (Transform t in w.GetComponentsInChildren<Transform>())
				if (t.name == control && t != w.transform)
					return t.gameObject;
			return null;
		}

		// a control clicked as NGUI's UICamera delivers it (the OnClick message, UIButton.onClick); else a public handler of
		// the window (what an EventDelegate wired to the window does)
		public static string Click(string window, string control)
		{
			RsUIWindow w = FindWindow(window);
			if (w == null)
				return "no window " + window;
			GameObject go = FindControl(w, control);
			if (go != null)
			{
				UICamera.Click(go);
				return "clicked " + window + " " + control;
			}
			MethodInfo m = w.GetType().GetMethod(control, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
			if (m == null)
				return window + " has no control " + control;
			try { m.Invoke(w, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return "clicked " + window + "." + control;
		}

		// the field objects a touch can reach (furniture, plots, NPCs, with a collider) and the balloons over them, by name
		// ("<name>#<n>" for the n-th of the same name)
		static List<KeyValuePair<string, Component>> FieldObjects()
		{
			var list = new List<KeyValuePair<string, Component>>();
			var named = new Dictionary<string, int>();
			foreach (Component c in RsFieldDepthChecker.SettingDepthDic.Values.SelectMany(l => l).Where(d => d.GetComponentsInChildren<Collider>(true).Length > 0).Cast<Component>()
				.Concat(UnityEngine.Object.FindObjectsOfType<RsUIFieldBalloon>().Where(b => b.CurrentKind != ZenteDex.GameData.Ref_BalloonIconType.Max)))
			{
				if (!c || !c.gameObject.activeInHierarchy)
					continue;
				int n = named.TryGetValue(c.name, out int seen) ? seen + 1 : 1;
				named[c.name] = n;
				list.Add(new KeyValuePair<string, Component>(n == 1 ? c.name : c.name + "#" + n, c));
			}
			return list;
		}

		static Component FindFieldObject(string name)
		{
			return FieldObjects().FirstOrDefault(o => o.Key == name).Value;
		}

		// where a field object shows on the screen: its collider's centre through the room's camera
		static Vector3 ScreenPoint(Component o)
		{
			return Camera.main.WorldToScreenPoint(o.GetComponentsInChildren<Collider>(true)[0].bounds.center);
		}

		// where a drag lets go over a field object: over the middle of the tile at the centre of those it covers, which the
		// moved object then lands on (a placed object's position and collider centre lie on its first tile's corner, on
		// the edge of the tiles around it; an area's position is the field's corner)
		static Vector3 DropPoint(Component o)
		{
			RsFieldAreaInfo area = o is RsFieldArea a ? a.Info : o is RsFieldDepthChecker d ? d.GetMyAreaInfo() : null;
			if (area == null)
				return ScreenPoint(o);
			RsFieldTileMgr tiles = RsFieldTileMgr.Get;
			TileCoord middle = new TileCoord((area.StartCoord.x + area.EndCoord.x) / 2, (area.StartCoord.y + area.EndCoord.y) / 2);
			return Camera.main.WorldToScreenPoint(tiles.GetWorldPosByTileCoord(middle) + tiles.TileCenterDir);
		}

		// a balloon is a widget (NGUI's click); a field object is pressed and released at its screen point, which the
		// input manager reads from Input and casts into the field; "hold" keeps it pressed as long as a long press lasts
		public string Touch(string name, bool hold = false)
		{
			Component o = FindFieldObject(name);
			if (o == null)
				return "no field object " + name;
			if (o is RsUIFieldBalloon)
				UICamera.Click(o.gameObject);
			else
			{
				Vector3 p = ScreenPoint(o);
				PlayerLoopStandIn.Pointer(p, true);
				PlayerLoopStandIn.RunFrame();
				for (float held = 0f; hold && held < Constants.FIELD_OBJECT_LONG_TOUCH_DURATION + 0.2f; held += PlayerLoopStandIn.FrameTime)
					PlayerLoopStandIn.RunFrame();
				PlayerLoopStandIn.Pointer(p, false);
				PlayerLoopStandIn.RunFrame();
			}
			return "touched " + name;
		}

		// a window's drag-drop item dragged onto a field object and dropped there, as NGUI's UIDragDropItem is
		public string Drag(string window, string control, string target)
		{
			RsUIWindow w = FindWindow(window);
			GameObject item = w == null ? null : FindControl(w, control);
			Component o = FindFieldObject(target);
			if (item == null || o == null)
				return w == null ? "no window " + window : item == null ? window + " has no control " + control : "no field object " + target;
			Vector3 p = DropPoint(o);
			PlayerLoopStandIn.Pointer(p, false);
			UICamera.Drag(item, p);
			return "dragged " + control + " to " + target;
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

		// the widget a slot indicator points at (it keeps it to itself)
		static readonly FieldInfo s_IndicatorTarget = typeof(RsUIIndicator).GetField("TargetWidget", BindingFlags.NonPublic | BindingFlags.Instance);

		// the screen: the shown windows with their labels' text, under each its controls (named buttons, toggles with
		// their state, inputs, drag-drop items; a button that is not enabled is marked) and list slots with theirs, the slot
		// indicators shown, and the field objects that can be touched
		public string Show()
		{
			StringBuilder screen = new StringBuilder();
			screen.Append("[status ").Append(RsGlobalGameStatusMgr.IsInstancing ? RsGlobalGameStatusMgr.Get.CurrentStatus.ToString() : "-").Append(']');
			foreach (RsUIWindow w in UnityEngine.Object.FindObjectsOfType<RsUIWindow>())
			{
				if (!w.IsShowWindow)
					continue;
				List<KeyValuePair<string, GameObject>> controls = Controls(w);
				screen.Append('\n').Append(w.GetType().Name).Append(':');
				Labels(screen, w.gameObject, controls.Select(c => c.Value.transform));
				foreach (KeyValuePair<string, GameObject> c in controls)
				{
					screen.Append("\n  ").Append(c.Key).Append(':');
					foreach (UIToggle toggle in c.Value.GetComponents<UIToggle>())
						screen.Append(toggle.value ? " (on)" : " (off)");
					foreach (RsUISwipeToggle toggle in c.Value.GetComponents<RsUISwipeToggle>())
						screen.Append(toggle.value ? " (on)" : " (off)");
					if (c.Value.GetComponents<UIButton>().Any(b => !b.isEnabled))
						screen.Append(" (disabled)");
					Labels(screen, c.Value, controls.Where(o => o.Value != c.Value && o.Value.transform.IsChildOf(c.Value.transform)).Select(o => o.Value.transform));
				}
			}
			// the slot indicators shown (RsUIPanelIndicatorMgr's), each by the window and control of the widget it points at
			foreach (RsUIIndicator indicator in UnityEngine.Object.FindObjectsOfType<RsUIIndicator>())
			{
				UIWidget target = (UIWidget)s_IndicatorTarget.GetValue(indicator);
				RsUIWindow w = target != null && indicator.MyWidget.gameObject.activeInHierarchy ? target.GetComponentInParent<RsUIWindow>() : null;
				if (w != null)
					screen.Append("\nindicator: ").Append(w.GetType().Name).Append(' ').Append(Controls(w).Where(c => target.transform.IsChildOf(c.Value.transform)).Select(c => c.Key).DefaultIfEmpty(target.name).First());
			}
			List<KeyValuePair<string, Component>> field = FieldObjects();
			if (field.Count > 0)
				screen.Append("\nfield: ").Append(string.Join(" ", field.Select(o => o.Key)));
			return screen.ToString();
		}

		// a window's controls (buttons, toggles, inputs, drag-drop items, by name) and the slots its lists show
		// ("<slot type>#<n>"; a control in a slot is "<slot type>#<n>/<name>"), in the window's order; what is inside a
		// control is part of it, and a slot its list does not use (a pooled one) is not shown
		static List<KeyValuePair<string, GameObject>> Controls(RsUIWindow w)
		{
			var controls = new List<KeyValuePair<string, GameObject>>();
			var slots = new List<KeyValuePair<string, Transform>>();
			var pooled = new List<Transform>();
			var count = new Dictionary<string, int>();
			foreach (Transform t in w.GetComponentsInChildren<Transform>())
			{
				if (t == w.transform || pooled.Any(p => t.IsChildOf(p)) || controls.Any(c => t.IsChildOf(c.Value.transform) && !slots.Any(sl => sl.Value == c.Value.transform)))
					continue;
				// (GetComponents: asking a placeholder for one component would make it)
				RsUILayoutDrawItem slot = t.GetComponents<RsUILayoutDrawItem>().FirstOrDefault();
				string inSlot = slots.LastOrDefault(sl => t.IsChildOf(sl.Value)).Key;
				if (slot != null && slot.OwnerItem == null)
					pooled.Add(t);
				else if (slot != null && inSlot == null)
				{
					string type = slot.GetType().Name;
					count[type] = count.TryGetValue(type, out int n) ? n + 1 : 1;
					slots.Add(new KeyValuePair<string, Transform>(type + "#" + count[type], t));
					controls.Add(new KeyValuePair<string, GameObject>(type + "#" + count[type], t.gameObject));
				}
				else if (inSlot == null ? t.GetComponents<UIButton>().Length + t.GetComponents<UIToggle>().Length + t.GetComponents<UIInput>().Length + t.GetComponents<UIDragDropItem>().Length > 0
					: t.GetComponents<UIButton>().Any(b => b.onClick.Count > 0) || t.GetComponents<UIToggle>().Any(g => g.onChange.Count > 0)
						|| t.GetComponents<UIInput>().Length + t.GetComponents<UIDragDropItem>().Length > 0)	// in a slot: the wired ones
					controls.Add(new KeyValuePair<string, GameObject>(inSlot == null ? t.name : inSlot + "/" + t.name, t.gameObject));
			}
			return controls;
		}

		// the labels' text, but those of the controls given and of pooled slots
		static void Labels(StringBuilder screen, GameObject go, IEnumerable<Transform> except)
		{
			foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text) && !except.Any(t => label.transform.IsChildOf(t)) && !label.GetComponentsInParent<RsUILayoutDrawItem>().Any(slot => slot.OwnerItem == null))
					screen.Append(" \"").Append(label.text.Replace('\n', ' ')).Append('"');
		}
	}
}
