/*
 * TheMonster variant that falls, lifts off and flies away when killed. StartDying enters DYING and
 * queues the fly-away animations. HandleDying times the sound, the launch particles and the call
 * to Die. DeathExplosion turns on the death objects and switches to flying. While flying,
 * FixedUpdate pushes the body up each step and deactivates it after 10 seconds; outside DEAD and
 * DYING it keeps the death-only objects switched off.
 */
using UnityEngine;

public class FlyingMonster : TheMonster
{
    private bool flyAwaySndPlaying;
    public AudioClip flyAwaySound;
    public GameObject[] disableOnDeathObjects;
    public GameObject[] enableOnDeathObjects;
    public GameObject[] popInOnDeathObjects;
    public GameObject popInPuff;
    float flyStartTime;
    public Vector3 flyForce = new Vector3(0, 15, 0);
    bool isFlying;
    public ParticleEmitter jetParticles;
    public ParticleEmitter launchParticles;


    protected override void Start () 
    {
		base.Start();
    }
	
	
    protected override void DeathExplosion()
    {
        for(int i = 0; i < popInOnDeathObjects.Length; i++){
            Instantiate(popInPuff, popInOnDeathObjects[i].transform.position, popInOnDeathObjects[i].transform.rotation);
            popInOnDeathObjects[i].SetActiveRecursively(true);
        }

        for (int i = 0; i < enableOnDeathObjects.Length; i++) {
            enableOnDeathObjects[i].SetActiveRecursively(true);
        }
        ChangeToFlying();
		
    }

    protected override void OnChangeStateDying()
    {
        for (int i = 0; i < disableOnDeathObjects.Length; i++)
        {
            disableOnDeathObjects[i].SetActiveRecursively(false);
        }
    }

    protected override void HandleDying()
    {
        if (stateStartTime + dieTime + explodeTime < Time.time)
        {
            Die();
        }
        // The fly-away sound plays once, halfway through dieTime. Launch particles start at
        // dieTime, and Die follows explodeTime later.
        if (!flyAwaySndPlaying && stateStartTime + dieTime * 0.5f < Time.time) {
            Tools.PlaySoundEffectAt(flyAwaySound, transform.position);
            flyAwaySndPlaying = true;
        }
        if (stateStartTime + dieTime < Time.time && launchParticles != null) {
            launchParticles.emit = true;
        }
    }

    protected override void StartDying()
    {
        ChangeState(States.DYING);
        health = 0;
        jointDrive.mode = JointDriveMode.Velocity;
        // Small upward target velocity while the fall animation plays.
        moveJoint.targetVelocity = Vector3.up * 0.5f;
        PlayAnim("Fall and fly away");
        meshAnim.PlayQueued("Fly away loop");
        RespawnInk();
        KillAllGobos();
        
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Outside DEAD and DYING, the pop-in and death-only objects are forced off each step, so
        // they only show after DeathExplosion.
        if (state != States.DEAD && state != States.DYING) {
            for (int i = 0; i < popInOnDeathObjects.Length; i++) {
                if (popInOnDeathObjects[i].active) {
                    popInOnDeathObjects[i].SetActiveRecursively(false);
                }
            }
            for (int i = 0; i < enableOnDeathObjects.Length; i++) {
                if (enableOnDeathObjects[i].active) {
                    enableOnDeathObjects[i].SetActiveRecursively(false);
                }
            }
        }
        if (isFlying) {
            HandleFlying();
        }
    }

    void HandleFlying()
    {
        // A force scaled by mass gives a constant acceleration of flyForce, 15 upward by default.
        // The object is deactivated 10 s after lift-off.
        rigidbody.AddForce(flyForce * rigidbody.mass);
        if (jetParticles != null) {
            jetParticles.emit = true;
        }
        if (launchParticles != null) {
            launchParticles.emit = false;

        }
        if (Time.time > 10 + flyStartTime) {
            gameObject.SetActiveRecursively(false);
        }
    }

    void ChangeToFlying()
    {
        // A trigger collider produces no collisions, so the flying body passes through the level.
        collider.isTrigger = true;
        flyStartTime = Time.time;
        isFlying = true;
    }
}
