// Stand-in for the Unity engine: joints (Joint, HingeJoint, ConfigurableJoint, JointDrive, JointLimits); they hold their values and join nothing,
// except a ConfigurableJoint's x velocity drive, which moves its body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Joint and its subclasses only store what is set on them. Anchor, axis, connectedBody, limits
	/// and breakForce read back as set, but they never pull a body and the joint never breaks,
	/// unlike Unity's joints.
	/// </summary>
	public class Joint : Component
	{
		Vector3 m_Anchor;
		Vector3 m_Axis = new Vector3(1f, 0f, 0f);
		Rigidbody m_ConnectedBody;
		float m_BreakForce = float.PositiveInfinity;

		internal Joint()
		{
		}

		public Vector3 anchor
		{
			get { return m_Anchor; }
			set { m_Anchor = value; }
		}

		public Vector3 axis
		{
			get { return m_Axis; }
			set { m_Axis = value; }
		}

		public Rigidbody connectedBody
		{
			get { return m_ConnectedBody; }
			set { m_ConnectedBody = value; }
		}

		public float breakForce
		{
			get { return m_BreakForce; }
			set { m_BreakForce = value; }
		}
	}

	public struct JointLimits
	{
		public float min;
		public float max;
	}

	/// <summary>
	/// Only mode is kept here; Unity's JointDrive also carries positionSpring, positionDamper and
	/// maximumForce, which this stub lacks.
	/// </summary>
	public struct JointDrive
	{
		JointDriveMode m_Mode;

		public JointDriveMode mode
		{
			get { return m_Mode; }
			set { m_Mode = value; }
		}
	}

	public class HingeJoint : Joint
	{
		JointLimits m_Limits;
		bool m_UseLimits;

		internal HingeJoint()
		{
		}

		public JointLimits limits
		{
			get { return m_Limits; }
			set { m_Limits = value; }
		}

		public bool useLimits
		{
			get { return m_UseLimits; }
			set { m_UseLimits = value; }
		}
	}

	public class ConfigurableJoint : Joint
	{
		ConfigurableJointMotion m_XMotion = ConfigurableJointMotion.Free;
		ConfigurableJointMotion m_YMotion = ConfigurableJointMotion.Free;
		ConfigurableJointMotion m_ZMotion = ConfigurableJointMotion.Free;
		ConfigurableJointMotion m_AngularXMotion = ConfigurableJointMotion.Free;
		ConfigurableJointMotion m_AngularYMotion = ConfigurableJointMotion.Free;
		ConfigurableJointMotion m_AngularZMotion = ConfigurableJointMotion.Free;
		JointDrive m_XDrive;
		Vector3 m_TargetVelocity;
		bool m_ConfiguredInWorldSpace;
		JointProjectionMode m_ProjectionMode;
		float m_ProjectionDistance = 0.1f;
		float m_ProjectionAngle = 5f;

		internal ConfigurableJoint()
		{
		}

		public ConfigurableJointMotion xMotion
		{
			get { return m_XMotion; }
			set { m_XMotion = value; }
		}

		public ConfigurableJointMotion yMotion
		{
			get { return m_YMotion; }
			set { m_YMotion = value; }
		}

		public ConfigurableJointMotion zMotion
		{
			get { return m_ZMotion; }
			set { m_ZMotion = value; }
		}

		public ConfigurableJointMotion angularXMotion
		{
			get { return m_AngularXMotion; }
			set { m_AngularXMotion = value; }
		}

		public ConfigurableJointMotion angularYMotion
		{
			get { return m_AngularYMotion; }
			set { m_AngularYMotion = value; }
		}

		public ConfigurableJointMotion angularZMotion
		{
			get { return m_AngularZMotion; }
			set { m_AngularZMotion = value; }
		}

		public JointDrive xDrive
		{
			get { return m_XDrive; }
			set { m_XDrive = value; }
		}

		public Vector3 targetVelocity
		{
			get { return m_TargetVelocity; }
			set { m_TargetVelocity = value; }
		}

		public bool configuredInWorldSpace
		{
			get { return m_ConfiguredInWorldSpace; }
			set { m_ConfiguredInWorldSpace = value; }
		}

		public JointProjectionMode projectionMode
		{
			get { return m_ProjectionMode; }
			set { m_ProjectionMode = value; }
		}

		public float projectionDistance
		{
			get { return m_ProjectionDistance; }
			set { m_ProjectionDistance = value; }
		}

		public float projectionAngle
		{
			get { return m_ProjectionAngle; }
			set { m_ProjectionAngle = value; }
		}

		// A velocity drive on x (a stiff one) holds the body's speed along the joint's axis at the
		// target; as in Unity, the body moves against targetVelocity's sign.
		internal static Vector3 Drive(Rigidbody rb, Vector3 v)
		{
			ConfigurableJoint joint = (ConfigurableJoint)rb.GetComponent(typeof(ConfigurableJoint));
			if (joint == null || (joint.m_XDrive.mode & JointDriveMode.Velocity) == 0)
			{
				return v;
			}
			Vector3 axis = joint.m_ConfiguredInWorldSpace ? joint.axis : rb.transform.rotation * joint.axis;
			axis = axis.normalized;
			return v + axis * (-joint.m_TargetVelocity.x - Vector3.Dot(v, axis));
		}
	}
}
