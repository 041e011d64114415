// Stand-in for the Unity engine: TrailRenderer, which holds its trail time and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		float timeValue = 5f;

		internal TrailRenderer()
		{
		}

		public float time
		{
			get
			{
				return timeValue;
			}
			set
			{
				timeValue = value;
			}
		}
	}
}
