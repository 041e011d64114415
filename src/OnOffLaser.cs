/*
 * Casts a laser from this object toward laserTarget each frame. It stretches laserGraphic and
 * moves laserSparks to the first hit, and sends OnDeath to whatever the beam touches. Shooting is
 * set by an optional timed on/off pattern, by OnActivate toggling, or by button messages that
 * override the pattern while held.
 */
using UnityEngine;

public class OnOffLaser : MonoBehaviour {
	
    public enum DoOnButtonDown { 
               turnOn,
               turnOff 
   } 
	
	public DoOnButtonDown doOnButtonDown;	
	bool buttonOverride;
	ParticleEmitter emitter;
	public Transform laserGraphic;
	public Transform laserTarget;
	public Transform laserSparks;
	public float laserRange = 100f;
	public bool shoot = true;
	public bool origShoot = true;
	public bool usePattern;
	public bool[] onOffPattern;
	public float stateDuration;
	public bool usePatternTiming;
	public float[] onOffTiming;
	int patternPos;
	float lastTime = 0;
	private RaycastHit laserHit;
	private float laserLength;
	private int triggerLayerId;
	private int drawingsLayerId;
	private LayerMask layerObstacles;
	
	// Use this for initialization
	public void Start () {
		
		if(laserGraphic == null){
			Debug.LogError("THE LASER NEEDS A GRAPHIC TO FUNCTION");
		}
		if(laserTarget == null){
			Debug.LogError("NO TARGET SET FOR LASER");
		}
		
     triggerLayerId = LayerMask.NameToLayer("Triggers");
     drawingsLayerId = LayerMask.NameToLayer("Drawings");
     // Mask of every layer except Triggers and Drawings, so the linecast passes through those
     // layers.
     layerObstacles = ~((1 << triggerLayerId) | (1 << drawingsLayerId));

		laserTarget.localPosition = new Vector3(laserRange,0,0);
		
		origShoot = shoot;
		
	}

	// Update is called once per frame
	void Update () {
		if(usePattern && !buttonOverride){
			if(usePatternTiming){
				// With per-step timing, each pattern entry takes its own duration from
				// onOffTiming, so that array must be at least as long as onOffPattern.
				stateDuration = onOffTiming[patternPos];
			}

			if(Time.fixedTime - lastTime >= stateDuration){
				patternPos += 1;
				if(patternPos >= onOffPattern.Length){
					patternPos = 0;
				}
				lastTime = Time.fixedTime;
				shoot = onOffPattern[patternPos];
				laserGraphic.active = shoot;
			}
		}
		
		
		laserGraphic.active = shoot;
		laserSparks.active = shoot;
		
		if(!shoot){
			return;
		}
		

		laserLength = laserRange;
        if (Physics.Linecast(transform.position, laserTarget.position, out laserHit, layerObstacles))
        {
			laserLength = laserHit.distance;
			laserHit.collider.transform.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
            // A hit on the DrawingColliders layer deletes the Drawing found among the collider's
            // parents.
            if (laserHit.collider.gameObject.layer == LayerMask.NameToLayer("DrawingColliders"))
            {
                Drawing drawing = (Drawing)Tools.GetComponentInParents(laserHit.collider.gameObject.transform, "Drawing");
                drawing.Delete(true);
            }
        }
		
		// The graphic is scaled to the beam length and centered on it. A hit at distance 40 gives
		// x scale 4 and position x 20, with the sparks at x 40.
		laserGraphic.localScale = new Vector3(laserLength*.1f,.1f,1.0f);
		laserGraphic.localPosition = Vector3.right * (laserLength*.5f);
		laserSparks.localPosition = Vector3.right * (laserLength);
		
	}
	
//OnActivate turns on and off the laser
	public void OnActivate(){
		
		shoot=!shoot;
		
	}
	
	void OnDisable () {
	    shoot=origShoot;
	}
	
	//Turn on or off the laser
	public void OnBtnDown(){
		if(doOnButtonDown == DoOnButtonDown.turnOn){
			shoot = true;
		}else{
			shoot = false;
		}
		// While the button is held the pattern stops advancing; OnBtnUp clears the override.
		buttonOverride = true;
	}

	public void OnBtnUp(){
		if(doOnButtonDown == DoOnButtonDown.turnOn){
			shoot = false;
		}else{
			shoot = true;
		}
		buttonOverride = false;
	}
	
	
}
