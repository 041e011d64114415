// Stand-in for the Unity engine: TextMesh, the text of a 3D label (the player prints the visible ones).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		string textValue = "";

		// Scale of the text (Unity's characterSize and lineSpacing); a prefab may set them. They size the renderer's bounds.
		internal float characterSize = 1f;
		internal float lineSpacing = 1f;

		// One line of the default font at characterSize 1, in local units, and the mean width of a character.
		const float LineHeight = 1.6f;
		const float CharWidth = 0.8f;

		internal TextMesh()
		{
		}

		public string text
		{
			get
			{
				return textValue;
			}
			set
			{
				textValue = value ?? "";
			}
		}

		// Shown on screen: the object is alive and active, and its renderer (if it has one) is enabled.
		internal bool IsVisible()
		{
			if (!IsAlive(this) || gameObject == null || !gameObject.active)
			{
				return false;
			}
			Renderer r = (Renderer)GetComponent(typeof(Renderer));
			return r == null || r.enabled;
		}

		// The text's box in local space, centred on the transform: lines tall, the longest line wide.
		internal Bounds LocalBounds()
		{
			string[] lines = textValue.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.TrimEnd('\r').Length);
			}
			float height = textValue.Length == 0 ? 0f : lines.Length * LineHeight * characterSize * lineSpacing;
			float width = longest * CharWidth * characterSize;
			return new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}
	}
}
