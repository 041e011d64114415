/*
 * A thrown rock that plays its fall sound while dropping faster than 50 units per second and a hit
 * sound on every collision. On its rockLife-th hit it explodes and destroys itself.
 */
using UnityEngine;

public class VolcanoStone : MonoBehaviour {
		
	public float breakForce;
	public GameObject explosion;
	
	int hitCount;
	
	public AudioClip rockDestroy;
	public AudioClip rockCol;

	public int rockLife = 3;
	
	// Update is called once per frame
	void Update () 
	{
		if(rigidbody.velocity.y < -50 && !audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	public void OnCollisionEnter (Collision col) 
	{
		Tools.MakeSoundObject(gameObject, transform.position, rockCol, 200);
		
		hitCount++;
		
		if(hitCount >= rockLife)
		{
			Tools.MakeSoundObject(transform.position, rockDestroy, 200);
			Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
		
	}
}
