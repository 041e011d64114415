// Stand-in for the Unity engine: Camera, perspective and orthographic projection between world and screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Set by the player and by prefabs; Unity's defaults.
		internal bool orthographic = false;
		internal float orthographicSize = 5f;
		internal float fieldOfView = 60f;
		internal float nearClipPlane = 0.3f;
		internal float farClipPlane = 1000f;
		internal float depth = 0f;

		internal Camera()
		{
		}

		// The enabled camera on an active object tagged "MainCamera", or null.
		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject go in GameObject.sceneObjects.ToArray())
				{
					if (!Object.IsAlive(go) || !go.active || go.tag != "MainCamera")
					{
						continue;
					}
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
					{
						return cam;
					}
				}
				return null;
			}
		}

		internal float pixelWidth
		{
			get { return Screen.width; }
		}

		internal float pixelHeight
		{
			get { return Screen.height; }
		}

		internal float aspect
		{
			get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
		}

		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		void HalfExtents(out float halfWidth, out float halfHeight)
		{
			if (orthographic)
			{
				halfHeight = orthographicSize;
			}
			else
			{
				halfHeight = (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
			}
			halfWidth = halfHeight * aspect;
		}

		// Screen pixels (origin bottom left, y up) and z = distance in front of the camera -> world.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float nx = position.x / pixelWidth * 2f - 1f;
			float ny = position.y / pixelHeight * 2f - 1f;
			float scale = orthographic ? 1f : position.z;
			Vector3 local = new Vector3(nx * halfWidth * scale, ny * halfHeight * scale, position.z);
			Transform t = transform;
			return t.position + Rotate(t.rotation, local, false);
		}

		// World -> screen pixels (origin bottom left, y up), z = distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Rotate(t.rotation, position - t.position, true);
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float scale = orthographic ? 1f : local.z;
			if (scale == 0f)
			{
				scale = 1e-6f;
			}
			float nx = local.x / (halfWidth * scale);
			float ny = local.y / (halfHeight * scale);
			return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
		}

		// The ray from the camera through a screen point.
		internal Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(start, Rotate(transform.rotation, new Vector3(0f, 0f, 1f), false));
			}
			Vector3 origin = transform.position;
			Vector3 through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(origin, (through - origin).normalized);
		}

		// Whether some corner of the box lies in front of the camera, and the box's screen rectangle meets the screen.
		internal bool Sees(Bounds b)
		{
			float x0 = float.MaxValue;
			float y0 = float.MaxValue;
			float x1 = float.MinValue;
			float y1 = float.MinValue;
			bool inFront = false;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					(i & 1) == 0 ? b.min.x : b.max.x,
					(i & 2) == 0 ? b.min.y : b.max.y,
					(i & 4) == 0 ? b.min.z : b.max.z);
				Vector3 p = WorldToScreenPoint(corner);
				if (p.z < nearClipPlane || p.z > farClipPlane)
				{
					continue;
				}
				inFront = true;
				x0 = Math.Min(x0, p.x);
				y0 = Math.Min(y0, p.y);
				x1 = Math.Max(x1, p.x);
				y1 = Math.Max(y1, p.y);
			}
			return inFront && x1 >= 0f && y1 >= 0f && x0 <= pixelWidth && y0 <= pixelHeight;
		}

		// v rotated by q, or by q's inverse.
		static Vector3 Rotate(Quaternion q, Vector3 v, bool inverse)
		{
			float x = inverse ? -q.x : q.x;
			float y = inverse ? -q.y : q.y;
			float z = inverse ? -q.z : q.z;
			float w = q.w;
			float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			if (len < 1e-12f)
			{
				return v;
			}
			x /= len;
			y /= len;
			z /= len;
			w /= len;
			// t = 2 * cross(q.xyz, v); v' = v + w * t + cross(q.xyz, t)
			float tx = 2f * (y * v.z - z * v.y);
			float ty = 2f * (z * v.x - x * v.z);
			float tz = 2f * (x * v.y - y * v.x);
			return new Vector3(
				v.x + w * tx + (y * tz - z * ty),
				v.y + w * ty + (z * tx - x * tz),
				v.z + w * tz + (x * ty - y * tx));
		}
	}
}
