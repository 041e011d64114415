using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LaunchersTests
	{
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

		static GameObject Crate(float x, float y)
		{
			GameObject crate = Body(new GameObject("crate"), 1);
			crate.transform.position = new Vector3(x, y, 0);
			return crate;
		}

		// A cannon as the level holds it: the trigger barrel under the pivot that it turns.
		static Cannon CannonAt(float x, float y)
		{
			GameObject pivot = new GameObject("CannonPivot");
			pivot.transform.position = new Vector3(x, y, 0);
			GameObject barrel = Level.Zone("Cannon", x, y, 6, 10);
			barrel.transform.parent = pivot.transform;
			return Level.Sounding<Cannon>(barrel);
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
			using (Run run = new Run())
			{
				GameObject max = Level.Play(run).max;
				CameraScroller scroller = GameObject.Find("CameraPlatform").GetComponent<CameraScroller>();

				ObjectSpawner spawner = new GameObject("BallSpawner").AddComponent<ObjectSpawner>();
				spawner.transform.position = new Vector3(-30, 30, 0);
				spawner.spawnObject = Body(Level.Asset("obj_ball"), 2);
				Level.Zone("SpawnTrigger", 6).AddComponent<SpawnTrigger>().linkedSpawner = spawner;

				GameObject volcanoObject = new GameObject("Volcano");
				volcanoObject.transform.position = new Vector3(200, 5, 0);
				Volcano volcano = Level.Sounding<Volcano>(volcanoObject);
				volcano.particleBeam = Level.Emitter(Level.Child("beam", volcanoObject));
				volcano.particleBeamSmall = Level.Emitter(Level.Child("beamSmall", volcanoObject));
				volcano.particleDebris = Level.Emitter(Level.Child("debris", volcanoObject));
				volcano.rock = Body(Level.Asset("VolcanoRock"), 2);
				volcano.rock.AddComponent<AudioSource>();
				volcano.rock.AddComponent<VolcanoStone>().explosion = Level.Asset("RockExplosion");
				volcano.eruptInterval = 8;
				volcano.numberOfRocks = 3;
				volcano.spawnVelocity = new Vector3(0, 50, 0);
				volcano.RockLife = 1;
				Level.Zone("VolcanoTrigger", 12).AddComponent<VolcanoTrigger>().parentGO = volcanoObject;

				Cannon cannon = CannonAt(22, 5);
				cannon.fuse = Level.Clip("fuse");
				cannon.bang = Level.Clip("bang");
				cannon.power = 200;

				Level.WalkTo(run, 12);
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

				Level.WalkTo(run, 21);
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
			using (Run run = new Run())
			{
				Level.Play(run);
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
			using (Run run = new Run())
			{
				Level.Play(run);
				TennisBallLauncher launcher = new GameObject("TennisLauncher").AddComponent<TennisBallLauncher>();
				launcher.transform.position = new Vector3(-40, 10, 0);
				launcher.autoSpawn = true;
				launcher.spawnInterval = 20;
				launcher.spawnObject = Body(Level.Asset("obj_tennisBall"), 1);
				launcher.spawnVelocity = new Vector3(50, 0, 0);
				Level.Zone("Racket", -10).AddComponent<TennisScript>();
				GameObject door = Level.Box("Door", -58, 30, new Vector3(2, 20, 20), false);
				door.AddComponent<Rigidbody>().useGravity = false;
				LanbeniaDoorMover mover = door.AddComponent<LanbeniaDoorMover>();
				mover.horizontalMovement = true;
				mover.upSpeed = 0;
				mover.downSpeed = 20;
				TennisGoalScript goal = Level.Zone("Goal", -55).AddComponent<TennisGoalScript>();
				goal.targetToActivate = door;
				goal.sound = Level.Clip("goal");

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
			spawner.spawnObject = Level.Asset(spawns);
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
		// each; the active cap removes the oldest through OnDeath, and what it removes still counts
		// towards the limit. A spawn trigger
		// set to auto spawn runs its spawner only while Max is inside, and kills its spawns 2 s
		// after he leaves.
		[Fact]
		public void SpawnersKeepToTheirLimitsAndTheTriggerClearsItsSpawns()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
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
				ObjectSpawner both = Spawner("both", 10);
				both.autoSpawn = true;
				both.numberOfSpawns = 4;
				both.maxActiveSpawnsRunning = 2;
				ObjectSpawner triggered = Spawner("triggered", 10);
				triggered.numberOfSpawns = 0;
				SpawnTrigger trigger = Level.Zone("SpawnTrigger", 8, 5, 4, 10).AddComponent<SpawnTrigger>();
				trigger.linkedSpawner = triggered;
				trigger.singleSpawn = false;
				trigger.enableAutospawn = true;
				trigger.killSpawns = true;

				Level.WalkTo(run, 16);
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
				Assert.Equal(new[] { 2, 2 }, LiveAndDead("both(Clone)"));
			}
		}

		// Cannon balls dropped on the floor burst where they land, the one without an explosion
		// too.
		[Fact]
		public void CannonBallsBurstWhereTheyLand()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject ball = Crate(-30, 20);
				ball.AddComponent<CannonBall>().explosion = Level.Asset("Blast");
				GameObject dud = Crate(-50, 20);
				dud.AddComponent<CannonBall>();
				Assert.DoesNotContain("Error", run.Do("wait 90"));
				Assert.True(ball == null && dud == null);
				Assert.Equal(1, Count("Blast(Clone)"));
				Assert.True(Vector3.Distance(new Vector3(-30, 1, 0), GameObject.Find("Blast(Clone)").transform.position) < 0.5f);
			}
		}

		// Bodies in a shoot-up zone are held up at its power, a speed-up zone turned round pushes
		// left along its own right axis, Shootup throws its body up once, and a fountain holds a
		// crate up on its column.
		[Fact]
		public void PushersMoveBodiesTheWayTheirCodeSays()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Level.Zone("ShootupZone", -50, 15, 6, 10).AddComponent<ShootupTrigger>().power = 80;
				GameObject held = Crate(-50, 40);
				held.rigidbody.velocity = new Vector3(1, 0, 0);
				GameObject speedup = Level.Zone("Speedup", -30, 5, 10, 10);
				speedup.transform.rotation = Quaternion.Euler(0, 0, 180);
				speedup.AddComponent<Speedup>().power = 500;
				GameObject pushed = Crate(-30, 1);
				GameObject thrown = Crate(-15, 1);
				thrown.AddComponent<Shootup>();
				GameObject fountainObject = new GameObject("Fountain");
				fountainObject.transform.position = new Vector3(170, 1, 0);
				CartoonFountain fountain = fountainObject.AddComponent<CartoonFountain>();
				fountain.emitStart = Level.Child("emitStart", fountainObject);
				fountain.topGfx = Level.Child("top", fountainObject);
				fountain.baseGfx = Level.Child("base", fountainObject);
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
		// ball, which blows up where it hits the wall (its fuse over) and takes the trigger away; he
		// stands in the wind, which blows a particle left; he heads the basketball toward the hoop
		// and, once it leaves the court, it is put back; walking back left he takes the copier again
		// and the speed bump throws him up.
		[Fact]
		public void MaxSetsOffTheGimmicksHeTouches()
		{
			using (Run run = new Run())
			{
				GameObject max = Level.Play(run).max;
				Level.Zone("Copier", 6).AddComponent<InstantiateOnCollision>().gameObj = Level.Asset("Confetti");
				GameObject ball = Crate(-20, 1);
				ball.AddComponent<AudioSource>();
				CannonBall cannonBall = ball.AddComponent<CannonBall>();
				cannonBall.fuseTime = 0.3f;
				cannonBall.explosion = Level.Asset("Blast");
				GameObject wall = Level.Box("Wall", -40, 5, new Vector3(2, 10, 20), false);
				TriggerdObjectLauncher launcher = Level.Zone("LaunchTrigger", 10).AddComponent<TriggerdObjectLauncher>();
				launcher.projectile = ball;
				launcher.launchVelocity = new Vector3(-100, 0, 0);
				GameObject particle = Level.Asset("wind");
				particle.AddComponent<WindEffectParticle>();
				Level.Zone("Wind", 17, 5, 6, 10).AddComponent<WindEffect>().particle = particle;
				GameObject basketball = Crate(27, 1);
				basketball.AddComponent<BBall>().target = new GameObject("Hoop");
				basketball.GetComponent<BBall>().target.transform.position = new Vector3(67, 11, 0);
				ProtectBBall court = Level.Zone("Court", 30, 20, 40, 40).AddComponent<ProtectBBall>();
				court.ball = basketball;
				court.spawnParticles = Level.Asset("BallSpawn");
				SpeedBump bump = Level.Zone("SpeedBump", -8).AddComponent<SpeedBump>();
				bump.changeToNewVector = true;
				bump.newVector = new Vector3(0, 120, 0);

				Level.WalkTo(run, 17);
				Assert.Equal(1, Count("Confetti(Clone)"));
				Assert.True(launcher == null);
				Assert.True(ball == null);
				Assert.True(Vector3.Distance(new Vector3(-38, 1, 0), GameObject.Find("Blast(Clone)").transform.position) < 0.5f);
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

				Level.WalkTo(run, 24.5f);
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
