/*
 * Links a trigger zone to an ObjectSpawner for one target, which defaults to Max from GameHandler.
 * When the target enters, it spawns once if singleSpawn is set, or else turns autospawn on if
 * enableAutospawn is set. When the target leaves, autospawn is turned off unless singleSpawn is
 * set, and with killSpawns it asks Tools.Invoke to run KillSpawnedObjects on the spawner 2 s
 * later.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour
{
	public bool enableAutospawn;
	public bool singleSpawn = true;
	public GameObject target;
	public ObjectSpawner linkedSpawner;
	public bool killSpawns;
	
	private
	void Start ()
	{
		if(target == null)
		{	
			target = GameHandler.instance.max;
		}
	}
	
	private
	void OnTriggerEnter( Collider victim)
	{
		// The target is resolved again here, so a target that was still null at Start is picked up
		// later.
		if(target == null)
		{	
			target = GameHandler.instance.max;
		}
		
		if (victim.gameObject == target )
		{
			if(linkedSpawner != null)
			{
				// singleSpawn takes precedence; enableAutospawn is considered only when
				// singleSpawn is off.
				if(singleSpawn)
				{
					linkedSpawner.Spawn();
				}
				else if(enableAutospawn)
				{
					linkedSpawner.autoSpawn = true;
				}
			}
		}
	}
	
	private
	void OnTriggerExit( Collider victim)
	{
		if(target == null)
		{	
			target = GameHandler.instance.max;
		}
		
		if (victim.gameObject == target )
		{
			// turn off autospawn on trigger exit
			if(linkedSpawner != null)
			{
				if(! singleSpawn)
				{
					linkedSpawner.autoSpawn = false;
				}
				if(killSpawns)
				{
					Tools.Invoke("KillSpawnedObjects", 2.0f, linkedSpawner.gameObject );	
				}
			}
		}
	}
	
	public void OnDrawGizmos(){
		
		Gizmos.DrawIcon( this.transform.position,"Trigger Icon.tif");
	}
}
