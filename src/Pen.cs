/*
 * Turns a screen pointer into ink strokes that become physics bodies in the level, and erases
 * strokes again. Init must run before Update, because it sets penCam, the layer ids and masks, and
 * the combineCircle instance. Each Update reads the draw and delete buttons, projects the pointer
 * into the main camera's world and onto the pen camera, runs erasing and a scrub gesture that
 * clears every drawing, and then steps the Idle/Drawing state machine. While drawing, points
 * collect in workingMouseTrail and ink is charged by distance. StopDrawing then builds colliders,
 * a rigidbody and sound, and merges the stroke with drawings it touches. Deleting one part of a
 * merged drawing splits the rest into groups that still intersect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Pen : MonoBehaviour
{
    private Drawing lastDrawnDrawing;
    public int playerNum;

    /// <summary>
    /// Stroke width: passed to LineDrawerPs3, halved into the capsule collider radius, and used as
    /// the box collider thickness.
    /// </summary>
    public float width = 1.6f;

    /// <summary>
    /// Offset added to penZDistance and to drawingAttributes.zDepth when the pen's z is set each
    /// frame.
    /// </summary>
    public float zDepth;
    /// <summary>
    /// A segment is charged only once the pen is at least this far from the last charged point;
    /// strokes whose total ink is below it are refunded and discarded in StopDrawing.
    /// </summary>
    public float minimumDrawDistance = 6;
    public float inkReplenishAnimateTime = 1;

    [HideInInspector]
    public bool hidePen;

    public enum PenStates
    {
        Deleting,
        Inactive,
        Replenish,
        DeleteReplenish
    }

    /// <summary>
    /// Drawing means a stroke is in progress and workingGo, workingDrawing and lrPs3 refer to it;
    /// Idle means no stroke is open.
    /// </summary>
    public enum DrawStates
    {
        Idle,
        Drawing,
    }

    [HideInInspector]
    public PenStates state = PenStates.Inactive;
    [HideInInspector]
    public Vector3 penPosition = Vector3.zero;
    Vector3 penPositionLastFrame = Vector3.zero;
    /// <summary>
    /// Last point that ink was charged for; UpdateDrawing measures the next segment from here, and
    /// CheckObstacles casts from here to the pen.
    /// </summary>
    Vector3 lastPenPosition = Vector3.zero;
    Vector3 cursorLastFrame = Vector3.zero;
    Vector3 cursorPosition = Vector3.zero;
    /// <summary>
    /// Vector of the last charged segment, exposed by penMovement.
    /// </summary>
    Vector3 lastSegment = Vector3.zero;
    /// <summary>
    /// World points of the stroke being drawn; points closer than 0.5 to the previous one are
    /// dropped, and StopDrawing replaces the list with a simplified copy.
    /// </summary>
    List<Vector3> workingMouseTrail = new List<Vector3>();
    /// <summary>
    /// Keeps a pen that is blocked by an obstacle from pushing the same point into the trail on
    /// every frame.
    /// </summary>
    Vector3 lastForcePosition = Vector3.zero;
    Vector3 startDeletePos = Vector3.zero;
    /// <summary>
    /// Seconds a scrub-gesture window lasts before its totals restart.
    /// </summary>
    float deleteAllDuration = 1;
    int deleteTimesoutOfBounds = 3;

    public Ink ink;
    public float inkUsed;
    public float inkCapacity;
    public DrawingAttributes drawingAttributes;
    public GameObject drawingPrefab;

    float inkPercentage;
    CameraScroller camScroller;

    [HideInInspector]
    public DrawStates drawState;

    float inkAnimationCounter;
    /// <summary>
    /// UpdateInk derives inkUsed as inkLevel minus amount; RemoveAllInk sets them so that result
    /// equals inkCapacity.
    /// </summary>
    float inkLevel;
    float amount;

    /// <summary>
    /// Frame time read from Time.realtimeSinceStartup, so Time.timeScale does not affect it.
    /// </summary>
    float realtimeDeltaTime;
    float lastTime;

    Vector2 penScreenPos = Vector2.zero;

    /// <summary>
    /// Depth handed to the main camera's ScreenToWorldPoint: distance from the camera to z = 0 plus
    /// zDepth.
    /// </summary>
    float penZDistance;
    /// <summary>
    /// The stroke under construction: its GameObject, Drawing component and line drawer are created
    /// together in StartDrawing.
    /// </summary>
    GameObject workingGo;
    Drawing workingDrawing;
    BoxCollider workingBoundingBox;
    /// <summary>
    /// Length charged to the current stroke; it becomes the Drawing's inkAmount and drives its
    /// mass.
    /// </summary>
    float workingInk;

    LineDrawerPs3 lrPs3;
    float shakeThreshold = 0.6f;

    public bool hideFromStart;

    /// <summary>
    /// Written by CheckObstacles: the real linecast hit, or a built hit whose point is the pen
    /// position when the pen sits inside an obstacle.
    /// </summary>
    RaycastHit combineRaycastHit;
    /// <summary>
    /// Layer indices for GameObject.layer; the LayerMask fields below are bit masks for physics
    /// queries.
    /// </summary>
    int drawingLayerId;
    int drawingCollidersLayerId;
    int triggersLayerId;

    /// <summary>
    /// Built in Init; layerDefault holds the plain layer index rather than a bit mask and is
    /// assigned directly to GameObject.layer.
    /// </summary>
    LayerMask layerDrawingBoundingBoxes;
    LayerMask layerDefault;
    LayerMask layerDrawingColliders;
    LayerMask layerObstacles;
    LayerMask layerTriggers;
    LayerMask layerPhysicsColliders;

    /// <summary>
    /// Sum of every charged segment over all strokes; nothing in this class resets it.
    /// </summary>
    float distanceDrawn;

    public float DistanceDrawn
    {
        get 
        {
            return distanceDrawn;
        }
    }

    /// <summary>
    /// Set each frame from input; at most one is true, and both are false when draw and delete are
    /// held together.
    /// </summary>
    bool drawButtonDown;
    bool deleteButtonDown;

    public AudioClip walkSound;

    bool mouseOnScreen;

    /// <summary>
    /// Picks box over capsule colliders in StopDrawing and CombineDrawings; the class does not
    /// assign it, so its default false selects capsules.
    /// </summary>
    bool useBoxcolliders;
    bool combineRumble;
    /// <summary>
    /// Ink that HandleResumeGame restores: the remainder at the last checkpoint, plus pickups
    /// collected since.
    /// </summary>
    float inkSinceLastCheckPoint;

    /// <summary>
    /// Sets up references, hides the pen and its tank, and subscribes to "startFade" and "freeze"
    /// messages; must run once before Update uses penCam or combineCircle.
    /// </summary>
    public void Init()
    {
        penDrawingSound = GetComponent<PenDrawingSound>();
        visibleInk = inkUsed;

        penCam = GameHandler.instance.penCam;
        // Detached so the pen camera no longer follows any parent transform.
        penCam.transform.parent = null;
        renderer.enabled = false;
        transform.FindChild("tank").renderer.enabled = false;
		hidePen = true;
        state = PenStates.Inactive;
		Message.Instance.Listen("startFade", this);

        camScroller = GameHandler.instance.camScroller;
        if (ink == null)
        {
            ink = (Ink)GetComponentInChildren(typeof(Ink));
        }

        drawingLayerId = LayerMask.NameToLayer("Drawings");
        drawingCollidersLayerId = LayerMask.NameToLayer("DrawingColliders");
        triggersLayerId = LayerMask.NameToLayer("Triggers");

        layerDefault = LayerMask.NameToLayer("Default");
        layerDrawingBoundingBoxes = 1 << LayerMask.NameToLayer("Drawings");
        layerDrawingColliders = 1 << LayerMask.NameToLayer("DrawingColliders");
        layerTriggers = 1 << LayerMask.NameToLayer("Triggers");
        // Obstacles are every layer except drawings, drawing colliders and triggers, so strokes
        // pass through other drawings but stop at level geometry.
        layerObstacles = ~(1 << LayerMask.NameToLayer("Drawings") | 1 << LayerMask.NameToLayer("DrawingColliders") | 1 << LayerMask.NameToLayer("Triggers"));
        // Physics colliders are every layer except triggers and drawing colliders;
        // DrawingOverlapsCollider queries this mask.
        layerPhysicsColliders = ~(1 << LayerMask.NameToLayer("Triggers") | 1 << LayerMask.NameToLayer("DrawingColliders"));

        Screen.showCursor = false;
        // Seeds the timer so the first UpdateDeltaTime measures one frame and not the time since
        // startup.
        lastTime = Time.realtimeSinceStartup;

        // combineCircle holds the prefab until here and the live instance afterwards, parented to
        // penEnd 5 units forward and hidden until CheckForCombineFeedBack shows it.
        combineCircle = (GameObject)Instantiate(combineCircle, Vector3.zero, Quaternion.AngleAxis(180, Vector3.up));
        combineCircle.transform.parent = penEnd.transform;
        combineCircle.transform.localPosition = Vector3.zero;
        combineCircle.transform.localPosition += Vector3.forward * 5.0f;
        combineCircle.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);

        combineCircle.active = false;
        Message.Instance.Listen("freeze", this);
    }

    public GameObject lookPoint;
    public GameObject penEnd;
    public GameObject combineCircle;

    float startDeleteTime;
    int deleteTimesoutOfBoundsCount;

    public GameObject inkSplash;
    public GameObject SplashBeginDraw;

    float curShakeTime;
    float lastDeleteFrameTime;
    float lastDeFrost;
    /// <summary>
    /// Scrub gesture totals: deleteMovement is the path length moved with delete held,
    /// deleteSumVector the net displacement; a long path with a small net displacement clears every
    /// drawing.
    /// </summary>
    float deleteMovement;
    Vector3 deleteSumVector;
    float movementToDeleteAll = 200;
    PenDrawingSound penDrawingSound;
    /// <summary>
    /// Smoothed copy of inkUsed that RemainingInk reads, so the gauge eases toward the real value.
    /// </summary>
    float visibleInk;
    GameObject markerGo;
    LineRenderer markerLine;
    RaycastHit overlapRaycastHit;

    [HideInInspector]
    public Vector3 penDrawingPos = Vector3.zero;
    [HideInInspector]
    public Vector3 penToLevelPosition = Vector3.zero;

    /// <summary>
    /// Records the ink left now; HandleResumeGame turns it back into inkUsed.
    /// </summary>
    public void CheckPointReached()
    {
        inkSinceLastCheckPoint = inkCapacity - inkUsed;
    }

    /// <summary>
    /// Shows pen, tank and ink, resets both state machines, and records the current ink as the
    /// resume point.
    /// </summary>
    void HandleBeginGame()
    {
        renderer.enabled = true;
        state = PenStates.Inactive;
        drawState = DrawStates.Idle;
        ink.ShowInk();
        hidePen = false;
        transform.FindChild("tank").renderer.enabled = true;
        CheckPointReached();
    }

    void HandleResumeGame()
    {
        // On resume, ink is set to what remained at the last checkpoint (or the level's start)
        // plus what pickups gave since then.
        inkUsed = inkCapacity - inkSinceLastCheckPoint;
        renderer.enabled = true;
		transform.FindChild("tank").renderer.enabled = true;
        state = PenStates.Inactive;
        drawState = DrawStates.Idle;          
        hidePen = false;   
        ink.ShowInk();
    }

    /// <summary>
    /// A stroke still open at game end has its ink refunded and its object destroyed, so nothing
    /// half-built stays in the level.
    /// </summary>
    void HandleEndGame()
    {
        renderer.enabled = false;
        transform.FindChild("tank").renderer.enabled = false;
        if (drawState == DrawStates.Drawing)
        {
            ReplenishInk(workingInk, true);
            Destroy(workingGo);
        }

        drawState = DrawStates.Idle;
        hidePen = true;
        
        ink.HideInk();
    }

    /// <summary>
    /// Both freeze and defrost stamp the time; Update ignores Move-controller buttons for 0.25
    /// seconds after it.
    /// </summary>
    public void OnFreeze()
    {
        lastDeFrost = Time.realtimeSinceStartup;
    }

    public void OnDefrost()
    {
        lastDeFrost = Time.realtimeSinceStartup;
    }
	
	/// <summary>
	/// Marks all ink as used, so the inkUsed &lt; inkCapacity checks in Update block new strokes.
	/// </summary>
	public void RemoveAllInk()
	{
	    inkUsed = inkCapacity;
	    inkLevel = inkCapacity;
	    state = PenStates.Inactive;
		amount = 0;
	}

    public bool IsDeleteButtonDown()
    {
        return deleteButtonDown;
    }

    private void UpdateDeltaTime()
    {
        realtimeDeltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Pushes the animation counter past inkReplenishAnimateTime and recomputes inkUsed from
    /// inkLevel and amount.
    /// </summary>
    public void UpdateInkCompletely()
    {
        inkAnimationCounter = inkReplenishAnimateTime + 1;
        UpdateInk();
    }

    private void UpdateInk()
    {
        inkUsed = inkLevel - amount;
    }
    
	/// <summary>
	/// Puts both pen positions on drawingAttributes.zDepth without the zDepth offset Update adds,
	/// and moves the pen model there.
	/// </summary>
	private void MovePenToDrawingPlane()
    {
        penPosition.z = drawingAttributes.zDepth;
        penPosOnPenCam.z = drawingAttributes.zDepth;
        transform.position = penPosOnPenCam;
    }

    /// <summary>
    /// Length of the last charged segment; zero until UpdateDrawing has charged one.
    /// </summary>
    public float penMovement
    {
        get
        {
            return lastSegment.magnitude;
        }
    }

    Camera penCam;
    public Vector3 penPosOnPenCam;

    /// <summary>
    /// Per-frame order: input, projection, erasing and scrub gesture, then, unless controls are
    /// locked, the drawing state machine, stroke start and ink smoothing.
    /// </summary>
    void Update()
    {
        if (GameHandler.instance == null)
        {
            return;
        }

        //turn off pen if not in game.
        if (GameHandler.instance != null && !GameHandler.instance.inGame)
        {
            // Outside a game the pen is parked far off along z instead of being disabled, so
            // Update keeps running.
            transform.position = new Vector3(0, 0, 20000);
            return;
        }

        if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_NAVIGATION)
        {
            transform.rotation = Ps3MoveInfo.moveRotationForward;
        }

        UpdateDeltaTime();
        // With the camera at z = -100 and zDepth 5, the depth is 100 + 5 = 105 units in front of
        // the camera.
        penZDistance = (-GameHandler.instance.cam.transform.position.z) + zDepth;

        // Clearing everything is ignored mid-stroke so the open stroke is not cleaned up under the
        // pen.
        if (InputHandler.instance.eraseAll.onDown && IsDrawing == false)
        {
            Drawing.Clean(true);
        }

        if (InputHandler.instance.draw.isDown && InputHandler.instance.delete.isDown)
        {
            drawButtonDown = false;
            deleteButtonDown = false;
        }
        else if (InputHandler.instance.draw.isDown)
        {
            deleteButtonDown = false;
            drawButtonDown = true;
        }
        else if (InputHandler.instance.delete.isDown)
        {
            drawButtonDown = false;
            deleteButtonDown = true;
        }
        else
        {
            drawButtonDown = false;
            deleteButtonDown = false;
        }

        // For Move controls, buttons are ignored for 0.25 seconds after a freeze or defrost stamp.
        if (Time.realtimeSinceStartup - lastDeFrost < 0.25f)
        {
            if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_NAVIGATION)
            {
                drawButtonDown = false;
                deleteButtonDown = false;
            }
        }

        penScreenPos = InputHandler.instance.penPos;

        penPosition = GameHandler.instance.cam.ScreenToWorldPoint(new Vector3(penScreenPos.x, penScreenPos.y, penZDistance));

        // Same pointer projected for the pen camera at the depth of its z = 0 plane; the pen model
        // is placed on this point.
        penPosOnPenCam = penCam.ScreenToWorldPoint(new Vector3(penScreenPos.x, penScreenPos.y, -penCam.transform.position.z));
        
        if(penScreenPos.x < -20 || penScreenPos.x > Screen.width + 20 || penScreenPos.y < -20 || penScreenPos.y > Screen.height + 20)
        {
            mouseOnScreen = false;
        }
		else
		{
            mouseOnScreen = true;
		}

        mouseOnScreen = true;
        
        cursorPosition = penScreenPos;
        penPosition.z = drawingAttributes.zDepth + zDepth;
        penPosOnPenCam.z = drawingAttributes.zDepth + zDepth;

        Vector3 curPos = penCam.transform.position;
        penCam.transform.position = curPos;
        transform.position = penPosOnPenCam;

        // Last point already in the trail, or the zero vector when the trail is empty; used as the
        // start of a blocked segment.
        Vector3 lastMousePush = new Vector3();
        if (workingMouseTrail != null && workingMouseTrail.Count > 0)
        {
            lastMousePush = workingMouseTrail[workingMouseTrail.Count - 1];
        }
        
        penPosition.z = 0;
        if (deleteButtonDown)
        {
            // The scrub gesture is skipped on the joypad scheme; erasing under the pen still runs
            // for every scheme.
            if (SettingsHandler.controlScheme != SettingsHandler.ControlScheme.JOYPAD)
            {
                // Any of the first three branches restarts the window: first frame of the press,
                // window older than deleteAllDuration, or a pen that moved less than 0.01.
                if (startDeleteTime == 0)
                {
                    startDeleteTime = Time.realtimeSinceStartup;
                    startDeletePos = penPosOnPenCam;
                    deleteTimesoutOfBoundsCount = 0;
                    deleteMovement = 0;
                    deleteSumVector = Vector3.zero;
                }
                else if (startDeleteTime + deleteAllDuration < Time.realtimeSinceStartup)
                {
                    startDeleteTime = Time.realtimeSinceStartup;
                    startDeletePos = penPosOnPenCam;
                    deleteTimesoutOfBoundsCount = 0;
                    deleteMovement = 0;
                    deleteSumVector = Vector3.zero;
                }
                else if (Vector3.Distance(penPosition, lastPenPosition) < 0.01f)
                {
                    startDeleteTime = Time.realtimeSinceStartup;
                    startDeletePos = penPosOnPenCam;
                    deleteTimesoutOfBoundsCount = 0;
                    deleteMovement = 0;
                    deleteSumVector = Vector3.zero;
                }
                else if (deleteMovement > movementToDeleteAll && deleteSumVector.magnitude < deleteMovement * 0.5f)
                {
                    Drawing.Clean(true);
                    startDeleteTime = Time.realtimeSinceStartup;
                    startDeletePos = penPosOnPenCam;
                    deleteTimesoutOfBoundsCount = 0;
                    deleteMovement = 0;
                    deleteSumVector = Vector3.zero;
                }
                else
                {
                    deleteMovement += Vector3.Distance(penPosition, lastPenPosition);
                    deleteSumVector += (penPosition - lastPenPosition);
                }
            }
            MovePenToDrawingPlane();
            // Erases whatever drawing lies under the pen on every frame delete is held.
            DeleteDrawingAtPosition(penPosition);
        }
        else
        {
            state = PenStates.Inactive;
        }

        // Erasing above still works while controls are locked; this return skips drawing, stroke
        // start and ink smoothing.
        if (GameHandler.instance.lockControls)
        {
            return;
        }

        switch (drawState)
        {
            case DrawStates.Drawing:
                {
                    // Trail points are taken on the drawing plane, so the pen is snapped there
                    // before any segment is measured.
                    MovePenToDrawingPlane();
                    visibleInk = inkUsed;
                    if (inkUsed < inkCapacity)
                    {
                        Vector3 combinePosition = new Vector3();
                        if (combineRaycastHit.rigidbody != null)
                        {
                            combinePosition = combineRaycastHit.point;
                        }
                        // Blocked path: the stroke may only advance toward the obstacle hit point,
                        // and releasing the button finishes it at the last charged point.
                        if (CheckObstacles())
                        {
                            // Distance from the last trail point to the obstacle hit, or to the
                            // pen itself when it sits inside an obstacle.
                            float mouseSegment = Vector3.Distance(lastMousePush, combineRaycastHit.point);
                            if (!drawButtonDown)
                            {
                                ForceDrawingTroughPosition(lastPenPosition);
                                StopDrawing();
                            }
                            if(mouseSegment < minimumDrawDistance)
                            {
                                return;
                            }
                            float diff = inkCapacity - inkUsed;
                            // If there is enough ink, the last charged point goes into the trail
                            // once; lastForcePosition stops it being added again on later blocked
                            // frames.
                            if (mouseSegment < diff)
                            {
                                if (lastPenPosition != lastForcePosition)
                                {
                                    ForceDrawingTroughPosition(lastPenPosition);
                                    lastForcePosition = lastPenPosition;
                                    RebuildDrawing();
                                }
                            }
                            else
                            {
                                // Not enough ink: the trail ends diff units from the last trail
                                // point toward the hit. Example: last point (0,0), hit (10,0),
                                // diff 4 gives (4,0).
                                float angle = Mathf.Atan2(combineRaycastHit.point.y - lastMousePush.y, combineRaycastHit.point.x - lastMousePush.x);
                                Vector3 nextSegment = lastMousePush + new Vector3(diff * Mathf.Cos(angle),
                                                       diff * Mathf.Sin(angle));
                                ForceDrawingTroughPosition(nextSegment);
                                RebuildDrawing();
                            }
                        }
                        else
                        {
                            if (!mouseOnScreen)
                            {
                                PushPenPosition();
                                StopDrawing();
                            }
                            else if (!drawButtonDown)
                            {
                                PushPenPosition();
                                StopDrawing();
                            }
                            else
                            {
                                UpdateDrawing();
                            }
                        }
                    }
                    else
                    {
                        // Ink has run out, so the stroke ends at the last charged point.
                        ForceDrawingTroughPosition(lastPenPosition);
                        StopDrawing();
                    }
                    
                    break;
                }
            case DrawStates.Idle:
                {
                    ShowDeleteHint(penPosition);
                    
                    break;
                }
        }

        if(deleteButtonDown)
        {
            if (state != PenStates.Inactive)
            {
                lastPenPosition = penPosition;
                lastDeleteFrameTime = Time.realtimeSinceStartup;
            }
        }
        else if (inkUsed < inkCapacity && drawState == DrawStates.Idle && drawButtonDown)
        {
            if (CheckStartingObstacles() == true)
            {
            }
            else if (mouseOnScreen == false)
            {
            }
            else
            {
                MovePenToDrawingPlane();
                // Requires more than 5 units of ink, so a near-empty pen cannot start a stroke
                // StopDrawing would delete for having less than 5.
                if (inkCapacity - inkUsed > 5)
                {
                    StartDrawing();
                }
            }
        }

        cursorLastFrame = cursorPosition;
        penPositionLastFrame = penPosition;

        if(hideFromStart)
            transform.position = new Vector3(0, 0, 20000);   


        // Moves 10% of the gap per frame: with visibleInk 0 and inkUsed 100 it reads 10, 19, 27.1
        // on the next frames.
        visibleInk = Mathf.Lerp(visibleInk, inkUsed, 0.1f);
    }

    public bool IsDrawing
    {
        get {return (drawState == DrawStates.Drawing) ? true : false;}
    }

    /// <summary>
    /// Adds a trail point only if the trail is empty or the point is more than 0.5 from the last
    /// one, so a still pen does not flood the list.
    /// </summary>
    private void ForceDrawingTroughPosition(Vector3 position)
    {
        if (workingMouseTrail.Count == 0)
        {
            workingMouseTrail.Add(position);
        }
        else
        {
            float mousePushDistance = Vector3.Distance(workingMouseTrail[workingMouseTrail.Count - 1], position);
            if (mousePushDistance > 0.5f)
            {
                workingMouseTrail.Add(position);
            }
        }
    }

    private void PushPenPosition()
    {
        ForceDrawingTroughPosition(penPosition);
    }

    /// <summary>
    /// Opens a stroke: resets workingInk and the trail, seeds it with the pen position, and builds
    /// the stroke object at the origin so trail points can serve as local positions.
    /// </summary>
    private void StartDrawing()
    {

        drawState = DrawStates.Drawing;
        workingInk = 0;
        workingMouseTrail.Clear();
        PushPenPosition();
        workingGo = (GameObject)Instantiate(drawingPrefab, Vector3.zero, Quaternion.AngleAxis(0, Vector3.up));
        // The prefab must carry a Rigidbody; collisions stay off until SetPhysicsAttributes turns
        // them on.
        workingGo.rigidbody.detectCollisions = false; // disabled during drawing
        workingGo.name = "Working Drawing";
        workingDrawing = (Drawing)workingGo.AddComponent(typeof(Drawing));
        lrPs3 = workingGo.AddComponent<LineDrawerPs3>();
        // The stroke uses the notPhysicalYet material until SetLineRendererAttributes swaps in the
        // final one.
        lrPs3.renderer.material = drawingAttributes.notPhysicalYet;
        lrPs3.renderer.material.renderQueue = drawingAttributes.layer;
        lrPs3.width = width;

        // The first segment is measured from where the stroke began.
        lastPenPosition = penPosition;
        
    }

    /// <summary>
    /// Moves direct children of the stroke onto DrawingColliders; StopDrawing calls it after
    /// CombineDrawings, whose queries use that layer.
    /// </summary>
    void AssignDrawingCollidersLayer()
    {
        Transform drawingParent = workingGo.transform;

        for (int i = 0; i < drawingParent.childCount; i++)
        {
            Transform dpChild = drawingParent.GetChild(i);
            dpChild.gameObject.layer = drawingCollidersLayerId;
        }       
    }

    /// <summary>
    /// Puts the stroke root on the Drawings layer.
    /// </summary>
    void AssignDrawingLayer()
    {
        
        workingGo.layer = drawingLayerId;
    }

    /// <summary>
    /// -------------------CREATING CAPSULE COLLIDERS-------------------------------
    /// </summary>
    private void CreateCollidersCapsule()
    {

        // Simplifies the trail with Douglas-Peucker, using the finer tolerance 0.2 for trails
        // under 100 points and 0.5 otherwise, then adds one capsule child per segment.
        float epsilone = 0.5f;
        if (workingMouseTrail.Count < 100)
        {
            epsilone = 0.2f;
        }

        // Unsimplified copy, kept for the case where simplification leaves too little.
        List<Vector3> originalMousePath = workingMouseTrail.GetRange(0, workingMouseTrail.Count);

        workingMouseTrail = Utility.DouglasPeuckerReductionAL(workingMouseTrail, epsilone);

        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        Vector3 difference = Vector3.zero;
        float length = 0.0f;
        if (workingMouseTrail.Count == 2)
        {
            end = workingMouseTrail[1];
            start = workingMouseTrail[0];
            // A two-point result that is within 1 unit on x or on y, such as a loop that starts
            // and ends close together, is rebuilt from the raw trail.
            if (Math.Abs(end.x - start.x) < 1 || Math.Abs(end.y - start.y) < 1)
            {
                workingMouseTrail = originalMousePath.GetRange(0, originalMousePath.Count);
                originalMousePath.Clear();
                originalMousePath.Add(workingMouseTrail[0]);
                int pointXMin = 0, pointXMax = 0;
                int pointYMin = 0, pointYMax = 0;
                for (int i = 1; i < workingMouseTrail.Count; i++)
                {

                    Vector3 iWorkingMouse = workingMouseTrail[i];
                    if (iWorkingMouse.x < workingMouseTrail[pointXMin].x)
                    {
                        pointXMin = i;
                    }
                    if (iWorkingMouse.x > workingMouseTrail[pointXMax].x)
                    {
                        pointXMax = i;
                    }
                    if (iWorkingMouse.y < workingMouseTrail[pointYMin].y)
                    {
                        pointYMin = i;
                    }
                    if (iWorkingMouse.y > workingMouseTrail[pointYMax].y)
                    {
                        pointYMax = i;
                    }
                }
                // The rebuilt trail is the first raw point followed by the points with lowest x,
                // highest x, highest y and lowest y, in that order.
                originalMousePath.Add(workingMouseTrail[pointXMin]);
                originalMousePath.Add(workingMouseTrail[pointXMax]);
                originalMousePath.Add(workingMouseTrail[pointYMax]);
                originalMousePath.Add(workingMouseTrail[pointYMin]);
                
                workingMouseTrail = originalMousePath.GetRange(0, originalMousePath.Count);
            }
        }
        // workingGo sits at the origin with no rotation, so the world trail points double as local
        // positions of each segment.
        for (int i = 1; i < workingMouseTrail.Count; i++)
        {
            start = workingMouseTrail[i - 1];
            end = workingMouseTrail[i];
            GameObject collider = new GameObject("segment " + i);
            // Segments start on the Triggers layer and only reach DrawingColliders after
            // CombineDrawings has run.
            collider.layer = triggersLayerId;
            if (i == 1)
            {
                collider.tag = "Drawings";
            }
            collider.transform.parent = workingGo.transform;
            CapsuleCollider c = (CapsuleCollider)collider.AddComponent(typeof(CapsuleCollider));
            c.material = drawingAttributes.physicsMaterial;
            c.radius = width * 0.5f;
            // Capsule axis 0 is local X; the rotation below turns X onto the segment direction
            // around Z.
            c.direction = 0; // sets direction to x

            float angle = Mathf.Atan2(end.y - start.y, end.x - start.x);
            float angleToDegree = angle * Mathf.Rad2Deg;

            // The first start and the last end move inward by one radius; with height = length +
            // 2r the rounded caps then finish on the original endpoints.
            if (i == 1)
            {
                start = new Vector3(start.x + c.radius * Mathf.Cos(angle),
                                                       start.y + c.radius * Mathf.Sin(angle), 0f);
            }

            if (i == workingMouseTrail.Count - 1)
            {
                end = new Vector3(end.x - c.radius * Mathf.Cos(angle),
                               end.y - c.radius * Mathf.Sin(angle), 0);
            }

            difference = end - start;
            length = difference.magnitude;

            // Example with width 1.6 (r = 0.8) and a single segment from (0,0) to (10,0): ends
            // become 0.8 and 9.2, length 8.4, height 10, centred at 5, spanning 0 to 10.
            c.height = length + (2.0f * c.radius);
            collider.transform.localPosition = (start + end) * 0.5f;
            collider.transform.rotation = Quaternion.AngleAxis(angleToDegree, Vector3.forward);
        }
    }

    /// <summary>
    /// Adds a child holding an AudioSource with the fall sound, not played on awake, plus an Audio
    /// component; the Drawing keeps it in drawingSoundGo so CombineDrawings can destroy it.
    /// </summary>
    private void AddSound(Drawing _d, Vector3 _pos)
    {
        GameObject go = new GameObject("drawingSound");
        go.transform.parent = _d.transform;
        _d.drawingSoundGo = go;
        go.transform.position = _pos;
        go.AddComponent(typeof(AudioSource));
        go.audio.clip = drawingAttributes.fallSound;
        go.audio.playOnAwake = false;
        Audio comp = (Audio)go.AddComponent(typeof(Audio));
        comp.soundDist = 200;
        comp.volume = 0.4f;
    }

    /// <summary>
    /// ---------------------------CREATING BOX COLLIDERS
    /// </summary>
    void CreateCollidersBox()
    {
        // Box variant: coarser tolerances, 0.7 for trails under 100 points and 2.0 otherwise, then
        // one box per segment.
        float epsilone = 2.0f;
        if (workingMouseTrail.Count < 100)
        {
            epsilone = 0.7f;
        }
        workingMouseTrail = Utility.DouglasPeuckerReductionAL(workingMouseTrail, epsilone);
        Vector3 segmentStart = Vector3.zero;
        Vector3 segmentEnd = Vector3.zero;
        Vector3 difference = Vector3.zero;
        float length = 0.0f;

        for (int i = 1; i < workingMouseTrail.Count; i++)
        {

            segmentStart = workingMouseTrail[i - 1];
            segmentEnd = workingMouseTrail[i];
            GameObject collider = new GameObject("segment " + i);
            collider.layer = (int)layerTriggers;

            if (i == 1)
            {
                collider.tag = "Drawings";
            }
            collider.transform.parent = workingGo.transform;
            BoxCollider c = (BoxCollider)collider.AddComponent(typeof(BoxCollider));
            c.material = drawingAttributes.physicsMaterial;
            
            float angle = Mathf.Atan2(segmentEnd.y - segmentStart.y, segmentEnd.x - segmentStart.x);
            float angleToDegree = angle * Mathf.Rad2Deg;

            difference = segmentEnd - segmentStart;
            length = difference.magnitude;
            // Each box is width thick, length + 1 long along local Y, and 10 deep.
            c.size = new Vector3(width, length + 1.0f, 10);
            collider.transform.localPosition = (segmentStart + segmentEnd) * 0.5f;
            // Adding 90 degrees turns the box's local Y, which holds the length, onto the segment
            // direction.
            collider.transform.rotation = Quaternion.AngleAxis(angleToDegree + 90, Vector3.forward);

            if (i == 1)
            {
                GameObject go = new GameObject("drawingSound");
                go.transform.parent = workingGo.transform;
                go.transform.position = collider.transform.position;
                go.AddComponent(typeof(AudioSource));
                go.audio.clip = drawingAttributes.fallSound;
                go.audio.playOnAwake = false;
                Audio comp = (Audio)go.AddComponent(typeof(Audio));
                comp.soundDist = 200;

                comp.volume = 0.4f;
            }

        }
    }

    /// <summary>
    /// Finishing a stroke; the order matters because the overlap test reads the raw trail, collider
    /// creation then simplifies it, and layers change only after combining.
    /// </summary>
    private void StopDrawing()
    {
        drawState = DrawStates.Idle;
        // Strokes with too little ink are refunded and discarded. Example: minimumDrawDistance 6
        // and workingInk 3 gives inkUsed back 3 and destroys the object.
        if (workingInk < minimumDrawDistance || workingInk < 1)
        {
            inkUsed -= workingInk;
            workingInk = 0;
            Destroy(workingGo);
            return;
        }

        RebuildDrawing();
        SetDrawingAttributues();
        SetLineRendererAttributes();
        // Tested on the raw trail before CreateCollidersCapsule or CreateCollidersBox replaces it.
        bool overlapsCollider = DrawingOverlapsCollider();
        if (useBoxcolliders)
        {
            CreateCollidersBox();
            
        }
        else
        {
            CreateCollidersCapsule();
           
        }
        SetPhysicsAttributes();
        SetCollisionSparksAttributes();
        workingGo.AddComponent(typeof(DrawingsSound));
        // The Drawing keeps a copy of the simplified trail.
        workingDrawing.mousetrail = workingMouseTrail.GetRange(0, workingMouseTrail.Count);
        // Strokes crossing a rigidbody are not merged; a stroke that merges gets its sound from
        // the combined parent.
        if (!overlapsCollider)
        {
            if (!CombineDrawings())
            {
                AddSound(workingDrawing, workingDrawing.mousetrail[workingDrawing.mousetrail.Count / 2]);
            }
        }

        AssignDrawingCollidersLayer();
        AssignDrawingLayer();
        // A stroke that crossed a rigidbody, or that holds under 5 units of ink, is deleted after
        // being built.
        if (overlapsCollider || workingInk < 5.0f)
        {
            workingDrawing.Delete(true);
        }
        
        workingInk = 0;
    }

    /// <summary>
    /// True when any trail segment's linecast hits a collider with a rigidbody; static colliders do
    /// not count.
    /// </summary>
    private bool DrawingOverlapsCollider()
    {
        for (int i = 1; i < workingMouseTrail.Count; i++)
        {
            Vector3 p1 = workingMouseTrail[i - 1];
            Vector3 p2 = workingMouseTrail[i];
            RaycastHit rh;
            if (Physics.Linecast(p1, p2, out rh, layerPhysicsColliders))
            {
                if (rh.rigidbody != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gathers every other drawing the stroke touches and, if any, re-parents them and the stroke
    /// under one new body whose mass and ink are the sums.
    /// </summary>
    bool CombineDrawings()
    {
        RaycastHit rh;
        ArrayList combineArr = new ArrayList();
        List<GameObject> bodiless = new List<GameObject>();
        for (int i = 1; i < workingMouseTrail.Count; i++)
        {
            Vector3 p1 = workingMouseTrail[i - 1];
            Vector3 p2 = workingMouseTrail[i];

            // Spheres of radius 0.1 at each segment start catch drawings the stroke merely touches
            // at a point.
            Collider[] cArr = Physics.OverlapSphere(p1, 0.1f, layerDrawingColliders);
            for (int c = 0; c < cArr.Length; c++)
            {
                if (cArr[c].attachedRigidbody == null)
                {
                    continue;
                }
                if (cArr[c].attachedRigidbody.gameObject != workingGo && !combineArr.Contains(cArr[c].attachedRigidbody.gameObject))
                {
                    GameObject go = cArr[c].attachedRigidbody.gameObject;
                    // A part of an earlier merged drawing carries RemoveRigidbody; go is replaced
                    // by an ancestor found by walking up its parents, and that ancestor is
                    // collected.
                    if (go.GetComponentInChildren(typeof(RemoveRigidbody)) != null && go.transform.parent != null)
                    {
                        go = go.transform.parent.gameObject;
                        Drawing d = null;
                        while (go.transform.parent != null && d == null)
                        {
                            if (go.GetComponentInChildren(typeof(RemoveRigidbody)) != null)
                            {
                                d = (Drawing)go.GetComponent(typeof(Drawing));
                            }
                            go = go.transform.parent.gameObject;
                        }
                    }
                    combineArr.Add(go);
                    Component[] cArray;
                    if (useBoxcolliders)
                    {
                        cArray = go.GetComponentsInChildren(typeof(BoxCollider));
                    }
                    else
                    {
                        cArray = go.GetComponentsInChildren(typeof(CapsuleCollider));
                    }

                    
                    // Moving the collected drawing's colliders to Default keeps later queries from
                    // finding it again.
                    for (int cArrayIndex = 0; cArrayIndex < cArray.Length; cArrayIndex++)
                    {
                        Collider c1 = (Collider)cArray[cArrayIndex];
                        c1.gameObject.layer = layerDefault;
                    }
                }
            }

            // The loop ends only because every hit object gets its colliders moved off the
            // DrawingColliders layer. A hit with no rigidbody is moved off only until the search
            // ends.
            while (Physics.Linecast(p1, p2, out rh, layerDrawingColliders))
            {

                if (rh.rigidbody == null)
                {
                    bodiless.Add(rh.collider.gameObject);
                    rh.collider.gameObject.layer = layerDefault;
                    continue;
                }
                if (rh.rigidbody.gameObject != workingGo && !combineArr.Contains(rh.rigidbody.gameObject))
                {
                    GameObject go = rh.rigidbody.gameObject;
                    if (go.GetComponentInChildren(typeof(RemoveRigidbody)) != null && go.transform.parent != null)
                    {
                        go = go.transform.parent.gameObject;
                        Drawing d = null;
                        while (go.transform.parent != null && d == null)
                        {
                            if (go.GetComponentInChildren(typeof(RemoveRigidbody)) != null)
                            {
                                d = (Drawing)go.GetComponent(typeof(Drawing));
                            }
                            go = go.transform.parent.gameObject;
                        }
                    }
                    combineArr.Add(go);
                    Component[] cArray;
                    if (useBoxcolliders)
                    {
                        cArray = go.GetComponentsInChildren(typeof(BoxCollider));
                    }
                    else
                    {
                        cArray = go.GetComponentsInChildren(typeof(CapsuleCollider));
                    }
                    for (int cArrayIndex = 0; cArrayIndex < cArray.Length; cArrayIndex++)
                    {
                        Collider c = (Collider)cArray[cArrayIndex];
                        c.gameObject.layer = layerDefault;
                    }
                }
            }
        }

        // Bodiless colliders moved aside during the search return to DrawingColliders.
        for (int i = 0; i < bodiless.Count; i++)
        {
            bodiless[i].layer = drawingCollidersLayerId;
        }

        // Example: a stroke of mass 30 touching drawings of mass 20 and 10 yields a parent of mass
        // 60, and ink adds up the same way.
        if (combineArr.Count > 0)
        {
            GameObject parentObject = (GameObject)Instantiate(drawingPrefab, Vector3.zero, Quaternion.AngleAxis(0, Vector3.up));
            parentObject.name = "Combined drawing " + parentObject.GetInstanceID();

            float massOfParentObject = workingGo.rigidbody.mass;
            float inkOfParentObject = workingInk;

            // The stroke keeps its geometry but loses its own body parts and gains a DrawingPart
            // holding its ink, delete effect, line positions and trail, which DeleteDrawingPart
            // and FindConnections later read.
            RemoveComponentsFromCombinedDrawing(workingGo);

            DrawingPart parentDp = (DrawingPart)workingGo.AddComponent(typeof(DrawingPart));
            parentDp.inkAmount = workingDrawing.inkAmount;
            parentDp.deleteEffect = workingDrawing.deleteEffect;
            parentDp.lineRenderPos = workingDrawing.lineRenderPos;
            parentDp.mousetrail = workingDrawing.mousetrail.GetRange(0,workingDrawing.mousetrail.Count);

            // Taken before the Drawing is destroyed; the combined sound goes at the middle of the
            // stroke's trail.
            Vector3 drawingSoundPosition = parentDp.mousetrail[parentDp.mousetrail.Count / 2];

            Destroy(workingDrawing);
            workingGo.transform.parent = parentObject.transform;


            for (int i = 0; i < combineArr.Count; i++)
            {
                GameObject go = (GameObject)combineArr[i];

                Component[] colliderArr;
                // Capsule colliders are restored to DrawingColliders here whatever useBoxcolliders
                // says.
                colliderArr = go.GetComponentsInChildren(typeof(CapsuleCollider));


                for (int cArrayIndex = 0; cArrayIndex < colliderArr.Length; cArrayIndex++)
                {
                    CapsuleCollider c = (CapsuleCollider)colliderArr[cArrayIndex];
                    c.gameObject.layer = drawingCollidersLayerId;
                }
                
                Drawing drawingGoDrawingScript = (Drawing)go.GetComponent(typeof(Drawing));
                Destroy(drawingGoDrawingScript.drawingSoundGo);
                inkOfParentObject += drawingGoDrawingScript.inkAmount;
                // Drawings not yet combined become a single DrawingPart; already combined ones get
                // none added.
                if (drawingGoDrawingScript.isCombined == false)
                {
                    DrawingPart componentDp = (DrawingPart)go.AddComponent(typeof(DrawingPart));
                    componentDp.inkAmount = drawingGoDrawingScript.inkAmount;
                    componentDp.deleteEffect = drawingGoDrawingScript.deleteEffect;
                    componentDp.lineRenderPos = drawingGoDrawingScript.lineRenderPos;
                }
                Destroy(drawingGoDrawingScript);
                massOfParentObject += go.rigidbody.mass;                               

                RemoveComponentsFromCombinedDrawing(go);
               
                // Written on each pass, so after the loop it holds the total mass.
                parentObject.rigidbody.mass = massOfParentObject;
                go.transform.parent = parentObject.transform;
            }

            // The new parent's Drawing is marked combined and carries the summed ink, then is made
            // dynamic and woken.
            Drawing parentDrawing = (Drawing)parentObject.AddComponent(typeof(Drawing));
            parentDrawing.isCombined = true;
            parentDrawing.inkAmount = inkOfParentObject;
            parentDrawing.deleteEffect = drawingAttributes.particleOnDeleteEffect;
            parentDrawing.combined = true;

            parentDrawing.rigidbody.isKinematic = false;

            parentDrawing.rigidbody.WakeUp();  
            parentObject.AddComponent(typeof(DrawingsSound));


            AddSound(parentDrawing, drawingSoundPosition);
            return true;
        }
        return false;
    }

    static RaycastHit FindRootDrawingGameObject(RaycastHit rh, ArrayList combineArr)
    {
        GameObject go = rh.rigidbody.gameObject;

        while (go.GetComponent(typeof(Drawing)) == null)
        {
            go = go.rigidbody.transform.parent.rigidbody.gameObject;

        }
        combineArr.Add(go);
        return rh;
    }

    /// <summary>
    /// Strips joint, sound, audio, spark and attribute components from a drawing being merged and
    /// adds RemoveRigidbody, the marker CombineDrawings checks to recognise parts of earlier
    /// merges.
    /// </summary>
    void RemoveComponentsFromCombinedDrawing(GameObject go)
    {
        Destroy(go.GetComponent(typeof(ConfigurableJoint)));
        go.AddComponent(typeof(RemoveRigidbody));
        Destroy(go.GetComponent(typeof(DrawingsSound)));
        Destroy(go.audio);
        Destroy(go.GetComponent(typeof(ColissionParticleScript)));
        Destroy(go.GetComponent(typeof(ObjectAttributes)));
    }

    private void SetCollisionSparksAttributes()
    {
        ColissionParticleScript cPS = (ColissionParticleScript)workingGo.AddComponent(typeof(ColissionParticleScript));
        workingGo.AddComponent<CollisionDecals>();
        // A threshold of 1000 limits sparks to very hard impacts.
        cPS.minCollisionVelocity = 1000;

        cPS.particleSystem = drawingAttributes.particleEffect;
    }

    /// <summary>
    /// Makes the finished stroke a dynamic body limited to the 2D plane.
    /// </summary>
    private void SetPhysicsAttributes()
    {
        workingGo.rigidbody.detectCollisions = true;   // need to set to tru for phyics to happen
        workingGo.rigidbody.isKinematic = false; // need to set to false after adding collider

        // Mass grows with ink: 50 units of ink at densityScaleFactor 0.1 gives 50 × 0.1 × 6 = 30.
        workingGo.rigidbody.mass = workingInk * drawingAttributes.densityScaleFactor * 6;

        workingGo.rigidbody.WakeUp();

        // Frozen Z position and X/Y rotation leave movement in XY and spin about Z only.
        workingGo.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    /// <summary>
    /// Swaps the temporary stroke material for the final one.
    /// </summary>
    private void SetLineRendererAttributes()
    {
        if (lrPs3 == null)
        {
            return;
        }
        lrPs3.renderer.material = drawingAttributes.material;
        lrPs3.renderer.material.renderQueue = drawingAttributes.layer;
    }

    /// <summary>
    /// Tags and names the finished Drawing and stores its ink and delete effect.
    /// </summary>
    private void SetDrawingAttributues()
    {
        if (workingDrawing == null)
        {
            return;
        }
        workingDrawing.tag = "Drawings";
        workingDrawing.name = "Drawing (" + workingDrawing.GetInstanceID() + ")";
        workingDrawing.inkAmount = workingInk;
        workingDrawing.deleteEffect = drawingAttributes.particleOnDeleteEffect;
    }

    /// <summary>
    /// Redraws the whole trail on each call, so the cost grows with trail length.
    /// </summary>
    private void RebuildDrawing()
    {
        if (lrPs3 == null)
        {
            return;
        }

        lrPs3.DrawLine(workingMouseTrail.ToArray());
    }

    /// <summary>
    /// Charges ink for pen movement since lastPenPosition, capped by the ink left, and extends the
    /// trail.
    /// </summary>
    private void UpdateDrawing()
    {
        float distance = Vector3.Distance(penPosition, lastPenPosition);

        // Short moves still add trail points but charge nothing and leave lastPenPosition alone,
        // so movement accumulates. Example with a minimum of 6: moves of 2, 2 and 3 charge 7 on
        // the third frame.
        if (distance < minimumDrawDistance)
        {
            PushPenPosition();
            return;
        }
        else
        {

            float diff = inkCapacity - inkUsed;
            if (distance < diff)
            {
                PushPenPosition();
            }
            else
            {
                // The pen is pulled back to exactly diff units along its direction. Example: last
                // (0,0), pen (10,0), diff 4 gives (4,0) and charges 4, using up the ink.
                float angle = Mathf.Atan2(penPosition.y - lastPenPosition.y, penPosition.x - lastPenPosition.x);
                penPosition = lastPenPosition + new Vector3(diff * Mathf.Cos(angle),
                                       diff * Mathf.Sin(angle));
                distance = diff;
                PushPenPosition();
            }

        }

        RebuildDrawing();
        // The begin-draw splash plays on the first charged segment, except in freeze mode.
        if (workingInk == 0 && GameHandler.instance.freezeMode == false)
        {
            Instantiate(SplashBeginDraw, penEnd.transform.position, Quaternion.identity);
        }
        workingInk += distance;
        inkUsed += distance;
        distanceDrawn += distance;
        lastSegment = penPosition - lastPenPosition;
        lastPenPosition = penPosition;
        CheckForCombineFeedBack();
    }

    /// <summary>
    /// Shows combineCircle once the pen comes within 0.5 of another drawing's colliders and leaves
    /// it up while it is active.
    /// </summary>
    private void CheckForCombineFeedBack()
    {
        if (combineCircle.active == true)
        {
            return;
        }
        Collider[] cArr = Physics.OverlapSphere(penPosition, 0.5f, layerDrawingColliders);
        if (cArr.Length > 0)
        {
            combineCircle.active = true;

            // Hands StopCombineCircle by name and a delay of 1 to Tools.Invoke, the way the circle
            // is hidden again.
            Tools.Invoke("StopCombineCircle", 1, this.gameObject);
        }
    }

    void StopCombineCircle()
    {
        combineCircle.active = false;
    }
    

    /// <summary>
    /// Fraction of ink left, from the smoothed visibleInk. Example: capacity 200 and visibleInk 50
    /// gives 0.75.
    /// </summary>
    public float RemainingInk
    {
        get { return Mathf.Clamp(1 - visibleInk / inkCapacity, 0f, 1f); }
    }

    /// <summary>
    /// replenishes ink from passing thru chck point
    /// </summary>
    public void ReplenishInk(float amount, bool movePen)
    {
        // Ink is returned by lowering inkUsed.
        inkUsed -= amount;
    }

    /// <summary>
    /// Pickup ink also raises the checkpoint total, so a resume keeps it.
    /// </summary>
    public void ReplenishInkFromPickup(float amount, bool movePen)
    {
        inkUsed -= amount;
        inkSinceLastCheckPoint += amount;
    }

    /// <summary>
    /// Ends an open stroke by dropping the stroke reference and marking all ink as used.
    /// </summary>
    private void CancelDrawing()
    {
        if (drawState == DrawStates.Drawing)
        {
            drawState = DrawStates.Idle;
            workingGo = null;
            workingInk = 0;
            inkUsed = inkCapacity;
        }
    }

    public void AdjustScore(float amount)
    {
        Message.Instance.Send("score", "AddToScore", amount);
    }

    void ShowDeleteHint(Vector3 origin)
    {
        Vector3 start = penPosition + Vector3.forward * 10;
        Vector3 end = penPosition - Vector3.forward * 10;

        RaycastHit rh;
        if (Physics.Linecast(start, end, out rh, layerDrawingColliders) == true)
        {
            if (rh.collider.attachedRigidbody != null)
            {
                Drawing d = (Drawing)rh.collider.attachedRigidbody.GetComponent(typeof(Drawing));
                
            }
        }
    }

    /// <summary>
    /// Casts along Z from 10 in front of the pen to 10 behind it; a hit on a DrawingPart removes
    /// just that part, otherwise the whole Drawing above the collider is deleted.
    /// </summary>
    void DeleteDrawingAtPosition(Vector3 position)
    {
        Vector3 start = penPosition + Vector3.forward * 10;
        Vector3 end = penPosition - Vector3.forward * 10;

        RaycastHit rh;

        if (Physics.Linecast(start, end, out rh, layerDrawingColliders) == true)
        {
            DrawingPart dp = null;
            Transform tt = rh.collider.transform.parent;
            // Segment colliders are children of the part, so the part is looked up on the
            // collider's parent.
            dp = (DrawingPart)tt.GetComponent(typeof(DrawingPart));
            Drawing d = (Drawing)Tools.GetComponentInParents(rh.collider.transform, typeof(Drawing));
            if (dp == null)
            {
                d.Delete(true);
                if (GameHandler.instance.freezeMode == false)
                {
                    Instantiate(inkSplash, penEnd.transform.position, Quaternion.identity);
                }
            }
            else
            {
                DeleteDrawingPart(dp);
                if (GameHandler.instance.freezeMode == false)
                {
                    Instantiate(inkSplash, penEnd.transform.position, Quaternion.identity);
                } 
            }
        }
    }

    /// <summary>
    /// Removes one part of a merged drawing, then rebuilds the remaining parts into one or more new
    /// drawings according to which of them still intersect.
    /// </summary>
    private void DeleteDrawingPart(DrawingPart dp)
    {
        Drawing d = (Drawing)Tools.GetComponentInParents(dp.transform, typeof(Drawing));
        d.inkAmount -= dp.inkAmount;
        dp.SpawnInkParticles();
        Destroy(dp.gameObject);
        // Destroy takes effect after the current update, so this lookup still returns the removed
        // part; the loop skips it, hence the array of Length - 1.
        Component[] cArr = d.GetComponentsInChildren(typeof(DrawingPart));
        DrawingPart[] remainingParts = new DrawingPart[cArr.Length - 1];
        int restIndex = 0;
        for (int partIndex = 0; partIndex < cArr.Length; partIndex++)
        {
            DrawingPart tt = (DrawingPart)cArr[partIndex];
            if (tt.gameObject == dp.gameObject)
            {
                // MakeColliderPoints runs on every part, the removed one included, before
                // FindConnections compares their mousetrail segments.
                dp.MakeColliderPoints();
                continue;
            }
            remainingParts[restIndex] = (DrawingPart)cArr[partIndex];
            remainingParts[restIndex].MakeColliderPoints();
            restIndex++;
        }
        List<DrawingPart> directConnectionToDeletedDrawingPart = new List<DrawingPart>();
        directConnectionToDeletedDrawingPart = FindConnections(dp, remainingParts);


        // With exactly one neighbour touching the removed part, all remaining parts go into one
        // new drawing.
        if (directConnectionToDeletedDrawingPart.Count == 1)
        {
            GameObject recombinedObj = new GameObject("DrawingRecombined" + (int)Time.realtimeSinceStartup);
            float inkOfnewDrawing = 0;
            for (int i = 0; i < remainingParts.Length; i++)
            {
                if (remainingParts[i].gameObject == dp.gameObject)
                {
                    continue;
                }
                remainingParts[i].transform.parent = recombinedObj.transform;
                inkOfnewDrawing += remainingParts[i].inkAmount;
            }
            Drawing combinedDrawing = (Drawing)recombinedObj.AddComponent(typeof(Drawing));
            combinedDrawing.deleteEffect = dp.deleteEffect;
            combinedDrawing.combined = true;
            combinedDrawing.isCombined = true;
            // The new GameObject has no Rigidbody yet, so the Rigidbody is added directly here.
            if (combinedDrawing.gameObject.rigidbody != null)
            {
                StartCoroutine(AddRB(combinedDrawing.gameObject));
            }
            else
            {
                combinedDrawing.gameObject.AddComponent(typeof(Rigidbody));
            }
            combinedDrawing.rigidbody.mass = inkOfnewDrawing * drawingAttributes.densityScaleFactor * 6f;
            combinedDrawing.inkAmount = inkOfnewDrawing;
            // Each rebuilt drawing gets a joint from CreateJoint2D that keeps it in the plane.
            CreateJoint2D(recombinedObj);
            Destroy(d.gameObject);
        }
        else
        {
            // Several neighbours may now be unconnected from one another. A breadth-first walk
            // over FindConnections, starting from each unvisited neighbour and then from each
            // part none of them reached, collects every connected group into its own drawing.
            List<List<DrawingPart>> separateGroups = new List<List<DrawingPart>>();
            List<DrawingPart> visited = new List<DrawingPart>();
            // Every remaining part is appended after the neighbours, so parts no neighbour reaches
            // still get a group.
            directConnectionToDeletedDrawingPart.AddRange(remainingParts);
            for (int i = 0; i < directConnectionToDeletedDrawingPart.Count; i++)
            {
                DrawingPart currSeperateDp = directConnectionToDeletedDrawingPart[i];

                List<DrawingPart> currSeperateDrawing = new List<DrawingPart>();
                List<DrawingPart> toConnect = new List<DrawingPart>();

                if (visited.Contains(currSeperateDp))
                {
                    continue;
                }
                currSeperateDrawing.Add(currSeperateDp);
                visited.Add(currSeperateDp);

                toConnect = FindConnections(currSeperateDp, remainingParts);

                // toConnect is the frontier; parts join visited as they are queued, so none is
                // queued twice.
                while (toConnect.Count > 0)
                {
                    DrawingPart currentConnectedP = toConnect[0];
                    List<DrawingPart> conn = new List<DrawingPart>();
                    conn = FindConnections(currentConnectedP, remainingParts);

                    if (currSeperateDrawing.Contains(currentConnectedP) == false)
                    {
                        currSeperateDrawing.Add(currentConnectedP);
                        if (visited.Contains(currentConnectedP) == false)
                        {
                            visited.Add(currentConnectedP);
                        }
                    }

                    toConnect.RemoveAt(0);

                    for (int j = 0; j < conn.Count; j++)
                    {
                        if (currSeperateDrawing.Contains(conn[j]) == false && visited.Contains(conn[j]) == false)
                        {
                            toConnect.Add(conn[j]);
                            visited.Add(conn[j]);
                        }
                    }
                }

                separateGroups.Add(currSeperateDrawing);

            }

            List<GameObject> newSeperateDrawingPiece = new List<GameObject>();

            // Example: chain A-B-C with B deleted gives neighbours A and C, neither connected to
            // the other, so two new drawings result.
            for (int i = 0; i < separateGroups.Count; i++)
            {
                if (separateGroups[i].Count == 0)
                    continue;

                GameObject newSeperateObj = new GameObject("DrawingRecombined" + i);
                float inkOfNewDrawing = 0;
                for (int j = 0; j < separateGroups[i].Count; j++)
                {
                    DrawingPart ct = separateGroups[i][j];
                    ct.transform.parent = newSeperateObj.transform;
                    inkOfNewDrawing += ct.inkAmount;
                }

                Drawing parentDrawing = (Drawing)newSeperateObj.AddComponent(typeof(Drawing));
                parentDrawing.combined = true;
                parentDrawing.isCombined = true;
                parentDrawing.deleteEffect = d.deleteEffect;
                parentDrawing.inkAmount = inkOfNewDrawing;
                // Mass follows ink as for new strokes: ink × densityScaleFactor × 6.
                parentDrawing.gameObject.AddComponent(typeof(Rigidbody));


                parentDrawing.rigidbody.mass = inkOfNewDrawing * drawingAttributes.densityScaleFactor * 6f;

                CreateJoint2D(newSeperateObj);
                newSeperateDrawingPiece.Add(newSeperateObj);
            }

            Destroy(d.gameObject);
        }
    }

    /// <summary>
    /// Returns the parts whose trail segments cross any segment of dp, each listed once. Trails are
    /// read as separate pairs (0-1, 2-3, ...), and an odd last point is ignored.
    /// </summary>
    private List<DrawingPart> FindConnections(DrawingPart dp, DrawingPart[] parts)
    {
        List<DrawingPart> visited = new List<DrawingPart>();
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = Vector3.zero;
        Vector3 p3 = Vector3.zero;
        Vector3 p4 = Vector3.zero;
        bool foundIntersection = false;
        for (int i = 0; i < dp.mousetrail.Count / 2; i++)
        {
            p1 = dp.mousetrail[i * 2];
            p2 = dp.mousetrail[i * 2 + 1];
            for (int c = 0; c < parts.Length; c++)
            {
                if (parts[c].gameObject == dp.gameObject)
                {
                    continue;
                }
                if (visited.Contains(parts[c]) == true)
                {
                    continue;
                }
                foundIntersection = false;

                // The inner loop ends at the first crossing found for a part.
                for (int j = 0; j < parts[c].mousetrail.Count / 2 && foundIntersection == false; j++)
                {
                    p3 = parts[c].mousetrail[j * 2];
                    p4 = parts[c].mousetrail[j * 2 + 1];

                    if (LinesIntersect2nd(p1, p2, p3, p4))
                    {
                        visited.Add(parts[c]);
                        foundIntersection = true;
                    }
                }
            }
        }
        return visited;
    }

    /// <summary>
    /// 2D segment intersection on x and y. It finds where the infinite lines meet, then accepts
    /// only if that point lies on both segments: its distances to the two endpoints must add up to
    /// the segment length within 0.01.
    /// </summary>
    private bool LinesIntersect2nd(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        float p2_p1_X = p2.x - p1.x;
        float p2_p1_Y;
        float p4_p3_X = p4.x - p3.x;
        p2_p1_Y = p2.y - p1.y;
        float p4_p3_Y = p4.y - p3.y;
        float p1_p3_X = p1.x - p3.x;
        float p1_p3_Y = p1.y - p3.y;

        float aParam1, aParam2;

        // Equal or opposite directions give a cosine of exactly ±1 and count as no intersection.
        float Len1 = Mathf.Sqrt(p2_p1_X * p2_p1_X + p2_p1_Y * p2_p1_Y);
        float Len2 = Mathf.Sqrt(p4_p3_X * p4_p3_X + p4_p3_Y * p4_p3_Y);

        aParam1 = p2_p1_X * p4_p3_X + p2_p1_Y * p4_p3_Y;
        aParam2 = aParam1 / (Len1 * Len2);
        if (Mathf.Abs(aParam2) == 1)
        {
            return false;
        }

        float up;
        float down;
        float diffY;
        float diffX;
        Vector3 toReturn = new Vector3(0, 0);
        // Cross product of the two directions; up / diffX is the parameter of the meeting point
        // along p1 to p2.
        diffX = (p2_p1_X * p4_p3_Y - p4_p3_X * p2_p1_Y);

        up = ((p4_p3_X) * (p1_p3_Y) - (p4_p3_Y) * (p1_p3_X));
        down = ((p2_p1_X) * (p1_p3_Y) - (p2_p1_Y) * (p1_p3_X));
        // Example: (0,0)-(2,0) against (1,-1)-(1,1): diffX = 4 and up = 2, so the parameter is 0.5
        // and the point is (1,0).
        up /= diffX; down /= diffX;
        toReturn.x = p1.x + up * p2_p1_X;
        toReturn.y = p1.y + up * p2_p1_Y;

        p2_p1_X = toReturn.x - p1.x;
        p4_p3_X = toReturn.x - p2.x;
        p2_p1_Y = toReturn.y - p1.y;
        p4_p3_Y = toReturn.y - p2.y;

        // For the example, distances 1 + 1 = 2 match both lengths of 2, so it returns true.
        float distance1 = Mathf.Sqrt(p2_p1_X * p2_p1_X + p2_p1_Y * p2_p1_Y) + Mathf.Sqrt(p4_p3_X * p4_p3_X + p4_p3_Y * p4_p3_Y);

        p2_p1_X = toReturn.x - p3.x;
        p4_p3_X = toReturn.x - p4.x;
        p2_p1_Y = toReturn.y - p3.y;
        p4_p3_Y = toReturn.y - p4.y;

        float distance2 = Mathf.Sqrt(p2_p1_X * p2_p1_X + p2_p1_Y * p2_p1_Y) + Mathf.Sqrt(p4_p3_X * p4_p3_X + p4_p3_Y * p4_p3_Y);

        if (Mathf.Abs(Len1 - distance1) > 0.01 || Mathf.Abs(Len2 - distance2) > 0.01)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ADDS THE ADD RIGID BODY ROUTINE
    /// </summary>
    public IEnumerator AddRB(GameObject go)
    {
        // Waits one physics step; it stops if the object is gone or already has a rigidbody, and
        // objects whose mass would be under 1 are destroyed. Example: ink 1 at densityScaleFactor
        // 0.1 gives 0.6, so the object goes.
        yield return new WaitForFixedUpdate();

        if (go != null)
        {
            if (go.rigidbody != null)
            {
                yield break;
            }
            go.AddComponent(typeof(Rigidbody));
            
            Drawing d = (Drawing)go.GetComponent(typeof(Drawing));
            float newMass = d.inkAmount*drawingAttributes.densityScaleFactor * 6;
            if (newMass < 1f)
            {
                Destroy(go);
            }
            else
            {
                go.rigidbody.mass = newMass;
                CreateJoint2D(go);
            }
        }
    }



    /// <summary>
    /// Stops pending AddRB coroutines when the pen is disabled.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Adds a ConfigurableJoint with no connected body, set in world space: free X and Y movement,
    /// locked Z, rotation about Z only.
    /// </summary>
    private void CreateJoint2D(GameObject go)
    {
        ConfigurableJoint j = (ConfigurableJoint)go.AddComponent(typeof(ConfigurableJoint));
        j.xMotion = ConfigurableJointMotion.Free;
        j.yMotion = ConfigurableJointMotion.Free;
        j.zMotion = ConfigurableJointMotion.Locked;
        j.angularXMotion = ConfigurableJointMotion.Locked;
        j.angularYMotion = ConfigurableJointMotion.Locked;
        j.angularZMotion = ConfigurableJointMotion.Free;
        j.axis = new Vector3(0, 0, 0);
        j.anchor = new Vector3(0, 0, 0);

        // Projection with near-zero angle and distance thresholds.
        j.projectionMode = JointProjectionMode.PositionAndRotation;
        j.projectionAngle = 1e-43f;
        j.projectionDistance = 1e-43f;
        JointDrive driveX = new JointDrive();

        driveX.mode = JointDriveMode.None;
        j.xDrive = driveX;

        j.configuredInWorldSpace = true;
    }

    /// <summary>
    /// True when the pen sits within 0.25 of an obstacle; Update then does not start a stroke.
    /// </summary>
    bool CheckStartingObstacles()
    {
        if (Physics.CheckSphere(penPosition, 0.25f, layerObstacles))
        {
            return true;
        }
        return false;

    }
    
    /// <summary>
    /// True when the path from the last charged point to the pen crosses an obstacle, or the pen
    /// sits inside one; either way combineRaycastHit.point says where the stroke must stop.
    /// </summary>
    bool CheckObstacles()
    {
        if (Physics.Linecast(lastPenPosition, penPosition, out combineRaycastHit, layerObstacles))
        {
            return true;
        }

        // With no linecast hit, a built hit at the pen position stands for the obstacle the pen is
        // inside.
        if (Physics.CheckSphere(penPosition, 0.25f, layerObstacles))
        {
            combineRaycastHit = new RaycastHit();
            combineRaycastHit.point = penPosition;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forwards to the PenDrawingSound found in Init.
    /// </summary>
    public void PlayDeleteSound()
    {
        penDrawingSound.PlayDeleteSound();
    }
}
