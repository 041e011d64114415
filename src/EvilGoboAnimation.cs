/*
 * Plays the enemy's sprite sheet by choosing a frame number each render and moving the texture
 * offset to it. Each state of the parent Enemy has a handler that advances curFrame on a timer. A
 * handler resets curFrame to its clip's first frame when the state has just changed, found by
 * comparing with prevState. Enemy reads the frame back, since TURNING waits for the last run
 * frame, and OnHit sets the enemy to WALKING when the hit clip ends. Start picks the hat frame
 * ranges for the enemy's type.
 */
using UnityEngine;

public class EvilGoboAnimation : MonoBehaviour {



    // Number of cols and rows
    int colCount = 8;
    int rowCount = 8;
    /// <summary>
    /// Cells per material are 8 columns by 8 rows, so frames past 63 continue on the next material.
    /// </summary>
    int totalCells = 8*8;

    // Selected cols and rows
    public int[] runCycle = new int[2] {0,9};
    internal int[] putOnHat;
    internal int[] takeOffHat;
    internal int[] hatOn;
    internal int[] suburbiaHatPutOn = new int[2] { 10, 20 };
    internal int[] suburbiaHatProtected = new int[2] { 19, 21 };
    internal int[] suburbiaHatTakeOff = new int[2] { 21, 25 };
    internal int[] piratHatPutOn = new int[2] { 26, 36 };
    internal int[] piratHatProtected = new int[2] { 35, 37 };
    internal int[] piratHatTakeOff = new int[2] { 37, 41 };
    internal int[] robotHatPutOn = new int[2] { 42, 52 };
    internal int[] robotHatProtected = new int[2] { 51, 53 };
    internal int[] robotHatTakeOff = new int[2] { 53, 57 };
    internal int[] liftCycle = new int[2] { 58, 63 };

    /// <summary>
    /// Killing, dying and hit frames lie past 63, so they come from the second material.
    /// </summary>
    internal int[] killingCycle = new int[] { 64, 68 };
    internal int[] dyingCycle = new int[] { 69, 73 };
    internal int[] hitCycle = new int[] { 69, 77 };

    private int rowNumber;
    private int colNumber;
    private Vector2 offset;
    private Renderer theRenderer;

    /// <summary>
    /// Starting at -1 makes the first frame count as changed, so its offset gets written.
    /// </summary>
    private int prevFrame = -1;
    public int curFrame;
    float lastTime;

    

    Enemy enemy;
    Enemy.States prevState;
    private int sheet;
    private GameObject animationPane;
    private Vector3 localPosition;
    /// <summary>
    /// When true the protected clip loops; otherwise it holds its last frame.
    /// </summary>
    internal bool loopProtected;
	// Use this for initialization
	void Start () {
        // The Enemy is read from the parent object, and its type selects the hat ranges.
        enemy = (Enemy)transform.parent.GetComponent(typeof(Enemy));
        theRenderer = renderer;
        switch (enemy.type) {
            case Enemy.Type.SUBURBIA:
                putOnHat = suburbiaHatPutOn;
                takeOffHat = suburbiaHatTakeOff;
                hatOn = suburbiaHatProtected;
                break;
            case Enemy.Type.PIRAT:
                putOnHat = piratHatPutOn;
                takeOffHat = piratHatTakeOff;
                hatOn = piratHatProtected;
                break;
            case Enemy.Type.ROBOT:
                putOnHat = robotHatPutOn;
                takeOffHat = robotHatTakeOff;
                hatOn = robotHatProtected;
                break;
        }
	}
	
	void OnRun()
	{
        // Advances at most one frame per render and only after 0.05 s have passed, so a low frame
        // rate slows playback.
        if (Time.time - lastTime > 0.05) {
			lastTime = Time.time;
            curFrame++;
        }
        // Coming from any state other than WALKING or TURNING restarts the run cycle, which plays
        // frames 0 to 9 and wraps.
        if (prevState != Enemy.States.WALKING && prevState != Enemy.States.TURNING) {
            curFrame = runCycle[0];
        }
		if (curFrame > runCycle[1]) {
            curFrame = runCycle[0];
		}
	}

	void OnPutOnHat()
	{
        // The step time spreads the clip over putOnHatTime: suburbia frames 10 to 20 with 1.0 s
        // give 0.1 s per frame. The state-change reset comes after the advance, so the entry
        // render shows the first frame, and the last frame is held.
        if (Time.time - lastTime > enemy.putOnHatTime / (putOnHat[1] - putOnHat[0])) {
			lastTime = Time.time;
            curFrame++;
        }

        if (enemy.state != prevState) {
			curFrame = putOnHat[0];
		}

        if (curFrame >= putOnHat[1])
        {
            curFrame = putOnHat[1];
		}
	}

	void OnKilling()
	{
        if (Time.time - lastTime > 0.04f) {
			lastTime = Time.time;
            curFrame++;
        }
        if (enemy.state != prevState) {
			curFrame = killingCycle[0];
		}
        
        if (curFrame >= killingCycle[1])
        {
            curFrame = killingCycle[1];
		}
	}

	void OnDying()
	{
        if (Time.time - lastTime > 0.04f) {
			lastTime = Time.time;
            curFrame++;
        }
        if (enemy.state != prevState) {
			curFrame = dyingCycle[0];
		}
		if (curFrame >= dyingCycle[1])
        {
            curFrame = dyingCycle[1];
        }
	}

    void OnHit() {
        if (Time.time - lastTime > 0.04f) {
            lastTime = Time.time;
            curFrame++;
        }
        if (enemy.state != prevState) {
            curFrame = hitCycle[0];
        }
        // Ending the hit clip returns the enemy to WALKING. Frames 69 to 77 at 0.04 s each take at
        // least 0.32 s.
        if (curFrame >= hitCycle[1])
        {
            curFrame = hitCycle[1];
            enemy.state = Enemy.States.WALKING;
        }
    }

	void OnProtected()
	{
        if (Time.time - lastTime > 0.04) {
			lastTime = Time.time;
            curFrame++;
        }
        if (enemy.state != prevState) {
			curFrame = hatOn[0];
		}
		if (curFrame >= hatOn[1])
        {
            curFrame = (loopProtected) ? hatOn[0] : hatOn[1];
        }
	}

	void OnTakeOffHat()
	{
        // Same spreading as for putting on: suburbia frames 21 to 25 over 0.5 s give 0.125 s per
        // frame.
        if (Time.time - lastTime > enemy.takeOffHatTime / (takeOffHat[1] - takeOffHat[0])) {
			lastTime = Time.time;
            curFrame++;
        }
        if (enemy.state != prevState) {
			curFrame = takeOffHat[0];
		}
		if (curFrame >= takeOffHat[1])
        {
            curFrame = takeOffHat[1];
        }
	}

    void OnLift() {
        if (Time.time - lastTime > 0.05) {
            lastTime = Time.time;
            curFrame++;
        }

        if (enemy.state != prevState) {
            curFrame = liftCycle[0];
        }

        if (curFrame >= liftCycle[1]) {
            curFrame = liftCycle[1];
        }
    }
	
    public void OnWillRenderObject() {
        // In freeze mode every material gets zero alpha and no frame advances, which also holds
        // Enemy's TURNING in place.
        if (GameHandler.instance != null && GameHandler.instance.freezeMode) {
            for (int i = 0; i < theRenderer.materials.Length; i++) {
                theRenderer.materials[i].color = new Color(1, 1, 1, 0);
            }
            return;
        }
        switch (enemy.state) {
			case Enemy.States.WALKING:
				OnRun();
				break;
            case Enemy.States.KILLING:
                OnKilling();
                break;
            case Enemy.States.DYING:
                OnDying();
                break;
			case Enemy.States.HIT:
                OnHit();
                break;
			case Enemy.States.PUT_ON_HAT:
				OnPutOnHat();
				break;
			case Enemy.States.TAKE_OFF_HAT:
				OnTakeOffHat();
				break;
			case Enemy.States.PROTECTED:
				OnProtected();
				break;
            case Enemy.States.LIFTING_DRAWING:
                OnLift();
                break;
            case Enemy.States.TURNING:
                OnRun();
                break;
        }
            // prevState is updated only after the handler ran, so each handler sees the change on
            // the first render of a new state.
            prevState = enemy.state;
            SetSpriteAnimation(curFrame,
            colCount, rowCount, rowNumber, colNumber, totalCells);

            // Remember current frame
            prevFrame = curFrame;
    }

    /// <summary>
    /// Maps a frame to a material and a cell. For frame 66 that is material 1, cell 2, column 2,
    /// row 0, with cells 0.125 wide and an offset of (0.25, 0.875). Facing -1 shifts the offset one
    /// cell right and negates the x scale, which mirrors the sprite. Every material gets zero
    /// alpha, and only the frame's material gets full alpha.
    /// </summary>
    void SetSpriteAnimation(int frame, int colCount, int rowCount,
        int rowNumber, int colNumber, int totalCells) {
        
        int index = frame;
        int mat = (int)((float)frame / totalCells);
        index %= totalCells;

        Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);

        int colIndex = index % colCount;
        int rowIndex = index / colCount;

        // Calculate offset
        offset = new Vector2((colIndex + colNumber) * size.x, 1.0f - size.y - (rowIndex + rowNumber) * size.y);

        if (enemy.dir == -1) 
            offset += new Vector2(size.x, 0);



        for (int i = 0; i < theRenderer.materials.Length; i++) {
            theRenderer.materials[i].color = new Color(1, 1, 1, 0);
        }
        if (theRenderer.materials[mat] == null)
            return;
        theRenderer.materials[mat].color = new Color(1, 1, 1, 1);
        // Offset and scale are written only when the frame changed.
        if (curFrame == prevFrame)
            return;
        theRenderer.materials[mat].SetTextureOffset("_MainTex", offset);
        theRenderer.materials[mat].SetTextureScale("_MainTex", new Vector2(size.x * enemy.dir, size.y));
    }

}
