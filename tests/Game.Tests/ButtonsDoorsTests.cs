using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Puts level objects into the running blank level as the level's inspector would hold them.
	/// </summary>
	static class Level
	{
		/// <summary>
		/// Boots to the menu, starts the first level as the level screen does and presses Space to
		/// start play. Max stands at x 0 on the floor (top at y 0) and walks right with D.
		/// </summary>
		public static GameHandler Start(Run run)
		{
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 60");
			foreach (MenuScreen screen in MenuHandler.instance.GetComponents<MenuScreen>())
			{
				screen.Exit();
			}
			LoadHandler.instance.StartLevel(1);
			MenuHandler.instance.state = MenuHandler.MenuStates.LOADSCREEN;
			for (int i = 0; i < 400 && GameHandler.instance == null; i++)
			{
				run.Do("wait 1");
			}
			run.Do("wait 200", "press Space", "wait 60");
			Assert.True(GameHandler.instance.inGame);
			return GameHandler.instance;
		}

		public static GameObject Object(string name, Vector3 at, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.transform.localPosition = at;
			}
			else
			{
				go.transform.position = at;
			}
			return go;
		}

		/// <summary>
		/// An object with a box collider; with a body, kinematic or not.
		/// </summary>
		public static GameObject Box(string name, Vector3 at, Vector3 size, bool body, bool kinematic = false, GameObject parent = null)
		{
			GameObject go = Object(name, at, parent);
			go.AddComponent<BoxCollider>().size = size;
			if (body)
			{
				go.AddComponent<Rigidbody>().isKinematic = kinematic;
			}
			return go;
		}

		/// <summary>
		/// A trigger zone across Max's path at x, as tall as he is.
		/// </summary>
		public static GameObject Zone(string name, float x)
		{
			GameObject go = Box(name, new Vector3(x, 5, 0), new Vector3(2, 10, 20), false);
			go.collider.isTrigger = true;
			return go;
		}

		public static void Walk(Run run, int frames)
		{
			run.Do("hold D", "wait " + frames, "release D");
		}

		public static AudioClip Clip(string name)
		{
			return (AudioClip)Resources.Load("sound/" + name, typeof(AudioClip));
		}
	}

	/// <summary>
	/// Keeps the button and trigger messages an object receives, as a door would act on them.
	/// </summary>
	public class MessageLog : MonoBehaviour
	{
		public List<string> got = new List<string>();

		void OnBtnDown()
		{
			got.Add("down");
		}

		void OnBtnUp()
		{
			got.Add("up");
		}

		void OnActivate()
		{
			got.Add("activate");
		}

		public string Text
		{
			get { return string.Join(" ", got); }
		}
	}

	public class ButtonsDoorsTests
	{
		[Fact]
		public void WeightOnPlateOpensDoorAndTimedTriggerRunsOut()
		{
			using (Run run = new Run())
			{
				GameHandler game = Level.Start(run);
				// The plate slides only up and down in its button; the door lifts by 20 in its frame.
				GameObject button = Level.Object("Button", new Vector3(-30, 0, 0));
				GameObject plate = Level.Box("Plate", new Vector3(0, 1, 0), new Vector3(10, 2, 20), true, false, button);
				plate.rigidbody.useGravity = false;
				plate.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				GameObject frame = Level.Object("DoorFrame", new Vector3(-20, 0, 0));
				GameObject door = Level.Box("Door", Vector3.zero, new Vector3(2, 20, 20), false, false, frame);
				door.AddComponent<LerpBoDoorScript>().openPosition1 = new Vector3(0, 20, 0);
				VerticalButtonScript script = button.AddComponent<VerticalButtonScript>();
				script.targetButton = plate.transform;
				script.activePOS = 0.5f;
				script.activationTarget = door;
				script.activateSound = Level.Clip("button");
				GameObject timed = Level.Zone("TimedTrigger", 10);
				TimedTrigger timedTrigger = timed.AddComponent<TimedTrigger>();
				timedTrigger.triggerObject = game.max;
				timedTrigger.triggerResetTime = 1;

				run.Do("wait 30");
				Assert.Equal(0, door.transform.localPosition.y);
				Level.Box("Weight", new Vector3(-30, 10, 0), new Vector3(4, 4, 4), true).rigidbody.mass = 5;
				run.Do("wait 360");
				Assert.True(plate.transform.localPosition.y < 0.5f);
				Assert.True(door.transform.localPosition.y > 19.5f, "door at " + door.transform.localPosition);

				Assert.False(timedTrigger.hasBeenTriggered);
				Level.Walk(run, 30);
				Assert.True(game.max.transform.position.x > 12);
				Assert.True(timedTrigger.hasBeenTriggered);
				run.Do("wait 60");
				Assert.False(timedTrigger.hasBeenTriggered);
			}
		}

		/// <summary>
		/// A plate held down and let go: one message per edge, swapped by reverseOnOff, a toggle
		/// on both edges with useOnActivate; an inactive target silences the plain plate (and
		/// stays off), while the one-time plate switches it on and sends.
		/// </summary>
		[Theory]
		[InlineData("plain", false, false, true, "down up")]
		[InlineData("plain", true, false, true, "up down")]
		[InlineData("plain", false, true, true, "activate activate")]
		[InlineData("plain", false, false, false, "")]
		[InlineData("otmb", false, false, false, "down up")]
		[InlineData("multi", false, false, true, "down up")]
		public void PlateSendsOneMessagePerEdge(string kind, bool reverse, bool onActivate, bool targetActive, string expected)
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject button = Level.Object("Button", new Vector3(-30, 0, 0));
				GameObject plate = Level.Box("Plate", new Vector3(0, 1, 0), new Vector3(10, 2, 20), true, true, button);
				MessageLog first = Level.Object("Door", new Vector3(-20, 0, 0)).AddComponent<MessageLog>();
				MessageLog second = Level.Object("Door2", new Vector3(-10, 0, 0)).AddComponent<MessageLog>();
				first.gameObject.active = targetActive;
				if (kind == "multi")
				{
					VerticalButtonScript_Multi multi = button.AddComponent<VerticalButtonScript_Multi>();
					multi.targetButton = plate.transform;
					multi.activationTargets = new GameObject[] { first.gameObject, second.gameObject };
					multi.activateSound = Level.Clip("button");
				}
				else if (kind == "otmb")
				{
					VerticalButtonScript_otmb otmb = button.AddComponent<VerticalButtonScript_otmb>();
					otmb.targetButton = plate.transform;
					otmb.activationTarget = first.gameObject;
					otmb.activateSound = Level.Clip("button");
				}
				else
				{
					VerticalButtonScript plain = button.AddComponent<VerticalButtonScript>();
					plain.targetButton = plate.transform;
					plain.activationTarget = first.gameObject;
					plain.reverseOnOff = reverse;
					plain.useOnActivate = onActivate;
					plain.activateSound = Level.Clip("button");
				}
				run.Do("wait 10");
				plate.transform.localPosition = new Vector3(0, -1, 0);
				run.Do("wait 10");
				plate.transform.localPosition = new Vector3(0, 1, 0);
				run.Do("wait 10");
				Assert.Equal(expected, first.Text);
				Assert.Equal(kind == "multi" ? expected : "", second.Text);
				Assert.Equal(expected != "", first.gameObject.active);
			}
		}

		/// <summary>
		/// Each door goes to its open place on its message and back on the next (or the closing
		/// one).
		/// </summary>
		[Theory]
		[InlineData("vertical")]
		[InlineData("horizontal")]
		[InlineData("lerp")]
		[InlineData("lerpBo2")]
		[InlineData("lanbenia")]
		public void DoorOpensOnItsMessageAndCloses(string kind)
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject frame = Level.Object("DoorFrame", new Vector3(-30, 0, 0));
				GameObject door = Level.Box("Door", Vector3.zero, new Vector3(2, 10, 20), kind == "lerp" || kind == "lanbenia", kind == "lerp", frame);
				string open = "OnActivate";
				string close = "OnActivate";
				bool horizontal = false;
				float openAt = 20;
				if (kind == "vertical")
				{
					VerticalDoorScript vertical = door.AddComponent<VerticalDoorScript>();
					vertical.openPOS = 20;
					vertical.doorSound = Level.Clip("door");
				}
				else if (kind == "horizontal")
				{
					HorizontalDoorScript sliding = door.AddComponent<HorizontalDoorScript>();
					sliding.openPOS = 20;
					sliding.doorSound = Level.Clip("door");
					open = close = "OnActivateHorizontal";
					horizontal = true;
				}
				else if (kind == "lerp")
				{
					door.AddComponent<LerpDoorScript>().openPos = 20;
				}
				else if (kind == "lerpBo2")
				{
					LerpBoDoorScript lerpBo = door.AddComponent<LerpBoDoorScript>();
					lerpBo.openPosition1 = new Vector3(0, 10, 0);
					lerpBo.openPosition2 = new Vector3(0, 20, 0);
					open = close = "OnActivate2";
				}
				else
				{
					// Rests on the floor going down; a button edge sends it up for half a second.
					door.transform.localPosition = new Vector3(0, 5, 0);
					door.rigidbody.useGravity = false;
					door.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					LanbeniaDoorMover mover = door.AddComponent<LanbeniaDoorMover>();
					mover.goingUp = false;
					mover.upSpeed = 30;
					mover.downSpeed = 30;
					open = "OnBtnDown";
					close = "OnBtnUp";
					openAt = 20;
				}
				run.Do("wait 30");
				Vector3 closed = door.transform.localPosition;
				door.SendMessage(open);
				run.Do(kind == "lanbenia" ? "wait 30" : "wait 330");
				float at = horizontal ? door.transform.localPosition.x : door.transform.localPosition.y;
				Assert.True(Mathf.Abs(at - openAt) < 0.6f, kind + " open at " + door.transform.localPosition);
				door.SendMessage(close);
				run.Do("wait 330");
				Assert.True(Vector3.Distance(door.transform.localPosition, closed) < 0.6f, kind + " closed at " + door.transform.localPosition);
			}
		}
	}
}
