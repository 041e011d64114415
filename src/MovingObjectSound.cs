/*
 * Drives an object's movement sound from the speed of its rigidbody, or of AnotherRigidBody when
 * one is set, and plays impact sounds on hard collisions. While the game is not paused, Update
 * uses angular speed when isRotating is set and linear speed otherwise. Above minSpeed it requests
 * play through the Audio component and scales volume and, optionally, pitch. Below minSpeed it
 * stops the sound or switches to hoverSound.
 */
using UnityEngine;

public class MovingObjectSound : MonoBehaviour {
	public float maxVolume = 1f;
	public float minVolume = 0.5f;
	public float maxSpeed;
	public float minSpeed;
	public int minCrashVel = 100;
	public bool changePitch;
	public bool isRotating;
	public bool debug;
	public AudioClip moveSound;
	public AudioClip hoverSound;
	public AudioClip colissionSound;
	public Rigidbody AnotherRigidBody;
	Rigidbody moveBody;
	public GameObject particleSystem;
	Audio audioScript;

// Init
	void Start () {
		if(AnotherRigidBody == null){
			moveBody = gameObject.rigidbody;
		}else{
			moveBody = AnotherRigidBody;
		}
		
		if(audioScript == null){
			audioScript = (Audio) gameObject.GetComponent(typeof(Audio));
		}
	}

// Update
	void Update(){
		// Pause check
		if(Time.timeScale != 0){
			if(debug){
				if(isRotating){
					Debug.Log(rigidbody.angularVelocity.magnitude);
				}else{
					Debug.Log(gameObject.rigidbody.velocity.magnitude);
				}
			}
			if(isRotating){
				RotatingObject();
			}
			if(!isRotating){
				MovingObject();
			}
		}
	}
// If rotating controls play of sound according to certain velocities.
	void RotatingObject(){
		// If it has a higher value than minSpeed it will play if not already playing
		if(moveBody.angularVelocity.magnitude > minSpeed){
			if(!audio.isPlaying){
				audioScript.play = true;
			}
			if(changePitch){
				// Pitch runs from 0.6 to 1.6: with maxSpeed 10 and speed 10, 10/20 = 0.5 gives
				// 1.1.
				audio.pitch = 0.6f+Mathf.Abs(Mathf.Clamp(moveBody.angularVelocity.magnitude/(maxSpeed*2), 0, 1));
			}
			// With the default volumes 0.5 and 1 this runs from 0.5 to 1: speed 5 of maxSpeed 10
			// gives 0.5 + |0.5 * -0.5| = 0.75.
			audioScript.volume = minVolume + Mathf.Abs(Mathf.Clamp((moveBody.angularVelocity.magnitude/maxSpeed),0,1) * (minVolume-maxVolume));
		}
		// A speed exactly equal to minSpeed matches neither check and leaves the sound as it was.
		if(moveBody.angularVelocity.magnitude < minSpeed){
			audio.Stop();
			audioScript.play = false;
		}
	}
// Controlls the movingsounds.
	void MovingObject(){
		
		if(moveBody.velocity.magnitude > minSpeed){
			if(moveSound != null && audio.clip != moveSound){
				audio.clip = moveSound;
			}
			if(!audio.isPlaying){
				audioScript.play = true;
			}
			
			if(changePitch){
				audio.pitch = 0.6f+Mathf.Abs(Mathf.Clamp(moveBody.velocity.magnitude/(maxSpeed*2), 0, 1));
			}
			audioScript.volume = minVolume + Mathf.Abs(Mathf.Clamp((moveBody.velocity.magnitude/maxSpeed),0,1) * (minVolume-maxVolume));
		}
		if(moveBody.velocity.magnitude <minSpeed){
			// Below minSpeed, a hoverSound, when set, replaces the clip, so a still object keeps
			// sounding instead of falling silent.
			if(hoverSound != null){
				audio.clip = hoverSound;
				if(!audio.isPlaying){
				audioScript.play = true;
				}
			}else{
				audio.Stop();
				audioScript.play = false;
			}
		}
	}
	// Noise if it hits some object.
	void OnCollisionEnter(Collision other){
		if(colissionSound != null){
			// Only impacts whose summed impact force exceeds minCrashVel make noise. The surface's
			// walkSound, from the nearest ObjectAttributes up the parent chain, plays at the first
			// contact point with z set to 0, alongside colissionSound.
			if(other.impactForceSum.magnitude > minCrashVel){
				Transform t = other.transform;
				ObjectAttributes att = (ObjectAttributes) t.GetComponent(typeof(ObjectAttributes));
				t = t.parent;
				while(att == null && t != null){
					att = (ObjectAttributes) t.GetComponent(typeof(ObjectAttributes));
					t = t.parent;
				}
				if(att != null && att.walkSound != null){
					Tools.MakeSoundObject( new Vector3(other.contacts[0].point.x, other.contacts[0].point.y, 0), att.walkSound, 200);
				}
				
				
				Tools.MakeSoundObject(gameObject ,new Vector3(other.contacts[0].point.x, other.contacts[0].point.y, 0), colissionSound, 200);
			
			}
		}
	}
}
