// Stand-in for the Unity engine: LayerMask and the layer names (builtin and the game's).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		// Layer names by number (the game's project settings).
		private static readonly string[] layerNames = BuildNames();

		private static string[] BuildNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[8] = "DrawingColliders";
			names[9] = "Drawings";
			names[10] = "Enemies";
			names[11] = "Max";
			names[12] = "Triggers";
			return names;
		}

		internal int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// The layer's name, or "" when none is set (or out of range), as Unity.
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= layerNames.Length || layerNames[layer] == null)
			{
				return "";
			}
			return layerNames[layer];
		}

		// The layer's number, or -1 for an unknown name.
		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
			{
				return -1;
			}
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
