// Part of the Unity stand-in: immediate-mode GUI (GUI, GUILayout). Nothing is drawn; the texts drawn in the last frame are
// kept, and a button press or typed text queued through PlayerLoopStandIn is answered by the next matching call.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static string s_PendingClick, s_PendingText;

        public static bool changed { get; set; }

        internal static void Drawn(string text) { if (!string.IsNullOrEmpty(text)) s_Drawn.Add(text); }
        internal static bool Pressed(string text)
        {
            Drawn("[" + text + "]");
            if (text == null || text != s_PendingClick) return false;
            s_PendingClick = null;
            return true;
        }
        internal static string Typed(string text)
        {
            if (s_PendingText == null) return text;
            text = s_PendingText;
            s_PendingText = null;
            changed = true;
            return text;
        }

        public static void Box(Rect position, string text) { Drawn(text); }
        /// <summary>
        /// Draws nothing and, unlike Box, records nothing in s_Drawn.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// Gives back the position it was passed, since nothing scrolls here.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { text = GUI.Typed(text); GUI.Drawn("<" + text + ">"); return text; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
