using UnityEngine;

public class MaxSpeedTrail : MonoBehaviour
{
	public MaxSpeedTrail()
	{
	}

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
		float num = this.max.gameObject.rigidbody.velocity.magnitude;
		if (!this.max.onGround && num > this.velocityMin)
		{
			base.particleEmitter.emit = true;
			// Rate starts at 20 just above velocityMin and gains 1 per 5 units: 30 over gives 26,
			// reaching the 50 cap at 150 over.
			int num2 = (int)((num - this.velocityMin) / 5f) + 20;
			if (num2 > 50)
			{
				num2 = 50;
			}
			// Equal min and max keep emission fixed at that rate.
			base.particleEmitter.minEmission = (float)num2;
			base.particleEmitter.maxEmission = (float)num2;
		}
		else
		{
			base.particleEmitter.emit = false;
		}
	}

	private Max max;

	public float velocityMin;
}
