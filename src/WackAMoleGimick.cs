/*
 * Runs a whack-a-mole mini-game. Start collects each mole's Mole component and schedules PopUp.
 * PopUp wakes random moles and reschedules itself until four hits land. Moles report back through
 * MoleHit and MoleMissed, which keep the count of awake moles. The fourth hit reveals the reward
 * pickup at an offset from this object.
 */
using UnityEngine;

public class WackAMoleGimick : MonoBehaviour {
	public GameObject[] moles;
	public GameObject rewardPickup;

	public int numberOfMoles = 4;
	public int maxMolesAwake = 2;
	public Vector3 spawnVelocity = Vector3.zero;
	public float popupTime = 1f;
	public Vector3 pickUpPos = new Vector3 (0, 0, 0);
	private Mole[] moleScript;
	private bool spawned;
	private int hits;
	private int molesAwake;
	private Mole script;
	
	public AudioClip[] sndClips = new AudioClip[4];
	
	private bool started;
	
	void Start () 
	{
		Tools.DeActivateObjectAndChildren(rewardPickup);
		moleScript = new Mole[numberOfMoles];
		for(int i = 0;i<numberOfMoles;i++)
		{
			moleScript[i] = moles[i].GetComponent(typeof(Mole)) as Mole;
		}
		Tools.Invoke("PopUp", 1.0f,gameObject);
		started = true;
	}
	
	void Update () 
	{
	}
	
	 /// <summary>
	 /// On re-enable before the game is won, the pop-up cycle restarts and every mole is moved 4
	 /// units below its start height and marked inactive.
	 /// </summary>
	 void OnEnable() 
	 {
	 	if(!started) return;
	 	Debug.Log("OnEnable activated");
	 	if(hits < 4 && ! spawned)
		 {
			Tools.Invoke("PopUp", 1.0f,gameObject);
             for(int i = 0;i<moleScript.Length;i++)
             {
             	if(moleScript[i] != null)
             	{
             		moleScript[i].transform.position = new Vector3(moleScript[i].transform.position.x, moleScript[i].startPosition - 4f, 0);
	             	moleScript[i].waitingForDeactivation = false;
	             	moleScript[i].imActive = false;
             	}
             }
    	}
	 }

	void OnDrawGizmos()
	{
    	Gizmos.DrawIcon(transform.position + pickUpPos, "Plus Icon.tif");
    }
    	
	public void PopUp()
	{
		// The bound is maxMolesAwake+1, so with the default of 2 a mole can still wake while 2 are
		// up, allowing 3 at once.
		if(molesAwake < maxMolesAwake+1 && !spawned)
		{	
			int mole;
			do
			{
				mole = UnityEngine.Random.Range(0, numberOfMoles);
			}
			while(moleScript[mole] == null);
			if(! moleScript[mole].imActive)
			{
				moleScript[mole].ActivateMe();
				molesAwake++;
			}
		}
		// The jitter lies in -0.5 to 0.5, so with popupTime 1 the next pop-up comes 0.5 to 1.5
		// seconds later.
		float jitter = UnityEngine.Random.Range(0f, 1f) - 0.5f;
		if(hits < 4 && !spawned)
		{
			Tools.Invoke("PopUp", popupTime + jitter, gameObject);
		}
	}
	
	public void MoleHit()
	{
		// The hit count selects the clip, so each of the four hits plays its own sound.
		audio.clip = sndClips[hits];
		audio.Play();
		hits++;
		molesAwake--;
		if(hits > 3 && !spawned)
		{
			spawned = true;
			Tools.ActivateObjectAndChildren(rewardPickup);
			rewardPickup.transform.position = transform.position + pickUpPos;
			rewardPickup.rigidbody.velocity = spawnVelocity;
		}
	}
	
	public void MoleMissed()
	{
		if(molesAwake > 0) molesAwake--;
	}
}
