// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUISkin, GUISettings); texts are recorded for the frame, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// The texts the GUI calls showed this frame; CORE clears it before the OnGUI pass and the player prints it.
		internal static readonly List<string> frameTexts = new List<string>();

		static int depthValue;
		static GUISkin skinValue;

		public static int depth
		{
			get
			{
				return depthValue;
			}
			set
			{
				depthValue = value;
			}
		}

		public static GUISkin skin
		{
			get
			{
				if (skinValue == null)
				{
					skinValue = new GUISkin();
					skinValue.name = "GameSkin";
				}
				return skinValue;
			}
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		// Shows the text and returns it unchanged (nobody types into it here).
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			frameTexts.Add(text ?? "");
			return text;
		}
	}

	public class GUIStyle
	{
		GUIStyleState normalValue = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyleState normal
		{
			get
			{
				return normalValue;
			}
			set
			{
				normalValue = value;
			}
		}
	}

	public class GUIStyleState
	{
		Color textColorValue = new Color(0f, 0f, 0f, 1f);

		internal GUIStyleState()
		{
		}

		public Color textColor
		{
			get
			{
				return textColorValue;
			}
			set
			{
				textColorValue = value;
			}
		}
	}

	public class GUISkin : Object
	{
		GUISettings settingsValue = new GUISettings();

		internal GUISkin()
		{
		}

		public GUISettings settings
		{
			get
			{
				return settingsValue;
			}
		}
	}

	public sealed class GUISettings
	{
		Color cursorColorValue = new Color(1f, 1f, 1f, 1f);
		float cursorFlashSpeedValue = -1f;
		Color selectionColorValue = new Color(0.5f, 0.5f, 1f, 1f);

		internal GUISettings()
		{
		}

		public Color cursorColor
		{
			get
			{
				return cursorColorValue;
			}
			set
			{
				cursorColorValue = value;
			}
		}

		public float cursorFlashSpeed
		{
			get
			{
				return cursorFlashSpeedValue;
			}
			set
			{
				cursorFlashSpeedValue = value;
			}
		}

		public Color selectionColor
		{
			get
			{
				return selectionColorValue;
			}
			set
			{
				selectionColorValue = value;
			}
		}
	}
}
