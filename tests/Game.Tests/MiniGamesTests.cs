using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The blank level with a gimmick put in by hand, as a level holds it.
	/// </summary>
	public static class Level
	{
		/// <summary>
		/// Boots to the menu, starts the first level with the calls the menu makes, and presses Space
		/// to start play.
		/// </summary>
		public static void Start(Run run)
		{
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 60");
			foreach (MenuScreen screen in MenuHandler.instance.GetComponents<MenuScreen>())
			{
				screen.Exit();
			}
			LoadHandler.instance.StartLevel(1);
			MenuHandler.instance.state = MenuHandler.MenuStates.LOADSCREEN;
			for (int i = 0; i < 600 && GameHandler.instance == null; i++)
			{
				run.Do("wait 1");
			}
			run.Do("wait 120", "press Space", "wait 30");
			Assert.True(GameHandler.instance.inGame);
		}

		/// <summary>
		/// An inactive object, so that its scripts wake only when Wake is called, after their fields
		/// are set, as when a level loads.
		/// </summary>
		public static GameObject Asleep(string name, float x, float y, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			go.active = false;
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		public static void Wake(params GameObject[] objects)
		{
			foreach (GameObject go in objects)
			{
				go.active = true;
			}
		}

		public static BoxCollider Box(GameObject go, float w, float h)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(w, h, 20);
			return box;
		}

		/// <summary>
		/// A drawing as the pen leaves it: the body on the Drawings layer with its Drawing script, the
		/// stroke a lying capsule on the DrawingColliders layer.
		/// </summary>
		public static Drawing Drawn(float x, float y, float mass, float length = 6)
		{
			GameObject go = new GameObject("Drawing");
			go.layer = LayerMask.NameToLayer("Drawings");
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<Rigidbody>().mass = mass;
			GameObject stroke = new GameObject("stroke");
			stroke.layer = LayerMask.NameToLayer("DrawingColliders");
			stroke.transform.parent = go.transform;
			stroke.transform.localPosition = Vector3.zero;
			CapsuleCollider capsule = stroke.AddComponent<CapsuleCollider>();
			capsule.direction = 0;
			capsule.height = length;
			capsule.radius = 1;
			return go.AddComponent<Drawing>();
		}
	}

	public class MiniGamesTests
	{
		// The strongman game: a drawing dropped on the plate knocks the counter up its pole to the
		// bell, which rings and throws out the reward.
		[Fact]
		public void DrawingDroppedOnTheHammerPlateRingsTheBellAndReleasesTheReward()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject plate = Level.Asleep("HammerPlate", 220, 1);
				Level.Box(plate, 12, 2);
				HammerGimickActivation activation = plate.AddComponent<HammerGimickActivation>();
				activation.force = 60;
				GameObject counter = Level.Asleep("PushCounter", 240, 5);
				counter.AddComponent<Rigidbody>();
				HammerGimickFloat floater = counter.AddComponent<HammerGimickFloat>();
				GameObject bell = Level.Asleep("Bell", 240, 70);
				bell.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("sound/bell", typeof(AudioClip));
				HammerGimickBell ringer = bell.AddComponent<HammerGimickBell>();
				GameObject reward = Level.Asleep("RewardPickup", 240, 75);
				Level.Box(reward, 4, 4);
				reward.AddComponent<Rigidbody>();
				reward.AddComponent<Pickup>();
				activation.pushCounter = counter;
				floater.bell = bell;
				ringer.pushCounter = counter;
				ringer.rewardPickup = reward;
				ringer.spawnVelocity = new Vector3(-40, 60, 0);
				Level.Wake(plate, counter, bell, reward);

				run.Do("wait 30");
				Assert.False(reward.active);
				Assert.Equal(5, counter.transform.position.y, 2);

				// A light tap from just above does not move the counter.
				Level.Drawn(215, 4, 5);
				run.Do("wait 60");
				Assert.Equal(5, counter.transform.position.y, 2);
				Assert.False(ringer.spawned);

				Level.Drawn(222, 40, 5);
				string log = run.Do("wait 90");
				Assert.True(ringer.spawned);
				Assert.Contains("NAME: Bell", log);
				Assert.True(bell.audio.isPlaying);
				Assert.True(reward.active);
				Assert.True(reward.rigidbody.velocity.x < 0);
				run.Do("wait 120");
				// The counter falls back and stays put under its start.
				Assert.InRange(counter.transform.position.y, 0, 5);
				Assert.Equal(Vector3.zero, counter.rigidbody.velocity);
			}
		}
	}
}
