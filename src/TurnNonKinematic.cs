/*
 * When the object held in GameHandler.instance.max collides with this one, it passes
 * WaitAndExecute, delay and this object to Tools.Invoke. WaitAndExecute makes the body dynamic
 * with a small random spin and calls Init on each TurnNonKinematic listed in informArr.
 */
using UnityEngine;

public class TurnNonKinematic : MonoBehaviour{
    private bool triggered;
    public float delay = 0.5f;
    public GameObject[] informArr;
   
    public bool autoDestruct = true;
    public float destructDelay = 0.8f;
    
    public bool oneTimer = true;
    public bool sendMessageToParent = false;

	public void OnCollisionEnter(Collision col)
    {		
		if(col.gameObject == GameHandler.instance.max && !triggered){
            Init();
		}
	}
    
    void Init()
    {
        // triggered is set only with oneTimer, so without it every collision starts the sequence
        // again.
        if(oneTimer){triggered = true;}
        Tools.Invoke("WaitAndExecute", delay , gameObject);
        if(sendMessageToParent)
        {
            transform.parent.gameObject.SendMessage("ChildTurningNonKinematic", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    void OnDisable()
    {
        StopAllCoroutines();
    }
    
    public void WaitAndExecute () {
        rigidbody.isKinematic = false;
        rigidbody.angularVelocity  += Vector3.forward * Random.Range(-2f,2f);
        rigidbody.WakeUp();
        
        // Null entries and objects without the component are skipped.
        for(int i=0; i < informArr.Length; i++)
        {
            if(informArr[i] != null)
            {
                var turn = (TurnNonKinematic)informArr[i].GetComponent(typeof(TurnNonKinematic));
                if(turn != null)
                {
                    turn.Init();
                }
            }
        }
        
        // With autoDestruct, WaitAndDestroy is passed to Tools.Invoke, and it destroys the whole
        // object.
        if(autoDestruct)
        {
            Tools.Invoke("WaitAndDestroy", destructDelay , gameObject);
        }
    }
    
    public void WaitAndDestroy()
    {
        Destroy(gameObject);
    }
}
