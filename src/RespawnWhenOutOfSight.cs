/*
 * When OnInActive is called, this spawns a particle effect at the starting position and moves the
 * object back there. It restores the start rotation and drag and stops all linear and angular
 * motion.
 */
using UnityEngine;

public class RespawnWhenOutOfSight : MonoBehaviour {
	
	public bool active = false;
	
	public GameObject spawnParticles;
	
	Vector3    	  startPos       = new Vector3();
	GameObject 	  activityArea   = null;
	BoxCollider   activityBox    = null;
	
	float 		  startDrag 	 = 0;
	
	bool 		  hasSpawned 	= false;
	
	Quaternion 	  startRot 		= new Quaternion();
	
	void Start () {
		
		startPos 	 = transform.position;
		activityArea = GameHandler.instance.activityArea.gameObject;
		activityBox  = (BoxCollider)activityArea.GetComponent(typeof(BoxCollider));
		
		startDrag 	= transform.rigidbody.drag;
		
		startRot = transform.rotation;
	}

	void Update () {
		
	}
	
	public void OnInActive() {
		MakeDust();
		RePos();
	}
	
	public void MakeDust() {
		// The puff is made at startPos, where the object is about to reappear, with identity
		// rotation rather than the object's own.
		Instantiate(spawnParticles, startPos, Quaternion.identity);
	}
	
	public void RePos() {
		transform.rotation = startRot;
		transform.position = startPos;
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.angularVelocity = Vector3.zero;
		transform.rigidbody.drag = startDrag;
	}
}
