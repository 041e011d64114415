// Stand-in for the Unity engine: ConstantForce, a force and torque Physics.Simulate applies every fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		Vector3 m_Force;
		Vector3 m_Torque;

		internal ConstantForce()
		{
		}

		public Vector3 force
		{
			get { return m_Force; }
			set { m_Force = value; }
		}

		public Vector3 torque
		{
			get { return m_Torque; }
			set { m_Torque = value; }
		}
	}
}
