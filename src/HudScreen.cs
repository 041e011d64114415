/*
 * Draws the in-game overlay, which has a bar with pickup, secret and time counters, a freeze hint,
 * a level caption that fades, and a slide-in achievement banner. Start builds the labels and
 * parents the three counters to the bar, so the pause methods can hide them together. Update
 * refreshes the counters only while the screen is neither entering nor exiting and a GameHandler
 * exists. ShowAchievement queues banners, and DoCheevoTransition runs every frame to show them one
 * at a time through a five-state timed cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudScreen : MenuScreen {
	/// <summary>
	/// Screen-space x of the banner when fully shown (out) and when parked past the right edge
	/// (in). DoCheevoTransition blends between the two.
	/// </summary>
	const float cheevo_out = 0.68f;
	const float cheevo_in = 1.1f;

	Label pickups;
	Label secrets;
	Label time;
	LabelIcon hudBar;
	LabelIcon freezeHint;
	Label title;
	Label mortal;
	Label cheevos;

	/// <summary>
	/// The current step of the banner cycle. ChangeState sets it together with cheevoTimer, the
	/// realtime moment the step began, and every timed check measures from that moment.
	/// </summary>
	CheevoState cheevoState;
	const float cheevoTransitionTime = 1.0f;
	const float cheevoShowingTime = 3.0f;
	const float cheevoWaitingTime = 1.0f;
	float cheevoTimer;

	Material[] cheevoMaterials;

	/// <summary>
	/// The entry being displayed stays at the head of the queue while it is on screen. It is only
	/// dequeued when Hiding ends.
	/// </summary>
	Queue<AchievementDescription> cheevosToShow = new Queue<AchievementDescription>();

	public void Start() {
		base.Start();
		transOffTime = 0;
		Vector2 hudbarPos = new Vector2(0.18f, 0.055f);
		Vector2 timerPos = hudbarPos + new Vector2(-0.09f, -0.0025f);
		Vector2 pickupsPos = hudbarPos + new Vector2(-0.004f, -0.0025f);
		Vector2 secretsPos = hudbarPos + new Vector2(0.0825f, -0.0025f);

		freezeHint = LabelIcon.CreateLabel(LabelIcon.LabelIconType.FREEZE_NORMAL, new Vector2(0.5f, 0.1f), new Vector2(3, 3), this);

		hudBar = LabelIcon.CreateLabel(LabelIcon.LabelIconType.HUD_BAR, hudbarPos, new Vector2(10f, 2.5f), this);

		pickups = Label.CreateLabel("", Label.LabelType.LEFT_LABEL, pickupsPos, 1, this);
		pickups.transform.parent = hudBar.transform;

		secrets = Label.CreateLabel("", Label.LabelType.LEFT_LABEL, secretsPos, 1, this);
		secrets.transform.parent = hudBar.transform;

		time = Label.CreateLabel("", Label.LabelType.LEFT_LABEL, timerPos, 1, this);
		time.transform.parent = hudBar.transform;

		cheevos = Label.CreateLabel("", Label.LabelType.ACHIEVEMENT_UNLOCKED, new Vector2(cheevo_in, 0.1f), 1.5f, this);
		// A copy of the full material list is kept because DoCheevoTransition replaces the
		// renderer's materials with a one-element array. Each later banner picks its picture from
		// this copy at index Id + 1.
		cheevoMaterials = (Material[])cheevos.transform.FindChild("pic").renderer.materials.Clone();

		// Level names are stored four levels per row, and level N is scene N+1. For example scene 9
		// reads row (9-2)/4 = 1 and prints ": 8".
		title = Label.CreateLabel(Consts.levelNames[(Application.loadedLevel - 2) / 4, SettingsHandler.LANGUAGE] + ": " + (Application.loadedLevel - 1), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.9f), 2f, this);
		Tools.Invoke("FadeOut", 2f, title.gameObject);

		if (MenuHandler.instance.state == MenuHandler.MenuStates.PAUSEMENU)
			EnterPauseMode();

		Message.Instance.Listen("achievements", this);
	}
	
	public void Update () {
		base.Update();

		if (!isEntering && !isExiting && GameHandler.instance != null) {
			pickups.SetText(GameHandler.instance.score.score + "/" + GameHandler.instance.score.maxScore);
			secrets.SetText(GameHandler.instance.score.secrets + "/" +  GameHandler.instance.score.maxSecrets);
			time.SetText(Tools.ConvertSecsToTime((int)GameHandler.instance.inGameTime));

			// M toggles immortality. The MORTAL label is created on the first press and reused
			// after that, and it prints the new mortal state: one press from immortal shows
			// "MORTAL: True".
			if (Input.GetKeyUp(KeyCode.M)) {
				GameHandler.instance.maxScript.immortal = !GameHandler.instance.maxScript.immortal;
				if (mortal == null) {
					mortal = Label.CreateLabel("MORTAL: " + !GameHandler.instance.maxScript.immortal, Label.LabelType.CAPTION_LABEL, new Vector2(0.1f, 0.15f), 2f, this);
				} else {
					mortal.SetText("MORTAL: " + !GameHandler.instance.maxScript.immortal);
				}
			}
		}

		DoCheevoTransition();
	}

	/// <summary>
	/// Timing uses realtimeSinceStartup, so Time.timeScale does not slow it. trans runs from 0
	/// (parked at cheevo_in) to 1 (at cheevo_out) and is eased with SmoothStep. For example, 0.25 s
	/// into Hiding, trans is 0.75 and the screen x is about 0.746.
	/// </summary>
	private void DoCheevoTransition() {
		float trans = 0;
		switch(cheevoState) {
			case CheevoState.Hidden:
				if (cheevosToShow.Count > 0) {
					Renderer r = cheevos.transform.FindChild("pic").renderer;
					r.materials = new Material[] { cheevoMaterials[cheevosToShow.Peek().Id + 1] };
					cheevos.changeText.text = cheevosToShow.Peek().Name;
					ChangeState(CheevoState.Showing);
				}
				break;
			case CheevoState.Showing:
				trans = (Time.realtimeSinceStartup - cheevoTimer) / cheevoTransitionTime;
				if (trans >= cheevoTransitionTime) {
					trans = cheevoTransitionTime;
					ChangeState(CheevoState.Shown);
				}
				break;
			case CheevoState.Shown:
				trans = cheevoTransitionTime;
				if (cheevoTimer + cheevoShowingTime <= Time.realtimeSinceStartup) {
					ChangeState(CheevoState.Hiding);
				}
				break;
			case CheevoState.Hiding:
				trans = cheevoTransitionTime - (Time.realtimeSinceStartup - cheevoTimer) / cheevoTransitionTime;
				if (trans <= 0) {
					trans = 0;
					ChangeState(CheevoState.Waiting);
					cheevosToShow.Dequeue();
				}
				break;
			case CheevoState.Waiting:
				// Waiting keeps a one-second gap before the next queued banner can start.
				if (cheevoTimer + cheevoWaitingTime <= Time.realtimeSinceStartup) {
					ChangeState(CheevoState.Hidden);
				}
				break;
		}

		cheevos.transform.position = new Vector3(GetWorldPointFromScreen(new Vector2(Mathf.SmoothStep(cheevo_in, cheevo_out, trans), 0.1f), cheevos.origPos.z).x, cheevos.transform.position.y, cheevos.transform.position.z);
	}

	private void ChangeState(CheevoState state) {
		cheevoTimer = Time.realtimeSinceStartup;
		cheevoState = state;
	}

	enum CheevoState {
		Hidden,
		Showing,
		Shown,
		Hiding,
		Waiting
	}

	public override void OnEntered() {
		base.OnEntered();
	}

	public void KillFreezeHint() {
		if (freezeHint != null && freezeHint.gameObject != null) {
			GameObject.Destroy(freezeHint.gameObject);
		}
	}

	/// <summary>
	/// Both pause methods hide the freeze hint. Deactivating hudBar recursively also hides the
	/// counters parented to it in Start.
	/// </summary>
	public void ExitPauseMode() {
		if (freezeHint != null && freezeHint.gameObject != null) {
			freezeHint.gameObject.SetActiveRecursively(false);
		}

		hudBar.gameObject.SetActiveRecursively(true);
	}

	public void EnterPauseMode() {
		if (freezeHint != null && freezeHint.gameObject != null) {
			freezeHint.gameObject.SetActiveRecursively(false);
		}

		hudBar.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Zero transition times make the HUD appear and leave at once.
	/// </summary>
	public static HudScreen Create() {
		HudScreen comp = MenuHandler.instance.gameObject.AddComponent<HudScreen>();
		comp.transOnTime = 0;
		comp.transOffTime = 0;
		comp.menuName = MenuSound.MenuName.HUD;
		return comp;
	}

	/// <summary>
	/// Left empty, so a GoBack call has no effect while the HUD is the screen.
	/// </summary>
	public override void GoBack() {

	}

	public void ShowAchievement(AchievementDescription ach) {
		cheevosToShow.Enqueue(ach);
	}
}
