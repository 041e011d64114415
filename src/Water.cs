using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls three layered water textures and switches rigidbodies between floating and sinking
/// behaviour while they touch this trigger.
/// </summary>
public class Water : MonoBehaviour {

	public GameObject particleSplash;
	public float direction;

	private Vector3 upperLeft;
	private Vector3 upperRight;
	
	private float upDrift = 0.7f;

	public float wavespeed_front;
	public float wavespeed_back;
	public float wavespeed_third;

	public Renderer theRenderer;
    private Vector2 offset_front;
	private Vector2 offset_back;
	private Vector2 offset_third;

	private Vector2 offset_front_move;
	private Vector2 offset_back_move;
	private Vector2 offset_third_move;
	
	private ArrayList objsInWater;

    void Start() {
		// Building array of game objects inside the water.
        objsInWater = new ArrayList();

        // Setting movement speeds depending on inputs wavespeed and direction.
        offset_front_move = new Vector2((direction + wavespeed_front) / -2000.0f, 0);
        // Each layer scrolls at (direction + its own speed) / -2000 UV units per second, e.g.
        // direction 10 and speed 30 give -0.02.
        offset_back_move = new Vector2((direction + wavespeed_back) / -2000.0f, 0);
        offset_third_move = new Vector2((direction + wavespeed_third) / -2000.0f, 0);

        // The surface line comes from the collider's top edge, scaled and rotated into world
        // space, and is measured once, so moving the water later leaves it stale.
        BoxCollider coll = (BoxCollider) collider;

        upperLeft = coll.transform.position + coll.transform.rotation * new Vector3(-coll.size.x * coll.transform.lossyScale.x / 2,
            coll.size.y * coll.transform.lossyScale.y / 2);
        upperRight = coll.transform.position + coll.transform.rotation * new Vector3(coll.size.x * coll.transform.lossyScale.x / 2,
            coll.size.y * coll.transform.lossyScale.y / 2);

        if (theRenderer == null)
			theRenderer = renderer;

		// Store initial offset for later use in OnWillRenderObject().
		offset_front = theRenderer.materials[0].GetTextureOffset("_MainTex");
		offset_back = theRenderer.materials[1].GetTextureOffset("_MainTex");
		offset_third = theRenderer.materials[2].GetTextureOffset("_MainTex");
    }

    // Make objects entering the water emit appropriate particles and adjust their physics to water conditions.
    public void OnTriggerEnter(Collider victim) {
        // Kinematic and static colliders are ignored, so they never enter the tracked list.
        if (victim.attachedRigidbody != null && victim.attachedRigidbody.isKinematic == false) {

            if (particleSplash != null) {

                // Create particles.
                ParticleEmitter partEmitter = (ParticleEmitter) particleSplash.GetComponent(typeof(ParticleEmitter));
                // The splash spawns 10 units below the object's centre, with z forced to 0.
                Vector3 partPos = new Vector3(victim.gameObject.transform.position.x, victim.gameObject.transform.position.y - 10, 0);
						
                // Emission scales with impact speed, e.g. speed 25 gives 10 particles fired upward
                // at 20.
                int emitAmt = (int)(victim.attachedRigidbody.velocity.magnitude * 0.4f);

				// Scale emission to velocity.
                partEmitter.maxEmission = emitAmt;
                partEmitter.minEmission = emitAmt;
                partEmitter.localVelocity = new Vector3(0, emitAmt * 2);
                Instantiate(particleSplash, partPos, Quaternion.identity);
            }

            // Make sure object is stored in list and adhere adequate physics behavior. 
            objsInWater.Add(victim.attachedRigidbody.gameObject);
			// The list can hold duplicates when one rigidbody has several colliders, and each exit
			// removes only one entry.
			FloatOnWater theObj = (FloatOnWater) victim.attachedRigidbody.gameObject.GetComponent(typeof(FloatOnWater));
            
			if (theObj != null) {
                // FloatOnWater scripted objects are the type that float up and down on the water.
				theObj.rigidbody.angularDrag = 0.5f; 
				theObj.rigidbody.drag = 2;
				// Four times the original mass plus extra drag makes the object settle instead of
				// bobbing freely.
				theObj.rigidbody.mass = theObj.origMass * 4;
				
				// OnTriggerStay and the exit and disable resets write to this ConstantForce, so it
				// has to exist before them.
				if (theObj.rigidbody.rigidbody.constantForce == null)
				   theObj.gameObject.AddComponent(typeof(ConstantForce));
						        
            }
			else {
                // Drawings scripted objects are the type that floats in the water.
				victim.attachedRigidbody.rigidbody.drag = 5.0f;
			}
        }
    }

    /// <summary>
    /// Undoes the changes from OnTriggerEnter, restoring the values FloatOnWater stored.
    /// </summary>
    public void OnTriggerExit(Collider victim) {
        if (victim.attachedRigidbody.rigidbody != null && victim.attachedRigidbody.isKinematic == false) {

			objsInWater.Remove(victim.attachedRigidbody.gameObject);
			FloatOnWater theObj = (FloatOnWater) victim.attachedRigidbody.gameObject.GetComponent(typeof(FloatOnWater));

			if (theObj != null) {
                // FloatOnWater scripted objects are the type that float up and down on the water.                
				theObj.rigidbody.angularDrag = theObj.origAngularDrag;
				theObj.rigidbody.mass = theObj.origMass;
				theObj.rigidbody.drag = theObj.origDrag;				
				// The lift force is zeroed rather than removed, so the component stays for the
				// next entry.
				theObj.rigidbody.rigidbody.constantForce.force = new Vector3(0, 0, 0);
			}
			else if (victim.attachedRigidbody.gameObject.GetComponent(typeof(Drawing)) != null) {
                // Drawings scripted objects are the type that floats in the water.	
				victim.attachedRigidbody.drag = 0;
			}
        }
	}

	//This function is called when the object becomes disabled or inactive.
    public void OnDisable() {
		// In the editor outside play mode there are no tracked objects to restore.
		if (!Application.isPlaying) {
			return;
		}

		if (objsInWater == null) {
            return; // sometimes if disabled in the Start() function, objsInWater does not exist
		}

        // This will initialize all objects in the water to adhere to adequate behavior upon disabling.
        for (int i = 0; i < objsInWater.Count; i++) {
           GameObject obj = (GameObject) objsInWater[i];

            // Entries can be destroyed objects, which compare equal to null.
            if (obj != null) {
				FloatOnWater theObj = (FloatOnWater) obj.GetComponent(typeof(FloatOnWater));

				if (theObj != null) {
                    // FloatOnWater scripted objects are the type that float up and down on the water.   
					theObj.rigidbody.angularDrag = theObj.origAngularDrag;
					theObj.rigidbody.mass = theObj.origMass;
					theObj.rigidbody.drag = theObj.origDrag;				
					theObj.rigidbody.rigidbody.constantForce.force = new Vector3(0, 0, 0);
				}
				else if (obj.GetComponent(typeof(Drawing)) != null) {
                    // Drawings scripted objects are the type that floats in the water.	
					obj.rigidbody.drag = 0;
				}
			}
		}

		objsInWater.Clear();
		objsInWater = new ArrayList();
		
	}

	//This function is called every fixed framerate frame for each collider touching the trigger.
    public void OnTriggerStay(Collider victim) {

        // Only FloatOnWater objects get lift, and only while they are not moving up faster than a
        // quarter of gravity's magnitude.
        if (victim.rigidbody != null && victim.rigidbody.isKinematic == false && victim.rigidbody.gameObject.GetComponent(typeof(FloatOnWater))) {

            if (victim.rigidbody.velocity.y < -Physics.gravity.y / 4.0f) {
                // Positive when the rigidbody is below the surface line.
                float depthModifier = upperLeft.y - victim.rigidbody.position.y;

                if (victim.rigidbody.drag != 2) {
                    victim.rigidbody.angularDrag = 0.5f;
                    victim.rigidbody.drag = 2;
                }

                // At or above the surface no force is set, so the previous force stays in place.
                if (depthModifier <= 0) { 
                    return;
                }
				// Shallower than 2.5 units the object only drifts sideways, and deeper it is also
				// pushed up with 280 times its mass.
				if (depthModifier < 2.5f) {
                    victim.rigidbody.constantForce.force = new Vector3(victim.rigidbody.mass * direction * 0.1f, 0, 0); ;  // slow movement
                } else {
                    victim.rigidbody.constantForce.force = new Vector3(victim.rigidbody.mass * direction * 0.1f, victim.rigidbody.mass * 280, 0); ;  // slow movement followed by upwards thrust
                }
            }   
        }
    }

    public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
        Gizmos.DrawLine(upperLeft + Vector3.up, upperRight + Vector3.up);
    }
	
	// This function is called for each camera if the object is visible.
	public void OnWillRenderObject() {
		// A paused game stops the scroll.
		if (Time.timeScale == 0) {
        	return;
		}

        // Update scroll offset by adding a little bit more offset on each update.
        offset_front += offset_front_move * Time.deltaTime;
        offset_back += offset_back_move * Time.deltaTime;
        offset_third += offset_third_move * Time.deltaTime;

		// Outside play mode the shared materials are edited, which avoids creating per-object
		// material copies in the editor.
		if (!Application.isPlaying) { // for editor movement
			theRenderer.sharedMaterials[0].SetTextureOffset("_MainTex", offset_front);
			theRenderer.sharedMaterials[1].SetTextureOffset("_MainTex", offset_back);
			theRenderer.sharedMaterials[2].SetTextureOffset("_MainTex", offset_third);
		}
		else { // for game movement
			theRenderer.materials[0].SetTextureOffset("_MainTex", offset_front);	
			theRenderer.materials[1].SetTextureOffset("_MainTex", offset_back);	
			theRenderer.materials[2].SetTextureOffset("_MainTex", offset_third);	
		}
	}
}
