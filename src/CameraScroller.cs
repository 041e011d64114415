using UnityEngine;

/// <summary>
/// Sits on the "CameraPlatform" rig, the parent of the game camera, and moves the rig after its
/// target in x and y; the rig keeps its own depth. The target is Max unless a gimmick points the
/// camera at something else for a while.
/// </summary>
public class CameraScroller : MonoBehaviour
{
	public Transform target;
	
	/// <summary>
	/// Set while a scripted sequence holds the camera still; the rig neither follows nor shakes.
	/// </summary>
	public bool dontMove = false;
	
	// Fraction of the remaining distance closed per second of game time, so a frozen game holds
	// the camera still.
	private const float FOLLOW_SPEED = 4.0f;
	
	private CameraTargetAttributes targetAttributes;
	
	private float shakeAmount;
	private float shakeDuration;
	private float shakeEndTime;
	// The shake offset applied last frame, taken off again before following so shaking never
	// drifts the rig.
	private Vector3 shakeOffset = Vector3.zero;
	
	public void Start()
	{
		if (target == null)
		{
			SetMaxAsTarget();
		}
		SnapCamera();
	}
	
	public void SetTarget(Transform _target)
	{
		target = _target;
	}
	
	public void SetTargetAttributes(CameraTargetAttributes _attributes)
	{
		targetAttributes = _attributes;
	}
	
	/// <summary>
	/// Returns the camera to Max; called by name through Tools.Invoke when a sequence ends.
	/// </summary>
	public void SetMaxAsTarget()
	{
		targetAttributes = null;
		
		GameObject max = null;
		if (GameHandler.instance != null)
		{
			max = GameHandler.instance.max;
		}
		if (max == null)
		{
			max = GameObject.Find("Max");
		}
		if (max != null)
		{
			target = max.transform;
		}
	}
	
	/// <summary>
	/// Shakes the rig by up to amount units in x and y, fading out over duration seconds.
	/// </summary>
	public void ShakeCamera(float amount, float duration)
	{
		shakeAmount = amount;
		shakeDuration = duration;
		shakeEndTime = Time.time + duration;
	}
	
	/// <summary>
	/// Puts the rig on its target at once, with no easing and no shake; used after Max is moved
	/// back to a safe spot.
	/// </summary>
	public void SnapCamera()
	{
		Vector3 pos = transform.position - shakeOffset;
		shakeOffset = Vector3.zero;
		shakeEndTime = 0;
		
		if (target != null)
		{
			pos.x = target.position.x;
			pos.y = target.position.y;
		}
		transform.position = pos;
	}
	
	/// <summary>
	/// Screen shapes near 4:3 (also 5:4), such as 1152x864 and 1280x960.
	/// </summary>
	public bool Is4x3()
	{
		return Aspect() < 1.45f;
	}
	
	/// <summary>
	/// Screen shapes near 16:10, such as 1680x1050 and 1920x1200; 16:9 counts as neither.
	/// </summary>
	public bool Is16x10()
	{
		float aspect = Aspect();
		return aspect >= 1.45f && aspect < 1.7f;
	}
	
	private float Aspect()
	{
		if (Screen.height == 0)
		{
			return 0;
		}
		return (float)Screen.width / Screen.height;
	}
	
	public void LateUpdate()
	{
		Vector3 pos = transform.position - shakeOffset;
		shakeOffset = Vector3.zero;
		
		if (dontMove)
		{
			transform.position = pos;
			return;
		}
		
		// A destroyed target (a gimmick object, or Max before a new one is found) hands the camera
		// back to Max.
		if (target == null && GameHandler.instance != null && GameHandler.instance.max != null)
		{
			target = GameHandler.instance.max.transform;
		}
		
		if (target != null)
		{
			float t = Mathf.Clamp01(FOLLOW_SPEED * Time.deltaTime);
			pos.x = Mathf.Lerp(pos.x, target.position.x, t);
			pos.y = Mathf.Lerp(pos.y, target.position.y, t);
		}
		
		if (Time.time < shakeEndTime && shakeDuration > 0)
		{
			// Strength falls linearly to zero at the end of the shake.
			float strength = shakeAmount * (shakeEndTime - Time.time) / shakeDuration;
			shakeOffset = new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
		}
		
		transform.position = pos + shakeOffset;
	}
}
