/*
 * While the player is inside this trigger, spawns a particle object at the center of the activity
 * area's bounds. The first spawn comes after 50 frames and later ones after a random count.
 */
using UnityEngine;

public class WindEffect : MonoBehaviour 
{	
	public GameObject particle;
	private int counter = 0;
	private int countTo = 50;
	private bool insideTrigger = false;
	private ActivityArea activityArea;
	// Use this for initialization
	void Start () 
	{
		activityArea = GameHandler.instance.activityArea;
	}
	
	void OnTriggerEnter (Collider collider) 
	{
		if (collider.gameObject == GameHandler.instance.max)
		{
			insideTrigger = true;
		}
	}

	void OnTriggerExit (Collider collider) 
	{
		if (collider.gameObject == GameHandler.instance.max)
		{
			insideTrigger = false;
		}
	}


	void Update () 
	{
		if (insideTrigger == true)
		{
			counter++;
			if (counter >= countTo)
			{
				GameObject newParticle = GameObject.Instantiate(particle) as GameObject;
				newParticle.transform.position = activityArea.bounds.center;
				counter = 0;
				// Random.Range with ints excludes the upper bound, giving 0 to 199 frames, and a
				// count of 0 spawns on the very next frame.
				countTo = Random.Range(0, 200);
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "WindIcon.tif");
	}
}
