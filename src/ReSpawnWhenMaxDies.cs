/*
 * Returns the object to the pose and rigidbody drag it had at Awake, in world or local space, and
 * spawns a particle puff there. Start registers with Message for "maxDeath". Reset can also be
 * reached through HandleMaxSpawn, or through OnInActive when autoResetWhenInActive is set.
 */
using UnityEngine;

public class ReSpawnWhenMaxDies : MonoBehaviour {

	Vector3 origPos = new Vector3();
	Quaternion origRot = new Quaternion();
	
	float origDrag;
	float origAngDrag;
	
	public bool autoResetWhenInActive = false;
	public bool useLocalPosition = false;
	
	public bool resetKinematic = false;
	
	public GameObject spawnParticles;
	public bool puffTwice = false;

	void Awake() {
		// useLocalPosition must already be set when Awake runs. It decides which space the pose is
		// captured in, and Reset reads it again to pick the same space.
		if (!useLocalPosition) {
			origPos = transform.position;
            origRot = transform.rotation;
		} else {
			origPos = transform.localPosition;
            origRot = transform.localRotation;
		}
		
		if (rigidbody != null) {
			origDrag = rigidbody.drag;
			origAngDrag = rigidbody.angularDrag;
		}
	} 

	public void Start () {
		Message.Instance.Listen("maxDeath", this);
    }
	
	public void OnInActive() {
		if (autoResetWhenInActive) {
			Reset();	
		}	
	}
	
	public void HandleMaxSpawn() {
		Reset();	
	}

	void OnDisable() {
		StopAllCoroutines();
	}
	
	public void Reset() {
		// With puffTwice set, a puff is also made at the current spot before the move, as well as
		// the one at the restored spot.
		if (puffTwice)
			if (spawnParticles != null)
				Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
		
		if (!useLocalPosition) {		
			transform.position = origPos;
			transform.rotation = origRot;
		} else {
			transform.localPosition = origPos;
			transform.localRotation = origRot;
		}
		
		if (rigidbody != null) {
			rigidbody.drag = origDrag;
			rigidbody.angularDrag = origAngDrag;
			
			// Velocities are cleared only on non-kinematic bodies. Drag is restored in either
			// case.
			if (!rigidbody.isKinematic) {
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			}
		}
		
		if (resetKinematic) {
			rigidbody.isKinematic = true;
		}
		
		if (spawnParticles != null)
			Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
	}
}
