/*
 * Flips the run flag of PhysicsTweakers when target enters this trigger, and with toggle flips
 * them again when it leaves, so a full pass through restores the earlier state.
 */
using UnityEngine;

public class ToggleRunTrigger : MonoBehaviour
{
    // THIS PROGRAM MAKES THE POWERUP DO SOMETHING TO THE RUN STATE OF OBJECTSS
    
    public GameObject target;
    public GameObject[] runObjects = new GameObject[1];
    public bool toggle; // IF I MOVE OUT TO REVERSE THE RUN STATE EITHER TO TRUE OR FALSE!

    void Start ()
    {
        collider.isTrigger = true;
    }
    
    public void OnTriggerEnter(Collider luckyBastard)
    {
        if(luckyBastard.gameObject == target)
        {
            // With runObjects empty, the target itself is slowed to a quarter of its velocity and
            // its own PhysicsTweaker is flipped instead. Exit does not undo this case.
            if(runObjects.Length > 0)
            {
                for(int i=0; i < runObjects.Length; i++)
                {
                    var targetObject = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                    
                    // Flipping rather than setting means true becomes false on entry and returns
                    // to true on exit.
                    targetObject.run = !targetObject.run;
                }   
            }
            else
            {
                var targetObject = target.GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                luckyBastard.gameObject.rigidbody.velocity = (.25f*luckyBastard.gameObject.rigidbody.velocity);
                
                targetObject.run = !targetObject.run;
            }
        }
    }
    
    public void OnTriggerExit(Collider other)
    {
        if(other.gameObject == target && toggle)
        {
            if(runObjects.Length > 0)
            {
                for(int i=0; i < runObjects.Length; i++)
                {
                    var targetObject = runObjects[i].GetComponent(typeof(PhysicsTweaker)) as PhysicsTweaker;
                    
                    targetObject.run = !targetObject.run;
                }   
            }
        }
    }
}
