// Stand-in for the Unity engine: Host, the frame loop and the hooks the player (the host program) drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Scene index -> scene name, set by the player.
		public static string[] sceneNames = new string[0];
		// Creates the objects of a scene; called by a level load once the old scene is gone.
		public static Action<int> sceneBuilder;
		// Set by Application.Quit.
		public static bool quitRequested;

		public static List<string> guiTexts
		{
			get
			{
				return GUI.frameTexts;
			}
		}

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> pendingLevelOperations = new List<AsyncOperation>();
		internal static int pendingLevel = -1;
		internal static int frame;

		const float frameTime = 1f / 60f;

		public static void Boot(int scene)
		{
			LoadScene(scene, false);
		}

		public static void Frame()
		{
			frame++;
			Input.BeginFrame();
			Time.Advance(frameTime);
			behaviours.RemoveAll(b => b.destroyed);
			RunStarts();
			float step = Time.fixedDeltaTime;
			while (Time.fixedTimeValue + step <= Time.time)
			{
				Time.fixedTimeValue += step;
				Time.inFixedStep = true;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.live && mb.started && !mb.destroyed)
					{
						Messages.Invoke(mb, mb.messages.fixedUpdate);
					}
				}
				try
				{
					Physics.Simulate(step);
				}
				catch (Exception e)
				{
					Messages.LogException(e);
				}
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (!c.done && c.wait == Coroutine.Wait.FixedUpdate)
					{
						c.Step();
					}
				}
				Time.inFixedStep = false;
				// As Unity: what a fixed step destroys is gone before the next fixed step.
				FlushDestroys();
			}
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && mb.started && !mb.destroyed)
				{
					Messages.Invoke(mb, mb.messages.update);
				}
			}
			if (timedDestroys.Count > 0)
			{
				foreach (KeyValuePair<float, Object> entry in timedDestroys.ToArray())
				{
					if (Time.time >= entry.Key)
					{
						timedDestroys.Remove(entry);
						Object.Destroy(entry.Value);
					}
				}
			}
			ResumeCoroutines();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && mb.started && !mb.destroyed)
				{
					Messages.Invoke(mb, mb.messages.lateUpdate);
				}
			}
			GUI.frameTexts.Clear();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && mb.started && !mb.destroyed)
				{
					Messages.Invoke(mb, mb.messages.onGUI);
				}
			}
			EndOfFrame();
		}

		static void RunStarts()
		{
			if (pendingStart.Count == 0)
			{
				return;
			}
			foreach (MonoBehaviour mb in pendingStart.ToArray())
			{
				if (mb.destroyed || mb.started)
				{
					pendingStart.Remove(mb);
					continue;
				}
				if (!mb.live)
				{
					continue;
				}
				mb.started = true;
				pendingStart.Remove(mb);
				IEnumerator routine = Messages.Invoke(mb, mb.messages.start) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(mb, routine);
				}
			}
		}

		static void ResumeCoroutines()
		{
			coroutines.RemoveAll(c => c.done);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				switch (c.wait)
				{
					case Coroutine.Wait.Frame:
						if (frame >= c.resumeFrame)
						{
							c.Step();
						}
						break;
					case Coroutine.Wait.Seconds:
						if (Time.time >= c.resumeTime)
						{
							c.Step();
						}
						break;
					case Coroutine.Wait.Async:
						if (c.operation.isDone)
						{
							c.Step();
						}
						break;
				}
			}
		}

		static void EndOfFrame()
		{
			FlushDestroys();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level, true);
			}
		}

		static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch)
				{
					Object.DestroyNow(o);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner))
				{
					c.Stop();
				}
			}
		}

		// Destroys what is not kept, builds the scene, wakes its objects and tells every script.
		internal static void LoadScene(int index, bool notify)
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (!go.destroyed && !go.transform.root.gameObject.keepOnLoad)
				{
					Object.DestroyNow(go.transform.root.gameObject);
				}
			}
			Application.loadedLevelValue = index;
			Application.loadedLevelNameValue = index >= 0 && index < sceneNames.Length ? sceneNames[index] : "";
			Time.LevelLoaded();
			GameObject.deferWake = true;
			try
			{
				if (sceneBuilder != null)
				{
					sceneBuilder(index);
				}
			}
			catch (Exception e)
			{
				Messages.LogException(e);
			}
			finally
			{
				GameObject.deferWake = false;
			}
			GameObject[] created = GameObject.deferredWake.ToArray();
			GameObject.deferredWake.Clear();
			foreach (GameObject go in created)
			{
				go.wakeDeferred = false;
			}
			foreach (GameObject go in created)
			{
				if (!go.destroyed && go.activeFlag)
				{
					go.Activate();
				}
			}
			if (notify)
			{
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.destroyed && mb.gameObject.activeFlag)
					{
						Messages.Send(mb, "OnLevelWasLoaded", index);
					}
				}
			}
			foreach (AsyncOperation op in pendingLevelOperations)
			{
				op.isDone = true;
			}
			pendingLevelOperations.Clear();
		}

		public static void SetKey(string name, bool down)
		{
			Input.SetKey(name, down);
		}

		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		public static void SetMousePosition(float x, float y)
		{
			Input.SetMousePosition(x, y);
		}

		// Back to a fresh engine: every object gone, time 0, input released, prefs reloaded, resources forgotten.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.sceneObjects)
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
				go.destroyed = true;
				go.inScene = false;
			}
			GameObject.sceneObjects.Clear();
			GameObject.deferredWake.Clear();
			GameObject.deferWake = false;
			behaviours.Clear();
			pendingStart.Clear();
			pendingDestroys.Clear();
			timedDestroys.Clear();
			foreach (Coroutine c in coroutines)
			{
				c.Stop();
			}
			coroutines.Clear();
			pendingLevelOperations.Clear();
			pendingLevel = -1;
			frame = 0;
			quitRequested = false;
			Application.loadedLevelValue = 0;
			Application.loadedLevelNameValue = "";
			GUI.frameTexts.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			Resources.ClearCache();
			Physics.Reset();
			Screen.Reset();
			Random.Reset(0);
			AudioListener.volume = 1f;
		}
	}
}
