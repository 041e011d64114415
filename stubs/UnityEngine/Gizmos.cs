// Stand-in for the Unity engine: Gizmos, the editor's scene-view drawing; a player draws none, so the calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Gizmos
	{
		static Color colorValue = new Color(1f, 1f, 1f, 1f);

		public static Color color
		{
			get
			{
				return colorValue;
			}
			set
			{
				colorValue = value;
			}
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
