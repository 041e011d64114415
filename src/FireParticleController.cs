/*
 * Sizes a two-layer fire effect from fireSize and keeps its flames moving. Start scales and places
 * the killer object and its box collider, and sets up the front and back emitters and color ramps.
 * It then starts a loop in which ChangeAnimatorForce gives both animators one shared random force
 * and passes its own name back to Tools.Invoke with a random value between 0.2 and activity.
 * Update hides ps1 and ps2 whenever time scale is zero.
 */
using UnityEngine;

public class FireParticleController : MonoBehaviour{

	ParticleAnimator frontAnimator;
	ParticleAnimator backAnimator;
	ParticleEmitter frontEmitter;
	ParticleEmitter backEmitter;
	public GameObject killer;
	private BoxCollider Bc;
	private Audio audioScript;
	public GameObject ps1;
	public GameObject ps2;
	
	public Color frontColor = Color.white;
	public Color backColor = Color.red;
	public float fireSize = 10.0f;
	public float maxForce = 50.0f;
	public float minForce = 10.0f;
	private float randomXForce = 15.0f;
	private float activity = 2.0f;
	private bool isStarted = false;

	// Use this for initialization
	void Start () {
		
		// Cut by 10% before any use. A value of 10 becomes 9, so killer is scaled to 2.79 in y and
		// placed at y 4. Front particles get size 9, energy 1.35 and emission 18, and back ones
		// get size 8.1 and energy 1.62.
		fireSize = fireSize*0.9f;
		
		audioScript = (Audio)GetComponent(typeof(Audio));
		
		Bc = (BoxCollider)killer.transform.GetComponent(typeof(BoxCollider));
		Bc.size = new Vector3(6,8,10);
		killer.transform.localScale = new Vector3(1,fireSize*0.31f,1);
		killer.transform.localPosition = new Vector3(0,fireSize-5,0);
		
		// Needs at least two child animators and two emitters; the first one found of each is
		// treated as the front layer.
		Component[] anims = GetComponentsInChildren(typeof(ParticleAnimator));
		frontAnimator = (ParticleAnimator)anims[0];
		backAnimator = (ParticleAnimator)anims[1];
		
		Component[] emitters = GetComponentsInChildren(typeof(ParticleEmitter));
		frontEmitter = (ParticleEmitter)emitters[0];
		backEmitter = (ParticleEmitter)emitters[1];
		
		frontEmitter.minSize = fireSize;
		frontEmitter.maxSize = fireSize;
		backEmitter.minSize = fireSize-fireSize*0.1f;
		backEmitter.maxSize = fireSize-fireSize*0.1f;
		
		frontEmitter.minEnergy = fireSize*0.15f;
		frontEmitter.maxEnergy = fireSize*0.15f;
		backEmitter.minEnergy = fireSize*0.18f;
		backEmitter.maxEnergy = fireSize*0.18f;
		frontEmitter.minEmission = fireSize*2;
		frontEmitter.maxEmission = fireSize*2;
		backEmitter.minEmission = fireSize*2;
		backEmitter.maxEmission = fireSize*2;
		
		Color[] frontColors = new Color[5];
		Color[] backColors = new Color[5];
		// Front keys 0 and 1 keep the default zeroed Color.
		for(int i = 0;i< frontColors.Length;i++){
			if(i>1){
				frontColors[i] = frontColor;
			}
			backColors[i] = backColor;
		}
		frontAnimator.colorAnimation = frontColors;
		backAnimator.colorAnimation = backColors;

		Tools.Invoke("ChangeAnimatorForce",Random.Range(0.2f,activity),this.gameObject);
		isStarted = true;
	}
	
	/// <summary>
	/// audioScript is still null on the first enable, which comes before Start, so only later
	/// enables play the sound and restart the force loop here.
	/// </summary>
	void OnEnable(){
		if(audioScript == null){
			return;
		} 
		audioScript.PlaySound();
		Tools.Invoke("ChangeAnimatorForce",Random.Range(0.2f,activity),this.gameObject);
	}
	
	public void ChangeAnimatorForce(){
		Vector3 tempForce = new Vector3(Random.Range(-randomXForce,randomXForce),Random.Range(minForce,maxForce),0);
		frontAnimator.force = tempForce;
		backAnimator.force = tempForce;
		Tools.Invoke("ChangeAnimatorForce",Random.Range(0.2f,activity),this.gameObject);
	}
	
	// Update is called once per frame
	void Update (){
		if(Time.timeScale == 0){
			ps1.active = false;
			ps2.active = false;
		}else{
			ps1.active = true;
			ps2.active = true;
		}
	}
}
