/*
 * Keeps a static table of achievements, each pairing localized strings with a predicate, along
 * with the static predicates that judge progress. The predicates read saved totals from
 * SaveHandler, the current level's score from GameHandler.instance, the loaded scene index, or the
 * killedByCauldron flag, and they ignore their argument. CheckForNewAchievements walks the table,
 * unlocks entries whose predicate now holds, and posts each new unlock to the achievements message
 * channel for display.
 */
using UnityEngine;

public class AchievementHelper {

  public enum GameState {
    Error,
    WaitingForSignIn,
    WaitingForAchivements,
    Ready
  }

  /// <summary>
  /// The strings are looked up with SettingsHandler.LANGUAGE once, when the static field is
  /// initialized, so a later change of language does not refresh them. The first constructor
  /// argument runs 0 to 20 and matches each entry's position in the array.
  /// </summary>
  public static AchievementDescription[] achievements = new AchievementDescription[] {												
    new AchievementDescription(0, Consts.Discoverer_Name[SettingsHandler.LANGUAGE], Consts.Discoverer_Description[SettingsHandler.LANGUAGE], Consts.Discoverer_DescriptionDone[SettingsHandler.LANGUAGE], PickedUpOneSecret, false),
    new AchievementDescription(1, Consts.Staying_Alive_Name[SettingsHandler.LANGUAGE], Consts.Staying_Alive_Description[SettingsHandler.LANGUAGE], Consts.Staying_Alive_DescriptionDone[SettingsHandler.LANGUAGE], StayingAlive, true),
    new AchievementDescription(2, Consts.Highlander_Name[SettingsHandler.LANGUAGE], Consts.Highlander_Description[SettingsHandler.LANGUAGE], Consts.Highlander_DescriptionDone[SettingsHandler.LANGUAGE], Highlander, true),
    new AchievementDescription(3, Consts.Apprentice_Name[SettingsHandler.LANGUAGE], Consts.Apprentice_Description[SettingsHandler.LANGUAGE], Consts.Apprentice_DescriptionDone[SettingsHandler.LANGUAGE], Apprentice, true),
    new AchievementDescription(4, Consts.Hitman_Name[SettingsHandler.LANGUAGE], Consts.Hitman_Description[SettingsHandler.LANGUAGE], Consts.Hitman_DescriptionDone[SettingsHandler.LANGUAGE], Hitman, true),
    new AchievementDescription(5, Consts.Rambo_Name[SettingsHandler.LANGUAGE], Consts.Rambo_Description[SettingsHandler.LANGUAGE], Consts.Rambo_DescriptionDone[SettingsHandler.LANGUAGE], Rambo, true),
    new AchievementDescription(6, Consts.To_the_Max_Name[SettingsHandler.LANGUAGE], Consts.To_the_Max_Description[SettingsHandler.LANGUAGE], Consts.To_the_Max_DescriptionDone[SettingsHandler.LANGUAGE], ToTheMax, true),
    new AchievementDescription(7, Consts.Maxed_Out_Name[SettingsHandler.LANGUAGE], Consts.Maxed_Out_Description[SettingsHandler.LANGUAGE], Consts.Maxed_Out_DescriptionDone[SettingsHandler.LANGUAGE], MaxedOut, true),
    new AchievementDescription(8, Consts.Sticking_Around_Name[SettingsHandler.LANGUAGE], Consts.Sticking_Around_Description[SettingsHandler.LANGUAGE], Consts.Sticking_Around_DescriptionDone[SettingsHandler.LANGUAGE], StickingAround, true),
    new AchievementDescription(9, Consts.Getting_STARted_Name[SettingsHandler.LANGUAGE], Consts.Getting_STARted_Description[SettingsHandler.LANGUAGE], Consts.Getting_STARted_DescriptionDone[SettingsHandler.LANGUAGE], GettingSTARTed, true),
    new AchievementDescription(10, Consts.Star_Spangled_Max_Name[SettingsHandler.LANGUAGE], Consts.Star_Spangled_Max_Description[SettingsHandler.LANGUAGE], Consts.Star_Spangled_Max_DescriptionDone[SettingsHandler.LANGUAGE], StarSpangledMax, true),
    new AchievementDescription(11, Consts.AllStar_Name[SettingsHandler.LANGUAGE], Consts.AllStar_Description[SettingsHandler.LANGUAGE], Consts.AllStar_DescriptionDone[SettingsHandler.LANGUAGE], AllStar, true),
    new AchievementDescription(12, Consts.Cannibal_Soup_Name[SettingsHandler.LANGUAGE], Consts.Cannibal_Soup_Description[SettingsHandler.LANGUAGE], Consts.Cannibal_Soup_DescriptionDone[SettingsHandler.LANGUAGE], CannibalSoup, false),
    new AchievementDescription(13, Consts.Epic_Battle_Name[SettingsHandler.LANGUAGE], Consts.Epic_Battle_Description[SettingsHandler.LANGUAGE], Consts.Epic_Battle_DescriptionDone[SettingsHandler.LANGUAGE], EpicBattle, false),
    new AchievementDescription(14, Consts.Ninja_Vanish_Name[SettingsHandler.LANGUAGE],Consts.Ninja_Vanish_Description[SettingsHandler.LANGUAGE], Consts.Ninja_Vanish_DescriptionDone[SettingsHandler.LANGUAGE], NinjaVanish, false),
    new AchievementDescription(15, Consts.Speedy_Gonzales_Name[SettingsHandler.LANGUAGE],Consts.Speedy_Gonzales_Description[SettingsHandler.LANGUAGE], Consts.Speedy_Gonzales_DescriptionDone[SettingsHandler.LANGUAGE], SpeedyGonzales, true),
    new AchievementDescription(16, Consts.The_Flash_Name[SettingsHandler.LANGUAGE],Consts.The_Flash_Description[SettingsHandler.LANGUAGE], Consts.The_Flash_DescriptionDone[SettingsHandler.LANGUAGE], TheFlash, true),
    new AchievementDescription(17, Consts.Schumi_Name[SettingsHandler.LANGUAGE],Consts.Schumi_Description[SettingsHandler.LANGUAGE], Consts.Schumi_DescriptionDone[SettingsHandler.LANGUAGE], Schumi, true),
    new AchievementDescription(18, Consts.Ship_Ahoy_Name[SettingsHandler.LANGUAGE],Consts.Ship_Ahoy_Description[SettingsHandler.LANGUAGE], Consts.Ship_Ahoy_DescriptionDone[SettingsHandler.LANGUAGE], ShipAhoy, true),
    new AchievementDescription(19, Consts.We_are_the_Robots_Name[SettingsHandler.LANGUAGE],Consts.We_are_the_Robots_Description[SettingsHandler.LANGUAGE], Consts.We_are_the_Robots_DescriptionDone[SettingsHandler.LANGUAGE], WeAreTheRobots, true),
    new AchievementDescription(20, Consts.Victory_Name[SettingsHandler.LANGUAGE],Consts.Victory_Description[SettingsHandler.LANGUAGE], Consts.Victory_DescriptionDone[SettingsHandler.LANGUAGE], Victory, true)
  };

  /// <summary>
  /// Starts at WaitingForSignIn; nothing in this class reads or writes it after initialization.
  /// </summary>
  public static GameState gamestate = GameState.WaitingForSignIn;

  /// <summary>
  /// Read only by CannibalSoup; this class never sets or resets it, so it stays false until other
  /// code assigns it.
  /// </summary>
  public static bool killedByCauldron = false;

  /// <summary>
  /// Returns true if at least one achievement was unlocked during this call. Only entries whose
  /// EndLevelAchievement equals the argument are considered, so end-of-level and in-play checks are
  /// made by separate calls.
  /// </summary>
  public static bool CheckForNewAchievements(bool checkEndLevelAchs)
  {
    bool newAchievement = false;

    foreach (AchievementDescription achievement in achievements)
    {
      // The conditions short-circuit from left to right: a flag mismatch or trial mode skips the
      // predicate. The predicate runs before the IsUnlocked test, so it is evaluated even for
      // achievements that are already unlocked.
      if (achievement.EndLevelAchievement == checkEndLevelAchs && !SettingsHandler.isTrial && achievement.IsFulfilled(null) && !achievement.IsUnlocked)
      {
        Debug.Log("Achievement complete " + achievement.Name + " " + achievement.Id);
        achievement.Unlock();
        newAchievement = true;

        // Each unlock sends its own message, so three achievements completed at once produce three
        // ShowAchievement calls, one per achievement.
        Message.Instance.Send("achievements", "ShowAchievement", achievement);
      }
    }

    return newAchievement;

  }

  public static bool HasCompletedLevel1(object obj)
  {
    return (SaveHandler.Instance.GetHighestCompletedLevel() >= 1);
  }
  public static bool EnterThePirateWorld(object obj)
  {
    // Equality rather than at-least, so this is true only while the highest completed level is
    // exactly 5. It turns false once level 6 is completed. The robot-world and Mustachio checks
    // follow the same rule with 10 and 14.
    return (SaveHandler.Instance.GetHighestCompletedLevel() == 5);
  }
  public static bool EnterTheRobotWorld(object obj)
  {
    return (SaveHandler.Instance.GetHighestCompletedLevel() == 10);
  }
  public static bool DefeatMustachio(object obj)
  {
    return (SaveHandler.Instance.GetHighestCompletedLevel() == 14);
  }
  /// <summary>
  /// At least: a streak that passed 3 while no check was made still counts.
  /// </summary>
  public static bool StayingAlive(object obj)
  {
    //3 levels without dying
    return (SaveHandler.levelsCompletedWithoutDeath >= 3);
  }
  /// <summary>
  /// Same at-least rule as StayingAlive, with a streak of 10.
  /// </summary>
  public static bool Highlander(object obj)
  {
    //10 levels without dying
    return (SaveHandler.levelsCompletedWithoutDeath >= 10);
  }

  public static bool HighGround(object obj)
  {
    return false;
  }
  public static bool TheFall(object obj)
  {
    return false;
  }
  /// <summary>
  /// Checks levels 0 to highest-1 and returns on the first one whose saved pickups equal that
  /// level's total. For example, a highest completed level of 3 checks levels 0, 1 and 2. A highest
  /// of 0 runs no iterations and returns false.
  /// </summary>
  public static bool GetAllPickupsOnALevel(object obj)
  {
    for (int i = 0; i < SaveHandler.Instance.GetHighestCompletedLevel(); i++)
    {
      if (SaveHandler.Instance.GetScoreForLevel(i).Pickups == Consts.pickUpsOnLevels[i])
      {
        return true;
      }
    }
    return false;
  }

  public static bool PickedUpOneSecret(object obj)
  {
    Debug.Log("here......." + GameHandler.instance);
    // Reads the score of the level being played, not saved totals, so this throws if
    // GameHandler.instance is null.
    Score scoreTMP = GameHandler.instance.score;
    Debug.Log("score " + scoreTMP.secrets);
    return (scoreTMP.secrets > 0);
  }
  public static bool PickedUpHalfOfSecrets(object obj)
  {
    // Strictly greater, so 31 secrets are needed; the all-secrets check instead demands exactly
    // 61.
    return (SaveHandler.Instance.GetTotalSecrets() > 30);
  }
  public static bool PickedUpAllSecrets(object obj)
  {
    return (SaveHandler.Instance.GetTotalSecrets() == 61);
  }
  public static bool GetAllSecretsOnALevel(object obj)
  {

    // A level with zero secrets taken is skipped, so it never counts as all taken.
    for (int i = 0; i < SaveHandler.Instance.GetHighestCompletedLevel(); i++)
    {
      SaveHandler.LevelScore levelScore = SaveHandler.Instance.GetScoreForLevel(i);
      if (levelScore.Secrets == 0)
        continue;
      // Saved scores and Consts.secretsOnLevels are indexed by the same i, so both must use the
      // same level numbering.
      if (levelScore.Secrets == Consts.secretsOnLevels[i])
        return true;
    }

    return false;
  }

  public static bool GetASpeedRun(object obj)
  {
    return (SaveHandler.Instance.GetTotalSpeedRuns() >= 1);
  }
  public static bool GetAllSpeedRuns(object obj)
  {
    return (SaveHandler.Instance.GetTotalSpeedRuns() == 14);
  }
  public static bool OneHundredPercentComplete(object obj)
  {
    // Each part is evaluated in turn, and once one is false the remaining SaveHandler calls are
    // skipped. The last part requires exactly 762 total pickups.
    return (DefeatMustachio(obj) && GetAllSpeedRuns(obj) && PickedUpAllSecrets(obj) && (SaveHandler.Instance.GetTotalPickups() == 762));
  }
  public static bool Apprentice(object obj)
  {
    // Strictly greater: 51 kills are needed here, and Hitman and Rambo need 101 and 151.
    return (SaveHandler.Instance.GetTotalGobosKilled() > 50);
  }
  public static bool Hitman(object obj)
  {
    return (SaveHandler.Instance.GetTotalGobosKilled() > 100);
  }
  public static bool Rambo(object obj)
  {
    return (SaveHandler.Instance.GetTotalGobosKilled() > 150);
  }
  public static bool ToTheMax(object obj)
  {
    // 10800 is 3 × 3600; MaxedOut's 21600 is exactly double.
    return (SaveHandler.Instance.timePlayed > 10800);
  }
  public static bool MaxedOut(object obj)
  {
    return (SaveHandler.Instance.timePlayed > 21600);
  }
  public static bool StickingAround(object obj)
  {
    // Uses the current level's completion time only (20 × 60 = 1200), not a saved total.
    return (GameHandler.instance.score.levelCompletionTime > 20 * 60);
  }
  public static bool GettingSTARTed(object obj)
  {
    // At least 10 here and 30 in the next one, so a count passed while no check was made still
    // counts; 58 in the third is every level.
    return (SaveHandler.Instance.GetLevelsWithThreeStars() >= 10);
  }
  public static bool StarSpangledMax(object obj)
  {
    return (SaveHandler.Instance.GetLevelsWithThreeStars() >= 30);
  }
  public static bool AllStar(object obj)
  {
    return (SaveHandler.Instance.GetLevelsWithThreeStars() == SettingsHandler.LEVELS_IN_GAME);
  }
  public static bool CannibalSoup(object obj)
  {
    return killedByCauldron;
  }
  public static bool EpicBattle(object obj)
  {
    // Requires the boss kill, scene index 59 and more than 600 time units. NinjaVanish needs 120
    // or less, so a time between 121 and 600 earns neither achievement.
    return GameHandler.instance.score.bossKilled && GameHandler.instance.score.levelCompletionTime > 10 * 60 && Application.loadedLevel == 59;
  }
  public static bool NinjaVanish(object obj)
  {
    return GameHandler.instance.score.bossKilled && GameHandler.instance.score.levelCompletionTime <= 60 * 2 && Application.loadedLevel == 59;
  }
  public static bool SpeedyGonzales(object obj)
  {
    // At least 5 here and 15 in the next one; 58 in the third is every level.
    return (SaveHandler.Instance.GetTotalSpeedRuns() >= 5);
  }
  public static bool TheFlash(object obj)
  {
    return (SaveHandler.Instance.GetTotalSpeedRuns() >= 15);
  }
  public static bool Schumi(object obj)
  {
    return (SaveHandler.Instance.GetTotalSpeedRuns() == SettingsHandler.LEVELS_IN_GAME);
  }
  public static bool ShipAhoy(object obj)
  {
    // At-least comparisons, so unlike the world-entry checks above these stay true once levels 20
    // and 40 are passed.
    return (SaveHandler.Instance.GetHighestCompletedLevel() >= 20);
  }
  public static bool WeAreTheRobots(object obj)
  {
    return (SaveHandler.Instance.GetHighestCompletedLevel() >= 40);
  }
  public static bool Victory(object obj)
  {
    // True whenever scene 59 is loaded, without checking the boss or the score.
    return Application.loadedLevel == 59;
  }
}
