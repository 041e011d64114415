/*
 * Turns raw notifications, given as four unsigned numbers, into typed structs and hands each to
 * the static delegate for its subsystem; it also reacts itself to the system menu and to exit
 * requests. OnSystemNotification casts the subsystem and notification numbers to the enums, builds
 * a SystemNotification, PadNotification, MoveNotification or CameraNotification, and invokes the
 * matching delegate if anything subscribed. The first instance to wake subscribes its own
 * HandleSystemNotification to onSystemNotification, and the static isLoaded flag stops later
 * instances from adding another. Each struct logs itself when built, and MoveNotification also
 * splits its status word into flags.
 */
using UnityEngine;

public class PS3SystemNotificationHandler : MonoBehaviour
{
    public enum PS3SysNote_SubSystem
    {
        System,
        Pad,
        Move,
        Camera
    };

    /// <summary>
    /// Values start at 0 and follow in order, so a raw notification number maps by position; for
    /// example, 3 is SystemMenuOpen.
    /// </summary>
    public enum PS3SysNote_SystemNotification
    {
        ExitgameRequest = 0,
        SystemDrawingBegin,
        SystemDrawingEnd,
        SystemMenuOpen,
        SystemMenuClosed,
        SystemBGMPlaybackPlay,
        SystemBGMPlaybackStop
    };

    /// <summary>
    /// Shared by pad, Move and camera notifications; Disconnected is 0 and SphereVisibility is 7.
    /// </summary>
    public enum PS3SysNote_ControllerNotification
    {
        Disconnected,
        Connected,
        Error,
        NotCalibrated,
        Calibrating,
        NoVideo,
        HueNotSet,
        SphereVisibility
    };

    public delegate void DoOnSystemNotification(SystemNotification notification);
    /// <summary>
    /// These delegates are static, so subscribers outlive any one instance; each is null until
    /// something subscribes, which is why every invoke below checks it first.
    /// </summary>
    public static DoOnSystemNotification onSystemNotification;

    public delegate void DoOnPadNotification(PadNotification notification);
    public static DoOnPadNotification onPadNotification;

    public delegate void DoOnMoveNotification(MoveNotification notification);
    public static DoOnMoveNotification onMoveNotification;

    public delegate void DoOnCameraNotification(CameraNotification notification);
    public static DoOnCameraNotification onCameraNotification;

    public static bool isLoaded = false;
    /// <summary>
    /// Set and cleared by HandleSystemNotification on menu open and close notifications.
    /// </summary>
    public static bool inXMBMenu = false;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        // If the notification handler is already initialized,
        // then it doesn't need to be initialized again.
        if (isLoaded)
        {
            return;
        }
        // isLoaded is static and never reset in this class, so the first instance keeps the only
        // subscription.
        isLoaded = true;

        // Subscribing to notifications
        onSystemNotification += HandleSystemNotification;
    }

    private void HandleSystemNotification(SystemNotification sysNote)
    {
        switch (sysNote.notification)
        {
            case PS3SysNote_SystemNotification.SystemMenuClosed:
                inXMBMenu = false;
                break;
            case PS3SysNote_SystemNotification.SystemMenuOpen:
                inXMBMenu = true;
                // The pause menu opens only during a level, outside a scene transition, while the
                // player's state is not DEAD, and not during the begin-game pause; inXMBMenu is
                // set in every case.
                if (MenuHandler.instance.state == MenuHandler.MenuStates.LEVEL && !Transition.GetInstance().IsInTransition() && GameHandler.instance.maxScript.state.state != MaxStates.States.DEAD
                            && !GameHandler.instance.beginGamePauseMode)
                {
                    PauseMenuScreen.Create(); //Pauses game instantly
                }
                break;
            case PS3SysNote_SystemNotification.ExitgameRequest:
                Debug.Log("*********************** About to call Application.Quit()");
                Application.Quit();
                Debug.Log("*********************** Right after Application.Quit()");
                break;
        }
    }

    private void OnSystemNotification(uint _subSystem, uint id, uint notification, uint status)
    {
        // A subsystem number outside the enum casts to an unnamed value that matches no case, so
        // that notification is dropped.
        PS3SysNote_SubSystem subSystem = (PS3SysNote_SubSystem)_subSystem;
        switch (subSystem)
        {
            case PS3SysNote_SubSystem.System:
                // The notification number is cast without a check; a value past
                // SystemBGMPlaybackStop reaches subscribers as an unnamed enum value.
                SystemNotification sysNot = new SystemNotification((PS3SysNote_SystemNotification)notification);

                if (onSystemNotification != null)
                {
                    onSystemNotification(sysNot);
                }

                break;
            case PS3SysNote_SubSystem.Pad:
                // Pad and camera notifications keep the id but drop the status word; in this
                // switch, only Move notifications carry it.
                PadNotification padNot = new PadNotification((PS3SysNote_ControllerNotification)notification, id);

                if (onPadNotification != null)
                {
                    onPadNotification(padNot);
                }

                break;
            case PS3SysNote_SubSystem.Move:
                MoveNotification notMove = new MoveNotification((PS3SysNote_ControllerNotification)notification, id, status);

                if (onMoveNotification != null)
                {
                    onMoveNotification(notMove);
                }

                break;
            case PS3SysNote_SubSystem.Camera:
                CameraNotification notCamera = new CameraNotification((PS3SysNote_ControllerNotification)notification, id);

                if (onCameraNotification != null)
                {
                    onCameraNotification(notCamera);
                }

                break;
        }
    }
}

public struct SystemNotification
{
    public SystemNotification(PS3SystemNotificationHandler.PS3SysNote_SystemNotification notification)
    {
        this.notification = notification;

        // Logs on construction, so every dispatched notification is written to the log before its
        // subscribers run.
        Debug.Log("-----------------------------------------------------" + ToString());
    }

    public string ToString()
    {
        return "SystemNotification - " + notification;
    }

    public PS3SystemNotificationHandler.PS3SysNote_SystemNotification notification;
}

public struct PadNotification
{
    public PadNotification(PS3SystemNotificationHandler.PS3SysNote_ControllerNotification notification, uint id)
    {
        this.notification = notification;
        this.id = id;

        Debug.Log("-----------------------------------------------------" + ToString());
    }

    public string ToString()
    {
        return "PadNotification - " + notification + " id:" + id;
    }

    public PS3SystemNotificationHandler.PS3SysNote_ControllerNotification notification;
    public uint id;
}

public struct MoveNotification
{
    public MoveNotification(PS3SystemNotificationHandler.PS3SysNote_ControllerNotification _notification, uint _id, uint _status)
    {
        notification = _notification;

        statusValue = _status;

        id = _id;
        // Each flag tests the status against a different single-bit mask, so one status can set
        // several flags at once; the masks jump from 64 to 4096.
        CalibrationOccurredFlag = LayerMaskOperations.BitmaskContains(_status, 1u);
        CalibrationSucceededFlag = LayerMaskOperations.BitmaskContains(_status, 2u);
        CalibrationErrorCantFindSphereFlag = LayerMaskOperations.BitmaskContains(_status, 4u);
        CalibrationErrorMotionDetectedFlag = LayerMaskOperations.BitmaskContains(_status, 8u);
        CalibrationErrorBrightLightingFlag = LayerMaskOperations.BitmaskContains(_status, 16u);
        CalibrationWarningMotionDetectedFlag = LayerMaskOperations.BitmaskContains(_status, 32u);
        CalibrationWarningBrightLightingFlag = LayerMaskOperations.BitmaskContains(_status, 64u);
        ColorfulEnvironmentFlag = LayerMaskOperations.BitmaskContains(_status, 4096u);
        HueConflictFlag = LayerMaskOperations.BitmaskContains(_status, 8192u);

        Debug.Log("-----------------------------------------------------" + ToString());
    }

    public string ToString()
    {
        string toReturn = "MoveNotification - " + notification + " id:" + id + " statusValue " + statusValue
            + "\n CalibrationOccurredFlag:" + CalibrationOccurredFlag + "\n CalibrationSucceededFlag:" + CalibrationSucceededFlag
            + "\n CalibrationErrorCantFindSphereFlag:" + CalibrationErrorCantFindSphereFlag + "\n CalibrationErrorMotionDetectedFlag:" + CalibrationErrorMotionDetectedFlag
            + "\n CalibrationErrorBrightLightingFlag:" + CalibrationErrorBrightLightingFlag + "\n CalibrationWarningMotionDetectedFlag:" + CalibrationWarningMotionDetectedFlag
            + "\n CalibrationWarningMotionDetectedFlag:" + CalibrationWarningMotionDetectedFlag + "\n CalibrationWarningBrightLightingFlag:" + CalibrationWarningBrightLightingFlag
            + "\n ColorfulEnvironmentFlag:" + ColorfulEnvironmentFlag + "\n HueConflictFlag:" + HueConflictFlag;
        return toReturn;
    }

    public PS3SystemNotificationHandler.PS3SysNote_ControllerNotification notification;

    public bool CalibrationOccurredFlag;
    public bool CalibrationSucceededFlag;
    public bool CalibrationErrorCantFindSphereFlag;
    public bool CalibrationErrorMotionDetectedFlag;
    public bool CalibrationErrorBrightLightingFlag;
    public bool CalibrationWarningMotionDetectedFlag;
    public bool CalibrationWarningBrightLightingFlag;
    public bool ColorfulEnvironmentFlag;
    public bool HueConflictFlag;

    /// <summary>
    /// The raw status word is kept beside the flags; PS3ControllerStatus reads it directly for
    /// SphereVisibility.
    /// </summary>
    public uint statusValue;
    public uint id;
}

public struct CameraNotification
{
    public CameraNotification(PS3SystemNotificationHandler.PS3SysNote_ControllerNotification notification, uint id)
    {
        this.notification = notification;
        this.id = id;

        Debug.Log("-----------------------------------------------------" + ToString());
    }

    public string ToString()
    {
        return "CameraNotification - " + notification + " id:" + id;
    }

    public PS3SystemNotificationHandler.PS3SysNote_ControllerNotification notification;

    public uint id;
}
