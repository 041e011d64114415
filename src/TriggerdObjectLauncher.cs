/*
 * When triggerTarget, which defaults to Max, enters this trigger, projectile gets launchVelocity
 * and optional spin about z. This object is then destroyed, so the launch happens once.
 */
using UnityEngine;

public class TriggerdObjectLauncher : MonoBehaviour {
	public GameObject projectile;
	public Vector3 launchVelocity = Vector3.zero;
	public bool addSpin;
	public float spinVelocity;
	public GameObject triggerTarget;

	// Use this for initialization
	void Start () {
		if (triggerTarget == null)
		{
			triggerTarget = GameHandler.instance.max;
		}

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == triggerTarget)
		{
			Launch();
		}

	}

	void Launch()
	{
		projectile.rigidbody.velocity = launchVelocity;
		if(addSpin)
		{
			projectile.rigidbody.angularVelocity = Vector3.forward * spinVelocity;
		}

		Destroy(gameObject);
	}
}
