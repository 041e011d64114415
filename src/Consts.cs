using UnityEngine;

/// <summary>
/// The game's texts and per-level tables. Each text is a string[] with one slot per language,
/// indexed by SettingsHandler.LANGUAGE in the order of SettingsHandler.Language (ENGLISH, FRENCH,
/// ITALIAN, GERMAN, SPANISH, DUTCH, DANISH, SWEDISH, POLISH); every slot holds the English text.
/// The per-level tables have one entry per level, level n at index n - 1.
/// </summary>
public static class Consts
{
	private const int LANGUAGES = 9;
	private const int LEVELS = 58;

	// ----- Menus -----
	public static readonly string[] Press_start = Text("Press Start");
	public static readonly string[] play_game = Text("Play");
	public static readonly string[] helpAndOptions = Text("Help & Options");
	public static readonly string[] story = Text("Story");
	public static readonly string[] achievements = Text("Achievements");
	public static readonly string[] quit = Text("Quit");
	public static readonly string[] back = Text("Back");
	public static readonly string[] select = Text("Select");
	public static readonly string[] activate = Text("Use this");
	public static readonly string[] ok = Text("OK");
	public static readonly string[] yes = Text("Yes");
	public static readonly string[] no = Text("No");
	public static readonly string[] on = Text("On");
	public static readonly string[] off = Text("Off");
	public static readonly string[] loading = Text("Loading...");
	public static readonly string[] hints = Text("Hints");
	public static readonly string[] credits = Text("Credits");
	public static readonly string[] resolutionSettings = Text("Screen resolution");
	public static readonly string[] fullscreen = Text("Full screen");
	public static readonly string[] difficulty = Text("Easy mode");
	public static readonly string[] music = Text("Music");
	public static readonly string[] sound = Text("Sound");
	public static readonly string[] controls = Text("Controls");
	public static readonly string[] change_control_scheme = Text("Change controls");
	public static readonly string[] select_level = Text("Levels");

	// ----- Playing -----
	public static readonly string[] paused = Text("Paused");
	public static readonly string[] resume = Text("Resume");
	public static readonly string[] retry = Text("Retry");
	public static readonly string[] menu = Text("Menu");
	public static readonly string[] levelComplete = Text("Level complete!");
	public static readonly string[] continueTxt = Text("Continue");

	// Tools.ConvertSecsToHoursMinuts puts these after the hours and the minutes: "3h 05min".
	public static readonly string[] shortForHours = Text("h ");
	public static readonly string[] shortForMin = Text("min");

	// AchievementsScreen: string.Format with the unlock date as {0}.
	public static readonly string[] unlocked = Text("Unlocked {0:d}");
	public static readonly string[] notUnlockedYet = Text("Not unlocked yet");

	// ----- Trial version -----
	public static readonly string[] upsellScreenHeader = Text("Get the full game!");
	public static readonly string[] upsellScreenBullets = Text("- All 58 levels\n- Three worlds to explore\n- Achievements to earn");
	public static readonly string[] upsellScreenUnlockFull = Text("Unlock full game");

	// ----- Control schemes -----
	public static readonly string[] controlSchemeMoveMax = Text("Move Max");
	public static readonly string[] controlSchemeRunLeft = Text("Run left");
	public static readonly string[] controlSchemeRunRight = Text("Run right");
	public static readonly string[] controlSchemeJump = Text("Jump");
	public static readonly string[] controlSchemeMoveMarker = Text("Move the marker");
	public static readonly string[] controlSchemeDraw = Text("Draw");
	public static readonly string[] controlSchemeErase = Text("Erase");
	public static readonly string[] controlSchemeEraseAll = Text("Erase all");
	public static readonly string[] controlSchemeShake = Text("Shake to erase all");
	public static readonly string[] controlSchemeFreeze = Text("Freeze drawing");
	public static readonly string[] controlSchemePushPull = Text("Push / pull");
	public static readonly string[] toggleFreeze = Text("Freeze on / off");

	// ----- Hints shown in the levels (wrapped to short lines by ChangeText) -----
	public static readonly string[] hintDrawMouse = Text("Hold the left mouse button to draw");
	public static readonly string[] hintDrawJoypad = Text("Hold the draw button and move the marker to draw");
	public static readonly string[] hintErase_ABCD_One = Text("Point at a drawing and press erase to remove it");
	public static readonly string[] hintErase_ABCD_All = Text("Hold erase to remove all your drawings");
	public static readonly string[] hintSeeSawPhysics = Text("Drop something heavy on one end to tip the seesaw");
	public static readonly string[] hintPushPull_ABCD = Text("Hold the push / pull button next to an object to move it");
	public static readonly string[] hintPause_ABCD = Text("Press pause to stop and think");
	public static readonly string[] hintKill = Text("Drop something on an enemy to stop it");
	public static readonly string[] hintInk = Text("Collect ink to draw more");
	public static readonly string[] hintHooks = Text("Draw from a hook to hang things on it");
	public static readonly string[] hintDrawingsQuestion = Text("Turn off the drawing hints?");

	// ----- Motion controller -----
	public static readonly string[] PressMove = Text("Press the Move button");
	public static readonly string[] connectMotion = Text("Please connect a motion controller");
	public static readonly string[] warningLight = Text("The room is too bright");
	public static readonly string[] warningSphere = Text("The camera cannot see the controller");
	public static readonly string[] errorMotionController = Text("The motion controller was disconnected. Please reconnect it.");
	public static readonly string[] errorPSEye = Text("The camera was disconnected. Please reconnect it.");
	public static readonly string[] sensitivity = Text("Sensitivity");
	public static readonly string[] calibrate = Text("Calibrate");
	public static readonly string[] Calibrate_move_description = Text("Hold the controller towards the camera and press the Move button");
	public static readonly string[] Move_config_step1 = Text("Point the controller at the screen");
	public static readonly string[] Move_config_step2 = Text("Keep the controller still");
	public static readonly string[] Move_config_invalid = Text("Calibration failed. Please try again.");
	public static readonly string[] calFailSphereNotVisibleHeadline = Text("Controller not seen");
	public static readonly string[] calFailSphereNotVisible = Text("Make sure the camera can see the glowing ball.");
	public static readonly string[] calFailBrightLightHeadline = Text("Too much light");
	public static readonly string[] calFailBrightLight = Text("Dim the room lights or turn away from bright light.");
	public static readonly string[] calFailMovementDetectedHeadline = Text("Controller moved");
	public static readonly string[] calFailMovementDetected = Text("Hold the controller still while calibrating.");

	// ----- Achievements (the rules are in AchievementHelper) -----
	public static readonly string[] Discoverer_Name = Text("Discoverer");
	public static readonly string[] Discoverer_Description = Text("Find a secret.");
	public static readonly string[] Discoverer_DescriptionDone = Text("You found a secret.");
	public static readonly string[] Staying_Alive_Name = Text("Staying Alive");
	public static readonly string[] Staying_Alive_Description = Text("Finish 3 levels in a row without dying.");
	public static readonly string[] Staying_Alive_DescriptionDone = Text("You finished 3 levels in a row without dying.");
	public static readonly string[] Highlander_Name = Text("Highlander");
	public static readonly string[] Highlander_Description = Text("Finish 10 levels in a row without dying.");
	public static readonly string[] Highlander_DescriptionDone = Text("You finished 10 levels in a row without dying.");
	public static readonly string[] Apprentice_Name = Text("Apprentice");
	public static readonly string[] Apprentice_Description = Text("Defeat more than 50 enemies.");
	public static readonly string[] Apprentice_DescriptionDone = Text("You defeated more than 50 enemies.");
	public static readonly string[] Hitman_Name = Text("Hitman");
	public static readonly string[] Hitman_Description = Text("Defeat more than 100 enemies.");
	public static readonly string[] Hitman_DescriptionDone = Text("You defeated more than 100 enemies.");
	public static readonly string[] Rambo_Name = Text("Rambo");
	public static readonly string[] Rambo_Description = Text("Defeat more than 150 enemies.");
	public static readonly string[] Rambo_DescriptionDone = Text("You defeated more than 150 enemies.");
	public static readonly string[] To_the_Max_Name = Text("To the Max");
	public static readonly string[] To_the_Max_Description = Text("Play for more than 3 hours.");
	public static readonly string[] To_the_Max_DescriptionDone = Text("You played for more than 3 hours.");
	public static readonly string[] Maxed_Out_Name = Text("Maxed Out");
	public static readonly string[] Maxed_Out_Description = Text("Play for more than 6 hours.");
	public static readonly string[] Maxed_Out_DescriptionDone = Text("You played for more than 6 hours.");
	public static readonly string[] Sticking_Around_Name = Text("Sticking Around");
	public static readonly string[] Sticking_Around_Description = Text("Spend more than 20 minutes on one level.");
	public static readonly string[] Sticking_Around_DescriptionDone = Text("You spent more than 20 minutes on one level.");
	public static readonly string[] Getting_STARted_Name = Text("Getting STARted");
	public static readonly string[] Getting_STARted_Description = Text("Earn all three stars on 10 levels.");
	public static readonly string[] Getting_STARted_DescriptionDone = Text("You earned all three stars on 10 levels.");
	public static readonly string[] Star_Spangled_Max_Name = Text("Star Spangled Max");
	public static readonly string[] Star_Spangled_Max_Description = Text("Earn all three stars on 30 levels.");
	public static readonly string[] Star_Spangled_Max_DescriptionDone = Text("You earned all three stars on 30 levels.");
	public static readonly string[] AllStar_Name = Text("All Star");
	public static readonly string[] AllStar_Description = Text("Earn all three stars on every level.");
	public static readonly string[] AllStar_DescriptionDone = Text("You earned all three stars on every level.");
	public static readonly string[] Cannibal_Soup_Name = Text("Cannibal Soup");
	public static readonly string[] Cannibal_Soup_Description = Text("End up in the cannibals' cooking pot.");
	public static readonly string[] Cannibal_Soup_DescriptionDone = Text("You ended up in the cannibals' cooking pot.");
	public static readonly string[] Epic_Battle_Name = Text("Epic Battle");
	public static readonly string[] Epic_Battle_Description = Text("Beat the final boss after a fight of more than 10 minutes.");
	public static readonly string[] Epic_Battle_DescriptionDone = Text("You beat the final boss after a fight of more than 10 minutes.");
	public static readonly string[] Ninja_Vanish_Name = Text("Ninja Vanish");
	public static readonly string[] Ninja_Vanish_Description = Text("Beat the final boss within 2 minutes.");
	public static readonly string[] Ninja_Vanish_DescriptionDone = Text("You beat the final boss within 2 minutes.");
	public static readonly string[] Speedy_Gonzales_Name = Text("Speedy Gonzales");
	public static readonly string[] Speedy_Gonzales_Description = Text("Beat the target time on 5 levels.");
	public static readonly string[] Speedy_Gonzales_DescriptionDone = Text("You beat the target time on 5 levels.");
	public static readonly string[] The_Flash_Name = Text("The Flash");
	public static readonly string[] The_Flash_Description = Text("Beat the target time on 15 levels.");
	public static readonly string[] The_Flash_DescriptionDone = Text("You beat the target time on 15 levels.");
	public static readonly string[] Schumi_Name = Text("Schumi");
	public static readonly string[] Schumi_Description = Text("Beat the target time on every level.");
	public static readonly string[] Schumi_DescriptionDone = Text("You beat the target time on every level.");
	public static readonly string[] Ship_Ahoy_Name = Text("Ship Ahoy");
	public static readonly string[] Ship_Ahoy_Description = Text("Complete 20 levels and reach the second world.");
	public static readonly string[] Ship_Ahoy_DescriptionDone = Text("You completed 20 levels and reached the second world.");
	public static readonly string[] We_are_the_Robots_Name = Text("We are the Robots");
	public static readonly string[] We_are_the_Robots_Description = Text("Complete 40 levels and reach the third world.");
	public static readonly string[] We_are_the_Robots_DescriptionDone = Text("You completed 40 levels and reached the third world.");
	public static readonly string[] Victory_Name = Text("Victory");
	public static readonly string[] Victory_Description = Text("Complete the final level.");
	public static readonly string[] Victory_DescriptionDone = Text("You completed the final level.");

	// ----- Worlds and levels -----
	/// <summary>
	/// [world, language], worlds 0 to 2.
	/// </summary>
	public static readonly string[,] worldSubTitle = Table(new string[]
	{
		"The Wild Lands",
		"The Pirate Seas",
		"The Robot Works",
	});

	/// <summary>
	/// [row, language]: five rows a world, each row naming a group of four levels. Row world * 5 + i
	/// is bar i of that world on the level selection screen; the HUD and pause menu read row
	/// (Application.loadedLevel - 2) / 4.
	/// </summary>
	public static readonly string[,] levelNames = Table(new string[]
	{
		"First Steps",
		"The Forest",
		"Old Caves",
		"Hot Springs",
		"The Volcano",
		"The Harbour",
		"On Deck",
		"Stormy Waters",
		"Treasure Island",
		"The Wreck",
		"Scrap Yard",
		"Assembly Line",
		"Power Plant",
		"Laser Halls",
		"The Core",
	});

	/// <summary>
	/// Target time in whole seconds for the time star; a run whose time, truncated to seconds, is
	/// at most this earns it.
	/// </summary>
	public static readonly int[] fastTimeOnLevels = PerLevel(60);

	/// <summary>
	/// Pickups to collect on each level.
	/// </summary>
	public static readonly int[] pickUpsOnLevels = PerLevel(1);

	/// <summary>
	/// Secrets to find on each level.
	/// </summary>
	public static readonly int[] secretsOnLevels = PerLevel(1);

	/// <summary>
	/// One slot per language, each holding the same text.
	/// </summary>
	private static string[] Text(string text)
	{
		string[] slots = new string[LANGUAGES];
		for (int i = 0; i < LANGUAGES; i++)
		{
			slots[i] = text;
		}
		return slots;
	}

	/// <summary>
	/// [row, language], each row's text in every language slot.
	/// </summary>
	private static string[,] Table(string[] rows)
	{
		string[,] table = new string[rows.Length, LANGUAGES];
		for (int r = 0; r < rows.Length; r++)
		{
			for (int i = 0; i < LANGUAGES; i++)
			{
				table[r, i] = rows[r];
			}
		}
		return table;
	}

	private static int[] PerLevel(int value)
	{
		int[] levels = new int[LEVELS];
		for (int i = 0; i < LEVELS; i++)
		{
			levels[i] = value;
		}
		return levels;
	}
}
