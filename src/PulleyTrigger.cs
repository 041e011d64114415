/*
 * Estimates the load on a platform each physics step as its own rigidbody mass plus the mass of
 * each distinct rigidbody found by upward rays and rightward sweeps above its collider. weight
 * then moves 5 per step toward that total, and Pulley reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PulleyTrigger : MonoBehaviour {
	
	public float weight = 0;
	
	float lastWeight;
	float newWeight;
	
	int numRays = 10;
	
	/// <summary>
	/// Rebuilt every step so each body's mass is added once per step.
	/// </summary>
	List<Rigidbody> usedBodies = new List<Rigidbody>();
	
	public void FixedUpdate () {
	
		newWeight = rigidbody.mass;
		usedBodies = new List<Rigidbody>();
			
		Vector3 start = new Vector3(collider.bounds.min.x, collider.bounds.max.y);
		Vector3 end = new Vector3(collider.bounds.max.x, collider.bounds.max.y);
		Vector3 mid = new Vector3(collider.bounds.center.x, collider.bounds.max.y);
		
		RaycastHit hit = new RaycastHit();
		
		Ray ray = new Ray(start, Vector3.up);
		
		for(int i=0;i<numRays;i++)
		{
			// Each column casts two units up from points one unit apart, starting one unit below
			// the top, and stops at the first cast that hits nothing.
			ray = new Ray(start + Vector3.down + i*Vector3.up, Vector3.up);
			
			if(Physics.Raycast(ray, out hit, 2))
			{
				if(hit.collider.attachedRigidbody && !usedBodies.Contains(hit.collider.attachedRigidbody))
				{
					usedBodies.Add(hit.collider.attachedRigidbody);
					newWeight += hit.collider.attachedRigidbody.mass; 
				}
			
			}
			else
			{
				break;
			}
		}
		
		for(int i=0;i<numRays;i++)
		{
			ray = new Ray(mid + Vector3.down + i*Vector3.up, Vector3.up);
			
			if(Physics.Raycast(ray, out hit, 2))
			{
				if(hit.collider.attachedRigidbody && !usedBodies.Contains(hit.collider.attachedRigidbody))
				{
					usedBodies.Add(hit.collider.attachedRigidbody);
					newWeight += hit.collider.attachedRigidbody.mass; 
				}
			
			}
			else
			{
				break;
			}
		}
		
		for(int i=0;i<numRays;i++)
		{
			ray = new Ray(end + Vector3.down + i*Vector3.up, Vector3.up);
			
			if(Physics.Raycast(ray, out hit, 2))
			{
				if(hit.collider.attachedRigidbody && !usedBodies.Contains(hit.collider.attachedRigidbody))
				{
					usedBodies.Add(hit.collider.attachedRigidbody);
					newWeight += hit.collider.attachedRigidbody.mass; 
				}
			
			}
			else
			{
				break;
			}
		}
		
		start += 0.5f * Vector3.up;
		end += 0.5f * Vector3.up;
		
		
		if(Physics.Linecast(end, start, out hit) && hit.collider.attachedRigidbody && !usedBodies.Contains(hit.collider.attachedRigidbody))
		{
			usedBodies.Add(hit.collider.attachedRigidbody);
			newWeight += hit.collider.attachedRigidbody.mass; 
		}
		
		RaycastHit[] hits = null;
		
		// Rightward rows start half a unit above the top and rise one unit each, up to ten, ending
		// at the first empty row.
		for(int i=0;i<numRays;i++)
		{
			ray = new Ray(start, Vector3.right);
			hits = Physics.RaycastAll(ray, collider.bounds.size.x);
			
			if(hits != null && hits.Length > 0)
			{
				for(int j=0;j<hits.Length;j++)
				{
					if(hits[j].collider.attachedRigidbody && !usedBodies.Contains(hits[j].collider.attachedRigidbody))
					{
						usedBodies.Add(hits[j].collider.attachedRigidbody);
						newWeight += hits[j].collider.attachedRigidbody.mass;
					}
				}
			}
			else
			{
				break;
			}
			
			start += 1 * Vector3.up;
			end += 1 * Vector3.up;
		}
		
		// With weight 0 and newWeight 12, weight goes 5, 10, 15, then alternates between 10 and 15
		// because the step is fixed.
		if(weight < newWeight)
			weight += 5;
		else if(newWeight < weight)
			weight -= 5;
		
		lastWeight = newWeight;
		
	}
	
}
