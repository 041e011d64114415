using UnityEngine;

public class ScaleTween : MonoBehaviour {
	public bool easeBounceOut = true;

	public bool playOnStart = true;
	public bool complete = true;
	
	private float startTime;				// Shouldn't change
	public Transform target;				// Object which will be tweened
	private float curTime;					// Shouldn't change
	public float duration = 0;				// How long the tween should be
	public Vector3 startScale;				// Shouldn't change
	public Vector3 targetScale;				// The end scale of the tween
	public Vector3 dVector;					// Difference between startScale & targetScale
	
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	
	public bool yoyo;
	public bool loop;
	
	
	
	public float lastFrameTime = 0;
	
	private void Start() {
		if (playOnStart) {
			StartTween();
		}
	}
	
	public void StartTween() {
		// A restart before completion with yoyo swaps the ends, so the tween reverses from its far
		// end.
		if (!complete && yoyo) {
			Vector3 temp = startScale;
			startScale = targetScale;
			targetScale = temp;
		}
		complete = false;
		
		// If the object that is tweened isn't defined, do it for itself
		if (target == null) {
			target = gameObject.transform;
		}
		// Setup all vars and calculate the distance etc.
		startTime = Time.realtimeSinceStartup;
		dVector = targetScale - startScale;
		curTime = 0;
		// Snaps to startScale at once, so a restart mid-tween jumps.
		target.localScale = new Vector3(startScale.x, startScale.y, startScale.z);
		lastFrameTime = Time.realtimeSinceStartup;
	}
	
	public void StopTween() {
		complete = true;
	}
	
	private void LateUpdate() {
		if (complete) {
			return;
		}
		
		// See if the desired time has passed
		if (curTime > duration) {
			if (!complete) {
				complete = true;
				if (messageTarget != null) {
					messageTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				}
				
				//The tween yoyos when it's completed, so we need to invert the x:Value of
				//startScale and targetScale. Then make sure this function isn't run again on the next iteration.
				if (yoyo) {
					Vector3 temp = startScale;
					startScale = targetScale;
					// Leaves the object at the exact end scale, because the last curve frame may
					// stop short of it.
					target.localScale = targetScale;
					targetScale = temp;
				}
				
				if (loop) {
					if (!yoyo) {
						target.localScale = startScale;
					}
					StartTween();
				}
			}
			return;
		}
		
		if (easeBounceOut) {
			// Uses a normalised 0 to 1 progress rather than the time-based form used below.
			target.localScale = Tween.easeInOutBack(startScale, targetScale, curTime / duration);
		} else {
			target.localScale = new Vector3(Tween.easeInOutRegular(curTime, startScale.x, dVector.x, duration),
											Tween.easeInOutRegular(curTime, startScale.y, dVector.y, duration),
											Tween.easeInOutRegular(curTime, startScale.z, dVector.z, duration));
		}
		
		
		// Update curTime
		curTime += (Time.realtimeSinceStartup - lastFrameTime);
		lastFrameTime = Time.realtimeSinceStartup;
	}
}
