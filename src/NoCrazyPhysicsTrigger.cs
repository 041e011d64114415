/*
 * Clears the player script's allowCrazyPhysics flag while the player is inside this trigger and
 * sets it back to true on exit; the editor shows an icon here.
 */
using UnityEngine;

public class NoCrazyPhysicsTrigger : MonoBehaviour 
{
	
	void OnTriggerEnter (Collider col)
	{
		if (GameHandler.instance == null)
		{
			return;
		}
	
		if (col.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.maxScript.allowCrazyPhysics = false;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (GameHandler.instance == null)
		{
			return;
		}
		
		if (col.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.maxScript.allowCrazyPhysics = true;
		}
	}
		
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "No Crazy Physics.tif");
	}
}
