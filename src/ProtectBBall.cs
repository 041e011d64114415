/*
 * Keeps the ball inside this object's collider: on each frame that the ball's bounds stop
 * overlapping it, the ball is moved back to its start position and stopped, and spawn particles
 * appear there.
 */
using UnityEngine;

public class ProtectBBall : MonoBehaviour 
{
	public GameObject ball;
	
	public Vector3 origPos;
	public GameObject spawnParticles;
	// Use this for initialization
	void Start () 
	{
		origPos = ball.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ball == null)
		{
			Destroy(this);
			return;
			
		}
		
		if (!Tools.BoundsIntersect(ball.collider.bounds, collider.bounds))
		{
			ball.transform.position = origPos;
			ball.rigidbody.velocity = Vector3.zero;	
			Instantiate(spawnParticles, origPos, Quaternion.AngleAxis(180, Vector3.forward));
			
		}
	}
	

}
