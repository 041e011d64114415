using UnityEngine;

/// <summary>
/// Keeps an object in the 2D plane by pinning its z position and its x and y rotation.
/// </summary>
public class Fix2D : MonoBehaviour {

    float origZ;

	// Use this for initialization
	void Start () 
	{
        origZ = transform.position.z;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
        // Restores the starting z each physics step, undoing any drift out of the plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, origZ);
        // Keeps only the z rotation, so the object can spin in the plane but never tip out of it.
        transform.eulerAngles = new Vector3(0, 0, transform.rotation.eulerAngles.z);
	}
}
