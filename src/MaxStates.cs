/*
 * Classifies Max each time setState is called into a top-level state and a substate, with counters
 * of how long each has lasted. setState picks the state from the avatar's onGround, inJump, slope
 * and input values and only ever assigns ON_GROUND, SLOPE_TOO_STEEP or JUMP; setSubState then
 * picks the substate, using the duration counters so short phases such as setting off, landing and
 * sliding are held for a while. lookingDir follows the sign of avatar.direction at the end of each
 * call. Durations count durStep units per call, not seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class MaxStates {
	public States state;
	public SubStates subState;
	public Direction lookingDir = Direction.RIGHT;
	public Direction lastLookingDir = Direction.RIGHT;
	
	public float stateDuration;
	public float subStateDuration;

	/// <summary>
	/// The state before the current setState call; setSubState uses it to catch the first ground
	/// call after a jump.
	/// </summary>
	private MaxStates.States prevState;

	public enum States {
		ON_GROUND = 1, 
		JUMP = 2,
		SLOPE_TOO_STEEP = 3,
		DEAD = 4,
		RESPAWNING = 5,
		LEVEL_COMPLETE = 6
	}
	public enum Direction {
		LEFT = -1,
		RIGHT = 1
	}
	
	public enum SubStates {
		JUMP_UP = 1,
		JUMP_DOWN = 2,
		JUMP_SETOFF = 3,
		/// <summary>
		/// These members continue the numbering upward from 4.
		/// </summary>
		JUMP_HANGING,
		JUMP_CLIMB,
		JUMP_QUICK_CLIMB,
		ON_GROUND_LAND,
		ON_GROUND_WALK,
		ON_GROUND_RUN,
		ON_GROUND_SLIDE,
		ON_GROUND_STAND,
		ON_GROUND_IDLE,
		SLOP_TOO_STEEP_UPHILL,
		SLOP_TOO_STEEP_DOWNHILL,
		ON_GROUND_PUSH,
		ON_GROUND_PULL
	}
	
	/// <summary>
	/// Compared against stateDuration and subStateDuration, which grow by durStep per call.
	/// </summary>
	public int LAND_THRESHOLD = 20;
	private int RUN_THRESHOLD = 10;
	public int SETTING_OFF_THRESHOLD = 20;
	public int SLIDE_THRESHOLD = 50;
	public int IDLE_THRESHOLD = 50;

	public void Awake() {
		SetStateIdle();
	}

	//used just when restarting a level
	public void SetStateIdle(){
		// subStateDuration starts at IDLE_THRESHOLD + 1, which is 51 with the default.
		prevState = States.ON_GROUND;
		state = States.ON_GROUND;
		subState = SubStates.ON_GROUND_IDLE;
		subStateDuration = IDLE_THRESHOLD + 1;
	}

	private float durStep; //configured in the setState based on Time.fixedDeltaTime
	public void setState(Max avatar) {
		// Only an exact fixed step of 0.01 seconds gives 0.5. Either way LAND_THRESHOLD 20 is
		// about 0.4 seconds: 40 calls at 0.01 seconds or 20 calls at 0.02 seconds.
		if(Time.fixedDeltaTime == 0.01f)
		{
			durStep = 0.5f;	
		}
		else
		{
			durStep = 1.0f;
		}
		//CHANGING STATES
		prevState = state;
		// ToEulerAngles returns radians, converted here to degrees; values over 180 are wrapped
		// into -180 to 180.
		float rotZ = (avatar.transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg);
		if(rotZ > 180.0f)
		{
			rotZ -= 360.0f;
		}
		//ON GROUND BRANCH
		if(avatar.onGround && !avatar.inJump)
		{
			//do not reset if previos was on ground
			if(state != States.ON_GROUND)
			{
				// stateDuration restarts only on entering the ground, so it keeps counting while
				// Max stays grounded.
				stateDuration = 0.0f;
			}
				
			state = States.ON_GROUND;
			stateDuration += durStep;

		}
		
		// too steep slope should be just when on the ground, otherwise not
		if (avatar.onGround && !avatar.inJump ) {
				// state is on top of a steep slope
			if (!avatar.inJump && (Mathf.Abs (avatar.groundAngle) > avatar.MAX_SLOPE || (avatar.vertical < (-0.5f)) && Mathf.Abs(avatar.groundAngle) > 10.0f ) ) {
				//do not reset if previos was on steep slope. controlled by other functions
				if (state != States.SLOPE_TOO_STEEP) {
					stateDuration = 0.0f;
				} 
				
				state = States.SLOPE_TOO_STEEP;	
				stateDuration += durStep;
				
			}
		}
		
		//JUMP BRANCH
		if(!avatar.onGround || avatar.inJump)
		{
			
			//if inJump then set state to Jump
			if(subState == SubStates.JUMP_SETOFF && avatar.settingOff)
			{
				state = States.JUMP;
			}
			else
			{
				//do not reset if previous state was jump
				if(state != States.JUMP)
				{
					stateDuration = 0.0f;
				}
				
				state = States.JUMP;
			}
			
			stateDuration += durStep;
			
		}
		
		// Runs after the state is settled and before lookingDir changes, so a turn made in this
		// call is seen by setSubState only in the next call.
		setSubState(avatar);
		
		// A direction of 0 leaves both looking values as they are.
		if(avatar.direction != 0.0f)
		{
			lastLookingDir = lookingDir; 
			lookingDir = (avatar.direction < 0.0f)?Direction.LEFT:Direction.RIGHT;	
		}
	}
	
	private void setSubState(Max avatar )
	{
		//JUMP BRANCH
		switch(state)
		{
		case States.JUMP: //useless for now, but in the future, dependenncy between subState and state may have sense
			// Priority is hanging, climbing, setting off, rising, then falling; with a vertical
			// velocity of exactly 0 and none of the flags set, subState keeps its previous value.
			if(avatar.isHanging)
			{
				if(subState != SubStates.JUMP_HANGING )
				{
					subStateDuration = 0.0f;
				}
				
				subState = SubStates.JUMP_HANGING;
				
			}
			else if(avatar.climbingUp)
			{
				if(avatar.quickClimb)
				{
					subState = SubStates.JUMP_QUICK_CLIMB;
				}
				else
				{
					subState = SubStates.JUMP_CLIMB;
				}
			}
			else if( avatar.settingOff || ( subState == SubStates.JUMP_SETOFF && stateDuration <= SETTING_OFF_THRESHOLD ) || 
			   ( avatar.jump && ( stateDuration <= SETTING_OFF_THRESHOLD && stateDuration <= 1.0f )))
			{	
				if(subState != SubStates.JUMP_SETOFF)
				{ 
					avatar.settingOff = true;
					
				}
				subState = SubStates.JUMP_SETOFF;

			}
			else if(avatar.rigidbody.velocity.y > 0)
			{
				subState = SubStates.JUMP_UP;
   			}
			else if( avatar.rigidbody.velocity.y < 0)
			{
				if(subState != SubStates.JUMP_DOWN )
				{
					subStateDuration = 0.0f;
				}

				subState = SubStates.JUMP_DOWN;
			}
			
			break;
		case States.ON_GROUND:
			
			// Landing covers the first ground call after a jump and continues while stateDuration
			// stays under LAND_THRESHOLD and horizontal speed under 300; input above 0.7 turns it
			// into a run at once.
			if( ( prevState == States.JUMP || subState == SubStates.ON_GROUND_LAND ) && stateDuration < LAND_THRESHOLD &&
			   Mathf.Abs(avatar.rigidbody.velocity.x) < 300.0f) 
			{
				if(subState != SubStates.ON_GROUND_LAND)
				{
					subStateDuration = 0.0f;
				}

				subState = SubStates.ON_GROUND_LAND;
				//check if he's gonna run
				if(Mathf.Abs(avatar.horizontal) > 0.7f)
				{
					subState = SubStates.ON_GROUND_RUN;
				}
				
				
			}
			else if(avatar.isGrabbing && avatar.actionDir == -1 && lookingDir == Direction.RIGHT ||
			        avatar.isGrabbing && avatar.actionDir == 1 && lookingDir == Direction.LEFT) //pulling a box
			{
				subState = SubStates.ON_GROUND_PULL;
			}
			else if(avatar.isGrabbing && avatar.actionDir == 1 && lookingDir == Direction.RIGHT ||
			        avatar.isGrabbing && avatar.actionDir == -1 && lookingDir == Direction.LEFT) //pushing a box
			{
				subState = SubStates.ON_GROUND_PUSH;
			}
			else if(subState == SubStates.ON_GROUND_RUN && Mathf.Abs(avatar.horizontal) < 0.1f && subStateDuration > 50 ||
				        (subState == SubStates.ON_GROUND_SLIDE && subStateDuration < SLIDE_THRESHOLD ||
			    	 	 subState == SubStates.ON_GROUND_RUN && lastLookingDir != lookingDir && subStateDuration > 50)) //slide equals slowing down too
			{
				if(subState != SubStates.ON_GROUND_SLIDE || lookingDir != lastLookingDir )
				{
					subStateDuration = 0.0f;
				}

				subState = SubStates.ON_GROUND_SLIDE;
				
			}
			else if (subState == SubStates.ON_GROUND_WALK && subStateDuration < 10) { //let the short transition time of the animation complete
				if (subState != SubStates.ON_GROUND_WALK) {
					subStateDuration = 0.0f;
				}
				subState = SubStates.ON_GROUND_WALK;
			}
			else if(Mathf.Abs(avatar.horizontal) > 0.1f && Mathf.Abs(avatar.horizontal) <= 0.7f && 
			        !(subState == SubStates.ON_GROUND_SLIDE && subStateDuration < SLIDE_THRESHOLD) )
			{
				if(subState != SubStates.ON_GROUND_WALK || lookingDir != lastLookingDir )
				{
					subStateDuration = 0.0f;
				}
				
				subState = SubStates.ON_GROUND_WALK;
				
			}
			else if(Mathf.Abs(avatar.horizontal) > 0.7f && 
			        !(subState == SubStates.ON_GROUND_SLIDE && subStateDuration < SLIDE_THRESHOLD) )
			{
				// Going from walk to run keeps subStateDuration unless the looking direction
				// changed.
				if(subState != SubStates.ON_GROUND_RUN && subState != SubStates.ON_GROUND_WALK || lookingDir != lastLookingDir )
				{
					subStateDuration = 0.0f;
				}
				
				subState = SubStates.ON_GROUND_RUN;
				
			}
			else if((Mathf.Abs(avatar.horizontal) < 0.1f && subState == SubStates.ON_GROUND_IDLE) || 
				(subState == SubStates.ON_GROUND_STAND && subStateDuration > IDLE_THRESHOLD) )
			{
				if(subState != SubStates.ON_GROUND_IDLE || lookingDir != lastLookingDir )
				{
					subStateDuration = 0.0f;
				}
				subState = SubStates.ON_GROUND_IDLE;
			}
			else if(Mathf.Abs(avatar.horizontal) < 0.1f)
					{
					
					if(subState != SubStates.ON_GROUND_STAND || lookingDir != lastLookingDir )
						{
						subStateDuration = 0.0f;
					}
				
					subState = SubStates.ON_GROUND_STAND;
				}

			
			break;
		}
		// Added after every branch, including resets, so a new substate reads one durStep after
		// its first call, such as 0.5 at a 0.01 second fixed step.
		subStateDuration += durStep;
	}
}
