/*
 * Launches this ball toward target whenever GameHandler.instance.max collides with it.
 */
using UnityEngine;

public class BBall : MonoBehaviour {
	
	public GameObject target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject == GameHandler.instance.max)
		{
			Vector3 distance = target.transform.position - transform.position;
			// X distance is clamped to ±30 and quartered, y to 0..30 and doubled, then both are
			// scaled by 5; distance (40, 10) gives velocity (37.5, 100).
			rigidbody.velocity = (1f/0.2f)*(new Vector3(Mathf.Clamp(distance.x, -30, 30)*(0.25f), Mathf.Clamp(distance.y, 0, 30)*2));
		}
	}
}
