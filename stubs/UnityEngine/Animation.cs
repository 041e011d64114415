// Stand-in for the Unity engine: the legacy Animation component, AnimationState and AnimationClip; states run their clocks, nothing moves.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Placeholder clips last 1 s; AddClip cuts clips of (lastFrame - firstFrame) / frameRate seconds.
		internal float lengthSeconds = 1f;
		internal float frameRate = 30f;
		// Default (0) means: the Animation's wrap mode.
		internal WrapMode wrapMode = (WrapMode)0;

		internal AnimationClip()
		{
		}
	}

	// A state's time runs in scaled time (Time.time) while it plays, times its speed, and is computed
	// when asked. A state whose wrap mode is Once (or Default) stops when its time reaches the clip's
	// length and goes back to 0, as Unity's does; Loop, PingPong and ClampForever keep counting
	// (time is not wrapped, so normalizedTime goes past 1).
	public class AnimationState : TrackedReference
	{
		const int ClampForever = 8;

		internal Animation owner;
		internal string stateName;
		internal AnimationClip clip;
		internal bool playing;
		// The time at which the last Once run ended (scaled time); a queued state starts from there.
		internal float endedAt = float.NegativeInfinity;

		float speedValue = 1f;
		WrapMode wrapModeValue;
		// While playing: time = anchorValue + (Time.time - anchorTime) * speed. While stopped: stoppedValue.
		float anchorTime;
		float anchorValue;
		float stoppedValue;

		internal AnimationState()
		{
		}

		public float length
		{
			get
			{
				return clip != null ? clip.lengthSeconds : 0f;
			}
		}

		public float time
		{
			get
			{
				owner.Refresh();
				return Raw(Time.time);
			}
		}

		public float normalizedTime
		{
			get
			{
				float len = length;
				return len > 0f ? time / len : 0f;
			}
		}

		public float speed
		{
			get
			{
				return speedValue;
			}
			set
			{
				owner.Refresh();
				Reanchor(Time.time);
				speedValue = value;
			}
		}

		public WrapMode wrapMode
		{
			get
			{
				return wrapModeValue;
			}
			set
			{
				owner.Refresh();
				wrapModeValue = value;
			}
		}

		internal void SetWrapMode(WrapMode mode)
		{
			wrapModeValue = mode;
		}

		float Raw(float now)
		{
			if (!playing)
			{
				return stoppedValue;
			}
			float dt = now - anchorTime;
			return anchorValue + (dt > 0f ? dt : 0f) * speedValue;
		}

		void Reanchor(float now)
		{
			if (playing)
			{
				anchorValue = Raw(now);
				anchorTime = now;
			}
		}

		bool StopsAtEnd
		{
			get
			{
				return wrapModeValue != WrapMode.Loop && wrapModeValue != WrapMode.PingPong && (int)wrapModeValue != ClampForever;
			}
		}

		// Starts playing at the given (scaled) time from the current time value; a playing state goes on.
		internal void Begin(float at)
		{
			if (playing)
			{
				return;
			}
			playing = true;
			anchorTime = at;
			anchorValue = stoppedValue;
		}

		// Stops and rewinds.
		internal void Halt()
		{
			playing = false;
			stoppedValue = 0f;
		}

		// Ends a Once run that has reached its end by now; true if it ended.
		internal bool Update(float now)
		{
			if (!playing || !StopsAtEnd || speedValue == 0f)
			{
				return false;
			}
			float len = length;
			float raw = Raw(now);
			if (speedValue > 0f && raw >= len)
			{
				endedAt = anchorTime + (len - anchorValue) / speedValue;
			}
			else if (speedValue < 0f && raw <= 0f)
			{
				endedAt = anchorTime - anchorValue / speedValue;
			}
			else
			{
				return false;
			}
			Halt();
			return true;
		}
	}

	// Clips come from the prefab: `animations` (the clips; a state per clip, named after the clip's
	// name without its folder), `clip` is `defaultClip` or else the first of them, and `lengths`
	// (optional, one per entry of animations) gives placeholder clips their length in seconds.
	// playAutomatically: Behaviours get no Awake here, so the component "awakes" the first time it is
	// used while its object is active in the scene, and then counts as playing its default clip since
	// it was created. States live outside the component's fields, so an Instantiate copy gets fresh
	// states from its clips.
	public class Animation : Behaviour
	{
#pragma warning disable 0649 // set by the prefab reader
		internal AnimationClip defaultClip;
		internal AnimationClip[] animations = new AnimationClip[0];
		internal float[] lengths;
#pragma warning restore 0649
		internal bool playAutomatically = true;
		WrapMode wrapModeValue = (WrapMode)0;

		sealed class Runtime
		{
			internal readonly List<AnimationState> states = new List<AnimationState>();
			internal readonly Queue<AnimationState> queue = new Queue<AnimationState>();
			internal float createdAt;
			internal bool built;
			internal bool awoken;
		}

		static readonly ConditionalWeakTable<Animation, Runtime> runtimes = new ConditionalWeakTable<Animation, Runtime>();

		internal Animation()
		{
			runtimes.Add(this, NewRuntime());
		}

		static Runtime NewRuntime()
		{
			Runtime rt = new Runtime();
			rt.createdAt = Time.time;
			return rt;
		}

		bool Runs
		{
			get
			{
				GameObject go = gameObject;
				return IsAlive(this) && go != null && go.inScene && !go.isAsset && !go.wakeDeferred && go.activeFlag;
			}
		}

		static string ClipName(AnimationClip clip)
		{
			string n = clip.name ?? "";
			int slash = n.LastIndexOf('/');
			return slash >= 0 ? n.Substring(slash + 1) : n;
		}

		Runtime R()
		{
			Runtime rt = runtimes.GetValue(this, k => NewRuntime());
			if (!rt.built)
			{
				rt.built = true;
				for (int i = 0; i < animations.Length; i++)
				{
					AnimationClip c = animations[i];
					if (c == null)
					{
						continue;
					}
					if (lengths != null && i < lengths.Length)
					{
						c.lengthSeconds = lengths[i];
					}
					AddState(rt, ClipName(c), c);
				}
				if (defaultClip != null && Find(rt, ClipName(defaultClip)) == null)
				{
					AddState(rt, ClipName(defaultClip), defaultClip);
				}
			}
			if (!rt.awoken && Runs)
			{
				rt.awoken = true;
				AnimationClip c = clip;
				if (playAutomatically && c != null && enabled)
				{
					AnimationState s = Find(rt, ClipName(c));
					if (s != null)
					{
						s.Begin(rt.createdAt);
					}
				}
			}
			return rt;
		}

		AnimationState AddState(Runtime rt, string stateName, AnimationClip c)
		{
			AnimationState s = Find(rt, stateName);
			if (s == null)
			{
				s = new AnimationState();
				s.owner = this;
				s.stateName = stateName;
				rt.states.Add(s);
			}
			s.clip = c;
			s.SetWrapMode((int)c.wrapMode != 0 ? c.wrapMode : wrapModeValue);
			return s;
		}

		static AnimationState Find(Runtime rt, string stateName)
		{
			foreach (AnimationState s in rt.states)
			{
				if (s.stateName == stateName)
				{
					return s;
				}
			}
			return null;
		}

		static bool AnyPlaying(Runtime rt)
		{
			foreach (AnimationState s in rt.states)
			{
				if (s.playing)
				{
					return true;
				}
			}
			return false;
		}

		internal void Refresh()
		{
			Advance();
		}

		// Brings every state up to now: Once runs that have ended stop, and queued states start when nothing else plays.
		Runtime Advance()
		{
			Runtime rt = R();
			float now = Time.time;
			float lastEnd = float.NegativeInfinity;
			foreach (AnimationState s in rt.states)
			{
				if (s.Update(now))
				{
					lastEnd = Math.Max(lastEnd, s.endedAt);
				}
			}
			while (rt.queue.Count > 0 && !AnyPlaying(rt))
			{
				AnimationState next = rt.queue.Dequeue();
				next.Halt();
				next.Begin(float.IsNegativeInfinity(lastEnd) ? now : lastEnd);
				if (next.Update(now))
				{
					lastEnd = next.endedAt;
				}
			}
			return rt;
		}

		public AnimationClip clip
		{
			get
			{
				if (defaultClip != null)
				{
					return defaultClip;
				}
				foreach (AnimationClip c in animations)
				{
					if (c != null)
					{
						return c;
					}
				}
				return null;
			}
		}

		public WrapMode wrapMode
		{
			get
			{
				return wrapModeValue;
			}
			set
			{
				Runtime rt = Advance();
				wrapModeValue = value;
				foreach (AnimationState s in rt.states)
				{
					s.SetWrapMode(value);
				}
			}
		}

		public bool isPlaying
		{
			get
			{
				return AnyPlaying(Advance());
			}
		}

		// null for a name with no state, as Unity.
		public AnimationState this[string name]
		{
			get
			{
				return Find(R(), name);
			}
		}

		// Adds the frames firstFrame..lastFrame of clip as a new clip and state called newName.
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			if (clip == null)
			{
				Debug.LogError("AddClip: the clip to add is null");
				return;
			}
			AnimationClip part = new AnimationClip();
			part.name = newName;
			part.frameRate = clip.frameRate;
			part.lengthSeconds = clip.frameRate > 0f ? Math.Max(0, lastFrame - firstFrame) / clip.frameRate : 0f;
			Runtime rt = R();
			AnimationClip[] grown = new AnimationClip[animations.Length + 1];
			Array.Copy(animations, grown, animations.Length);
			grown[animations.Length] = part;
			animations = grown;
			AddState(rt, newName, part);
		}

		AnimationState Lookup(Runtime rt, string name)
		{
			AnimationState s = Find(rt, name);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			}
			return s;
		}

		// Plays the state at once and stops (and rewinds) the others; a state that is already playing goes on from where it is.
		public bool Play(string animation)
		{
			Runtime rt = Advance();
			AnimationState s = Lookup(rt, animation);
			if (s == null)
			{
				return false;
			}
			rt.queue.Clear();
			foreach (AnimationState other in rt.states)
			{
				if (!ReferenceEquals(other, s))
				{
					other.Halt();
				}
			}
			s.Begin(Time.time);
			return true;
		}

		// No blending here: the fade is instant, so this plays the state as Play does.
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		// Plays the state once every state now playing has stopped (at once if none plays). Unity returns
		// a copy of the state; this returns the state itself.
		public AnimationState PlayQueued(string animation)
		{
			Runtime rt = Advance();
			AnimationState s = Lookup(rt, animation);
			if (s == null)
			{
				return null;
			}
			if (!AnyPlaying(rt) && rt.queue.Count == 0)
			{
				s.Halt();
				s.Begin(Time.time);
			}
			else
			{
				rt.queue.Enqueue(s);
			}
			return s;
		}

		public void Stop(string name)
		{
			Runtime rt = Advance();
			AnimationState s = Find(rt, name);
			if (s != null)
			{
				s.Halt();
			}
		}
	}
}
