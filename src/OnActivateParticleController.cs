/*
 * Each OnActivate message toggles emission on TargetEmitter, which defaults to this object's own
 * particle emitter.
 */
using UnityEngine;

public class OnActivateParticleController : MonoBehaviour 
{
	public ParticleEmitter TargetEmitter;
	// Use this for initialization
	void Start () 
	{
		if (TargetEmitter == null)
		{
			TargetEmitter = particleEmitter;
		}
	}
	
	void OnActivate()
	{
		TargetEmitter.emit = !TargetEmitter.emit;
	}
}
