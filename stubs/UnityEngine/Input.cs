// Stand-in for the Unity engine: Input, keys, mouse buttons and axes as the host feeds them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Mouse buttons share the key tables under these codes.
		const int MouseBase = 100000;

		struct Change
		{
			public int code;
			public bool down;
		}

		// State seen by the game this frame.
		static readonly HashSet<int> held = new HashSet<int>();
		static readonly HashSet<int> pressed = new HashSet<int>();
		static readonly HashSet<int> released = new HashSet<int>();
		// Changes from the host since the last frame, in order.
		static List<Change> changes = new List<Change>();
		static Vector3 mouse;

		static readonly Dictionary<string, KeyCode> unityNames = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
		{
			{ "space", KeyCode.Space },
			{ "escape", KeyCode.Escape },
			{ "return", KeyCode.Return },
			{ "enter", KeyCode.KeypadEnter },
			{ "tab", KeyCode.Tab },
			{ "backspace", KeyCode.Backspace },
			{ "delete", KeyCode.Delete },
			{ "insert", KeyCode.Insert },
			{ "home", KeyCode.Home },
			{ "end", KeyCode.End },
			{ "page up", KeyCode.PageUp },
			{ "page down", KeyCode.PageDown },
			{ "left", KeyCode.LeftArrow },
			{ "right", KeyCode.RightArrow },
			{ "up", KeyCode.UpArrow },
			{ "down", KeyCode.DownArrow },
			{ "left shift", KeyCode.LeftShift },
			{ "right shift", KeyCode.RightShift },
			{ "left ctrl", KeyCode.LeftControl },
			{ "right ctrl", KeyCode.RightControl },
			{ "left alt", KeyCode.LeftAlt },
			{ "right alt", KeyCode.RightAlt },
			{ "left cmd", KeyCode.LeftApple },
			{ "right cmd", KeyCode.RightApple },
		};

		// A KeyCode name ("Space", "LeftArrow", "K") or a Unity key name ("space", "left", "m",
		// "joystick 8 button 6", "mouse 0", "f1", "[5]") to its key; false for an unknown name.
		internal static bool TryKey(string name, out KeyCode key)
		{
			key = KeyCode.None;
			if (name == null)
			{
				return false;
			}
			string n = name.Trim();
			if (n.Length == 0)
			{
				return false;
			}
			if (unityNames.TryGetValue(n, out key))
			{
				return true;
			}
			string lower = n.ToLowerInvariant();
			string parsed = null;
			if (lower.Length == 1 && lower[0] >= 'a' && lower[0] <= 'z')
			{
				parsed = lower.ToUpperInvariant();
			}
			else if (lower.Length == 1 && lower[0] >= '0' && lower[0] <= '9')
			{
				parsed = "Alpha" + lower;
			}
			else if (lower.Length == 3 && lower[0] == '[' && lower[2] == ']' && char.IsDigit(lower[1]))
			{
				parsed = "Keypad" + lower[1];
			}
			else if (lower.StartsWith("joystick ", StringComparison.Ordinal))
			{
				// "joystick 8 button 6" -> Joystick8Button6, "joystick button 3" -> JoystickButton3
				string[] parts = lower.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 4 && parts[2] == "button")
				{
					parsed = "Joystick" + parts[1] + "Button" + parts[3];
				}
				else if (parts.Length == 3 && parts[1] == "button")
				{
					parsed = "JoystickButton" + parts[2];
				}
			}
			else if (lower.StartsWith("mouse ", StringComparison.Ordinal))
			{
				parsed = "Mouse" + lower.Substring(6).Trim();
			}
			else
			{
				parsed = n.Replace(" ", "");
			}
			if (parsed == null || parsed.Length == 0 || char.IsDigit(parsed[0]) || parsed[0] == '-' || parsed[0] == '+' || parsed.IndexOf(',') >= 0)
			{
				return false;
			}
			return Enum.TryParse(parsed, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
		}

		// The table code of a key; Mouse0..Mouse6 are the mouse buttons.
		static int Code(KeyCode key)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
			{
				return MouseBase + (key - KeyCode.Mouse0);
			}
			return (int)key;
		}

		static int Code(string name)
		{
			KeyCode key;
			if (TryKey(name, out key))
			{
				return Code(key);
			}
			Debug.LogError("Input: unknown key name \"" + name + "\"");
			return -1;
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(Code(key));
		}

		public static bool GetKey(string name)
		{
			return held.Contains(Code(name));
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(Code(key));
		}

		public static bool GetKeyDown(string name)
		{
			return pressed.Contains(Code(name));
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(Code(key));
		}

		public static bool GetKeyUp(string name)
		{
			return released.Contains(Code(name));
		}

		public static bool GetMouseButton(int button)
		{
			return held.Contains(MouseBase + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return pressed.Contains(MouseBase + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return released.Contains(MouseBase + button);
		}

		// "Horizontal": right/D minus left/A; "Vertical": up/W minus down/S; any other axis reads 0.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
			{
				return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
			}
			if (axisName == "Vertical")
			{
				return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		static float Pair(KeyCode a, KeyCode b)
		{
			return GetKey(a) || GetKey(b) ? 1f : 0f;
		}

		// The host's changes since the last frame become this frame's state and Down/Up edges.
		// A key changes at most once a frame: a press and a release between two frames give
		// Down in this frame and Up in the next.
		internal static void BeginFrame()
		{
			pressed.Clear();
			released.Clear();
			HashSet<int> changed = new HashSet<int>();
			List<Change> later = new List<Change>();
			foreach (Change c in changes)
			{
				if (changed.Contains(c.code))
				{
					later.Add(c);
					continue;
				}
				if (held.Contains(c.code) == c.down)
				{
					continue;
				}
				changed.Add(c.code);
				if (c.down)
				{
					held.Add(c.code);
					pressed.Add(c.code);
				}
				else
				{
					held.Remove(c.code);
					released.Add(c.code);
				}
			}
			changes = later;
		}

		internal static void SetKey(string name, bool down)
		{
			KeyCode key;
			if (!TryKey(name, out key))
			{
				Debug.LogError("Input: unknown key name \"" + name + "\"");
				return;
			}
			changes.Add(new Change { code = Code(key), down = down });
		}

		internal static void SetMouseButton(int button, bool down)
		{
			changes.Add(new Change { code = MouseBase + button, down = down });
		}

		internal static void SetMousePosition(float x, float y)
		{
			mouse = new Vector3(x, y, 0f);
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			changes = new List<Change>();
			mouse = new Vector3(0f, 0f, 0f);
		}
	}
}
