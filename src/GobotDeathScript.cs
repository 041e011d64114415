/*
 * Records the starting local position and rotation in Start so OnDeath can put the object back
 * there. Once the object passes local x -560, it turns off the linked laser's shooting.
 */
using UnityEngine;

public class GobotDeathScript : MonoBehaviour 
{
 	public Vector3 startPOS;
    public OnOffLaser laser;

	public Quaternion startROT;
	
	// Use this for initialization
	void Start () 
    {
	    Debug.Log("LASER: " + laser);
        
        startPOS = transform.localPosition;
		
		startROT = transform.localRotation;
	
	}
	
	public void OnDeath()
	{
		Debug.Log("OnDeath");
		transform.localRotation = startROT;
	   transform.localPosition = startPOS;
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (transform.localPosition.x < -560)
        {
            if(laser == null)
                return;

            laser.shoot = false;
        }
	}
}
