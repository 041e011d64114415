/*
 * Plays the monster's sound effects according to its state and swaps the looper's music. On each
 * unpaused frame, Update stops the loops when TheMonster's state changes, then runs the handler
 * for the current state. Most handlers act only on the first frame of a state, because prevState
 * is updated after the switch. While paused, looping sources that were playing are paused and
 * remembered, then played again on the first unpaused frame. Death chains the die sound, the
 * explode sound and a separate boom object, and stops the Metronom's music.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSounds : MonoBehaviour {
	// Manages soundeffects for monster.
	// Checks the state of the monster and plays corresponding sound.
	
	public AudioClip suckingSoundStart;
	public AudioClip suckingSound;
	public AudioClip walkingSound;
	public AudioClip shootSound;
	public AudioClip shootSoundStop;
	public AudioClip stunnedSound;
	public AudioClip summonSound;
	public AudioClip dieSound;
	public AudioClip startLaughSound;
	public AudioClip idleSound;
	public AudioClip deathExplodeSound;
	public AudioClip deathExplodeBoomSound;
	public AudioClip stressMusicLoop;
	public AudioClip normalMusic;
	public AudioClip[] monsterHitSounds = new AudioClip[4];
	public AudioClip[] monsterSoftHit = new AudioClip[4];
	// Updatemanager for monster
	TheMonster monster;
	/// <summary>
	/// State seen on the previous frame; comparing it with monster.state marks the first frame of a
	/// new state.
	/// </summary>
	TheMonster.States prevState;
	/// <summary>
	/// Lets the start laugh play only on the first walk that follows IDLE.
	/// </summary>
	bool firstPlay = true;
	MusicLooperWii mlw;

	// Preloads for faster access when sound is wanted.
	AudioSource walkSoundHolder;
	AudioSource shootSoundHolder;
	AudioSource shootSoundStopHolder;
	AudioSource suckSoundHolder;
	AudioSource monsterHitSoundHolder;
	AudioSource spawnattackSoundHolder;
	AudioSource deathSoundHolder;
	AudioSource monsterSoftHitHolder;
	AudioSource idleSoundHolder;
	AudioSource startLaughSoundHolder;
	bool wasShooting = false;
	List<AudioSource> pausedSounds = new List<AudioSource>();
	bool playWalkSound = false;
	Metronom metronom;
	int measure;
	int prevMeasure;

	void Start () {
		// Needs scene objects named soundController and soundLooper.
		metronom = (Metronom) GameObject.Find("soundController").GetComponent(typeof(Metronom));
		GameObject mlwGO = GameObject.Find("soundLooper");
		mlw = (MusicLooperWii) mlwGO.GetComponent(typeof(MusicLooperWii));
		
		// Each sound gets its own AudioSource on this object, so several can overlap.
		walkSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		walkSoundHolder.loop = true;
		walkSoundHolder.clip = walkingSound;
		walkSoundHolder.playOnAwake = false;
		
		suckSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		suckSoundHolder.playOnAwake = false;
		suckSoundHolder.loop = true;
		
		shootSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		shootSoundHolder.playOnAwake = false;
		shootSoundHolder.clip = shootSound;
		
		shootSoundStopHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		shootSoundStopHolder.playOnAwake = false;
		shootSoundStopHolder.clip = shootSoundStop;
		
		monsterHitSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		monsterHitSoundHolder.playOnAwake = false;
		monsterHitSoundHolder.clip = stunnedSound;
		monsterHitSoundHolder.loop = false;
		
		spawnattackSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		spawnattackSoundHolder.playOnAwake = false;
		spawnattackSoundHolder.clip = summonSound;
		spawnattackSoundHolder.loop = false;
		
		deathSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		deathSoundHolder.playOnAwake = false;
		deathSoundHolder.clip = dieSound;
		deathSoundHolder.loop = false;
		
		monsterSoftHitHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		monsterSoftHitHolder.playOnAwake = false;
		// Starts with the first soft hit; SoftHit swaps in a random one each time it plays.
		monsterSoftHitHolder.clip = monsterSoftHit[0];
		monsterSoftHitHolder.loop = false;
		
		idleSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		idleSoundHolder.playOnAwake = false;
		idleSoundHolder.clip = idleSound;
		idleSoundHolder.loop = true;
		
		startLaughSoundHolder = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		startLaughSoundHolder.playOnAwake = false;
		startLaughSoundHolder.clip = startLaughSound;
		startLaughSoundHolder.loop = false;
		
		monster = (TheMonster)GetComponent(typeof(TheMonster));
	}
	
	void Update() {
		if(Time.timeScale == 0){
			PauseSounds();
			return;
		}
		// What PauseSounds paused goes on where it stopped.
		foreach(AudioSource paused in pausedSounds) {
			paused.Play();
		}
		pausedSounds.Clear();
		// Runs before the switch so the new state's handler starts from stopped loops; ResetAll
		// also plays the shoot-stop sound when the monster leaves a shooting state.
		if(prevState != monster.state){
			ResetAll();
		}
		switch(monster.state)
		{
			case TheMonster.States.BURBING:
				OnShooting();
			break;
			case TheMonster.States.WALKING:
				OnWalkcycle();
			break;
			case TheMonster.States.VACUM_DRAWING:
				OnSucking();
			break;
			case  TheMonster.States.STUNNED:
				OnStunned();
			break;
			case TheMonster.States.SPAWN_ATTACK:
				OnSpawnAttack();
			break;
			case TheMonster.States.DYING:
				OnDeath();
			break;
			case TheMonster.States.DEAD:
			break;
			case TheMonster.States.IDLE:
				OnIdle();
			break;
		}
		// Updated after the handlers, which rely on the old value to detect entry into a state.
		prevState = monster.state;
		
		StressMusic();
	}
	// Checks and pitches the loops when monster gets close to its destruction.
	void StressMusic() {
		if(monster.almostDead) {
			mlw.tempMusicLoop = stressMusicLoop;
		}
		else {
			// In IDLE without almostDead, the current tempMusicLoop is left as it is.
			if(monster.state != TheMonster.States.IDLE ) {
				mlw.tempMusicLoop = normalMusic;
			}
		}
	}
	
	// Puases sounds while game is paused, and keeps those that were playing.
	void PauseSounds(){
		// Only these three sources are tracked; other sources are not paused here.
		foreach(AudioSource source in new AudioSource[] { suckSoundHolder, walkSoundHolder, shootSoundHolder }) {
			if(source.isPlaying) {
				pausedSounds.Add(source);
			}
		}
		suckSoundHolder.Pause();
		walkSoundHolder.Pause();
		shootSoundHolder.Pause();
	}
	// Resets the sounds when game starts or restarts.
	void ResetAll() {
		deathSoundHolder.Stop();
		suckSoundHolder.Stop();
		walkSoundHolder.Stop();
		shootSoundHolder.Stop();
		idleSoundHolder.Stop();
		if(wasShooting) {
			shootSoundStopHolder.Play();
			wasShooting = false;
		}
	}
	
	// different sounds depending on state of monster. Playes small variations actually.
	void OnIdle() {
		if(!idleSoundHolder.isPlaying) {
			idleSoundHolder.Play();
		}
	}
	public void SoftHit() {
		if(!monsterSoftHitHolder.isPlaying) {
			// Random.Range with ints excludes the upper bound, so the index runs 0 to Length-1,
			// which is 0 to 3 for the default four clips; a hit arriving while one plays is
			// dropped.
			monsterSoftHitHolder.clip = monsterSoftHit[Random.Range(0,monsterSoftHit.Length)];
			monsterSoftHitHolder.Play();
		}
	}
	void OnSpawnAttack() {
		if(prevState != monster.state && !spawnattackSoundHolder.isPlaying) {
			spawnattackSoundHolder.Play();
		} 
	}
	void OnStunned() {
		if(prevState != monster.state && !monsterHitSoundHolder.isPlaying) {
			// Picks one of monsterHitSounds at random on entry to STUNNED, unless one is still
			// playing.
			monsterHitSoundHolder.clip = monsterHitSounds[Random.Range(0,monsterHitSounds.Length)];
			monsterHitSoundHolder.Play();
		}
	}
	void OnDeath() {
		if(prevState != monster.state) {
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0, 1);
			deathSoundHolder.clip = dieSound;
			if(!deathSoundHolder.isPlaying) {
				deathSoundHolder.Play();
				// StartExplodeSound is requested by name, to run once the die clip's length has
				// passed.
				Tools.Invoke("StartExplodeSound", dieSound.length, gameObject);
			}
		}
	}
	public void StartExplodeSound() {
		// Stopping first makes the isPlaying check pass, so the explode clip starts here.
		deathSoundHolder.Stop();
		deathSoundHolder.clip = deathExplodeSound;
		if(!deathSoundHolder.isPlaying){
			deathSoundHolder.Play();
		}
	}
	// Monster death Boom animation event happens when explosion appears. Just plays temp sounds atm.
	public void OnExplode() {
		deathSoundHolder.Stop();
		// The boom gets its own GameObject at the monster's position, so it is not tied to this
		// object's sources.
		GameObject boomSound = new GameObject("monsterexplode");			
		boomSound.transform.position = this.transform.position;	
		AudioSource boomSource = (AudioSource) boomSound.AddComponent(typeof(AudioSource));
		boomSource.clip = deathExplodeBoomSound;			
		boomSource.loop = false;				
		boomSource.Play();
		// Clearing musicPlay halts Metronom's Update-driven ticking, which also stops the
		// MaxSounds ticks it drives.
		metronom.musicPlay = false;
	}
	// If monster is walking a little delay to sync with the music. But wont be immidiate with flute intro.
	void OnWalkcycle() {
		measure = Metronom.getInstance().measure;
		if(prevState == TheMonster.States.IDLE && firstPlay) {
			if(!startLaughSoundHolder.isPlaying) {
				startLaughSoundHolder.Play();
			}
			firstPlay = false;
		}
		if(!startLaughSoundHolder.isPlaying) {
			playWalkSound = true;
		}
		// The walk loop waits until the laugh has finished. It then starts only on a frame where
		// Metronom's measure changed since the last frame, that is at a measure boundary, from a
		// random offset in the clip.
		if(playWalkSound && !walkSoundHolder.isPlaying && measure != prevMeasure) {
			walkSoundHolder.time = Random.Range(0f, walkingSound.length);
			walkSoundHolder.Play();
		}
		prevMeasure = Metronom.getInstance().measure;

	}
	// Is shooting if it's the state Tick is the event which signal BURBING sound and stop shootsound.
	void OnShooting() {
		if(prevState != monster.state) {
			if(!shootSoundHolder.isPlaying) {
				shootSoundHolder.Play();
			}
			// Marks the state so ResetAll plays the shoot-stop sound when the monster leaves it.
			wasShooting = true;
		}
	}
	// Sucks.
	void OnSucking() {
		// Acts only on entry; the looping source ends up with suckingSound as its clip.
		if(prevState != monster.state) {
			suckSoundHolder.clip = suckingSoundStart;
			if(!suckSoundHolder.isPlaying) {
				suckSoundHolder.Play();
			}
			suckSoundHolder.clip = suckingSound;
			if(!suckSoundHolder.isPlaying) {
				suckSoundHolder.Play();
			}
		}
	}
}
