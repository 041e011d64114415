using UnityEngine;

// This should work the same way as positiontween, but for rotating
public class RotationTween : MonoBehaviour {
	private float startTime;
	private float curTime;
	public float duration;
	public float startRot;
	public float targetRot;
	public Vector3 rotationAxis;
	/// <summary>
	/// This is an angle difference in degrees, despite the name.
	/// </summary>
	public float dVector;
	public bool playOnStart;
	private bool complete = true;
	public bool yoyo;		// "plays" again after it is completed, from how it started
	public bool loop;
	public bool sendMessageOnComplete;
	public GameObject messageTarget;
	public string message;
	
	public enum TweenMethod {
		BOUNCE_OUT,
		BACK_IN,
		BACK_OUT,
		NORMAL_IN,
		NORMAL_OUT,
		NORMAL_IN_OUT,
		STRONG_IN,
		STRONG_OUT,
	}
	public TweenMethod tween = RotationTween.TweenMethod.BACK_OUT;
	
	// This is because of errors when rotating in the others direction than rotationAxis is defined as.
	private Vector3 origRotation;
	
	// Use this for initialization
	public void Start() {
		// Captured once; FixRotation restores the axes other than rotationAxis from it.
		origRotation = transform.localRotation.eulerAngles;
		if (playOnStart) {
			StartTween();
		}
	}
	
	public void StartTween() {
		complete = false;
		startTime = Time.realtimeSinceStartup;
		dVector = targetRot - startRot;
		curTime = 0;
		// Apply the start rotation so that it really starts in the right place. Should not be visible for a player as far as I see it
		transform.localRotation = Quaternion.AngleAxis(startRot, rotationAxis);
	}
	
	void Update() {
		if (complete) {
			return;
		}
		// There is no return after completing, so the frame still applies the curve for this
		// frame's curTime.
		if (curTime > duration && !complete) {
			complete = true;
			//The tween yoyos when it's completed, so we need to invert the x:Value of
			//startRot and targetRot. Then make sure this function isn't run again on the next iteration.
			if (yoyo) {
				float tempVal = startRot;
				startRot = targetRot;
				targetRot = tempVal;
				// The curve below then gives the new start, the end just reached.
				curTime = 0;
			}			
			if (loop) {
				StartTween();
			}
			if (messageTarget != null && sendMessageOnComplete) {
				messageTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
		if (tween == RotationTween.TweenMethod.BOUNCE_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutBounce(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.BACK_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutBack(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.BACK_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInBack(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.NORMAL_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.NORMAL_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.NORMAL_IN_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInOutRegular(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.STRONG_OUT) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeOutStrong(curTime, startRot, dVector, duration), rotationAxis);
		}
		if (tween == RotationTween.TweenMethod.STRONG_IN) {
			transform.localRotation = Quaternion.AngleAxis(Tween.easeInStrong(curTime, startRot, dVector, duration), rotationAxis);
		}
		FixRotation();
		// Measured in real time from startTime, so the tween ignores timeScale.
		curTime = Time.realtimeSinceStartup - startTime;
	}
	
	public void FixRotation() {
		// Only the three unit axes are handled, and any other rotationAxis is left as the curve
		// set it.
		if(rotationAxis==Vector3.forward) {
			transform.localRotation = Quaternion.Euler(new Vector3(origRotation.x,origRotation.y,transform.localRotation.eulerAngles.z));
		}
		if(rotationAxis==Vector3.up) {
			transform.localRotation = Quaternion.Euler(new Vector3(origRotation.x,transform.localRotation.eulerAngles.y,origRotation.z));
		}
		if(rotationAxis==Vector3.right) {
			transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x,origRotation.y,origRotation.z));
		}
		
	}
}
