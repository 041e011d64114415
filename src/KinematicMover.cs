using UnityEngine;
// THIS SCRIPT IS FOR KINEMATIC RIGIDBODIES, ONLY USE ON KINEMATIC RIGIDBODIES

public class KinematicMover : MonoBehaviour {
    
    /// <summary>
    /// Movement and rotation each count their own frames, so each reverses on its own interval.
    /// </summary>
    public bool reverseRotation; // REVERSES THE ROTATION VECTOR AFTER THE COUNTER HAS EXCEEDED THE REVERSEROTATIONINTERVAL
    
    public float counter; // CURRNT COUNT, SINCE THE LAST UPDATE FRAME
    float rotationCounter;
    public float reverseRotationInterval = 100; // HOW MANY FRAMES BEFORE THE ROTATION VECTOR GETS REVERSED
    public float objectRotation; // THE DEGREES ROTATION PER FRAME FOR THIS OBJECT
    
    public bool reverseMovement; // REVERSE THIS OBJECTS X AND Y MOVEMENT VECTORS AFTER THE COUNTER HAS EXCEEDED THE REVERSEMOVEMENTINTERVAL
    
    public float reverseMovementInterval = 100; // HOW MANY FRAMES BEFORE THE MOVEMENT VECTOR GETS REVERSED
    public float objectMovementX; // THE X MOVEMENT VECTOR, IN METRES ONE FRAME EVERY TIME FRAME MOVES
    public float objectMovementY; // THE Y MOVEMENT VECTOR, IN METRES ONE FRAME EVERY TIME FRAME MOVES


    /// <summary>
    /// Moves by transform each physics step, so speed depends on the fixed timestep. For example,
    /// 0.1 per step at 50 steps per second is 5 units per second.
    /// </summary>
    public void FixedUpdate () {
        if(reverseMovement && counter >= reverseMovementInterval){
            
            objectMovementX = objectMovementX * -1; // REVERSES MOVEMENT VECTORS
            objectMovementY = objectMovementY * -1;
            
            counter = 0;
        }
        // If both intervals are equal and both flags are set, both reversals happen in the same
        // step, because rotation has its own counter.
        if(reverseRotation && rotationCounter >= reverseRotationInterval){
            
            objectRotation = objectRotation  * -1; // REVERSES ROTATION VECTOR
            
            rotationCounter = 0;
        }
        if(reverseRotation || reverseMovement){             // THIS CHECKS FOR THE COUNTER, WHICH COUNTS THE FRAMES SINCE LAST UPDATE
            
            counter++;
            rotationCounter++;
        }
        
        // Translate and Rotate are in local space, so a rotating object's movement path curves
        // with its rotation.
        transform.Translate(objectMovementX, objectMovementY, 0); // THESE ARE THE COMMANDS, WHICH PERFORM THE SCRIPTS TASK
        
        transform.Rotate(   0,0, objectRotation); // TRANSLATE IS MOVEEMENT BASED, ROTATE IS SPIN BASED         
    }
   
}
