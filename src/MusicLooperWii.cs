using UnityEngine;

/// <summary>
/// Two players cross-fade between single music loops; the active one is chosen by activePlayer (0
/// or 1), and -1 stops the per-frame playback and freeze logic.
/// </summary>
public class MusicLooperWii: MonoBehaviour 
{
	// music player configs
	public GameObject[] musicPlayers = new GameObject[2];

	public bool MusicPlay;
	GameObject obj;
	public AudioClip tempMusicLoop;
	public AudioClip musicLoop;
	public AudioClip secondaryMusicLoop;
	AudioClip oldMusicLoop;
	public GameObject musicPlayer;
	public GameObject musicPlayer2;
	int fadeInNum = 0;
	int fadeOutNum = 0;

	public AudioClip   	  pauseMusik;
	public float       	  pauseMusikVol = 0.5f;
	AudioSource			  pauseMusikPlayer;

	public int musicLoopPlays = 0;
	public int loopArea;
	public int tempLoopArea;

	float musicLvl       = 1.0f;
	int rndNum;
	int oldMeas = 999;

	[HideInInspector]
	public int activePlayer = 1;

	bool oldFreezeVal;

	/* 	variable to check whether to play a sound or not at game start
		because player won't move if game hasn't started yet
	*/ 
	bool startSoundPlayed = false;

	void Start ()
	{
		oldMusicLoop = musicLoop;
		Message.Instance.Listen("startFade", this);

		// freeze sound
		freezeSoundHolder = (AudioSource)gameObject.AddComponent("AudioSource");
		freezeSoundHolder.clip = freezeSound;
		freezeSoundHolder.volume = freezeSoundVol;
		freezeSoundHolder.playOnAwake = false;
		freezeSoundHolder.ignoreListenerVolume = true;

		// the sound players way
		musicPlayer = (GameObject)Instantiate(musicPlayer);
		musicPlayer.transform.parent = transform;
		musicPlayer.transform.localPosition = new Vector3(0,0,20);
		musicPlayer.audio.clip = musicLoop;
		musicPlayer.audio.loop = true;
		musicPlayer.audio.volume = AudioMixer.Instance.MusicLvl;

		musicPlayer.audio.playOnAwake = false;

		musicPlayer.audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

		musicPlayer.audio.ignoreListenerVolume = true;

		// otherway around
		musicPlayer2 = (GameObject)Instantiate(musicPlayer, musicPlayer.transform.position, musicPlayer.transform.rotation);
		musicPlayer2.name = "musicPlayer2";
		musicPlayer2.transform.parent = musicPlayer.transform.parent;
		musicPlayer2.audio.playOnAwake = false;
		musicPlayer2.audio.Stop();
		musicPlayer2.audio.ignoreListenerVolume = true;


		// pausemusic
		pauseMusikPlayer = (AudioSource)gameObject.AddComponent("AudioSource");
		pauseMusikPlayer.clip = pauseMusik;
		pauseMusikPlayer.loop = true;
		pauseMusikPlayer.playOnAwake = false;
		pauseMusikPlayer.ignoreListenerVolume = true;


		// fadeout-fadein music sound
		fadeSound = (AudioSource)gameObject.AddComponent("AudioSource");
		fadeSound.clip = fadeIn;
		fadeSound.volume = 0.2f;
		fadeSound.loop = false;
		fadeSound.playOnAwake = false;
		fadeSound.ignoreListenerVolume = true;

		// add to musicplayers object
		musicPlayers[0] = this.musicPlayer;
		musicPlayers[1] = this.musicPlayer2;
	}

	public AudioClip fadeOut;
	public AudioClip fadeIn;

	public AudioClip freezeSound;
	public float freezeSoundVol;
	AudioSource freezeSoundHolder;

	AudioSource fadeSound;

	public void NewPausemusic(AudioClip newPausemusic){
		// if background music is turned off, don't play music
		if(!SaveHandler.Instance.backgroundMusic){return;}
		
		pauseMusikPlayer.clip = newPausemusic;
	}

	public void HandleResumeGameFade()
	{

		// if background music is turned off, don't play music
		if(!SaveHandler.Instance.backgroundMusic){return;}

		Debug.Log("resuming game");
		fadeSound.clip = fadeIn;
		fadeSound.Play();
	}

	public void HandleEndGame()
	{
		
		// if background music is turned off, don't play music
		if(!SaveHandler.Instance.backgroundMusic){return;}
		
		Debug.Log("stopping game");
		fadeSound.clip = fadeOut;
		fadeSound.Play();
	}

	public void HandleBeginGame()
	{
	}
	
	
	void Update ()
	{	
		// nothing runs until the metronome and the mixer exist
		if(Metronom.getInstance() == null || AudioMixer.Instance == null) return; 

		
		if(Metronom.getInstance().musicPlay)
		{
			musicLvl = AudioMixer.Instance.getVolume();
		}

		// With timeScale at 0 both players are muted; later steps in the same frame may still set
		// volume again.
		if(Time.timeScale == 0){
			musicPlayer.audio.volume = 0;
			musicPlayer2.audio.volume = 0;
		}

		// Plays the fade clip once on the first frame it is idle, as a start sound.
		if(!fadeSound.isPlaying && !startSoundPlayed){fadeSound.Play(); startSoundPlayed = true;}

		// if music is off, mute music player
		if(!Metronom.getInstance().musicPlay && activePlayer != -1){
			musicPlayers[activePlayer].audio.volume = 0;
			pauseMusikPlayer.volume = 0;
		}

		// if music is on and the active player isn't playing, play it
		if(Metronom.getInstance().musicPlay && activePlayer != -1 && !musicPlayers[activePlayer].audio.isPlaying){
			musicPlayers[activePlayer].audio.Play();
			musicPlayers[activePlayer].audio.volume = musicLvl;
		}

		// if music is on and the pause music isn't playing, play it
		if(Metronom.getInstance().musicPlay && activePlayer != -1 && !pauseMusikPlayer.isPlaying){
			pauseMusikPlayer.Play();
		}

		// only run these things if the music is on
		if(Metronom.getInstance().musicPlay)
		{
			// FadePlayers runs before the freeze logic so the freeze volume changes take priority
			// this frame.
			FadePlayers();

			// if game is frozen, but music is not frozen yet, switch to pause music
			if(GameHandler.instance != null && GameHandler.instance.freezeMode && !isFrozen && activePlayer != -1 ){
				freezeSoundHolder.Play();

				if(AudioMixer.Instance.noMusic){
					pauseMusikPlayer.volume = 0;
				}else{
					pauseMusikPlayer.volume = pauseMusikVol;
				}

				musicPlayers[activePlayer].audio.volume = 0;
				isFrozen = true;

			// if game is not frozen, but music is frozen, remove it
			}else if(GameHandler.instance != null && !GameHandler.instance.freezeMode && isFrozen && activePlayer != -1){
				freezeSoundHolder.Play();
				pauseMusikPlayer.volume = 0;
				musicPlayers[activePlayer].audio.volume = musicLvl;
				isFrozen = false;
			}
			
			// if game is running, make sure active music is playing; a player fading in is left to
			// FadePlayers
			if(!isFrozen && activePlayer != -1 && fadeInNum == 0){
				musicPlayers[activePlayer].audio.volume = musicLvl;
			}
		}
		
		// if background music is not on
		if(!SaveHandler.Instance.backgroundMusic){
			fadeSound.volume = 0;
			musicPlayer.audio.volume = 0;
			musicPlayer2.audio.volume = 0;
			musicPlayers[0].audio.volume = 0;
			musicPlayers[1].audio.volume = 0;
			pauseMusikPlayer.volume = 0;
			freezeSoundHolder.volume = 0;
		}
	}

	bool isFrozen = false;

	/// <summary>
	/// Called once per measure. On measure 0 the active player and pause music restart together so
	/// both stay on the bar grid.
	/// </summary>
	public void Tick(int measure){
		
		// play normal music player on measure 0
		if(measure == 0)
		{

			if(activePlayer != -1){
				musicPlayers[activePlayer].audio.Play();
				pauseMusikPlayer.Play();
			}

			if(musicLoop != oldMusicLoop){
				oldMusicLoop = musicLoop;
				musicLoopPlays = 0;
			}
			
			if(musicLoop == oldMusicLoop){
				musicLoopPlays ++;
				// Random.Range(1,2) with ints always returns 1, so the swap happens after every
				// full loop at measure 0: the secondary loop is queued and the current one becomes
				// the secondary.
				if(musicLoopPlays >= Random.Range(1,2)){
					tempMusicLoop = secondaryMusicLoop;
					secondaryMusicLoop = musicLoop;
					musicLoopPlays = 0;
				}
			}
		}

		oldMeas = measure;

		// on measures 0,2,4 or 6 try to switch tracks, if new track 
		//  is given the the ongoing track changes
		if(measure == 0 || measure == 2 || measure == 4 || measure == 6){

			// if a new music loop is given
			// switch the music track
			if(tempMusicLoop != null && tempMusicLoop != musicLoop){

				musicLoop = tempMusicLoop;
						
				if(activePlayer == 0){
					fadeOutNum = 1;
					musicPlayer2.audio.clip = musicLoop;
					// Play is called before setting time, so the new player starts at the same
					// position as the outgoing one.
					musicPlayer2.audio.Play();
					musicPlayer2.audio.time = musicPlayer.audio.time;
					fadeInNum = 2;
					activePlayer = 1;
				}else{
					fadeOutNum = 2;
					musicPlayer.audio.clip = musicLoop;
					musicPlayer.audio.Play();
					musicPlayer.audio.time = musicPlayer2.audio.time;
					fadeInNum = 1;
					activePlayer = 0;
				}
				
			}
		}

	}
	
	/// <summary>
	/// Volumes move 0.05 per frame; from 0 to a level of 1.0 this takes 20 frames. The faded-out
	/// player is stopped once silent so it does not keep playing at 0.
	/// </summary>
	void FadePlayers(){
		
		// make inactive player audible
		if(fadeInNum > 0){			
			if(musicPlayers[fadeInNum-1].audio.volume < musicLvl){
				musicPlayers[fadeInNum-1].audio.volume += 0.05f;
			}else{
				fadeInNum = 0;
			}
		}
		
		// make odl player fade out
		if(fadeOutNum > 0){
			if(musicPlayers[fadeOutNum-1].audio.volume > 0){
				musicPlayers[fadeOutNum-1].audio.volume -= 0.05f;
			}else{
				musicPlayers[fadeOutNum-1].audio.Stop();
				fadeOutNum = 0;
			}
		}
	}
}
