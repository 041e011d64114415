using UnityEngine;

/// <summary>
/// Counts qualifying bodies inside; once the count reaches triggerThreshold while something stays,
/// sends messageString every frame.
/// </summary>
public class StayTriggerScript : MonoBehaviour {

	public bool activated = false;
	
	public Transform target;
	public bool useTarget = false;
	
	public bool sendMessageOnTrigger;
	public Component messageReciever;
	public string messageString;
	
	public int triggerCount = 0;
	public int triggerThreshold = 1;

	// Use this for initialization
	void Start () {
		// target is always cleared here, so the following check never runs.
		target = null;
		if(target)
		{
			useTarget = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(activated)
		{
			if(sendMessageOnTrigger)
			{
				messageReciever.SendMessage(messageString);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(useTarget)
		{
			if(other.transform == target)
			{
				triggerCount += 1;
			}
		}
		else
		{
			
			// Needs an attached rigidbody; kinematic bodies are not counted.
			if(other.attachedRigidbody.isKinematic)
			{
				return;
			}
			
			
			
			Component drawingScript = (Component) other.attachedRigidbody.gameObject.GetComponent(typeof(Drawing));
			Component atScript = (Component) other.attachedRigidbody.gameObject.GetComponent(typeof(ObjectAttributes));
			if( drawingScript != null || atScript != null)
			{
			triggerCount += 1;
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(triggerCount >= triggerThreshold)
		{
			activated = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Every exit decrements, counted or not, so the count can drop below zero.
		triggerCount -= 1;
	}
	
	public void OnDrawGizmos(){
		
		Gizmos.DrawIcon( this.transform.position,"Trigger Icon.tif");
	}
}
