/*
 * Runs a repeating eruption. StartEruption plays the sound, shakes the camera, and queues
 * TheEruption after 1.5 s and itself after eruptInterval. TheEruption turns on the beams and
 * queues rocks at 0.5 s, debris at 0.8 s and StopEruption at 2 s. FirstTimePan also aims the
 * camera scroller at the volcano and returns it to max after 3 seconds.
 */
using UnityEngine;

public class Volcano : MonoBehaviour {
	
	public GameObject particleBeam;
	public GameObject particleBeamSmall;
	public GameObject particleDebris;
	
	public GameObject firstTimeTrigger;
	
	public GameObject rock;
	
	public GameObject camera;	
	 	
	public float eruptInterval;
	public int numberOfRocks;
	
	public Vector3 spawnVelocity;
	public float velocityDeviation; // in use: velocity + random(0, deviation) - deviation/2
	
	int spawnMove; // for moving the rock spawn point to avoid overlapping rocks
	
	bool isActive = false;
	
	public int RockLife = 3;
	
	CameraScroller cs;
	
	Audio audioScript;
	
	// Use this for initialization
	void Start () {
		
		if(camera == null)
			camera = GameObject.Find("CameraPlatform");
		
		cs = camera.GetComponent(typeof(CameraScroller)) as CameraScroller;
		audioScript = GetComponent(typeof(Audio)) as Audio;

		// The emitters start off; only TheEruption and MakeDebris turn them on.
		particleBeam.particleEmitter.emit = false;
		particleBeamSmall.particleEmitter.emit = false;
		particleDebris.particleEmitter.emit = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isActive && gameObject.active)
		{
			isActive = true;
		}
		
	}
	
	public void FirstTimePan()
	{
		cs.target = gameObject.transform;
		
		StartEruption();
		
		Tools.Invoke("PanBack", 3, gameObject);
	}
	
	public void PanBack()
	{
		cs.target = GameHandler.instance.max.transform;
	}
	
	public void StartEruption()
	{
		audioScript.PlaySound();
		cs.ShakeCamera(2,1);
		Tools.Invoke("TheEruption", 1.5f, gameObject, false);
		Tools.Invoke("StartEruption", eruptInterval, gameObject, false);
	}
	
	public void TheEruption()
	{
		if(particleBeam != null)
			particleBeam.particleEmitter.emit = true;
		
		if(particleBeamSmall != null)
			particleBeamSmall.particleEmitter.emit = true;
		
		Tools.Invoke("MakeDebris", 0.8f, gameObject);
		Tools.Invoke("SpawnRocks", 0.5f, gameObject);
		Tools.Invoke("StopEruption", 2f, gameObject);
	}
	
	public void SpawnRocks()
	{
		
		for(int i=0; i<numberOfRocks; i++)
		{
			// Each rock in a burst spawns 10 units above the last, so five rocks span 0 to 40
			// above the volcano; spawnMove resets after the loop.
			Vector3 pos = new Vector3(transform.position.x, transform.position.y + spawnMove, 0);
			
			GameObject curRock = Instantiate(rock, pos, Quaternion.identity) as GameObject;
			
			spawnMove += 10;
			
			VolcanoStone volcanoStone = curRock.GetComponent(typeof(VolcanoStone)) as VolcanoStone;
			
			// Each rock breaks after RockLife collisions.
			volcanoStone.rockLife = RockLife;
			
			// Each component falls between minus and plus half the deviation, so a deviation of 4
			// gives -2 to 2.
			float randomX = Random.Range(0, velocityDeviation) - velocityDeviation / 2;
			float randomY = Random.Range(0, velocityDeviation) - velocityDeviation / 2;
			
			Vector3 deviation = new Vector3(randomX, randomY,0);
			
			curRock.rigidbody.velocity = spawnVelocity + deviation;
		}
		
		spawnMove = 0;
	}
	
	public void StopEruption()
	{
		if(particleBeam != null)
			particleBeam.particleEmitter.emit = false;
		
		if(particleBeamSmall != null)
			particleBeamSmall.particleEmitter.emit = false;
		
		particleDebris.particleEmitter.emit = false;
	}
	
	public void MakeDebris()
	{
		particleDebris.particleEmitter.emit = true;
	}
	
	public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Plus Icon.tif");
	}
	
}
