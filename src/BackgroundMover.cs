/*
 * Spins the object about its z axis at objectRotation degrees per second, but only when a camera
 * renders it.
 */
using UnityEngine;

public class BackgroundMover : MonoBehaviour {
	
	public float objectRotation = 30;
	
	public void OnWillRenderObject(){
		transform.Rotate(Vector3.forward,objectRotation * Time.deltaTime);
	}

}
