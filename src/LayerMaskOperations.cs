using UnityEngine;

/// <summary>
/// Bit tests on flag words, such as the status word of a PS3 controller notification.
/// </summary>
public static class LayerMaskOperations
{
	/// <summary>
	/// True when every bit of flag is set in mask; a flag of 0 is always contained.
	/// </summary>
	public static bool BitmaskContains(uint mask, uint flag)
	{
		return (mask & flag) == flag;
	}
}
