// Stand-in for the Unity engine: Rigidbody, a body that Physics.Simulate moves by forces, gravity, drag and constraints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// RigidbodyConstraints bits (Unity's values); the y and z bits follow each x bit.
		internal const int FreezePosX = 2;
		internal const int FreezeRotX = 16;
		internal const int FreezeRotAll = 112;

		Vector3 m_Velocity;
		Vector3 m_AngularVelocity;
		float m_Mass = 1f;
		float m_Drag;
		float m_AngularDrag = 0.05f;
		bool m_UseGravity = true;
		bool m_IsKinematic;
		bool m_DetectCollisions = true;
		int m_Constraints;
		float m_MaxAngularVelocity = 7f;
		bool m_UseConeFriction;

		// Accumulated until the next fixed step: a rate (per second) and an instant change.
		internal Vector3 accelSum;
		internal Vector3 deltaVSum;
		internal Vector3 angularAccelSum;

		// This step's displacement, set by Physics.Simulate (valid when moveStep is the current step).
		internal Vector3 stepMove;
		internal int moveStep;

		internal Rigidbody()
		{
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = value > 1e-7f ? value : 1e-7f; }
		}

		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = value; }
		}

		public float angularDrag
		{
			get { return m_AngularDrag; }
			set { m_AngularDrag = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool detectCollisions
		{
			get { return m_DetectCollisions; }
			set { m_DetectCollisions = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return (RigidbodyConstraints)m_Constraints; }
			set { m_Constraints = (int)value; }
		}

		internal int constraintBits
		{
			get { return m_Constraints; }
		}

		public bool freezeRotation
		{
			get { return (m_Constraints & FreezeRotAll) == FreezeRotAll; }
			set
			{
				if (value)
				{
					m_Constraints |= FreezeRotAll;
				}
				else
				{
					m_Constraints &= ~FreezeRotAll;
				}
			}
		}

		public float maxAngularVelocity
		{
			get { return m_MaxAngularVelocity; }
			set { m_MaxAngularVelocity = value; }
		}

		public bool useConeFriction
		{
			get { return m_UseConeFriction; }
			set { m_UseConeFriction = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
		}

		// Local centre of mass: the volume-weighted centre of the body's colliders.
		public Vector3 centerOfMass
		{
			get { return transform.InverseTransformPoint(worldCenterOfMass); }
		}

		public Vector3 worldCenterOfMass
		{
			get
			{
				Vector3 c;
				float volume;
				if (ColliderMassCentre(out c, out volume))
				{
					return c;
				}
				return transform.position;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					accelSum = accelSum + force * (1f / m_Mass);
					break;
				case ForceMode.Acceleration:
					accelSum = accelSum + force;
					break;
				case ForceMode.Impulse:
					deltaVSum = deltaVSum + force * (1f / m_Mass);
					break;
				case ForceMode.VelocityChange:
					deltaVSum = deltaVSum + force;
					break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force, ForceMode.Force);
			Vector3 torque = Vector3.Cross(position - worldCenterOfMass, force);
			AddTorque(torque);
		}

		public void AddTorque(Vector3 torque)
		{
			angularAccelSum = angularAccelSum + torque * (1f / Inertia());
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - worldCenterOfMass);
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void SetDensity(float density)
		{
			Vector3 c;
			float volume;
			if (ColliderMassCentre(out c, out volume) && volume > 0f)
			{
				mass = density * volume;
			}
		}

		public void Sleep()
		{
		}

		public void WakeUp()
		{
		}

		// Scalar moment of inertia from the extents of the body's colliders (a box about its centre).
		internal float Inertia()
		{
			Vector3 min;
			Vector3 max;
			float e2 = 0f;
			if (Physics.BodyBounds(this, out min, out max))
			{
				float ex = (max.x - min.x) * 0.5f;
				float ey = (max.y - min.y) * 0.5f;
				float ez = (max.z - min.z) * 0.5f;
				float a = ex * ex;
				float b = ey * ey;
				float c = ez * ez;
				// The two largest extents give the inertia about the axis of the smallest.
				e2 = a + b + c - Math.Min(a, Math.Min(b, c));
			}
			float inertia = m_Mass * e2 / 3f;
			return inertia > 1e-4f * m_Mass ? inertia : m_Mass / 6f;
		}

		bool ColliderMassCentre(out Vector3 centre, out float volume)
		{
			return Physics.BodyMassCentre(this, out centre, out volume);
		}

		internal void ClearForces()
		{
			accelSum = Vector3.zero;
			deltaVSum = Vector3.zero;
			angularAccelSum = Vector3.zero;
		}
	}
}
