/*
 * Each time the object is enabled, it is put back to the world position and rotation captured in
 * Awake, and the velocity of a non-kinematic rigidbody is zeroed.
 */
using UnityEngine;

public class ResetOnActivate : MonoBehaviour {
	
	Quaternion origRot = new Quaternion();
	Vector3 origPos = new Vector3();
	
	public bool useDisable = false;

	void Awake () {
		origPos = transform.position;
		origRot = transform.rotation;
	}
	
	void OnEnable () {	
		transform.position = origPos;
		transform.rotation = origRot;
		
		if (!rigidbody.isKinematic)
			rigidbody.velocity = Vector3.zero;
	}
	
	void OnDisable () {
		
	}
}
