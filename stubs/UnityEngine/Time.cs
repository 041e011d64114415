// Stand-in for the Unity engine: Time, the clocks that the host's frame loop advances.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float timeValue;
		static float deltaValue;
		static float realtimeValue;
		static float scaleValue = 1f;
		static float levelLoadTime;

		// The loop's fixed clock; Time.fixedTime reads it.
		internal static float fixedTimeValue;

		// Frames run so far.
		internal static int frameCount;

		// Set by the loop while FixedUpdate runs: deltaTime then reads fixedDeltaTime, as in Unity.
		internal static bool inFixedStep;

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : deltaValue; }
		}

		// The game's project setting: its physics code is tuned to a 0.01 s step (Max.cs, MaxStates.cs).
		public static float fixedDeltaTime
		{
			get { return 0.01f; }
		}

		public static float fixedTime
		{
			get { return fixedTimeValue; }
		}

		public static float realtimeSinceStartup
		{
			get { return realtimeValue; }
		}

		public static float timeScale
		{
			get { return scaleValue; }
			set { scaleValue = value < 0f ? 0f : value; }
		}

		public static float timeSinceLevelLoad
		{
			get { return timeValue - levelLoadTime; }
		}

		// One frame of dt real seconds: scaled time and delta, unscaled real time.
		internal static void Advance(float dt)
		{
			deltaValue = dt * scaleValue;
			timeValue += deltaValue;
			realtimeValue += dt;
			frameCount++;
		}

		// A level was loaded: timeSinceLevelLoad starts again from 0.
		internal static void LevelLoaded()
		{
			levelLoadTime = timeValue;
		}

		internal static void Reset()
		{
			timeValue = 0f;
			deltaValue = 0f;
			realtimeValue = 0f;
			scaleValue = 1f;
			levelLoadTime = 0f;
			fixedTimeValue = 0f;
			frameCount = 0;
			inFixedStep = false;
		}
	}
}
