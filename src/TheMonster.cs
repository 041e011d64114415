/*
 * Runs a boss enemy as a state machine: FixedUpdate acts on the current state each physics step,
 * and every transition goes through ChangeState, which stamps stateStartTime for the timed states
 * and starts that state's animation. While walking it casts rays to find ink drawings to vacuum,
 * walls and holes to turn at, and the edges of its range around origPos, and after enough steps it
 * burps particles toward Max. Drawings that hit it hard enough drain health through HurtByDrawing
 * and DrainHealth; CheckLevel then applies the speed, burp and vacuum presets for the new health
 * band, and the monster is stunned, after which it calls Spawn on each of its spawners and the ink
 * is reset. At zero health it enters DYING and swells, then Die explodes it and marks the boss as
 * killed, while HandleMaxDeath schedules ResetToStartPosition.
 */
using UnityEngine;

public class TheMonster : MonoBehaviour
{
    public bool                     killMaxOnCollision = true;
    public bool                     vulnerableWhenVacuuming = true;
    public GameObject               drawHint;

    public Transform meshAnimHolder;
    public Animation meshAnim;

    /// <summary>
    /// Both masks are built in Start by clearing layer bits. layerObstacles also drops
    /// DrawingColliders, so the wall and hole rays pass through ink, while
    /// layerObstaclesIncludeDrawings keeps that layer so the drawing search can hit it.
    /// </summary>
    private LayerMask layerObstacles;
    private LayerMask layerObstaclesIncludeDrawings;
    
    private Vector3 startPos;
    /// <summary>
    /// Index of the spawner the next SpawnAttack call uses; it advances by one per call and wraps
    /// to 0 after the last one.
    /// </summary>
    private int curSpawner = 0;
    
    /// <summary>
    /// FixedUpdate has no case for DEAD or FLYING, so in those states it only updates the facing
    /// rotation.
    /// </summary>
    public enum States
    {
        VACUM_DRAWING,
        WALKING,
        IDLE,
        BURBING,
        SPAWN_ATTACK,
        STUNNED,
        DEAD,
        TURNING,
        DYING,
        LAUGHING,
        FLYING
    };
   
    private Vector3     VectorToMax;
    public  States      state = States.IDLE;
    public  float       speed = 20f;
    /// <summary>
    /// Facing, either 1 or -1. The walk drive pushes at -dir * speed on the joint's x axis, and dir
    /// 1 turns the mesh to the identity rotation.
    /// </summary>
    public  int         dir = -1;
    public  float       walkTime = 0f;
    public  bool        chaseMax = false;
    /// <summary>
    /// Counts WALKING steps; once it passes checkForMaxDir_COUNT_TO with chaseMax set, LookAtMax
    /// runs. LookAtMax resets both values only when Max is within 25 units vertically, so otherwise
    /// it is retried on every later step.
    /// </summary>
    private int         checkForMaxDir_COUNTER = 0;
    private int         checkForMaxDir_COUNT_TO = 200;
    public  float       turnTime = 1f;
    /// <summary>
    /// Shared by every raycast here, DirBlocked included. The wall check reads it right after
    /// DirBlocked returns true, and the next FixedUpdate reads whatever the last ray left in it.
    /// </summary>
    private RaycastHit  rh;
    private Rigidbody   groundRb;
    private GameObject  gfx;

    protected ConfigurableJoint moveJoint;
    protected JointDrive jointDrive;
    
    // Vacuum presets
    public  float[] vacuumChancePresets = {0.01f, 0.1f, 1f};

    /// <summary>
    /// Half-width of the walking range: when x leaves origPos.x plus or minus this value, the
    /// monster turns back toward origPos. OnDrawGizmos draws this range.
    /// </summary>
    public  float maxHorizontalMovement;
    private Vector3 origPos;

    /// <summary>
    /// Zero until ChangeDifficulty runs. It is the chance, tested per step, that a drawing hit by
    /// the long random ray is vacuumed.
    /// </summary>
    private float   vacuumChance;
    public  float   vacuumDistance;
    public  float   vacuumForce;
    public  float   vacuumTimeBeforeDestroy;
    public  float   vacuumStartupTime;
    public  float   vacuumRandomForce;
    public  float   vacuumDestroyDistance;
    private Drawing currentVacuumDrawing;

    /// <summary>
    /// Time.time at the last ChangeState or reset; LAUGHING, TURNING, STUNNED, SPAWN_ATTACK, DYING
    /// and the vacuum all time themselves from it.
    /// </summary>
    protected   float   stateStartTime;
    public      float   spawnAttackTime;
    /// <summary>
    /// burbCount counts WALKING steps up to BURB_COUNT_TO before a burp is tried. burbDurCount
    /// counts BURBING steps up to BURB_DURATION_COUNT_TO. ChangeDifficulty overwrites both limits
    /// from the presets.
    /// </summary>
    private     int     burbCount = 0;
    private     int     burbDurCount = 0;
    private     int     BURB_COUNT_TO = 10;
    private     int     BURB_DURATION_COUNT_TO = 100;
    public      float   burbSpeed;
    public      GameObject   burbParticles;
    public      GameObject   inkPrefab;

    private GameObject burb;
    public float deletedInk;
    public float laughingTime;

    public float stunnedTime;
    public float hurtImpulseMin;

    public PhysicMaterial normalMaterial;
    public PhysicMaterial stunnMaterial;
    
    //--------------------------------------------- DEATH VARIABLES
    public  float         dieTime = 2f;
    public  float         explodeTime = 1f;
    public  GameObject    linkedEndZone;
    //---------------------------------------------
    
    public ObjectSpawner[] linkedSpawners;

    private int                     curInkRespawner = -1;
    /// <summary>
    /// Filled in Start with every InkRespawnScript in the scene; RespawnInk calls Respawn on each.
    /// </summary>
    private UnityEngine.Object[]    linkedInkRespawners = null;
    
    public GameObject   inkSparksPrefab;
    public GameObject   deathExplosionPrefab;

    public MonsterAnimation monsterAnimation;

    //---------------------------------------------
    public  float           startHealth;
    public  float           health;
    public  GameObject      healthBar;
    private MonsterHealthBarScript   healthBarScript;

    /// <summary>
    /// Health thresholds per difficulty index. CheckLevel picks the highest index whose threshold
    /// health is under, and HurtByDrawing treats the last entry as the floor for the first fatal
    /// hit.
    /// </summary>
    public  float[]         difficultyLevelHealth = {50000f, 25000f, 0f};
    //---------------------------------------------
    
    // Move speed = move speed           
    public  float[]    moveSpeedPresets = {20f, 30f, 50f};             
    
    //
    //  THESE MUST BE THE SAME LENGTH, IT WILL BE AN ERROR IF NOT!!!
    //
    public  int[]       burpCountPresets = {300, 150, 100};
    public  int[]       burpDurationPresets = {100, 75, 40};
    
    public int maximumGobos;
    /// <summary>
    /// Set once a hit would have taken health under the floor, so only the first such hit is
    /// capped; ResetToStartPosition clears it.
    /// </summary>
    public bool almostDead = false;
    private Pen pen;
    
    protected virtual void Start() 
    {   
        // startPos is where ResetToStartPosition moves the monster back to; origPos, set below, is
        // the center of the walking range.
        startPos = transform.position;

        if (linkedEndZone != null)
        {
            linkedEndZone.SetActiveRecursively(false);
        }

        linkedInkRespawners = FindObjectsOfType(typeof(InkRespawnScript));
        
        // An empty inspector list falls back to every ObjectSpawner in the scene.
        if (linkedSpawners.Length == 0)
        {
            linkedSpawners = (ObjectSpawner[])FindObjectsOfType(typeof(ObjectSpawner)); 
        }

        

        health = startHealth;

        Message.Instance.Listen("maxDeath", this);
        
        // The burp emitter has to exist before ChangeState runs at the end of Start, because
        // ChangeState turns its emission off on every transition. It sits 0.5 units above the
        // monster's origin.
        burb = (GameObject)Instantiate(burbParticles);
        burb.transform.parent = transform;
        burb.transform.localPosition = Vector3.zero + Vector3.up * 0.5f;
        burb.particleEmitter.emit = false;
        
        origPos = transform.position;

        healthBarScript = (MonsterHealthBarScript)healthBar.GetComponent(typeof(MonsterHealthBarScript));

        moveJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
        
        // jointDrive is a copy of the joint's x drive; the mode changes made to it later are not
        // written back to moveJoint.
        jointDrive = moveJoint.xDrive;
        layerObstacles = ~((1 << LayerMask.NameToLayer("Triggers")) | (1 << LayerMask.NameToLayer("Max")) | (1 << LayerMask.NameToLayer("DrawingColliders")) | (1 << LayerMask.NameToLayer("Enemies")));
        layerObstaclesIncludeDrawings = ~((1 << LayerMask.NameToLayer("Triggers")) | (1 << LayerMask.NameToLayer("Max")) | (1 << LayerMask.NameToLayer("Enemies")));
        
        // If the GameHandler's pen object has no Pen component, any Pen in the scene is used
        // instead.
        pen = (Pen)GameHandler.instance.pen.GetComponent(typeof(Pen));    
        
        if (pen == null)
        {
            pen = (Pen)FindObjectOfType(typeof(Pen));
        }
        
        ChangeState(States.IDLE);
        
        // Applies the presets for startHealth. If startHealth is at or above every threshold, no
        // preset is applied yet.
        CheckLevel();
    }

    
    protected virtual void FixedUpdate()
    {
        if (rh.collider != null) 
        { 
            // rh holds the last raycast from the previous step, so this takes that hit's
            // rigidbody.
            groundRb = rh.collider.attachedRigidbody;
        }
        
        switch (state)
        {
            case States.LAUGHING:
                if (stateStartTime + laughingTime < Time.time)
                {
                    ChangeState(States.WALKING);
                }
                break;
            
            case States.DYING:
 
                HandleDying();
                break;

            // Waits until Max is within 50 units vertically, then starts walking and fills the
            // health bar.
            case States.IDLE:
                if (GameHandler.instance.max != null)
                {
                    VectorToMax = GameHandler.instance.max.transform.position - transform.position;

                    if (Mathf.Abs(VectorToMax.y) < 50f)
                    {
                        ChangeState(States.WALKING);
                        healthBarScript.Fill(1f, 1f, 2f);
                    }
                }
 
                break;
            
            // Stands still for turnTime. It then resumes the vacuum on the remembered drawing, or
            // walks if there is none.
            case States.TURNING:
                moveJoint.targetVelocity = Vector3.zero; 

                if (stateStartTime + turnTime < Time.time)
                {
                    if (currentVacuumDrawing != null)
                    {
                        StartVacuumDrawing(currentVacuumDrawing);
                    }
                    else
                    {
                        ChangeState(States.WALKING);
                    }
                }
                break;

            case States.VACUM_DRAWING:
                VacuumDrawing(currentVacuumDrawing);
                break;

            // After spawnAttackTime, SpawnAttack runs once per step, using one spawner each time,
            // until it has used all of them and switches to WALKING.
            case States.SPAWN_ATTACK:
                if (stateStartTime + spawnAttackTime < Time.time)
                { 
                    SpawnAttack();
                }
                break;

            case States.STUNNED:
                if (stateStartTime + stunnedTime < Time.time)
                {
                    ChangeState(States.SPAWN_ATTACK);
                }
                break;

            case States.BURBING:
                // On the first BURBING step only, the monster faces Max and aims the particles.
                // StartTurn only changes dir here, because it enters TURNING only from WALKING.
                if (burbDurCount == 0)
                {
                    // "Laugh"
                    moveJoint.targetVelocity = Vector3.zero;
                    VectorToMax = GameHandler.instance.max.transform.position - transform.position;
    
                    if (VectorToMax.x < 0.0f)
                    {     
                        StartTurn(-1);
                    }
                    else
                    {     
                        StartTurn(1);
                    }
    
                    // Aims at Max with a 0.3 upward bias. With Max straight to the right, the
                    // direction is (1, 0.3) times burbSpeed.
                    Vector3 v = burbSpeed * (VectorToMax.normalized + Vector3.up * 0.3f);

                    burb.particleEmitter.emit = true;
                    burb.particleEmitter.worldVelocity = v;
                }
                burbDurCount++;
                // The burp lasts BURB_DURATION_COUNT_TO steps, for example 100 at difficulty 0.
                // ChangeState also clears burbDurCount.
                if (burbDurCount == BURB_DURATION_COUNT_TO)
                {    
                    burb.particleEmitter.emit = false;
                    burbDurCount = 0;
                    ChangeState(States.WALKING);
                }
                break;

            case States.WALKING:
                burbCount++;
                if (burbCount >= BURB_COUNT_TO)
                {
                    VectorToMax = GameHandler.instance.max.transform.position - transform.position;
                    // Example: with Max straight to the right, v is proportional to (1, 0.3), so
                    // the ratio is 3.33 and it burps. With Max straight below, v.x is 0, and
                    // burbCount stays at or above the limit, so the test repeats on every step.
                    Vector3 v = burbSpeed * (VectorToMax.normalized + Vector3.up * 0.3f);

                    if (Mathf.Abs(v.x / v.y)  > 2f)          // When max is directly below us, we never get a horisontal state.
                    {
                        ChangeState(States.BURBING);
                        burbCount = 0;  
                        return;
                    }
                }
                
                // Check for drawings
                for (int i = 0; i < 1; i++)
                {
                    // Mostly horizontal on the facing side: x is 0 to 999 times dir, and y is -50
                    // to 49.
                    Vector3 direction = new Vector3(Random.Range(0, 1000)*dir, Random.Range(-50, 50));  // 100:th chance
                    Ray ray = new Ray(transform.position, direction);
                    Debug.DrawRay(ray.origin, ray.direction * vacuumDistance, Color.blue);
                    
                    // This first raycast is to see if there are any walls in between. If we find drawings, we vacuum them.
                    if (Physics.Raycast(ray, out rh, vacuumDistance, layerObstaclesIncludeDrawings))
                    {
                        // Only hits on an object with a rigidbody that carries a Drawing are
                        // taken. vacuumChance is 0.01, 0.1 or 1 depending on difficulty.
                        if (rh.rigidbody != null)
                        {
                            Drawing drawing = (Drawing)rh.rigidbody.gameObject.GetComponent(typeof(Drawing));
                            
                            if (drawing != null)
                            {
                                // Check for a certain chance
                                if (Random.Range(0f, 1f) < vacuumChance)
                                {
                                    StartVacuumDrawing(drawing);
                                    return;
                                }
                            }
                        }
                    }

                    // if no drawings in between, check if there are any close drawings    
                    for (int j = 0; j < 6; j++)
                    {
                        // Six rays 35 units long in the facing direction, at heights -10, -5, 0,
                        // 5, 10 and 15. A drawing moving slower than 5 units per second is
                        // vacuumed with no chance roll.
                        ray = new Ray(transform.position + new Vector3(0f, -10f + j * 5), Vector3.right * dir);
                        
                        if (Physics.Raycast(ray, out rh, 35f, layerObstaclesIncludeDrawings))
                        {
                            if (rh.rigidbody != null)
                            {
                                Drawing drawing = (Drawing)rh.rigidbody.gameObject.GetComponent(typeof(Drawing));
                            
                                if (drawing != null)
                                {
                                    // Check for a certain chance
                                    if (drawing.rigidbody.velocity.magnitude < 5f)
                                    {
                                        StartVacuumDrawing(drawing);

                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                
                
                // Check for walls
                for (int i = 0; i < 4; i++)
                {
                    // Four rays 10 units long at heights 2, 5, 8 and 11. Each one reads the
                    // current dir, so after a turn the later rays in the same step are cast in the
                    // new direction.
                    if (DirBlocked(transform.position + new Vector3(0f, 2f + i * 3f, 0f), Vector3.right * dir, 10f) )
        			{
        			    // Turns only when the blocking collider has an attached rigidbody that
        			    // differs from GameHandler.instance.max. A collider without a rigidbody
        			    // does not make it turn.
        			    if (rh.collider.attachedRigidbody != null)
        			    {
        			        if (rh.collider.attachedRigidbody != GameHandler.instance.max)
                            {
                                StartTurn(-dir);
                            }
        			    }
        			}
                }
                
                
                
                // Check for holes
        		if (dir != 0 && !DirBlocked(transform.position + new Vector3(dir*10f, 0f, 0f), -Vector3.up, 18f))
        		{
                    StartTurn(-dir);
        
                    jointDrive.mode = JointDriveMode.Velocity;
                    moveJoint.targetVelocity = Vector3.zero;
        		}
        		
        		checkForMaxDir_COUNTER++;
        		
            	// The counter keeps rising on every WALKING step; LookAtMax resets it.
            	if (chaseMax && checkForMaxDir_COUNTER > checkForMaxDir_COUNT_TO)
            	{
            	    LookAtMax();
                }
        		
            	// Leash: left of the range it turns to 1, right of it it turns to -1.
            	if (transform.position.x < origPos.x - maxHorizontalMovement)
            	{
            	    StartTurn(1);
            	}
            	
            	if (transform.position.x > origPos.x + maxHorizontalMovement)
            	{
            	    StartTurn(-1);
            	}
            	
            	
            	if (dir != 0)
            	{
            		jointDrive.mode = JointDriveMode.Velocity;
					// A hinge joint, if there is one, is removed once walking begins.
					moveJoint.targetVelocity = new Vector3(-dir * speed, 0, 0);
					if (gameObject.hingeJoint != null)
					{
                        Destroy(gameObject.hingeJoint);
                    }
            	}
                break;
        }
        
        // Eases the mesh toward facing at a rate of 10 * deltaTime each step. Stunned, spawning,
        // dying and dead states always ease to the identity rotation, whatever dir is.
        if (dir == 1 || state == States.STUNNED || state == States.SPAWN_ATTACK || state == States.DYING || state == States.DEAD)       
        {
            meshAnimHolder.rotation = Quaternion.Lerp(meshAnimHolder.rotation, Quaternion.identity, 10f*Time.deltaTime);
        }
        else
        {
            meshAnimHolder.rotation = Quaternion.Lerp(meshAnimHolder.rotation, Quaternion.Euler(0, 180, 0), 10f*Time.deltaTime);
        }
    }
    
    protected virtual void HandleDying()
    {
        // After dieTime, the camera shakes and x and y scale grow by 2.7 per second. After a
        // further explodeTime, Die runs; the move from DYING to DEAD is the one transition that
        // ChangeState allows out of DYING.
        if (stateStartTime + dieTime < Time.time)
        {
            GameHandler.instance.camScroller.ShakeCamera(0.1f, 1.5f);
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + 2.7f*Time.deltaTime, gameObject.transform.localScale.y + 2.7f*Time.deltaTime, gameObject.transform.localScale.z);
        }
        if (stateStartTime + dieTime + explodeTime < Time.time)
            {
                Die();            
            }

    }

    
    /// <summary>
    /// Enters TURNING only from WALKING and only when the direction actually changes. In every
    /// other state it just sets dir, so no turn pause happens.
    /// </summary>
    private void StartTurn(int _dir)
    {
        if (state == States.WALKING)
        {   
            if (dir != _dir)
            {
                ChangeState(States.TURNING);
            }
        }
        
        dir = _dir;
    }

    protected virtual void ChangeDifficulty(int _dif)
    {
        // An index past the vacuum presets is ignored. The burp and speed arrays are read with the
        // same index, so each must be at least that long.
        if (_dif > vacuumChancePresets.Length - 1)
        {
            return;
        }
         
        vacuumChance    = vacuumChancePresets[_dif];
        BURB_COUNT_TO   = burpCountPresets[_dif];
        BURB_DURATION_COUNT_TO = burpDurationPresets[_dif];
        // Restarting the burp counter means a new band never burps straight away on the old count.
        burbCount       = 0;
        speed           = moveSpeedPresets[_dif];
    }
    
    protected void ChangeState(States _state)
    {
        Debug.Log("CHANGING STATE FROM " + state + " TO " + _state);
        
        // From DYING, every target except DEAD is swallowed and OnChangeStateDying runs instead.
        // DEAD is final: every later call is ignored.
        if (state == States.DYING && _state != States.DEAD)
        {
            OnChangeStateDying();
            return;
        }
        if (state == States.DEAD)
        {
            return;
        }
        
        //state change cleaning up / exiting state
        burb.particleEmitter.emit = false;
        burbDurCount = 0;
        
        // Changing to the same state still restarts its timer and its animation.
        stateStartTime = Time.time;

        state = _state;
        
        switch(state)
        {
            case States.BURBING:
                PlayAnim("Laugh");
                break;
            case States.DEAD:
                break;
            case States.FLYING:
                PlayAnim("Flying");
                break;
            case States.IDLE:
                PlayAnim("Laugh");
                break;
            case States.LAUGHING:
                PlayAnim("Laugh");                
                break;
            case States.SPAWN_ATTACK:
                PlayAnim("Dizzy to Call of Doom");
                meshAnim.PlayQueued("Call of Doom");
                break;
            case States.STUNNED:
                PlayAnim("hit");
                meshAnim.PlayQueued("hit to dizzy");
                meshAnim.PlayQueued("Dizzy");
                break;
            case States.TURNING:
                PlayAnim("turn");
                break;
            case States.VACUM_DRAWING:
                PlayAnim("Go to suck");
                meshAnim.PlayQueued("Suck/Shoot cycle");
                break;
            case States.WALKING:
                // The run animation plays faster as speed rises: 50 gives 2.5 times normal speed.
                PlayAnim("run", speed / 20f);
                break;
        }
    }

    protected virtual void OnChangeStateDying()
    {
    }

    private void StopMovement()
    {
        moveJoint.targetVelocity = new Vector3(0f,0f,0f);
    }

    private void StartSpawnAttack() 
    {
        ChangeState(States.SPAWN_ATTACK);
    }
    
    protected void KillAllGobos()
    {
        for (int j = 0; j < linkedSpawners.Length; j++)
        {
            linkedSpawners[j].KillSpawnedObjects();
        }
    }
    
    private void SpawnAttack()
    {
        // With no spawners it returns without changing state, so FixedUpdate calls it again on
        // every step.
        if (linkedSpawners.Length < 1)
        {
            return;
        }

        ObjectSpawner curSpawnerObj = linkedSpawners[curSpawner];
        curSpawnerObj.KillSpawnedObjects();
        curSpawnerObj.Spawn();

        curSpawner++;
        if (curSpawner >= linkedSpawners.Length)
        {
            ChangeState(States.WALKING);
            curSpawner = 0;  
        }
    }
    
    /// <summary>
    /// A drawing on the other side, found by the sign of x of the position minus the drawing
    /// rigidbody's centerOfMass, first starts a turn and returns. Otherwise the monster stops,
    /// remembers the drawing and switches to VACUM_DRAWING.
    /// </summary>
    private void StartVacuumDrawing(Drawing _drawing)
    {
        // The TURNING branch in FixedUpdate calls this again once a turn finishes, with the drawing
        // it remembers; no other drawing starts a vacuum during a turn.
        if (state == States.VACUM_DRAWING || (state == States.TURNING && _drawing != currentVacuumDrawing))
        {
            return;
        }
        
        if (_drawing == null)
        {
            return;
        }
        
            if ((gameObject.transform.position - _drawing.rigidbody.centerOfMass).x < 0f)
            {
                if (dir != 1)
                {
                    StartTurn(1);
                    return;
                }
            }
            else
            {
                if (dir != -1)
                {
                    StartTurn(-1);
                    return;
                }
            }

        jointDrive.mode = JointDriveMode.Velocity;
        moveJoint.targetVelocity = new Vector3(0f,0f,0f);
        currentVacuumDrawing = _drawing;
        ChangeState(States.VACUM_DRAWING);
    }

    private void DeleteDrawing(Drawing _drawing)
    {
        _drawing.Delete();
    }

    private void SuckDrawing(Drawing _drawing)
    {
        _drawing.Delete(false);
    }
    
    private void VacuumDrawing(Drawing _drawing)
    {
        // A destroyed or missing drawing ends the vacuum and the monster walks again.
        if (_drawing == null)
        {
            ChangeState(States.WALKING);
            return;
        }
        
        float time = Time.time - stateStartTime;
        // Points from the drawing's centerOfMass to the monster, so pulling along it draws the
        // drawing in.
        Vector3 VectorToDrawing = gameObject.transform.position - _drawing.rigidbody.centerOfMass;
        
        // progress runs from 0 at vacuumStartupTime to 1 after a further vacuumTimeBeforeDestroy.
        // For example, startup 0.5 and time 2 give progress = 0.5 at 1.5 s.
        float progress = (time - vacuumStartupTime) / vacuumTimeBeforeDestroy;
        
        // Faces the drawing on every step by setting dir directly, with no turn pause.
        if (VectorToDrawing.x < 0f)
        {
            
            dir = 1;
        }
        else
        {
            dir = -1;
        }
        
        //Start off with going there nonchallantly..
        if (time > vacuumStartupTime)
        {
            // Adding mass times minus gravity cancels the drawing's weight, so only the pull and
            // jitter move it.
            _drawing.rigidbody.AddForce(-_drawing.rigidbody.mass * Physics.gravity);
            Vector3 pullForce = VectorToDrawing.normalized * _drawing.rigidbody.mass * vacuumForce;
            Vector3 randomForce = new Vector3(UnityEngine.Random.RandomRange(-vacuumRandomForce*_drawing.rigidbody.mass, vacuumRandomForce*_drawing.rigidbody.mass), UnityEngine.Random.RandomRange(-vacuumRandomForce*_drawing.rigidbody.mass, vacuumRandomForce*_drawing.rigidbody.mass), 0f);
            
            // Blends the straight pull into random jitter as progress grows: half pull and half
            // jitter at progress = 0.5.
            pullForce = pullForce * (1f - progress) + randomForce * progress;
            
            _drawing.rigidbody.AddForce(pullForce);

            // A drawing pulled closer than vacuumDestroyDistance is deleted early.
            if (VectorToDrawing.magnitude < vacuumDestroyDistance)
            {
                DeleteDrawing(currentVacuumDrawing);
                currentVacuumDrawing = null;
                ChangeState(States.WALKING);
            }
        }
        
        // Once progress reaches 1, that is vacuumStartupTime plus vacuumTimeBeforeDestroy seconds
        // into the state, the drawing is deleted wherever it is.
        if (progress >= 1f)
        {
            DeleteDrawing(currentVacuumDrawing);
            currentVacuumDrawing = null;
            ChangeState(States.WALKING);
        }
    }
    
    protected void RespawnInk() 
    {
        // In fullMarker mode the ink is left as it is.
        if (SettingsHandler.fullMarker)
        {
            return;
        }
        
        Drawing.Clean(false);
        
        pen.RemoveAllInk();

        if (linkedInkRespawners != null)
        {
            for (int i = 0; i < linkedInkRespawners.Length; i++)
            {
                ((InkRespawnScript)linkedInkRespawners[i]).Respawn();
            }
        }
    }
    
    private void ResetToStartPosition()
    {
        almostDead = false;
        
        // The monster is reactivated, because DeathExplosion switches the whole object off.
        gameObject.SetActiveRecursively(true); 
        collider.active = true;
        
        healthBarScript.Fill(health / startHealth, 1f, 1f);
        
        if (linkedEndZone != null)
        {
            linkedEndZone.SetActiveRecursively(false);
        }
        
        burb.particleEmitter.emit = false;
        burb.particleEmitter.ClearParticles();
 
        transform.position  = startPos;
        // Sets state directly instead of calling ChangeState, so a reset works even after DEAD,
        // where ChangeState ignores every call.
        state               = States.IDLE;
        stateStartTime      = Time.time;
        health              = startHealth;
        CheckLevel();
        
        moveJoint.targetVelocity = Vector3.zero;
    }

    public void HandleMaxDeath()
    {
        // Passes ResetToStartPosition's name and a 2-second delay to Tools.Invoke. Gobos and,
        // outside fullMarker mode, drawings and ink are cleared at once.
        Tools.Invoke("ResetToStartPosition", 2.0f, gameObject);
        
        KillAllGobos();
        
        if (!SettingsHandler.fullMarker)
        {
            Drawing.Clean(false);
            pen.RemoveAllInk();
        }

    }
    
    private void LookAtMax()
    {
        if (GameHandler.instance.max == null)
        {
            return;
        }
        
        VectorToMax = GameHandler.instance.max.transform.position - transform.position;
        
        // Max more than 25 units above or below is ignored.
        if (Mathf.Abs(VectorToMax.y) > 25f)
        {
            return;
        }
        
        checkForMaxDir_COUNTER = 0;
        // The next check comes after 200 to 599 walking steps, because Random.Range with ints
        // excludes the upper bound.
        checkForMaxDir_COUNT_TO = 400 + Random.Range(-200, 200);
        
        if (VectorToMax.x < 0f)
        {
            StartTurn(-1);                                                 
        }
        else
        {
            StartTurn(1);
        }
    }
    
    private bool DirBlocked(Vector3 pos, Vector3 dir, float dist)
    {
        Ray ray = new Ray(pos, dir);
        Debug.DrawRay(ray.origin, ray.direction * dist, Color.red);

        // Uses layerObstacles, so ink drawings never block. The hit is left in rh for the caller.
        if (Physics.Raycast(ray, out rh, dist, layerObstacles)) 
        {
            return true;
        }
        return false;
    }
    
    void StartLaughing()
    {
        StopMovement();
        ChangeState(States.LAUGHING);
    }
    
    private void Update()
    {
        // In cheat mode, Backspace drains 50000 health and Escape drains 1000000.
        if (Input.GetKeyDown(KeyCode.Backspace) && SaveHandler.Instance.CheatMode)
        {
            DrainHealth(50000f);
        }
        if (Input.GetKeyDown(KeyCode.Escape) && SaveHandler.Instance.CheatMode)
        {
            DrainHealth(1000000f);
        }
    }
    
    public void OnCollisionEnter(Collision col)
    {
        // A contact without a rigidbody is ignored entirely, including the Max and Enemy checks
        // below.
        if (col.rigidbody == null)
        {
            return;
        }
            Drawing drawing = (Drawing)col.rigidbody.gameObject.GetComponent(typeof(Drawing));
            
            if (drawing != null)
            {
                Debug.Log("-------------------------------------HIT BY INK: impactForceSum: " + drawing.rigidbody.mass * col.impactForceSum.magnitude);
                // Impact strength is the drawing's mass times the size of the collision's
                // impactForceSum.
                float impulse = drawing.rigidbody.mass * col.impactForceSum.magnitude; 
                if (state != States.SPAWN_ATTACK)
                {
                    // During a spawn attack, drawings do nothing. While vacuuming, only a
                    // different drawing can hurt, and only if vulnerableWhenVacuuming is set;
                    // otherwise the drawing is deleted and stops colliding with the monster.
                    if (state != States.VACUM_DRAWING || (vulnerableWhenVacuuming && drawing != currentVacuumDrawing))
                    {
                        if (impulse > hurtImpulseMin)
                        {
                            HurtByDrawing(impulse, drawing);
                        }
                        else if (drawing.rigidbody.velocity.y < -3f)
                        {
                            ((MonsterSounds)gameObject.GetComponent(typeof(MonsterSounds))).SoftHit();
                            // A light drawing falling faster than 3 units per second is bounced
                            // back at 0.9 of its velocity, and the monster laughs.
                            drawing.rigidbody.velocity = drawing.rigidbody.velocity*-0.9f;
                            StartLaughing();
                        }
                        else if (currentVacuumDrawing == drawing)
                        {
                            DeleteDrawing(drawing);
                        }
                        else
                        {
                            
                            StartVacuumDrawing(drawing);
                        }
                    }
                    else
                    {
                        if (col.collider.active && collider.active)
                        {
                            Physics.IgnoreCollision(col.collider, collider);
                        }
                        
                        DeleteDrawing(drawing);
                    }
                }
            }
            
            // Touching Max kills Max when killMaxOnCollision is set. Other objects with an Enemy
            // component stop colliding with the monster.
            if (GameHandler.instance.max == col.gameObject && killMaxOnCollision)
            {
                GameHandler.instance.maxScript.OnDeath();
            }
            else if (col.gameObject.GetComponent(typeof(Enemy)))
                {
                    Physics.IgnoreCollision(col.collider, collider);
                }
    }
    
    private void HurtByDrawing(float _impulse, Drawing _drawing)
    {
        // The draw hint is removed on the first hurting hit, even when the guard below then blocks
        // the damage.
        if (drawHint != null)
        {
            Destroy(drawHint);
        }

        if (state == States.STUNNED || state == States.SPAWN_ATTACK || state == States.DEAD)
        {
            return;
        }
        
        if (SettingsHandler.fullMarker)
        {
            _drawing.Delete();
        }
        else
        {
            _drawing.Delete(false);
        }


        // The first hit that would drop health under the last threshold is capped at health -
        // floor + 1. With the floor at 0 and health at 10000, an impulse of 30000 becomes 10001,
        // which leaves health at -1 and starts dying.
        if (health - _impulse < difficultyLevelHealth[difficultyLevelHealth.Length - 1])
        {
            if (almostDead == false)
            {
                _impulse = health - difficultyLevelHealth[difficultyLevelHealth.Length - 1] + 1f;
            }
            almostDead = true;
        }
        
        DrainHealth(_impulse);
        CheckLevel();
        
        // A fatal hit skips the stun and the ink reset. Any other hit stuns the monster, which
        // leads into the spawn attack, and resets the ink.
        if (state == States.DEAD || state == States.DYING)
        {
            return;
        }
        EnterStateStunned();
        RespawnInk();
    }

    private void CheckLevel()
    {
        for (int i = 0; i < difficultyLevelHealth.Length; i++)
        {
            // Scans the thresholds from the last one to the first. With the defaults, health 20000
            // matches 25000 and gives difficulty 1, while 30000 only matches 50000 and gives
            // difficulty 0.
            if (health < difficultyLevelHealth[difficultyLevelHealth.Length - 1 - i])
            {
                ChangeDifficulty(difficultyLevelHealth.Length - 1 - i);
                break;
            }
        }
    }
    
    private void DrainHealth(float amount)
    {
         // Only the value sent to the bar is clamped at 0; health itself can go negative. For
         // example, with startHealth 100000, health 30000 and an amount of 40000, the bar goes
         // from 0.3 to 0, health becomes -10000, and StartDying runs.
         float newHealth = health - amount;
        
        
        if (newHealth < 0f)
        {
            newHealth = 0f;
        }
        
        healthBarScript.Fill(health / startHealth, newHealth/startHealth, 2f);
        health -= amount;
        if (health <= 0)
        {
            StartDying();
        }
        
    }

    protected virtual void DeathExplosion()
    {
        ((MonsterSounds)gameObject.GetComponent(typeof(MonsterSounds))).OnExplode();
        Instantiate(deathExplosionPrefab, transform.position, transform.rotation);
        // The end zone appears 10 units above the monster, and the whole monster is then switched
        // off, which ends its updates.
        gameObject.collider.active = false;
        
        if (linkedEndZone != null)
        {
            linkedEndZone.SetActiveRecursively(true);
            linkedEndZone.transform.position = transform.position + new Vector3(0f, 10f, 0f);
        }
        
        gameObject.SetActiveRecursively(false);
    }

    protected virtual void StartDying()
    {
        // The state changes first so HandleDying starts timing from now. ChangeState has no
        // animation for DYING, so "Die" is played here.
        ChangeState(States.DYING);
        health = 0f;
        jointDrive.mode = JointDriveMode.Velocity;
        moveJoint.targetVelocity = Vector3.zero;
        
        PlayAnim("Die");
        
        KillAllGobos();
    }
    
    protected void Die()
    {
        if (state == States.DEAD)
        {
            return;
        }
        
        ChangeState(States.DEAD);
        
        KillAllGobos();
        DeathExplosion();
        
        Drawing.Clean(true);
        
        // Marks the boss kill and records the finish time before the achievement check.
        GameHandler.instance.score.bossKilled = true;
        GameHandler.instance.score.levelCompletionTime = GameHandler.instance.inGameTime;
        AchievementHelper.CheckForNewAchievements(false);
    }
        
    private void EnterStateStunned()
    {
        ChangeState(States.STUNNED);
        StopMovement();
    }

    protected void PlayAnim(string animName)
    {
        PlayAnim(animName, 1f);
    }

    protected void PlayAnim(string animName, float speed)
    {
        // Sets the clip's speed, then crossfades over 0.25 seconds if any clip is playing, or
        // starts it directly if none is.
        meshAnim[animName].speed = speed;
        
        if (meshAnim.isPlaying)
        {
            meshAnim.CrossFade(animName, 0.25f);
        }
        else
        {
            meshAnim.Play(animName);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // origPos is set in Start, so outside play mode this line is centered on its default
        // value.
        Gizmos.DrawLine(origPos - Vector3.right*maxHorizontalMovement, origPos + Vector3.right*maxHorizontalMovement);
    }
}
