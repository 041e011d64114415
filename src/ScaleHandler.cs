/*
 * Moves two pan transforms in opposite directions when the weights of two WeightHandlers differ by
 * more than threshold, changing speed by 0.01 per physics step up to MAX_SPEED. speed keeps its
 * value between steps, so a switch of the heavier side first slows the motion before reversing it.
 * When the weights balance, the pans either stop at once or, with returnToCenter, drift back until
 * level.
 */
using UnityEngine;

public class ScaleHandler : MonoBehaviour {

    public WeightHandler leftScale;
    public WeightHandler rightScale;
    
    public Transform LS;
    public Transform RS;
    
    private float speed;
    public bool returnToCenter;
    public float MAX_SPEED = 0.2f;
    public float threshold = 0.25f;

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
	    // Left side heavier: speed grows toward MAX_SPEED, so with MAX_SPEED 0.2 from rest it is
	    // capped after about 20 steps. LS moves down and RS up by speed.
	    if(leftScale.weight - rightScale.weight > threshold)
	    {
	        speed +=0.01f;
	        if(speed >= MAX_SPEED)
	        {
	            speed = MAX_SPEED;
	        }
	        
	        LS.transform.position -= Vector3.up * speed;
	        RS.transform.position += Vector3.up * speed;
	    }
	    else if(rightScale.weight - leftScale.weight > threshold)
	    {
	        speed -= 0.01f;
	        if(speed <= -MAX_SPEED)
	        {
	            speed = -MAX_SPEED;
	        }
	       
	        LS.transform.position -= Vector3.up * speed;
	        RS.transform.position += Vector3.up * speed;
	    }
	    else{
            if(returnToCenter == false){
                speed = 0;
            }
            else
            {
                // The pans count as level when the WeightHandler heights differ by less than 1
                // unit. Otherwise the lower of LS and RS is raised.
                if(Mathf.Abs(leftScale.transform.position.y - rightScale.transform.position.y) < 1)
                {
                    speed = 0;
                }
                else if(LS.transform.position.y < RS.transform.position.y)
                {
                    speed +=0.01f;
                    if(speed >= MAX_SPEED)
                    {
                        speed = MAX_SPEED;
                    }
                    LS.transform.position += Vector3.up * speed;
                    RS.transform.position -= Vector3.up * speed;
                }
                else if(LS.transform.position.y > RS.transform.position.y)
                {
                    speed -= 0.01f;
                    if(speed <= -MAX_SPEED)
                    {
                        speed =- MAX_SPEED;
                    }
                    LS.transform.position += Vector3.up * speed;
                    RS.transform.position -= Vector3.up * speed;
                }
                else if(speed < 0)
                {
                    speed +=0.01f;
                }
                else if(speed > 0)
                {
                    speed -=0.01f;
                }
            }
        }
	}
}
