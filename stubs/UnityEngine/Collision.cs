// Stand-in for the Unity engine: Collision and ContactPoint, the argument of OnCollisionEnter/Stay/Exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		Vector3 m_Point;
		Collider m_ThisCollider;
		Collider m_OtherCollider;

		internal ContactPoint(Vector3 point, Collider thisCollider, Collider otherCollider)
		{
			m_Point = point;
			m_ThisCollider = thisCollider;
			m_OtherCollider = otherCollider;
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Collider thisCollider
		{
			get { return m_ThisCollider; }
		}

		public Collider otherCollider
		{
			get { return m_OtherCollider; }
		}
	}

	public class Collision
	{
		readonly Collider m_Collider;
		readonly Rigidbody m_Rigidbody;
		readonly Vector3 m_RelativeVelocity;
		readonly ContactPoint[] m_Contacts;

		// Seen from one side: other is the collider hit, the velocity is this side's minus the other's.
		internal Collision(Collider thisCollider, Collider other, Rigidbody otherBody, Vector3 relativeVelocity, Vector3 point)
		{
			m_Collider = other;
			m_Rigidbody = otherBody;
			m_RelativeVelocity = relativeVelocity;
			m_Contacts = new ContactPoint[] { new ContactPoint(point, thisCollider, other) };
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Rigidbody rigidbody
		{
			get { return m_Rigidbody; }
		}

		public GameObject gameObject
		{
			get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; }
		}

		public Transform transform
		{
			get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; }
		}

		public ContactPoint[] contacts
		{
			get { return m_Contacts; }
		}

		public Vector3 relativeVelocity
		{
			get { return m_RelativeVelocity; }
		}

		// Unity 3's obsolete member returns the relative velocity.
		public Vector3 impactForceSum
		{
			get { return m_RelativeVelocity; }
		}
	}
}
