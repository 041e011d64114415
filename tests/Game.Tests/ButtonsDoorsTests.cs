using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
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
				GameHandler game = Level.Play(run);
				// The plate slides only up and down in its button, 3 above the floor that stops it;
				// the door lifts by 20 in its frame.
				GameObject button = Level.Object("Button", -30, 3);
				GameObject plate = Level.Box("Plate", -30, 4, new Vector3(10, 2, 20), true, false, button);
				plate.rigidbody.useGravity = false;
				plate.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				GameObject frame = Level.Object("DoorFrame", -20, 0);
				GameObject door = Level.Box("Door", -20, 0, new Vector3(2, 20, 20), false, false, frame);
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
				Level.Box("Weight", -30, 10, new Vector3(4, 4, 4), true).rigidbody.mass = 5;
				run.Do("wait 360");
				Assert.Equal(1f, plate.transform.position.y, 2);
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
		/// stays off), while the one-time plate switches it on and sends; the multi plate still
		/// sends once per edge to its other target.
		/// </summary>
		[Theory]
		[InlineData("plain", false, false, true, "down up")]
		[InlineData("plain", true, false, true, "up down")]
		[InlineData("plain", false, true, true, "activate activate")]
		[InlineData("plain", false, false, false, "")]
		[InlineData("otmb", false, false, false, "down up")]
		[InlineData("multi", false, false, true, "down up")]
		[InlineData("multi", false, false, false, "")]
		public void PlateSendsOneMessagePerEdge(string kind, bool reverse, bool onActivate, bool targetActive, string expected)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject button = Level.Object("Button", -30, 0);
				GameObject plate = Level.Box("Plate", -30, 1, new Vector3(10, 2, 20), true, true, button);
				MessageLog first = Level.Object("Door", -20, 0).AddComponent<MessageLog>();
				MessageLog second = Level.Object("Door2", -10, 0).AddComponent<MessageLog>();
				first.gameObject.active = targetActive;
				if (kind == "multi")
				{
					VerticalButtonScript_Multi multi = button.AddComponent<VerticalButtonScript_Multi>();
					multi.targetButton = plate.transform;
					multi.activationTargets = new GameObject[] { second.gameObject, first.gameObject };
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
				Assert.Equal(kind == "multi" ? "down up" : "", second.Text);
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
		[InlineData("lerpBoShort")]
		[InlineData("lanbenia")]
		public void DoorOpensOnItsMessageAndCloses(string kind)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject frame = Level.Object("DoorFrame", -30, 0);
				GameObject door = Level.Box("Door", -30, 0, new Vector3(2, 10, 20), kind == "lerp" || kind == "lanbenia", kind == "lerp", frame);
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
				else if (kind == "lerpBoShort")
				{
					door.AddComponent<LerpBoDoorScript>().openPosition1 = new Vector3(0, 0.8f, 0);
					openAt = 0.8f;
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
				GameHandler game = Level.Play(run);
				MessageLog forMax = Level.Object("Door", -30, 0).AddComponent<MessageLog>();
				MessageLog forBall = Level.Object("Door2", -40, 0).AddComponent<MessageLog>();
				TriggerScript anyone = Level.Zone("Trigger", 4).AddComponent<TriggerScript>();
				anyone.thingToActivate = forMax.gameObject;
				TriggerScript onlyBall = Level.Zone("BallTrigger", 4).AddComponent<TriggerScript>();
				onlyBall.thingToActivate = forBall.gameObject;
				onlyBall.whatShouldTriggerMe = Level.Box("Ball", -50, 20, Vector3.one, true, true);

				GameObject hanging = Level.Box("Rock", -20, 40, new Vector3(4, 4, 4), true, true);
				Level.Zone("RockTrigger", 7).AddComponent<KinematicTriggerOneTime>().kinematicGameObject = hanging;
				GameObject held = Level.Box("Rock2", -10, 40, new Vector3(4, 4, 4), true, false);
				Level.Zone("HoldTrigger", 10).AddComponent<KinematicTriggerNew>().kinematicGameObject = held;

				GameObject sensorZone = Level.Object("Sensor", 13, 5);
				sensorZone.layer = LayerMask.NameToLayer("Triggers");
				sensorZone.AddComponent<BoxCollider>().size = new Vector3(2, 10, 20);
				Sensor sensor = sensorZone.AddComponent<Sensor>();
				GameObject lamp = Level.Object("Lamp", -60, 20);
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
		/// A sensor set to act once adds its script on the first entry only; one that anything
		/// sets off and that undoes on exit keeps its script and prefab while something is inside,
		/// and takes them away when the last one leaves.
		/// </summary>
		[Fact]
		public void SensorsActOnceOrWhileSomethingIsInside()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Sensor once = Level.Box("Sensor", -30, 30, new Vector3(4, 4, 20), false).AddComponent<Sensor>();
				Sensor held = Level.Box("Sensor2", -50, 30, new Vector3(4, 4, 20), false).AddComponent<Sensor>();
				once.targetGameObject = Level.Emitter(Level.Object("Lamp", -70, 30));
				held.targetGameObject = Level.Emitter(Level.Object("Lamp2", -80, 30));
				once.monoScript = held.monoScript = "OnActivateParticleController";
				once.onlyTriggerOnce = true;
				held.removeOnExit = true;
				held.prefabToCreate = Level.Asset("Glow");
				GameObject a = Level.Box("BallA", -30, 60, Vector3.one, true, true);
				GameObject b = Level.Box("BallB", -50, 60, Vector3.one, true, true);
				foreach (float y in new float[] { 30, 60, 30 })
				{
					a.transform.position = new Vector3(-30, y, 0);
					run.Do("wait 3");
				}
				Assert.Single(once.targetGameObject.transform.GetComponents<OnActivateParticleController>());

				a.transform.position = b.transform.position = held.transform.position;
				run.Do("wait 3");
				a.transform.position = new Vector3(-30, 60, 0);
				run.Do("wait 3");
				Assert.True(held.targetGameObject.GetComponent<OnActivateParticleController>() != null);
				Assert.True(GameObject.Find("Glow(Clone)") != null);
				b.transform.position = new Vector3(-50, 60, 0);
				run.Do("wait 3");
				Assert.Empty(held.targetGameObject.transform.GetComponents<OnActivateParticleController>());
				Assert.True(GameObject.Find("Glow(Clone)") == null);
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
				Level.Play(run);
				GameObject ballA = Level.Box("BallA", -40, 40, new Vector3(2, 2, 2), true, true);
				GameObject ballB = Level.Box("BallB", -20, 40, new Vector3(2, 2, 2), true, true);
				TimedTrigger first = Level.Box("HoopA", -40, 20, new Vector3(4, 4, 20), false).AddComponent<TimedTrigger>();
				TimedTrigger second = Level.Box("HoopB", -20, 20, new Vector3(4, 4, 20), false).AddComponent<TimedTrigger>();
				first.collider.isTrigger = second.collider.isTrigger = true;
				first.triggerObject = ballA;
				second.triggerObject = ballB;
				first.triggerResetTime = second.triggerResetTime = 0.5f;
				GameObject target = Level.Box("Statue", -30, 5, new Vector3(4, 10, 4), true);
				GameObject replacer = Level.Box("SecretStatue", -60, 40, new Vector3(4, 10, 4), true);
				TimedTriggerListener listener = Level.Object("Listener", 0, 0).AddComponent<TimedTriggerListener>();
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
		/// The stay trigger counts only free drawings and level objects (a body it did not count
		/// takes nothing off when it leaves), and sends its message each frame once the count
		/// reaches its threshold while something stays inside; one set to a target counts it.
		/// </summary>
		[Fact]
		public void StayTriggerWaitsForEnoughDrawings()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject zone = Level.Box("Scale", -30, 5, new Vector3(20, 10, 20), false);
				zone.collider.isTrigger = true;
				StayTriggerScript stay = zone.AddComponent<StayTriggerScript>();
				stay.triggerThreshold = 2;
				stay.sendMessageOnTrigger = true;
				stay.messageReciever = Level.Object("Door", -50, 0).AddComponent<MessageLog>();
				stay.messageString = "OnActivate";
				GameObject aimedZone = Level.Box("Basket", 30, 5, new Vector3(10, 10, 20), false);
				aimedZone.collider.isTrigger = true;
				StayTriggerScript aimed = aimedZone.AddComponent<StayTriggerScript>();
				aimed.useTarget = true;
				aimed.target = Level.Box("Ball", 30, 15, new Vector3(2, 2, 2), true).transform;
				Level.Box("Held", -27, 7, new Vector3(2, 2, 2), true, true).AddComponent<ObjectAttributes>();
				GameObject plain = Level.Box("Plain", -31, 15, new Vector3(4, 4, 4), true);
				Level.Box("Crate", -37, 15, new Vector3(4, 4, 4), true).AddComponent<ObjectAttributes>();
				run.Do("wait 60");
				Assert.Equal(1, stay.triggerCount);
				Assert.False(stay.activated);
				plain.transform.position = new Vector3(-60, 15, 0);
				run.Do("wait 5");
				Assert.Equal(1, stay.triggerCount);

				Level.Box("Crate2", -23, 15, new Vector3(2, 2, 2), true).AddComponent<ObjectAttributes>();
				run.Do("wait 60");
				Assert.Equal(2, stay.triggerCount);
				Assert.True(stay.activated);
				int sent = ((MessageLog)stay.messageReciever).got.Count;
				run.Do("wait 10");
				Assert.Equal(sent + 10, ((MessageLog)stay.messageReciever).got.Count);
				Assert.True(aimed.activated);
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
				Level.Play(run);
				GameObject group = Level.Object("Platform", -40, 30);
				GameObject part = Level.Object("Part", -40, 30, group);
				ActivateGOWhenMaxInCollision shows = Level.Box("ShowPiece", 6, -5, new Vector3(4, 10, 20), true, true).AddComponent<ActivateGOWhenMaxInCollision>();
				shows.GoToActivate = group;
				shows.delayDeActivateTime = 0.5f;
				GameObject drops = Level.Box("DropPiece", 12, -5, new Vector3(6, 10, 20), true, true);
				GameObject neighbour = Level.Box("DropPiece2", -30, -5, new Vector3(6, 10, 20), true, true);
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
				byName.kinematicGameObject = Level.Box("Crate", -50, 40, new Vector3(4, 4, 4), true, true);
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
