/*
 * Counts hits reported by invader targets and plays goboHitSounds[hits] for each one. On the call
 * made once hits has reached 2, it plays the third sound and reveals rewardPickup at pickUpPos
 * from this object with spawnVelocity, instead of counting further.
 */
using UnityEngine;

public class SpaceInvadersGimmick : MonoBehaviour {

	public GameObject rewardPickup;
	public Vector3 spawnVelocity = Vector3.zero;
	public GameObject cameraTriggerLow;
	private CameraTargetAttributes ctaLow;
	public GameObject cameraTriggerHigh;
	private CameraChangeTrigger cctLow;
	private GameObject reward;
	public int hits = 0;
	private bool spawned;
	public GameObject cam;
	public float popupTime = 1f;
 	private CameraScroller camScript;
	public Vector3 pickUpPos = new Vector3(0,0,0);
	public AudioClip[] goboHitSounds = new AudioClip[4];

	

	
	// Use this for initialization
	void Start () {
		Tools.DeActivateObjectAndChildren(rewardPickup);
		ctaLow = (CameraTargetAttributes)cameraTriggerLow.GetComponent(typeof(CameraTargetAttributes));
		cctLow = (CameraChangeTrigger)cameraTriggerLow.GetComponent(typeof(CameraChangeTrigger));
		if (cam == null)
		{
			cam = GameObject.Find("CameraPlatform");
		}
		camScript = (CameraScroller)cam.GetComponent(typeof(CameraScroller));

	}
	
	public void HitObject()
	{	
		// Example: calls one and two play sounds 0 and 1 and raise hits to 2, and call three
		// reveals the reward; later calls fall into the counting branch.
		if (hits >= 2 && !spawned)
		{

			AudioSource.PlayClipAtPoint(goboHitSounds[hits], transform.position, 1);
			spawned = true;
			Tools.ActivateObjectAndChildren(rewardPickup);
			rewardPickup.transform.position = transform.position + pickUpPos;
			rewardPickup.rigidbody.velocity = spawnVelocity;
		}
		else
		{
			AudioSource.PlayClipAtPoint(goboHitSounds[hits], transform.position, 1);
			hits ++;
		}
	}
	void ReturnCamera()
	{
	}
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position + pickUpPos, "Plus Icon.tif");
	}
}
