/*
 * Balances two PulleyTrigger platforms. When their weights differ by 5 or more, it moves the
 * heavier one down and the lighter one up by the same amount, at a rate proportional to the
 * difference. The heavier side stays put while its Y is below the stopper's or when anything
 * outside the Triggers layer is just beneath it.
 */
using UnityEngine;

public class Pulley : MonoBehaviour {
	
	public PulleyTrigger platformL;
	public PulleyTrigger platformR;
	
	public GameObject stopper;
	
	LayerMask mask;
	
	// Use this for initialization
	void Start () {

		// Mask of every layer except Triggers, so the casts ignore trigger volumes.
		mask = ~(1<<LayerMask.NameToLayer("Triggers"));
	}
	
	void FixedUpdate()
	{
		if(Mathf.Abs(platformL.weight - platformR.weight) < 5)
		{
			return;
		}
		else if(platformL.weight > platformR.weight)
		{
			if(platformL.transform.position.y >= stopper.transform.position.y)
			{
				Vector3 left = new Vector3(platformL.collider.bounds.min.x, platformL.collider.bounds.min.y-1);
				Vector3 right = new Vector3(platformL.collider.bounds.max.x, platformL.collider.bounds.min.y-1);
				
				// Checks a line one unit below the platform's underside and two-unit rays down
				// from both of its corners.
				if(Physics.Linecast(left, right, mask)) return;
				if(Physics.Raycast(left, -Vector3.up, 2, mask)) return;
				if(Physics.Raycast(right, -Vector3.up, 2, mask)) return;
			
				// A difference of 20 over a 0.02 s step gives 20*0.4*0.02 = 0.16 units, capped at
				// 1.
				Vector3 mod = Time.deltaTime * (platformL.weight - platformR.weight) * 0.4f * Vector3.up;
				if(mod.y > 1) mod.y = 1;
				
				platformL.transform.position += -mod;
				platformR.transform.position += mod;
				
					
			}
		}
		else
		{
			if(platformR.transform.position.y >= stopper.transform.position.y)
			{
				Vector3 left = new Vector3(platformR.collider.bounds.min.x, platformR.collider.bounds.min.y-1);
				Vector3 right = new Vector3(platformR.collider.bounds.max.x, platformR.collider.bounds.min.y-1);
				
				if(Physics.Linecast(left, right, mask)) return;
				if(Physics.Raycast(left, -Vector3.up, 2, mask)) return;
				if(Physics.Raycast(right, -Vector3.up, 2, mask)) return;
				
				Vector3 mod = Time.deltaTime * (platformR.weight - platformL.weight) * 0.4f * Vector3.up;
				if(mod.y > 1) mod.y = 1;
				
				platformL.transform.position += mod;
				platformR.transform.position += -mod;
				
			}
		}
		
	}
}
