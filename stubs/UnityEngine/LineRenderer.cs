// Stand-in for the Unity engine: LineRenderer, a list of points that is held, not drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		internal LineRenderer()
		{
		}

		public void SetVertexCount(int count)
		{
			Vector3[] resized = new Vector3[Math.Max(0, count)];
			Array.Copy(positions, resized, Math.Min(positions.Length, resized.Length));
			positions = resized;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
	}
}
