/*
 * Each frame, sets a wheel's spin from its distance to GameHandler's max object.
 */
using UnityEngine;

public class RollingWheelElastic : MonoBehaviour {
	
	public bool debug;
	public float maxPushForce;
	float distanceToMax;
	
	public float maxAngularDrag = 5f;
	public float startDistance = 100f;
	public float divider = 0.05f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		distanceToMax = Vector3.Distance(GameHandler.instance.max.transform.position, transform.position);
		
		if (distanceToMax < startDistance){
			// Within startDistance, angular drag grows as the object gets closer, capped at
			// maxAngularDrag. Distance 60 with startDistance 100 and divider 0.05 gives drag 2.
			// Farther away, z spin is set to distance*divider, capped at maxPushForce.
			rigidbody.angularDrag = Mathf.Clamp(Mathf.Abs(distanceToMax - startDistance) * divider,0,maxAngularDrag);
		}else{
			
			rigidbody.angularVelocity = new Vector3(0,0,Mathf.Clamp(distanceToMax * divider, 0, maxPushForce ));
		}
		
		if(debug){
			Debug.Log("distance to Max: " + distanceToMax + " angular drag: " + Mathf.Clamp(Mathf.Abs(distanceToMax - startDistance) * divider,0,maxAngularDrag));
		}
	}
}
