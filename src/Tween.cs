using UnityEngine;

/// <summary>
/// Easing equations. Two shapes: easeInOutBack is a lerp that takes t from 0 to 1; the others take
/// (t time, b begin, c change, d duration) and give b at t = 0 and b + c at t = d.
/// A duration of zero or less counts as finished and gives b + c.
/// </summary>
public static class Tween
{
	// How far the back eases overshoot; 1.70158 gives about 10 percent.
	private const float BACK = 1.70158f;
	// The in-out back eases use a larger value, since each half covers only half the change.
	private const float BACK_IN_OUT = BACK * 1.525f;

	/// <summary>
	/// From start at t = 0 to end at t = 1, pulling back a little before start first and going a
	/// little past end before settling.
	/// </summary>
	public static float easeInOutBack(float start, float end, float t)
	{
		float c = end - start;
		t *= 2f;
		if (t < 1f)
		{
			return c / 2f * (t * t * ((BACK_IN_OUT + 1f) * t - BACK_IN_OUT)) + start;
		}
		t -= 2f;
		return c / 2f * (t * t * ((BACK_IN_OUT + 1f) * t + BACK_IN_OUT) + 2f) + start;
	}

	/// <summary>
	/// easeInOutBack on each axis.
	/// </summary>
	public static Vector3 easeInOutBack(Vector3 start, Vector3 end, float t)
	{
		return new Vector3(easeInOutBack(start.x, end.x, t), easeInOutBack(start.y, end.y, t), easeInOutBack(start.z, end.z, t));
	}

	/// <summary>
	/// Quadratic: speeds up over the first half and slows down over the second.
	/// </summary>
	public static float easeInOutRegular(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d / 2f;
		if (t < 1f)
		{
			return c / 2f * t * t + b;
		}
		t -= 1f;
		return -c / 2f * (t * (t - 2f) - 1f) + b;
	}

	/// <summary>
	/// Quadratic, speeding up from rest.
	/// </summary>
	public static float easeInRegular(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d;
		return c * t * t + b;
	}

	/// <summary>
	/// Quadratic, slowing down to rest.
	/// </summary>
	public static float easeOutRegular(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d;
		return -c * t * (t - 2f) + b;
	}

	/// <summary>
	/// Falls onto the end value and bounces on it three times, each bounce smaller.
	/// </summary>
	public static float easeOutBounce(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d;
		if (t < 1f / 2.75f)
		{
			return c * (7.5625f * t * t) + b;
		}
		else if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return c * (7.5625f * t * t + 0.75f) + b;
		}
		else if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return c * (7.5625f * t * t + 0.9375f) + b;
		}
		t -= 2.625f / 2.75f;
		return c * (7.5625f * t * t + 0.984375f) + b;
	}

	/// <summary>
	/// Pulls back a little before start, then speeds up towards the end.
	/// </summary>
	public static float easeInBack(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d;
		return c * t * t * ((BACK + 1f) * t - BACK) + b;
	}

	/// <summary>
	/// Goes a little past the end, then comes back to it.
	/// </summary>
	public static float easeOutBack(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t = t / d - 1f;
		return c * (t * t * ((BACK + 1f) * t + BACK) + 1f) + b;
	}

	/// <summary>
	/// Quintic, speeding up from rest more sharply than easeInRegular.
	/// </summary>
	public static float easeInStrong(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t /= d;
		return c * t * t * t * t * t + b;
	}

	/// <summary>
	/// Quintic, slowing down to rest more sharply than easeOutRegular.
	/// </summary>
	public static float easeOutStrong(float t, float b, float c, float d)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t = t / d - 1f;
		return c * (t * t * t * t * t + 1f) + b;
	}
}
