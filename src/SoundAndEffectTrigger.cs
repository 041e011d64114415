/*
 * On trigger entry by the named object, or anything, moving faster than forceToTrigger or having
 * no rigidbody, plays sound, optionally shakes the camera and spawns impact objects, throttled by
 * minEffectInterval.
 */
using UnityEngine;

public class SoundAndEffectTrigger : MonoBehaviour {
	
	public int forceToTrigger;
	public string TriggerObject;
	public AudioClip sound;
	public bool shakeCamera;
	public GameObject impactObject;
	public GameObject impactObjectThisTransform;
	public bool triggerOnEverything;
	public float volume = 1;
	private float lastEffectTime = -1;
	public float minEffectInterval = -1;

	public bool syncToMetronome = true;

	public Vector2 camShake = new Vector2(0.5f,1);
	
	void OnTriggerEnter(Collider coll)
	{
		// && binds tighter than ||, so triggerOnEverything alone passes.
		if(triggerOnEverything || TriggerObject != null && coll.gameObject.name == TriggerObject)
		{
			if(coll.rigidbody == null || coll.rigidbody.velocity.magnitude > forceToTrigger)
			{
				// -1 turns throttling off; with 0.5 and a last effect at 10.0 s, entries before
				// 10.5 s are ignored.
				if(minEffectInterval != -1 && Time.time < lastEffectTime + minEffectInterval)
					return;
				lastEffectTime = Time.time;
	

				if(syncToMetronome){
					Tools.MakeSoundObject(this.gameObject,coll.transform.position, sound, 200);	    			
				}else{
					Tools.PlaySoundEffectAt(sound, transform.position, volume);
				}

				if(shakeCamera)
					GameHandler.instance.camScroller.ShakeCamera(camShake.x,camShake.y);
				
				if(impactObject != null)
				{
					Instantiate(impactObject,coll.transform.position,Quaternion.identity);
				}
				if(impactObjectThisTransform != null)
				{
					Instantiate(impactObjectThisTransform,transform.position,Quaternion.identity);
				}
			}	
		}
	}
	
	public void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (transform.position, "soundchanger.tif");
	}
}
