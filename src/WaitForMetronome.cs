using UnityEngine;

/// <summary>
/// Holds back a one-shot sound until the metronome's next eighth beat, so effects fall in time with
/// the music, then plays it at pos and removes itself. Tools.MakeSoundObject adds it. The volume
/// falls with the 2D distance to the listener and reaches 0 at soundDist, as in Audio.
/// </summary>
public class WaitForMetronome : MonoBehaviour
{
	public AudioClip audioClip;
	public int soundDist;
	public Vector3 pos;
	
	private int startBeat;
	private float startTime;
	private bool played = false;
	
	void Start()
	{
		startTime = Time.realtimeSinceStartup;
		Metronom metronome = Metronom.getInstance();
		if (metronome != null)
		{
			startBeat = metronome.beatSub8Counter;
		}
	}
	
	void Update()
	{
		if (played)
		{
			return;
		}
		
		Metronom metronome = Metronom.getInstance();
		// Without running music no beat will come, so the sound plays at once. An eighth is the
		// longest wait, in case the beat counter misses a tick.
		if (metronome == null || !metronome.musicPlay || metronome.beatSub8Counter != startBeat || Time.realtimeSinceStartup - startTime >= metronome.beat8)
		{
			Play();
		}
	}
	
	private void Play()
	{
		played = true;
		if (audioClip != null)
		{
			AudioSource.PlayClipAtPoint(audioClip, pos, Volume());
		}
		Destroy(this);
	}
	
	private float Volume()
	{
		if (soundDist <= 0 || GameHandler.instance == null || GameHandler.instance.audioListener == null)
		{
			return 1.0f;
		}
		Vector3 listener = GameHandler.instance.audioListener.transform.position;
		float dist = Vector2.Distance(new Vector2(pos.x, pos.y), new Vector2(listener.x, listener.y));
		return Mathf.Clamp01(1 - dist / soundDist);
	}
}
