/*
 * Sets the Audio component's volume from the rigidbody's speed each frame and plays crashSound at
 * this position on hitting crashTarget.
 */
using UnityEngine;

public class RollingObjectSound : MonoBehaviour {
	
	Audio audioscript;
	
	public AudioClip crashSound;
	
	public GameObject crashTarget;
	
	public float maxSpeed;
	public float minSpeed;
	float volVal;
	
	// Use this for initialization
	void Start () {
		audioscript = (Audio)transform.GetComponent(typeof(Audio));
		audioscript.autoPlay = true;
		
	}
	
	// Update is called once per frame
	void Update () {

		if(Mathf.Abs(rigidbody.angularVelocity.z) > minSpeed)
		{
			volVal = Mathf.Clamp01((Mathf.Abs(rigidbody.angularVelocity.z) - minSpeed) / maxSpeed);
		}
		else{
			volVal = 0;
		}
		
		if(Mathf.Abs(rigidbody.velocity.magnitude) > minSpeed)
		{
			// Volume is (speed − minSpeed) / maxSpeed clamped to 0–1; with minSpeed 1, maxSpeed 4
			// and speed 3 it is 0.5.
			volVal = Mathf.Clamp01((Mathf.Abs(rigidbody.velocity.magnitude) - minSpeed) / maxSpeed);
		}
		else{
			volVal = 0;
		}
		
		audioscript.volume = volVal;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject == crashTarget && crashSound != null)
		{
			Debug.Log("crash");
			AudioSource.PlayClipAtPoint(crashSound, transform.position);
		}

	}
}
