// Stand-in for the Unity engine: Screen (the window size and modes) and Resolution.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }

		internal Resolution(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return width + " x " + height;
		}
	}

	public static class Screen
	{
		const int DefaultWidth = 1280;
		const int DefaultHeight = 720;

		static int widthValue = DefaultWidth;
		static int heightValue = DefaultHeight;
		static bool fullScreenValue;
		static bool cursorValue = true;

		// The modes of a 1920x1200 desktop display, ordered as Unity lists them (width, then height).
		static readonly int[] modes =
		{
			640, 480,
			800, 600,
			1024, 768,
			1152, 864,
			1280, 720,
			1280, 960,
			1366, 768,
			1600, 900,
			1680, 1050,
			1920, 1080,
			1920, 1200,
		};

		public static int width
		{
			get { return widthValue; }
		}

		public static int height
		{
			get { return heightValue; }
		}

		public static bool fullScreen
		{
			get { return fullScreenValue; }
			set { fullScreenValue = value; }
		}

		public static bool showCursor
		{
			get { return cursorValue; }
			set { cursorValue = value; }
		}

		// The mode the screen runs in now.
		public static Resolution currentResolution
		{
			get { return new Resolution(widthValue, heightValue); }
		}

		public static Resolution[] resolutions
		{
			get
			{
				Resolution[] list = new Resolution[modes.Length / 2];
				for (int i = 0; i < list.Length; i++)
				{
					list[i] = new Resolution(modes[2 * i], modes[2 * i + 1]);
				}
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0 && height > 0)
			{
				widthValue = width;
				heightValue = height;
			}
			fullScreenValue = fullscreen;
		}

		// Back to the start: a 1280x720 window with the cursor shown.
		internal static void Reset()
		{
			widthValue = DefaultWidth;
			heightValue = DefaultHeight;
			fullScreenValue = false;
			cursorValue = true;
		}
	}
}
