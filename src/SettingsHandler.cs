/*
 * Holds game-wide settings as statics: the control scheme and its fallback, the interface
 * language, cheat flags and trial state. The controlScheme getter returns the MOUSE_KEYBOARD
 * fallback while usingFallBackControlScheme is set, and PS3ControllerStatus turns that flag on and
 * off. Awake copies the inspector's lite-version and debug-language fields into the statics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsHandler : MonoBehaviour
{
    public enum ControlScheme
    {
        MOVE_AND_OTHER = 0,
        MOVE,
        JOYPAD,
        MOUSE_KEYBOARD,
        // Other names the code uses for the Move plus navigation controller scheme: its Move
        // points like a mouse in menus and for the pen, the start screen asks for the Move button,
        // and first-time setup treats it as a Move scheme. MOUSE_KEYBOARD (3) keeps one name, so it logs
        // as MOUSE_KEYBOARD.
        MOVE_NAV = MOVE_AND_OTHER,
        MOVE_NAVIGATION = MOVE_AND_OTHER,
        MOUSE = MOVE_AND_OTHER,
        KEYBOARD = MOVE_AND_OTHER,
        FTUE_MOVE = MOVE_AND_OTHER,
    }

    private static ControlScheme _controlScheme = ControlScheme.MOUSE_KEYBOARD;
    private static ControlScheme _fallBackControlScheme = ControlScheme.MOUSE_KEYBOARD;

    public static ControlScheme controlScheme
    {
        // The setter writes _controlScheme only, so a scheme set while the fallback is on takes
        // effect only after the fallback is cleared.
        get { return usingFallBackControlScheme ? _fallBackControlScheme : _controlScheme; }
        set { _controlScheme = value; }
    }

    public const int LEVELS_IN_TRIAL = 8;
    public const int LEVELS_BEFORE_TOGGLE_DRAWHINTS_POPUP = 4;
    public const int LEVELS_IN_GAME = 58;
    /// <summary>
    /// Index into per-language string tables such as Consts.errorMotionController, in the order of
    /// Language.
    /// </summary>
    public static int LANGUAGE;

    public static bool fullMarker = false;
    public static bool superMax = false;
    public static bool speedMode = false;

    public static bool isTrial = false; // liteVersion
    public static bool hasCheckedTrial = false;
    private static bool cheatCodeEntered = false;
    public static float menuCamAspect = 1.6f;

    public static bool usingFallBackControlScheme = false;

    public enum Language
    {
        ENGLISH,
        FRENCH,
        ITALIAN,
        GERMAN,
        SPANISH,
        DUTCH,
        DANISH,
        SWEDISH,
        POLISH
    }
    public Language debugLanguage;

    public bool isLiteVersion;

    public void Awake()
    {
        isTrial = isLiteVersion;

        // Each case sets the Language index of that language, for example Dutch to 5; any other
        // system language leaves LANGUAGE as it was, which is 0, ENGLISH, on a first run.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Polish:
                LANGUAGE = 8;
                break;
            case SystemLanguage.Danish:
                LANGUAGE = 6;
                break;
            case SystemLanguage.German:
                LANGUAGE = 3;
                break;
            case SystemLanguage.French:
                LANGUAGE = 1;
                break;
            case SystemLanguage.Spanish:
                LANGUAGE = 4;
                break;
            case SystemLanguage.Swedish:
                LANGUAGE = 7;
                break;
            case SystemLanguage.Italian:
                LANGUAGE = 2;
                break;
            case SystemLanguage.Dutch:
                LANGUAGE = 5;
                break;
        }

        if (Application.isEditor)
        {
            // In the editor, the inspector's debugLanguage overrides the system language.
            LANGUAGE = (int)debugLanguage;
        }
    }

    private void Start()
    {
        StartCoroutine(CheckIfTrial());
    }

    public static void HandleCheatCodeEntered()
    {
        // Once entered, the cheat code stays entered, and repeated calls change nothing.
        if (cheatCodeEntered)
            return;

        cheatCodeEntered = true;
    }

    public static bool IsCheatCodeEntered()
    {
        return cheatCodeEntered;
    }

    public static bool Cheating()
    {
        // True if any cheat flag is on or the cheat code was entered.
        if (superMax || speedMode || fullMarker || IsCheatCodeEntered())
            return true;
        else
            return false;
    }

    // open the store page to buy the full game
    internal static void BuyGame()
    {
        // Leaves full screen before opening the store page in the system's handler.
        Screen.fullScreen = false;
        Application.OpenURL("http://www.game-store.example/redirects/buy.php");
    }

    private IEnumerator CheckIfTrial()
    {
        yield return 0;
    }
}
