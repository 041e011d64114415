using UnityEngine;

[AddComponentMenu("ElvaRen/Poolable/Poolable Trail Renderer")]
public class PoolableTrailRenderer : PoolableObject
{
	/// <summary>
	/// Start overwrites this with the components it finds, replacing any value set in the
	/// inspector.
	/// </summary>
	public TrailRenderer[] trailRenderers;
	public bool autodestroy = true;
	
	private bool delayedReturn;
	private float startTime;
	private float maxTime;
	/// <summary>
	/// Each trail's original time, in the same order as trailRenderers. Fading and countdown both
	/// start from these values.
	/// </summary>
	private float[] times;
	
	private float fadeTime;
	private float fadeStartTime;
	
	private bool isFading;
	
	private void Start()
	{
		// Get'em
		trailRenderers = GetComponents<TrailRenderer>();
		// Components on this object win; children are searched only when there are none here.
		if ( trailRenderers.Length == 0 )
		{
			// Couldn't find any, look in children
			trailRenderers = GetComponentsInChildren<TrailRenderer>();
		}
		
		if ( trailRenderers.Length == 0 )
		{
			// Really nothing, LOG
			Debug.LogError( name + " can't find a TrailRenderer" );
		}
		
		// maxTime starts at 0, so it becomes the longest trail time, or stays 0 with no trails.
		times = new float[trailRenderers.Length];
		int i = 0;
		foreach( TrailRenderer t in trailRenderers )
		{
			// Record initial time
			times[i] = t.time;
			
			// Find max time value
			maxTime = Mathf.Max( maxTime, t.time );
			i++;
		}
	}
	
	public override void Activate()
	{
		base.Activate();
		
		if ( trailRenderers.Length > 0 )
		{
			foreach(TrailRenderer t in trailRenderers)
			{
				// Makes trail render again
				t.enabled = true;
			}
		}
		
		// Used in Update()
		startTime = Time.time;
		delayedReturn = false;
		isFading = false;
	}
	
	public override void DeActivate ()
	{
		base.DeActivate ();
		
		if ( trailRenderers.Length > 0 )
		{
			foreach(TrailRenderer t in trailRenderers)
			{	
				// Don't render this trail any more
				t.enabled = false;
			}
		}
		
		delayedReturn = false;
	}
	
	public void Fade( Transform _parent, float _time )
	{
		Debug.Log( "Poolable trail fade parent : "+_parent+"  time "+_time );
		
		transform.parent = _parent;
		fadeTime = _time;
		fadeStartTime = Time.time;
		isFading = true;
	}
	
	private void DoFade()
	{
		Debug.Log( "Poolable trail DO FADE : "+((fadeStartTime + fadeTime - Time.time) / fadeTime) );
		
		// Return once the fade window has passed, before scaling, so no trail time goes below
		// zero.
		if ( Time.time > fadeStartTime + fadeTime )
		{
			ObjectPool.Instance.Return( this );
			return;
		}
		
		int i = 0;
		foreach( float t in times )
		{
			// Scales each time by the fraction of the fade left. With an original time of 2,
			// fadeTime 1 and 0.25s elapsed, this gives 2 * 0.75 = 1.5.
			trailRenderers[i].time = t * ((fadeStartTime + fadeTime - Time.time) / fadeTime); 
			Debug.Log( "fading trail new time : "+trailRenderers[i].time );
			i++;
		}
	}
	
	/// <summary>
	/// Unlike the base class, this does not return right away. It restarts the countdown so Update
	/// hands the object back once the trails have faded.
	/// </summary>
	public override void Return()
	{
		// de-parent to avoid yucky movement arcs
		transform.parent = null;
		
		// Sets timing variables into action in Update
		startTime = Time.time;
		delayedReturn = true;
	}
	
	private void Update()
	{
		if ( isFading == true )
		{
			DoFade();
		}
		
		if ( trailRenderers.Length == 0 )
		{
			return;
		}
		
		// With autodestroy off, the countdown runs only after Return.
		if ( !autodestroy && !delayedReturn )
		{
			return;
		}
		
		int i = 0;
		foreach( float t in times )
		{
			// Decrese time on trail component
			trailRenderers[i].time = t - Time.deltaTime;
			// Each trail is hidden once its own recorded time has passed since startTime.
			if ( Time.time > startTime + t )		
			{
				// This trail render has already faded out, hide it
				trailRenderers[i].enabled = false;
			}
			i++;
		}
		
		// Trails with times 0.5 and 1.2 hide at 0.5s and 1.2s; the object goes back to the pool
		// after 1.2s.
		if ( Time.time > startTime + maxTime )
		{
			// The trails has all faded out, hand it back to ObjectPool
			ObjectPool.Instance.Return( this );
		}
	}
}
