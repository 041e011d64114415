/*
 * Draws a rain column from this object toward laserTarget, which is placed laserRange along local
 * x. Each frame a line cast from a randomly jittered start finds the first obstacle outside the
 * Triggers layer. The drawn length snaps down to a shorter hit at once but grows back by at most
 * rainSpeed*70 per second, and the texture scrolls to animate the drops. A hit collider with a
 * non-kinematic rigidbody is sent OnTakeDamage. OnActivate, OnBtnDown and OnBtnUp set shoot, and
 * disabling restores its starting value.
 */
using UnityEngine;
public class RainRaycast : MonoBehaviour
{
	public float laserRange = 100;
	public bool shoot = true;
	public bool origShoot = true;
	public float width = 5;
	private ParticleEmitter emitter;
	public Vector2 rainSpeedRange;
	public Transform laserGraphic;
	public Transform laserTarget;
	public Transform laserSparks;
	private Vector2 rainHorizontalSpeedRange = new Vector2(-0.1f, 0.1f);
	private float rainSpeed;
	private float rainHorizontalSpeed;
	private float lastTime;
	private RaycastHit laserHit;
	private float laserLength;
	private int triggerLayerId;
	private int drawingsLayerId;
	private LayerMask layerObstacles;
	private float oldLength;

	public void Start()
	{
		if (laserGraphic == null)
		{
			Debug.LogError("THE LASER NEEDS A GRAPHIC TO FUNCTION");

		}
		if (laserTarget == null)
		{
			Debug.LogError("NO TARGET SET FOR LASER");
		}
		
		rainHorizontalSpeed = Random.Range(rainHorizontalSpeedRange.x, rainHorizontalSpeedRange.y);
		rainSpeed = Random.Range(rainSpeedRange.x, rainSpeedRange.y);
		triggerLayerId = LayerMask.NameToLayer("Triggers");
		drawingsLayerId = LayerMask.NameToLayer("Drawings");
		// This masks every layer except Triggers, so the cast passes through trigger volumes.
		layerObstacles = ~(1 << triggerLayerId);
		laserTarget.localPosition = new Vector3(laserRange, 0.0f, 0.0f);
		origShoot = shoot;
	}

	void Update()
	{
		laserGraphic.active = shoot;
		laserSparks.active = shoot;
		if (GameHandler.instance != null)
		{
			// While GameHandler exists, nothing is cast when shoot is off or in freezeMode;
			// without it the cast runs even with shoot false.
			if (!shoot || GameHandler.instance.freezeMode)
			{
				return;
			}
			
		}
		
		Vector3 jitter = new Vector3(Random.Range(-width / 2, width / 2), 0, 0);

		if (Physics.Linecast(transform.position + jitter, laserTarget.position, out laserHit, layerObstacles))
		{
			float newLength = laserHit.distance;
			if (newLength < oldLength)
			{
				laserLength = newLength;

			}
			else
			{
				// Example: oldLength 10, rainSpeed 0.5 and deltaTime 0.02 give 10.7, which is then
				// capped at the hit distance.
				laserLength = oldLength + rainSpeed * Time.deltaTime * 70;
				if (laserLength > newLength)
				{
					laserLength = newLength;
	
				}
			}
			oldLength = laserLength;
			laserGraphic.localScale = new Vector3(laserGraphic.localScale.x, laserLength * .1f, laserGraphic.localScale.z);
			laserGraphic.renderer.material.SetTextureScale("_MainTex", new Vector2(laserGraphic.renderer.material.mainTextureScale.x, laserLength / 96f));
			
			laserGraphic.renderer.material.SetTextureOffset("_MainTex", new Vector2(laserGraphic.renderer.material.mainTextureOffset.x + rainHorizontalSpeed * Time.deltaTime, laserGraphic.renderer.material.mainTextureOffset.y + rainSpeed * Time.deltaTime));

			laserGraphic.localPosition = Vector3.right * (laserLength * 0.5f);
			// The sparks sit at the true hit distance even while the drawn column is still growing
			// toward it.
			laserSparks.localPosition = Vector3.right * newLength;
			laserSparks.position += jitter;
			if (!laserHit.collider.attachedRigidbody || (laserHit.collider.attachedRigidbody && laserHit.collider.attachedRigidbody.isKinematic))
			{
				return;
			}
	
			laserHit.collider.transform.SendMessage("OnTakeDamage", SendMessageOptions.DontRequireReceiver);


		}

	}
	public void OnActivate()
	{
		shoot = !shoot;
	}
	void OnDisable()
	{
		shoot = origShoot;
	}
	public void OnBtnDown()
	{
		shoot = true;
	}
	public void OnBtnUp()
	{
		shoot = false;
	}
}
