// Stand-in for Unity's immediate-mode GUI buttons (Unity engine, not rebuilt): nothing is drawn, so the player's press of a button is
// named by its text (the host's "gui <text>" step): the next GUILayout.Button drawn with that text answers true, once.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		private static string s_Press;
		private static readonly List<string> s_Drawn = new List<string>();
		private static int s_DrawnFrame = -1;

		/// <summary>The player presses the button with this text: the next one drawn answers true.</summary>
		public static void Press(string text) { s_Press = text; }

		/// <summary>Whether the press still waits for its button.</summary>
		public static bool pressPending { get { return s_Press != null; } }

		/// <summary>The texts of the buttons drawn in the last frame that drew any.</summary>
		public static string[] drawnButtons { get { return s_Drawn.ToArray(); } }

		internal static bool Pressed(string text)
		{
			if (s_DrawnFrame != Time.frameCount) s_Drawn.Clear();
			s_DrawnFrame = Time.frameCount;
			s_Drawn.Add(text);
			if (s_Press == null || s_Press != text) return false;
			s_Press = null;
			return true;
		}
	}

	public static partial class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
	}
}
