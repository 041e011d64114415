using UnityEngine;

/// <summary>
/// Pooled beam owned by LaserGun. It is reused whenever isActive is false.
/// </summary>
public class LaserAmmo : MonoBehaviour {
	public Transform laserGraphic;

	Vector3 velocity;
	float length;
	float maxTravelDistance;
	float travelDistance;
		
	Transform nozzle;
	
	public LayerMask layerObstacles;
	
	RaycastHit laserHit;

	bool _isActive = false;
	public bool isActive { get { return _isActive; } }
	
	public void Fire(float speed, float length, float maxTravelDistance, Transform nozzle) {
		// Moves along the nozzle's local right axis at speed units per second.
		velocity = speed * nozzle.right;
		this.length = length;
		this.maxTravelDistance = maxTravelDistance;
		this.nozzle = nozzle;
		
		transform.position = nozzle.position;
        transform.rotation = nozzle.rotation;
		
		travelDistance = 0;
		
		gameObject.SetActiveRecursively(true);
		_isActive = true;
		
		// Immediately check for intersections
		Update();
	}
	
	void Update() {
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
		float travelDistanceThisFrame = velocity.magnitude * Time.deltaTime;
		travelDistance += travelDistanceThisFrame;
		// The tail stays pinned to the nozzle until the beam reaches full length. Example: speed
		// 100 and length 20 pin it for 0.2 s.
		if (travelDistance < length) {
			transform.position = nozzle.position;
		}
		
		// Raycast between old position and new position -- if we hit something, we
		// collided with it for this frame, and this termination point is what we
		// should use
		if (Physics.Raycast(oldPos, velocity, out laserHit, length + Time.deltaTime * velocity.magnitude, layerObstacles)) {
			// Hits without a rigidbody, or with a kinematic one, end this update early. The beam
			// stays active and the graphic keeps its old scale.
			if (!laserHit.collider.attachedRigidbody || laserHit.collider.attachedRigidbody && laserHit.collider.attachedRigidbody.isKinematic){
				return;
			}
			laserHit.collider.transform.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
			
			// A hit on the DrawingColliders layer deletes the owning Drawing.
			if (laserHit.collider.gameObject.layer == LayerMask.NameToLayer("DrawingColliders")){
				Drawing dr = (Drawing)Tools.GetComponentInParents(laserHit.collider.gameObject.transform, "Drawing");
				dr.Delete(true);
			}
			

			Deactivate();
		}
		
		// Set the length of the beam (divide by 2 because the scale is from -0.5f to 0.5f)
		float finalLength = Mathf.Min(travelDistance, length);
		laserGraphic.localScale = new Vector3(finalLength * 0.5f, laserGraphic.localScale.y, 1.0f);
		// Centring the graphic at half length makes it start at the transform origin.
		laserGraphic.localPosition = Vector3.right * (finalLength * 0.5f);
		
		// Arc's over
		if (travelDistance > maxTravelDistance) {
			Deactivate();
			return;
		}
	}

	/// <summary>
	/// Only hides the object, so it stays in the gun's pool.
	/// </summary>
	public void Deactivate() {
		_isActive = false;
		gameObject.SetActiveRecursively(false);
	}
}
