/*
 * Makes the object bob. Each physics step rebuilds position and scale from values captured in
 * Start, adding a sine offset to the z scale and ten times that offset to the y position.
 */
using UnityEngine;

public class Pulsator : MonoBehaviour {
	
	Material ma;
	
	private float wobbliness = 0.1f;
	private float wobbleSpeed = 0.03f;
	private float texScale = 1.0f;
	/// <summary>
	/// The counter starts at a random phase between 0 and 100, so copies of this script bob out of
	/// step.
	/// </summary>
	private float cnt=UnityEngine.Random.Range(0,100);
    float stXscale;
    float stYscale;
    float stZscale;
	float stXpos;
    float stYpos;
    float stZpos;
    float xMod;
    float yMod;
	
	private void Start(){
		 stXscale = transform.localScale.x;
        	 stYscale = transform.localScale.y;
        	 stZscale = transform.localScale.z;
		stXpos = transform.position.x;
       		 stYpos = transform.position.y;
		 stZpos = transform.position.z;
		ma = renderer.material;
        }
 
	private void FixedUpdate(){
 
        	// This uses yMod from the previous step, because yMod is updated only after it is
        	// applied. On the first step yMod is zero.
        	transform.localScale = new Vector3(stXscale, stYscale, stZscale + yMod);
		transform.position = new Vector3(stXpos, stYpos + (yMod*10), stZpos);
		yMod = Mathf.Sin(cnt)*wobbliness;
		cnt += wobbleSpeed;
 
        }
}
