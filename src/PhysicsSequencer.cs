/*
 * Drives a body through a repeating motion by writing its settings into the PhysicsTweaker on the
 * same object, which applies them every physics step. Awake negates the configured velocities,
 * torque and force so that the sign flip at counter 0 restores them. With pingPong the counter
 * resets at duration, and each later flip reverses the motion. Optional easing shrinks the linear
 * velocity near both ends of each cycle.
 */
using UnityEngine;

[RequireComponent (typeof(PhysicsTweaker))]

public class PhysicsSequencer : MonoBehaviour {
    
    public bool run; // USE THIS CHECKBOX TO TURN THE GAMEOBJECT *ON* OR *OFF*
    public bool pingPong; // USE THIS TO MAKE THE OBJECT "BOUNCE" RATHER THAN DO ONE CYCLE AND STOP, MUST WORK ON NON KINEMQTIC RBs!
    
    
    public int duration;
    public bool useVelocityEasing; // USE THIS TO MAKE THE OBJECT "EASE" IN AND OUT 
    public float constantAngularVelocity;
    public Vector2 constantLinearVelocity;
    
    public float constantTorque;
    public Vector2 constantLinearForce;
    
    public bool freezeUnused;
    public Rect motionLimits;

    public int counter;
    
    private PhysicsTweaker pt;
    private int curStep;

    public void Awake()
    {
        pt = (PhysicsTweaker)gameObject.GetComponent(typeof(PhysicsTweaker));
        
        // Negated here so the flip at counter 0 in the first FixedUpdate brings each value back to
        // its configured sign.
        constantAngularVelocity = constantAngularVelocity *-1;
        constantLinearVelocity = constantLinearVelocity *-1;
        constantTorque = constantTorque * -1;
        constantLinearForce = constantLinearForce * -1;
        
        // Negation keeps zero values zero, so these checks see the configured values. The flags
        // are set in Awake so that PhysicsTweaker's Start, which Unity runs after Awake, sees them
        // and records the position it locks to.
        if(freezeUnused)
        {
            if(constantAngularVelocity == 0f && constantTorque == 0f)
            {
                rigidbody.freezeRotation = true;
            }
            
            if(constantLinearVelocity.x == 0f && constantLinearForce.x == 0f)
            {
                pt.freezeMotionX = true;
            }
        
            if(constantLinearVelocity.y == 0f && constantLinearForce.y == 0f)
            {
                pt.freezeMotionY = true;
            }
        }
    }
    
    public void ResetCounter()
    {
        counter = 0;
    }

    public void FixedUpdate () {
        
        if(run)
        {
            // Each time counter is 0, the stored values flip sign and are pushed to
            // PhysicsTweaker. Without pingPong this happens only once, because counter then keeps
            // rising.
            if(counter == 0)
            {
                pt.constantAngularVelocity = constantAngularVelocity = constantAngularVelocity*-1;
                pt.constantLinearVelocity = constantLinearVelocity = constantLinearVelocity*-1;
                pt.constantTorque = constantTorque = constantTorque * -1;
                pt.constantLinearForce = constantLinearForce = constantLinearForce * -1;
            }
                
            if(useVelocityEasing)
            {
                // In the first quarter, easeOut counts down to 0. For example, duration 100 and
                // counter 10 give ceil(25 - 10) = 15. The velocity is then reduced by 15 units
                // towards zero, whichever its sign.
                if(counter < (duration * .25f))
                {
                    int easeOut = Mathf.CeilToInt((duration * .25f) - counter);
                    
                    // Zero components are skipped, since Mathf.Sign(0) is 1 and would make a still
                    // axis move.
                    if(constantLinearVelocity.x != 0f)
                    {
                        pt.constantLinearVelocity.x = constantLinearVelocity.x - (easeOut * Mathf.Sign(constantLinearVelocity.x));
                    }
                    if(constantLinearVelocity.y != 0f)
                    {
                        pt.constantLinearVelocity.y = constantLinearVelocity.y - (easeOut * Mathf.Sign(constantLinearVelocity.y));
                    }
                }
                else if(counter > (duration * .75f))
                {
                    // In the last quarter easeIn grows from 0: duration 100 and counter 90 give
                    // ceil(90 - 75) = 15. Between the quarters nothing is written here, so
                    // PhysicsTweaker keeps the last eased value. At counter 24 that value is the
                    // full velocity minus 1.
                    int easeIn = Mathf.CeilToInt(counter - (duration * .75f));  
                    
                    if(constantLinearVelocity.x != 0f)
                    {
                        pt.constantLinearVelocity.x = constantLinearVelocity.x - (easeIn*Mathf.Sign(constantLinearVelocity.x));
                    }
                    if(constantLinearVelocity.y != 0f)
                    {
                        pt.constantLinearVelocity.y = constantLinearVelocity.y - (easeIn*Mathf.Sign(constantLinearVelocity.y));
                    }
                }
            }            
            
            counter++;
            
            if(counter >= duration && pingPong)
            {
                ResetCounter();   
            }
        }
    }
}
