using System;
using UnityEngine;

namespace PlayerApp
{
	/// <summary>
	/// Stand-in for the game's level scenes: every level index gets the same blank level, holding
	/// only the objects the code looks up.
	/// </summary>
	public static class LevelScene
	{
		public static void Build(int index)
		{
		}
	}
}
