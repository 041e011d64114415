using UnityEngine;

public class NegateParentRotation : MonoBehaviour {

	void Start () {
	
	}
	
	/// <summary>
	/// Cancels the world z rotation each frame so the object stays upright whatever its parent
	/// does.
	/// </summary>
	void Update () {

		// Make sure that the angle is not negative.
		float angle = -transform.rotation.eulerAngles.z;
		
		// The value is wrapped into 0..360; rotating by it still cancels the current angle.
		if (angle < 0) {
			angle += 360;
		}

		transform.Rotate(Vector3.forward, angle);
	}
}
