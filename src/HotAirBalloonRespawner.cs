/*
 * Returns the balloon and the resetObjects to their start state once the balloon rises above
 * respawnHeight. Its start pose is saved in Start and restored in Reset, but this is skipped while
 * the player is inside the suspend trigger. Each frame it also lifts this object's own rigidbody
 * unless one of the resetObjects lies under or over its footprint. It removes itself once the
 * level is complete.
 */
using UnityEngine;

public class HotAirBalloonRespawner : MonoBehaviour
{
	public MaxInTrigger suspendResetCondition;
	public ReSpawnWhenMaxDies[] resetObjects;
	public Rigidbody balloon; 
	public float respawnHeight = 300;
	private Quaternion balloonRot;
	private Vector3 balloonPos;
	// Use this for initialization
	void Start () 
	{
		balloonPos = balloon.transform.position;
		balloonRot = balloon.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameHandler.instance == null)
		{
			return;
		}
		
		if (balloon == null)
		{
			return;
		}
				
		if (GameHandler.instance.maxScript.state.state ==  MaxStates.States.LEVEL_COMPLETE)
		{
			Destroy(this);
			return;
		}
		
		if (balloon.transform.position.y > respawnHeight && 
			GameHandler.instance.maxScript.state.state !=  MaxStates.States.LEVEL_COMPLETE)
		{
			// While the player is inside the suspend trigger, the balloon stays above the limit
			// and is reset on a later frame.
			if (suspendResetCondition.maxInTrigger)
			{
			}
			else
			{
				Reset();
			}
		}
		
		bool canForce = true;
		Bounds ourBounds = collider.bounds;
		// Stretching both boxes to 10000 units tall turns the test into a column overlap in x and
		// z, so differences in height are ignored; this box is also made 3 units narrower.
		ourBounds.size = new Vector3(ourBounds.size.x - 3, 10000, ourBounds.size.z);
		for (int i=0; i<resetObjects.Length; i++)
		{
			Bounds dbounds = resetObjects[i].collider.bounds;
			dbounds.size = new Vector3(dbounds.size.x, 10000, dbounds.size.z);
			
			if (Tools.BoundsIntersect(ourBounds,dbounds))
			{
				canForce = false;
				break;
			}			
		}
					
	
		if (canForce)
		{
			// Adds 20 units per second squared upward, but only while the speed is under 5.
			if (rigidbody.velocity.magnitude < 5)
			{
				rigidbody.velocity += 20*Vector3.up*Time.deltaTime;
			}			
		}
	}
	
	private void Reset()
	{		
		balloon.velocity = Vector3.zero;
		balloon.angularVelocity = Vector3.zero;
		
		balloon.transform.position = balloonPos;
		balloon.transform.rotation = balloonRot;
	
		balloon.gameObject.SetActiveRecursively(true);
		balloon.Sleep();
		
		for (int i=0; i<resetObjects.Length; i++)
		{
			resetObjects[i].Reset();
		}
	}
}
