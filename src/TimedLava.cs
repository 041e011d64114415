using UnityEngine;

public class TimedLava : MonoBehaviour {
		
	public float intervalLength = 3;
	public bool erupt = true;
	
	private float lastTime;
	private float timeDif;
	
	public ParticleEmitter emitter;
	
	public bool screenShake;
	public int shakeAmt = 2;
	
	public bool shake;

	// Use this for initialization
	void Start () {
	
		lastTime = Time.time;
		
		// Nimm den eigenen ParticleEmitter falls keiner gesetzt ist
		if (emitter == null)
		{
			emitter = (ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter));
		}
		
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The emitter toggles every intervalLength seconds, so with the default 3 it erupts for 3
		// s, then rests for 3 s.
		timeDif = Time.time - lastTime;
		
		if(timeDif > intervalLength)
		{
			
			erupt = !erupt;
			// Needs a ParticleEmitter, either assigned or found on this object.
			emitter.emit = erupt;
			lastTime = Time.time;
			
		}
		
		
	}
}
