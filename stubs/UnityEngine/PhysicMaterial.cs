// Stand-in for the Unity engine: PhysicMaterial, an asset that colliders hold (its friction and bounce are not simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		internal PhysicMaterial()
		{
		}
	}
}
