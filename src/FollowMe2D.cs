/*
 * Moves target to this object's x and y in every LateUpdate while target keeps its own z. If no
 * target is set, Start uses the object named DrawingBoundary.
 */
using UnityEngine;

public class FollowMe2D : MonoBehaviour {

    public Transform target;

	// Use this for initialization
	void Start () {
        if (target == null)
            target = GameObject.Find("DrawingBoundary").transform;
	}

    void LateUpdate()
    {
        target.position = new Vector3(transform.position.x, transform.position.y, target.position.z);
    }	
}
