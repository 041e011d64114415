/*
 * Holds per-object flags and settings as public inspector fields. It has no behaviour of its own,
 * so what each value does depends on the scripts that read it.
 */
using UnityEngine;

public class ObjectAttributes : MonoBehaviour {

	public bool noClimb = false;
	public bool noGrab = false;
	public bool noHang = false;
	
	public bool maxCantMoveMe = false;
	
	public bool lockRotOnGrab = false;
	
	public bool explodeable = false;
	
	public bool noStandJoint = false;
	
	public AudioClip walkSound;
	
	public bool carriesHint = false;
	
	public bool diasableCrazyPhysics = false;
	
	public bool bouncyUnderground = false;
	
	public CollisionDecals.Decal decal;
	
	public bool decalKeepInsideColliderBounds = false;
}
