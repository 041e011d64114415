// Stand-in for the Unity engine: Debug, log lines to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(prefix + text);
			Console.Out.Flush();
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}

		// Unity pauses the editor here; a player goes on.
		public static void Break()
		{
			Write("", "Debug.Break");
		}

		// Lines are drawn only in the editor's scene view.
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
