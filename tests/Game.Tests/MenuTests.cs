using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The menu jobs, driven as a user does: read a button's position off the screen print, move
	/// the mouse there and click.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Boots, skips the splash and the press-start screen, and waits for the main menu to come in.
		/// </summary>
		private static Run ToMainMenu()
		{
			Run run = new Run();
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120");
			return run;
		}

		/// <summary>
		/// Clicks the button showing this text, then runs frames.
		/// </summary>
		private static string Click(Run run, string text, int frames)
		{
			Match m = Regex.Match(run.Screen(), "button \"" + Regex.Escape(text) + "\" at (\\d+) (\\d+)");
			Assert.True(m.Success, "no button \"" + text + "\" on:\n" + run.Screen());
			return run.Do("mouse " + m.Groups[1].Value + " " + m.Groups[2].Value, "click left", "wait " + frames);
		}

		private static string[] Save()
		{
			return PlayerPrefs.GetString("Savedata").Split('\n');
		}

		[Theory]
		[InlineData("press Space")]
		[InlineData("wait 560")]
		public void SplashGivesWayToPressStartThenTheMainMenu(string skip)
		{
			using (Run run = new Run())
			{
				run.Do("wait 10", skip, "wait 120");
				Assert.Contains("menu PressStartScreen", run.Screen());
				Assert.Contains("\"HIT SPACE\"", run.Screen());
				run.Do("press Space", "wait 120");
				string screen = run.Screen();
				Assert.Contains("menu MainMenuScreen\n", screen.Replace("\r", ""));
				Assert.Matches("PLAY(.|\n)*HELP & OPTIONS(.|\n)*STORY(.|\n)*UNLOCK FULL GAME", screen);
				Assert.Contains("text \"Quit\"", screen);
			}
		}

		[Theory]
		[InlineData("PLAY", "menu WorldSelectionScreen")]
		[InlineData("HELP & OPTIONS", "menu OptionsScreen")]
		[InlineData("STORY", "scene 61 (Intro)")]
		[InlineData("UNLOCK FULL GAME", "OpenURL: http://www.game-store.example/redirects/buy.php")]
		public void MainMenuButtonsOpenTheirJob(string button, string expected)
		{
			using (Run run = ToMainMenu())
			{
				string log = Click(run, button, 150);
				Assert.Contains(expected, log + run.Screen());
				Assert.True(SettingsHandler.isTrial);
			}
		}

		[Fact]
		public void EscapeOnTheMainMenuQuits()
		{
			using (Run run = ToMainMenu())
			{
				run.Do("press Escape");
				Assert.True(run.runner.quit);
			}
		}

		/// <summary>
		/// Each toggle flips its value on screen and in the save at once (lines 0-2 of "Savedata"),
		/// and the next start reads it back.
		/// </summary>
		[Theory]
		[InlineData("EASY MODE", 0)]
		[InlineData("MUSIC", 1)]
		[InlineData("SOUND", 2)]
		public void OptionToggleIsSavedAtOnceAndReadBack(string button, int line)
		{
			string folder;
			bool before;
			using (Run run = ToMainMenu())
			{
				folder = run.folder;
				Click(run, "HELP & OPTIONS", 130);
				before = bool.Parse(Save()[line]);
				Click(run, button, 1);
				Assert.Equal(!before, bool.Parse(Save()[line]));
				run.Quit();
			}
			using (Run again = new Run(folder))
			{
				Assert.Equal(!before, bool.Parse(Save()[line]));
				again.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120");
				Click(again, "HELP & OPTIONS", 130);
				bool on = line == 2 ? before : !before;
				Assert.Matches("button \"" + button + "\" at \\d+ (\\d+)\\s+text \"" + (on ? "ON" : "OFF") + "\" at \\d+ \\1", again.Screen());
			}
		}

		[Fact]
		public void ResolutionScreenSetsAndSavesTheChosenMode()
		{
			using (Run run = ToMainMenu())
			{
				Click(run, "HELP & OPTIONS", 130);
				Click(run, "SCREEN RESOLUTION", 130);
				Click(run, "1280x960", 1);
				Assert.Equal(1280, UnityEngine.Screen.width);
				Assert.Equal(960, UnityEngine.Screen.height);
				run.Do("press Escape", "wait 150");
				Assert.Equal(new[] { "1280", "960" }, Save()[5..7]);
				Assert.Contains("menu OptionsScreen", run.Screen());
			}
		}

		[Fact]
		public void HintsTurnPagesBothWays()
		{
			using (Run run = ToMainMenu())
			{
				Click(run, "HELP & OPTIONS", 130);
				Click(run, "HINTS", 130);
				string first = run.Screen();
				Assert.Contains("Hold the left mouse", first);
				Assert.DoesNotContain("button \"<\"", first);
				Click(run, ">", 90);
				Assert.Contains("Point at a drawing", run.Screen());
				Click(run, "<", 90);
				Assert.Contains("Hold the left mouse", run.Screen());
			}
		}

		[Fact]
		public void CreditsScrollFasterWhileHeldAndEndInOptions()
		{
			using (Run run = ToMainMenu())
			{
				Click(run, "HELP & OPTIONS", 130);
				Click(run, "CREDITS", 200);
				Assert.Contains("menu CreditsScreen", run.Screen());
				Func<int> y = () => int.Parse(Regex.Match(run.Screen(), "text \"GAME DESIGN.*\" at \\d+ (\\d+)").Groups[1].Value);
				int y0 = y();
				run.Do("wait 60");
				int slow = y() - y0;
				Assert.True(slow > 0);
				run.Do("mousedown left", "wait 59");
				Assert.True(y() - y0 - slow > 5 * slow);
				run.Do("wait 600", "mouseup left", "wait 130");
				Assert.Contains("menu OptionsScreen\n", run.Screen().Replace("\r", ""));
			}
		}

		[Fact]
		public void StoryPlaysTheIntroAndClickReturnsToTheMenu()
		{
			using (Run run = ToMainMenu())
			{
				Click(run, "STORY", 150);
				Assert.Equal("Intro", Application.loadedLevelName);
				run.Do("wait 60", "click left", "wait 120");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.MAINMENU, MenuHandler.instance.state);
				Assert.Contains("\"HIT SPACE\"", run.Screen());
			}
		}

		[Fact]
		public void WithTheMusicOffTheOutroEndsInTheMenu()
		{
			using (Run run = ToMainMenu())
			{
				SaveHandler.Instance.backgroundMusic = false;
				MenuHandler.instance.state = MenuHandler.MenuStates.OUTRO;
				Application.LoadLevel("Outro");
				run.Do("wait 900");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.MAINMENU, MenuHandler.instance.state);
			}
		}

		/// <summary>
		/// Ten frames with the pointer off every button clear the highlight; Down on a pad then
		/// highlights the first button, and a click presses it.
		/// </summary>
		[Fact]
		public void DownAfterThePointerLeftTheButtonsHighlightsTheFirst()
		{
			using (Run run = ToMainMenu())
			{
				run.Do("mouse 518 480", "wait 2", "mouse 1500 900", "wait 10");
				// The pad's Down as the input handler gives it (the stand-in has no pad axes).
				InputHandler.instance.menuDown.onDown = true;
				MenuHandler.instance.GetComponent<MainMenuScreen>().HandleButtonInput();
				run.Do("click left", "wait 200");
				Assert.Contains("menu WorldSelectionScreen", run.Screen());
			}
		}

		[Fact]
		public void WorldSelectionGoesToTheNextWorldAndBack()
		{
			using (Run run = ToMainMenu())
			{
				Click(run, "PLAY", 200);
				Assert.Contains("THE WILD LANDS", run.Screen());
				Click(run, ">", 200);
				Assert.Contains("THE PIRATE SEAS", run.Screen());
				Click(run, "<", 200);
				Assert.Contains("THE WILD LANDS", run.Screen());
			}
		}

		/// <summary>
		/// With levels 1-10 done, the full game opens levels 1-11 and the trial 1-8; a locked one
		/// shows the lock and takes no click; an open one goes through the loader to its scene.
		/// </summary>
		[Theory]
		[InlineData(true, 8)]
		[InlineData(false, 11)]
		public void LevelSelectionOpensLevelsUpToTheHighestCompleted(bool trial, int open)
		{
			using (Run run = ToMainMenu())
			{
				SettingsHandler.isTrial = trial;
				Score score = new GameObject("score").AddComponent<Score>();
				score.levelCompletionTime = 60;
				for (int level = 1; level <= 10; level++)
				{
					SaveHandler.Instance.AddLevelScore(level, score);
				}
				Click(run, "PLAY", 200);
				string screen = run.Screen();
				Assert.Equal(open, Regex.Matches(screen, "button \"\\d+\"").Count);
				Assert.Equal(20 - open, Regex.Matches(screen, "locked at").Count);
				LabelButton locked = null;
				foreach (LabelButton b in UnityEngine.Object.FindObjectsOfType(typeof(LabelButton)))
				{
					if (b.locked)
					{
						locked = b;
					}
				}
				Assert.StartsWith("level_lock", locked.transform.FindChild("StarGfx").renderer.sharedMaterial.name);
				Match m = Regex.Match(screen, "locked at (\\d+) (\\d+)");
				run.Do("mouse " + m.Groups[1].Value + " " + m.Groups[2].Value, "click left", "wait 60");
				Assert.Contains("menu LevelSelectionScreen\n", run.Screen().Replace("\r", ""));
				Click(run, open + "", 1);
				for (int i = 0; i < 300 && Application.loadedLevelName != "loader"; i++)
				{
					run.Do("wait 1");
				}
				Assert.Equal("loader", Application.loadedLevelName);
				Assert.Equal(open + 1, LoadHandler.instance.levelToLoad);
			}
		}

		/// <summary>
		/// The trial's last level ends in the menu scene with state UPSELL (as EndlevelScreen leaves
		/// it); Buy only prints the store address and returns to the press-start screen.
		/// </summary>
		[Fact]
		public void UpsellBuyOnlyOpensTheStoreAddress()
		{
			using (Run run = new Run())
			{
				run.Do("wait 10");
				MenuHandler.instance.state = MenuHandler.MenuStates.UPSELL;
				Application.LoadLevel(1);
				run.Do("wait 150");
				Assert.DoesNotContain("UNLOCK FULL GAME", run.Screen());
				Assert.Contains("Get the full game!", run.Screen());
				string log = Click(run, "Unlock full game", 150);
				Assert.Contains("OpenURL: http://www.game-store.example/redirects/buy.php", log);
				Assert.True(SettingsHandler.isTrial);
				Assert.Contains("menu PressStartScreen", run.Screen());
			}
		}
	}
}
