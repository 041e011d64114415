/*
 * Plays scripted 3D animation sequences for the monster. Start cuts named sub-clips from the
 * default clip by frame range and loops idle. PlayStartTease and PlayKickAndRun turn the model,
 * stop the camera scroller and fill animQueue. Update starts the next queued clip once the current
 * one passes 90% of its length. When the queue empties, it frees the camera, activates
 * activateOnDestroy if set, and destroys the object three parents up.
 */
using UnityEngine;
using System.Collections;

public class MonsterAnimator : MonoBehaviour {

	private AnimationState animState;
	public System.Collections.ArrayList animQueue = new System.Collections.ArrayList();
	public GameObject activateOnDestroy; 

	void Awake(){
	}

	// Use this for initialization
	void Start ()
	{
		if (!animation)
			return;
		
		animation.wrapMode = WrapMode.Loop;	
		
		// Clips are added only when "tease" is missing, so existing clips are not cut again; the
		// numbers are first and last frames.
		if (!animation["tease"]) {
			animation.AddClip(animation.clip, "tease", 126, 141);
			animation.AddClip(animation.clip, "turnAndRun", 143, 188);
			animation.AddClip(animation.clip, "idle", 48, 74);
			animation.AddClip(animation.clip, "laugh", 108, 125);
			animation.AddClip(animation.clip, "kickAndRun", 192, 259);
			
			animation["laugh"].wrapMode = WrapMode.Once;
			animation["tease"].wrapMode = WrapMode.Once;
			animation["turnAndRun"].wrapMode = WrapMode.Once;
			animation["kickAndRun"].wrapMode = WrapMode.Once;
		}
				
		if(animation["idle"] != null) {
			animation.Play("idle");
		}
		
		// Starts turned 270 degrees about Y; both sequences turn it to 90.
		transform.localRotation = Quaternion.AngleAxis(90 + 180, new Vector3(0,1,0));
	}
	
	public void PlayStartTease() {
		GameHandler.instance.camScroller.dontMove = true;
		transform.localRotation = Quaternion.AngleAxis(90, new Vector3(0,1,0));
		animQueue = new System.Collections.ArrayList();
		animQueue.Add("tease");
		animQueue.Add("turnAndRun");
		animation.Play((string) animQueue[0]);
		animState = animation[(string) animQueue[0]];
	}
	public void PlayKickAndRun() {
		GameHandler.instance.camScroller.dontMove = true;
		transform.localRotation = Quaternion.AngleAxis(90, new Vector3(0,1,0));
		animQueue = new System.Collections.ArrayList();
		animQueue.Add("kickAndRun");
		animation.Play((string) animQueue[0]);
		animState = animation[(string) animQueue[0]];
	}
	
	void Update()
	{
		if (!animation)
			return;
			
		// Advancing at 90% of the clip length hands over before a Once clip ends.
		if (animQueue.Count > 0 && animState.time > .9f*animState.length)
		{
			animQueue.RemoveAt(0);
			if (animQueue.Count > 0)
			{
				animation.Play((string) animQueue[0]);
				animState = animation[(string) animQueue[0]];
			}
			else {
				GameHandler.instance.camScroller.dontMove = false;
				if(activateOnDestroy) {
					Tools.ActivateObjectAndChildren(activateOnDestroy);
				}
				Destroy(gameObject.transform.parent.parent.parent.gameObject);
			}
		}
	}

	void HandleDirection(int step)
	{
	}
}
