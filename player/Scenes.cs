using System;
using UnityEngine;

namespace PlayerApp
{
	/// <summary>
	/// Stand-in for the game's scenes, which are not written as data: for each scene the code loads,
	/// only the objects that the code looks up there by name or type.
	/// </summary>
	public static class Scenes
	{
		public const int LOADER = 60;
		public const int INTRO = 61;
		public const int OUTRO = 62;

		public static readonly string[] names = MakeNames();

		private static string[] MakeNames()
		{
			string[] n = new string[63];
			n[0] = "Start";
			n[1] = "Menu";
			for (int i = 2; i < LOADER; i++)
			{
				n[i] = "Level" + (i - 1);
			}
			n[LOADER] = "loader";
			n[INTRO] = "Intro";
			n[OUTRO] = "Outro";
			return n;
		}

		public static void Build(int index)
		{
			if (index == 0)
			{
				new GameObject("StartGame").AddComponent<StartGame>();
			}
			else if (index == 1)
			{
				BuildMenu();
			}
			else if (index < LOADER)
			{
				LevelScene.Build(index);
			}
			else if (index == LOADER)
			{
				new GameObject("LevelLoader").AddComponent<LevelLoader>();
				new GameObject("LoadScreen").AddComponent<LoadScreen>();
			}
		}

		private static void BuildMenu()
		{
			GameObject cam = new GameObject("Menu Camera");
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 0, -10);
			Place("logo", 0, 3, 0);
			Place("planets", 0, -3, 0);
			Place("world1", -6, 0, 0);
			Place("world2", 0, 0, 0);
			Place("world3", 6, 0, 0);
			Place("upsell", 0, -10, 0);
			GameObject back = Place("BackSign", 8, -4, 0);
			GameObject backText = new GameObject("BackText");
			backText.AddComponent<TextMesh>();
			backText.transform.parent = back.transform;
			backText.transform.localPosition = Vector3.zero;
		}

		private static GameObject Place(string name, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}
	}
}
