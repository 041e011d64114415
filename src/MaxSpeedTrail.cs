/*
 * Emits trail particles while the Max object is airborne above velocityMin, scaling the emission
 * rate with its speed.
 */
using UnityEngine;

public class MaxSpeedTrail : MonoBehaviour
{
	private void Start()
	{
		base.particleEmitter.emit = false;
	}

	private void Update()
	{
		if (this.max == null && GameHandler.instance != null)
		{
			this.max = GameHandler.instance.maxScript;
		}
		if (this.max == null)
		{
			return;
		}
		float speed = this.max.gameObject.rigidbody.velocity.magnitude;
		if (!this.max.onGround && speed > this.velocityMin)
		{
			base.particleEmitter.emit = true;
			// The rate starts at 20 and adds one per 5 units above velocityMin, so an excess of 50
			// gives 30; it caps at 50 from an excess of 150.
			int rate = (int)((speed - this.velocityMin) / 5f) + 20;
			if (rate > 50)
			{
				rate = 50;
			}
			base.particleEmitter.minEmission = rate;
			base.particleEmitter.maxEmission = rate;
		}
		else
		{
			base.particleEmitter.emit = false;
		}
	}

	private Max max;

	public float velocityMin;
}
