/*
 * Plays layered looping music for the level: five layers (bas, tromme, melodi, mid1, mid2) each
 * hold one AudioSource child per loop area, and only the sources at index loopArea are started.
 * Start builds those children from the clip arrays. Update reads measure and timing from Metronom
 * each frame and sets layer volumes from freeze mode, the mixer level and the saved
 * background-music setting. On each new measure it may adopt a requested loop area, restarts on
 * measure 0 and resyncs every source to the measure's start time. MusicTrigger supplies the
 * requested area and layer flags.
 */
using UnityEngine;

public class MusicLooper: MonoBehaviour 
{
	/// <summary>
	/// The array index is the loop area; ResetLoops, SyncUp and AdjustClipVolume index every layer
	/// with bas.Length, so all five clip arrays need at least that many entries.
	/// </summary>
	public AudioClip[] bas = new AudioClip[10];
	public AudioClip[] melodi = new AudioClip[10];
	public AudioClip   pauseMusik;
	public float       pauseMusikVol = 0.5f;
	/// <summary>
	/// Child objects built in Start, one per clip, with the same indices as the matching clip
	/// arrays.
	/// </summary>
	GameObject[]       goBas;
	GameObject[]       goTromme;
	GameObject[]       goMid1;
	GameObject[]       goMid2;
	GameObject[]       goMelodi;
	GameObject         pauseMusikPlayer;
	
	public AudioClip[] mid1 = new AudioClip[10];
	public AudioClip[] mid2 = new AudioClip[10];
	public AudioClip[] tromme = new AudioClip[10];
	
	/// <summary>
	/// In ResetLoops a layer whose flag is false is neither started nor stopped, so it keeps
	/// whatever play state it had.
	/// </summary>
	public bool melodiPlay;
	public bool mid1Play;
	public bool mid2Play;
	public bool trommePlay;
	public bool basPlay;
	/// <summary>
	/// loopArea is the area currently sounding; tempLoopArea is the requested one, adopted only on
	/// a fitting measure in Update.
	/// </summary>
	public int loopArea;
	public int tempLoopArea;

	public bool MusicPlay;

	MaxStates maxState;

	float musicLvl;
	int rndNum;
	int curMeas;
	float secondsPerMeasure;
	int loopLength;
	/// <summary>
	/// 999 differs from any real measure, so the first measure read in Update always runs the
	/// per-measure block.
	/// </summary>
	int oldMeas = 999;

	/// <summary>
	/// The mid2 volume in Update is only rewritten when the metronome's beat subdivision counter
	/// has changed since the last frame.
	/// </summary>
	int oldBeatSub8Counter;
	void Start () 
	{
		// Needs a GameObject named "Max" with a Max component; its state object is cached once
		// here.
		maxState = ((Max)GameObject.Find("Max").GetComponent(typeof(Max))).state;
		
		goBas = new GameObject[bas.Length];
		goTromme = new GameObject[tromme.Length];
		goMelodi = new GameObject[melodi.Length];
		goMid1 = new GameObject[mid1.Length];
		goMid2 = new GameObject[mid2.Length];
		
		// Starts at volume 0; Update raises it to pauseMusikVol only in freeze mode.
		pauseMusikPlayer = new GameObject("pauseMusikPlayer");
		pauseMusikPlayer.AddComponent("AudioSource");
		pauseMusikPlayer.transform.parent = this.transform;
		pauseMusikPlayer.audio.clip = pauseMusik;
		pauseMusikPlayer.audio.volume = 0;
		pauseMusikPlayer.audio.loop = true;
		
		
		// Children are named from 1, for example "bas1" for index 0; playOnAwake is off so nothing
		// sounds until ResetLoops starts an area.
		for (int p = 0; p < bas.Length; p++) 
		{
			goBas[p] = new GameObject("bas" + (p + 1));
			goBas[p].transform.parent = this.transform;
			goBas[p].AddComponent("AudioSource");
			goBas[p].audio.clip = bas[p];
			goBas[p].audio.playOnAwake = false;
		}
		for (int i = 0; i < tromme.Length; i++) 
		{
			goTromme[i] = new GameObject("tromme" + (i + 1));
			goTromme[i].transform.parent = this.transform;
			goTromme[i].AddComponent("AudioSource");
			goTromme[i].audio.clip = tromme[i];
			goTromme[i].audio.playOnAwake = false;
		}
		for (int u = 0; u < melodi.Length; u++) 
		{
			goMelodi[u] = new GameObject("melodi" + (u + 1));
			goMelodi[u].transform.parent = this.transform;
			goMelodi[u].AddComponent("AudioSource");
			goMelodi[u].audio.clip = melodi[u];
			goMelodi[u].audio.playOnAwake = false;
		}
		for (int i = 0; i < mid1.Length; i++) 
		{
			goMid1[i] = new GameObject("mid1" + (i + 1));
			goMid1[i].transform.parent = this.transform;
			goMid1[i].AddComponent("AudioSource");
			goMid1[i].audio.clip = mid1[i];
			goMid1[i].audio.playOnAwake = false;
		}
		for (int o = 0; o < mid2.Length; o++) 
		{
			goMid2[o] = new GameObject("mid2" + (o + 1));
			goMid2[o].transform.parent = this.transform;
			goMid2[o].AddComponent("AudioSource");
			goMid2[o].audio.clip = mid2[o];
			goMid2[o].audio.playOnAwake = false;
		}
		// MusicTrigger sets the other four flags but not this one, so mid2 stays enabled from here
		// on.
		mid2Play = true;
	}

	/// <summary>
	/// Starts the enabled layers of loopArea from the beginning and stops the same layers in every
	/// other area; for example with loopArea 2 and basPlay set, goBas[2] plays and every other
	/// goBas source stops.
	/// </summary>
	void ResetLoops()
	{
		for(int i = 0; i < bas.Length; i++)
		{
			if(i == loopArea)
			{
				if(basPlay){goBas[i].audio.Play();}
				if(trommePlay){goTromme[i].audio.Play();}
				if(melodiPlay){goMelodi[i].audio.Play();}
				if(mid1Play){goMid1[i].audio.Play();}
				if(mid2Play){goMid2[i].audio.Play();}
			} else {
				if(basPlay){goBas[i].audio.Stop();}
				if(trommePlay){goTromme[i].audio.Stop();}
				if(melodiPlay){goMelodi[i].audio.Stop();}
				if(mid1Play){goMid1[i].audio.Stop();}
				if(mid2Play){goMid2[i].audio.Stop();}
			}
		}
			
		// Restarting the measure count along with the clips keeps measure × secondsPerMeasure
		// matching the clips' playback position.
		Metronom.getInstance().measure = 0;
	}
	
	// resync all the tracks
	void SyncUp()
	{
		// Target time is secondsPerMeasure × curMeas, for example 2.0 s per measure at measure 3
		// gives 6.0 s; a source only seeks when it has drifted more than 0.02 s from that.
		for(int i = 0; i < bas.Length; i++)
		{
			if(Mathf.Abs(goBas[i].audio.time - secondsPerMeasure * curMeas) > 0.02f)
			{
				goBas[i].audio.time = secondsPerMeasure * curMeas;
			}
			if(Mathf.Abs(goTromme[i].audio.time - secondsPerMeasure * curMeas) > 0.02f)
			{
				goTromme[i].audio.time = secondsPerMeasure * curMeas;
			}
			if(Mathf.Abs(goMelodi[i].audio.time - secondsPerMeasure * curMeas) > 0.02f)
			{
				goMelodi[i].audio.time = secondsPerMeasure * curMeas;
			}
			if(Mathf.Abs(goMid1[i].audio.time - secondsPerMeasure * curMeas) > 0.02f)	
			{
				goMid1[i].audio.time = secondsPerMeasure * curMeas;
			}
			if(Mathf.Abs(goMid2[i].audio.time - secondsPerMeasure * curMeas) > 0.02f)
			{
				goMid2[i].audio.time = secondsPerMeasure * curMeas;
			}
			if(Mathf.Abs(pauseMusikPlayer.audio.time - secondsPerMeasure * curMeas ) > 0.02f)
			{
				pauseMusikPlayer.audio.time = secondsPerMeasure * curMeas;
			}
		}
	}

	/// <summary>
	/// mid2's volume is set per beat from Max's idle state in Update; here it is only held at or
	/// under newVol, so freezing and the music settings mute it too.
	/// </summary>
	void AdjustClipVolume(float newVol)
	{
		for(int i = 0; i < bas.Length; i++)
		{
			goBas[i].audio.volume = newVol;
			goMid1[i].audio.volume = newVol;
			goTromme[i].audio.volume = newVol;
			goMelodi[i].audio.volume = newVol;
			goMid2[i].audio.volume = Mathf.Min(goMid2[i].audio.volume, newVol);
		}
	}
	
	void Update ()
	{
		// Only the current area's mid2 source is changed; AdjustClipVolume runs later in the same
		// frame and caps it, so freeze and music-off still silence it.
		if(Metronom.getInstance().beatSub8Counter != oldBeatSub8Counter)
		{
			if(maxState.subState == MaxStates.SubStates.ON_GROUND_IDLE){goMid2[loopArea].audio.volume = 0;}
			else{goMid2[loopArea].audio.volume = 1;}
		}
		oldBeatSub8Counter = Metronom.getInstance().beatSub8Counter;
		// Setting the mixer level to 0 makes later frames pass 0 to AdjustClipVolume.
		if (Input.GetKeyUp("m")) {
			AudioMixer.Instance.MusicLvl = 0.0f;
		}
		
		// Zero means not read yet, so these are copied from Metronom on the first frame it reports
		// a nonzero value and then kept.
		if(secondsPerMeasure == 0){secondsPerMeasure = Metronom.getInstance().secondsPerMeasure;}
		if(loopLength == 0){loopLength = Metronom.getInstance().loopLength;}
		
		if(Metronom.getInstance().musicPlay)
		{
			musicLvl = AudioMixer.Instance.MusicLvl;
			curMeas = Metronom.getInstance().measure;
			
			// switch to pause music and turn down the loops if freezemode is enabled
			if(GameHandler.instance.freezeMode){
				pauseMusikPlayer.audio.volume = pauseMusikVol;
				AdjustClipVolume(0.0f);
			} else {
				pauseMusikPlayer.audio.volume = 0;
				AdjustClipVolume(musicLvl);
			}
			
			// Runs after the freeze branch, so with background music off everything is silenced
			// whatever the freeze state.
			if(!SaveHandler.Instance.backgroundMusic){
				pauseMusikPlayer.audio.volume = 0.0f;
				AdjustClipVolume(0.0f);
			}
		
			if(curMeas != oldMeas)
			{
				// switch tracks at fitting points
				if(tempLoopArea != loopArea)
				{
					// A request is only honoured on measures 0, 2, 4 or 6; a trigger hit during
					// measure 3 switches at measure 4, and ResetLoops then restarts the new area
					// and resets the measure to 0.
					if(curMeas == 0 || curMeas == 2 || curMeas == 4 || curMeas == 6)
					{
						loopArea = tempLoopArea;
						ResetLoops();
					}
				}
				if(curMeas == 0){ResetLoops();}
				SyncUp();
				// Recorded so the block above runs once per measure change, not every frame.
				oldMeas = curMeas;
			}
		}
	}
}
