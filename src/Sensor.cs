using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Trigger zone that, when a matching object first enters, adds a component by name to
/// targetGameObject and instantiates a prefab; with removeOnExit both can be undone on exit.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (BoxCollider))]
public class Sensor : MonoBehaviour
{
	public bool isTriggered;
	public string monoScript; //need script
	public GameObject prefabToCreate;
	
	public GameObject targetGameObject;
	public GameObject triggerGameObject;
	public Vector3 size = new Vector3(0,0,0);
	
	public bool removeOnExit;
	public bool onlyTriggerOnce;
	

	
	private bool hasBeenTriggered;
	

	
	private GameObject objectCreated;
	private Component componentAdded;
	
	ArrayList curTriggers = new ArrayList();

	void Start()
	{
		collider.isTrigger = true;
		rigidbody.useGravity = false;
	}
	
	public void OnTriggerEnter(Collider  _other)
	{
		GameObject tmpGO = _other.gameObject;
		
		// Colliders on child objects are credited to their parent, so a compound object counts as
		// one entrant.
		if(tmpGO.transform.parent != null)
		{
			tmpGO = tmpGO.transform.parent.gameObject;
		}

		// A null triggerGameObject means any object can trigger the zone.
		if(tmpGO == triggerGameObject || triggerGameObject == null)
		{
			int index =  curTriggers.IndexOf(tmpGO);
			
			// Only the first entry of an object acts; repeated enters while it is listed are
			// ignored. With onlyTriggerOnce nothing acts after the first time, and with
			// removeOnExit only the first object in the zone acts, for all that are inside.
			if(index == -1)
			{
				curTriggers.Add(tmpGO);
				
				if((onlyTriggerOnce && hasBeenTriggered) || (removeOnExit && curTriggers.Count > 1))
				{
					return;
				}
			
				if(monoScript != null && monoScript != string.Empty)
				{
					componentAdded = (MonoBehaviour)targetGameObject.AddComponent( monoScript);
				}

				if(prefabToCreate != null)
				{
					objectCreated = (GameObject)Instantiate(prefabToCreate);
				}
				
				hasBeenTriggered = true;
			}
		}	
	}

	public void OnTriggerExit(Collider _other)
	{
		GameObject tmpGO = _other.gameObject;
		
		if(tmpGO.transform.parent != null)
		{
			tmpGO = tmpGO.transform.parent.gameObject;
		}		
		
		if(tmpGO == triggerGameObject || triggerGameObject == null)
		{

			// Removal happens before the removeOnExit check, so the same object can trigger again
			// after leaving (unless onlyTriggerOnce); what was added is undone when the last object
			// leaves.
			curTriggers.Remove(tmpGO);
			
		     	if (!removeOnExit || curTriggers.Count > 0) return;

		     
		     
		    if(componentAdded != null)
		    {
		      Destroy(componentAdded);
		    }
		    
		    if(prefabToCreate != null)
		    {
		      Destroy(objectCreated);
		    }
		}
	}
}
