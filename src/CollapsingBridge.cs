/*
 * Drops the object away once GameHandler.instance.max touches it. After delay, WaitAndExecute
 * removes the collider and sets executing, and from then on Update slides the object down 30 units
 * per second with a small random spin. If autoDestruct is set, the object is destroyed
 * destructDelay seconds after that. Both delays pass through Tools.Invoke by method name.
 */
using UnityEngine;

public class CollapsingBridge : MonoBehaviour
{

	public float delay = 0.5f;
	bool triggered;
	public GameObject[] informArr;
	public bool autoDestruct = true;
	public float destructDelay = 0.8f;//Longer Than Execute Delay By Default
	bool executing;
	public bool sendMessageToParent;
	public bool oneTimer = true;

	public void OnCollisionEnter (Collision col)
	{
		if (col.gameObject == GameHandler.instance.max && triggered == false) {
			Init ();
		}
	}


	void Init ()
	{
		// With oneTimer off, each new hit queues another WaitAndExecute.
		if(oneTimer){
			triggered = true;
		}

		Tools.Invoke ("WaitAndExecute", delay, gameObject, false);

		if(sendMessageToParent){
			// Needs a parent object, because transform.parent is used without a check.
			transform.parent.gameObject.SendMessage("ChildTurningNonKinematic",SendMessageOptions.DontRequireReceiver);
		}

	}

	void OnDisable ()
	{
		StopAllCoroutines ();
	}

	public void Update ()
	{
		if (!executing)
			return;
		
		if (Time.timeScale == 0)
			return;
		
		transform.position -= 30 * Time.deltaTime * Vector3.up;
		transform.RotateAroundLocal (Vector3.forward, Random.RandomRange (0.0f, 0.1f) * Time.deltaTime * 30);
	}
	public void WaitAndExecute ()
	{
		executing = true;
		// Removing the collider lets the falling piece pass through everything and ends further
		// OnCollisionEnter calls.
		Destroy (collider);

		if (autoDestruct)
			Tools.Invoke ("WaitAndDestroy", destructDelay, gameObject, false);

	}
	public void WaitAndDestroy ()
	{
		Destroy (gameObject);
	}
}
