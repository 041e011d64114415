// Stand-in for the Unity engine: TrackedReference, the base of AnimationState (compared and tested like a reference).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrackedReference
	{
		internal TrackedReference()
		{
		}

		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !ReferenceEquals(x, y);
		}

		public static implicit operator bool(TrackedReference exists)
		{
			return !ReferenceEquals(exists, null);
		}
	}
}
