/*
 * Runs a scripted ship sinking. When Max enters the trigger while the ship is afloat, the
 * monster's sequence begins and the camera turns to the cannonball. Tools.Invoke is then asked to
 * call FireCannon after 3 s, and FireCannon asks for SinkShip after 4 s. SinkShip plays a sound,
 * moves and shakes the camera, and sets isSinking. Update then turns the ship about z until it
 * reaches sinkRotation, and once the monster is gone it restores the pickups and destroys this
 * object.
 */
using UnityEngine;

public class ShipSinker : MonoBehaviour {

	public GameObject monster;
	public GameObject sinkingShip;
	public GameObject cannonBall;
	public GameObject watchSinkingShip;
	
	public AudioClip sinkingShipSound;
	
	public GameObject pickupHolder;
	CameraScroller cs;
	CameraTargetAttributes cta;
	
	public float sinkRotation;
	public float rotationTime ;
	
	bool isSinking;
	bool isAfloat = true;
	
	float rotatedUntilNow;
	float rotationSpeed;
	
	
	// Use this for initialization
	void Start () 
	{
		cs = GameHandler.instance.camScroller;
		cta = (CameraTargetAttributes) GetComponent(typeof(CameraTargetAttributes));
		// Degrees per second, for example a sinkRotation of 30 over a rotationTime of 3 gives 10.
		rotationSpeed =  sinkRotation/rotationTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isSinking)
		{
			// Absolute values let a negative sinkRotation tip the ship the other way.
			if(Mathf.Abs(rotatedUntilNow) < Mathf.Abs(sinkRotation))
			{
				Debug.Log("rotating ship");
				
				if(Time.timeScale == 0)
					return;
				
				sinkingShip.transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
				
				// Euler z reads 0..360, so values above 180 are mapped to negative: a tilt of -30
				// reads 330 and becomes -30, which lets the comparison above work in both
				// directions.
				rotatedUntilNow = sinkingShip.transform.eulerAngles.z;
		
				if(rotatedUntilNow > 180)
				{
					rotatedUntilNow -= 360;
				}
		
			}
			else
			{
				// While the monster exists, the camera is pointed at it again every frame and the
				// sinking does not finish.
				if(monster != null)
				{
					Debug.Log("monster not null");
					cs.SetTarget(monster.transform);
					cs.SetTargetAttributes(cta);
				}
				else
				{
					Debug.Log("rotating ship DONE");
					isSinking = false;
					isAfloat = false;
					
					// The camera's return to Max is asked for 0.8 s later, on the camera's own
					// object, because this object is destroyed next.
					Tools.Invoke("SetMaxAsTarget", 0.8f, cs.gameObject);
					
					pickupHolder.gameObject.SetActiveRecursively(true);
					
					Destroy(this.gameObject);
				}
			}
		}
	}
	
	public void LookAtCannonBall()
	{
		if(!cannonBall) return;
		
		Debug.Log("LookAtCannonBall");
		cs.SetTarget(cannonBall.transform);
		cs.SetTargetAttributes(cta);
		
		Tools.Invoke( "FireCannon", 3.0f, this.gameObject  );
	}

		
	public void FireCannon()
	{
		Debug.Log("FireCannon");
		cannonBall.active = true;
		Tools.Invoke( "SinkShip", 4.0f, this.gameObject  );
		// Pickups stay hidden from the shot until the sinking finishes.
		pickupHolder.gameObject.SetActiveRecursively(false);
	}		

		
	public void SinkShip()
	{
		Debug.Log("SinkShip");
		
		GameObject soundObject =  new GameObject("sinkingshipSound");
		soundObject.AddComponent(typeof(AudioSource));
		soundObject.audio.clip = sinkingShipSound;
		soundObject.audio.loop = false;
		soundObject.audio.Play();
		// The helper goes once its sound has played.
		Destroy(soundObject, sinkingShipSound != null ? sinkingShipSound.length : 0);
		
		cs.SetTarget(watchSinkingShip.transform);
		cs.SetTargetAttributes((CameraTargetAttributes) watchSinkingShip.GetComponent(typeof(CameraTargetAttributes)));
		
		isSinking = true;
		
		cs.ShakeCamera(2.0f, 1.0f);
	}		

	public void OnTriggerEnter(Collider col)
	{
		// Only the object held as Max by GameHandler starts the sequence, and only while isAfloat
		// is still true.
		if(col.gameObject == GameHandler.instance.max && isAfloat)
		{
			MonsterDummyScript s = (MonsterDummyScript) monster.GetComponent(typeof(MonsterDummyScript));
			s.BeginSequence();
			
			LookAtCannonBall();
		}
	}
}
