// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue = Vector3.zero;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		// ---- Hierarchy ----

		public Transform parent
		{
			get
			{
				return parentValue;
			}
			set
			{
				if (ReferenceEquals(value, parentValue))
				{
					return;
				}
				for (Transform t = value; t != null; t = t.parentValue)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
						return;
					}
				}
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentValue != null)
				{
					parentValue.children.Remove(this);
				}
				parentValue = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
				localScaleValue = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
				{
					t = t.parentValue;
				}
				return t;
			}
		}

		public int childCount
		{
			get
			{
				return children.Count;
			}
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			// An out-of-range index throws ArgumentOutOfRangeException from the list in this stub,
			// where Unity throws a UnityException.
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>
		/// Find is internal in this stub, while Unity's Transform.Find is public; game code reaches
		/// it here only through FindChild.
		/// </summary>
		internal Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// ---- Local values ----

		public Vector3 localPosition
		{
			get
			{
				return localPositionValue;
			}
			set
			{
				localPositionValue = value;
			}
		}

		public Quaternion localRotation
		{
			get
			{
				return localRotationValue;
			}
			set
			{
				localRotationValue = value;
			}
		}

		public Vector3 localScale
		{
			get
			{
				return localScaleValue;
			}
			set
			{
				localScaleValue = value;
			}
		}

		// ---- World values ----

		public Vector3 position
		{
			get
			{
				return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
			}
			set
			{
				localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
			}
			set
			{
				localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				return rotation.eulerAngles;
			}
			set
			{
				rotation = Quaternion.Euler(value);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);
			}
		}

		public Vector3 right
		{
			get
			{
				return rotation * Vector3.right;
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, position);
			return parentValue == null ? p : parentValue.TransformPoint(p);
		}

		/// <summary>
		/// InverseTransformPoint is internal in this stub, while it is public in Unity.
		/// </summary>
		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentValue == null ? position : parentValue.InverseTransformPoint(position);
			Vector3 q = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
			return new Vector3(Div(q.x, localScaleValue.x), Div(q.y, localScaleValue.y), Div(q.z, localScaleValue.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		/// <summary>
		/// Built from lossyScale, this matrix drops the shear that Unity's keeps when a rotated
		/// child sits under a non-uniformly scaled parent, so there it can disagree with
		/// InverseTransformPoint.
		/// </summary>
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				// Inverse of translate(position) * rotate(rotation) * scale(lossyScale).
				Quaternion inv = Quaternion.Inverse(rotation);
				Vector3 s = lossyScale;
				Vector3 ex = inv * Vector3.right;
				Vector3 ey = inv * Vector3.up;
				Vector3 ez = inv * new Vector3(0f, 0f, 1f);
				Vector3 t = -(inv * position);
				Matrix4x4 m = new Matrix4x4();
				m.m00 = Div(ex.x, s.x);
				m.m01 = Div(ey.x, s.x);
				m.m02 = Div(ez.x, s.x);
				m.m03 = Div(t.x, s.x);
				m.m10 = Div(ex.y, s.y);
				m.m11 = Div(ey.y, s.y);
				m.m12 = Div(ez.y, s.y);
				m.m13 = Div(t.y, s.y);
				m.m20 = Div(ex.z, s.z);
				m.m21 = Div(ey.z, s.z);
				m.m22 = Div(ez.z, s.z);
				m.m23 = Div(t.z, s.z);
				m.m33 = 1f;
				return m;
			}
		}

		// ---- Moving ----

		public void Translate(float x, float y, float z)
		{
			position = position + rotation * new Vector3(x, y, z);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotationValue = Quaternion.Normalize(localRotationValue * Quaternion.Euler(eulerAngles));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotationValue = Quaternion.Normalize(localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle));
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotationValue = Quaternion.Normalize(localRotationValue * Quaternion.AngleAxis(angle, axis));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = Quaternion.Normalize(q * rotation);
		}

		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotationValue = Quaternion.Normalize(localRotationValue * Quaternion.AxisAngle(axis, angle));
		}
	}
}
