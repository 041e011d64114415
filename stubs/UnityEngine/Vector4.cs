// Stand-in for the Unity engine: Vector4, a four-component float vector (used with Matrix4x4).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector4
	{
		internal float x;
		internal float y;
		internal float z;
		internal float w;

		internal Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// As Unity: w becomes 0, so a matrix times the result transforms a direction.
		public static implicit operator Vector4(Vector3 v)
		{
			return new Vector4(v.x, v.y, v.z, 0f);
		}

		public static implicit operator Vector3(Vector4 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
