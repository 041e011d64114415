using UnityEngine;

public class MaxHangArms : MonoBehaviour {
	/// <summary>
	/// Sensor used to tell when Max is hanging.
	/// </summary>
	public bool inCollision = false;
	public int numCols = 0; //number of enter events minus number of exit events
	public Collider otherCollider = null;
	
	public void OnTriggerEnter(Collider other) {
		inCollision = true;
		otherCollider = other;
		// The latest collider entered is kept, and it is not cleared on exit.
		numCols++;
	}
	
	public void OnTriggerStay(Collider other) {
	}
	
	public void OnTriggerExit(Collider other) {
		numCols--;
		if(numCols < 1) { //last exit event ie lost all contact
			inCollision = false;
		}
	}
}
