using UnityEngine;

/// <summary>
/// Shows the current sparks as particles in the emitter on this object.
/// </summary>
public class PickupTempHolder : MonoBehaviour 
{
	private int curScore;
	
	public void AddSpark()
	{
		particleEmitter.Emit(1);
	}
	
	public void RemoveSpark()
	{
		if (particleEmitter.particleCount > 0)
		{
			// Only one removal is requested, and only while particles exist: the last one goes.
			Particle[] sparks = particleEmitter.particles;
			System.Array.Resize(ref sparks, sparks.Length - 1);
			particleEmitter.particles = sparks;
		}
	}
	
	public void RemoveAllSparks()
	{
		particleEmitter.ClearParticles();
	}
	
}
