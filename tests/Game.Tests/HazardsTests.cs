using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HazardsTests
	{
		// A laser behind a floor button: Max walking onto the button turns it on, its beam kills him,
		// the hot cauldron beside him counts the death, and the level starts again.
		[Fact]
		public void LaserOnAButtonKillsMaxBesideTheHotCauldron()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				GameObject laser = Laser(30, 180);
				laser.GetComponent<OnOffLaser>().shoot = false;
				GameObject lift = Level.Object("CauldronLift", -10, -2);
				GameObject cauldron = Level.Object("Cauldron", -10, 5, lift);
				cauldron.AddComponent<MeshRenderer>();
				cauldron.AddComponent<RedHotCauldron>().coldPos = 0;
				GameObject button = Level.Zone("LaserButton", 6, 5, 4, 4);
				LaserOnOffTrigger trigger = button.AddComponent<LaserOnOffTrigger>();
				trigger.activationTrigger = max.gameObject;
				trigger.activationTarget = laser;
				run.Do("wait 10");
				Assert.False(Level.Dead(max));

				string log = run.Do("hold RightArrow", "wait 30", "release RightArrow");
				Assert.Contains("post OnDeath", log);
				Assert.True(Level.Dead(max));
				Assert.Contains("Killed in cauldron", log);
				Assert.True(AchievementHelper.killedByCauldron);

				run.Do("wait 300");
				Assert.True(laser == null);
				Assert.False(Level.Dead(GameHandler.instance.max.GetComponent<Max>()));
			}
		}

		// A particle of a cloud striking a body, as the engine reports it: Max is killed, passed
		// over when on the ignore list, or else pushed up (with half the force); a drawing is erased.
		// (The stand-in moves no particles, so the test reports the hit.)
		[Theory]
		[InlineData("kill")]
		[InlineData("ignore")]
		[InlineData("push")]
		[InlineData("erase")]
		public void ParticleHitKillsIgnoresPushesOrErases(string effect)
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				Drawing drawing = Level.Draw(run, 20, 20, 25, 20, 30, 20);
				run.Do("wait 60");
				Assert.NotNull(drawing);
				GameObject toxic = Level.Object("ToxicWaste", 25, 30);
				ToxicWasteActivator activator = toxic.AddComponent<ToxicWasteActivator>();
				activator.particleSystem = Level.Object("ToxicCloud", 25, 30, toxic);
				activator.particleSystem.AddComponent<ParticleEmitter>().emit = false;
				ParticleCollisionEffect cloud = activator.particleSystem.AddComponent<ParticleCollisionEffect>();
				cloud.ignoreRigidBodies = effect == "ignore" ? new Rigidbody[] { max.rigidbody } : new Rigidbody[0];
				cloud.killmax = effect != "push";
				cloud.killDrawings = true;
				cloud.forceMultiplier = 40;
				run.Do("wait 2");
				toxic.SendMessage("OnBtnDown");
				Assert.True(activator.particleSystem.particleEmitter.emit);

				float vy = max.rigidbody.velocity.y;
				GameObject struck = effect == "erase" ? drawing.GetComponentInChildren(typeof(Collider)).gameObject : max.gameObject;
				cloud.gameObject.SendMessage("OnParticleCollision", struck);
				Assert.Equal(effect == "push" ? vy + 20 : vy, max.rigidbody.velocity.y, 3);
				Assert.Equal(effect == "kill", Level.Dead(max));
				run.Do("wait 60");
				// Max's death cleans the drawings away too.
				Assert.Equal(effect == "erase" || effect == "kill", Object.FindObjectOfType(typeof(Drawing)) == null);
			}
		}

		// A laser beam across the floor erases the drawing lying in it, and then reaches Max.
		[Fact]
		public void LaserErasesTheDrawingInItsBeamThenKillsMax()
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				Level.Draw(run, 15, 20, 20, 20, 25, 20);
				run.Do("wait 60");
				GameObject laser = Laser(40, 180);
				laser.transform.position = new Vector3(40, 1, 0);
				run.Do("wait 1");
				Assert.True(Object.FindObjectOfType(typeof(Drawing)) == null);
				Assert.False(Level.Dead(max));
				string log = run.Do("wait 2");
				Assert.Contains("post OnDeath", log);
			}
		}

		// A death counts for the cauldron only while it is hot (lowered to coldPos) and within 20
		// of Max.
		[Theory]
		[InlineData(5, -10)]
		[InlineData(-2, -40)]
		public void CauldronCountsNoDeathWhenColdOrFar(float liftY, float x)
		{
			using (Run run = new Run())
			{
				Max max = Level.Play(run).maxScript;
				GameObject lift = Level.Object("CauldronLift", x, liftY);
				GameObject cauldron = Level.Object("Cauldron", x, 5, lift);
				cauldron.AddComponent<MeshRenderer>();
				RedHotCauldron hot = cauldron.AddComponent<RedHotCauldron>();
				hot.coldPos = 0;
				run.Do("wait 2");
				Assert.Equal(liftY <= 0, hot.hothothot);
				max.gameObject.SendMessage("OnDeath");
				Assert.True(Level.Dead(max));
				Assert.False(AchievementHelper.killedByCauldron);
			}
		}

		// Water: a body entering it is slowed (drag 5) and sinks; one that floats gets four times
		// its mass, drag 2 and a lift that holds it near the surface.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void WaterFloatsOrSinksWhatFallsIn(bool floats)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject water = Level.Zone("Water", -30, 10, 20, 20);
				water.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { Level.Mat("waterFront"), Level.Mat("waterBack"), Level.Mat("waterThird") };
				water.AddComponent<Water>().direction = 10;
				GameObject crate = Level.Object("Crate", -30, 30);
				crate.AddComponent<Rigidbody>().mass = 2;
				crate.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
				if (floats)
				{
					crate.AddComponent<FloatOnWater>();
				}
				run.Do("wait 300");
				Rigidbody body = crate.rigidbody;
				Assert.Equal(floats ? 2 : 5, body.drag);
				Assert.Equal(floats ? 8 : 2, body.mass);
				float y = crate.transform.position.y;
				Assert.True(floats ? y > 12 && y < 22 : y < 3, "crate at " + y);
			}
		}

		// The lava erupts and rests in turns of intervalLength seconds.
		[Fact]
		public void LavaEruptsAndRestsInTurns()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject lava = Level.Object("Lava", -30, 0);
				ParticleEmitter emitter = lava.AddComponent<ParticleEmitter>();
				lava.AddComponent<TimedLava>().intervalLength = 1;
				run.Do("wait 50");
				Assert.True(emitter.emit);
				run.Do("wait 20");
				Assert.False(emitter.emit);
				run.Do("wait 60");
				Assert.True(emitter.emit);
			}
		}

		// A laser turner stops at its limit; turned back, even at a slower speed, it goes back from
		// there towards its start.
		[Fact]
		public void LaserTurnerTurnsBackFromItsLimit()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				LaserRotater turner = Level.Object("LaserTurner", -30, 30).AddComponent<LaserRotater>();
				turner.maxRotation = 45;
				turner.rotationSpeed = 110;
				run.Do("wait 2");
				turner.OnActivate();
				run.Do("wait 60");
				Assert.Equal(45, turner.transform.eulerAngles.z, 1);
				turner.rotationSpeed = 30;
				turner.OnActivate();
				run.Do("wait 12");
				Assert.Equal(39, turner.transform.eulerAngles.z, 0);
			}
		}

		// An OnOffLaser at (x, 5) whose beam runs along its local x, turned by angle about z.
		static GameObject Laser(float x, float angle)
		{
			GameObject go = Level.Object("Laser", x, 5);
			go.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			OnOffLaser laser = go.AddComponent<OnOffLaser>();
			laser.laserGraphic = Level.Object("laserGraphic", x, 5, go).transform;
			laser.laserTarget = Level.Object("laserTarget", x, 5, go).transform;
			laser.laserSparks = Level.Object("laserSparks", x, 5, go).transform;
			return go;
		}
	}
}
