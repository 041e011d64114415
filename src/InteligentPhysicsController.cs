using UnityEngine;

/// <summary>
/// Drives a dynamic body by writing force and torque into the PhysicsTweaker on the same object,
/// cycling through up to three timed steps per run.
/// </summary>
[RequireComponent (typeof(PhysicsTweaker))]
public class InteligentPhysicsController : MonoBehaviour
{
    
    // DON'T USE THIS SCRIPT ON KINEMATIC RIGIDBODIES, ONLY USE ON DYNAMIC RIGIDBODIES IN CONJUNCTION WITH THE 
    // PhysicsTweaker SCRIPT. IF YOU WANT TO USE A KINEMATIC RIGIDBODY, USE THE KinematicMover.cs SCRIPT

    public bool run; // USE THIS TO TURN THIS SCRIPT *ON* OR *OFF*
    public bool reactToTarget;// GRANTS THIS OBJECT THE ABILITY TO "REACT" TO THE TARGET OBJECT, THIS MEANS IT WILL APPROACH, LEAVE OR IGNORE 
    // THE TARGETS X, Y AND SPIN MOVEMENTS
    
    public GameObject target; // THE TARGET THIS SCRIPT "CONCENTRATES" ON IN MOVEMENTS
    
    public bool approachTargetOnX; // RESTRICTS THIS OBJECT X MOVEMENTS TO THE DIRECT PATH OF THE TARGET'S X POSITION
    public bool leaveTargetOnX; // RESTRICTS THIS OBJECT X MOVEMENTS TO NOT INTERFEAR WITH TARGET'S X POSITION
    public bool ignoreTargetOnX;// LETS THIS OBJECT X MOVEMENTS BE INFLUANCED BY TARGET'S X POSITION AS WELL AS WORLD FORCES
    
    public bool approachTargetOnY;// RESTRICTS THIS OBJECT Y MOVEMENTS TO THE DIRECT PATH OF THE TARGET'S Y POSITION
    public bool leaveTargetOnY;// RESTRICTS THIS OBJECT Y MOVEMENTS TO NOT INTERFEAR WITH TARGET'S Y POSITION
    public bool ignoreTargetOnY;// LETS THIS OBJECT Y MOVEMENTS BE INFLUANCED BY TARGET'S Y POSITION AS WELL AS WORLD FORCES
    
    public bool spinTowardsTarget; // RESTRICTS THIS OBJECT SPIN MOVEMENTS TO THE DIRECT PATH OF THE TARGET'S SPIN POSITION
    public bool spinAwayFromTarget;// RESTRICTS THIS OBJECT SPIN MOVEMENTS TO NOT INTERFEAR WITH TARGET'S SPIN POSITION
    public bool ignoreTargetForSpin;// LETS THIS OBJECT SPIN MOVEMENT BE INFLUANCED BY TARGET'S SPIN POSITION AS WELL AS WORLD FORCES

    /// <summary>
    /// Frames per run; 0 means the run never ends on its own. After a run ends, counter counts back
    /// down to 0 before OnProximityToMax can restart it.
    /// </summary>
    public int duration; // HOW MANY FRAMES PER CYCLE?
   
    public float constantToque1;
    public float constantLinear1ForceX;
    public float constantLinear1ForceY;
    public int duration1;

    public float constantTorque2;
    public float constantLinear2ForceX;
    public float constantLinear2ForceY;
    public int duration2;
    
    public float constantTorque3;
    public float constantLinear3ForceX;
    public float constantLinear3ForceY;
    public int duration3;
    
    /// <summary>
    /// Frames elapsed in the current run. It counts up while running and down while stopped, and a
    /// restart is only allowed at 0.
    /// </summary>
    public int counter;
    public int stepCounter;

    public int curStep;
    public int totalSteps;

    private PhysicsTweaker pt;
    private int stepDur;

    private UnityEngine.Vector2 LF1;
    private UnityEngine.Vector2 LF2;
    private UnityEngine.Vector2 LF3;

    private UnityEngine.Vector2 constantLinearForce;
    private float constantTorque;

    /// <summary>
    /// Only restarts when counter has fully counted down, so repeated proximity events cannot
    /// retrigger a run that is still cooling down.
    /// </summary>
    private void OnProximityToMax()
    {
        if(counter == 0)
        {
            run = true;
        }
    }
    
    public void Awake()
    {
        pt = (PhysicsTweaker)gameObject.GetComponent(typeof(PhysicsTweaker));
    }
    
    void Start ()
    {
        if(target == null)
        {
            // Falls back to the scene object named "Max". If that is absent too, Update throws on
            // target.transform.
            target = GameObject.Find("Max");
        }
        
        LF1 = new Vector2(constantLinear1ForceX, constantLinear1ForceY);
        LF2 = new Vector2(constantLinear2ForceX, constantLinear2ForceY);
        LF3 = new Vector2(constantLinear3ForceX, constantLinear3ForceY);
        
        // totalSteps is only raised here, so step 3 is used only when step 2 also has a duration.
        // A duration3 alone leaves two steps or one.
        if(duration2 > 0)
        {
            totalSteps = 2;
            if(duration3 > 0)
            {
                totalSteps = 3;    
            }
        }
        
        ResetCounter();
    }
    
    public void ResetCounter()
    {
        counter = 0;
        stepCounter = 0;
        curStep = 1;
    }
    
    public void Update ()
    {
        // Read every frame, even while not running, so a null target fails here regardless of run.
        Vector3 tPos = target.transform.position;
        Vector3 oPos = gameObject.transform.position;
        
        float distx = oPos.x - tPos.x;
        float disty = oPos.y - tPos.y;
        
        if(run)
        {
            // A duration of 0 keeps the run going until run is cleared externally.
            if(counter < duration || duration == 0)
            {
                if(totalSteps > 1)
                {                   
                    // stepDur was set from the previous frame's step, so on the first frame of a
                    // run it is still 0 and step 1 lasts at least one extra frame. Each step runs
                    // stepDur + 1 frames before advancing. For example, duration1 = 10 gives 11
                    // frames.
                    if(stepCounter > stepDur)
                    {
                        stepCounter = 0;
                        curStep++;
                        if(curStep > totalSteps)
                        {
                            curStep = 1;
                        }
                        // Clears the old step's force so that axes whose flags are all off do not
                        // keep the previous step's value.
                        if(gameObject.constantForce)
                        {
                            ResetConstForce();
                        }
                    }
                    else{
                        stepCounter++;   
                    }
                }
                
                if(curStep == 1)
                {
                    constantLinearForce = LF1;
                    constantTorque = constantToque1;
                    stepDur = duration1;
                }
                else if(curStep == 2)
                {
                    constantLinearForce = LF2;
                    constantTorque = constantTorque2;
                    stepDur = duration2;
                }
                else if(curStep == 3)
                {
                    constantLinearForce = LF3;
                    constantTorque = constantTorque3;
                    stepDur = duration3;
                }
                
                // When reactToTarget is off, nothing is written to pt and the step values never
                // reach the body.
                if(reactToTarget)
                {
                    // distx < 0 means this object is left of the target, so +x moves toward it.
                    // The flags are exclusive, checked in the order approach, leave, ignore.
                    if(approachTargetOnX)
                    {
                        if(distx < 0)
                        {
                            pt.constantLinearForce.x = constantLinearForce.x;
                        }
                        
                        else
                        {
                            pt.constantLinearForce.x = constantLinearForce.x * -1;
                        }
                    }
                    else if(leaveTargetOnX)
                    {
                        if(distx < 0)
                        {
                            pt.constantLinearForce.x = constantLinearForce.x * -1;
                        }
                        
                        else
                        {
                            pt.constantLinearForce.x = constantLinearForce.x;
                        }
                    }
                    else if(ignoreTargetOnX)
                    {
                        pt.constantLinearForce.x = constantLinearForce.x;
                    }
                    
                    // The Y sign choice here is opposite to the X branch above. With disty < 0
                    // (object below target), approach negates y. Configure the sign of
                    // constantLinear*ForceY with this in mind.
                    if(approachTargetOnY)
                    {
                        if(disty < 0)
                        {
                            pt.constantLinearForce.y = constantLinearForce.y * -1;
                        }
                        
                        else
                        {
                            pt.constantLinearForce.y = constantLinearForce.y;
                        }
                    }
                    else if(leaveTargetOnY)
                    {
                        if(disty < 0)
                        {
                            pt.constantLinearForce.y = constantLinearForce.y;
                        }
                        
                        else
                        {
                            pt.constantLinearForce.y = constantLinearForce.y * -1;
                        }
                    }
                    else if(ignoreTargetOnY)
                    {
                        pt.constantLinearForce.y = constantLinearForce.y;
                    }
                    
                    // Spin direction uses the horizontal offset only. Negative torque about z
                    // turns clockwise.
                    if(spinTowardsTarget)
                    {
                        if(distx < 0)
                        {
                            pt.constantTorque = constantTorque * -1f;
                        }
                        
                        else
                        {
                            pt.constantTorque = constantTorque;
                        }
                    }
                    else if(spinAwayFromTarget)
                    {
                        if(distx < 0)
                        {
                            pt.constantTorque = constantTorque;
                        }
                        
                        else
                        {
                            pt.constantTorque = constantTorque * -1f;
                        }
                    }
                    else if(ignoreTargetForSpin)
                    {
                        pt.constantTorque =  constantTorque;
                    }
                }
                
                counter++;
            }
            else{
                // The run ends with counter equal to duration, which is then counted down one per
                // frame while stopped.
                run = false;
                ResetConstForce();
            }
        }
        
        else if(counter > 0)
        {
            counter--;
            if(gameObject.constantForce)
            {
                ResetConstForce(); 
            }
        }
        else if(counter < 0)
        {
            // A negative counter can only come from external edits. It resets the sequence to step
            // 1.
            ResetCounter();
            ResetConstForce();
        }
    }
    
    /// <summary>
    /// Clears both the PhysicsTweaker values and any ConstantForce component. Nothing happens at
    /// all if the object has no ConstantForce component.
    /// </summary>
    private void ResetConstForce()
    {
        if(gameObject.constantForce)
        {
            pt.constantLinearForce = Vector3.zero;
            pt.constantTorque =  0f;
            gameObject.constantForce.force = Vector3.zero;
            gameObject.constantForce.torque = Vector3.zero;
        }       
    }
}
