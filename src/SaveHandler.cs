/*
 * Keeps one persistent instance holding settings, per-level scores, achievement flags and play
 * time, and moves them to and from a newline-separated text record stored in PlayerPrefs under
 * "Savedata". Awake registers the instance and loads. When PlayerPrefs has no record, an older
 * binary file next to the app data folder is read and rewritten as text. Both loaders fill local
 * copies and write them back in a finally block, so values parsed before a failure are kept and
 * the rest stay as they were. A level whose Time is 0 counts as not completed, and the summary
 * getters rely on that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class SaveHandler : MonoBehaviour
{
    /// <summary>
    /// Name of the older binary save file, joined to the folder from GetiPhoneDocumentsPath.
    /// </summary>
    private string saveFileName = "SaveGame";
    /// <summary>
    /// In the editor, when set, Awake forces mute on and background music off after loading.
    /// </summary>
    public bool debugSoundOff = true;
    public bool mute;
    public bool backgroundMusic = true;
    public bool vibrate;
    public bool childrensMode = true;
    /// <summary>
    /// When set, GetHighestCompletedLevel returns 57 at once.
    /// </summary>
    public bool CheatMode;
    public int timePlayed = 0;
    public int version = 1;
    /// <summary>
    /// Set at the end of LoadGame; StartGame waits for it before leaving the start screen.
    /// </summary>
    public bool hasLoaded = false;

    public bool fullscreenMode = true;
    /// <summary>
    /// Zero means no resolution was loaded; StartGame then runs the first-time resolution check.
    /// </summary>
    public Vector2 resolution = Vector2.zero;
    public float moveSensitivity;

    /// <summary>
    /// Streak of levels finished without dying; AddLevelScore increments it or resets it to 0.
    /// </summary>
    public static int levelsCompletedWithoutDeath = 0;

    /// <summary>
    /// One entry per level, zero-based; AddLevelScore writes level n to index n - 1. Entries start
    /// zeroed, so every level begins as not completed.
    /// </summary>
    private LevelScore[] Scores = new LevelScore[SettingsHandler.LEVELS_IN_GAME];

    private int totalSecrets;
    private int totalPickups;
    private int totalSpeedRuns;

    /// <summary>
    /// Set in Awake; the getter returns this field as is, so it is null until an instance has
    /// woken.
    /// </summary>
    private static SaveHandler _instance = null;
    public static SaveHandler Instance
    {
        get { return (_instance == null) ? null : _instance; }
    }

    void Awake()
    {
        // Registered before loading, so the static getter returns this instance from here on.
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        // The root is kept too, so the object stays alive even when it sits under another
        // object.
        DontDestroyOnLoad(this.gameObject.transform.root);
        LoadLatestGame();

        // Runs after loading so it overrides the saved sound settings in the editor.
        if (Application.isEditor && debugSoundOff)
        {
            mute = true;
            backgroundMusic = false;
        }
    }

    public void LoadLatestGame()
    {
        LoadGame();
    }

    void LoadGame()
    {
		// GetString yields an empty string when the key is missing, which selects the migration
		// path below.
		string data = PlayerPrefs.GetString("Savedata");

        if (!string.IsNullOrEmpty(saveFileName) && string.IsNullOrEmpty(data))
        {
			try
            {
				// OpenOrCreate creates an empty file when none exists; reading it then throws, the
				// catch logs it, and no text record is written.
				FileStream file = new FileStream(GetiPhoneDocumentsPath() + saveFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                using (BinaryReader reader = new BinaryReader(file))
	            {
					Debug.Log("Old Savdata exists!");
					LoadGame(reader);
	            }
				// Stores the binary values as text so the next launch reads PlayerPrefs instead of
				// the file.
				PlayerPrefs.SetString("Savedata", SaveData());
			}
		    catch (Exception ex)
            {
                Debug.Log("Exception when loading: " + ex.Message);
            }
		}

        // data still holds what was read above, so after a migration it is empty and LoadData
        // returns at once, leaving the values the binary reader set.
        LoadData(data);
        Debug.Log("timePlayed= " + timePlayed);
        Debug.Log("HighestCompleted level = " + GetHighestCompletedLevel());
        hasLoaded = true;
    }

    /// <summary>
    /// Parses the record written by SaveData, one value per line in the same order; a change to one
    /// must be matched in the other.
    /// </summary>
    private void LoadData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            Debug.Log("Game data null or empty!!!");
            return;
        }

        Debug.Log("Loading game data. " + data.Length);
        using (StringReader reader = new StringReader(data))
        {
            // Locals start from the current values, so anything the parse does not reach keeps its
            // old value.
            bool loadChildrenMode = childrensMode;
            bool loadSoundBackground = backgroundMusic;
            bool loadSoundMute = mute;
            bool loadVibrate = vibrate;

            // Clone copies the struct elements, so edits here do not touch Scores until the
            // finally block.
            var loadLevelScores = (LevelScore[]) Scores.Clone();

            // The lists start empty and grow per achievement read, which lets the write-back tell
            // how many were parsed.
            var loadAchievements = new List<bool>(AchievementHelper.achievements.Length);
            var loadAchievementDates = new List<DateTime>(AchievementHelper.achievements.Length);
            int loadTimePlayed = timePlayed;

            // There is no catch: on a parse error the finally block still commits what was read,
            // then the exception continues to the caller.
            try
            {
                loadChildrenMode = bool.Parse(reader.ReadLine());
                loadSoundBackground = bool.Parse(reader.ReadLine());
                loadSoundMute = bool.Parse(reader.ReadLine());
                loadVibrate = bool.Parse(reader.ReadLine());
                // Unlike the other settings, fullscreen and resolution are written to the fields
                // directly as they are parsed.
                fullscreenMode = bool.Parse(reader.ReadLine());
                resolution.x = float.Parse(reader.ReadLine());
                resolution.y = float.Parse(reader.ReadLine());
                for (int i = 0; i < loadLevelScores.Length; i++)
                {
                    loadLevelScores[i].Time = float.Parse(reader.ReadLine());
                    loadLevelScores[i].starsEarned = int.Parse(reader.ReadLine());
                    loadLevelScores[i].Pickups = int.Parse(reader.ReadLine());
                    loadLevelScores[i].Secrets = int.Parse(reader.ReadLine());
                    loadLevelScores[i].SpeedRun = bool.Parse(reader.ReadLine());
                    loadLevelScores[i].GobosKilled = int.Parse(reader.ReadLine());
                    loadLevelScores[i].UsedPause = bool.Parse(reader.ReadLine());
                }

                for (int i = 0; i < AchievementHelper.achievements.Length; i++)
                {
                    loadAchievements.Add(bool.Parse(reader.ReadLine()));
                    // Unlock dates are stored as DateTime ticks.
                    loadAchievementDates.Add(new DateTime(long.Parse(reader.ReadLine())));
                }

                // The version line that SaveData writes after this is not read here.
                loadTimePlayed = int.Parse(reader.ReadLine());
                Debug.Log("Game data loaded. sc.Length " + loadLevelScores.Length);
            }
            finally
            {
				childrensMode = loadChildrenMode;
				backgroundMusic = loadSoundBackground;
				mute = loadSoundMute;
				vibrate = loadVibrate;

                for (int i = 0; i < loadLevelScores.Length; i++)
                {
                    Scores[i].Time = loadLevelScores[i].Time;
                    Scores[i].starsEarned = loadLevelScores[i].starsEarned;
                    Scores[i].Pickups = loadLevelScores[i].Pickups;
                    Scores[i].Secrets = loadLevelScores[i].Secrets;
                    Scores[i].SpeedRun = loadLevelScores[i].SpeedRun;
                    Scores[i].GobosKilled = loadLevelScores[i].GobosKilled;
                    Scores[i].UsedPause = loadLevelScores[i].UsedPause;
                }

                for (int i = 0; i < AchievementHelper.achievements.Length; i++)
                {
                    // check if the save data existed, so as to not break when new achievement is added
                    if (loadAchievements.Count > i && loadAchievementDates.Count > i)
                        AchievementHelper.achievements[i].UpdateTrophyData(loadAchievements[i], loadAchievementDates[i]);
                }

                timePlayed = loadTimePlayed;
            }
        }
    }

    /// <summary>
    /// Reads the binary layout written by SaveGame(BinaryWriter), field for field in the same order
    /// and widths.
    /// </summary>
    void LoadGame(BinaryReader reader)
    {
        bool loadChildrenMode = childrensMode;
        bool loadSoundBackground = backgroundMusic;
        bool loadSoundMute = mute;
        bool loadVibrate = vibrate;
        bool loadFullScreenmode = fullscreenMode;
        // Starts at zero, not the current value, so a read that fails before the resolution leaves
        // resolution at zero.
        Vector2 loadResolution = Vector2.zero;

        var loadLevelScores = (LevelScore[]) Scores.Clone();

        var loadAchievements = new List<bool>(AchievementHelper.achievements.Length);
        var loadAchievementDates = new List<DateTime>(AchievementHelper.achievements.Length);
        int loadTimePlayed = timePlayed;

        try
        {
            loadChildrenMode = reader.ReadBoolean();
            loadSoundBackground = reader.ReadBoolean();
            loadSoundMute = reader.ReadBoolean();
            loadVibrate = reader.ReadBoolean();
            loadFullScreenmode = reader.ReadBoolean();
            // Width and height are read as two Int32 values, matching the int casts on the writer
            // side.
            loadResolution = new Vector2(reader.ReadInt32(), reader.ReadInt32());
            for (int i = 0; i < loadLevelScores.Length; i++)
            {
                loadLevelScores[i].Time = reader.ReadSingle();
                loadLevelScores[i].starsEarned = reader.ReadInt32();
                loadLevelScores[i].Pickups = reader.ReadInt32();
                loadLevelScores[i].Secrets = reader.ReadInt32();
                loadLevelScores[i].SpeedRun = reader.ReadBoolean();
                loadLevelScores[i].GobosKilled = reader.ReadInt32();
                loadLevelScores[i].UsedPause = reader.ReadBoolean();
            }

            for (int i = 0; i < AchievementHelper.achievements.Length; i++)
            {
                loadAchievements.Add(reader.ReadBoolean());
                loadAchievementDates.Add(new DateTime(reader.ReadInt64()));
            }

            // The version that the writer appends after this is not read.
            loadTimePlayed = reader.ReadInt32();
        }
        finally
        {
            childrensMode = loadChildrenMode;
            backgroundMusic = loadSoundBackground;
            mute = loadSoundMute;
            vibrate = loadVibrate;
            fullscreenMode = loadFullScreenmode;
            resolution = loadResolution;

            for (int i = 0; i < loadLevelScores.Length; i++)
            {
                Scores[i].Time = loadLevelScores[i].Time;
                Scores[i].starsEarned = loadLevelScores[i].starsEarned;
                Scores[i].Pickups = loadLevelScores[i].Pickups;
                Scores[i].Secrets = loadLevelScores[i].Secrets;
                Scores[i].SpeedRun = loadLevelScores[i].SpeedRun;
                Scores[i].GobosKilled = loadLevelScores[i].GobosKilled;
                Scores[i].UsedPause = loadLevelScores[i].UsedPause;
            }

            for (int i = 0; i < AchievementHelper.achievements.Length; i++)
            {
                AchievementHelper.achievements[i].UpdateTrophyData(loadAchievements[i], loadAchievementDates[i]);
            }

            timePlayed = loadTimePlayed;
        }
    }

    /// <summary>
    /// Always returns true; the new text record replaces whatever was stored under the key.
    /// </summary>
    public bool SaveGame()
    {
        PlayerPrefs.SetString("Savedata", SaveData());
        return true;
    }

    /// <summary>
    /// Resets every level to a zeroed score, which the getters treat as not completed. Settings,
    /// achievements and play time are left as they are.
    /// </summary>
    public void NewGame()
    {
        for (int x = 0; x < Scores.Length; x++)
        {
            Scores[x] = new LevelScore();
        }
    }

    /// <summary>
    /// Builds the text record: seven setting lines, seven lines per level, two per achievement,
    /// then play time and version. For 2 levels and 1 achievement that is 7 + 14 + 2 + 2 = 25
    /// lines.
    /// </summary>
    public string SaveData()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(childrensMode.ToString());
        sb.AppendLine(backgroundMusic.ToString());
        sb.AppendLine(mute.ToString());
        sb.AppendLine(vibrate.ToString());
        sb.AppendLine(fullscreenMode.ToString());
        sb.AppendLine(resolution.x.ToString());
        sb.AppendLine(resolution.y.ToString());
        
        for (int x = 0; x < Scores.Length; x++)
        {
            sb.AppendLine(Scores[x].Time.ToString());
            sb.AppendLine(Scores[x].starsEarned.ToString());
            sb.AppendLine(Scores[x].Pickups.ToString());
            sb.AppendLine(Scores[x].Secrets.ToString());
            sb.AppendLine(Scores[x].SpeedRun.ToString());
            sb.AppendLine(Scores[x].GobosKilled.ToString());
            sb.AppendLine(Scores[x].UsedPause.ToString());
        }

        foreach (var bronzeTrophy in AchievementHelper.achievements)
        {
            sb.AppendLine(bronzeTrophy.IsUnlocked.ToString());
            // Ticks keep the full unlock date as one long number for LoadData to rebuild.
            sb.AppendLine(bronzeTrophy.UnlockDate.Ticks.ToString());
        }
        sb.AppendLine(timePlayed.ToString());
        sb.AppendLine(version.ToString());

        Debug.Log("saving:" + sb);
        return sb.ToString();
    }

    /// <summary>
    /// Writes the binary layout read by LoadGame(BinaryReader); the int casts truncate resolution
    /// to whole numbers.
    /// </summary>
    public void SaveGame(BinaryWriter wr)
    {
        Debug.Log("Saving");
        wr.Write(childrensMode);
        wr.Write(backgroundMusic);
        wr.Write(mute);
        wr.Write(vibrate);
        wr.Write(fullscreenMode);
        wr.Write((int)resolution.x);
        wr.Write((int)resolution.y);
        for (int x = 0; x < Scores.Length; x++)
        {
            wr.Write(Scores[x].Time);
            wr.Write(Scores[x].starsEarned);
            wr.Write(Scores[x].Pickups);
            wr.Write(Scores[x].Secrets);
            wr.Write(Scores[x].SpeedRun);
            wr.Write(Scores[x].GobosKilled);
            wr.Write(Scores[x].UsedPause);
        }

        foreach (var bronzeTrophy in AchievementHelper.achievements)
        {
            wr.Write(bronzeTrophy.IsUnlocked);
            wr.Write(bronzeTrophy.UnlockDate.Ticks);
        }

        wr.Write(timePlayed);
        wr.Write(version);
    }    
    
    /// <summary>
    /// Best result for one level; Time 0 marks a level not yet completed.
    /// </summary>
    internal struct LevelScore
    {
        public float Time;
        public int Pickups;
        public int Secrets;
        public bool SpeedRun;
        public int starsEarned;
        public int GobosKilled;
        public bool UsedPause;
    }

    /// <summary>
    /// Returns the folder above Application.dataPath, with a trailing slash, both in and out of the
    /// editor.
    /// </summary>
    public static string GetiPhoneDocumentsPath()
    {
        if (Application.isEditor)
        {
            return Application.dataPath + "/../";
        }
        return Application.dataPath + "/../";
    }

    /// <summary>
    /// Sums secrets over the leading run of completed levels and stops at the first level with Time
    /// 0. With times 30, 0, 45 and secrets 2, 1, 3 the result is 2. The result is also kept in
    /// totalSecrets.
    /// </summary>
    public int GetTotalSecrets()
    {
        totalSecrets = 0;
        for (int i = 0; i < Scores.Length; i++)
        {
            if (Scores[i].Time == 0)
            {
                return totalSecrets;
            }
            totalSecrets += Scores[i].Secrets;
        }

        return totalSecrets;
    }

    /// <summary>
    /// Same leading-run rule as GetTotalSecrets, summing pickups instead.
    /// </summary>
    public int GetTotalPickups()
    {
        totalPickups = 0;
        for (int i = 0; i < Scores.Length; i++)
        {
            if (Scores[i].Time == 0)
            {
                return totalPickups;
            }
            totalPickups += Scores[i].Pickups;
        }

        return totalPickups;
    }

    /// <summary>
    /// Unlike the two sums above, this checks every level, not only the leading completed run.
    /// </summary>
    public int GetTotalSpeedRuns()
    {
        totalSpeedRuns = 0;
        for (int i = 0; i < Scores.Length; i++)
        {
            if (Scores[i].SpeedRun)
            {
                totalSpeedRuns++;
            }
        }

        return totalSpeedRuns;
    }

    /// <summary>
    /// Takes a zero-based index and returns a copy of the struct, so changes to it do not reach
    /// Scores.
    /// </summary>
    internal LevelScore GetScoreForLevel(int level)
    {
        return Scores[level];
    }

    /// <summary>
    /// Returns the index of the first level with Time 0, which equals the number of leading
    /// completed levels. With times 12, 40, 0 it returns 2; in trial mode the result is capped at
    /// 7. Cheat mode, or every level completed, gives 57.
    /// </summary>
    public int GetHighestCompletedLevel()
    {
        Debug.Log("Cheat mode: " + CheatMode);
        for (int i = 0; i < Scores.Length; i++)
        {
            if (CheatMode) return 57;
            
            if (Scores[i].Time == 0)
            {
                if (SettingsHandler.isTrial)
                {
                    return Math.Min(7, i);   
                }
                return i;
            }
        }

        return 57;
    }

    public string GetTimeForLevel(int level)
    {
        if (Scores[level].Time > 0)
        {
            // Whole minutes, then the seconds remainder padded to two digits: 125 seconds gives
            // 2:05.
            return string.Format("{0}:{1:00}", (int)(Scores[level].Time / 60), Scores[level].Time % 60);
        }
        return "--:--";
    }

    public float GetTimeForLevelInFloat(int level)
    {
        if (Scores[level].Time > 0)
        {
            return Scores[level].Time;
        }
        return 0;
    }

    public string GetPickupsForLevel(int level)
    {
        // Shows stored pickups against the level's total from Consts; an uncompleted level shows
        // dashes.
        if (Scores[level].Time > 0)
        {
            return Scores[level].Pickups + "/" + Consts.pickUpsOnLevels[level];    
        }
        return "--/--";
    }
    
    public string GetSecretsForLevel(int level)
    {
        if (Scores[level].Time > 0)
        {
            return Scores[level].Secrets + "/" + Consts.secretsOnLevels[level];
        }
        return "-/-";
    }

    public int GetStarsForLevel(int level)
    {
        if (Scores[level].Time > 0)
        {
            return Scores[level].starsEarned;    
        }
        return 0;
    }

    public bool GetSpeedRunForLevel(int level)
    {
        return Scores[level].SpeedRun;
    }

    /// <summary>
    /// Adds kills from every level, completed or not.
    /// </summary>
    public int GetTotalGobosKilled()
    {
        int _gobosKilled = 0;
        for (int i = 0; i < Scores.Length; i++)
        {
            _gobosKilled += Scores[i].GobosKilled;   
        }
        return _gobosKilled;
    }

    public int GetLevelsWithThreeStars()
    {
        int starLevels = 0;
        for (int i = 0; i < Scores.Length; i++)
        {
            if (Scores[i].starsEarned == 3)
            {
                starLevels++;
            }
        }
        return starLevels;
    }

    private int CalculateLeaderboardScoreForLevel(int level)
    {
        return 0;
    }

    public int CalculateTotalLeaderboardScore()
    {
        return 0;
    }

    /// <summary>
    /// level is one-based and stored at index level - 1. Returns without any change while scene
    /// index 0 is loaded.
    /// </summary>
    public void AddLevelScore(int level, Score score)
    {
        if (Application.loadedLevel == 0) return;
        // First completion: the result is stored whatever its quality.
        if (Scores[level - 1].Time == 0f)
        {
            Scores[level - 1].Time = (Mathf.Floor(score.levelCompletionTime));
            Scores[level - 1].Pickups = (score.score);
            Scores[level - 1].starsEarned = (score.starsEarned);
            // A speed run when the floored completion time is within the level's fast time from
            // Consts; 59.8 s floors to 59 and passes a limit of 59.
            Scores[level - 1].SpeedRun = (Mathf.FloorToInt(score.levelCompletionTime) <= Consts.fastTimeOnLevels[level - 1]);
            // Kills are added to the stored count rather than replacing it.
            Scores[level - 1].GobosKilled += (score.gobosKilled);
            Scores[level - 1].UsedPause = (score.usedPause);
            Scores[level - 1].Secrets = (score.secrets);
        }
        else if (score.starsEarned > Scores[level - 1].starsEarned || ((score.starsEarned == Scores[level - 1].starsEarned) && score.levelCompletionTime < Scores[level - 1].Time))
        {
            // A later run replaces the stored one only with more stars, or equal stars and a
            // strictly lower time. Stored 2 stars at 80 s: a new 2-star run of 75.6 s replaces it
            // and stores 75, while 80.4 s does not, since the new time is compared unfloored.
            Scores[level - 1].Time = (Mathf.Floor(score.levelCompletionTime));
            Scores[level - 1].Pickups = (score.score);
            Scores[level - 1].starsEarned = (score.starsEarned);
            Scores[level - 1].SpeedRun = (Mathf.FloorToInt(score.levelCompletionTime) <= Consts.fastTimeOnLevels[level - 1]);
            Scores[level - 1].GobosKilled += (score.gobosKilled);
            Scores[level - 1].UsedPause = (score.usedPause);
            Scores[level - 1].Secrets = (score.secrets);
        }

        // The streak changes on every call, including runs that did not replace the stored score.
        if (!Score.died)
        {
            levelsCompletedWithoutDeath++;
        }
        else
        {
            levelsCompletedWithoutDeath = 0;
        }

        // Play time grows by the truncated completion time on every call.
        timePlayed += (int) score.levelCompletionTime;
    }
}
