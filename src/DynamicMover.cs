/*
 * Drives a Rigidbody by overwriting its velocity and z angular velocity in every LateUpdate, and
 * can flip the direction of movement and rotation after a set count. The counters count frames
 * rather than seconds, so the reversal timing depends on frame rate.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DynamicMover : MonoBehaviour {

	public float objectMovementX;
	public float objectMovementY;
	public float objectRotation = 5;

	public bool reverseRotation;
	public bool reverseMovement;
	public float reverseRotationInterval;
	public float reverseMovementInterval;
    public float counter;
	float rotationCounter;

   
		
	public void LateUpdate(){

        // Movement and rotation each count their own frames, so each reverses on its own interval.
        if (reverseMovement == true && counter >= reverseMovementInterval)
        {
                objectMovementX = objectMovementX * -1;
                objectMovementY = objectMovementY * -1;

            counter = 0;
        }

        if (reverseRotation == true && rotationCounter >= reverseRotationInterval)
        {
            objectRotation = objectRotation * - 1;
            rotationCounter = 0;
        }

        // Both counters advance whenever either reversal is active. For example, with
        // reverseMovementInterval 60, the counter reaches 60 on the 61st frame, the velocity
        // flips, and the counter restarts, so later flips come every 60 frames.
        if(reverseRotation == true || (reverseMovement == true && reverseMovementInterval != 0))
        {
            counter++;
            rotationCounter++;
        }
            // Velocity is set, not added, so a collision can change the body's speed for at most
            // one frame.
            rigidbody.velocity = new Vector3(objectMovementX, objectMovementY, 0);
			rigidbody.angularVelocity = new Vector3(0,0,objectRotation);
            

	}

}
