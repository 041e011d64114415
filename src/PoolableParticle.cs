using UnityEngine;

/// <summary>
/// A pooled particle effect, such as the sparks of a hard collision: on Activate its emitters
/// start afresh and emit for emitTime seconds; after lifeTime it goes back to the ObjectPool.
/// </summary>
[AddComponentMenu("ElvaRen/Poolable/Poolable Particle")]
public class PoolableParticle : PoolableObject
{
	public float emitTime = 0.1f;
	public float lifeTime = 1.0f;
	
	private ParticleEmitter[] emitters = new ParticleEmitter[0];
	private float activateTime;
	
	public override void Activate()
	{
		base.Activate();
		
		// Collected after activation, since GetComponentsInChildren skips inactive children.
		emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i = 0; i < emitters.Length; i++)
		{
			emitters[i].ClearParticles();
			emitters[i].emit = true;
		}
		activateTime = Time.time;
	}
	
	public override void DeActivate()
	{
		for (int i = 0; i < emitters.Length; i++)
		{
			if (emitters[i] != null)
			{
				emitters[i].emit = false;
			}
		}
		base.DeActivate();
	}
	
	void Update()
	{
		if (!hasBeenActivated)
		{
			return;
		}
		
		if (Time.time > activateTime + emitTime)
		{
			for (int i = 0; i < emitters.Length; i++)
			{
				emitters[i].emit = false;
			}
		}
		
		if (Time.time > activateTime + lifeTime)
		{
			Return();
		}
	}
}
