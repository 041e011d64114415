using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		static readonly DateTime firstDate = new DateTime(2012, 3, 4, 5, 6, 7);
		static readonly DateTime secondDate = new DateTime(2013, 11, 12, 13, 14, 15);

		/// <summary>
		/// A save in the order SaveHandler.SaveData writes it, each value told apart from its
		/// neighbours: 7 settings, 58 levels of 7 lines, 21 achievements of 2 (0 and 6 unlocked),
		/// time played and version.
		/// </summary>
		static List<string> Save()
		{
			List<string> lines = new List<string> { "False", "False", "True", "True", "False", "1280", "960" };
			for (int i = 0; i < 58; i++)
			{
				lines.AddRange(new string[] { (100 + i).ToString(), (i % 4).ToString(), i.ToString(), (i % 3).ToString(), (i % 2 == 0).ToString(), (i % 5).ToString(), (i % 3 == 0).ToString() });
			}
			for (int i = 0; i < 21; i++)
			{
				lines.Add((i == 0 || i == 6).ToString());
				lines.Add((i == 0 ? firstDate.Ticks : i == 6 ? secondDate.Ticks : i * 1000L).ToString());
			}
			lines.Add("4321");
			lines.Add("1");
			return lines;
		}

		/// <summary>
		/// A save as a first run writes it (default settings, nothing played, nothing unlocked) but
		/// for the time played.
		/// </summary>
		static List<string> FreshSave(int timePlayed)
		{
			List<string> lines = new List<string> { "True", "True", "False", "False", "True", "1920", "1200" };
			for (int i = 0; i < 58; i++)
			{
				lines.AddRange(new string[] { "0", "0", "0", "0", "False", "0", "False" });
			}
			for (int i = 0; i < 21; i++)
			{
				lines.AddRange(new string[] { "False", "0" });
			}
			lines.Add(timePlayed.ToString());
			lines.Add("1");
			return lines;
		}

		static string Text(List<string> lines)
		{
			return string.Join("\n", lines) + "\n";
		}

		// A new folder whose prefs file holds the save, as the stand-in keeps it: key, tab, value
		// with its line feeds escaped.
		static string Seed(string text)
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "playerprefs.txt"), "Savedata\t" + text.Replace("\n", "\\n") + "\n");
			return folder;
		}

		static string Saved(string folder)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(folder, "playerprefs.txt")))
			{
				if (line.StartsWith("Savedata\t"))
				{
					return line.Substring(9).Replace("\\n", "\n");
				}
			}
			return null;
		}

		[Fact]
		public void SettingsChangedInOneRunAreReadByTheNext()
		{
			string folder;
			using (Run run = new Run())
			{
				folder = run.folder;
				run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120", "mouse 518 480", "click left", "wait 120");
				Assert.Contains("text \"ON\" at 914 276", run.Screen());
				run.Do("mouse 614 276", "click left", "mouse 617 120", "click left", "wait 10");
				run.Quit();
			}
			using (Run run = new Run(folder))
			{
				run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120", "mouse 518 480", "click left", "wait 120");
				string screen = run.Screen();
				Assert.Contains("text \"OFF\" at 914 276", screen);
				Assert.Contains("text \"OFF\" at 917 120", screen);
				Assert.Contains("text \"ON\" at 914 432", screen);
			}
		}

		/// <summary>
		/// Every slot is read back into the field it was written from: the next save of the run
		/// writes the same text.
		/// </summary>
		[Fact]
		public void EverySavedValueReadsBackIntoItsOwnPlace()
		{
			string save = Text(Save());
			using (Run run = new Run(Seed(save)))
			{
				run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 120", "mouse 346 400", "click left", "wait 120");
				// Music off and on again: each click saves.
				run.Do("mouse 410 264", "click left", "click left");
				run.Quit();
				Assert.Equal(save, Saved(run.folder));
			}
		}

		[Fact]
		public void ASaveCutShortKeepsWhatWasReadBeforeTheCut()
		{
			// Cut after the fifth achievement: the levels and those five are read, the rest keep
			// their defaults.
			using (Run run = new Run(Seed(Text(Save().GetRange(0, 7 + 58 * 7 + 5 * 2)))))
			{
				run.Do("wait 10");
				SaveHandler save = SaveHandler.Instance;
				Assert.False(save.backgroundMusic);
				Assert.Equal(new Vector2(1280, 960), save.resolution);
				Assert.Equal(157f, save.GetTimeForLevelInFloat(57));
				Assert.Equal(1, save.GetStarsForLevel(57));
				Assert.True(AchievementHelper.achievements[0].IsUnlocked);
				Assert.Equal(firstDate, AchievementHelper.achievements[0].UnlockDate);
				Assert.Equal(new DateTime(4000), AchievementHelper.achievements[4].UnlockDate);
				Assert.False(AchievementHelper.achievements[6].IsUnlocked);
				Assert.Equal(0, save.timePlayed);
			}
		}

		[Fact]
		public void AnOldBinarySaveIsCopiedIntoPlayerPrefs()
		{
			string save = Text(Save());
			string folder = Seed(save);
			using (Run run = new Run(folder))
			{
				run.Do("wait 10");
				using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "SaveGame"))))
				{
					SaveHandler.Instance.SaveGame(writer);
				}
				run.Quit();
			}
			File.Delete(Path.Combine(folder, "playerprefs.txt"));
			using (Run run = new Run(folder))
			{
				run.Do("wait 10");
				string log = run.log.ToString();
				Assert.Contains("Old Savdata exists!", log);
				Assert.DoesNotContain("Exception when loading", log);
				Assert.Contains("timePlayed= 4321", log);
				run.Quit();
				Assert.Equal(save, Saved(folder));
			}
		}

		/// <summary>
		/// The save and resolution handlers on an object at the scene root load and are kept over a
		/// scene load.
		/// </summary>
		[Fact]
		public void HandlersAtTheSceneRootLoadAndStay()
		{
			using (Run run = new Run())
			{
				GameObject root = new GameObject("Handlers");
				SaveHandler save = root.AddComponent<SaveHandler>();
				root.AddComponent<ResolutionHandler>();
				Assert.True(save.hasLoaded);
				run.Do("wait 10", "press Space", "wait 120");
				Assert.Equal(1, Application.loadedLevel);
				Assert.True(root != null);
				Assert.DoesNotContain("NullReferenceException", run.log.ToString());
			}
		}

		[Fact]
		public void WithoutAnOldSaveTheDefaultsStand()
		{
			using (Run run = new Run())
			{
				run.Do("wait 10", "press Space", "wait 120");
				string log = run.log.ToString();
				Assert.Contains("Exception when loading: ", log);
				Assert.Equal(1, Application.loadedLevel);
				SaveHandler save = SaveHandler.Instance;
				Assert.True(save.childrensMode && save.backgroundMusic && !save.mute);
				Assert.Equal(0, save.GetHighestCompletedLevel());
				Assert.Equal(0, save.timePlayed);
			}
		}

		[Fact]
		public void AchievementsScreenShowsNamesDescriptionsDatesAndPages()
		{
			using (Run run = new Run(Seed(Text(Save()))))
			{
				run.Do("wait 10");
				SettingsHandler.isTrial = false;
				// The saved resolution, 1280 x 960, places the buttons.
				run.Do("press Space", "wait 120", "press Space", "wait 120", "mouse 346 160", "click left", "wait 120");
				string first = run.Screen();
				Assert.Contains("\"DISCOVERER\"", first);
				Assert.Contains("\"You found a secret.\"", first);
				Assert.Contains("\"Unlocked " + firstDate.ToString("d") + "\"", first);
				Assert.Contains("\"Finish 3 levels in a row without dying.\"", first);
				Assert.Contains("\"Not unlocked yet\"", first);
				Assert.DoesNotContain("TO THE MAX", first);
				run.Do("mouse 1126 144", "click left", "wait 90");
				string second = run.Screen();
				Assert.Contains("\"TO THE MAX\"", second);
				Assert.Contains("\"You played for more than 3 hours.\"", second);
				Assert.Contains("\"Unlocked " + secondDate.ToString("d") + "\"", second);
				Assert.DoesNotContain("DISCOVERER", second);
				run.Do("mouse 154 144", "click left", "wait 90");
				Assert.Contains("\"DISCOVERER\"", run.Screen());
			}
		}

		// More than 3 hours played: To the Max (an end-of-level rule) holds from the start.
		const int threeHoursAndASecond = 10801;

		[Fact]
		public void ASecretTakenInPlayUnlocksDiscovererWithItsDateAndTheHudToastsIt()
		{
			using (Run run = new Run(Seed(Text(FreshSave(threeHoursAndASecond)))))
			{
				Level.Start(run);
				SettingsHandler.isTrial = false;
				DateTime before = DateTime.Now;
				run.Do("press Space", "hold D", "wait 210", "release D");
				Assert.Equal(1, GameHandler.instance.score.secrets);
				AchievementDescription discoverer = AchievementHelper.achievements[0];
				Assert.True(discoverer.IsUnlocked);
				Assert.InRange(discoverer.UnlockDate, before, DateTime.Now);
				// To the Max waits for the end of the level.
				Assert.Single(AchievementHelper.achievements, a => a.IsUnlocked);

				// The toast slides in at the top right with the achievement's picture, stays 3 s
				// and slides out.
				run.Do("wait 60");
				Assert.Contains("text \"Discoverer\" at 1306 1080", run.Screen());
				TextMesh toast = ((TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))).First(t => t.text == "Discoverer");
				Assert.Equal("achievement_0 (Instance)", toast.transform.FindChild("pic").renderer.sharedMaterial.name);
				run.Do("wait 240");
				Assert.DoesNotContain("Discoverer", run.Screen());
			}
		}

		[Fact]
		public void TheEndOfTheLevelUnlocksItsRulesAndTheNextRunReadsTheUnlocksAndTheTimePlayed()
		{
			string folder;
			int timePlayed;
			DateTime discovered, maxed;
			using (Run run = new Run(Seed(Text(FreshSave(threeHoursAndASecond)))))
			{
				folder = run.folder;
				Level.Start(run);
				SettingsHandler.isTrial = false;
				string log = Level.Finish(run);
				Assert.Contains("Achievement complete To the Max", log);
				Assert.True(AchievementHelper.achievements[6].IsUnlocked);
				Assert.False(AchievementHelper.achievements[7].IsUnlocked);
				// Each completed level adds its whole seconds.
				int levelTime = (int)GameHandler.instance.score.levelCompletionTime;
				Assert.InRange(levelTime, 3, 6);
				timePlayed = SaveHandler.Instance.timePlayed;
				Assert.Equal(threeHoursAndASecond + levelTime, timePlayed);
				discovered = AchievementHelper.achievements[0].UnlockDate;
				maxed = AchievementHelper.achievements[6].UnlockDate;
				run.Quit();
			}
			using (Run run = new Run(folder))
			{
				Assert.Contains("timePlayed= " + timePlayed, run.log.ToString());
				Assert.Equal(timePlayed, SaveHandler.Instance.timePlayed);
				Assert.Equal(discovered, AchievementHelper.achievements[0].UnlockDate);
				Assert.Equal(maxed, AchievementHelper.achievements[6].UnlockDate);
				Assert.Equal(2, AchievementHelper.achievements.Count(a => a.IsUnlocked));
			}
		}

		/// <summary>
		/// Counts passed in the trial (10 levels with three stars, 5 speed runs, 3 levels without a
		/// death) unlock their rules at the next level end once the game is full.
		/// </summary>
		[Fact]
		public void CountsPassedInTheTrialUnlockAtTheNextLevelEnd()
		{
			List<string> save = FreshSave(0);
			for (int i = 1; i <= 10; i++)
			{
				save[7 + 7 * i] = "50";
				save[8 + 7 * i] = "3";
				save[11 + 7 * i] = (i <= 5).ToString();
			}
			using (Run run = new Run(Seed(Text(save))))
			{
				Level.Start(run);
				SettingsHandler.isTrial = false;
				SaveHandler.levelsCompletedWithoutDeath = 3;
				string log = Level.Finish(run);
				Assert.Contains("Achievement complete Getting STARted", log);
				Assert.Contains("Achievement complete Speedy Gonzales", log);
				Assert.Contains("Achievement complete Staying Alive", log);
			}
		}

		[Fact]
		public void InTheTrialNothingUnlocks()
		{
			using (Run run = new Run(Seed(Text(FreshSave(threeHoursAndASecond)))))
			{
				Level.Start(run);
				string log = Level.Finish(run);
				Assert.Equal(1, GameHandler.instance.score.secrets);
				Assert.Equal(1, SaveHandler.Instance.GetHighestCompletedLevel());
				Assert.DoesNotContain("Achievement complete", log);
				Assert.DoesNotContain(AchievementHelper.achievements, a => a.IsUnlocked);
				run.Quit();
				List<string> saved = new List<string>(Saved(run.folder).Split('\n'));
				Assert.Equal(Enumerable.Repeat("False", 21), Enumerable.Range(0, 21).Select(i => saved[7 + 58 * 7 + 2 * i]));
			}
		}
	}
}
