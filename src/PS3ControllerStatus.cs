/*
 * Tracks whether the Eye camera and the Move controller are connected, and times sphere and
 * bright-light warnings. It does this with static state written by notification callbacks that
 * Start subscribes to PS3SystemNotificationHandler. Update turns that state into timestamps each
 * frame. It then asks PopupHandler for an error popup when a Move scheme is active and a device is
 * missing, and the handler hooked to that popup can switch SettingsHandler to its fallback scheme.
 */
using UnityEngine;

public class PS3ControllerStatus : MonoBehaviour
{
    public enum MoveStatus
    {
        notConnected,
        connectedNotCalibrated,
        connected
    };

    public GameObject warningBox;
    public GameObject warningSphereNotVisibleText;
    public GameObject warningBrightLightText;

    private static bool _isEyeConnected = false;
    public static bool isEyeConnected
    {
        get { return _isEyeConnected; }
        private set { _isEyeConnected = value; }
    }

    public static bool isMoveConnected
    {
        get { return moveStatus != MoveStatus.notConnected; }
    }

    public static bool isMoveConnectedAndCalibrated
    {
        get { return moveStatus == MoveStatus.connected; }
    }

    private static float lastTimeSphereVisible = -1;
    private static int _sphereVisibility = -1;
    public static bool sphereVisibleWarning
    {
        // Turns true once 1.5 seconds of real time pass without Update seeing sphere visibility 1;
        // if the sphere was last seen at 10.0 s, it turns true after 11.5 s. Starting from -1, it
        // is also true from 0.5 s after startup until the sphere is first reported.
        get { return Time.realtimeSinceStartup > lastTimeSphereVisible + 1.5f; }
    }

    private static float lastTimeNOBrightLight = -1;
    private static bool _brightLight = false;
    public static bool brightLightWarning
    {
        // Same timing as sphereVisibleWarning, but the timestamp is refreshed while _brightLight
        // is false, so this turns true 1.5 s after a bright light starts being reported and stays
        // true until it clears.
        get { return Time.realtimeSinceStartup > lastTimeNOBrightLight + 1.5f; }
    }

    private bool showingWarningMessage = false;

    private static MoveStatus moveStatus = MoveStatus.notConnected;

    // Use this for initialization
    private void Start()
    {
        PS3SystemNotificationHandler.onMoveNotification += OnMoveNotification;
        PS3SystemNotificationHandler.onCameraNotification += OnCameraNotification;

        warningBox.SetActiveRecursively(false);
    }


    // Update is called once per frame
    private void Update()
    {
        if (_sphereVisibility == 1)
            lastTimeSphereVisible = Time.realtimeSinceStartup;

        if (!_brightLight)
            lastTimeNOBrightLight = Time.realtimeSinceStartup;

        DoDeviceConnectedErrorChecks();
        DoDeviceWarningChecks();
    }

    private void DoDeviceWarningChecks()
    {
        if (Application.isEditor || PopupHandler.isDisplayingMessage)
        {
            return;
        }
    }

    private void DoDeviceConnectedErrorChecks()
    {
        if (PopupHandler.isDisplayingMessage)
        {
            return;
        }

        // Both devices are back, so the fallback is dropped and controlScheme returns the chosen
        // scheme again.
        if (SettingsHandler.usingFallBackControlScheme && isMoveConnected && isEyeConnected)
        {
            SettingsHandler.usingFallBackControlScheme = false;
        }

        // While the fallback flag is set, controlScheme returns _fallBackControlScheme,
        // MOUSE_KEYBOARD, so these checks are skipped; a missing Move is reported before a missing
        // Eye.
        if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_AND_OTHER)
        {
            if (!isMoveConnected)
            {
                PS3SystemNotificationHandler.onSystemNotification += ReturnFromConnectedError;
                PopupHandler.DisplayMessage(Consts.errorMotionController[SettingsHandler.LANGUAGE]);
            }
            else if (!isEyeConnected)
            {
                PS3SystemNotificationHandler.onSystemNotification += ReturnFromConnectedError;
                PopupHandler.DisplayMessage(Consts.errorPSEye[SettingsHandler.LANGUAGE]);
            }
        }
    }

    private void ReturnFromConnectedError(SystemNotification systemNotification)
    {
        // Unsubscribes first so each subscription runs once; if either device is still missing,
        // the game moves to the fallback scheme instead of raising the popup again.
        PS3SystemNotificationHandler.onSystemNotification -= ReturnFromConnectedError;
        if (!isEyeConnected || !isMoveConnected)
        {
            SettingsHandler.usingFallBackControlScheme = true;
        }
    }

    private void OnMoveNotification(MoveNotification moveNotification)
    {
        // We only want to know about main Move's HueConflictFlag
        if (moveNotification.id == 0)
        {
            // Taken from every kind of notification id 0 sends, not one type alone, so any status
            // update from it refreshes the bright-light state.
            if (moveNotification.HueConflictFlag)
            {
                _brightLight = true;
            }
            else
            {
                _brightLight = false;
            }
        }

        switch (moveNotification.notification)
        {
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected:
                // Connection state follows id 8, while the light and sphere state follow id 0.
                if (moveNotification.id == 8)
                {
                    moveStatus = MoveStatus.connected;
                }
                break;
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Disconnected:
                if (moveNotification.id == 8)
                {
                    moveStatus = MoveStatus.notConnected;
                }
                break;
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.NotCalibrated:
                if (moveNotification.id == 8)
                {
                    moveStatus = MoveStatus.connectedNotCalibrated;
                }
                break;
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.SphereVisibility:
                if (moveNotification.id == 0) // Only care about the main Move
                {
                    // The raw status is stored as is; Update treats only 1 as visible.
                    _sphereVisibility = (int)moveNotification.statusValue;
                }
                break;
        }
    }

    private void OnCameraNotification(CameraNotification cameraNotification)
    {
        switch (cameraNotification.notification)
        {
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Connected:
                // The only place isEyeConnected changes; other camera notifications such as Error
                // leave it as it was.
                isEyeConnected = true;
                break;
            case PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Disconnected:
                isEyeConnected = false;
                break;
        }
    }
}
