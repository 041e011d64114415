// Stand-in for the Unity engine: Collider and its shapes (box, sphere, capsule), each with world axis-aligned bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_IsTrigger;
		PhysicMaterial m_Material;

		internal Collider()
		{
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public PhysicMaterial material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody rb = (Rigidbody)t.GetComponent(typeof(Rigidbody));
					if (rb != null)
					{
						return rb;
					}
					t = t.parent;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min;
				Vector3 max;
				GetWorldBounds(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// World axis-aligned bounds. The base shape is a point at the transform.
		internal virtual void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			min = transform.position;
			max = min;
		}

		// World volume of the shape (for the mass and the centre of mass).
		internal virtual float Volume()
		{
			return 0f;
		}

		// World AABB of a local box (centre, half size) under the transform.
		internal void BoxBounds(Vector3 localCentre, Vector3 halfSize, out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(localCentre);
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(halfSize.x * s.x, 0f, 0f);
			Vector3 ay = r * new Vector3(0f, halfSize.y * s.y, 0f);
			Vector3 az = r * new Vector3(0f, 0f, halfSize.z * s.z);
			Vector3 e = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = new Vector3(1f, 1f, 1f);

		internal BoxCollider()
		{
		}

		public Vector3 center
		{
			get { return m_Center; }
			// The setter is internal in this stub, while Unity lets any script set
			// BoxCollider.center.
			internal set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(m_Center, m_Size * 0.5f, out min, out max);
		}

		internal override float Volume()
		{
			Vector3 s = transform.lossyScale;
			return Math.Abs(m_Size.x * s.x * m_Size.y * s.y * m_Size.z * s.z);
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		internal SphereCollider()
		{
		}

		/// <summary>
		/// Internal in this stub, while Unity's SphereCollider.center is a public property that any
		/// script can read and set.
		/// </summary>
		internal Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			// The setter is internal in this stub, while Unity lets any script set
			// SphereCollider.radius.
			internal set { m_Radius = value; }
		}

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(m_Center);
			float r = WorldRadius();
			Vector3 e = new Vector3(r, r, r);
			min = c - e;
			max = c + e;
		}

		internal float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return Math.Abs(m_Radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal override float Volume()
		{
			float r = WorldRadius();
			return 4f / 3f * (float)Math.PI * r * r * r;
		}
	}

	public class CapsuleCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_Direction = 1;

		internal CapsuleCollider()
		{
		}

		/// <summary>
		/// Internal in this stub, while Unity's CapsuleCollider.center is a public property that
		/// any script can read and set.
		/// </summary>
		internal Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		// 0 = X, 1 = Y, 2 = Z.
		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		// The world radius, the world half length of the core segment and its local axis.
		void WorldShape(out float radius, out float half, out Vector3 axis)
		{
			Vector3 s = transform.lossyScale;
			float sx = Math.Abs(s.x);
			float sy = Math.Abs(s.y);
			float sz = Math.Abs(s.z);
			float axisScale;
			float radiusScale;
			if (m_Direction == 0)
			{
				axisScale = sx;
				radiusScale = Math.Max(sy, sz);
				axis = new Vector3(1f, 0f, 0f);
			}
			else if (m_Direction == 2)
			{
				axisScale = sz;
				radiusScale = Math.Max(sx, sy);
				axis = new Vector3(0f, 0f, 1f);
			}
			else
			{
				axisScale = sy;
				radiusScale = Math.Max(sx, sz);
				axis = new Vector3(0f, 1f, 0f);
			}
			radius = Math.Abs(m_Radius) * radiusScale;
			half = Math.Abs(m_Height) * 0.5f * axisScale - radius;
			if (half < 0f)
			{
				half = 0f;
			}
		}

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			float r;
			float half;
			Vector3 axis;
			WorldShape(out r, out half, out axis);
			Transform t = transform;
			Vector3 c = t.TransformPoint(m_Center);
			Vector3 a = t.rotation * (axis * half);
			Vector3 e = new Vector3(Math.Abs(a.x) + r, Math.Abs(a.y) + r, Math.Abs(a.z) + r);
			min = c - e;
			max = c + e;
		}

		internal override float Volume()
		{
			float r;
			float half;
			Vector3 axis;
			WorldShape(out r, out half, out axis);
			return (float)Math.PI * r * r * (2f * half + 4f / 3f * r);
		}
	}
}
