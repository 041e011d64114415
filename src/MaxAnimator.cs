/*
 * Drives the character's legacy Animation component from the movement state kept by Max. Start
 * slices one imported clip into named frame ranges, caches each resulting AnimationState in a
 * field and sets its wrap mode and speed. UpdateAnimation then reads max.state and a few Max
 * flags, picks the clip for the current state and substate pair, and for most clips starts it only
 * when it differs from animState, so looping clips are not restarted on every call. It also turns
 * the model about the Y axis in steps, toward 90 degrees for right, 270 for left or 180 to face
 * the camera. During climbs it sets max.climbDone once the clip is mostly played.
 */
using UnityEngine;
using System.Collections;

public class MaxAnimator : MonoBehaviour {

	/// <summary>
	/// Looked up from GameHandler.instance; read for state, input and flags, and written only
	/// through climbDone.
	/// </summary>
	private Max max;

	/// <summary>
	/// The clip UpdateAnimation last chose; comparing against it keeps Play from restarting a
	/// running clip. Null until the first choice is made.
	/// </summary>
	private AnimationState animState;
	private AnimationState run;
	private AnimationState slide;
	private AnimationState idle;
	private AnimationState jump;

	private AnimationState goingUp;
	private AnimationState goingDown;
	private AnimationState preLand;
	private AnimationState landing;
	private AnimationState hang;
	private AnimationState climb;
	private AnimationState climbAttempt;
	private AnimationState quickClimb;
	private AnimationState pull;
	private AnimationState push;
	private AnimationState walk;
	private AnimationState slope_too_steep_uphill;
	private AnimationState slope_too_steep_downhill;
	private AnimationState end_level_jump;
	
	
	void Start () {
		// Sets the component's default wrap mode; the per-clip settings below override it where a
		// clip must play once or ping-pong.
		animation.wrapMode = WrapMode.Loop;
		
		//Sets the animation named "run" to use the frames 0 thru 23.
		//Remember that this means both start and endframe are included.
		//This also adds the animation to the object and hence we can use CrossFade, Blend and Play on it.
		animation.AddClip(animation.clip, "run", 0, 23);
		run = animation["run"];
		
		animation.AddClip(animation.clip, "slide", 27, 40);
		slide = animation["slide"];
		
		// Ping-pong plays frames 160 to 168 forward then backward, so the idle loop has no jump
		// back to its first frame.
		animation.AddClip(animation.clip, "idle", 160, 168);
		idle = animation["idle"];
		idle.wrapMode = WrapMode.PingPong;
		
		animation.AddClip(animation.clip, "jump", 48, 52);
		jump = animation["jump"];
		
		animation.AddClip(animation.clip, "goingUp", 53, 60);
		goingUp = animation["goingUp"];
		
		animation.AddClip(animation.clip, "goingDown", 61, 68);
		goingDown = animation["goingDown"];
		
		animation.AddClip(animation.clip, "preLand", 69, 75);
		preLand = animation["preLand"];
		
		animation.AddClip(animation.clip, "landing", 76, 82);
		landing = animation["landing"];

		animation.AddClip(animation.clip, "hang", 86, 95);
		hang = animation["hang"];

		animation.AddClip(animation.clip, "climb", 96, 120);
		climb = animation["climb"];

		// The speed of 1.7 set here is replaced by 2.5 further down, which is the value in effect
		// after Start.
		animation.AddClip(animation.clip, "quickClimb", 173, 194);
		quickClimb = animation["quickClimb"];
		quickClimb.speed = 1.7f;
		 
		// Reuses frames 96 to 104, the opening part of the climb range 96 to 120, ping-ponged so
		// the start of the climb repeats back and forth.
		animation.AddClip(animation.clip, "climbAttempt", 96, 104);
		climbAttempt = animation["climbAttempt"];
		climbAttempt.wrapMode = WrapMode.PingPong;
		climbAttempt.speed = 1.0f;

		animation.AddClip(animation.clip, "pull", 122, 137);
		pull = animation["pull"];

		animation.AddClip(animation.clip, "push", 139, 154);
		push = animation["push"];

		animation.AddClip(animation.clip, "walk", 198, 221);
		walk = animation["walk"];

		animation.AddClip(animation.clip, "slope_too_steep_uphill", 225, 237);
		slope_too_steep_uphill = animation["slope_too_steep_uphill"];

		animation.AddClip(animation.clip, "slope_too_steep_downhill", 267, 283);
		slope_too_steep_downhill = animation["slope_too_steep_downhill"];

		// Plays a single time and then stops instead of looping.
		animation.AddClip(animation.clip, "end_level_jump", 250, 264);
		end_level_jump = animation["end_level_jump"];
		end_level_jump.wrapMode = WrapMode.Once;
		
		idle.speed = 0.5f;
		run.speed = 2.0f;
		walk.speed = 1.5f;
		hang.wrapMode = WrapMode.Loop;
		hang.speed = 1.0f;
		jump.wrapMode = WrapMode.Once;
		preLand.wrapMode = WrapMode.Once;
		slide.wrapMode = WrapMode.Once;
		goingUp.wrapMode = WrapMode.Once;
		
		climb.wrapMode = WrapMode.Once;
		climb.speed = 2.5f;
		quickClimb.wrapMode = WrapMode.Once;
		quickClimb.speed = 2.5f;
		goingDown.wrapMode = WrapMode.Once;
		push.wrapMode = WrapMode.Loop;
		push.speed = 1.0f;
		pull.wrapMode = WrapMode.Loop;
		pull.speed = 1.0f;
		landing.wrapMode = WrapMode.Once;
		landing.speed = 1.0f;
		
		// Needs GameHandler.instance to exist already; UpdateAnimation repeats this lookup if max
		// is still null.
		max = GameHandler.instance.maxScript;

		animation.Play ("idle");
	}

	/// <summary>
	/// Once animState is climbAttempt, the first branch chain in UpdateAnimation only waits for the
	/// switch to hang; the second chain still runs.
	/// </summary>
	public void ShowClimbAttempt() {
		if (animState != climbAttempt) {
			animState = climbAttempt;
			animation.Play ("climbAttempt");
		}
	}

	/// <summary>
	/// Two separate if chains run one after the other on each call: the first covers climbAttempt,
	/// slide, run, walk and setting off, the second covers every other state. Their branches test
	/// different state pairs, so for a given state at most one branch across both chains changes
	/// the clip, except that the climbAttempt branch does not stop the second chain.
	/// </summary>
	public void UpdateAnimation() {
		if (max == null) {
			max = GameHandler.instance.maxScript;
		}
		if (animState != null && animState == climbAttempt) {
			// Hands over to the hanging pose after half a second of the attempt clip at speed 1.
			if(climbAttempt.time >= 0.5f){
				animState = hang;
				animation.Play ("hang");
			}
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_SLIDE) {
			// Slide has no animState check, so Play and the speed assignment repeat on every call
			// while sliding.
			animState = slide;
			animation.Play ("slide");
			slide.speed = 0.5f;
			// Turns 10 degrees per call while sliding; left adds until past 270 and right
			// subtracts until below 90, so a full half turn from 90 to 270 takes about 18 calls.
			if(max.state.lookingDir== MaxStates.Direction.LEFT) {
				if(transform.localRotation.eulerAngles.y <= 270.0f) {
					transform.localRotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.y+10.0f, new Vector3(0, 1, 0));
				}
			}
			if(max.state.lookingDir== MaxStates.Direction.RIGHT) {
				if(transform.localRotation.eulerAngles.y >= 90.0f) {
					transform.localRotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.y-10.0f, new Vector3(0, 1, 0));
				}
			}
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_RUN) {
			animState = run;
			// Run is replayed on every call without an animState check, unlike walk below.
			animation.Play("run");
			HandleDirection(30);
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_WALK) {
			if(animState != walk){
				animState = walk;
				animation.Play ("walk");
			}
			HandleDirection(30);
		} else if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_SETOFF) {
			if(animState != jump){
				animation.Play ("jump");
				animState = jump;
			}
			HandleDirection(30);
		} 
		
		if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_UP) {
			if(animState != goingUp){
				animState = goingUp;
				animation.Play ("goingUp");
			}
			HandleDirection(30);
		} else if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_DOWN) {
			// Falling starts goingDown once; when max.soonToLand turns true while it plays,
			// preLand takes over, and the preLand test here keeps goingDown from coming back for
			// the rest of that fall.
			if(animState != goingDown && !max.soonToLand && animState != preLand){
				animation.Play ("goingDown");
				animState = goingDown;
			} else if(animState == goingDown && max.soonToLand){
				animation.Play("preLand");
				animState = preLand;
			}
			HandleDirection(30);
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_LAND) {
			if(animState != landing){
				animation.Play ("landing");
				animState = landing;
			}
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_STAND) {
			if(animState != idle){
				// CrossFade blends into idle rather than cutting to it.
				animation.CrossFade ("idle");
				animState = idle;
				
			}
			
		} else if (max.state.state == MaxStates.States.LEVEL_COMPLETE ) {
			if(animState != end_level_jump){
				animState = end_level_jump;
				animation.CrossFade("end_level_jump"); 
				// When moving left, the model is snapped to 90 degrees, the right-facing heading
				// used by HandleDirection, before the end jump plays.
				if(max.direction == -1){
					transform.rotation = Quaternion.AngleAxis(90, new Vector3(0,1,0));
				}
			}
		} else if (max.state.state == MaxStates.States.SLOPE_TOO_STEEP ) {
			// Downhill is chosen when actionDir agrees with lookingDir (1 with RIGHT, -1 with
			// LEFT), otherwise uphill; with no animState guard the cross-fade is requested on
			// every call.
			if((max.actionDir == 1 && max.state.lookingDir == MaxStates.Direction.RIGHT) || (max.actionDir == -1 && max.state.lookingDir == MaxStates.Direction.LEFT)){
				animState = slope_too_steep_downhill;
				animation.CrossFade("slope_too_steep_downhill");
			}else{
				animState = slope_too_steep_uphill;
				animation.CrossFade("slope_too_steep_uphill");
			}
			HandleDirection(60);
		
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_IDLE) {
			if(animState != idle){
				animState = idle;
				animation.Play ("idle");
			}
			// turn the character to the front heading
			if(Mathf.Abs(180 - transform.rotation.eulerAngles.y) < 10){
				transform.localRotation = Quaternion.AngleAxis(180, new Vector3(0,1,0));
			} else {
				if(transform.localRotation.eulerAngles.y <= 180){
					transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y + 10, new Vector3(0,1,0));
				}
				if(transform.localRotation.eulerAngles.y > 180){
					transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y - 10, new Vector3(0,1,0));
				}
			}
		}else if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_HANGING) {
			// Before cross-fading into hang over 0.075 seconds, preLand or jump is played first
			// depending on the previous clip, so the fade starts from that pose.
			if(animState != hang && animState != climbAttempt){
				if(animState == goingUp){
					animation.Play ("preLand");
				}
				if(animState == goingDown){
					animation.Play ("preLand");
				}
				if(animState == jump){
					animation.Play ("jump");
				}
				if(animState == preLand){
					animation.Play ("jump");
				}
				animState = hang;
				animation.CrossFade("hang", 0.075f); 
			}
			HandleDirection(60);
		} else if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_CLIMB) {
			if(animState != climb){
				animState = climb;
				animation.Play ("climb");
			}
			// When 80 percent of the clip's length has played, max.climbDone is set so Max can end
			// the climb; coroutines on this component are stopped as well.
			if(climb.time >= climb.length*0.8f){
				max.climbDone = true;
				StopAllCoroutines();
			}
		} else if (max.state.state == MaxStates.States.JUMP && max.state.subState == MaxStates.SubStates.JUMP_QUICK_CLIMB) {
			if(animState != quickClimb){
				animState = quickClimb;
				animation.Play ("quickClimb");
			}
			if(quickClimb.time >= quickClimb.length*0.8f){
				max.climbDone = true;
				StopAllCoroutines();
			}
			HandleDirection(60);
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_PUSH) {
			if(animState != push){
				animState = push;
			}
			// With almost no horizontal input (under 0.1) after more than 30 duration units, push
			// is stopped instead of looped; at durStep 0.5 that is over 60 calls of
			// MaxStates.setState, at 1.0 over 30.
			if(Mathf.Abs(max.horizontal) < 0.1f && max.state.subStateDuration > 30){
				animation.Stop("push");
			}else{
				animation.Play("push");
			}
			// Push and pull turn toward max.actionDir, not lookingDir, since the character can
			// move backwards while pulling.
			HandleActionDirection(60);
			
		} else if (max.state.state == MaxStates.States.ON_GROUND && max.state.subState == MaxStates.SubStates.ON_GROUND_PULL) {
			if(animState != pull){
				animState = pull;
			}
			if(Mathf.Abs(max.horizontal) < 0.1f && max.state.subStateDuration > 30){
				animation.Stop("pull");
			}else{
				animation.Play("pull");
			}
			HandleActionDirection(60);
		}
	}
	
	private IEnumerator ClimDone(float time){
		yield return new WaitForSeconds(time);
		max.climbDone = true;
	}

	public void LookAtCamera(){
		// 180 degrees is the camera-facing heading, the same one the idle branch turns toward.
		transform.localRotation = Quaternion.AngleAxis(180, new Vector3(0,1,0));
	}
	
	/// <summary>
	/// Turns step degrees per call toward 270 for left or 90 for right and snaps once within one
	/// step. With step 30, facing left from 180: 180 goes to 210, then 240, and since 240 is not
	/// below 240 it snaps to 270.
	/// </summary>
	private void HandleDirection(int step){
		if(max.state.lookingDir== MaxStates.Direction.LEFT) {
			if(transform.localRotation.eulerAngles.y < 270-(step)) {
				transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y+step, new Vector3(0, 1, 0));
			} else {
				transform.localRotation = Quaternion.AngleAxis(270, new Vector3(0, 1, 0));
			}
		}
		
		if(max.state.lookingDir== MaxStates.Direction.RIGHT) {
			if(transform.localRotation.eulerAngles.y > 90+(step)) {
				transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y-step, new Vector3(0, 1, 0));
			} else {
				transform.localRotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
			}
		}
	}

	// when pulling or pushing things we need to perform this widget to take look in the action direction instead the look
	// direction
	private void HandleActionDirection(int step){
		// Same stepping as HandleDirection, but keyed on max.actionDir: -1 turns toward 270 and 1
		// toward 90.
		if(max.actionDir== -1) {
			if(transform.rotation.eulerAngles.y < 270-(step)) {
				transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.y+step, new Vector3(0, 1, 0));
			} else {
				transform.rotation = Quaternion.AngleAxis(270, new Vector3(0, 1, 0));
			}
		}
		
		if(max.actionDir == 1) {
			if(transform.rotation.eulerAngles.y > 90+(step)) {
				transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y-step, new Vector3(0, 1, 0));
			} else {
				transform.localRotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
			}
		}
	}
	
}
