/*
 * Switches on the PhysicsTweaker of each object in runObjects when a collider enters this trigger,
 * and with toggle switches them off when it leaves. If triggerObject is set, only that object
 * counts; if it is empty, any collider does. The run flag is set rather than flipped, so repeated
 * entries leave the objects on.
 */
using UnityEngine;

public class PhysicsTweakerTrigger : MonoBehaviour
{
    // THIS PROGRAM MAKES THE POWERUP DO SOMETHING TO THE RUN STATE OF OBJECTSS
    
    public GameObject triggerObject;
    public GameObject[] runObjects = new GameObject[1];
    public bool toggle;

    void Start ()
    {
        // Made a trigger so that OnTriggerEnter and OnTriggerExit fire instead of collision
        // callbacks.
        collider.isTrigger = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if(triggerObject)
            {
            if(other.gameObject == triggerObject)
            {
                for(int i=0; i < runObjects.Length; i++)
                {
                    var tweaker = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                    tweaker.run = true;
                }
            }
        }   
        else
            {
                for(int i=0; i < runObjects.Length; i++)
                {
                    var tweaker = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                    tweaker.run = true;
                }
        }
    }
    
    public void OnTriggerExit(Collider other)
    {
        // Without toggle, leaving the trigger changes nothing and the objects stay on.
        if(toggle)
        {
            if(triggerObject)
            {
                if(other.gameObject == triggerObject)
                {
                    for(int i= 0; i < runObjects.Length; i++)
                    {
                        var tweaker = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                        tweaker.run = false;
                    }   
                }
            }   
            else
            {
                for(int i=0; i < runObjects.Length; i++)
                {
                    var tweaker = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                    tweaker.run = false;
                }
            }
        }   
    }
}
