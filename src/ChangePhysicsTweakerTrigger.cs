/*
 * Reconfigures PhysicsTweaker components when a chosen object enters this trigger. When
 * triggerObject enters, every object in runObjects has its PhysicsTweaker fields overwritten with
 * this component's matching public fields. It can also have its kinematic flag set and its origPos
 * reset to where it stands at that moment. With toggle on, leaving the trigger turns run off again
 * on those tweakers. Start forces the collider into trigger mode so that the enter and exit
 * callbacks fire.
 */
using UnityEngine;

public class ChangePhysicsTweakerTrigger : MonoBehaviour
{
    public Color limitsDisplayColor = new Color(1, 0, 0, 0.5f);

    public float impulseAngularVelocity = 0;
    public Vector2 impulseLinearVelocity = new Vector2(0, 0);

    public float constantAngularVelocity = 0;
    public Vector2 constantLinearVelocity = new Vector2(0, 0);

    public float constantTorque = 0;
    public Vector2 constantLinearForce = new Vector2(0, 0);

    public bool useMotionLimits = false;
    public Rect motionLimits = new Rect();

    /// <summary>
    /// Defaults to the global solver iteration count at the moment the component is created; a
    /// value saved in the scene replaces it.
    /// </summary>
    public int solverIterations = Physics.solverIterationCount;
    public bool freezePosition = false;
    public bool freezeMotionX;
    public bool freezeMotionY;
    public float angularVelocityLimit = 7.0f;
    public bool dectectCollisions = true;
    public float denisty = 0;
    public bool run = true;

    public GameObject triggerObject;
    public GameObject[] runObjects = new GameObject[1];
    public bool changeOrigPos;

    public bool affectKinematicState;
    public bool makeKinematic = false;

    public bool toggle;

	// Use this for initialization
	void Start ()
    {
        // In trigger mode the collider no longer blocks bodies and only reports entries and exits.
        collider.isTrigger = true;
	}

    public void OnTriggerEnter(Collider other)
    {
        // With no triggerObject set, entry does nothing. Exit behaves differently and then reacts
        // to any collider.
        if (triggerObject)
        {
            Debug.Log("GO:" + other.gameObject.name);

            if (other.gameObject == triggerObject)
            {
                Debug.Log("OK!");

                // Each runObjects entry must be set and carry a PhysicsTweaker, otherwise the cast
                // gives null and the writes below throw. The default array holds one empty slot.
                for (int i = 0; i < runObjects.Length; i++)
                {
                    //simple way to toggle kinmatic state
                    if (affectKinematicState)
                    {
                        // Needs a Rigidbody on the run object.
                        runObjects[i].rigidbody.isKinematic = makeKinematic;
                    }

                    PhysicsTweaker P = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;

                    // Every field is copied, zero defaults included, so the tweaker's earlier
                    // settings are replaced wholesale rather than merged.
                    P.run = run;

                    P.constantAngularVelocity = constantAngularVelocity;
                    P.constantLinearVelocity = constantLinearVelocity;

                    P.constantTorque = constantTorque;
                    P.constantLinearForce = constantLinearForce;

                    P.useMotionLimits = useMotionLimits;
                    P.limitsDisplayColor = limitsDisplayColor;
                    P.motionLimits = motionLimits;

                    P.solverIterations = solverIterations;
                    P.freezePosition = freezePosition;
                    P.freezeMotionX = freezeMotionX;
                    P.freezeMotionY = freezeMotionY;
                    P.angularVelocityLimit = angularVelocityLimit;
                    P.dectectCollisions = dectectCollisions;
                    P.denisty = denisty;

                    if (changeOrigPos)
                    {
                        // origPos takes the object's position at the moment of entry instead of
                        // keeping its earlier value.
                        P.origPos = runObjects[i].transform.position;
                    }
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Exit only switches run off; the other copied settings stay on the tweakers.
        if (toggle)
        {
            if (triggerObject)
            {
                if (other.gameObject == triggerObject)
                {

                    for (int i = 0; i < runObjects.Length; i++)
                    {
                        PhysicsTweaker P = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;

                        P.run = false;
                    }
                }
            }
            else
            {
                // With no triggerObject, any collider leaving the trigger switches all the
                // tweakers off.
                for (int i = 0; i < runObjects.Length; i++)
                {
                    PhysicsTweaker P = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;

                    P.run = false;
                }
            }
        }
    }

}
