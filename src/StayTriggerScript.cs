using UnityEngine;
using System.Collections.Generic;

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
	
	List<Collider> counted = new List<Collider>();

	// Use this for initialization
	void Start () {
		// Without a target there is nothing to match, so all qualifying bodies count.
		if(!target)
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
				counted.Add(other);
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
			
			
			
			Component drawingScript = other.attachedRigidbody.gameObject.GetComponent(typeof(Drawing));
			Component atScript = other.attachedRigidbody.gameObject.GetComponent(typeof(ObjectAttributes));
			if( drawingScript != null || atScript != null)
			{
			counted.Add(other);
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
		// Only a collider that was counted on entry is taken off.
		if(counted.Remove(other))
		{
			triggerCount -= 1;
		}
	}
	
	public void OnDrawGizmos(){
		
		Gizmos.DrawIcon( this.transform.position,"Trigger Icon.tif");
	}
}
