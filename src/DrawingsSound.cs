/*
 * Plays impact and fall sounds for a physics drawing. OnCollisionEnter only records a hard hit,
 * with its position and the struck surface's walkSound. The next Update stops any fall sound and
 * plays the hard-hit clip, then the surface clip, at that point. Update also starts the child
 * source's fall sound when downward speed passes 35, and stops it once vertical velocity rises
 * above -1.
 */
using UnityEngine;
using System;

public class DrawingsSound : MonoBehaviour {
	[NonSerialized]
	public bool ignoreSound = false;

	public int minImpactVel = 2;
	private float vol = 1f;

	public int hardHitVel = 20;
	public int colissionVelDivider = 100;
		
	private bool hit = false;
	private float rndPitch = 1.0f;
	private int extremeFall = -25;
	private Vector3 colPos;

	private AudioClip clip;
	private AudioClip surfaceHitClip;
	private bool playFallSound = false;
	private Pen thePen;

	private AudioClip fallSound;
	private AudioClip hardHit;

	private float hitVel = 0;

	private AudioSource fallSoundHolder;

	public float rollOffVal = 0.02f;
	public bool dynamicVol = true;
	public float maxVol= 1.0f;

	void Awake () {

	}
	
	void Start () {
		fallSoundHolder = (AudioSource)GetComponentInChildren(typeof(AudioSource));
		thePen = GameHandler.instance.penScript;

		if (GameHandler.instance != null) {
			ignoreSound = GameHandler.instance.disableSoundsOnDrawings;
		}

		fallSound = thePen.drawingAttributes.fallSound;
		hardHit = thePen.drawingAttributes.hardHit;
	}

	void Update () {
		if(ignoreSound) return;

		if(hit) {
			if(playFallSound) {
				fallSoundHolder.Stop();
				playFallSound = false;
			}
			// A NaN contact point ends this frame with hit still set, so the same hit is tried
			// again next frame.
			if(float.IsNaN(colPos.x)){
				return;
			}
			try {
				AudioSource.PlayClipAtPoint(hardHit , colPos, 1.0F);
			} catch (System.DivideByZeroException) {
				Debug.Log("DivideByZeroException");
			}
			if(surfaceHitClip != null) {
				if(float.IsNaN(colPos.x)){
					return;
				}
				try {
					AudioSource.PlayClipAtPoint(surfaceHitClip , colPos, 1.0F);
				} catch (System.DivideByZeroException) {
					Debug.Log("DivideByZeroException");
				}
			}
			hit = false;
		}

		if(fallSoundHolder 
		&& fallSoundHolder.clip
		&& rigidbody 
		&& thePen.drawingAttributes.fallSound) {
			// Starting below -35 and stopping above -1 keeps the sound from toggling around a
			// single threshold.
			if(rigidbody.velocity.y < -35 && !fallSoundHolder.isPlaying && !playFallSound){
				fallSoundHolder.Play();
				playFallSound = true;
			}
		}

		
		if(fallSoundHolder 
		&& fallSoundHolder.clip
		&& rigidbody) {
			if(rigidbody.velocity.y > -1 && playFallSound){
				fallSoundHolder.Stop();
				playFallSound = false;
			}
		}
	}

	void OnCollisionEnter(Collision collision) 
    {
		if(ignoreSound) return;

		if(hardHit != null) {
			// Only hits faster than hardHitVel count. hitVel maps speeds 0 to 150 onto 0 to 1, so
			// 30 gives 0.2.
			if(collision.relativeVelocity.magnitude > hardHitVel) {
				hit = true;
				hitVel = collision.relativeVelocity.magnitude / 150;
				hitVel = Mathf.Clamp(hitVel ,0 ,1);
				
				colPos = collision.contacts[0].point;
				Transform t = collision.transform;
            
				ObjectAttributes hitAttributes = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
				t = t.parent;
            
				// Walks up from the struck transform to the nearest ancestor that carries
				// ObjectAttributes.
				while (hitAttributes == null && t != null) {
					hitAttributes = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
					t = t.parent;
				}
            
				if (hitAttributes != null && hitAttributes.walkSound != null) {
					// surfaceHitClip is kept from an earlier hit if the new target has no walkSound.
					surfaceHitClip = hitAttributes.walkSound;
				}
			}
		}
    }
}
