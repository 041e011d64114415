using UnityEngine;

public class PirateShip : MonoBehaviour {

	public float rotSpeed = 0.001f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!GameHandler.instance.freezeMode)
		{
			
			transform.RotateAroundLocal(new Vector3(0,0,1), rotSpeed);
			
			// This compares the quaternion's z component, not an angle in degrees; 0.02 is roughly
			// 2.3 degrees of tilt either way.
			if(transform.rotation.z >= 0.02f || transform.rotation.z <= -0.02f)
			{
				Debug.Log("reverse");
				rotSpeed = -rotSpeed;
			}
		}
	}
}
