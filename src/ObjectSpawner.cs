using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns copies of a prefab on a fixed-step timer, with a listener message and particles sent
/// ahead of each spawn.
/// </summary>
public class ObjectSpawner : MonoBehaviour {
	
	public GameObject spawnObject;
	private GameObject spawnedObject;
	private List<GameObject> spawnedObjects;
	
	/// <summary>
	/// 0 means unlimited spawns.
	/// </summary>
	public int numberOfSpawns = 1;
	/// <summary>
	/// Counted in FixedUpdate steps, not seconds.
	/// </summary>
	public int spawnInterval = 200;
	
	public Vector3 spawnVelocity = Vector3.zero;
	
	public bool autoSpawn = false;
	
	public int counter = 0;
	public int numSpawned = 0;
	
	/// <summary>
	/// The message fires this many steps before the spawn; 0 sends it on the spawn step itself.
	/// </summary>
	public int offsetMessage = 0;
	public GameObject spawnListener;	// broadcast message (OnSpawn) to this GameObject every spawn interval
	
	public int offsetParticles = 0;
	public GameObject spawnParticles;	// instantiate this GameObject every spawn interval
	
	public AudioClip spawnSound;
	private Audio audioScript;
	
	public int maxActiveSpawnsRunning = 20;
	
	public void Start() {
		spawnedObjects = new List<GameObject>();
		
		audioScript = (Audio)GetComponent(typeof(Audio));
	}
	
	public void FixedUpdate() {
		// A paused game freezes the timer.
		if (Time.timeScale == 0) {
        	return;
		}

		if (autoSpawn) {
			// Send message only at counter - offset time
			if (spawnListener != null) {
				// This is exact equality, so an offset larger than the interval never triggers.
				if (counter + offsetMessage == spawnInterval) {
					spawnListener.SendMessage("OnSpawn", null,  SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (spawnParticles != null) {
				if (counter + offsetParticles == spawnInterval) {
                    // Create spawn particles.
					if (spawnParticles != null) {
						Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
					}
					
					// Start rumble sound for a while before spawn.
					if (audioScript != null) { 
						audioScript.PlaySound();
					}
				}
			}
			
			if (counter >= spawnInterval) {
				// Spawn phase.
							
				// Stop rumble sound on spawn.
				if (audioScript != null) {
					audioScript.StopSound();
				}
				
                // Play instant spawn sound as well.
				if (spawnSound != null) {
					Tools.MakeSoundObject(gameObject, transform.position, spawnSound, 150);
				}

                // Spawn object.
				Spawn();
				// The counter resets only after a spawn and stops rising once the limit is
				// reached, so spawning then ends.
				counter = 0;
			}
			else if (numSpawned < numberOfSpawns || numberOfSpawns == 0) {
                // Keep counting as long there should be more spawns.
				counter++;
			}
		}
	}
	
	public void OnDrawGizmos() {	
        Gizmos.DrawIcon(transform.position, "Plus Icon.tif");
    }
	
	public void Spawn() {
		if (numSpawned < numberOfSpawns || numberOfSpawns == 0) {
            // Spawn single object.
			spawnedObject = (GameObject) Instantiate(spawnObject, gameObject.transform.position, gameObject.transform.rotation);
			if (spawnedObject.rigidbody != null) {
				spawnedObject.rigidbody.velocity = spawnVelocity;
			}

			// Once the count reaches the cap, the oldest object is removed before this one is
			// counted; removed objects still count towards numberOfSpawns.
			if(numSpawned >= maxActiveSpawnsRunning) {
				KillFirstSpawned();
			}

			numSpawned++;
			
			spawnedObjects.Add(spawnedObject);	
		}
	}
	
	/// <summary>
	/// Bypasses both the spawn limit and the active cap.
	/// </summary>
	public void Spawn(GameObject _spawnObject) {
		
		spawnedObject = (GameObject) Instantiate(_spawnObject, gameObject.transform.position, gameObject.transform.rotation);
		if (spawnedObject.rigidbody != null) {
			spawnedObject.rigidbody.velocity = spawnVelocity;
		}
		numSpawned++;
		spawnedObjects.Add(spawnedObject);	
	}
	
	/// <summary>
	/// Asks every spawned object to destroy itself through OnDeath and resets the count, which lets
	/// the timer spawn again.
	/// </summary>
	public void KillSpawnedObjects() {
		Debug.Log("KillSpawnedObjects");
		
		for(int i=0; i<spawnedObjects.Count; i++) {
			
			GameObject _spawnedObject = spawnedObjects[i];
			
			if (_spawnedObject != null) {
                // Send Particles.
				if (spawnParticles != null) {
					Instantiate(spawnParticles, _spawnedObject.transform.position, gameObject.transform.rotation);
				}
                
                // Send message to spawned object to self destroy.
				_spawnedObject.SendMessage("OnDeath", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		spawnedObjects.Clear();
		numSpawned = 0;
	}
	
	public void KillFirstSpawned() {
		Debug.Log ("KillFirstSpawned");
		
		// Throws on an empty list, so callers need at least one tracked spawn.
		GameObject _spawnedObject = spawnedObjects[0];
		
		if (_spawnedObject != null) {
            // Send Particle.
		    if (spawnParticles != null) {
			    Instantiate (spawnParticles, _spawnedObject.transform.position, gameObject.transform.rotation);
		    }
            
            // Send message to spawned object to self destroy.	
		    _spawnedObject.SendMessage("OnDeath", null, SendMessageOptions.DontRequireReceiver);	
		    spawnedObjects.Remove(_spawnedObject);
		}
		else {
			spawnedObjects.RemoveAt(0);
		}
	}
}
