/*
 * Plays a looped or one-shot clip whose volume falls off linearly with the distance between this
 * object and a listener, measured on x and y only. Start picks or creates the AudioSource and
 * starts it muted, with loops beginning at a random offset. Update then drives playback from the
 * play flag and scales volume by distance. Callers use PlaySound and StopSound. A freeze
 * (timeScale 0) stops playback, and unfreezing restarts loops.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

    #region Data

    public AudioSource audioSource;
    public Transform audioListener;

    public float volume = 1F;
    public bool looping = true;
    public int soundDist = 200;

    public bool randomPitch = false;
    public float pitchRandomness = 0F;

    public bool autoPlay = false;
    private int ignoreCountTo = 3;
    private bool firstPlay = true;

    private int count;
    private bool isStarted;

    public bool play = false;
    private Transform thisTransform;
    private bool wasPlaying = false;
    public bool externalControl = false;
    #endregion

    #region Unity Hooks
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () 
    {
	    // Applied once in Start, so a volume of 0.8 becomes 1.0 and a range of 200 becomes 250.
	    volume+=0.2F;
	    soundDist+=50;

        if (!audioSource)
        {
            // The object's own source is used only when it is the sole AudioSource and the sole
            // Audio script there. With several, audioSource stays unset unless assigned in the
            // inspector. With none, one is added.
            if (GetComponents(typeof(AudioSource)).Length < 2 && GetComponents(GetType()).Length < 2)
            {
                audioSource = audio;
            }

            if (!audio)
            {
                audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            }
        }

        if (audioSource)
        {
            audioSource.volume = 0.0f;
            audioSource.loop = looping;
        }

        if(audioSource != null && audioSource.clip)
        {
            if (looping)
            {
                // A random start point keeps copies of the same loop from starting in step.
                audioSource.time = Random.Range(0.0f,audioSource.clip.length);
            }

            if (randomPitch) 
            {
                // Pitch is 1 plus the difference of two draws from 0 to pitchRandomness. With 0.2
                // it lands between 0.8 and 1.2, most often near 1.
                audioSource.pitch = Random.Range(0,pitchRandomness)-Random.Range(0,pitchRandomness) + 1;
            }
        }
        thisTransform = transform;

        if (!audioListener)
        {
            Component tmpListener = GameHandler.instance.audioListener;

            if (tmpListener)
            { 
                    this.audioListener = tmpListener.gameObject.transform;
            }
        }
    }

    public void SetSoundDist(int dist){
        soundDist = dist;
    }

    public void SetLooping(bool loop){
        looping = loop;
    }

	#region MonoBehaviour Members
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public void OnEnable()
	{
		// After the first play, re-enabling mutes the source until CalculateVolume sets it from
		// distance again.
		if (audioSource != null && !firstPlay) {
			audioSource.volume = 0.0f;
		}
	}
	#endregion
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
	
		try{

			if (Time.timeSinceLevelLoad < 0.5f) {
				return;
			}
			
			if (GameHandler.instance == null || Metronom.getInstance() == null) {
				return;
			}
			if(audioSource == null || audioSource.clip == null || this.audioListener == null) {
				return;
			}
			if(!audioSource.clip.isReadyToPlay) {
				return;
			}
			
			SetLooping();
			HandleFreezeMode();

		if(Application.isPlaying && audioSource && audioListener) {

			CalculateVolume();
	        
	        // play is a standing request: whenever the source has stopped, it is started again, so
	        // loops run for as long as play stays true.
	        if (play && !audioSource.isPlaying) {
	            audioSource.Play();
				firstPlay = false;
	        }

	        // A non-looping sound without externalControl plays once: the request is cleared on the
	        // frame it is seen playing, so it is not started again when it ends.
	        if (audioSource.isPlaying && !externalControl && !looping) {
	            play = false;
	        }
	        
	        // autoPlay starts the sound once, on the first frame that passes the checks above with
	        // a positive volume.
	        if(autoPlay && firstPlay && volume > 0){
	            audioSource.Play();
	            play = true;
	            firstPlay = false;
	        }
	    }
		}
		
		catch (System.DivideByZeroException e)
		{
			 Debug.Log(gameObject.name + "exeption in audio update " + e);
		}
	}

	private void SetLooping() {
		if(this.audioSource.loop != looping) audioSource.loop = looping;
	}

	private void HandleFreezeMode() {
		if(audioSource == null) {
			return;
		}

	    // isStarted limits the restart to one Play per unfreeze. wasPlaying stays true after the
	    // first freeze.
	    if(Time.timeScale == 0) {
	        if(this.audioSource.isPlaying) {
	            play = false;
	           this.audioSource.Stop();
	            this.wasPlaying = true;
				isStarted = false;
	        }
	    } else {
	        if(this.wasPlaying && !this.audioSource.isPlaying && looping && !isStarted) {
	            play = true;
	            this.audioSource.Play();
				isStarted = true;
	        }
	    }
	}

	private void CalculateVolume() {
		try {
			count++;
			if(count % ignoreCountTo != 0) {
				return;
			}

			float dist = Vector2.Distance(new Vector2(thisTransform.position.x, thisTransform.position.y), new Vector2(audioListener.position.x, audioListener.position.y));
			if(soundDist == 0){
				return;
			} 

			if(this.audioSource == null || audioSource.clip == null || !audioSource.isPlaying) {
				return;
			}
			// Runs on every third call only. With soundDist 250 and volume 1, a listener 100 units
			// away gives (1 - 0.4) * 1 = 0.6. At 250 units or more the result clamps to 0.
			float vol = (dist / soundDist * -1 + 1) * volume;
			audioSource.volume = Mathf.Clamp(vol, 0, 1);
		}
		catch (System.DivideByZeroException e)
		{
			Debug.Log(gameObject.transform.parent.name + "  / " + gameObject.name + "  division by zero exception " + e);
		}
	}

    public void PlaySound(){
        if(looping) play = true;
        play = true;
        if(!looping && base.audio.clip){
            // For a one-shot, StopAfterPlay is scheduled by name after one clip length to clear
            // play.
            Tools.Invoke("StopAfterPlay", base.audio.clip.length, this.gameObject);
        }
    }

    public void StopAfterPlay(){
        play = false;
    }

    public void StopSound(){
        play = false;
        audioSource.Stop();
    }
    #endregion
}
