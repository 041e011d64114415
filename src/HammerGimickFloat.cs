using UnityEngine;

/// <summary>
/// Holds the counter weightless until pushed above startPos + 1, then lets it fall and freezes it
/// back below startPos.
/// </summary>
public class HammerGimickFloat : MonoBehaviour {
	private float startPos;
	private bool usingGrav;
	public GameObject bell;
	// Use this for initialization
	void Start () 
	{
		startPos = transform.position.y;
		rigidbody.useGravity = false;
		usingGrav = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//To stop over bounce and activation befor crossing frame (global reference of bell)
		if (transform.position.y > bell.transform.position.y)
		{	
			rigidbody.velocity = Vector3.zero;
		}

		//To stop bounceback after first time it falls through
		if (transform.position.y < startPos && usingGrav)
		{
			rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
 			rigidbody.useGravity = false;
			usingGrav = false;
		}
		//light up and start falling when Max is top of the ball
		if (transform.position.y > startPos + 1)
		{
			rigidbody.useGravity = true;
			usingGrav = true;
		}
	}
}
