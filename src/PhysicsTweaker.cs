using UnityEngine;

/// <summary>
/// Applies constant velocities, forces and axis locks to a dynamic body each physics step.
/// Kinematic bodies are skipped.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PhysicsTweaker : MonoBehaviour
{
    
    // USE THIS SCRIPT TO FURTHER Fine TUNE PHYSICS OBJECTS, MAMMOTH TWEAK NOT!
    // THIS SCRIPT IS ONLY ABLE TO DO MINIMAL PHYSICS RANDOMISATION/TWEAK OPERATIONS, SO THE RESULT WILL LARGELY DPEND ON HOW THE LEVELS ARE
    // CREATED
    
    public Vector2 impulseLinearVelocity; // THIS IS THE INSTANCE IMPULSE/VELOCITY WHEN SYSTEM LOADS, USAGE OF THIS IS NOT RECOMANDED SINCE IT DOES NOT INFLUANCE THE OBJECT CONTINUOUSLY!
    public float impulseAngularVelocity; // THIS IS THE INSTANCE SPIN/VELOCITY WHEN SYSTEM LOADS, USAGE OF THIS IS NOT RECOMANDED SINCE IT DOES NOT INFLUANCE THE OBJECT CONTINUOUSLY!
    
    public Vector2 constantLinearVelocity; // THIS IS THE LINEAR/VECTOR VELOCITY THIS SCRIP WILL CARRY ON CONTINUOUSLY

    public float constantAngularVelocity; // THIS IS THE ANGULAR/VECTOR VELOCITY THIS SCRIPT WILL CARRY ON CONTINUOUSLY
    
    public Vector2 constantLinearForce;  // THIS IS THE LINEAR/VECTOR FORCE (ACCELERATION) THIS SCRIPT WILL CARRY ON CONTINUOUSLY 
    public float constantTorque; // THIS IS THE ANGULAR/VECTOR FORCE (SPIN) THS SCRIPT WILL CARRY ON CONTINUOUSLY
    
    public bool useMotionLimits;// RESTRCITS MOTION TO NOT EXCEED THE MOTIONLIMITS DIMENTIONS, IN EFFET WRAPPING THE OBJECT WITHIN LEVEL BOUNDARIES
    public Color limitsDisplayColor = new Color(1,0,0, .5f);// COLOR OF THE DISPLAY OF THIS OBJECT MOTION BOUNDS
    public Rect motionLimits;// DEFINES THE X, Y, HEIGHT AND WIDTH OF THIS OBJECT MOTION BOUNDS
    private Rect bounds = new Rect();
    
    public int  solverIterations;
    public float angularVelocityLimit = 7;// USE THIS TO LIMIT THE MAX ANGULAR VELOCITY AMONGST REACTIONS
    public bool dectectCollisions = true;// USE THIS TO TURN COLLISION DETECTION *ON* OR *OFF*
    public bool freezePosition; // FREEZES ALL MOVEMENTS AND SPINS, NOT THE RECOMANDED FOR END USE, USE THE RESTRICTED MOVEMENTS AND SPINS INSTEAD 
    public bool freezeMotionX;// FREEZES ONLY THE X MOVEMENTS
    public bool freezeMotionY;// FREEZES ONLY THE Y MOVEMENTS
    public float denisty;
    public Quaternion origRot;
    public Vector3 origPos;
    
    public bool run = true; // USE THIS TO TURN THE GAMEOBJECT *ON* OR *OFF*
    
    
    public void Start()
    {
        // Any freeze flag records origPos, which the FixedUpdate locks rely on, and makes the
        // body weigh at least 100.
        if(freezePosition || freezeMotionX || freezeMotionY)
        {
            origPos = transform.position;
            rigidbody.mass = Mathf.Max(rigidbody.mass, 100.0f);
        }
        
        if(denisty != 0f)
        {
            rigidbody.SetDensity(denisty);
        }
        
        if(!dectectCollisions)
        {
            rigidbody.detectCollisions = false;
        }
        
        // The impulse values are applied once at start. Kinematic bodies are left untouched
        // because velocity does not drive them.
        if(!rigidbody.isKinematic)
        {
            rigidbody.angularVelocity = new Vector3(0f,0f, impulseAngularVelocity);
            rigidbody.velocity = impulseLinearVelocity;
            rigidbody.maxAngularVelocity = angularVelocityLimit;
        }
    }
    
    public void FixedUpdate ()
    {
        if(run)
        {
            // This check comes before the freeze locks, so kinematic bodies are never pinned
            // either.
            if(rigidbody.isKinematic){return;}
            
            if(freezePosition)
            {
                transform.position = origPos;
            }   
            if(freezeMotionX)
            {
                transform.position = new Vector3(origPos.x, transform.position.y, transform.position.z);
            }
            if(freezeMotionY)
            {
                transform.position = new Vector3(transform.position.x, origPos.y, transform.position.z);
            }
            
            
            // A value of zero means "leave as is" rather than "stop". Setting it to 0 will not
            // halt rotation.
            if(constantAngularVelocity != 0)
            {
                rigidbody.angularVelocity = new Vector3(0f,0f,constantAngularVelocity);
            }
            
            if(constantLinearVelocity.sqrMagnitude != 0f)
            {
                // The velocity is overwritten every step, so gravity and collisions cannot change
                // it while this is non-zero.
                rigidbody.velocity = constantLinearVelocity;
            }
            
            if(constantLinearForce.sqrMagnitude != 0 || constantTorque != 0)
            {
                rigidbody.AddForce(constantLinearForce);
                rigidbody.AddTorque(Vector3.forward * constantTorque);
            }
            
            // bounds is taken from motionLimits each step, so limits a trigger changes hold too; an
            // empty rectangle sets no limits.
            bounds = motionLimits;
            if(useMotionLimits &&  bounds.width != 0 &&  bounds.height != 0)
            {
                if(transform.position.y < bounds.yMin || transform.position.y > bounds.yMax && constantLinearForce.y != 0)
                {
                    constantLinearForce = Vector2.zero;
                    rigidbody.velocity = Vector3.zero;
                }
                
                else if(transform.position.x < bounds.xMin || transform.position.x > bounds.xMax && constantLinearForce.x != 0)
                {
                    constantLinearForce = Vector2.zero;
                    rigidbody.velocity = Vector3.zero;
                }
            }
        }
    }
}
