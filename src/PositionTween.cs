using UnityEngine;

// Works like other scripts, but you choose what type of tween you should use
public class PositionTween : MonoBehaviour {
	public string 			label;				// Custom string
	private float 			startTime;			// Shouldn't change
	public Transform 		target;				// Object which will be tweened
	/// <summary>
	/// curTime runs from 0 up to duration. Passing duration completes the tween on the next Update.
	/// </summary>
	private float 			curTime;			// Shouldn't change
	public float 			duration = 0;		// How long the tween should be
	public Vector3 			startPos;			// Shouldn't change
	public Vector3 			targetPos;			// The end position of the tween
	public Vector3 			dVector;			// Difference between startPos & targetPos
	public bool 			playOnStart = true;	// Play on start or not
	private bool 			complete = true;	// Private
	public bool 			targetPosInRelationToStartPos;
	public bool 			sendMessageOnComplete;
	public GameObject 		messageTarget;
	public string 			message;
	private Vector3 		usedTargetPos;
	public bool 			yoyo;
	public bool 			loop;
	public float 			startPercentInAnimation;
	public Vector3		 	randomize;
	public bool 			resetPosOnComplete;
	public bool 			useStartPosAsEnd;
	public bool 			playNow = false;
	public PositionTween 	linkedTween;
	[HideInInspector]
	public bool				isPlaying = false;
	
	public enum TweenMethod {
		BOUNCE_OUT,
		BACK_IN,
		BACK_OUT,
		NORMAL_IN,
		NORMAL_OUT,
		NORMAL_IN_OUT,
		STRONG_IN,
		STRONG_OUT,
		LINEAR
	}
	public TweenMethod		tween = PositionTween.TweenMethod.BACK_OUT;
	
	void Start() {
		// Treats targetPos as an offset: the object starts at its placed position plus targetPos
		// and ends where it was placed. Offset (0,2,0) at (1,0,0) starts at (1,2,0).
		if (useStartPosAsEnd) {
			Vector3 endPos = transform.position;
			transform.position = transform.position + targetPos;
			startPos = transform.position;
			targetPos = endPos;
		}
		if (playOnStart) {
			StartTween();
		}
	}
	
	public void StartTween() {
		complete = false;
		isPlaying = true;
		// If the object that is tweened isn't defined, do it for itself
		if (target == null) {
			target = gameObject.transform;
		}
		// Setup all vars and calculate the distance etc.
		startTime = Time.realtimeSinceStartup;
		// The tween always starts from the current position, so a placed startPos is overwritten.
		startPos = target.transform.position;
		
		Vector3 randomVector = new Vector3(Random.RandomRange(-0.5f * randomize.x, 0.5f * randomize.x),
										   Random.RandomRange(-0.5f * randomize.y, 0.5f * randomize.y),
										   Random.RandomRange(-0.5f * randomize.z, 0.5f * randomize.z));
		
		// The random offset is added into targetPos itself, so it builds up on each restart and on
		// loops.
		targetPos += randomVector;
		
		if (targetPosInRelationToStartPos) {
			usedTargetPos = targetPos + startPos;
		} else {
			usedTargetPos = targetPos;
		}
		dVector = usedTargetPos - startPos;
		curTime = 0;
		if (startPercentInAnimation > 0) {
			// For example, 0.5 with a duration of 2 starts the tween at 1 s.
			curTime = startPercentInAnimation * duration;
		}
		
	}
	
	void Update() {
		if (playNow) {
			StartTween();
			playNow = false;
		}
		
		if (complete) {
			return;
		}
		// See if the desired time has passed
		if (curTime > duration) {
			if (!complete) {
				complete = true;
				isPlaying = false;
				// The linked tween and the message are sent before yoyo, loop or reset change the
				// state.
				if (linkedTween != null) {
					linkedTween.StartTween();
				}
				if (messageTarget != null) {
					messageTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				}
				
				//The tween yoyos when it's completed, so we need to invert the x:Value of
				//startPos and targetPos. Then make sure this function isn't run again on the next iteration.
				if (yoyo) {
					startPos = target.position;
					// Negating the offset only reverses the path when
					// targetPosInRelationToStartPos is set. For absolute targets it points at the
					// mirrored position.
					targetPos = -targetPos;
				}
				
				if (loop) {
					if (!yoyo) {
						// Without yoyo, the loop snaps back to the start before StartTween reads
						// the position again as startPos.
						target.position = startPos;
					}
					startPercentInAnimation = 0;
					StartTween();
				}
				
				if (resetPosOnComplete) {
					target.position = startPos;
				}
			}
			return;
		}
		
		// All of the transitions
		if (tween == PositionTween.TweenMethod.BOUNCE_OUT) {
			target.position = new Vector3(Tween.easeOutBounce(curTime, startPos.x, dVector.x, duration),
										  Tween.easeOutBounce(curTime, startPos.y, dVector.y, duration),
										  Tween.easeOutBounce(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.BACK_OUT) {
			target.position = new Vector3(Tween.easeOutBack(curTime, startPos.x, dVector.x, duration),
										  Tween.easeOutBack(curTime, startPos.y, dVector.y, duration),
										  Tween.easeOutBack(curTime, startPos.z, dVector.z, duration));
		}
		
		if (tween == PositionTween.TweenMethod.BACK_IN) {
			target.position = new Vector3(Tween.easeInBack(curTime, startPos.x, dVector.x, duration),
										  Tween.easeInBack(curTime, startPos.y, dVector.y, duration),
										  Tween.easeInBack(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.NORMAL_OUT) {
			target.position = new Vector3(Tween.easeOutRegular(curTime, startPos.x, dVector.x, duration),
										  Tween.easeOutRegular(curTime, startPos.y, dVector.y, duration),
										  Tween.easeOutRegular(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.NORMAL_IN) {
			target.position = new Vector3(Tween.easeInRegular(curTime, startPos.x, dVector.x, duration),
										  Tween.easeInRegular(curTime, startPos.y, dVector.y, duration),
										  Tween.easeInRegular(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.NORMAL_IN_OUT) {
			target.position = new Vector3(Tween.easeInOutRegular(curTime, startPos.x, dVector.x, duration),
										  Tween.easeInOutRegular(curTime, startPos.y, dVector.y, duration),
										  Tween.easeInOutRegular(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.STRONG_OUT) {
			target.position = new Vector3(Tween.easeOutStrong(curTime, startPos.x, dVector.x, duration),
										  Tween.easeOutStrong(curTime, startPos.y, dVector.y, duration),
										  Tween.easeOutStrong(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.STRONG_IN) {
			target.position = new Vector3(Tween.easeInStrong(curTime, startPos.x, dVector.x, duration),
										  Tween.easeInStrong(curTime, startPos.y, dVector.y, duration),
										  Tween.easeInStrong(curTime, startPos.z, dVector.z, duration));
		}
		if (tween == PositionTween.TweenMethod.LINEAR) {
			// With a duration of 0 this line runs only on the first frame, where curTime 0 is not
			// greater than 0; that frame divides by zero.
			float t = curTime/duration;
			target.position = new Vector3(startPos.x + (dVector.x * t),
										  startPos.y + (dVector.y * t),
										  startPos.z + (dVector.z * t));
		}
		
		// Update curTime
		curTime += Time.deltaTime;
	}
}
