/*
 * Shows a target object and its direct children while GameHandler's max object touches this
 * collider, and hides them again after a delay once contact ends, first clearing objects from any
 * ObjectSpawner under the target.
 */
using UnityEngine;

public class ActivateGOWhenMaxInCollision : MonoBehaviour {
	
	public GameObject GoToActivate;
	public float delayDeActivateTime;
	
	private GameObject curGo;
	
	// Use this for initialization
	public void Start () {
		
		GoToActivate.active = false;
		// Only direct children are switched; deeper descendants keep their own active state.
		for(int i=0;i <GoToActivate.transform.GetChildCount();i++)
		{
			GoToActivate.transform.GetChild(i).gameObject.active = false;
		}
	}
	
	public void OnCollisionEnter(Collision col)
	{
		if (col.gameObject == GameHandler.instance.max)
		{
			CancelInvoke("DeActivate"); //if event doesnst has time to run
			if (!GoToActivate.active) {
				GoToActivate.active = true;
				for(int i=0;i <GoToActivate.transform.GetChildCount();i++)
				{
					GoToActivate.transform.GetChild(i).gameObject.active = true;
				}
			}
		}
	}
		
	public void OnCollisionExit(Collision col)
	{
		// Every exit overwrites curGo, so when the delayed DeActivate runs it hides the target
		// only if the most recent object to leave was max.
		curGo = col.gameObject;
	
		
		Tools.Invoke("DeActivate",delayDeActivateTime,gameObject);
	}	
	
	public void DeActivate()
	{
		if(curGo == GameHandler.instance.max)
		{
			ObjectSpawner o = (ObjectSpawner)GoToActivate.GetComponentInChildren(typeof(ObjectSpawner));
	
			if (o != null)
				o.KillSpawnedObjects();
			
			GoToActivate.active = false;
			for(int i=0;i <GoToActivate.transform.GetChildCount();i++)
			{
				GoToActivate.transform.GetChild(i).gameObject.active = false;
			}
		}
	}
	
	public void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position, "Plus Icon.tif" );
	}
	
	
}
