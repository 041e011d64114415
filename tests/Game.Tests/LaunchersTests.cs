using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LaunchersTests
	{
		// Boots to the menu, starts level 1 with the calls the level selection makes, runs frames
		// until the level shows its HUD and presses Space to start play.
		static Run Level()
		{
			Run run = new Run();
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 60");
			foreach (MenuScreen screen in MenuHandler.instance.GetComponents<MenuScreen>())
			{
				screen.Exit();
			}
			MenuHandler.instance.HideBackButton();
			LoadHandler.GetInstance().StartLevel(1);
			MenuHandler.instance.state = MenuHandler.MenuStates.LOADSCREEN;
			for (int i = 0; i < 600 && !(GameHandler.instance != null && GameHandler.instance.inGame && MenuHandler.instance.GetComponent<HudScreen>() != null); i++)
			{
				run.Do("wait 1");
			}
			run.Do("press Space", "wait 30");
			return run;
		}

		// A prefab asset as the level's inspector refers to it: it runs nothing until instantiated.
		static GameObject Prefab(string name)
		{
			MethodInfo create = typeof(GameObject).GetMethod("CreateAsset", BindingFlags.NonPublic | BindingFlags.Static);
			return (GameObject)create.Invoke(null, new object[] { name });
		}

		static GameObject Box(string name, float x, float y, Vector3 size, bool trigger)
		{
			GameObject go = new GameObject(name);
			if (trigger)
			{
				go.layer = LayerMask.NameToLayer("Triggers");
			}
			go.transform.position = new Vector3(x, y, 0);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
			return go;
		}

		static T Sounding<T>(GameObject go) where T : Component
		{
			go.AddComponent<AudioSource>();
			go.AddComponent<Audio>();
			return go.AddComponent<T>();
		}

		static AudioClip Clip(string name)
		{
			return (AudioClip)Resources.Load("sound/" + name, typeof(AudioClip));
		}

		static int Count(string name)
		{
			int n = 0;
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			{
				if (t.name == name)
				{
					n++;
				}
			}
			return n;
		}

		// Walks Max right (holding the arrow key) until he passes x, then lets go.
		static void WalkTo(Run run, float x)
		{
			run.Do("hold RightArrow");
			for (int i = 0; i < 300 && GameHandler.instance.max.transform.position.x < x; i++)
			{
				run.Do("wait 1");
			}
			run.Do("release RightArrow");
		}

		static GameObject Child(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		static GameObject Crate(float x, float y)
		{
			GameObject crate = Body(new GameObject("crate"), 1);
			crate.transform.position = new Vector3(x, y, 0);
			return crate;
		}

		static GameObject Emitter(string name, GameObject parent)
		{
			GameObject go = Child(name, parent);
			go.AddComponent<ParticleEmitter>();
			return go;
		}

		// A cannon as the level holds it: the trigger barrel under the pivot that it turns.
		static Cannon CannonAt(float x, float y)
		{
			GameObject pivot = new GameObject("CannonPivot");
			pivot.transform.position = new Vector3(x, y, 0);
			GameObject barrel = Box("Cannon", x, y, new Vector3(6, 10, 20), true);
			barrel.transform.parent = pivot.transform;
			return Sounding<Cannon>(barrel);
		}

		static GameObject Body(GameObject go, float half)
		{
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>().size = Vector3.one * (2 * half);
			return go;
		}

		// Max walks over a spawn trigger, then a volcano's trigger (the camera pans to the volcano,
		// which throws its stones, and back), then into a cannon that shoots him up with the camera
		// following.
		[Fact]
		public void MaxSetsOffASpawnerAVolcanoAndACannon()
		{
			using (Run run = Level())
			{
				GameObject max = GameHandler.instance.max;
				CameraScroller scroller = GameObject.Find("CameraPlatform").GetComponent<CameraScroller>();

				ObjectSpawner spawner = new GameObject("BallSpawner").AddComponent<ObjectSpawner>();
				spawner.transform.position = new Vector3(-30, 30, 0);
				spawner.spawnObject = Body(Prefab("obj_ball"), 2);
				Box("SpawnTrigger", 6, 5, new Vector3(2, 10, 20), true).AddComponent<SpawnTrigger>().linkedSpawner = spawner;

				GameObject volcanoObject = new GameObject("Volcano");
				volcanoObject.transform.position = new Vector3(200, 5, 0);
				Volcano volcano = Sounding<Volcano>(volcanoObject);
				volcano.particleBeam = Emitter("beam", volcanoObject);
				volcano.particleBeamSmall = Emitter("beamSmall", volcanoObject);
				volcano.particleDebris = Emitter("debris", volcanoObject);
				volcano.rock = Body(Prefab("VolcanoRock"), 2);
				volcano.rock.AddComponent<AudioSource>();
				volcano.rock.AddComponent<VolcanoStone>().explosion = Prefab("RockExplosion");
				volcano.eruptInterval = 8;
				volcano.numberOfRocks = 3;
				volcano.spawnVelocity = new Vector3(0, 50, 0);
				volcano.RockLife = 1;
				Box("VolcanoTrigger", 12, 5, new Vector3(2, 10, 20), true).AddComponent<VolcanoTrigger>().parentGO = volcanoObject;

				Cannon cannon = CannonAt(22, 5);
				cannon.fuse = Clip("fuse");
				cannon.bang = Clip("bang");
				cannon.power = 200;

				WalkTo(run, 12);
				Assert.Equal(1, Count("obj_ball(Clone)"));
				Assert.Same(volcanoObject.transform, scroller.target);
				run.Do("wait 150");
				Assert.True(scroller.transform.position.x > 190);
				Assert.Equal(3, Count("VolcanoRock(Clone)") + Count("RockExplosion(Clone)"));
				run.Do("wait 150");
				Assert.Equal(0, Count("VolcanoRock(Clone)"));
				Assert.Equal(3, Count("RockExplosion(Clone)"));
				Assert.Same(max.transform, scroller.target);
				Assert.True(scroller.transform.position.x < 20);

				WalkTo(run, 21);
				run.Do("wait 90");
				Assert.True(max.transform.position.y > 60);
				Assert.True(scroller.transform.position.y > 30);
			}
		}

		// A cannon with shootThisObject aims during the fuse and shoots only that object, along its
		// aim (z 45 shoots up and to the right), then swings back.
		[Fact]
		public void CannonShootsOnlyItsObjectAlongTheAimThenSwingsBack()
		{
			using (Run run = Level())
			{
				Cannon cannon = CannonAt(45, 5);
				cannon.rotation = 45;
				cannon.rotateBeforeShot = true;
				cannon.power = 100;
				cannon.shootThisObject = Body(new GameObject("ball"), 1);
				cannon.shootThisObject.transform.position = new Vector3(43, 20, 0);
				GameObject crate = Body(new GameObject("crate"), 1);
				crate.transform.position = new Vector3(47, 20, 0);
				Transform pivot = cannon.transform.parent;

				run.Do("wait 60");
				Assert.Equal(45, pivot.rotation.eulerAngles.z, 2);
				Assert.Equal(Vector3.zero, cannon.shootThisObject.rigidbody.velocity);
				run.Do("wait 30");
				Assert.Equal(100 * 1.25f * Mathf.Cos(45 * Mathf.Deg2Rad), cannon.shootThisObject.rigidbody.velocity.x, 2);
				Assert.True(cannon.shootThisObject.rigidbody.velocity.y > 0);
				Assert.Equal(new Vector3(47, 1, 0), crate.transform.position);
				run.Do("wait 60");
				Assert.Equal(0, pivot.rotation.eulerAngles.z, 2);
			}
		}

		// The tennis launcher serves one ball; the racket sends it back left into the goal, which
		// sends OnBtnUp to the door.
		[Fact]
		public void TennisBallReturnedIntoTheGoalMovesTheDoor()
		{
			using (Run run = Level())
			{
				TennisBallLauncher launcher = new GameObject("TennisLauncher").AddComponent<TennisBallLauncher>();
				launcher.transform.position = new Vector3(-40, 10, 0);
				launcher.autoSpawn = true;
				launcher.spawnInterval = 20;
				launcher.spawnObject = Body(Prefab("obj_tennisBall"), 1);
				launcher.spawnVelocity = new Vector3(50, 0, 0);
				Box("Racket", -10, 5, new Vector3(2, 10, 20), true).AddComponent<TennisScript>();
				GameObject door = Box("Door", -58, 30, new Vector3(2, 20, 20), false);
				door.AddComponent<Rigidbody>().useGravity = false;
				LanbeniaDoorMover mover = door.AddComponent<LanbeniaDoorMover>();
				mover.horizontalMovement = true;
				mover.upSpeed = 0;
				mover.downSpeed = 20;
				TennisGoalScript goal = Box("Goal", -55, 5, new Vector3(2, 10, 20), true).AddComponent<TennisGoalScript>();
				goal.targetToActivate = door;
				goal.sound = Clip("goal");

				string log = run.Do("wait 120");
				Assert.Contains("SHOOT", log);
				Assert.Contains("GOAL", log);
				Assert.True(door.transform.position.x < -60);
				Assert.Equal(1, Count("obj_tennisBall(Clone)"));
			}
		}

		class Recorder : MonoBehaviour
		{
			public int spawns;
			public bool dead;

			void OnSpawn()
			{
				spawns++;
			}

			void OnDeath()
			{
				dead = true;
			}
		}

		static ObjectSpawner Spawner(string spawns, int interval)
		{
			ObjectSpawner spawner = new GameObject("Spawner").AddComponent<ObjectSpawner>();
			spawner.transform.position = new Vector3(-40, 30, 0);
			spawner.spawnObject = Prefab(spawns);
			spawner.spawnObject.AddComponent<Recorder>();
			spawner.spawnInterval = interval;
			return spawner;
		}

		static int[] LiveAndDead(string name)
		{
			int[] counts = new int[2];
			foreach (Recorder r in Object.FindObjectsOfType(typeof(Recorder)))
			{
				if (r.name == name)
				{
					counts[r.dead ? 1 : 0]++;
				}
			}
			return counts;
		}

		// Auto spawning stops at numberOfSpawns, with OnSpawn sent offsetMessage steps ahead of
		// each; with no limit, the active cap removes the oldest through OnDeath. A spawn trigger
		// set to auto spawn runs its spawner only while Max is inside, and kills its spawns 2 s
		// after he leaves.
		[Fact]
		public void SpawnersKeepToTheirLimitsAndTheTriggerClearsItsSpawns()
		{
			using (Run run = Level())
			{
				ObjectSpawner limited = Spawner("limited", 10);
				limited.autoSpawn = true;
				limited.numberOfSpawns = 3;
				limited.offsetMessage = 4;
				limited.spawnListener = new GameObject("Listener");
				Recorder listener = limited.spawnListener.AddComponent<Recorder>();
				ObjectSpawner capped = Spawner("capped", 10);
				capped.autoSpawn = true;
				capped.numberOfSpawns = 0;
				capped.maxActiveSpawnsRunning = 2;
				ObjectSpawner triggered = Spawner("triggered", 10);
				triggered.numberOfSpawns = 0;
				SpawnTrigger trigger = Box("SpawnTrigger", 8, 5, new Vector3(4, 10, 20), true).AddComponent<SpawnTrigger>();
				trigger.linkedSpawner = triggered;
				trigger.singleSpawn = false;
				trigger.enableAutospawn = true;
				trigger.killSpawns = true;

				WalkTo(run, 16);
				Assert.False(triggered.autoSpawn);
				int[] walked = LiveAndDead("triggered(Clone)");
				Assert.True(walked[0] >= 1);
				Assert.Equal(0, walked[1]);
				run.Do("wait 150");
				Assert.Equal(new[] { 0, walked[0] }, LiveAndDead("triggered(Clone)"));
				Assert.Equal(new[] { 3, 0 }, LiveAndDead("limited(Clone)"));
				Assert.Equal(3, listener.spawns);
				int[] capping = LiveAndDead("capped(Clone)");
				Assert.Equal(2, capping[0]);
				Assert.True(capping[1] >= 3);
			}
		}

		// Bodies in a shoot-up zone are held up at its power, a speed-up zone turned round pushes
		// left along its own right axis, Shootup throws its body up once, and a fountain holds a
		// crate up on its column.
		[Fact]
		public void PushersMoveBodiesTheWayTheirCodeSays()
		{
			using (Run run = Level())
			{
				Box("ShootupZone", -50, 15, new Vector3(6, 10, 20), true).AddComponent<ShootupTrigger>().power = 80;
				GameObject held = Crate(-50, 40);
				held.rigidbody.velocity = new Vector3(1, 0, 0);
				GameObject speedup = Box("Speedup", -30, 5, new Vector3(10, 10, 20), true);
				speedup.transform.rotation = Quaternion.Euler(0, 0, 180);
				speedup.AddComponent<Speedup>().power = 500;
				GameObject pushed = Crate(-30, 1);
				GameObject thrown = Crate(-15, 1);
				thrown.AddComponent<Shootup>();
				GameObject fountainObject = new GameObject("Fountain");
				fountainObject.transform.position = new Vector3(170, 1, 0);
				CartoonFountain fountain = fountainObject.AddComponent<CartoonFountain>();
				fountain.emitStart = Child("emitStart", fountainObject);
				fountain.topGfx = Child("top", fountainObject);
				fountain.baseGfx = Child("base", fountainObject);
				GameObject floated = Crate(170, 20);

				run.Do("wait 20");
				Assert.True(thrown.transform.position.y > 20);
				Assert.True(pushed.transform.position.x < -35);
				run.Do("wait 100");
				Assert.True(held.transform.position.y > 15);
				Assert.Equal(1, held.rigidbody.velocity.x, 3);
				Assert.True(floated.transform.position.y > 40);
				Assert.Equal(1, thrown.transform.position.y, 3);
			}
		}

		// Max walking right: touching the copier makes a copy; the launch trigger fires the cannon
		// ball, which blows up on the wall it hits (its fuse over) and takes the trigger away; he
		// stands in the wind, which blows a particle left; he heads the basketball toward the hoop
		// and, once it leaves the court, it is put back; walking back left he takes the copier again
		// and the speed bump throws him up.
		[Fact]
		public void MaxSetsOffTheGimmicksHeTouches()
		{
			using (Run run = Level())
			{
				GameObject max = GameHandler.instance.max;
				Box("Copier", 6, 5, new Vector3(2, 10, 20), true).AddComponent<InstantiateOnCollision>().gameObj = Prefab("Confetti");
				GameObject ball = Crate(-20, 1);
				ball.AddComponent<AudioSource>();
				CannonBall cannonBall = ball.AddComponent<CannonBall>();
				cannonBall.fuseTime = 0.3f;
				cannonBall.explosion = Prefab("Blast");
				GameObject wall = Box("Wall", -40, 5, new Vector3(2, 10, 20), false);
				TriggerdObjectLauncher launcher = Box("LaunchTrigger", 10, 5, new Vector3(2, 10, 20), true).AddComponent<TriggerdObjectLauncher>();
				launcher.projectile = ball;
				launcher.launchVelocity = new Vector3(-100, 0, 0);
				GameObject particle = Prefab("wind");
				particle.AddComponent<WindEffectParticle>();
				Box("Wind", 17, 5, new Vector3(6, 10, 20), true).AddComponent<WindEffect>().particle = particle;
				GameObject basketball = Crate(27, 1);
				basketball.AddComponent<BBall>().target = new GameObject("Hoop");
				basketball.GetComponent<BBall>().target.transform.position = new Vector3(67, 11, 0);
				ProtectBBall court = Box("Court", 30, 20, new Vector3(40, 40, 20), true).AddComponent<ProtectBBall>();
				court.ball = basketball;
				court.spawnParticles = Prefab("BallSpawn");
				SpeedBump bump = Box("SpeedBump", -8, 5, new Vector3(2, 10, 20), true).AddComponent<SpeedBump>();
				bump.changeToNewVector = true;
				bump.newVector = new Vector3(0, 120, 0);

				WalkTo(run, 17);
				Assert.Equal(1, Count("Confetti(Clone)"));
				Assert.True(launcher == null);
				Assert.True(ball == null);
				Assert.Equal(wall.transform.position, GameObject.Find("Blast(Clone)").transform.position);
				// The first particle keeps its spawn point for a frame, then drifts 2 left a frame
				// until it is gone.
				GameObject wind = null;
				System.Collections.Generic.List<float> blown = new System.Collections.Generic.List<float>();
				for (int i = 0; i < 80 && (wind == null || wind); i++)
				{
					run.Do("wait 1");
					wind = wind ?? GameObject.Find("wind(Clone)");
					if (wind)
					{
						blown.Add(wind.transform.position.x);
					}
				}
				Assert.False(wind);
				Assert.Equal(new[] { 0f, -2f, -2f }, new[] { blown[1] - blown[0], blown[2] - blown[1], blown[3] - blown[2] });

				WalkTo(run, 24.5f);
				run.Do("wait 5");
				Assert.Equal(37.5f, basketball.rigidbody.velocity.x);
				Assert.True(basketball.rigidbody.velocity.y > 50);
				run.Do("hold LeftArrow", "wait 20", "release LeftArrow", "wait 40");
				Assert.Equal(new Vector3(27, 1, 0), basketball.transform.position);
				Assert.Equal(1, Count("BallSpawn(Clone)"));

				run.Do("hold LeftArrow");
				for (int i = 0; i < 200 && max.transform.position.x > -6; i++)
				{
					run.Do("wait 1");
				}
				run.Do("release LeftArrow", "wait 10");
				Assert.Equal(2, Count("Confetti(Clone)"));
				Assert.True(max.transform.position.y > 9);
			}
		}

	}
}
