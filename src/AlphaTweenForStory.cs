/*
 * Fades this renderer's material alpha up and then down on a clock that advances with real time
 * but stops while the game is paused. Each fade starts once delay plus its own delay has passed
 * since Start, and only if its duration is positive. Fade up is clamped to 0..1. A running fade
 * down cancels fade up. Example: with AlphaUpDuration 2, alpha is 0.25 half a second after fade up
 * begins.
 */
using UnityEngine;

public class AlphaTweenForStory : MonoBehaviour
{
		
	private float alphaUpStartTime;
	public float AlphaUpDuration;
	private bool alphaUpStarted = false;

	private float alphaDownStartTime;	
	public float AlphaDownDuration;
	private bool alphaDownStarted = false;

	private float alphaValue;
	
	public float delay;
	
	bool alphaUpCalled;
	bool alphaDownCalled;
	float startTime;
	public float time;
	public float lastTime;
	
	public float AlphaUpDelay;
	public float AlphaDownDelay;
	

	// Update is called once per frame
	void Update()
	{
		// Real elapsed time is added only while timeScale is not zero, so fades freeze during a
		// pause. lastTime is refreshed every frame either way, so the paused span is never added
		// later.
		if(Time.timeScale != 0)
		{
			time += Time.realtimeSinceStartup - lastTime;
		}
		
		
		lastTime = Time.realtimeSinceStartup;
		
		if(!alphaUpCalled)
		{
			// Example: delay 1 and AlphaUpDelay 2 fire the fade once time passes startTime + 3. A
			// zero duration never fires, which keeps the division below away from zero.
			if( (AlphaUpDelay + delay + startTime) < time && AlphaUpDuration > 0)
			{
					alphaUpCalled = true;
					AlphaUp();
			}
		}
		
		
		if(!alphaDownCalled)
		{
			if( (AlphaDownDelay + delay + startTime) < time && AlphaDownDuration > 0)
			{
					alphaDownCalled = true;
					AlphaDown();
			}
		}
		
		
		
		
		if(renderer == null || renderer.material == null)
		{
			return;
		}
		
		if(alphaUpStarted)
		{	
			alphaValue = Mathf.Clamp((time - alphaUpStartTime ) / AlphaUpDuration,0.0f,1.0f);
			
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alphaValue);
			
			if(alphaValue > 1.0f)
			{
				alphaValue = 1;
				alphaUpStarted = false;
			}
		}
		if(alphaDownStarted)
		{
			alphaUpStarted = false;

			// This value is not clamped: one second into a 4 second fade it is 0.75, and the fade
			// stops once it goes below zero.
			alphaValue =  1 - (( time - alphaDownStartTime) / AlphaDownDuration);
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alphaValue);
			if(alphaValue < 0.0f)
			{
				alphaValue = 0;
				alphaDownStarted = false;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// All three clocks start together, so the delays are measured from Start.
		startTime = Time.realtimeSinceStartup;
		time =Time.realtimeSinceStartup;
		lastTime = Time.realtimeSinceStartup;
	}

	public void AlphaUp ()
	{
		alphaUpStartTime = time;
		alphaUpStarted = true;
	}
	public void AlphaDown ()
	{
		alphaDownStartTime = time;
		alphaDownStarted = true;
	}
}
