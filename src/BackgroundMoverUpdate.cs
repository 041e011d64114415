/*
 * Spins the object about its z axis at objectRotation degrees per second, every frame, whether or
 * not it is visible.
 */
using UnityEngine;

public class BackgroundMoverUpdate : MonoBehaviour {
	
	public float objectRotation = 30;
	
	public void Update(){
		transform.Rotate(Vector3.forward,objectRotation * Time.deltaTime);
	}

}
