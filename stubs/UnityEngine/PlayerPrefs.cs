// Stand-in for the Unity engine: PlayerPrefs, saved strings kept in a plain text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// The file holds one entry a line: the escaped key, a tab, the escaped value. Escapes:
	// \\ for a backslash, \t for a tab, \n for a line feed, \r for a carriage return.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		// The prefs file: the environment variable PLAYERPREFS_PATH, or playerprefs.txt in the
		// current directory.
		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = "playerprefs.txt";
				}
				return Path.GetFullPath(path);
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		public static string GetString(string key)
		{
			string value;
			if (key != null && Values.TryGetValue(key, out value))
			{
				return value;
			}
			return "";
		}

		public static void SetString(string key, string value)
		{
			if (key == null)
			{
				return;
			}
			Values[key] = value ?? "";
		}

		// Reads the file again; the values set since the last Write are dropped.
		internal static void Load()
		{
			values = new Dictionary<string, string>(StringComparer.Ordinal);
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if (line.Length == 0)
				{
					continue;
				}
				int tab = line.IndexOf('\t');
				if (tab < 0)
				{
					continue;
				}
				values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		// Writes every value to the file (Application.Quit calls this).
		internal static void Write()
		{
			Dictionary<string, string> all = Values;
			List<string> keys = new List<string>(all.Keys);
			keys.Sort(StringComparer.Ordinal);
			StringBuilder text = new StringBuilder();
			foreach (string key in keys)
			{
				text.Append(Escape(key)).Append('\t').Append(Escape(all[key])).Append('\n');
			}
			string path = FilePath;
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			StringBuilder b = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\':
						b.Append("\\\\");
						break;
					case '\t':
						b.Append("\\t");
						break;
					case '\n':
						b.Append("\\n");
						break;
					case '\r':
						b.Append("\\r");
						break;
					default:
						b.Append(c);
						break;
				}
			}
			return b.ToString();
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length)
				{
					b.Append(c);
					continue;
				}
				b.Append(Unescaped(s[++i]));
			}
			return b.ToString();
		}

		// The character that the escape \e stands for (also in a prefab's quoted strings).
		internal static char Unescaped(char e)
		{
			switch (e)
			{
				case 't':
					return '\t';
				case 'n':
					return '\n';
				case 'r':
					return '\r';
				default:
					return e;
			}
		}
	}
}
