using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The boss (J16): the last level's monster, placed into the blank level as its inspector holds
	/// it, hurt by drawings dropped on it.
	/// </summary>
	public class BossTests
	{
		/// <summary>
		/// The monster standing on the floor at x, 20 high, with its mesh, sprite sheet, sounds and the
		/// health bar under the camera.
		/// </summary>
		static TheMonster Boss(float x, float startHealth)
		{
			return Boss<TheMonster>(x, startHealth);
		}

		static T Boss<T>(float x, float startHealth) where T : TheMonster
		{
			GameObject go = new GameObject("TheMonster");
			go.layer = LayerMask.NameToLayer("Enemies");
			go.transform.position = new Vector3(x, 10, 0);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.mass = 100;
			body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			go.AddComponent<BoxCollider>().size = new Vector3(10, 20, 10);
			go.AddComponent<ConfigurableJoint>();

			GameObject mesh = Level.Child("monsterMesh", go);
			Animation anim = Level.Animation(mesh, mesh.name, "Laugh", "run", "turn", "hit", "hit to dizzy", "Dizzy", "Dizzy to Call of Doom", "Call of Doom", "Go to suck", "Suck/Shoot cycle", "Die", "Flying", "Fall and fly away", "Fly away loop");
			GameObject sheet = Level.Child("monsterSheet", go);
			Level.Renders(sheet, 3);
			GameObject pause = Level.Child("monsterPause", go);
			Level.Renders(pause, 1);
			pause.AddComponent<ChangePauseDirMonster>();

			GameObject bar = new GameObject("MonsterHealthBar");
			bar.transform.position = new Vector3(0, 40, 50);
			Level.Renders(bar, 1);
			Level.Renders(Level.Child("fill", bar), 1);
			Level.Renders(Level.Child("frame", bar), 1);
			Level.Renders(Level.Child("skull", bar), 1);
			bar.AddComponent<MonsterHealthBarScript>();

			GameObject explosion = Level.Asset("MonsterDeathExplosion");
			MonsterDeathExplosion parts = explosion.AddComponent<MonsterDeathExplosion>();
			parts.exp1 = Level.Emitter(Level.Child("exp1", explosion));
			parts.exp2 = Level.Emitter(Level.Child("exp2", explosion));
			parts.exp3 = Level.Emitter(Level.Child("exp3", explosion));
			parts.waitTime2 = 0.3f;
			parts.waitTime3 = 0.6f;

			MonsterSounds sounds = go.AddComponent<MonsterSounds>();
			sounds.walkingSound = Level.Clip("monsterWalk");
			sounds.dieSound = Level.Clip("monsterDie");
			sounds.deathExplodeSound = Level.Clip("monsterExplode");
			sounds.deathExplodeBoomSound = Level.Clip("monsterBoom");
			sounds.stressMusicLoop = Level.Clip("stressLoop");
			sounds.normalMusic = Level.Clip("bossLoop");
			for (int i = 0; i < 4; i++)
			{
				sounds.monsterHitSounds[i] = Level.Clip("monsterHit" + i);
				sounds.monsterSoftHit[i] = Level.Clip("monsterSoftHit" + i);
			}

			T monster = go.AddComponent<T>();
			monster.meshAnimHolder = mesh.transform;
			monster.meshAnim = anim;
			monster.burbParticles = Level.Emitter(Level.Asset("burbParticles"));
			monster.deathExplosionPrefab = explosion;
			monster.healthBar = bar;
			monster.linkedEndZone = GameObject.Find("EndTrigger");
			monster.startHealth = startHealth;
			monster.hurtImpulseMin = 100;
			monster.stunnedTime = 1;
			monster.laughingTime = 1;
			monster.dieTime = 1;
			monster.explodeTime = 0.5f;
			monster.linkedSpawners = new ObjectSpawner[0];
			monster.vacuumForce = 50;
			monster.vacuumStartupTime = 0.5f;
			monster.vacuumTimeBeforeDestroy = 2;
			monster.vacuumDestroyDistance = 5;
			monster.vacuumRandomForce = 5;
			sheet.AddComponent<MonsterAnimation>();
			return monster;
		}

		/// <summary>
		/// The gobo spawner the monster summons from when it comes to after a stun.
		/// </summary>
		static ObjectSpawner Spawner(float x)
		{
			GameObject go = new GameObject("GoboSpawner");
			go.transform.position = new Vector3(x, 10, 0);
			ObjectSpawner spawner = go.AddComponent<ObjectSpawner>();
			spawner.spawnObject = Level.Asset("Gobo");
			return spawner;
		}

		[Fact]
		public void DrawingsDroppedOnTheBossHurtItUntilItDiesAndOpensTheEndZone()
		{
			using (Run run = new Run())
			{
				Level.Start(run, 58);
				Assert.Equal(59, Application.loadedLevel);
				TheMonster monster = Boss(60, 15000);
				monster.spawnAttackTime = 0.5f;
				ObjectSpawner spawner = Spawner(80);
				GameObject endZone = GameObject.Find("EndTrigger");
				run.Do("press Space", "wait 30");
				Assert.Equal(TheMonster.States.WALKING, monster.state);
				Assert.False(endZone.active);
				Transform fill = monster.healthBar.transform.GetChild(0);
				Assert.Same(GameHandler.instance.penCam.transform, monster.healthBar.transform.parent);
				Assert.Equal(1f, fill.localScale.x, 2);

				// A bar dropped from 20 above it: the hit takes mass times speed off its health and
				// stuns it, the pen is emptied and the bar falls to what is left.
				Level.Draw(run, 50, 40, 55, 40, 60, 40, 65, 40, 70, 40);
				string log = run.Do("wait 45");
				Assert.Contains("HIT BY INK", log);
				Assert.Equal(TheMonster.States.STUNNED, monster.state);
				Assert.Empty(Drawing.drawings);
				Pen pen = GameHandler.instance.penScript;
				Assert.Equal(pen.inkCapacity, pen.inkUsed);
				float health = monster.health;
				Assert.InRange(health, 1f, 14000f);
				run.Do("wait 45");
				Assert.Equal(health / 15000f, fill.localScale.x, 2);

				// Out of the stun it summons a gobo and walks again.
				run.Do("wait 60");
				Assert.Equal(TheMonster.States.WALKING, monster.state);
				Assert.Equal(1, spawner.numSpawned);

				// Max takes the ink pickup; the next drop kills it: it dies, explodes and the end
				// zone appears above it.
				run.Do("hold D", "wait 80", "release D", "wait 20");
				Level.Draw(run, 50, 40, 55, 40, 60, 40, 65, 40, 70, 40);
				run.Do("wait 45");
				Assert.Equal(TheMonster.States.DYING, monster.state);
				Assert.Equal(0f, monster.health);
				Assert.Equal(0, spawner.numSpawned);
				Assert.False(GameHandler.instance.score.bossKilled);
				run.Do("wait 90");
				Assert.Equal(TheMonster.States.DEAD, monster.state);
				Assert.True(GameHandler.instance.score.bossKilled);
				Assert.False(monster.gameObject.active);
				Assert.True(endZone.active);
				Assert.Equal(monster.transform.position + new Vector3(0, 10, 0), endZone.transform.position);
				Assert.False(Metronom.getInstance().musicPlay);
				// The sprite sheet shows the last dying frame, on the third sheet.
				Renderer sheet = monster.transform.FindChild("monsterSheet").renderer;
				Assert.Equal(new float[] { 0, 0, 1 }, System.Array.ConvertAll(sheet.materials, m => m.color.a));
				Assert.DoesNotContain("Error:", run.log.ToString());
			}
		}

		static void DropBar(Run run)
		{
			Level.Draw(run, 50, 40, 55, 40, 60, 40, 65, 40, 70, 40);
			run.Do("wait 45");
		}

		[Fact]
		public void ADropTooSoftToHurtIsSuckedIn()
		{
			using (Run run = new Run())
			{
				Level.Start(run, 58);
				TheMonster monster = Boss(60, 15000);
				monster.hurtImpulseMin = 20000;
				run.Do("press Space", "wait 30");
				Level.Draw(run, 50, 40, 55, 40, 60, 40, 65, 40, 70, 40);
				Drawing drawing = Drawing.drawings[0];
				// Landed on it, the drawing has stopped: too slow to hurt, it is sucked in.
				string log = run.Do("wait 45");
				Assert.Contains("FROM WALKING TO VACUM_DRAWING", log);
				Assert.Equal(15000f, monster.health);
				run.Do("wait 150");
				Assert.True(drawing == null);
				Assert.Equal(TheMonster.States.WALKING, monster.state);
				Assert.Equal(15000f, monster.health);
			}
		}

		// While it sucks at a drawing, its sucking sound stops with the game paused and goes on after.
		[Fact]
		public void TheBossSuckingSoundPausesWithTheGame()
		{
			using (Run run = new Run())
			{
				Level.Start(run, 58);
				TheMonster monster = Boss(60, 15000);
				monster.vacuumStartupTime = 100;
				MonsterSounds sounds = monster.GetComponent<MonsterSounds>();
				sounds.suckingSound = Level.Clip("monsterSuck");
				run.Do("press Space", "wait 30");
				Level.Draw(run, 44, 1.2f, 47, 1.2f, 50, 1.2f);
				Level.Until(run, () => monster.state == TheMonster.States.VACUM_DRAWING, 30);
				run.Do("wait 2");
				MusicTests.PausesWithTheGame(run, System.Array.Find(monster.GetComponents<AudioSource>(), a => a.clip == sounds.suckingSound));
			}
		}

		// Stunned while it sucks at a drawing (the full marker keeps drawings on a hit), it faces a
		// drawing touching its back, which is then erased: after its next turn, to face Max, it goes
		// back to the drawing it was sucking at.
		[Fact]
		public void AfterATurnTheStunnedBossGoesBackToTheDrawingItWasSuckingAt()
		{
			using (Run run = new Run())
			{
				Level.Start(run, 58);
				TheMonster monster = Boss(60, 15000);
				monster.vacuumStartupTime = 100;
				monster.chaseMax = true;
				Spawner(80);
				SettingsHandler.fullMarker = true;
				run.Do("press Space", "wait 30");
				Drawing drawing = Level.Draw(run, 44, 1.2f, 47, 1.2f, 50, 1.2f);
				Level.Until(run, () => monster.state == TheMonster.States.VACUM_DRAWING, 30);
				DropBar(run);
				Assert.Equal(TheMonster.States.STUNNED, monster.state);
				Level.Draw(run, 66, 1.2f, 70, 1.2f, 74, 1.2f);
				run.Do(Level.Mouse(70, 1), "click right");
				Assert.Equal(1, monster.dir);
				Level.Until(run, () => monster.state == TheMonster.States.TURNING, 300);
				Level.Until(run, () => monster.state == TheMonster.States.VACUM_DRAWING, 120);
				Assert.Equal(-1, monster.dir);
				Assert.Equal(new[] { drawing }, Drawing.drawings);
			}
		}

		[Fact]
		public void TheFlyingBossBeatenShowsItsDeathObjectsAndFliesOff()
		{
			using (Run run = new Run())
			{
				Level.Start(run, 58);
				FlyingMonster monster = Boss<FlyingMonster>(60, 1000);
				GameObject cage = new GameObject("cage");
				GameObject wings = new GameObject("wings");
				monster.disableOnDeathObjects = new GameObject[] { cage };
				monster.enableOnDeathObjects = new GameObject[] { wings };
				monster.popInOnDeathObjects = new GameObject[0];
				monster.flyAwaySound = Level.Clip("flyAway");
				monster.flyForce = new Vector3(0, 200, 0);
				run.Do("press Space", "wait 30");
				Assert.False(wings.active);
				DropBar(run);
				Assert.Equal(TheMonster.States.DYING, monster.state);
				Assert.False(cage.active);
				run.Do("wait 90");
				Assert.Equal(TheMonster.States.DEAD, monster.state);
				Assert.True(GameHandler.instance.score.bossKilled);
				Assert.True(wings.active);
				Assert.True(monster.collider.isTrigger);
				float y = monster.transform.position.y;
				run.Do("wait 60");
				Assert.True(monster.transform.position.y > y + 5f);
				run.Do("wait 600");
				Assert.False(monster.gameObject.active);
			}
		}

		/// <summary>
		/// The dummy monster of the earlier levels: it waits for Max at its trigger, kicks the
		/// football, runs off and puffs away; Max heading the ball back turns it into its reward.
		/// </summary>
		[Fact]
		public void TheDummyKicksTheFootballWhenMaxComesAndRunsOffAndTheBallMaxHitsBecomesItsReward()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject reward = new GameObject("reward");
				reward.AddComponent<Rigidbody>().isKinematic = true;
				GameObject ball = new GameObject("football");
				ball.transform.position = new Vector3(35, 3, 0);
				ball.transform.localScale = new Vector3(4, 4, 4);
				ball.AddComponent<SphereCollider>();
				ball.AddComponent<Rigidbody>();
				MonsterFootball football = ball.AddComponent<MonsterFootball>();
				football.rewardObject = reward;
				football.ballVelocity = new Vector3(-40, 0, 0);

				GameObject go = new GameObject("MonsterDummy");
				go.layer = LayerMask.NameToLayer("Enemies");
				go.transform.position = new Vector3(45, 10, 0);
				go.AddComponent<BoxCollider>().size = new Vector3(10, 20, 10);
				Rigidbody body = go.AddComponent<Rigidbody>();
				body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
				go.AddComponent<ConfigurableJoint>();
				go.AddComponent<AudioSource>();
				go.AddComponent<Audio>();
				GameObject mesh = Level.Child("dummyMesh", go);
				GameObject trigger = Level.Child("dummyTrigger", go);
				trigger.layer = LayerMask.NameToLayer("Triggers");
				trigger.transform.localPosition = new Vector3(-25, -5, 0);
				BoxCollider area = trigger.AddComponent<BoxCollider>();
				area.size = new Vector3(10, 20, 20);
				area.isTrigger = true;
				trigger.AddComponent<MonsterTrigger>();
				MonsterDummyScript dummy = go.AddComponent<MonsterDummyScript>();
				dummy.meshAnimHolder = mesh.transform;
				dummy.meshAnim = Level.Animation(mesh, mesh.name, "Laugh", "run", "Kick", "Load Cannon");
				dummy.puffParticlesPrefab = Level.Asset("puff");
				dummy.football = ball;
				dummy.thingToKick = Level.Box("crate", 80, 60, new Vector3(4, 4, 4), true);
				dummy.kickVelocity = new Vector3(0, 30, 0);
				dummy.actionState = MonsterDummyScript.States.KICK;
				dummy.actionDir = -1;
				dummy.runDir = 1;
				dummy.moveSpeed = 30;
				dummy.animationTime = 2;
				dummy.beforeActionIdleTime = 1;
				dummy.afterActionIdleTime = 1;
				dummy.fleeTime = 1;
				for (int i = 0; i < 4; i++)
				{
					dummy.monsterLaughSounds[i] = Level.Clip("monsterLaugh" + i);
				}
				GameObject sheet = Level.Child("dummySheet", go);
				Level.Renders(sheet, 3);
				sheet.AddComponent<MonsterDummyAnimation>();
				GameObject pause = Level.Child("dummyPause", go);
				Level.Renders(pause, 1);
				pause.AddComponent<ChangePauseDirMonsterDummy>();

				run.Do("press Space", "wait 30");
				Assert.Equal(MonsterDummyScript.States.READY_FOR_TRIGGER, dummy.state);
				Assert.False(reward.active);
				run.Do("hold D", "wait 30", "release D", "wait 10");
				Assert.Equal(MonsterDummyScript.States.IDLE, dummy.state);
				// Its laugh, a sound that plays once, is heard.
				Assert.StartsWith("monsterLaugh", go.audio.clip.name);
				Assert.True(go.audio.isPlaying);
				run.Do("wait 60");
				Assert.Equal(MonsterDummyScript.States.KICK, dummy.state);
				// Half way through its kick the ball flies at Max (rolling on the floor as fast as
				// its spin allows); touching him it turns into the reward half a second later.
				run.Do("wait 60");
				Assert.True(ball.rigidbody.velocity.x < -10, "ball at " + ball.rigidbody.velocity);
				// The crate is kicked up once, then gravity turns it back.
				Rigidbody crate = dummy.thingToKick.rigidbody;
				Assert.True(crate.velocity.y < 20 && crate.position.y > 3, "crate at " + crate.position + " " + crate.velocity);
				Assert.False(reward.active);
				run.Do("wait 150");
				Assert.True(ball == null);
				Assert.True(reward.active);
				Assert.Equal(MonsterDummyScript.States.RUN_RIGHT, dummy.state);
				Assert.Equal(new Vector3(30, 0, 0), go.GetComponent<ConfigurableJoint>().targetVelocity);
				run.Do("wait 60");
				Assert.True(dummy == null);
				Assert.NotNull(GameObject.Find("puff(Clone)"));
				Assert.DoesNotContain("Error:", run.log.ToString());
			}
		}
	}
}
