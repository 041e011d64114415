// Stand-in for the Unity engine: Quaternion, a mutable rotation (Unity's Z-X-Y euler order, degrees).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		/// <summary>
		/// Only z is public here; Unity's Quaternion exposes x, y, z and w as public fields, so
		/// code outside this assembly cannot read or set x, y or w.
		/// </summary>
		internal float x;
		internal float y;
		public float z;
		internal float w;

		/// <summary>
		/// The constructor is internal in this stub, unlike Unity, where new Quaternion(x, y, z, w)
		/// is public.
		/// </summary>
		internal Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Euler angles in degrees, each in 0..360 (rotation applied z, then x, then y).
		public Vector3 eulerAngles
		{
			// This stub gives eulerAngles a getter only; Unity's property can also be set.
			get
			{
				Vector3 r = ToEulerRadians(this) * Mathf.Rad2Deg;
				return new Vector3(Wrap360(r.x), Wrap360(r.y), Wrap360(r.z));
			}
		}

		// Legacy: euler angles in radians.
		public Vector3 ToEulerAngles()
		{
			Vector3 e = eulerAngles;
			return e * Mathf.Deg2Rad;
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return FromEulerRadians(x * Mathf.Deg2Rad, y * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// angle in degrees.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			return FromAxisRadians(axis, angle * Mathf.Deg2Rad);
		}

		// Legacy: angle in radians.
		public static Quaternion AxisAngle(Vector3 axis, float angle)
		{
			return FromAxisRadians(axis, angle);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float cos = Dot(from, to);
			if (cos < 0f)
			{
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
				cos = -cos;
			}
			float a;
			float b;
			if (cos > 0.9995f)
			{
				a = 1f - t;
				b = t;
			}
			else
			{
				double theta = Math.Acos(cos);
				double s = Math.Sin(theta);
				a = (float)(Math.Sin((1.0 - t) * theta) / s);
				b = (float)(Math.Sin(t * theta) / s);
			}
			return Normalize(new Quaternion(from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b));
		}

		// As Unity: a normalised linear blend along the shorter way.
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(from, to) < 0f)
			{
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			float a = 1f - t;
			return Normalize(new Quaternion(from.x * a + to.x * t, from.y * a + to.y * t, from.z * a + to.z * t, from.w * a + to.w * t));
		}

		public static Quaternion operator *(Quaternion l, Quaternion r)
		{
			return new Quaternion(
				l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
				l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
				l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
				l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f;
			float y2 = q.y * 2f;
			float z2 = q.z * 2f;
			float xx = q.x * x2;
			float yy = q.y * y2;
			float zz = q.z * z2;
			float xy = q.x * y2;
			float xz = q.x * z2;
			float yz = q.y * z2;
			float wx = q.w * x2;
			float wy = q.w * y2;
			float wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		// Internal helpers for the other parts of the stand-in.
		internal static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>
		/// Inverse is internal here, while Unity's Quaternion.Inverse is public; Dot, Angle,
		/// LookRotation with an up vector and FromToRotation are likewise internal in this stub but
		/// public in Unity.
		/// </summary>
		internal static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-20f)
			{
				return identity;
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1e-20f)
			{
				return identity;
			}
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		// Angle in degrees between two rotations.
		internal static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return (float)(Math.Acos(d) * 2.0) * Mathf.Rad2Deg;
		}

		internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = Vector3.Normalize(forward);
			if (f.sqrMagnitude < 1e-10f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1e-10f)
			{
				// forward parallel to up: pick any perpendicular right vector.
				r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f);
			}
			r = Vector3.Normalize(r);
			Vector3 u = Vector3.Cross(f, r);
			return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = Vector3.Normalize(from);
			Vector3 b = Vector3.Normalize(to);
			float d = Vector3.Dot(a, b);
			if (d > 0.999999f)
			{
				return identity;
			}
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				return FromAxisRadians(axis, Mathf.PI);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		// Rotation from the columns of a rotation matrix (m row, column).
		internal static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		internal static Quaternion FromAxisRadians(Vector3 axis, float angle)
		{
			Vector3 n = Vector3.Normalize(axis);
			if (n.sqrMagnitude < 1e-10f)
			{
				return identity;
			}
			float h = angle * 0.5f;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		// Unity's order: Ry * Rx * Rz (z applied first).
		internal static Quaternion FromEulerRadians(float x, float y, float z)
		{
			float cx = (float)Math.Cos(x * 0.5f);
			float sx = (float)Math.Sin(x * 0.5f);
			float cy = (float)Math.Cos(y * 0.5f);
			float sy = (float)Math.Sin(y * 0.5f);
			float cz = (float)Math.Cos(z * 0.5f);
			float sz = (float)Math.Sin(z * 0.5f);
			Quaternion qx = new Quaternion(sx, 0f, 0f, cx);
			Quaternion qy = new Quaternion(0f, sy, 0f, cy);
			Quaternion qz = new Quaternion(0f, 0f, sz, cz);
			return qy * qx * qz;
		}

		internal static Vector3 ToEulerRadians(Quaternion q)
		{
			Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
			float sx = Mathf.Clamp(-m.m12, -1f, 1f);
			float ex = (float)Math.Asin(sx);
			float ey;
			float ez;
			if (Math.Abs(sx) < 0.99999f)
			{
				ey = (float)Math.Atan2(m.m02, m.m22);
				ez = (float)Math.Atan2(m.m10, m.m11);
			}
			else
			{
				ey = (float)Math.Atan2(-m.m20, m.m00);
				ez = 0f;
			}
			return new Vector3(ex, ey, ez);
		}

		private static float Wrap360(float a)
		{
			a = a % 360f;
			if (a < 0f)
			{
				a += 360f;
			}
			if (a >= 360f || a == 0f)
			{
				a = 0f;
			}
			return a;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
