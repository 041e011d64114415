/*
 * Draws a two-point rope from this object vertically to the wheel's height. It scales this
 * object's texture by a tenth of that length so it tiles, so 30 units gives a scale of 3.
 */
using UnityEngine;

public class PulleyRopeAndWheel : MonoBehaviour {

	public LineRenderer lr;
	
	public GameObject wheel;
	public GameObject gear;
	
	// Use this for initialization
	void Start () {
		
		lr.SetVertexCount(2);
		lr.SetPosition(0,transform.position);
		lr.SetPosition(1,new Vector3(transform.position.x,wheel.transform.position.y));
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		lr.SetPosition(0,transform.position);
		Vector3 end = new Vector3(transform.position.x,wheel.transform.position.y);
		lr.SetPosition(1,end);
		
		float dist = Vector3.Distance(transform.position, end);
		renderer.material.SetTextureScale("_MainTex", new Vector3(dist * 0.1f, 1));
	}
}
