// Stand-in for the Unity engine: Application (the running player: paths, platform, levels, quit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static int loadedLevelValue;
		internal static string loadedLevelNameValue = "";

		Application()
		{
		}

		public static string dataPath
		{
			get
			{
				return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "Data");
			}
		}

		public static bool isEditor
		{
			get
			{
				return false;
			}
		}

		public static bool isPlaying
		{
			get
			{
				return true;
			}
		}

		public static int loadedLevel
		{
			get
			{
				return loadedLevelValue;
			}
		}

		public static string loadedLevelName
		{
			get
			{
				return loadedLevelNameValue;
			}
		}

		// The desktop player this runs as: the game's platform switches take their default branches.
		public static RuntimePlatform platform
		{
			get
			{
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				return SystemLanguage.English;
			}
		}

		// The load happens at the end of the frame, as in Unity.
		public static void LoadLevel(int index)
		{
			if (index < 0 || (Host.sceneNames.Length > 0 && index >= Host.sceneNames.Length))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Host.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = LevelIndex(name);
			if (index >= 0)
			{
				Host.pendingLevel = index;
			}
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			int index = LevelIndex(levelName);
			if (index < 0)
			{
				return new AsyncOperation(true);
			}
			AsyncOperation op = new AsyncOperation(false);
			Host.pendingLevelOperations.Add(op);
			Host.pendingLevel = index;
			return op;
		}

		// The build index of a level name, or -1 with Unity's error.
		static int LevelIndex(string name)
		{
			int index = Array.IndexOf(Host.sceneNames, name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			}
			return index;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Host.behaviours.ToArray())
			{
				if (!mb.destroyed && mb.awoken)
				{
					Messages.Call(mb, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Write();
			Host.quitRequested = true;
		}
	}
}
