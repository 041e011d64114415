/*
 * Spawns copies of spawnObject at this transform with spawnVelocity, either on demand or, with
 * autoSpawn, once per spawnInterval physics steps. Before each automatic spawn it can notify
 * spawnListener and play particles and a sound at set step offsets. Spawned objects are tracked so
 * KillSpawnedObjects can send them OnDeath and reset the count.
 */
using UnityEngine;
using System.Collections;

public class TennisBallLauncher : MonoBehaviour {
	
	public int numberOfSpawns = 1;
	public int spawnInterval = 200;
	public GameObject spawnObject;
	public Vector3 spawnVelocity = Vector3.zero;
	
	GameObject spawnedObject;
	ArrayList spawnedObjects;
	public int maxActiveSpawnsRunning = 20;
	
	public bool autoSpawn;
	public int counter;
	public int numSpawned;
	public int offsetMessage; 
	public int offsetParticles;
	public GameObject spawnListener;
	public GameObject spawnParticles;
	public AudioClip spawnSound;
	Audio audioScript;
	
	
	// Use this for initialization
	
	public void Start () {
		
		
        spawnedObjects = new ArrayList();
		audioScript = (Audio)this.GetComponent(typeof(Audio));
		
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
	
		if(Time.timeScale == 0){
			return;
		}
		if(autoSpawn){
			// Offsets fire these cues early: with spawnInterval 200 and offsetMessage 30, OnSpawn
			// is sent when counter reaches 170.
			if(spawnListener != null && counter+offsetMessage == spawnInterval){
				spawnListener.SendMessage("OnSpawn",null, SendMessageOptions.DontRequireReceiver);
			}
			if(spawnParticles != null && counter+offsetParticles == spawnInterval){
				GameObject.Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
				if(audioScript != null){
					audioScript.PlaySound();
				}
			}
			if(counter >= spawnInterval){
				if(spawnParticles != null){
					GameObject.Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
				}
				if(audioScript != null){
					audioScript.StopSound();
				}
				if(spawnSound != null){
					Tools.MakeSoundObject(gameObject, transform.position, spawnSound, 250);
				}
				this.Spawn();
				counter = 0;
			}else{
				// The counter stops once numSpawned reaches numberOfSpawns, which halts automatic
				// spawning; 0 means no limit.
				if(numSpawned < numberOfSpawns || numberOfSpawns == 0){
					counter++;
				}
			}
		}
		
	}
	
	public void OnDrawGizmos () {

	    Gizmos.DrawIcon(transform.position, "Plus Icon.tif");
	     
	 }
	 //Spawns SPAWNEDOBJECT
	public void Spawn(){
		
		if(numSpawned < numberOfSpawns || numberOfSpawns == 0){
			spawnedObject = (GameObject) Instantiate(spawnObject, transform.position, transform.rotation);
			if(spawnedObject.rigidbody != null){
				spawnedObject.rigidbody.velocity = spawnVelocity;
			}
			// Once maxActiveSpawnsRunning objects have been spawned, all earlier ones are killed
			// and the count restarts. The new object then becomes the first entry of the emptied
			// list.
			if(numSpawned >= maxActiveSpawnsRunning){
				KillSpawnedObjects();
			}
			numSpawned += 1;
			
			spawnedObjects.Add(spawnedObject);
		
		}
		
	}


	//Can be Called to spawn a specific item
	public void Spawn(GameObject _spawnObject){
		
		// Unlike Spawn(), this ignores numberOfSpawns and maxActiveSpawnsRunning but still counts
		// and tracks the object.
		spawnedObject = (GameObject) Instantiate(_spawnObject, gameObject.transform.position, gameObject.transform.rotation);
		
		if(spawnedObject.rigidbody != null){
				spawnedObject.rigidbody.velocity = spawnVelocity;
			}
			
			numSpawned += 1;
			
			spawnedObjects.Add(spawnedObject);

		
	}
	
	
	// kills all spawned objects
	public void KillSpawnedObjects(){
		
		Debug.Log("KillSpawnedObjects");
		
		for(int i =0; i<spawnedObjects.Count; i++){
			
			GameObject go = (GameObject)spawnedObjects[i];
			
			// Entries already destroyed compare equal to null in Unity and are skipped.
			if(go != null){
				if(spawnParticles != null){
					GameObject.Instantiate(spawnParticles, go.transform.position, gameObject.transform.rotation);
				}
				go.SendMessage("OnDeath",null,SendMessageOptions.DontRequireReceiver);
			}
		}
		spawnedObjects = new ArrayList();
		
		numSpawned = 0;	
	}
	
}
