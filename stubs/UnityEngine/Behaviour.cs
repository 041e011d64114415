// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		internal Behaviour()
		{
		}

		public bool enabled
		{
			get
			{
				return enabledFlag;
			}
			set
			{
				if (value == enabledFlag)
				{
					return;
				}
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
				{
					mb.EnabledChanged();
				}
			}
		}
	}
}
