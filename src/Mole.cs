/*
 * Moves a mole up or down at 30 units per second until it is more than 4 units from its starting
 * height, and reports hits and misses to the WackAMoleGimick on myParent. ActivateMe starts an
 * upward move and schedules TimedDeactivation after wakeTime. DeactivateMe starts the downward
 * move and counts a miss unless the mole was hit. A drawing collider whose mass times speed
 * exceeds force destroys the mole as a hit, and a weaker strike sends it down.
 */
using UnityEngine;

public class Mole : MonoBehaviour {
	private WackAMoleGimick script;
	public GameObject myParent;
	private bool imHit;
	private Vector3 movingVector = new Vector3(0, 1, 0);
	private bool goingUp = false;
	private bool goingDown = false;
	public float startPosition;
	private int moleSpeed = 30;
	public bool waitingForDeactivation;
	public GameObject deathParticles;
	public float force = 5000;
	public float wakeTime = 1;
	public bool imActive = true;

	// Use this for initialization
	void Awake () {
		startPosition = transform.position.y;
		script = (WackAMoleGimick)myParent.GetComponent(typeof(WackAMoleGimick));
		// Because imActive starts true and imHit false, this first call starts the mole moving
		// down and reports one miss.
		DeactivateMe();
	}
	
	// Update is called once per frame
	void Update () {
		if (moleSpeed != 0)
		{
			movingVector.y = Time.deltaTime * moleSpeed;
			transform.position += movingVector;
			if (Mathf.Abs(transform.position.y - startPosition) > 4)
			{
				moleSpeed = 0;
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if(LayerMask.LayerToName(col.gameObject.layer) == "DrawingColliders")
		{
			float checkForce = col.attachedRigidbody.mass * col.attachedRigidbody.velocity.magnitude;
			if (checkForce > force && !imHit)
			{
				script.MoleHit();
				imHit = true;
				Instantiate(deathParticles, transform.position, Quaternion.AngleAxis(180,Vector3.up));
				Destroy(gameObject);
			}
			else
			{
				DeactivateMe();
			}
		}
	}

	public void ActivateMe()
	{

		// This blocks re-activation until the scheduled TimedDeactivation has run.
		if (waitingForDeactivation)
		{
			return;
		}
		Tools.Invoke("TimedDeactivation", wakeTime, gameObject);
		waitingForDeactivation = true;
		imHit = false;
		moleSpeed = 30;
		imActive = true;
		imHit = false;
		if (transform.position.y < (startPosition - 4))
		{
			transform.position = new Vector3(transform.position.x, startPosition - 4, 0);
		}

	}
	public void DeactivateMe()
	{

		if (imActive)
		{
			moleSpeed = -30;

		}
		imActive = false;
	
		if (!imHit)
		{
			script.MoleMissed();
		}
		if (transform.position.y > (startPosition + 4))
		{
			transform.position = new Vector3(transform.position.x, startPosition + 4, 0);
		}
	}

	void TimedDeactivation()
	{
		waitingForDeactivation = false;
		DeactivateMe();
	}
}
