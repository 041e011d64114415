/*
 * Each physics step maps the z angular speed to the required AudioSource: volume is |z| / maxSpeed
 * clamped to 0–1, pitch is 0.5 plus |z| / (maxSpeed / 2) clamped, so 0.5–1.5.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RotatingObjectSound : MonoBehaviour {
	
	public float maxSpeed;
	
	public bool debug;
	float oldMaxRot;
	// Update is called once per frame
	void FixedUpdate () {
		
		if(debug)
		{
			if(transform.rigidbody.angularVelocity.z > oldMaxRot)
			{
				oldMaxRot = transform.rigidbody.angularVelocity.z;
			}
		}
		
		audio.volume = Mathf.Clamp01(Mathf.Abs(transform.rigidbody.angularVelocity.z / maxSpeed));
		audio.pitch = Mathf.Clamp01(Mathf.Abs(transform.rigidbody.angularVelocity.z / (maxSpeed / 2))) + 0.5f;
	}
}
