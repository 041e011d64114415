/*
 * Runs the timed fade that takes a level from frozen into play, or back to frozen. Start stops
 * time and schedules StartFade, which arms the fade. The first time, Update then holds everything
 * until the game is running and the player presses the freeze input. After that, FadeOut sums real
 * seconds, because Time.timeScale stays at 0 throughout, and once they reach steps it either
 * resumes play at GameHandler.timeSpeed or sets freeze mode. HandleMaxSpawn rearms the same fade
 * as a two-second resume.
 */
using System.Linq;
using UnityEngine;

public class CopyScreen : MonoBehaviour
{
	Texture2D tex;
	private bool copy = true;
	[HideInInspector]
	public bool complete = true;
	public bool fromFreezeToGame = true;
	private float fadeNum;
	private bool started;
	private float time;
	private Camera StartFadeCam;
	public bool initedByPlayer = false;
	private bool musicInitialized = false;
	private bool hudMade = false;
	/// <summary>
	/// Seconds of real time the fade lasts. The player's first freeze press sets it to 0, so the
	/// fade ends on the first FadeOut call.
	/// </summary>
	private float steps = 2.0f;
	private bool firstTime = true;

	void Start()
	{
		Message.Instance.Listen("maxDeath",this);

		StartFadeCam = transform.parent.camera;
		GameHandler.instance.lvlStartFade = true;
		Tools.Invoke("StartFade", 0.1f, gameObject);

		Time.timeScale = 0.0f;
		GameHandler.instance.Freeze();
		Debug.Log("Freeze from copyScreen");
	}

	void Update()
	{
		if (GameHandler.instance == null || GameHandler.instance.inGame == false)
		{
			return;
		}

		if (firstTime && !initedByPlayer && GameHandler.instance != null)
		{
			if (!hudMade && !Transition.GetInstance().IsInTransition())
			{
				HudScreen.Create();
				hudMade = true;
			}

			if (InputHandler.instance.freeze.onDown)
			{
				initedByPlayer = true;
				MenuHandler.instance.GetComponent<HudScreen>().KillFreezeHint();
				time = Time.realtimeSinceStartup;
				steps = 0.0f;
			}
			else
			{
				// Until the freeze input is pressed, the level stays frozen and the fade makes no
				// progress.
				return;
			}
		}

		if (complete)
		{
			return;
		}

		if (started == false)
		{
			started = true;
			time = Time.realtimeSinceStartup;
		}
		if (GameHandler.instance == null)
		{
			return;
		}
		// FadeOut resets time on every call, so this gate lets it run at most once per 0.05 s of
		// real time.
		if ((time + 0.05f) < Time.realtimeSinceStartup)
		{
			if (fromFreezeToGame)
			{
				// Freeze toggles freezeMode, so this clears the flag while timeScale is held at 0
				// until the fade completes.
				if (GameHandler.instance.freezeMode)
				{
					GameHandler.instance.Freeze();
					Time.timeScale = 0.0f;
				}
			}
			else
			{
				if (!GameHandler.instance.freezeMode)
				{
					GameHandler.instance.Freeze();
					Time.timeScale = 0.0f;
				}
			}
			FadeOut();
		}
	}

	void StartFade()
	{
		complete = false;
		time = Time.realtimeSinceStartup;
		GameHandler.instance.lockControls = true;
		fadeNum = 0;
		if (fromFreezeToGame && !GameHandler.instance.freezeMode)
		{
			if (!musicInitialized)
			{
				// The musicInitialized flag makes this scheduling happen only once per instance,
				// 1.8 s after the first arming.
				Tools.Invoke("StartMusic", 1.8f, gameObject);
				musicInitialized = true;
			}
			GameHandler.instance.Freeze();
		}
	}

	private void StartMusic()
	{
		Message.Instance.Send("startFade", "HandleStartMusic", null);
	}

	public void DeathAnimationComplete()
	{
		GameHandler.instance.RetryLevel();
	}

	private void SetTimeScaleToZero()
	{
		Time.timeScale = 0;
	}

	public void HandleMaxDeath()
	{
		Message.Instance.Send("startFade", "HandleEndGame", null);
		GameHandler.instance.Freeze();
	}

	public void HandleMaxSpawn()
	{
		fromFreezeToGame = true;
		steps = 2.0f;
		Message.Instance.Send("startFade", "HandleResumeGameFade", null);
		StartFade();
	}

	void FadeOut()
	{
		// For example, calls 0.06 s apart add 0.06 each, so a 2-second fade needs about 34 calls.
		fadeNum += (Time.realtimeSinceStartup - time);
		time = Time.realtimeSinceStartup;
		if (fadeNum >= steps)
		{
			if (fromFreezeToGame)
			{
				if (firstTime)
				{
					Message.Instance.Send("startFade", "HandleBeginGame", null);
					firstTime = false;
					GameHandler.instance.beginGamePauseMode = false;
				}
				else
				{
					Message.Instance.Send("startFade", "HandleResumeGame", null);
				}
				GameHandler.instance.freezeMode = false;
				GameHandler.instance.lockControls = false;
				Time.timeScale = GameHandler.instance.timeSpeed;
			}
			else
			{
				GameHandler.instance.freezeMode = true;
				Time.timeScale = 0.0f;
			}
			GameHandler.instance.lvlStartFade = false;
			complete = true;
		}
	}
}
