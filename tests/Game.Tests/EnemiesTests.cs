using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnemiesTests
	{
		// An evil gobo patrolling the floor walks up to Max and kills him on touch.
		[Fact]
		public void GoboWalksUpToMaxAndKillsHim()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				Enemy gobo = Gobo(30);
				run.Do("wait 30");
				Assert.True(gobo.transform.position.x < 25);
				Assert.False(Level.Dead(max));

				string log = run.Do("wait 120");
				Assert.True(gobo.isKillingMax);
				Assert.Equal(Enemy.States.KILLING, gobo.state);
				Assert.Contains("post OnDeath", log);
				Assert.True(Level.Dead(max));
			}
		}

		// With superMax on, Max's touch kills the gobo instead: it is marked dead, and its sounds
		// script plays the death and removes it.
		[Fact]
		public void SuperMaxKillsTheGoboOnTouch()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				SettingsHandler.superMax = true;
				Enemy gobo = Gobo(30);
				run.Do("wait 150");
				Assert.True(gobo == null);
				Assert.False(Level.Dead(max));
			}
		}

		// A crate falling on the gobo's head: a hard hit kills it (scored through the "score"
		// channel, which no Score method takes, so gobosKilled stays 0); a soft one stuns it until
		// its hit animation ends, and it walks on.
		[Theory]
		[InlineData(30, true)]
		[InlineData(4, false)]
		public void CrateOnTheHeadKillsOrStunsTheGobo(float fallHeight, bool kills)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Enemy gobo = Gobo(80);
				gobo.speed = 0;
				run.Do("wait 10");
				GameObject crate = Level.Object("Crate", 80, 8 + 2 + fallHeight);
				crate.AddComponent<Rigidbody>().mass = 1;
				crate.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
				Enemy.States seen = Enemy.States.WALKING;
				for (int i = 0; i < 120 && gobo != null && seen == Enemy.States.WALKING; i++)
				{
					run.Do("wait 1");
					seen = gobo != null ? gobo.state : Enemy.States.DEAD;
				}
				Assert.Equal(kills ? Enemy.States.DYING : Enemy.States.HIT, seen);
				run.Do("wait 60");
				if (kills)
				{
					Assert.True(gobo == null);
					Assert.Equal(0, GameHandler.instance.GetComponent<Score>().gobosKilled);
				}
				else
				{
					Assert.Equal(Enemy.States.WALKING, gobo.state);
				}
			}
		}

		// A gobo walking into a wall turns: it stands until its run animation reaches its last
		// frame, then walks back the other way.
		[Fact]
		public void GoboTurnsAtAWall()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject wall = Level.Object("Wall", 55, 10);
				wall.AddComponent<BoxCollider>().size = new Vector3(4, 20, 20);
				Enemy gobo = Gobo(40);
				gobo.dir = 1;
				run.Do("wait 60");
				Assert.Equal(-1, gobo.dir);
				float x = gobo.transform.position.x;
				run.Do("wait 30");
				Assert.True(gobo.transform.position.x < x - 5);
			}
		}

		// A gobo walking off a step frees its drive in the air: it keeps its pace while it falls.
		[Fact]
		public void GoboWalkingOffAStepKeepsItsPaceInTheAir()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Level.Box("Step", 50, 2, new Vector3(40, 4, 20), false);
				Enemy gobo = Gobo(40);
				gobo.transform.position = new Vector3(40, 8, 0);
				Level.Until(run, () => gobo.state == Enemy.States.IN_JUMP, 120);
				run.Do("wait 3");
				Assert.Equal(Enemy.States.IN_JUMP, gobo.state);
				Assert.True(gobo.rigidbody.velocity.x < -10, "falls at " + gobo.rigidbody.velocity);
			}
		}

		// A laser gobo fires its laser while its hat is on; the beam flies to Max and kills him.
		[Fact]
		public void LaserGoboShootsMaxWhileProtected()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				LaserGobo gobo = (LaserGobo)Gobo(60, typeof(LaserGobo));
				gobo.neverPutOnHat = false;
				gobo.putOnHatCycleTime = 0.4f;
				gobo.laserSpeed = 100;
				gobo.laserLength = 10;
				gobo.laserMaxTravelDistance = 100;
				gobo.leftLaser = Gun(gobo.gameObject, -4, 180);
				gobo.rightLaser = Gun(gobo.gameObject, 4, 0);
				string log = "";
				for (int i = 0; i < 20 && gobo.state != Enemy.States.PROTECTED; i++)
				{
					log += run.Do("wait 10");
				}
				Assert.Equal(Enemy.States.PROTECTED, gobo.state);
				Assert.DoesNotContain("post OnDeath", log);
				log += run.Do("wait 60");
				Assert.Contains("post OnDeath", log);
				Assert.True(Level.Dead(max));
			}
		}

		// The rolling gobo kills Max when he walks into it.
		[Fact]
		public void MaxWalkingIntoTheRollingGoboDies()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				RollingGobo gobo = Roller(12);
				gobo.dir = RollingGobo.Direction.left;
				run.Do("wait 10");
				Assert.False(Level.Dead(max));
				string log = run.Do("hold RightArrow", "wait 60", "release RightArrow");
				Assert.Contains("post OnDeath", log);
			}
		}

		// The rolling gobo spins itself and rolls on the floor: it turns at a wall, and at the end
		// of its patrol range.
		[Fact]
		public void RollingGoboRollsItsPatrolTurningAtTheWallAndTheRangeEnd()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Level.Box("Wall", 72, 10, new Vector3(4, 20, 20), false);
				RollingGobo gobo = Roller(55);
				gobo.moveSpeed = 12;
				gobo.maxObstacleHeight = 1;
				gobo.maxDropHeight = 4;
				gobo.frontSearchDist = 4;
				// Its first touch of the floor counts the floor as an obstacle (the checks take the
				// collider's unscaled radius) and turns it right.
				gobo.dir = RollingGobo.Direction.left;
				run.Do("wait 1");
				Assert.Equal(RollingGobo.Direction.right, gobo.dir);
				Level.Until(run, () => gobo.dir == RollingGobo.Direction.left, 120);
				Assert.True(gobo.transform.position.x > 65, "turned at " + gobo.transform.position.x);
				Level.Until(run, () => gobo.dir == RollingGobo.Direction.right, 300);
				Assert.InRange(gobo.transform.position.x, 33, 37);
				Level.Until(run, () => gobo.transform.position.x > 45, 120);
			}
		}

		// A rolling gobo (a ball 6 across) on the floor at x.
		static RollingGobo Roller(float x)
		{
			GameObject go = Level.Object("RollingGobo", x, 3);
			go.layer = LayerMask.NameToLayer("Enemies");
			go.AddComponent<Rigidbody>();
			go.transform.localScale = new Vector3(6, 6, 6);
			go.AddComponent<SphereCollider>();
			RollingGobo gobo = go.AddComponent<RollingGobo>();
			gobo.gfx = Level.Object("gfx", x, 3, go);
			gobo.gfx.AddComponent<MeshRenderer>();
			gobo.gfx.AddComponent<UVSpriteSheetAnimator>();
			gobo.framesInSpriteSheet = 16;
			gobo.maxHorizontalMovement = 20;
			return gobo;
		}

		// The mecha gobo walks, then stops, faces Max and shoots: its bolt kills him.
		[Fact]
		public void MechaGoboWalksThenShootsMax()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				GameObject go = Level.Object("MechaGobo", 60, 4);
				go.layer = LayerMask.NameToLayer("Enemies");
				Rigidbody body = go.AddComponent<Rigidbody>();
				body.freezeRotation = true;
				go.AddComponent<BoxCollider>().size = new Vector3(6, 8, 10);
				Drive(go);
				go.AddComponent<AudioSource>();
				GameObject model = Level.Object("model", 60, 4, go);
				MechaGobo mecha = go.AddComponent<MechaGobo>();
				mecha.meshAnim = Level.Animation(model, "mechaGobo", "idle", "Into walk", "Walk", "Turn", "Shoot", "Dead");
				mecha.gfx = model;
				mecha.shield = Level.Object("shield", 60, 8, go);
				GameObject dome = Level.Object("dome", 60, 9, go);
				dome.layer = go.layer;
				dome.AddComponent<MeshRenderer>();
				mecha.domeGfxSpriteSheet = dome.AddComponent<UVSpriteSheetAnimator>();
				mecha.domeCollider = dome.AddComponent<SphereCollider>();
				mecha.dir = MechaGobo.Direction.left;
				mecha.moveSpeed = 10;
				mecha.shootInterval = 1;
				mecha.maxObstacleHeight = 5;
				mecha.maxDropHeight = 10;
				mecha.frontSearchDist = 5;
				mecha.maxHorizontalMovement = 40;
				mecha.laserSpeed = 100;
				mecha.laserLength = 10;
				mecha.laserMaxTravelDistance = 100;
				GameObject ammo = new GameObject("MechaAmmo");
				ammo.AddComponent<MechaAmmo>().layerObstacles = Obstacles();
				mecha.leftLaser = MechaGun(go, ammo, -4, 180);
				mecha.rightLaser = MechaGun(go, ammo, 4, 0);
				run.Do("wait 30");
				Assert.True(go.transform.position.x < 57);
				Assert.False(Level.Dead(max));
				string log = run.Do("wait 90");
				Assert.Contains("post OnDeath", log);
			}
		}

		static LayerMask Obstacles()
		{
			return ~((1 << LayerMask.NameToLayer("Triggers")) | (1 << LayerMask.NameToLayer("Enemies")));
		}

		// A gun on the gobo at dx, its nozzle's right axis turned by angle, with beams from a
		// LaserAmmo prefab.
		static LaserGun Gun(GameObject gobo, float dx, float angle)
		{
			Vector3 at = gobo.transform.position;
			GameObject go = Level.Object("gun", at.x + dx, at.y + 2, gobo);
			go.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			LaserGun gun = go.AddComponent<LaserGun>();
			GameObject beam = new GameObject("LaserAmmo");
			gun.ammoPrefab = beam.AddComponent<LaserAmmo>();
			gun.ammoPrefab.laserGraphic = Level.Object("graphic", 0, 0, beam).transform;
			gun.ammoPrefab.layerObstacles = Obstacles();
			return gun;
		}

		static MechaGun MechaGun(GameObject mecha, GameObject ammo, float dx, float angle)
		{
			Vector3 at = mecha.transform.position;
			GameObject go = Level.Object("gun", at.x + dx, at.y + 2, mecha);
			go.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			MechaGun gun = go.AddComponent<MechaGun>();
			gun.ammoPrefab = ammo.GetComponent<MechaAmmo>();
			return gun;
		}

		// A stiff velocity drive on x, as the enemies' joints are set up.
		static void Drive(GameObject go)
		{
			ConfigurableJoint joint = go.AddComponent<ConfigurableJoint>();
			JointDrive drive = new JointDrive();
			drive.mode = JointDriveMode.Velocity;
			joint.xDrive = drive;
		}

		// A walking gobo on the floor at x facing left, as a level holds one: a body driven by its
		// joint, the sprite pane with its animation, and its sounds.
		internal static Enemy Gobo(float x, System.Type type = null)
		{
			GameObject go = Level.Object("EvilGobo", x, 4);
			go.layer = LayerMask.NameToLayer("Enemies");
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.mass = 2;
			body.freezeRotation = true;
			go.AddComponent<BoxCollider>().size = new Vector3(5, 8, 10);
			Drive(go);
			go.AddComponent<AudioSource>();
			go.AddComponent<Audio>();
			GameObject pane = Level.Object("gfx", x, 4, go);
			pane.transform.localScale = new Vector3(10, 10, 1);
			pane.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { Level.Mat("evilGobo1"), Level.Mat("evilGobo2") };
			pane.AddComponent<EvilGoboAnimation>();
			GameObject frozen = Level.Object("freeze", x, 4, go);
			frozen.AddComponent<MeshRenderer>();
			frozen.AddComponent<PauseMaterialSwap>();
			Enemy enemy = (Enemy)go.AddComponent(type ?? typeof(Enemy));
			enemy.maxHorizontalMovement = 40;
			enemy.neverPutOnHat = true;
			enemy.deathDustPrefab = new GameObject("deathDust");
			enemy.freezeNormalMaterial = Level.Mat("evilGoboFrozen");
			enemy.freezeKillMaterial = Level.Mat("evilGoboFrozenKill");
			go.AddComponent<EvilGoboSounds>().goboDie = Level.Clip("goboDie");
			return enemy;
		}
	}
}
