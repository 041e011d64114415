/*
 * Draws at most one control hint during play. OnGUI checks the flags in a fixed priority order
 * (climb, grab, jump, pause, draw) and uses the first one that is set. Each texture hint pulses
 * between two sizes every half second. The draw hint prints drawHint as outlined text at offset.
 * Awake publishes the component through the static instance field.
 */
using System;
using UnityEngine;


public class Hints : MonoBehaviour
{
    public static Hints instance;

    public bool showGrabHint;
    public bool showClimbHint;
    public bool showDeleteHint;
    public bool showHintHint;
    public bool showJumpHint;
    public bool showDrawHint;
    public bool showPauseHint;


    public Vector2 offset;

    public String deleteHint = "B to delete!";
    public String grabHint = "C to grab!";
    public String climbHint = "up to climb!";
    public String hintHint = "C to get hint!";
    public String jumpHint = "UP to jump";
    public String drawHint = "A to draw";
    public String pauseHint = "A + B to pause";
    public Texture2D arrowUp;

    public Texture2D shift;
    public Texture2D space;
    public Texture2D keyboard;


    public GUIStyle gs = new GUIStyle();
    public GUIStyle gsBack = new GUIStyle();


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // In GUI coordinates y grows downward, so adding Screen.height makes offset.y count from
        // the bottom edge of the screen.
        offset = offset + new Vector2(0, Screen.height);
    }

    float lastTime;
    int curFrame;

    void OnGUI()
    {
        if (GameHandler.instance == null)
        {
            return;
        }
        if (!GameHandler.instance.inGame)
        {
            return;
        }


        // lastTime starts at 0, so the first call toggles at once. After that, curFrame alternates
        // 0, 1, 0 every half second of real time, which Time.timeScale does not affect.
        if (Time.realtimeSinceStartup - lastTime > 0.5f)
        {
            lastTime = Time.realtimeSinceStartup;


            curFrame++;
            if (curFrame > 1)
            {
                curFrame = 0;

            }
        }


        // This stays empty for the texture hints, so the text fields below draw nothing for them.
        string drawString = String.Empty;

        if (showClimbHint)
        {
            if (curFrame == 0)
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-60, 10, 120, 120), arrowUp);
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-52, 20, 104, 104), arrowUp);


            }
        }
        else if (showGrabHint)
        {
            if (curFrame == 0)
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-60, 10, 120, 120), shift);
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-52, 20, 104, 104), shift);


            }
        }
        else if (showJumpHint)
        {
            if (curFrame == 0)
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-60, 10, 120, 120), arrowUp);
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-52, 20, 104, 104), arrowUp);


            }
        }
        else if (showPauseHint)
        {
            if (curFrame == 0)
            {
                // The keyboard image stays fixed. Only the space overlay shrinks on the second
                // frame, from 440x110 to 416x104.
                GUI.DrawTexture(new Rect(Screen.width*0.5f-220, 10, 440, 110), keyboard);
                GUI.DrawTexture(new Rect(Screen.width*0.5f-220, 10, 440, 110), space);
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width*0.5f-220, 10, 440, 110), keyboard);
                GUI.DrawTexture(new Rect(Screen.width*0.5f-208, 14, 416, 104), space);


            }
        }
        else if (showDrawHint)
        {
            drawString = drawHint;
        }
        else
        {
            // With no flag set, nothing is drawn, not even the empty text.
            return;
        }


        GUI.depth = 1;

        gsBack.normal.textColor = Color.white;
        // The text is drawn twice. A white copy 4 pixels higher sits behind the black copy and
        // gives an outline.
        GUI.TextField(new Rect(offset.x, offset.y - 4, 50, 50), drawString, gsBack);


        gs.normal.textColor = Color.black;
        GUI.TextField(new Rect(offset.x, offset.y, 50, 50), drawString, gs);
    }
}
