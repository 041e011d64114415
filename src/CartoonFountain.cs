/*
 * Pushes bodies upward along a vertical column. Each physics step casts a ray up from emitStart
 * for at most height units, skipping the Triggers layer. The first hit sets the length of the
 * drawn column; if nothing is hit, the column is drawn at full height. A hit rigidbody has its
 * spin halved and gets an upward force at the hit point, scaled by its mass, with a strength
 * chosen by its weight and its upward speed.
 */
using UnityEngine;

public class CartoonFountain : MonoBehaviour 
{	
	private LayerMask layerObstacles;
	public float height = 60.0f;
	private float lastDistance;
	
	
	private bool hasForce = true;
	private Vector3 forceVector = Vector3.up;
	private float forceMultiplier = 1f;
	private float lowToHighRatio = 1f;
	
	private float bottomVelocityLimit = 40.0f;
	private float topVelocityLimit = 75.0f;
	
	public GameObject emitStart;
	public GameObject topGfx; 
	public GameObject baseGfx;
	
	void Start () 
	{
		layerObstacles = ~(1 << LayerMask.NameToLayer ("Triggers"));
		lastDistance = height;
	}
	

	void FixedUpdate () 
	{
		RaycastHit hitInfo;
		
		Vector3 raycastStart = emitStart.transform.position;
		
		if (GameHandler.instance != null && GameHandler.instance.max != null)
		{
			// When the player is within 4 units sideways and 12 units vertically, the ray moves to
			// the player's x so the column catches the player near its edge.
			if (Mathf.Abs(GameHandler.instance.max.transform.position.x - raycastStart.x) < 4)
			{
				if (Mathf.Abs(GameHandler.instance.max.transform.position.y - raycastStart.y) < 12)
				{
					raycastStart.x = GameHandler.instance.max.transform.position.x;	
				}
			}
		} 
		
		if(Physics.Raycast(raycastStart, Vector3.up, out hitInfo, height, layerObstacles))
		{
			SetHeight(hitInfo.distance);
			Rigidbody hit = hitInfo.rigidbody;
			
			if (hit == null)
			{
				// A hit without a rigidbody stops the column but is not pushed.
				return;
			}
			
						
			float rad = (transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad;
		
			forceVector = new Vector3(0,1,0);
			hit.angularVelocity = hit.angularVelocity * 0.5f;
			//Max has huge mass, so always give him special treatment
			if (hit.gameObject == GameHandler.instance.max || hit.mass > 400 )
			{
				hit.AddForceAtPosition(forceVector * forceMultiplier * 0.5f* 50 * hit.mass, hitInfo.point);
			}
			else if (hit.velocity.y < bottomVelocityLimit)
			{
				hit.AddForceAtPosition(forceVector * forceMultiplier *  lowToHighRatio * 1000 * hit.mass, hitInfo.point);
			}
			else if (hit.velocity.y < topVelocityLimit)
			{
				// Bodies already rising at 75 or faster get no force, which caps their launch
				// speed; the branch above differs only by lowToHighRatio, which is 1 here.
				hit.AddForceAtPosition(forceVector * forceMultiplier *  1000 * hit.mass, hitInfo.point);	
			}
		
		}
		else
		{
			SetHeight(height);
		}	
	}
	
	public void SetHeight(float _h)
	{
		// Growth is limited to one unit per call while shrinking is immediate: with lastDistance
		// 20 and a new hit at 60, the column becomes 21 and reaches full length over later steps.
		if (_h > lastDistance)
		{
			_h = lastDistance +1;
		}
		// The top graphic sits 3 units below the column end, and the base is scaled to height/10
		// on y and centered at half height.
		topGfx.transform.position = emitStart.transform.position + (_h-3)* Vector3.up;
		baseGfx.transform.localScale = new Vector3(2,_h/10);
		baseGfx.transform.position = emitStart.transform.position + _h*0.5f* Vector3.up;
		
		lastDistance = _h;
	}
}
