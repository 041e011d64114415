// Stand-in for the game's scenes (menu, loader, intro, outro), which are not written as data.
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
			else if (index == INTRO)
			{
				BuildIntro();
			}
			else if (index == OUTRO)
			{
				BuildOutro();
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
			// The back sign slides in to the right edge (x set by MenuHandler); it keeps this height,
			// the bottom of the GUI camera's view.
			GameObject back = Place("BackSign", 8, -260, 0);
			back.AddComponent<MeshRenderer>();
			GameObject backText = new GameObject("BackText");
			backText.AddComponent<TextMesh>();
			backText.transform.parent = back.transform;
			backText.transform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// The story: the camera flight (exit at 37 s or a click), with the hand and the letter that
		/// it times, each with its "Take 001" clip; its own AudioSource is the music it fades out.
		/// </summary>
		private static void BuildIntro()
		{
			GameObject story = new GameObject("Intro");
			story.AddComponent<AudioSource>();
			Animate(story, 37);
			AnimationTimerStory timer = story.AddComponent<AnimationTimerStory>();
			timer.animation01 = Animate(new GameObject("hand"), 30);
			timer.animation02 = Animate(new GameObject("letter"), 30);
		}

		/// <summary>
		/// The ending: the handler (exit at 12 s or a click) with its animation, and the sounds
		/// timed on the camera clip; their AudioSource is removed by OutroSounds.
		/// </summary>
		private static void BuildOutro()
		{
			GameObject sounds = new GameObject("OutroSounds");
			sounds.AddComponent<AudioSource>();
			Animate(sounds, 12);
			OutroSounds outroSounds = sounds.AddComponent<OutroSounds>();
			GameObject go = new GameObject("Outro");
			OutroHandler handler = go.AddComponent<OutroHandler>();
			handler.animGo = Animate(new GameObject("OutroAnimation"), 12);
			handler.outroSnd = outroSounds;
			outroSounds.oh = handler;
		}

		private static GameObject Animate(GameObject go, float seconds)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = "Take 001";
			clip.lengthSeconds = seconds;
			go.AddComponent<Animation>().animations = new AnimationClip[] { clip };
			return go;
		}

		private static GameObject Place(string name, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}
	}
}
