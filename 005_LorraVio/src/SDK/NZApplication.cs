/*
 * Draws an immediate-mode GUI panel that lists every notice from the current infodesk, each as its
 * message, then its link, then a blank line, in a scroll view. Pressing OK runs the callback and
 * then destroys the panel's GameObject.
 */
using UnityEngine;
using System;
using GalraLin.Common;
using GalraLin.SDK;

namespace LorraVio.SDK
{
	public class NZApplication
	{
		public class StartUI : MonoBehaviour
		{
			public Action callback { get; set; }
			Vector2 scroll { get; set; }

			void OnGUI()
			{
				GUI.Box(new Rect(10, 100, Screen.width - 20, Screen.height - 200), "");
				GUILayout.BeginArea(new Rect(20, 120, Screen.width - 40, Screen.height - 240));

				// The text is rebuilt from the notices on every OnGUI call, so later changes to
				// the notice list show up on the next repaint.
				string text = "";
				foreach (var notice in NZInfodesk.currentInfodesk.notices)
				{
					text += notice.message + "\r\n" + notice.link + "\r\n\r\n";
				}

				scroll = GUILayout.BeginScrollView(scroll, GUILayout.MaxHeight(Screen.height - 300));
				GUILayout.Label(text);
				GUILayout.EndScrollView();

				GUILayout.FlexibleSpace();

				if (GUILayout.Button("OK"))
				{
					callback();
					UnityEngine.GameObject.Destroy(gameObject);
				}

				GUILayout.EndArea();
			}
		}
	}
}
