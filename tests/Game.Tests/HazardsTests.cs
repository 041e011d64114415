using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The blank level in play, and level objects added to it as a level's inspector would hold them.
	/// </summary>
	static class LevelObjects
	{
		// Level 1 from the menu, through the load screen, and Space to begin play.
		public static Max Play(Run run)
		{
			run.Do("wait 10", "press Space", "wait 120");
			LoadHandler.instance.StartLevel(1);
			run.Do("wait 300", "press Space", "wait 60");
			Assert.True(GameHandler.instance.inGame);
			return GameHandler.instance.max.GetComponent<Max>();
		}

		public static GameObject Make(string name, float x, float y, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		public static BoxCollider Trigger(GameObject go, float size)
		{
			go.layer = LayerMask.NameToLayer("Triggers");
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(size, size, 20);
			box.isTrigger = true;
			return box;
		}

		public static bool Dead(Max max)
		{
			return max.state.state == MaxStates.States.DEAD;
		}
	}

	public class HazardsTests
	{
		// A laser behind a floor button: Max walking onto the button turns it on, its beam kills him,
		// the hot cauldron beside him counts the death, and the level starts again.
		[Fact]
		public void LaserOnAButtonKillsMaxBesideTheHotCauldron()
		{
			using (Run run = new Run())
			{
				Max max = LevelObjects.Play(run);
				GameObject laser = Laser(30, 180);
				laser.GetComponent<OnOffLaser>().shoot = false;
				GameObject lift = LevelObjects.Make("CauldronLift", -10, -2);
				GameObject cauldron = LevelObjects.Make("Cauldron", -10, 5, lift);
				cauldron.AddComponent<MeshRenderer>();
				cauldron.AddComponent<RedHotCauldron>().coldPos = 0;
				GameObject button = LevelObjects.Make("LaserButton", 6, 5);
				LevelObjects.Trigger(button, 4);
				LaserOnOffTrigger trigger = button.AddComponent<LaserOnOffTrigger>();
				trigger.activationTrigger = max.gameObject;
				trigger.activationTarget = laser;
				run.Do("wait 10");
				Assert.False(LevelObjects.Dead(max));

				string log = run.Do("hold RightArrow", "wait 30", "release RightArrow");
				Assert.Contains("post OnDeath", log);
				Assert.True(LevelObjects.Dead(max));
				Assert.Contains("Killed in cauldron", log);
				Assert.True(AchievementHelper.killedByCauldron);

				run.Do("wait 300");
				Assert.True(laser == null);
				Assert.False(LevelObjects.Dead(GameHandler.instance.max.GetComponent<Max>()));
			}
		}

		// An OnOffLaser at (x, 5) whose beam runs along its local x, turned by angle about z.
		static GameObject Laser(float x, float angle)
		{
			GameObject go = LevelObjects.Make("Laser", x, 5);
			go.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			OnOffLaser laser = go.AddComponent<OnOffLaser>();
			laser.laserGraphic = LevelObjects.Make("laserGraphic", x, 5, go).transform;
			laser.laserTarget = LevelObjects.Make("laserTarget", x, 5, go).transform;
			laser.laserSparks = LevelObjects.Make("laserSparks", x, 5, go).transform;
			return go;
		}
	}
}
