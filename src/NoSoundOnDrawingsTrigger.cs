/*
 * Calls DisableSoundsOnDrawings with true while the player is inside this trigger and with false
 * on exit.
 */
using UnityEngine;

public class NoSoundOnDrawingsTrigger : MonoBehaviour 
{
	
	void Awake() 
	{
		// Outside the Windows player, the whole object is removed on Awake, so the trigger acts
		// only there.
		if (Application.platform != RuntimePlatform.WindowsPlayer)
		{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (GameHandler.instance == null)
		{
			return;
		}
	
		if (col.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.DisableSoundsOnDrawings(true);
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
			GameHandler.instance.DisableSoundsOnDrawings(false);
		}
	}
		
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "No Crazy Physics.tif");
	}
}
