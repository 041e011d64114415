// Stand-in for the Unity engine: the script attributes (HideInInspector, RequireComponent, ExecuteInEditMode, AddComponentMenu).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		// The required component type (read by AddComponent).
		internal readonly Type requiredType;

		public RequireComponent(Type requiredComponent)
		{
			requiredType = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		internal readonly string menuName;

		public AddComponentMenu(string menuName)
		{
			this.menuName = menuName;
		}
	}
}
