// Stand-in for the Unity engine: Resources, assets loaded by path from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// Loaded assets by kind and path; the same path gives the same asset.
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// The art types a path without a file gives as a blank placeholder.
		static readonly Type[] placeholderTypes =
		{
			typeof(Texture),
			typeof(Texture2D),
			typeof(Material),
			typeof(AudioClip),
			typeof(AnimationClip),
			typeof(PhysicMaterial),
			typeof(Mesh),
		};

		internal static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// A prefab (path.prefab), else a text (path.txt); null when neither file exists.
		public static Object Load(string path)
		{
			path = Normalize(path);
			if (path == null)
			{
				return null;
			}
			Object asset = LoadPrefab(path);
			if (asset == null)
			{
				asset = LoadText(path);
			}
			return asset;
		}

		// The asset at path of that type; art types without a file give a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null)
			{
				return Load(path);
			}
			path = Normalize(path);
			if (path == null)
			{
				return null;
			}
			Type type = systemTypeInstance;
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				Object prefab = LoadPrefab(path);
				if (prefab != null)
				{
					return prefab;
				}
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				Object text = LoadText(path);
				if (text != null)
				{
					return text;
				}
			}
			foreach (Type art in placeholderTypes)
			{
				if (type == art)
				{
					return Placeholder(path, type);
				}
			}
			return null;
		}

		// Nothing is held that is not referenced; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		static string Normalize(string path)
		{
			if (path == null)
			{
				return null;
			}
			path = path.Trim().Replace('\\', '/').Trim('/');
			return path.Length == 0 ? null : path;
		}

		static GameObject LoadPrefab(string path)
		{
			string key = "prefab:" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached))
			{
				return (GameObject)cached;
			}
			string file = FindFile(path + ".prefab");
			if (file == null)
			{
				return null;
			}
			return PrefabReader.Read(path + ".prefab", File.ReadAllText(file, Encoding.UTF8), root => cache[key] = root);
		}

		static TextAsset LoadText(string path)
		{
			string key = "text:" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached))
			{
				return (TextAsset)cached;
			}
			string file = FindFile(path + ".txt");
			if (file == null)
			{
				return null;
			}
			TextAsset asset = new TextAsset(Path.GetFileName(path), File.ReadAllText(file, Encoding.UTF8));
			cache[key] = asset;
			return asset;
		}

		static Object Placeholder(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached))
			{
				return cached;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			// An AudioClip placeholder lasts 1 s (AudioClip's default).
			asset.name = Path.GetFileName(path);
			cache[key] = asset;
			return asset;
		}

		// The file for a relative path under the Resources folder, matched without regard to case
		// when the exact name is not there; null if none.
		static string FindFile(string relative)
		{
			string folder = Folder;
			string exact = Path.Combine(folder, relative);
			if (File.Exists(exact))
			{
				return exact;
			}
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string current = folder;
			string[] parts = relative.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				bool last = i == parts.Length - 1;
				string next = null;
				IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
				foreach (string entry in entries)
				{
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						next = entry;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}
	}
}
