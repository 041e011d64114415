/*
 * Moves a lightning projectile fired from a nozzle. Fire places it, sets its velocity, collects
 * its LightningRenderer children, plays the fire sound and runs one step at once. Each LateUpdate
 * grows the beam up to length, then advances it. Every hit frame sends OnDeath to the struck
 * collider, deletes struck drawings and shortens length. The lightning endpoints are then updated.
 * Deactivate destroys the object.
 */
using UnityEngine;

public class MechaAmmo : MonoBehaviour {
	private LightningRenderer[] gfx;

	Vector3 velocity;
	float length;
	float maxTravelDistance;
	float travelDistance;
		
	Transform nozzle;
	
	public LayerMask layerObstacles;
	
	RaycastHit laserHit;

	bool _isActive = false;
	public bool isActive { get { return _isActive; } }
	
	public AudioClip fireSound;
	public AudioClip impactSound;
	
	public void Fire(float speed, float length, float maxTravelDistance, Transform nozzle) {
		velocity = speed * nozzle.right;
		this.length = length;
		this.maxTravelDistance = maxTravelDistance;
		this.nozzle = nozzle;
		
		transform.position = nozzle.position;
        transform.rotation = nozzle.rotation;
		
		travelDistance = 0;
		
		gameObject.SetActiveRecursively(true);
		_isActive = true;
		gfx = gameObject.GetComponentsInChildren<LightningRenderer>();
		for (int i = 0; i < gfx.Length; i++){
			// Collapses each line to the muzzle so nothing stale draws before the first step.
			gfx[i].positions = new Vector3[]{transform.position, transform.position};
		}
		if (fireSound != null){
			Tools.PlaySoundEffectAt(fireSound, transform.position);
		}
		// Runs a step at once so the first segment and hit test happen in the firing frame.
		LateUpdate();
	}
	
	void LateUpdate() {
		if (!isActive) { return; }
		
		// Check for cease-fire
		if (velocity.sqrMagnitude == 0) {
			Deactivate();
			return;
		}
		
		// Store our old position
		Vector3 oldPos = transform.position;
		
		// Travel the expected distance during this update period
		transform.position += velocity * Time.deltaTime;
		
		// Extend the beam
		float travelDistanceThisFrame = (oldPos - transform.position).magnitude;
		travelDistance += travelDistanceThisFrame;
		// While the beam is shorter than length it stays put and only grows; with length 20 and 2
		// units per frame it holds for 10 frames.
		if (travelDistance < length) {
			transform.position = oldPos;
		}
		
		// Raycast between old position and new position -- if we hit something, we
		// collided with it for this frame, and this termination point is what we
		// should use
		float finalLength = Mathf.Min(travelDistance, length);
		// Casts from the old position along the beam length plus this frame's step; the positive
		// check skips a zero-length cast.
		if (finalLength + travelDistanceThisFrame > 0 && Physics.Raycast(oldPos, velocity, out laserHit, finalLength + travelDistanceThisFrame, layerObstacles)) {
			laserHit.collider.transform.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
			
			if (laserHit.collider.gameObject.layer == LayerMask.NameToLayer("DrawingColliders")){
				Drawing dr = (Drawing)Tools.GetComponentInParents(laserHit.collider.gameObject.transform, "Drawing");
				dr.Delete(true);
				Deactivate();
			}
			// Each hit frame costs one step of length; from 10 at 2 per frame, four hit frames
			// reach 2, which ends the beam.
			length -= travelDistanceThisFrame;
			if (length < 3){
				if (impactSound != null){Tools.PlaySoundEffectAt(impactSound, transform.position);}
				Deactivate();
			}
		}
		// The lightning is drawn 1.5 times finalLength ahead of the current position.
		Vector3 gfxScale = finalLength * velocity.normalized * 1.5f;
		for (int i = 0; i < gfx.Length; i++){
			gfx[i].positions[0] = transform.position;
			gfx[i].positions[1] = transform.position + gfxScale;
		}
		
		
		
		// Arc's over
		if (travelDistance > maxTravelDistance) {
			Deactivate();
			return;
		}
	}

	public void Deactivate() {
		Destroy(gameObject);
	}
}
