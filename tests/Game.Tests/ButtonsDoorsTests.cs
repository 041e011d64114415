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
		/// Boots to the menu, starts the first level with the calls the level selection makes,
		/// waits for its HUD and presses Space to start play. Max stands at x 0 on the floor (top
		/// at y 0) and runs right with D.
		/// </summary>
		public static GameHandler Start(Run run)
		{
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
			run.Do("wait 1", "press Space", "wait 60");
			Assert.Equal(1f, Time.timeScale);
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
		/// A trigger zone across Max's path at x, as tall as he is, on the Triggers layer as the
		/// level's zones are (Max's wall and ground checks pass through it).
		/// </summary>
		public static GameObject Zone(string name, float x)
		{
			GameObject go = Box(name, new Vector3(x, 5, 0), new Vector3(2, 10, 20), false);
			go.collider.isTrigger = true;
			go.layer = LayerMask.NameToLayer("Triggers");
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

		/// <summary>
		/// Max walks through a row of zones: the unfiltered trigger answers him, the one waiting
		/// for another object does not; the kinematic triggers release their bodies (the one-time
		/// one for good, the new one flips); the sensor adds its script to its target.
		/// </summary>
		[Fact]
		public void MaxWalkingThroughZonesFiresThem()
		{
			using (Run run = new Run())
			{
				GameHandler game = Level.Start(run);
				MessageLog forMax = Level.Object("Door", new Vector3(-30, 0, 0)).AddComponent<MessageLog>();
				MessageLog forBall = Level.Object("Door2", new Vector3(-40, 0, 0)).AddComponent<MessageLog>();
				TriggerScript anyone = Level.Zone("Trigger", 4).AddComponent<TriggerScript>();
				anyone.thingToActivate = forMax.gameObject;
				TriggerScript onlyBall = Level.Zone("BallTrigger", 4).AddComponent<TriggerScript>();
				onlyBall.thingToActivate = forBall.gameObject;
				onlyBall.whatShouldTriggerMe = Level.Box("Ball", new Vector3(-50, 20, 0), Vector3.one, true, true);

				GameObject hanging = Level.Box("Rock", new Vector3(-20, 40, 0), new Vector3(4, 4, 4), true, true);
				Level.Zone("RockTrigger", 7).AddComponent<KinematicTriggerOneTime>().kinematicGameObject = hanging;
				GameObject held = Level.Box("Rock2", new Vector3(-10, 40, 0), new Vector3(4, 4, 4), true, false);
				Level.Zone("HoldTrigger", 10).AddComponent<KinematicTriggerNew>().kinematicGameObject = held;

				GameObject sensorZone = Level.Object("Sensor", new Vector3(13, 5, 0));
				sensorZone.layer = LayerMask.NameToLayer("Triggers");
				sensorZone.AddComponent<BoxCollider>().size = new Vector3(2, 10, 20);
				Sensor sensor = sensorZone.AddComponent<Sensor>();
				GameObject lamp = Level.Object("Lamp", new Vector3(-60, 20, 0));
				lamp.AddComponent<ParticleEmitter>();
				sensor.targetGameObject = lamp;
				sensor.monoScript = "OnActivateParticleController";
				run.Do("wait 10");
				Assert.True(held.rigidbody.isKinematic == false && hanging.rigidbody.isKinematic);

				Level.Walk(run, 40);
				Assert.True(game.max.transform.position.x > 14);
				Assert.Equal("down", forMax.Text);
				Assert.Equal("", forBall.Text);
				Assert.False(hanging.rigidbody.isKinematic);
				Assert.True(held.rigidbody.isKinematic);
				Assert.NotNull(lamp.GetComponent<OnActivateParticleController>());
				run.Do("wait 30");
				Assert.True(hanging.transform.position.y < 39);
				bool emitting = lamp.particleEmitter.emit;
				lamp.SendMessage("OnActivate");
				Assert.NotEqual(emitting, lamp.particleEmitter.emit);
			}
		}

		/// <summary>
		/// Two balls pass two timed zones: the secret replaces its target only while both windows
		/// are open at once.
		/// </summary>
		[Theory]
		[InlineData(20, true)]
		[InlineData(80, false)]
		public void TimedTriggersTogetherMakeTheSecret(int gap, bool made)
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject ballA = Level.Box("BallA", new Vector3(-40, 40, 0), new Vector3(2, 2, 2), true, true);
				GameObject ballB = Level.Box("BallB", new Vector3(-20, 40, 0), new Vector3(2, 2, 2), true, true);
				TimedTrigger first = Level.Box("HoopA", new Vector3(-40, 20, 0), new Vector3(4, 4, 20), false).AddComponent<TimedTrigger>();
				TimedTrigger second = Level.Box("HoopB", new Vector3(-20, 20, 0), new Vector3(4, 4, 20), false).AddComponent<TimedTrigger>();
				first.collider.isTrigger = second.collider.isTrigger = true;
				first.triggerObject = ballA;
				second.triggerObject = ballB;
				first.triggerResetTime = second.triggerResetTime = 0.5f;
				GameObject target = Level.Box("Statue", new Vector3(-30, 5, 0), new Vector3(4, 10, 4), true);
				GameObject replacer = Level.Box("SecretStatue", new Vector3(-60, 40, 0), new Vector3(4, 10, 4), true);
				TimedTriggerListener listener = Level.Object("Listener", Vector3.zero).AddComponent<TimedTriggerListener>();
				listener.trigger1 = first;
				listener.trigger2 = second;
				listener.target = target;
				listener.replacer = replacer;
				run.Do("wait 2");
				Assert.False(replacer.active);

				ballA.transform.position = new Vector3(-40, 20, 0);
				run.Do("wait " + gap);
				ballB.transform.position = new Vector3(-20, 20, 0);
				run.Do("wait 5");
				Assert.Equal(made, replacer.active);
				Assert.Equal(made, target == null);
				if (made)
				{
					Assert.Equal(-30, replacer.transform.position.x);
					Assert.True(first == null && second == null && listener == null);
				}
			}
		}

		/// <summary>
		/// The stay trigger counts only free drawings and level objects, and sends its message each
		/// frame once the count reaches its threshold while something stays inside.
		/// </summary>
		[Fact]
		public void StayTriggerWaitsForEnoughDrawings()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject zone = Level.Box("Scale", new Vector3(-30, 5, 0), new Vector3(20, 10, 20), false);
				zone.collider.isTrigger = true;
				StayTriggerScript stay = zone.AddComponent<StayTriggerScript>();
				stay.triggerThreshold = 2;
				stay.sendMessageOnTrigger = true;
				stay.messageReciever = Level.Object("Door", new Vector3(-50, 0, 0)).AddComponent<MessageLog>();
				stay.messageString = "OnActivate";
				Level.Box("Held", new Vector3(-27, 7, 0), new Vector3(2, 2, 2), true, true).AddComponent<ObjectAttributes>();
				Level.Box("Plain", new Vector3(-31, 15, 0), new Vector3(4, 4, 4), true);
				Level.Box("Crate", new Vector3(-37, 15, 0), new Vector3(4, 4, 4), true).AddComponent<ObjectAttributes>();
				run.Do("wait 60");
				Assert.Equal(1, stay.triggerCount);
				Assert.False(stay.activated);

				Level.Box("Crate2", new Vector3(-23, 15, 0), new Vector3(2, 2, 2), true).AddComponent<ObjectAttributes>();
				run.Do("wait 60");
				Assert.Equal(2, stay.triggerCount);
				Assert.True(stay.activated);
				int sent = ((MessageLog)stay.messageReciever).got.Count;
				run.Do("wait 10");
				Assert.Equal(sent + 10, ((MessageLog)stay.messageReciever).got.Count);
			}
		}

		/// <summary>
		/// Pieces in the floor Max walks over: one shows its hidden group while he touches it and
		/// hides it a while after he leaves; one drops after its delay and passes the drop on to its
		/// neighbour, both removed later; a zone matching his name frees a body a few frames after
		/// he enters and holds it again after he leaves.
		/// </summary>
		[Fact]
		public void PiecesMaxTouchesShowAndDrop()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject group = Level.Object("Platform", new Vector3(-40, 30, 0));
				GameObject part = Level.Object("Part", Vector3.zero, group);
				ActivateGOWhenMaxInCollision shows = Level.Box("ShowPiece", new Vector3(6, -5, 0), new Vector3(4, 10, 20), true, true).AddComponent<ActivateGOWhenMaxInCollision>();
				shows.GoToActivate = group;
				shows.delayDeActivateTime = 0.5f;
				GameObject drops = Level.Box("DropPiece", new Vector3(12, -5, 0), new Vector3(6, 10, 20), true, true);
				GameObject neighbour = Level.Box("DropPiece2", new Vector3(-30, -5, 0), new Vector3(6, 10, 20), true, true);
				TurnNonKinematic turn = drops.AddComponent<TurnNonKinematic>();
				turn.delay = 1.5f;
				turn.destructDelay = 0.5f;
				turn.informArr = new GameObject[] { neighbour };
				TurnNonKinematic turn2 = neighbour.AddComponent<TurnNonKinematic>();
				turn2.delay = 1.5f;
				turn2.destructDelay = 0.5f;
				turn2.informArr = new GameObject[0];
				GameObject zone = Level.Zone("CrateTrigger", 22);
				zone.GetComponent<BoxCollider>().size = new Vector3(10, 10, 20);
				KinematicTrigger byName = zone.AddComponent<KinematicTrigger>();
				byName.targetName1 = "Max";
				byName.releaseVal = 3;
				byName.holdVal = 20;
				byName.kinematicGameObject = Level.Box("Crate", new Vector3(-50, 40, 0), new Vector3(4, 4, 4), true, true);
				run.Do("wait 2");
				Assert.False(group.active || part.active);

				Level.Walk(run, 20);
				Assert.True(group.active && part.active);
				Assert.True(drops.rigidbody.isKinematic);
				Level.Walk(run, 40);
				Assert.True(GameHandler.instance.max.transform.position.x > 28);
				Assert.False(group.active || part.active);
				Assert.True(drops.rigidbody.isKinematic);
				run.Do("wait 60");
				Assert.False(drops.rigidbody.isKinematic);
				Assert.True(neighbour.rigidbody.isKinematic);
				Assert.True(byName.kinematicGameObject.rigidbody.isKinematic);
				Assert.True(byName.kinematicGameObject.transform.position.y < 39);
				run.Do("wait 120");
				Assert.True(drops == null && neighbour == null);
			}
		}
	}
}
