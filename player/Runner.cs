using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace PlayerApp
{
	/// <summary>
	/// Does the host's part: boots scene 0, steps frames of 1/60 s, feeds keys and the mouse, and
	/// prints the screen as text. Tests drive the same runner with the same commands.
	/// </summary>
	public class Runner
	{
		public bool quit;
		public int frame;
		private TextWriter output;

		public Runner(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>
		/// A fresh engine and fresh game statics, then scene 0.
		/// </summary>
		public void Start()
		{
			Host.Reset();
			ResetGameStatics();
			Host.sceneNames = Scenes.names;
			Host.sceneBuilder = Scenes.Build;
			Host.Boot(0);
			// The first frames start the boot scene and the game's singletons, whatever the input.
			Frames(2);
		}

		public void Quit()
		{
			if (!Host.quitRequested)
			{
				Application.Quit();
			}
			quit = true;
		}

		/// <summary>
		/// wait N | press KEY | hold KEY | release KEY | mouse X Y | click left|right |
		/// mousedown left|right | mouseup left|right | screen | quit. Lines starting with # are skipped.
		/// </summary>
		public void Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}
			string rest = string.Join(" ", words, 1, words.Length - 1);
			switch (words[0])
			{
				case "wait":
					Frames(words.Length > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : 1);
					break;
				case "press":
					Host.SetKey(rest, true);
					Frames(1);
					Host.SetKey(rest, false);
					Frames(1);
					break;
				case "hold":
					Host.SetKey(rest, true);
					Frames(1);
					break;
				case "release":
					Host.SetKey(rest, false);
					Frames(1);
					break;
				case "mouse":
					Host.SetMousePosition(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
					Frames(1);
					break;
				case "click":
					Host.SetMouseButton(MouseButton(rest), true);
					Frames(1);
					Host.SetMouseButton(MouseButton(rest), false);
					Frames(1);
					break;
				case "mousedown":
					Host.SetMouseButton(MouseButton(rest), true);
					Frames(1);
					break;
				case "mouseup":
					Host.SetMouseButton(MouseButton(rest), false);
					Frames(1);
					break;
				case "screen":
					output.Write(Screen());
					output.Flush();
					break;
				case "quit":
					Quit();
					break;
				default:
					output.WriteLine("unknown command: " + line.Trim());
					break;
			}
			if (Host.quitRequested)
			{
				quit = true;
			}
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !Host.quitRequested; i++)
			{
				Host.Frame();
				frame++;
			}
		}

		private static int MouseButton(string name)
		{
			return name == "right" ? 1 : name == "middle" ? 2 : 0;
		}

		/// <summary>
		/// The menu screens open (a screen takes clicks once it has come in), the visible texts top to
		/// bottom with their screen positions (as the mouse command takes them; "button" where a
		/// click there presses it), the GUI texts of the last frame and the menu state.
		/// </summary>
		public string Screen()
		{
			StringBuilder sb = new StringBuilder();
			string state = MenuHandler.instance != null ? MenuHandler.instance.state.ToString() : "none";
			sb.AppendLine("screen: frame " + frame + ", scene " + Application.loadedLevel + " (" + Application.loadedLevelName + "), state " + state);
			if (MenuHandler.instance != null)
			{
				foreach (MenuScreen menu in MenuHandler.instance.GetComponents<MenuScreen>())
				{
					sb.AppendLine("  menu " + menu.GetType().Name + (menu.isEntering ? " (coming in)" : menu.isExiting ? " (leaving)" : ""));
				}
			}
			Camera cam = MenuHandler.guiCam != null ? MenuHandler.guiCam : Camera.mainCamera;
			List<KeyValuePair<Vector3, string>> texts = new List<KeyValuePair<Vector3, string>>();
			foreach (TextMesh textMesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			{
				Renderer r = textMesh.renderer;
				LabelButton button = textMesh.GetComponent<LabelButton>();
				bool locked = button != null && button.locked;
				if ((string.IsNullOrEmpty(textMesh.text) && !locked) || (r != null && (!r.enabled || (r.sharedMaterial != null && r.sharedMaterial.color.a <= 0))))
				{
					continue;
				}
				Vector3 p = cam != null ? cam.WorldToScreenPoint(textMesh.transform.position) : textMesh.transform.position;
				if (p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height)
				{
					continue;
				}
				string shown = locked ? "locked" : (button != null && button.clickable ? "button \"" : "text \"") + textMesh.text.Replace("\n", "\\n") + "\"";
				texts.Add(new KeyValuePair<Vector3, string>(p, string.Format(CultureInfo.InvariantCulture, "  {0} at {1:0} {2:0}", shown, p.x, p.y)));
			}
			texts.Sort((a, b) => Math.Round(a.Key.y) != Math.Round(b.Key.y) ? Math.Round(b.Key.y).CompareTo(Math.Round(a.Key.y)) : a.Key.x.CompareTo(b.Key.x));
			foreach (KeyValuePair<Vector3, string> t in texts)
			{
				sb.AppendLine(t.Value);
			}
			foreach (string t in Host.guiTexts)
			{
				sb.AppendLine("  gui \"" + t.Replace("\n", "\\n") + "\"");
			}
			// The stars a level button shows: LevelSelectionScreen keeps one StarGfx material of
			// stars_0 .. stars_3.
			List<string> stars = new List<string>();
			foreach (LabelButton button in UnityEngine.Object.FindObjectsOfType(typeof(LabelButton)))
			{
				Transform gfx = button.transform.FindChild("StarGfx");
				Material m = gfx != null && gfx.renderer != null ? gfx.renderer.sharedMaterial : null;
				if (m != null && m.name.StartsWith("stars_") && button.GetComponent<TextMesh>() != null)
				{
					stars.Add("  level " + button.GetComponent<TextMesh>().text + " stars " + m.name.Substring(6, 1));
				}
			}
			// In level order: shorter numbers first.
			stars.Sort((a, b) => a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b));
			foreach (string line in stars)
			{
				sb.AppendLine(line);
			}
			return sb.ToString();
		}

		private static Dictionary<FieldInfo, object> initialStatics;

		/// <summary>
		/// The game keeps its state in statics, as Unity games do: the first run takes a copy of their
		/// initial values, and each later run starts from a fresh copy of those.
		/// </summary>
		private static void ResetGameStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type type in typeof(MenuHandler).Assembly.GetTypes())
				{
					if (type.ContainsGenericParameters)
					{
						continue;
					}
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly)
						{
							initialStatics[field] = Copy(field.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
						}
					}
				}
			}
			foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
			{
				pair.Key.SetValue(null, Copy(pair.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
			}
		}

		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static object Copy(object value, Dictionary<object, object> copies)
		{
			if (value == null || value is string || value is Delegate || value is Type || value is MemberInfo || value is UnityEngine.Object || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			object copy;
			if (copies.TryGetValue(value, out copy))
			{
				return copy;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array newArray = (Array)array.Clone();
				copies[value] = newArray;
				if (!array.GetType().GetElementType().IsPrimitive)
				{
					for (int i = 0; i < array.Length; i++)
					{
						newArray.SetValue(Copy(array.GetValue(i), copies), i);
					}
				}
				return newArray;
			}
			copy = memberwiseClone.Invoke(value, null);
			copies[value] = copy;
			for (Type t = value.GetType(); t != null; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.FieldType.IsPrimitive)
					{
						field.SetValue(copy, Copy(field.GetValue(value), copies));
					}
				}
			}
			return copy;
		}
	}
}
