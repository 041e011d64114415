using UnityEngine;
 
/// <summary>
/// Fades the renderer's material alpha from startAlpha to targetAlpha over duration seconds,
/// measured in real time so pausing the time scale does not stop it.
/// </summary>
public class AlphaTween : MonoBehaviour 
{
	private float startTime;
	private float curTime = 0;
	public float duration = 1f;

	public float startAlpha;
	public float targetAlpha;
	
	private float delta;
	
	public bool sendMessageOnComplete = false;
	public GameObject messageTarget;
	public string message;
	
	public bool playOnStart = false;
	public bool yoyo = false;
	
	private bool complete = true;
	
	public float startDelay = 0;
	
	public bool oneShot = false;
	
	public void Start()
	{			
		if( playOnStart )
		{	
			if( startDelay == 0 )
			{
				StartTween();			
			}
			else
			{
				// Delayed start goes through Tools.Invoke by method name, so StartTween must keep
				// that name.
				Tools.Invoke("StartTween",startDelay,gameObject);
			}
		}
	}
	
	public void StartTween()
	{
		complete = false;		
		startTime = Time.realtimeSinceStartup;
		// delta is fixed here; a yoyo swap of the two alphas changes direction only when
		// StartTween runs again.
		delta = targetAlpha - startAlpha;
		curTime = 0;
		
		//set start value:
		renderer.material.color = new Color( renderer.material.color.r, renderer.material.color.g,renderer.material.color.b, startAlpha);
	}
	
	private void Update() 
	{
		if( complete )
			return;

		// On finishing, oneShot destroys this component after the frame, yoyo swaps the ends for
		// the next start, and the optional message is sent once.
		if( curTime > duration && !complete )
		{
			complete = true;
			if(oneShot)
				Destroy(this);
			if ( yoyo )
			{
				float tmp = startAlpha;
				startAlpha = targetAlpha;
				targetAlpha = tmp;
				// The curve below then gives the new start, the end just reached.
				curTime = 0;
			}				
			
			//send message:
			if( messageTarget != null && sendMessageOnComplete)
			{				
				// DontRequireReceiver means no error if the target has no method named message.
				messageTarget.SendMessage(message,null,SendMessageOptions.DontRequireReceiver);
			}
		} 
		//goto the correct time in the tween and set it..
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g,renderer.material.color.b, Tween.easeOutRegular(curTime, startAlpha, delta, duration));
		
		//set time, note it is based on realtime!		
		curTime = Time.realtimeSinceStartup - startTime;
	}
}
