/*
 * Rolls a physics sphere left and right by setting its angular velocity. It turns back when it
 * seems stuck, nears a drop, meets an obstacle ahead, or would leave a horizontal band around its
 * start. Steering runs in Update only after OnCollisionStay has flagged contact. The stuck, drop
 * and obstacle turns share a half-second cooldown. LateUpdate keeps the sprite upright and picks
 * its frame from the body's spin. Touching Max sends OnDeath to Max unless superMax is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollingGobo : MonoBehaviour
{
	public enum RollingGoboState
	{
		rolling,
		unfolding,
		standing,
		folding,
		dying,
		dead
	}
	
	public enum Direction
	{
		right,
		left
	}
	private RollingGobo.RollingGoboState state;

	public Direction dir;
	
	private LayerMask layerObstacles;
	
	public float	maxDropHeight;
	public float	maxObstacleHeight;
	public float 	frontSearchDist;
	public float 	maxHorizontalMovement;
	public float 	horizontalMovementOffSet;
	public float 	moveSpeed;
	public float	pushForce;
	
	public int		framesInSpriteSheet;
	
	public	GameObject	gfx;
	
	private float rotationSpeed;
	
	private SphereCollider	sphereCol;
	
	/// <summary>
	/// Starts at -1 so the first turn is never held back by the 0.5 second cooldown.
	/// </summary>
	private float 	lastDirectionChangeTime = -1;

	private Vector3 origPosition;
	
	private	bool	_isOnGround = false;
	
	public	bool	isOnGround { get { return _isOnGround; } }
	
	private List<Vector3> earlierPositions = new List<Vector3>(); 
		
	private UVSpriteSheetAnimator gfxSpriteSheet ;
	private Vector3 origScale;
	
	public int directionSign
	{
		get { return (dir == Direction.right ? 1 : -1); }
	}
	
	void Start ()
	{
		sphereCol	= (SphereCollider)collider;
		// Every layer except Triggers, Enemies and Max counts for the ground and obstacle checks.
		layerObstacles = ~((1 << LayerMask.NameToLayer("Triggers")) | (1 << LayerMask.NameToLayer("Enemies")) | (1 << LayerMask.NameToLayer("Max")));
		
		origScale = gfx.transform.localScale;
		origPosition = transform.position;
	}
	
	void Update ()
	{
		switch (state)
		{
			case RollingGobo.RollingGoboState.rolling:	
				if (isOnGround)
				{		
					// Cleared here and set again by OnCollisionStay, so this branch runs only
					// while contacts keep reporting; in the air the last angular velocity carries
					// on.
					_isOnGround = false;
					
					//Check if we are stuck in or between to walls
					
					bool likelyStuck = true;
					int prevPosChecks = 15;
				
					// Holds the 15 latest grounded positions; it counts as stuck only if none of
					// the 14 older ones is more than 0.1 units (squared 0.01) from the current
					// spot.
					earlierPositions.Add(transform.position);
					if (earlierPositions.Count > prevPosChecks)
					{
						earlierPositions.RemoveAt(0);
						for (int i = 0; i < earlierPositions.Count - 1; i++)
						{
							if ((earlierPositions[i] - transform.position).sqrMagnitude > 0.01f)
							{
								likelyStuck = false;
							}
						}
						if (likelyStuck && Time.time > lastDirectionChangeTime + 0.5f)
						{
							ChangeDirection();	
						}
					}
					
					//Check if we are about to drop of an edge, if so change direction
					if (CheckDrop() && Time.time > lastDirectionChangeTime + 0.5f)
					{
						ChangeDirection();	
					}
					
					// Tests the position predicted one frame ahead; with origPosition.x 0,
					// maxHorizontalMovement 5 and offset 1 the band runs from -4 to 6.
					// MoveInDirection leaves the cooldown timer alone, so these turns ignore it.
					if ( transform.position.x + rigidbody.velocity.x * Time.deltaTime > origPosition.x + maxHorizontalMovement + horizontalMovementOffSet )
					{
						MoveInDirection(Direction.left);
					}
					else if ( transform.position.x + rigidbody.velocity.x * Time.deltaTime < origPosition.x - maxHorizontalMovement + horizontalMovementOffSet )
					{
						MoveInDirection(Direction.right);
					}	

					
					ApplyRollInDirection();	
				}				
				break;
			case RollingGobo.RollingGoboState.unfolding:	
				break;
			case RollingGobo.RollingGoboState.standing:	
				break;
			case RollingGobo.RollingGoboState.folding:	
				break;
			case RollingGobo.RollingGoboState.dying:	
				break;
			case RollingGobo.RollingGoboState.dead:	
				break;
		}
	}
	
	private void ApplyRollInDirection()
	{
		// The drive is multiplied by 1 plus the speed shortfall below moveSpeed, capped at 10:
		// with moveSpeed 4 and radius 0.5, rotationSpeed is about 1.27, and from rest the factor 5
		// gives about 6.37 on z, negated when moving right.
		rotationSpeed = moveSpeed/(sphereCol.radius * Mathf.PI*2);
		rigidbody.angularVelocity = (new Vector3(0, 0, -rotationSpeed*directionSign))*(1+Mathf.Clamp(moveSpeed-rigidbody.velocity.magnitude,0f,10f));
	}
	
	private bool CheckDrop()
	{
		// The ray starts frontSearchDist ahead and maxObstacleHeight above the sphere's bottom,
		// and it reaches maxDropHeight below that bottom; if it hits nothing, the spot ahead
		// counts as a drop.
		Vector3 testPos = transform.position + Vector3.down*((sphereCol.radius - maxObstacleHeight)) + Vector3.right * directionSign * frontSearchDist;
		
		Ray searchRay = new Ray(testPos, Vector3.down);
		
		Debug.DrawRay(searchRay.origin, searchRay.direction.normalized*(maxObstacleHeight + maxDropHeight), Color.green);
		if ( !Physics.Raycast(searchRay, maxObstacleHeight + maxDropHeight, layerObstacles))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void MoveInDirection(Direction _dir)
	{
		dir = _dir;
	}
	
	private void ChangeDirection()
	{
		lastDirectionChangeTime = Time.time;
		
		if ( dir == Direction.left )
		{
			MoveInDirection(Direction.right);
		}
		else{
			MoveInDirection(Direction.left);
		}
	}
	
	public void OnCollisionEnter(Collision col)
	{		
		if (col.rigidbody != null && GameHandler.instance.max == col.rigidbody.gameObject)
		{
			if (SettingsHandler.superMax) {
				Kill ();
			}
			else
			{
				GameHandler.instance.max.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		CheckCollisionIsObstacle(col);
	}
	
	void OnCollisionStay (Collision col)
	{	
		_isOnGround = true;		
	}
	
	private void CheckCollisionIsObstacle(Collision col)
	{
		float lineLength = 1.95f;	
		
		// Both capsule ends sit one radius up and radius+1 ahead, 1.95 above and below that point,
		// and the capsule radius is also 1.95. It is checked on every collision, Max or not.
		Vector3 a = transform.position + Vector3.up * sphereCol.radius + Vector3.right * directionSign * (sphereCol.radius + 1) + Vector3.up * lineLength;
		Vector3 b = transform.position + Vector3.up * sphereCol.radius + Vector3.right * directionSign * (sphereCol.radius + 1)  + Vector3.down * lineLength;
		
		Debug.DrawLine(a,b, Color.red);
		Debug.DrawRay(a,Vector3.right * lineLength, Color.blue);
		Debug.DrawRay(a,Vector3.left * lineLength, Color.blue);
		Debug.DrawRay(a,Vector3.up * lineLength, Color.blue);
		Debug.DrawRay(a,Vector3.down * lineLength, Color.blue);
		
		Debug.DrawRay(b,Vector3.right * lineLength, Color.green);
		Debug.DrawRay(b,Vector3.left * lineLength, Color.green);
		Debug.DrawRay(b,Vector3.up * lineLength, Color.green);
		Debug.DrawRay(b,Vector3.down * lineLength, Color.green);
		
		bool obstaclepresent = Physics.CheckCapsule(a,b, lineLength, layerObstacles);
		
		if ( obstaclepresent ) 
		{
			if (Time.time > lastDirectionChangeTime + 0.5f)
			{
				ChangeDirection();	
			}
		}
		
	}
	
	void LateUpdate()
	{
		if (gfxSpriteSheet == null)
			gfxSpriteSheet = gameObject.GetComponentInChildren<UVSpriteSheetAnimator>();
		
		// World rotation is reset each frame so the sprite does not spin with the body; the spin
		// picks the frame instead.
		gfx.transform.rotation = Quaternion.identity;
		int index;
		if (directionSign < 0)
		{
			//scale back
			gfx.transform.localScale = new Vector3(origScale.x, origScale.y, origScale.z);
		
			// With 8 frames and a z angle of 90, leftward travel shows frame 2; rightward travel
			// mirrors this to 8-2-1 = 5 and flips the x scale.
			index = (int)((transform.rotation.eulerAngles.z / 360) * framesInSpriteSheet);
			
		}
		else
		{
			//flip scale
			gfx.transform.localScale = new Vector3( -origScale.x, origScale.y, origScale.z);
						
			index = framesInSpriteSheet - (int)((transform.rotation.eulerAngles.z / 360) * framesInSpriteSheet) - 1;
					
		}
			
		// Keeps the index within the sheet at the edges of the angle range.
		index = Mathf.Clamp(index,0,framesInSpriteSheet-1);
			
		gfxSpriteSheet.ShowFrameWithIndex(index);
	}
	
	private void Kill()
	{
		
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		if ( Application.isPlaying )
		{
			// While playing, the line spans maxHorizontalMovement each side of the stored start
			// with no offset; in the editor it uses the live position shifted by
			// horizontalMovementOffSet.
			Gizmos.DrawLine( origPosition  - Vector3.right * maxHorizontalMovement,origPosition + Vector3.right * maxHorizontalMovement);
			
		}
		else
		{
			Gizmos.DrawLine(transform.position + Vector3.right *(-maxHorizontalMovement + horizontalMovementOffSet),transform.position + Vector3.right *(maxHorizontalMovement + horizontalMovementOffSet));
			
		}
		
	}
}
