using UnityEngine;


/// <summary>
/// Holds max or shootThisObject while the fuse burns, aims the parent pivot, launches the object,
/// then cools down.
/// </summary>
public class Cannon : MonoBehaviour
{
    /// <summary>
    /// the time in seconds that the player has to remain in the cannon before shooting occurs
    /// </summary>
    public float fuseDuration = 0.85f;

    /// <summary>
    /// the time in seconds that the cannon remains unable to re-activate after shooting occurs
    /// </summary>
    public float cooldownDuration = 1.5f;

    private float fuseBurnTime;
    /// <summary>
    /// The launch speed is power * 1.25. With the default 350, that is 437.5.
    /// </summary>
    private float powerMultiplier = 1.25f;

    /// <summary>
    /// 0..1 blend between origRot and aimRot.
    /// </summary>
    private float rotationFraction;

    /// <summary>
    /// the rotation of the pivot at the beginning
    /// </summary>
    private Quaternion origRot;

    /// <summary>
    /// the rotation of the pivot before the shot is taken
    /// </summary>
    private Quaternion aimRot;

    /// <summary>
    /// the parent this script manages that contains the barrel script attached to it
    /// </summary>
    private Transform pivot;

    /// <summary>
    /// set in the editor
    /// </summary>
    public bool rotateBeforeShot;

    /// <summary>
    /// set in the editor
    /// </summary>
    public int power = 350;

    /// <summary>
    /// set in the editor
    /// </summary>
    public float rotation;

    /// <summary>
    /// Sound to play when cannon shoots
    /// </summary>
    public AudioClip bang;

    /// <summary>
    /// Sound to play when begining fuse burn
    /// </summary>
    public AudioClip fuse;
    private Audio audioScript;

    /// <summary>
    /// set in the editor
    /// </summary>
    public GameObject particleSmoke;
    public GameObject fuseGo;

    // meta-data for shooting state
    /// <summary>
    /// the time at which an object entered the cannon
    /// </summary>
    private float objectEnterTime = -1;
	
    /// <summary>
    /// the number of frames since the object was last detected (will be 0 when the cannon is shooting, and 3 otherwise)
    /// </summary>
	private int framesSinceObjectInCannon = 3; 
	
    /// <summary>
    /// whether or not the object is still active in the cannon
    /// </summary>	
	private bool objectInCannon=false;

    /// <summary>
    /// the time at which the shot occurred
    /// </summary>
    private float shootTime = -1;

    /// <summary>
    /// whether or not the cannon is still on cooldown
    /// </summary>
    private bool cannonShootCooldown = false;
    
    /// <summary>
    /// if this is not null, the cannon will only shoot when the shootThisObject is in the cannon
    /// </summary>
    public GameObject shootThisObject = null;
	
	private Vector3 fuseStartPos;
	private Vector3 fuseEndPos;

    // Use this for initialization
    private void Start()
    {
        // The fuse loop and the shot stop go through this Audio component as well as the plain
        // AudioSource.
        audioScript = (Audio) GetComponent(typeof (Audio));

        // The cannon must sit under a pivot. Aiming rotates that parent, not this object.
        pivot = gameObject.transform.parent;

        origRot = pivot.rotation;
        // An absolute rotation about z in degrees, not an offset from origRot.
        aimRot = Quaternion.Euler(new Vector3(0, 0, rotation));
		
		if(fuseGo!=null){
			fuseStartPos=fuseGo.transform.localPosition;
			// The end point is 5 units back along the fuse's world right axis, applied to its
			// local position.
			fuseEndPos = fuseStartPos-fuseGo.transform.right*5;
		}
    }


    private void OnTriggerEnter(Collider col)
    {
        if (cannonShootCooldown)
        {
            return;
        }

        // Any non-kinematic body except one named ActivityArea is stopped on entry. Only max or
        // shootThisObject are launched later.
        if (col.gameObject.rigidbody != null && !col.gameObject.rigidbody.isKinematic &&
            col.gameObject.name != "ActivityArea")
        {
            col.gameObject.rigidbody.velocity = new Vector3(0, 0, 0);
            col.gameObject.rigidbody.WakeUp();
            objectEnterTime = Time.time;
            objectInCannon = true;
            // A grace count of 3 physics steps. FixedUpdate counts it down.
            framesSinceObjectInCannon = 3;
        }
    }

    private void ShootCannon(GameObject shootObject)
    {
        // smoke effect
        if (particleSmoke != null)
        {
            Instantiate(particleSmoke,
                        new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+5, 0),
                        gameObject.transform.rotation);
        }


        // end fuse ticking sound (loop)
        if (bang != null)
        {
            audioScript.looping = false;
            audioScript.play = false;
            audioScript.StopSound();

            audio.Stop();

            audioScript.volume = 0;
            // play bang shooting sound
            Tools.MakeSoundObject(gameObject, transform.position, bang, 200);
        }

        // do the shot
        var theta = (transform.rotation.eulerAngles.z + 90)*Mathf.Deg2Rad;
        // theta is z + 90 in radians. At z = 0, dir is (0,1,0), straight up. At z = 90, dir is
        // (1,0,0).
        var dir = new Vector3(-Mathf.Cos(theta), Mathf.Sin(theta), 0);
        // The velocity is replaced, not added to, so the entry speed plays no part.
        shootObject.rigidbody.velocity = dir*power*powerMultiplier;
        // Max switches to his flying handling once launched.
        if(shootObject==GameHandler.instance.max){
			GameHandler.instance.maxScript.TakeOverFlying();
		}
	
        shootTime = Time.time;

        // set cooldown
        cannonShootCooldown = true;
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject == GameHandler.instance.max)
        {
            // Every stay step, max's ground alignment is suspended and given the pivot angle, so
            // he turns with the barrel.
            GameHandler.instance.maxScript.SuspendRotateToGroundOneFrame(pivot.rotation.eulerAngles.z);
        }

        if (col.gameObject == GameHandler.instance.max || col.gameObject == shootThisObject)
		{
            // During cooldown the object is not marked present, so the fuse stays at zero.
            if(!cannonShootCooldown){
                objectInCannon = true;
                framesSinceObjectInCannon = 3;
                    
				// The fuse loop starts only if the source is idle, so it does not restart each
				// step.
				if (fuse!=null &&!audio.isPlaying)
				{
					audio.clip = fuse;
				
					audioScript.volume = 0.6f;
					audioScript.PlaySound();
				
					audioScript.looping = true;
        		}
        	
        		
                col.gameObject.rigidbody.WakeUp();
                  
				// fuseBurnTime grows in FixedUpdate and is clamped at fuseDuration. The shot fires
				// on the first stay step at full burn.
				if (fuseBurnTime >= fuseDuration)
				{
					if (rotateBeforeShot)
					{
						pivot.rotation = aimRot;
					}
					
					// The pivot snaps to aimRot first, so the shot direction matches the aim.
					ShootCannon(col.gameObject);
				}
			}
		}
	}
	
	

	/// <summary>
	/// Two states: cooldown after a shot, or a fuse that burns or cools depending on presence.
	/// </summary>
	void FixedUpdate()
	{
		//cannon is in cooldown state, it just shot
		if (cannonShootCooldown)
		{
			if (rotateBeforeShot)
			{
				// After the shot the pivot swings back from aimRot to origRot over fuseDuration
				// seconds.
				rotationFraction = (Time.time - shootTime) / fuseDuration;
				rotationFraction = Mathf.Clamp01(rotationFraction);
				pivot.rotation = Quaternion.Lerp(origRot, aimRot, 1 - rotationFraction);
			}

			// With the defaults, cooldown (1.5 s) outlasts the swing back (0.85 s).
			if (Time.time > (shootTime + cooldownDuration))
			{
                // reset the cannon
				ResetCannon();
			}
		}
		//cannon reset, fuse is burning
		else
		{
            // put fuse back in pos
            if(fuseGo!=null){
                // With the default 0.85, the offset is 0.425. The fuse moves only past 42.5% burn
                // and reaches 57.5% of its path at full burn.
                var fuseLerpVal = (fuseBurnTime/fuseDuration) - (0.5f * fuseDuration); 
			    fuseLerpVal = Mathf.Clamp01(fuseLerpVal);
            	
			    fuseGo.transform.localPosition = Vector3.Lerp(fuseStartPos, fuseEndPos, fuseLerpVal);
            }
			    
			// if it's been too long since an object was in the cannon, it is not in the cannon
			framesSinceObjectInCannon--;
			// OnTriggerStay resets the count each step. Three steps without it mark the cannon
			// empty.
			if (framesSinceObjectInCannon <= 0)
			{
				framesSinceObjectInCannon = 0;
				objectInCannon = false;
			}

			if (objectInCannon)
			{
				fuseBurnTime += Time.deltaTime;
			}
			else
			{
				
				// When the object leaves, the fuse cools back at the same rate rather than
				// resetting.
				fuseBurnTime -= Time.deltaTime;
				
			}
			
			fuseBurnTime = Mathf.Clamp(fuseBurnTime, 0, fuseDuration);
			// The aim is complete at 1/1.74, about 57% of the fuse. That is about 0.49 s with the
			// default.
			rotationFraction = ((fuseBurnTime / fuseDuration)*1.74f);
			rotationFraction = Mathf.Clamp01(rotationFraction);
			pivot.rotation = Quaternion.Lerp(origRot, aimRot, rotationFraction);

		}
	}

	/// <summary>
	/// Public so other objects can rearm the cannon.
	/// </summary>
	public void ResetCannon()
	{
        if (fuseGo != null)
        {
            // Placed at a fixed local point. FixedUpdate lerps from fuseStartPos again on the next
            // step.
            fuseGo.transform.localPosition = new Vector3(6, -4, 0);
        }	
			
		if (audio.isPlaying)
		{			
          
           audioScript.StopSound();
           
           
		}

		// An object still inside is picked up again on its next stay step.
		objectInCannon = false;
		cannonShootCooldown = false;
		fuseBurnTime = 0;
	}
    
}
