// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener; sources play for their clip's length in real time, nothing is heard.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Placeholder clips last 1 s.
		internal float lengthSeconds = 1f;

		internal AudioClip()
		{
		}

		public float length
		{
			get
			{
				return lengthSeconds;
			}
		}

		public bool isReadyToPlay
		{
			get
			{
				return true;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		static float volumeValue = 1f;

		internal AudioListener()
		{
		}

		public static float volume
		{
			get
			{
				return volumeValue;
			}
			set
			{
				volumeValue = value;
			}
		}
	}

	// Playback runs on unscaled time (Time.realtimeSinceStartup) and is computed when asked: a source
	// plays from Play until its clip's length / |pitch| has passed (forever while loop is on).
	// playOnAwake: Behaviours get no Awake here, so the source "awakes" the first time it is used while
	// its object is active in the scene; if playOnAwake is on and it has a clip then, it counts as
	// playing since it was created. The playback state lives outside the component's fields, so an
	// Instantiate copy starts silent (and awakes on its own).
	public class AudioSource : Behaviour
	{
		sealed class Playback
		{
			internal float createdAt;
			internal bool awoken;
			internal bool playing;
			// While playing: the real time the run started (later than now while a delayed Play waits) and the clip position then.
			internal float startReal;
			internal float startPos;
			// While not playing: the position a Play resumes from (kept by Pause and by setting time; 0 after Stop or the end).
			internal float pos;
			internal float oneShotEnd = float.NegativeInfinity;
		}

		static readonly ConditionalWeakTable<AudioSource, Playback> playbacks = new ConditionalWeakTable<AudioSource, Playback>();

		AudioClip clipValue;
		float volumeValue = 1f;
		float pitchValue = 1f;
		bool loopValue;
		bool playOnAwakeValue = true;
		bool ignoreListenerVolumeValue;
		AudioVelocityUpdateMode velocityUpdateModeValue;

		internal AudioSource()
		{
			playbacks.Add(this, NewPlayback());
		}

		static Playback NewPlayback()
		{
			Playback pb = new Playback();
			pb.createdAt = Time.realtimeSinceStartup;
			return pb;
		}

		static float Now
		{
			get
			{
				return Time.realtimeSinceStartup;
			}
		}

		bool Runs
		{
			get
			{
				GameObject go = gameObject;
				return IsAlive(this) && go != null && go.inScene && !go.isAsset && !go.wakeDeferred && go.activeFlag;
			}
		}

		// The playback brought up to now: the awake check, the end of a run, a stop when the object is inactive or disabled.
		Playback State()
		{
			Playback pb = playbacks.GetValue(this, k => NewPlayback());
			if (!pb.awoken && Runs)
			{
				pb.awoken = true;
				if (playOnAwakeValue && clipValue != null && enabled)
				{
					pb.playing = true;
					pb.startReal = pb.createdAt;
					pb.startPos = 0f;
				}
			}
			if (pb.playing)
			{
				if (clipValue == null || !enabled || !Runs)
				{
					StopNow(pb);
				}
				else if (!loopValue && pitchValue != 0f && Position(pb) >= clipValue.length)
				{
					StopNow(pb);
				}
			}
			return pb;
		}

		static void StopNow(Playback pb)
		{
			pb.playing = false;
			pb.pos = 0f;
		}

		// The clip position, not wrapped for looping.
		float Position(Playback pb)
		{
			if (!pb.playing)
			{
				return pb.pos;
			}
			float now = Now;
			if (now <= pb.startReal)
			{
				return pb.startPos;
			}
			return pb.startPos + (now - pb.startReal) * Math.Abs(pitchValue);
		}

		// Makes the current position the new starting point (before the pitch or loop changes).
		void Reanchor(Playback pb)
		{
			if (pb.playing && Now > pb.startReal)
			{
				pb.startPos = Wrapped(Position(pb));
				pb.startReal = Now;
			}
		}

		float Wrapped(float position)
		{
			if (loopValue && clipValue != null && clipValue.length > 0f)
			{
				return position % clipValue.length;
			}
			return position;
		}

		public AudioClip clip
		{
			get
			{
				return clipValue;
			}
			set
			{
				Playback pb = State();
				if (!ReferenceEquals(value, clipValue))
				{
					// A new clip stops what the source was playing.
					StopNow(pb);
				}
				clipValue = value;
			}
		}

		public float volume
		{
			get
			{
				return volumeValue;
			}
			set
			{
				volumeValue = Mathf.Clamp01(value);
			}
		}

		public float pitch
		{
			get
			{
				return pitchValue;
			}
			set
			{
				Playback pb = State();
				Reanchor(pb);
				pitchValue = value;
			}
		}

		public bool loop
		{
			get
			{
				return loopValue;
			}
			set
			{
				Playback pb = State();
				Reanchor(pb);
				loopValue = value;
			}
		}

		public bool playOnAwake
		{
			get
			{
				return playOnAwakeValue;
			}
			set
			{
				State();
				playOnAwakeValue = value;
			}
		}

		public bool ignoreListenerVolume
		{
			get
			{
				return ignoreListenerVolumeValue;
			}
			set
			{
				ignoreListenerVolumeValue = value;
			}
		}

		public AudioVelocityUpdateMode velocityUpdateMode
		{
			get
			{
				return velocityUpdateModeValue;
			}
			set
			{
				velocityUpdateModeValue = value;
			}
		}

		// The playback position in seconds within the clip.
		public float time
		{
			get
			{
				return Wrapped(Position(State()));
			}
			set
			{
				Playback pb = State();
				float t = Math.Max(0f, value);
				if (!pb.playing)
				{
					pb.pos = t;
				}
				else if (Now < pb.startReal)
				{
					pb.startPos = t;
				}
				else
				{
					pb.startReal = Now;
					pb.startPos = t;
				}
			}
		}

		public bool isPlaying
		{
			get
			{
				Playback pb = State();
				return pb.playing || Now < pb.oneShotEnd;
			}
		}

		// Starts the clip (again from the start if it was playing; from the paused or set position otherwise).
		public void Play()
		{
			Start(0f);
		}

		// Starts after delay samples at 44100 Hz; the source counts as playing from now.
		public void Play(ulong delay)
		{
			Start(delay / 44100f);
		}

		void Start(float delaySeconds)
		{
			Playback pb = State();
			if (clipValue == null)
			{
				return;
			}
			float from = pb.playing ? 0f : pb.pos;
			pb.playing = true;
			pb.startReal = Now + delaySeconds;
			pb.startPos = from;
		}

		public void Pause()
		{
			Playback pb = State();
			if (pb.playing)
			{
				pb.pos = Wrapped(Position(pb));
				pb.playing = false;
			}
		}

		public void Stop()
		{
			Playback pb = State();
			StopNow(pb);
			pb.oneShotEnd = float.NegativeInfinity;
		}

		// Plays clip once beside the source's own clip; the source counts as playing until it ends.
		public void PlayOneShot(AudioClip clip)
		{
			Playback pb = State();
			if (clip == null)
			{
				return;
			}
			float end = pitchValue == 0f ? float.PositiveInfinity : Now + clip.length / Math.Abs(pitchValue);
			pb.oneShotEnd = Math.Max(pb.oneShotEnd, end);
		}

		// Unity plays the clip on a temporary object at the point; nothing is heard here and nothing waits on it.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}
}
