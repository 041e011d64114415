using UnityEngine;

/// <summary>
/// Moves the target to this object plus an offset turned by the target's rotation.
/// </summary>
public class FollowMeScript : MonoBehaviour {

    public Transform target;
    public Vector3 offset;

	// Use this for initialization
	void Start () {
        // Falls back to the object named "DrawingBoundary"; that name must exist in the scene.
        if (target == null)
            target = GameObject.Find("DrawingBoundary").transform;
	}
	
	// Update is called once per frame
	void Update () 
    {
        target.position = transform.position + (target.rotation * offset);
	}
}
