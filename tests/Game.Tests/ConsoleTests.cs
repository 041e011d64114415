using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Console-only screens and handlers, each from its own entry: the screen's Create() as its
	/// callers do, the message the console's native layer sends, the key name the code reads.
	/// </summary>
	public class ConsoleTests
	{
		/// <summary>
		/// Boots to the main menu and lets its screen go, as a caller's ExitAndOpenScreen does
		/// before the next screen's Create.
		/// </summary>
		private static void LeaveMainMenu(Run run)
		{
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120");
			LeaveScreen(run);
		}

		private static void LeaveScreen(Run run)
		{
			MenuHandler.instance.GetComponent<MenuScreen>().Exit();
			run.Do("wait 70");
		}

		/// <summary>
		/// The console's native layer: PS3SystemNotificationHandler.OnSystemNotification(subSystem,
		/// id, notification, status) on the static assets.
		/// </summary>
		private static void Notify(uint subSystem, uint id, uint notification, uint status)
		{
			GameObject.Find("__staticAssets").SendMessage("OnSystemNotification", new object[] { subSystem, id, notification, status });
		}

		/// <summary>
		/// The visible icons by name, with their screen x.
		/// </summary>
		private static Dictionary<string, float> Icons()
		{
			Dictionary<string, float> icons = new Dictionary<string, float>();
			foreach (LabelIcon icon in UnityEngine.Object.FindObjectsOfType(typeof(LabelIcon)))
			{
				icons[icon.name.Replace("(Clone)", "")] = Mathf.Round(MenuHandler.guiCam.WorldToScreenPoint(icon.transform.position).x);
			}
			return icons;
		}

		/// <summary>
		/// Points the Move at a screen position, as the platform's Move layer writes it, and presses
		/// its select button.
		/// </summary>
		private static string MoveSelect(Run run, float x, float y)
		{
			Ps3MoveInfo.movePos = new Vector3(x, y, 0);
			return run.Do("wait 2", "press joystick 8 button 5");
		}

		[Fact]
		public void ControlScreensShowTheirIconsAndPickAScheme()
		{
			using (Run run = new Run())
			{
				LeaveMainMenu(run);
				ControlSelectionScreen.Create();
				run.Do("wait 90");
				string screen = run.Screen();
				Assert.Contains("\"CONTROLS\"", screen);
				Assert.Contains("\"Select\" at 482 240", screen);
				Assert.Contains("\"Select\" at 1438 240", screen);
				Dictionary<string, float> icons = Icons();
				Assert.Equal(482, icons["ControlSelect_Joypad"]);
				Assert.Equal(1438, icons["ControlSelect_Move"]);
				Assert.True(icons.ContainsKey("Connect_Move"));

				// The pad: its controls picture for the scheme in use, then OK goes to the options.
				run.Do("mouse 482 240", "click left", "wait 150");
				Assert.Contains("\"OK\"", run.Screen());
				Assert.Equal(new[] { "ControlSchemeC" }, Icons().Keys);
				run.Do("mouse 960 144", "click left", "wait 150");
				Assert.NotNull(MenuHandler.instance.GetComponent<OptionsScreen>());
				LeaveScreen(run);

				// The scheme pages: mouse and keyboard (3) in the middle; L1 pages to the pad (2).
				ControlSchemesScreen.Create();
				run.Do("wait 90");
				Assert.Contains("\"Use this\"", run.Screen());
				Assert.Equal(960, Icons()["ControlSchemeD"]);
				run.Do("press joystick 1 button 4", "wait 90");
				Assert.Equal(960, Icons()["ControlSchemeC"]);
				run.Do("mouse 960 300", "click left", "wait 150");
				Assert.Equal(SettingsHandler.ControlScheme.JOYPAD, SettingsHandler.controlScheme);
				Assert.NotNull(MenuHandler.instance.GetComponent<PressStartScreen>());
			}
		}

		[Fact]
		public void MoveScreensChooseTheMoveSetItUpAndCalibrate()
		{
			using (Run run = new Run())
			{
				LeaveMainMenu(run);
				// The Move and the camera report in; the Move's column drops its "connect" sign.
				Notify(2, 8, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				Notify(3, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				ControlSelectionScreen.Create();
				run.Do("wait 90");
				Assert.False(Icons().ContainsKey("Connect_Move"));
				run.Do("mouse 1438 240", "click left", "wait 150");
				Dictionary<string, float> icons = Icons();
				Assert.Equal(480, icons["ControlSelect_Move"]);
				Assert.Equal(1440, icons["ControlSelect_Move_Plus"]);
				run.Do("mouse 480 240", "click left", "wait 150");
				Assert.Equal(SettingsHandler.ControlScheme.MOVE, SettingsHandler.controlScheme);
				Assert.Equal(new[] { "ControlSchemeB" }, Icons().Keys);
				MoveSelect(run, 960, 144);
				run.Do("wait 150");
				LeaveScreen(run);

				// Move settings: R1 R1 L1 on the navigation pad steps the sensitivity slider.
				MoveSettingsScreen.Create();
				run.Do("wait 90");
				string screen = run.Screen();
				Assert.Contains("\"SENSITIVITY\"", screen);
				Assert.Contains("\"CHANGE CONTROLS\" at 614 264", screen);
				run.Do("press joystick 1 button 5", "press joystick 1 button 5", "press joystick 1 button 4");
				Assert.Equal(1f, SaveHandler.Instance.moveSensitivity);

				// Calibrate, its picture and text; a failed calibration reported by the console.
				MoveSelect(run, 614, 420);
				run.Do("wait 150");
				Assert.Contains("PRESS THE MOVE BUTTON", run.Screen());
				Assert.True(Icons().ContainsKey("_LABELICON_MoveConfigScreens"));
				Notify(2, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Calibrating, 0);
				Notify(2, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.NotCalibrated, 4);
				Assert.Contains("HandleCalibrationError", run.log.ToString());
				run.Do("wait 90");
				Assert.Contains("Make sure the camera can see the glowing ball.", run.Screen());
				// The Move button steps on; two points too close together start again at step 1.
				MoveSelect(run, 0, 0);
				run.Do("wait 90");
				MoveSelect(run, -80, -50);
				run.Do("wait 90");
				MoveSelect(run, -70, -50);
				run.Do("wait 90");
				Assert.Contains("Calibration failed", run.Screen());
				Assert.False(Ps3MoveInfo.configured);
				// The lower left corner, then the side: the screen in Move units, and back to the settings.
				MoveSelect(run, -80, -50);
				run.Do("wait 90");
				MoveSelect(run, 80, -50);
				run.Do("wait 150");
				Assert.Equal(160f, Ps3MoveInfo.sreenWidthInMoveUnits);
				Assert.Equal(100f, Ps3MoveInfo.sreenHeightInMoveUnits);
				Assert.True(Ps3MoveInfo.center == new Vector3(-56, 10, 0));
				Assert.True(Ps3MoveInfo.configured);
				Assert.NotNull(MenuHandler.instance.GetComponent<MoveSettingsScreen>());

				// Change goes to the control selection.
				MoveSelect(run, 614, 264);
				run.Do("wait 150");
				Assert.NotNull(MenuHandler.instance.GetComponent<ControlSelectionScreen>());
				LeaveScreen(run);

				// The navigation warning: the Move button goes on to the main menu.
				MoveNavigationWarning.Create();
				run.Do("wait 90");
				Assert.Contains("\"IMPORTANT\"", run.Screen());
				run.Do("press joystick 8 button 5", "wait 150");
				Assert.NotNull(MenuHandler.instance.GetComponent<MainMenuScreen>());
			}
		}

		/// <summary>
		/// An object with an Animation holding the clip "Take 001", as the intro and outro scenes
		/// have.
		/// </summary>
		private static GameObject Animated(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Animation>().AddClip((AnimationClip)Resources.Load(name, typeof(AnimationClip)), "Take 001", 0, 1800);
			return go;
		}

		private static float Speed(GameObject go)
		{
			return go.animation["Take 001"].speed;
		}

		[Fact]
		public void SystemMenuPausesTheIntroAndOutroAndExitRequestQuits()
		{
			using (Run run = new Run())
			{
				run.Do("wait 10", "press Space", "wait 120");
				// The intro's and the outro's handlers with the animations they drive.
				GameObject intro = Animated("Intro");
				intro.AddComponent<AudioSource>();
				AnimationTimerStory story = intro.AddComponent<AnimationTimerStory>();
				story.startDelay = 0.5f;
				story.animation01 = Animated("Hand");
				story.animation02 = Animated("Letter");
				GameObject outroAnim = Animated("OutroCamera");
				OutroHandler outro = new GameObject("OutroHandler").AddComponent<OutroHandler>();
				outro.animGo = outroAnim;
				run.Do("wait 60");
				Assert.Equal(1f, Speed(intro));
				Assert.Equal(1f, Speed(outroAnim));

				Notify(0, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_SystemNotification.SystemMenuOpen, 0);
				run.Do("wait 2");
				float outroTime = outro.time;
				run.Do("wait 60");
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal(0f, Speed(intro));
				Assert.Equal(0f, Speed(story.animation01));
				Assert.Equal(0f, Speed(outroAnim));
				Assert.Equal(outroTime, outro.time);

				Notify(0, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_SystemNotification.SystemMenuClosed, 0);
				run.Do("wait 2");
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(1f, Speed(intro));
				Assert.Equal(1f, Speed(outroAnim));
				Assert.True(outro.time > outroTime);

				Notify(0, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_SystemNotification.ExitgameRequest, 0);
				Assert.True(Host.quitRequested);
			}
		}

		[Fact]
		public void LosingTheMoveRaisesAPopupAndFallsBackToMouseAndKeyboard()
		{
			using (Run run = new Run())
			{
				run.Do("wait 10", "press Space", "wait 120");
				Notify(2, 8, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				Notify(3, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOVE;
				run.Do("wait 30");
				Assert.False(PopupHandler.isDisplayingMessage);

				Notify(2, 8, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Disconnected, 0);
				run.Do("wait 2");
				Assert.True(PopupHandler.isDisplayingMessage);
				PopupHandler popups = GameObject.Find("__staticAssets").GetComponent<PopupHandler>();
				object queue = typeof(PopupHandler).GetField("messages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups);
				Assert.Equal(new[] { Consts.errorMotionController[SettingsHandler.LANGUAGE] }, (IEnumerable<string>)queue);
				Assert.Equal(SettingsHandler.ControlScheme.MOVE, SettingsHandler.controlScheme);

				// The next system notification (the popup closing) finds the Move still missing.
				Notify(0, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_SystemNotification.SystemDrawingEnd, 0);
				Assert.True(SettingsHandler.usingFallBackControlScheme);
				Assert.Equal(SettingsHandler.ControlScheme.MOUSE_KEYBOARD, SettingsHandler.controlScheme);
			}
		}

		[Fact]
		public void TrophyAndMessageHandlersDoWhatTheirEntriesSay()
		{
			using (Run run = new Run())
			{
				run.Do("wait 10");
				TrophyHandler trophies = GameObject.Find("__staticAssets").GetComponent<TrophyHandler>();
				AchievementDescription first = AchievementHelper.achievements[0];
				trophies.ShowAchievement(first);
				trophies.ShowAchievement(new AchievementDescription(99, "", "", "", null, false));
				string log = run.log.ToString();
				Assert.Contains("Award Trophy  " + first.Name, log);
				Assert.Contains("Achievement with id 99 does not exist", log);

				Assert.False(MessageHandler.instance.showing);
				MessageHandler.instance.Show8_10(3);
				Assert.True(MessageHandler.instance.showing);
			}
		}

		[Fact]
		public void InALevelTheMoveStartButtonOpensCalibration()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				// A Move player: the Move and the camera are in.
				Notify(2, 8, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				Notify(3, 0, (uint)PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected, 0);
				SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOVE;
				run.Do("press joystick 8 button 6", "wait 90");
				Assert.NotNull(MenuHandler.instance.GetComponent<CalibrateScreen>());
				Assert.Contains("\"CALIBRATE\"", run.Screen());
				// Back (circle on the navigation pad) goes on to the pause menu.
				run.Do("press joystick 1 button 1", "wait 90");
				Assert.NotNull(MenuHandler.instance.GetComponent<PauseMenuScreen>());
			}
		}

		[Fact]
		public void InALevelMTogglesMaxsImmortalityOnTheHud()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				// The label is made in capitals; later texts are set as they are.
				run.Do("press M");
				Assert.True(max.immortal);
				Assert.Contains("\"MORTAL: FALSE\"", run.Screen());
				run.Do("press M");
				Assert.False(max.immortal);
				Assert.Contains("\"MORTAL: True\"", run.Screen());
			}
		}

		[Fact]
		public void InALevelMSilencesTheMusic()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				// The loops' looper (the blank level has the Wii one) beside the level's metronome.
				GameObject.Find("soundController").AddComponent<MusicLooper>();
				run.Do("wait 150");
				AudioSource bas = GameObject.Find("bas1").audio;
				Assert.Equal(1f, bas.volume);
				// "m" is read on its key-up frame; AudioMixer.Update sets the level back the next frame.
				run.Do("press m");
				Assert.Equal(0f, AudioMixer.Instance.MusicLvl);
				Assert.Equal(0f, bas.volume);
			}
		}
	}
}
