/*
 * Keeps an eighth-of-a-measure beat counter locked to the playback time of the active player in
 * MusicLooperWii, and drives other sound code from it. Each frame while musicPlay is set, Update
 * compares the track's current eighth with beatSub8Counter and calls Tick on a mismatch. Tick
 * forwards the step to GameHandler.instance.maxSounds, advances the counter and measure, and calls
 * the looper at each new measure. HandleStartMusic must run before music plays, since it fetches
 * the looper that UpdateDeltaTime reads.
 */
using UnityEngine;

// Metronome counts the time for when to play a sound.
// plays music in sychronization.
// follows the temp from the loopingMusicClass.
public class Metronom : MonoBehaviour {
	public bool musicPlay;
	public int bpm;
	public float secondsPerMeasure;
	public int measure;
	public int loopLength = 4;
	float beatTimer;
	public int beatSub8Counter; 
	int oldBeatSub8Counter; 
	static Metronom instance;
	public float beat8;
	
	
	private float realtimeDeltaTime;
	
	private float metronomStartup;
	private float startupTime;
	public GameObject microphone;
	
	//Wii music looper and the clip time read from it
	MusicLooperWii musicLooper;
	float lastTime;
	float nextBeat;
	
	
	void Awake() {
		metronomStartup = Time.realtimeSinceStartup;
		measure = 0;		
		instance = this;
		
		// At 120 bpm this gives 60/120*4 = 2 seconds per measure and beat8 = 0.25 seconds.
		secondsPerMeasure = ((60.0f/bpm)*4);
		beat8 = secondsPerMeasure/8;
		
		transform.localPosition = Vector3.zero;
	}
	
	// Use this for initialization
	void Start () {
		measure = 0;

		Message.Instance.Listen("maxDeath", this);
		Message.Instance.Listen("startFade", this);
		Message.Instance.Listen("endlevelFeedback", this);
		microphone = GameObject.Find("Microphone");
		transform.parent = microphone.transform;
		gameObject.transform.localPosition = Vector3.zero;
	}
	void GetMusicloop(){ 
		musicLooper = (MusicLooperWii) GameObject.FindObjectOfType (typeof(MusicLooperWii));
	}
	public void ChangeTempo(int newBpm){
		bpm = newBpm;
		secondsPerMeasure = 60.0f/bpm*4;
	}
	public void HandleShowEndlevelFeedback(){
		AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0, 1);
	}
	public void HandleStartMusic() {
		GetMusicloop();
		resetAll ();
		startupTime = Time.realtimeSinceStartup - metronomStartup;
		musicPlay = true;
		// Tells the looper about measure 0 right away instead of waiting for the first wrap in
		// Tick.
		musicLooper.Tick(measure);
	}
	public void HandleResumeGame() {
		resetAll ();
		musicPlay = true;
	}
	public void HandleMaxDeath() {
		musicPlay = false;
		resetAll ();
	}
	public void KillMusic() {
		musicPlay = false;
		resetAll ();
	}
	public void StartMusic() {
		resetAll ();
	}
	public static Metronom getInstance(){
		return instance;
	}
	
	// Deltatime clock to run consistently to music. Plays sound with help from this clock.
	private void UpdateDeltaTime() {
		if(musicLooper.audio != null){
			if(musicPlay) {				
				if (musicLooper.activePlayer == -1)
					return;
				
				// Skips frames where the track time has not moved, so no beat is counted twice.
				if (lastTime == musicLooper.musicPlayers[musicLooper.activePlayer].audio.time)
					return;
				
				lastTime = musicLooper.musicPlayers[musicLooper.activePlayer].audio.time;
				
				// With secondsPerMeasure 2 and audio time 3.3 s: 3.3/0.25 = 13.2, truncated to 13,
				// and 13 % 8 = 5.
				int musicBeat = ((int)(musicLooper.musicPlayers[musicLooper.activePlayer].audio.time/(secondsPerMeasure/8)))%8;
				// Tick advances the counter by one per call, so after a skipped eighth or a track
				// restart it catches up over the following frames.
				if(beatSub8Counter != musicBeat) {
					Tick ();
				}
			}	
			else {
				resetAll();
			}
		}
	}
	
	private void Tick() {
		if(GameHandler.instance == null){
			return;
		}
		
		GameHandler.instance.maxSounds.Tick();
		
		beatSub8Counter++;
		// Eight eighths make a measure; measure wraps at loopLength, 4 by default, so it counts 0
		// to 3.
		if(beatSub8Counter == 8) {
			beatSub8Counter = 0;
			measure++;
			if(measure == loopLength) {
				measure = 0;
			}
		}
		if(beatSub8Counter == 0) {
			musicLooper.Tick(measure);					
		}
	}
	
	public void resetAll() {		
		beatSub8Counter = 0;
		measure = 0;
	}
	
	void Update() {
		if(musicPlay) {
			UpdateDeltaTime();
		}		
	}
	
	
}
