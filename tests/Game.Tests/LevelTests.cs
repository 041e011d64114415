/*
 * Drives the first level through a Run and the Level helpers, then checks game state, the screen
 * dump and the log. Each test opens its own Run in a using block and starts a level with
 * Level.Start, which walks from the menu through the loader and leaves the level frozen. Most
 * tests press Space to unfreeze and play, then send keys, mouse moves and waits. The tests read
 * shared singletons such as GameHandler.instance, MenuHandler.instance, Drawing.drawings and
 * SaveHandler.Instance. One test spans two Runs on the same folder to check that progress is
 * saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		/// <summary>
		/// Reads GameHandler.instance on every access instead of caching it, so checks made after a
		/// retry or death reload reach the newly loaded level's Max.
		/// </summary>
		static Max Max
		{
			get { return GameHandler.instance.maxScript; }
		}

		[Fact]
		public void LevelStartsFrozenUntilTheFreezeKeyWhichThenTogglesFreezing()
		{
			using (Run run = new Run())
			{
				// Level.Start adds a scene name each time the loaded scene changes, so this list
				// is the exact path: menu, loader, then the level.
				Assert.Equal(new List<string> { "Menu", "loader", "Level1" }, Level.Start(run));
				// Level N loads as scene index N + 1 (the trial test expects 9 for level 8), so
				// index 2 is the first level.
				Assert.Equal(2, Application.loadedLevel);
				// Holding D while frozen must not move him: the time scale stays 0 and he stays at
				// x 0.
				run.Do("hold D", "wait 30", "release D");
				Assert.Equal(0f, Time.timeScale);
				Assert.True(GameHandler.instance.freezeMode);
				Assert.Equal(0f, Max.transform.position.x);
				GameObject frozenMax = Max.transform.FindChild("FrozenMax").gameObject;
				Assert.True(frozenMax.renderer.enabled);

				run.Do("press Space", "wait 10");
				Assert.Equal(1f, Time.timeScale);
				Assert.False(GameHandler.instance.freezeMode);
				Assert.False(frozenMax.renderer.enabled);

				// A later Space toggles freezing at once, without waiting; the log line is matched
				// exactly as the game writes it.
				string log = run.Do("press Space");
				Assert.Contains("Freezemode toggle to freezemoe=True", log);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(frozenMax.renderer.enabled);
				run.Do("press Space");
				Assert.Equal(1f, Time.timeScale);
				Assert.False(frozenMax.renderer.enabled);
			}
		}

		[Fact]
		public void MaxRunsJumpsAndGrabsStandingOnTheFloor()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				run.Do("press Space", "wait 60");
				// With gravity at -150, Max's centre rests at y 5, 5 above the floor top at y 0
				// that Level.Play describes.
				Assert.Equal(-150f, Physics.gravity.y);
				Assert.Equal(5f, Max.transform.position.y, 1);
				Assert.True(Max.onGround);

				run.Do("hold D", "wait 60", "release D", "wait 30");
				// Sixty frames of D plus thirty of coasting must end between 26 and 34, which
				// leaves room for speeding up and sliding to a stop.
				Assert.InRange(Max.transform.position.x, 26f, 34f);
				Assert.Equal(5f, Max.transform.position.y, 1);
				run.Do("hold LeftArrow", "wait 30", "release LeftArrow", "wait 30");
				Assert.InRange(Max.transform.position.x, 12f, 22f);

				// His x is kept so the post can be drawn 5 units to his right after both jump keys
				// have been tried.
				float x = Max.transform.position.x;
				run.Do("press W", "wait 20");
				Assert.True(Max.transform.position.y > 30f);
				run.Do("wait 120");
				Assert.Equal(5f, Max.transform.position.y, 1);
				Assert.True(Max.onGround);
				run.Do("press UpArrow", "wait 20");
				Assert.True(Max.transform.position.y > 30f);
				run.Do("wait 120");

				// A post drawn just right of him falls beside him; E grabs it and a push moves
				// him, joined to it.
				Level.Draw(run, x + 5, 25, x + 5, 15, x + 5, 5);
				// D is held first so he is pushing against the post when E is held; the grab joint
				// must connect to that drawing's body, and the held D makes the substate a push.
				run.Do("wait 60", "hold D", "wait 5", "hold E", "wait 5");
				Assert.True(Max.isGrabbing);
				Assert.Same(Drawing.drawings[0].rigidbody, Max.grabJoint.connectedBody);
				Assert.Equal(MaxStates.SubStates.ON_GROUND_PUSH, Max.state.subState);
				run.Do("release E", "release D", "wait 5");
				Assert.False(Max.isGrabbing);
				// LeftShift grabs as E does; moving left, away from the post, turns the grab into
				// a pull.
				run.Do("hold LeftShift", "hold A", "wait 5");
				Assert.True(Max.isGrabbing);
				Assert.Equal(MaxStates.SubStates.ON_GROUND_PULL, Max.state.subState);
			}
		}

		[Fact]
		public void PenDrawsAFallingDrawingThatDeletesAndErasesForItsInk()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				run.Do("press Space", "wait 10");
				Pen pen = GameHandler.instance.penScript;

				// Four points 10 apart span 30 units, from -60 to -30; the pen's ink used must
				// equal the drawing's ink and fall between 25 and 31.
				Level.Draw(run, -60, 35, -50, 35, -40, 35, -30, 35);
				Assert.Single(Drawing.drawings);
				Drawing drawing = Drawing.drawings[0];
				Assert.Equal(drawing.inkAmount, pen.inkUsed);
				Assert.InRange(pen.inkUsed, 25f, 31f);
				Assert.NotEmpty(drawing.GetComponentsInChildren<CapsuleCollider>());
				run.Do("wait 60");
				// After falling for 60 frames it rests with its centre at y -34, checked to whole
				// units.
				Assert.Equal(-34f, drawing.transform.position.y, 0);

				// Right mouse on it deletes it; its ink flies back into the pen.
				run.Do(Level.Mouse(-45, 1), "click right");
				Assert.Empty(Drawing.drawings);
				// Deleting returns the ink over time, so the check waits 70 frames before
				// expecting inkUsed back at 0.
				run.Do("wait 70");
				Assert.Equal(0f, pen.inkUsed, 2);

				// A stroke across another joins it: one drawing of two parts. Q deletes the part
				// under the pen for its own ink, LeftCtrl the rest.
				Level.Draw(run, -60, 35, -50, 35, -40, 35);
				// The first stroke's ink is kept so that, after Q removes it, the ink left is
				// total minus first, as the assertions below compute.
				float first = pen.inkUsed;
				Level.Draw(run, -50, 45, -50, 35, -50, 25);
				run.Do("wait 2");
				Assert.Single(Drawing.drawings);
				drawing = Drawing.drawings[0];
				Assert.Equal(2, drawing.GetComponentsInChildren<DrawingPart>().Length);
				float total = pen.inkUsed;
				Assert.Equal(total, drawing.inkAmount, 2);
				run.Do("wait 60");
				// The horizontal part is the capsule wider than 20 units; the pen goes 3 units
				// inside its left end so Q hits it and not the vertical part crossing at x -50.
				Bounds across = drawing.GetComponentsInChildren<CapsuleCollider>().First(c => c.bounds.size.x > 20).bounds;
				run.Do(Level.Mouse(across.min.x + 3, across.center.y), "press Q", "wait 70");
				Assert.Single(Drawing.drawings);
				Assert.Single(Drawing.drawings[0].GetComponentsInChildren<DrawingPart>());
				Assert.Equal(total - first, pen.inkUsed, 2);
				Assert.Equal(total - first, Drawing.drawings[0].inkAmount, 2);
				run.Do(Level.Mouse(-50, 10), "press LeftControl", "wait 70");
				Assert.Empty(Drawing.drawings);
				Assert.Equal(0f, pen.inkUsed, 2);

				Level.Draw(run, -60, 35, -50, 35, -40, 35);
				Level.Draw(run, -60, 45, -50, 45, -40, 45);
				Assert.Equal(2, Drawing.drawings.Count);
				// X deletes every drawing at once, and Backspace does the same for a single one.
				run.Do("press X", "wait 70");
				Assert.Empty(Drawing.drawings);
				Assert.Equal(0f, pen.inkUsed, 2);
				Level.Draw(run, -60, 35, -50, 35, -40, 35);
				run.Do("press Backspace", "wait 70");
				Assert.Empty(Drawing.drawings);
			}
		}

		[Fact]
		public void WithNoInkLeftNothingIsDrawnUntilTheInkPickup()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				run.Do("press Space", "wait 10");
				Pen pen = GameHandler.instance.penScript;
				// Nine points from -90 to 70 make a 160-unit stroke that uses the full ink
				// capacity, so the next stroke adds no second drawing.
				Level.Draw(run, -90, 40, -70, 40, -50, 40, -30, 40, -10, 40, 10, 40, 30, 40, 50, 40, 70, 40);
				Assert.Equal(pen.inkCapacity, pen.inkUsed, 2);
				Level.Draw(run, -90, 50, -70, 50, -50, 50, -30, 50);
				Assert.Single(Drawing.drawings);

				// Running right collects InkPowerUp, which frees 100 ink; a 40-unit stroke then
				// fits and a second drawing appears.
				run.Do("hold D", "wait 60", "release D", "wait 30");
				Assert.Null(GameObject.Find("InkPowerUp"));
				Assert.Equal(pen.inkCapacity - 100, pen.inkUsed, 2);
				Level.Draw(run, 0, 50, 20, 50, 40, 50);
				Assert.Equal(2, Drawing.drawings.Count);
			}
		}

		[Fact]
		public void PickupAndSecretCountOnTheHudUnderTheLevelTitle()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				Assert.Contains("text \"FIRST STEPS: 1\"", run.Screen());
				// 210 frames of running pass both the pickup and the secret, so each collected
				// count and each maximum reads 1.
				run.Do("press Space", "hold D", "wait 210", "release D", "wait 30");
				Score score = GameHandler.instance.score;
				Assert.Equal(1, score.score);
				Assert.Equal(1, score.secrets);
				Assert.Equal(1, score.maxScore);
				Assert.Equal(1, score.maxSecrets);
				Assert.Null(GameObject.Find("PickupSecret"));
				Assert.Null(GameObject.Find("Pickup"));
				string screen = run.Screen();
				// The screen dump gives each text with its position, so these lines pin the pickup
				// counter, the secret counter and the timer to their HUD places.
				Assert.Contains("text \"1/1\" at 338 1137", screen);
				Assert.Contains("text \"1/1\" at 504 1137", screen);
				Assert.Contains("text \"" + Tools.ConvertSecsToTime((int)GameHandler.instance.inGameTime) + "\" at 173 1137", screen);
			}
		}

		[Fact]
		public void EscapeOpensThePauseMenuWhoseButtonsResumeRetryAndLeave()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				run.Do("press Space", "hold D", "wait 30", "release D", "press Escape", "wait 90");
				Assert.Equal(MenuHandler.MenuStates.PAUSEMENU, MenuHandler.instance.state);
				Assert.Equal(0f, Time.timeScale);
				string screen = run.Screen();
				Assert.Contains("text \"PAUSED\"", screen);
				Assert.Contains("\"RESUME\" at 960 780", screen);
				Assert.Contains("\"RETRY\" at 960 600", screen);
				Assert.Contains("\"MENU\" at 960 420", screen);
				// His x is kept to check that Resume leaves him where the pause found him.
				float x = Max.transform.position.x;

				run.Do("mouse 960 780", "wait 5", "click left", "wait 90");
				Assert.Equal(MenuHandler.MenuStates.LEVEL, MenuHandler.instance.state);
				Assert.Equal(1f, Time.timeScale);
				Assert.DoesNotContain("RESUME", run.Screen());
				Assert.Equal(x, Max.transform.position.x, 1);

				// Retry reloads scene 2 and puts him back at x 0, frozen again.
				run.Do("press Escape", "wait 90", "mouse 960 600", "wait 5", "click left", "wait 150");
				Assert.Equal(2, Application.loadedLevel);
				Assert.Equal(0f, Max.transform.position.x);
				Assert.True(GameHandler.instance.freezeMode);

				run.Do("press Space", "wait 10", "press Escape", "wait 90", "mouse 960 420", "wait 5", "click left", "wait 150");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.LEVELSELECTION, MenuHandler.instance.state);
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void KKillsMaxAndTheLevelStartsAgain()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				// 150 frames collect the pickup (score 1) before K, so the reset score of 0 after
				// the restart shows the reload cleared it.
				run.Do("press Space", "hold D", "wait 150", "release D");
				Assert.Equal(1, GameHandler.instance.score.score);
				string log = run.Do("press K", "wait 10");
				Assert.Contains("OnDeath", log);
				Assert.Equal(MaxStates.States.DEAD, Max.state.state);
				Assert.True(GameHandler.instance.freezeMode);
				log = run.Do("wait 200");
				Assert.Contains("DeathAnimationComplete", log);
				Assert.Contains("Freeze from copyScreen", log);
				Assert.Equal(2, Application.loadedLevel);
				Assert.Equal(0f, Max.transform.position.x);
				Assert.Equal(0, GameHandler.instance.score.score);
				Assert.True(Score.died);
			}
		}

		[Fact]
		public void TheEndZoneEndsTheLevelWithItsStarsSavedAndContinueLoadsTheNext()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				// The trial flag is cleared so Continue loads level 2; the trial test below leaves
				// it alone and reaches the upsell screen instead.
				SettingsHandler.isTrial = false;
				string log = Level.Finish(run);
				Assert.Equal(MenuHandler.MenuStates.LEVELCOMPLETE, MenuHandler.instance.state);
				string screen = run.Screen();
				Assert.Contains("text \"LEVEL COMPLETE!\"", screen);
				string time = Tools.ConvertSecsToTime((int)GameHandler.instance.inGameTime);
				Assert.Contains("text \"" + time + "\" at 614 420", screen);
				Assert.Contains("text \"(1:00)\" at 614 348", screen);
				Assert.Contains("text \"1/1\" at 960 420", screen);
				Assert.Contains("text \"1/1\" at 1306 420", screen);
				Assert.Contains("\"CONTINUE\" at 960 108", screen);
				Assert.Equal(3, GameHandler.instance.score.starsEarned);
				// SaveHandler counts levels from 0, so index 0 holds the first level's 3 stars and
				// time, and the highest completed level becomes 1.
				Assert.Equal(3, SaveHandler.Instance.GetStarsForLevel(0));
				Assert.Equal(time, SaveHandler.Instance.GetTimeForLevel(0));
				Assert.Equal(1, SaveHandler.Instance.GetHighestCompletedLevel());
				Assert.Contains("Achievement complete Discoverer", log);
				Assert.Contains("saving:", log);

				// Continue, at 960 108, loads scene 3, the second level, whose HUD title shows the
				// first row's name with 2.
				run.Do("mouse 960 108", "wait 5", "click left", "wait 300");
				Assert.Equal(3, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.LEVEL, MenuHandler.instance.state);
				Assert.Contains("text \"FIRST STEPS: 2\"", run.Screen());
			}
		}

		[Fact]
		public void SelectLevelAfterTheEndShowsTheNextLevelOpenAlsoInTheNextRun()
		{
			// The save folder is kept so the second Run starts from the progress the first one
			// wrote.
			string folder;
			using (Run run = new Run())
			{
				folder = run.folder;
				Level.Start(run);
				Level.Finish(run);
				// The button at 1440 108 on the end screen returns to level selection in scene 1.
				run.Do("mouse 1440 108", "wait 5", "click left", "wait 300");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.LEVELSELECTION, MenuHandler.instance.state);
				Assert.Contains("\"2\" at ", run.Screen());
				run.Quit();
			}
			using (Run run = new Run(folder))
			{
				// The second run boots again and clicks 518 660 from the menu; level 2 must be
				// open, level 3 not, and the dump lists each level's stars.
				run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 60", "mouse 518 660", "wait 5", "click left", "wait 200");
				string screen = run.Screen();
				Assert.Contains("\"2\" at ", screen);
				Assert.DoesNotContain("\"3\" at ", screen);
				Assert.Contains("  level 1 stars 3\n  level 2 stars 0", screen.Replace("\r", ""));
			}
		}

		[Fact]
		public void InTheTrialContinueAfterLevelEightGoesToTheUpsell()
		{
			using (Run run = new Run())
			{
				// Level 8 loads as scene 9; after it, Continue goes to scene 1 in the UPSELL
				// state.
				Level.Start(run, 8);
				Assert.Equal(9, Application.loadedLevel);
				Level.Finish(run);
				run.Do("mouse 960 108", "wait 5", "click left", "wait 300");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.UPSELL, MenuHandler.instance.state);
				Assert.NotNull(MenuHandler.instance.GetComponent<UpsellScreen>());
			}
		}

		/// <summary>
		/// Level N sits in row (N - 1) / 4 of the level selection, so level 4 closes the first row
		/// and 5 opens the next.
		/// </summary>
		[Theory]
		[InlineData(4, "FIRST STEPS: 4")]
		[InlineData(5, "THE FOREST: 5")]
		public void TheHudAndPauseMenuNameTheLevelsRowAsTheLevelSelectionDoes(int level, string title)
		{
			using (Run run = new Run())
			{
				Level.Start(run, level);
				// The title line sits at 960 120; after pausing, the dump must hold it twice, once
				// from the HUD and once from the pause menu.
				string line = "  text \"" + title + "\" at 960 120";
				Assert.Contains(line, run.Screen());
				run.Do("press Space", "wait 10", "press Escape", "wait 90");
				Assert.Equal(2, run.Screen().Split('\n').Count(l => l.TrimEnd() == line));
			}
		}
	}
}
