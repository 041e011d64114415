using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformsTests
	{
		static bool Flat(float angle)
		{
			return angle < 1 || angle > 359;
		}

		[Fact]
		public void BridgeCollapsesUnderMaxWhileLiftMovesAndRockBreaksCrate()
		{
			using (Run run = new Run())
			{
				GameHandler game = Level.Play(run);
				// A bridge piece set in the floor, under a holder whose buffer goes when a piece
				// falls; a lift going right and back; a crate that only its rock breaks.
				GameObject bridge = Level.Object("Bridge", 10, 0);
				GameObject buffer = Level.Box("BridgeBuffer", 10, -20, new Vector3(10, 2, 20), false);
				bridge.AddComponent<BreakingBridgeHolderScript>().bottomBuffer = buffer;
				GameObject piece = Level.Box("BridgePiece", 10, -5, new Vector3(6, 10, 20), true, true, bridge);
				piece.AddComponent<CollapsingBridge>().sendMessageToParent = true;
				CollapsingBridgeEfx efx = piece.AddComponent<CollapsingBridgeEfx>();
				efx.sound = Level.Clip("collapse");
				efx.particleSystem = (GameObject)Resources.Load("Particles_StarSplash");

				GameObject lift = Level.Box("Lift", -30, 20, new Vector3(10, 2, 20), true, true);
				KinematicMover mover = lift.AddComponent<KinematicMover>();
				mover.objectMovementX = 0.1f;
				mover.reverseMovement = true;
				mover.reverseMovementInterval = 50;

				GameObject crate = Level.Box("Crate", -50, 2, new Vector3(4, 4, 20), false);
				GameObject barrier = Level.Box("Barrier", -55, 10, new Vector3(2, 20, 20), false);
				Breakable breakable = crate.AddComponent<Breakable>();
				breakable.destroyList = new GameObject[] { barrier };
				breakable.destroyTrigger = Level.Box("Rock", -50, 12, new Vector3(2, 2, 2), true);

				Level.Walk(run, 28);
				Assert.InRange(lift.transform.position.x, -25.6f, -24.4f);
				Assert.True(bridge.transform.position.y == 0 && piece.collider != null);
				run.Do("wait 30");
				Assert.InRange(lift.transform.position.x, -30.6f, -29.4f);
				Assert.True(piece.collider == null && piece.transform.position.y < -6);
				Assert.True(buffer == null);
				Assert.NotNull(GameObject.Find("collapse sound"));
				Assert.NotNull(GameObject.Find("Particles_StarSplash(Clone)"));
				Assert.True(crate == null && barrier == null);
				run.Do("wait 60");
				Assert.True(piece == null);
				Assert.Equal(5f, game.max.transform.position.y, 1);
			}
		}

		/// <summary>
		/// Each mover goes 5 right in half a second and comes back in the next half (the kinematic
		/// one is the lift of the bridge test).
		/// </summary>
		[Theory]
		[InlineData("dynamic")]
		[InlineData("piston")]
		[InlineData("lerp")]
		[InlineData("sequencer")]
		public void MoverGoesOutAndBack(string kind)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Vector3 start = new Vector3(-30, 20, 0);
				GameObject body = Level.Box("Platform", start.x, start.y, new Vector3(10, 2, 20), true, kind == "lerp");
				body.rigidbody.useGravity = false;
				if (kind == "dynamic")
				{
					DynamicMover mover = body.AddComponent<DynamicMover>();
					mover.objectMovementX = 10;
					mover.objectRotation = 0;
					mover.reverseMovement = true;
					mover.reverseMovementInterval = 30;
				}
				else if (kind == "piston")
				{
					PistonMover piston = body.AddComponent<PistonMover>();
					piston.horizontalMovement = true;
					piston.upSpeed = piston.downSpeed = 10;
					piston.timeGoingUp = piston.timeGoingDown = 0.5f;
				}
				else if (kind == "lerp")
				{
					LerpMovementScript lerp = body.AddComponent<LerpMovementScript>();
					lerp.pathPositions = new Vector3[] { start, start + new Vector3(5, 0, 0) };
					lerp.sectionVelocities = new float[] { 2 };
				}
				else
				{
					// Its values are set before it wakes, as the level's are.
					body.active = false;
					body.AddComponent<PhysicsTweaker>();
					PhysicsSequencer sequencer = body.AddComponent<PhysicsSequencer>();
					sequencer.run = true;
					sequencer.pingPong = true;
					sequencer.duration = 50;
					sequencer.constantLinearVelocity = new Vector2(10, 0);
					body.active = true;
				}
				run.Do("wait 30");
				Assert.True(Mathf.Abs(body.transform.position.x - (start.x + 5)) < 1, kind + " out at " + body.transform.position);
				run.Do("wait 30");
				Assert.True(Vector3.Distance(body.transform.position, start) < 1, kind + " back at " + body.transform.position);
			}
		}

		/// <summary>
		/// Each reversal keeps to its own interval: the dynamic mover's spin turns at 50 frames
		/// although its movement turns at 30, the kinematic mover's spin turns with its movement.
		/// </summary>
		[Fact]
		public void MoversReverseSpinOnItsOwnInterval()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject wheel = Level.Box("Wheel", -30, 30, new Vector3(4, 4, 4), true);
				wheel.rigidbody.useGravity = false;
				DynamicMover dynamic = wheel.AddComponent<DynamicMover>();
				dynamic.objectMovementX = 1;
				dynamic.reverseMovement = dynamic.reverseRotation = true;
				dynamic.reverseMovementInterval = 30;
				dynamic.reverseRotationInterval = 50;
				KinematicMover kinematic = Level.Box("Lift", -50, 30, new Vector3(4, 4, 4), true, true).AddComponent<KinematicMover>();
				kinematic.objectMovementX = 0.1f;
				kinematic.objectRotation = 1;
				kinematic.reverseMovement = kinematic.reverseRotation = true;
				kinematic.reverseMovementInterval = kinematic.reverseRotationInterval = 50;
				run.Do("wait 55");
				Assert.True(dynamic.objectRotation < 0);
				Assert.True(kinematic.objectMovementX < 0 && kinematic.objectRotation < 0);
			}
		}

		/// <summary>
		/// A heavy body frozen on y stays at its height and keeps its mass; a body pushed up stops
		/// at the top of its motion limits; the sequencer's eased velocity is never faster than
		/// its own, either way.
		/// </summary>
		[Fact]
		public void TweakerKeepsLocksAndLimitsAndSequencerEasesBothWays()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject heavy = Level.Box("Heavy", -30, 20, new Vector3(4, 4, 4), true);
				heavy.rigidbody.mass = 500;
				heavy.rigidbody.useGravity = false;
				heavy.rigidbody.velocity = new Vector3(0, -10, 0);
				heavy.AddComponent<PhysicsTweaker>().freezeMotionY = true;
				GameObject balloon = Level.Box("Balloon", -50, 15, new Vector3(2, 2, 2), true);
				balloon.rigidbody.useGravity = false;
				PhysicsTweaker limited = balloon.AddComponent<PhysicsTweaker>();
				limited.constantLinearForce = new Vector2(0, 50);
				limited.useMotionLimits = true;
				limited.motionLimits = new Rect(-60, 10, 20, 20);
				GameObject shuttle = Level.Asleep("Shuttle", -70, 40);
				shuttle.AddComponent<BoxCollider>();
				shuttle.AddComponent<Rigidbody>().useGravity = false;
				PhysicsTweaker eased = shuttle.AddComponent<PhysicsTweaker>();
				PhysicsSequencer sequencer = shuttle.AddComponent<PhysicsSequencer>();
				sequencer.run = sequencer.pingPong = sequencer.useVelocityEasing = true;
				sequencer.duration = 40;
				sequencer.constantLinearVelocity = new Vector2(40, 0);
				Level.Wake(shuttle);
				float fastest = 0;
				for (int i = 0; i < 120; i++)
				{
					run.Do("wait 1");
					fastest = Mathf.Max(fastest, Mathf.Abs(eased.constantLinearVelocity.x));
				}
				Assert.Equal(20f, heavy.transform.position.y, 1);
				Assert.Equal(500f, heavy.rigidbody.mass);
				Assert.InRange(balloon.transform.position.y, 29f, 31f);
				Assert.Equal(Vector2.zero, limited.constantLinearForce);
				Assert.InRange(fastest, 30f, 40f);
			}
		}

		/// <summary>
		/// A follower takes the target's x (and y with followOnY) plus its offsets, and keeps its
		/// own place on the axes it does not follow.
		/// </summary>
		[Fact]
		public void FollowerKeepsItsPlaceOnAxesItDoesNotFollow()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Transform target = Level.Object("Target", -30, 20).transform;
				FollowTarget2D onY = Level.Object("OnY", 0, 0).AddComponent<FollowTarget2D>();
				onY.target = target;
				onY.xOffset = onY.yOffset = onY.zOffset = 2;
				FollowTarget2D onX = Level.Object("OnX", 0, 0).AddComponent<FollowTarget2D>();
				onX.target = target;
				onX.followOnY = false;
				onX.yOffset = onX.zOffset = 2;
				run.Do("wait 10");
				Assert.Equal(new Vector3(-28, 22, 0), onY.transform.position);
				Assert.Equal(new Vector3(-30, 0, 0), onX.transform.position);
			}
		}

		/// <summary>
		/// A tweaked body waits until Max enters the zone: the run trigger starts it, the toggle
		/// flips it on, the change trigger gives it its velocity.
		/// </summary>
		[Theory]
		[InlineData("run")]
		[InlineData("toggle")]
		[InlineData("change")]
		public void TweakedBodyStartsWhenMaxEntersZone(string kind)
		{
			using (Run run = new Run())
			{
				GameHandler game = Level.Play(run);
				GameObject body = Level.Box("Cloud", -30, 20, new Vector3(10, 2, 20), true);
				body.rigidbody.useGravity = false;
				PhysicsTweaker tweaker = body.AddComponent<PhysicsTweaker>();
				tweaker.constantLinearVelocity = new Vector2(10, 0);
				tweaker.run = false;
				GameObject zone = Level.Zone("CloudTrigger", 8);
				if (kind == "run")
				{
					PhysicsTweakerTrigger trigger = zone.AddComponent<PhysicsTweakerTrigger>();
					trigger.triggerObject = game.max;
					trigger.runObjects = new GameObject[] { body };
				}
				else if (kind == "toggle")
				{
					ToggleRunTrigger trigger = zone.AddComponent<ToggleRunTrigger>();
					trigger.target = game.max;
					trigger.runObjects = new GameObject[] { body };
				}
				else
				{
					tweaker.constantLinearVelocity = Vector2.zero;
					tweaker.run = true;
					ChangePhysicsTweakerTrigger trigger = zone.AddComponent<ChangePhysicsTweakerTrigger>();
					trigger.triggerObject = game.max;
					trigger.runObjects = new GameObject[] { body };
					trigger.constantLinearVelocity = new Vector2(10, 0);
				}
				run.Do("wait 30");
				Assert.Equal(-30, body.transform.position.x);
				Level.Walk(run, 30);
				run.Do("wait 30");
				Assert.True(tweaker.run);
				Assert.True(body.transform.position.x > -26, kind + " at " + body.transform.position);
				Assert.Equal(20f, body.transform.position.y, 1);
			}
		}

		/// <summary>
		/// Near Max, the clever body is woken by the proximity trigger and pushed towards him for
		/// its run, then its force is cleared.
		/// </summary>
		[Theory]
		[InlineData(-30)]
		[InlineData(40)]
		public void CleverBodyHeadsForMaxThenStops(float x)
		{
			using (Run run = new Run())
			{
				GameHandler game = Level.Play(run);
				GameObject body = Level.Box("Ghost", x, 20, new Vector3(4, 4, 4), true);
				body.rigidbody.useGravity = false;
				body.rigidbody.mass = 1;
				PhysicsTweaker tweaker = body.AddComponent<PhysicsTweaker>();
				body.AddComponent<ConstantForce>();
				InteligentPhysicsController clever = body.AddComponent<InteligentPhysicsController>();
				clever.reactToTarget = true;
				clever.approachTargetOnX = true;
				clever.constantLinear1ForceX = 50;
				clever.duration = 60;
				Level.Object("Proximity", game.max.transform.position.x, game.max.transform.position.y).AddComponent<ProximityTrigger>().triggerRange = 60;
				run.Do("wait 30");
				Assert.True(clever.run);
				Assert.True(Mathf.Abs(body.transform.position.x) < Mathf.Abs(x) - 2, "at " + body.transform.position);
				run.Do("wait 40");
				Assert.False(clever.run);
				Assert.Equal(Vector2.zero, tweaker.constantLinearForce);
			}
		}

		/// <summary>
		/// A rock dropped on a crate: the hard-hit crate breaks only on a fast hit (and leaves its
		/// particles); the breakable one not for a rock other than its own (its own breaks it in the
		/// bridge test).
		/// </summary>
		[Theory]
		[InlineData("hard", 2, false)]
		[InlineData("hard", 20, true)]
		[InlineData("breakable", 20, false)]
		public void CrateBreaksOnItsHit(string kind, float height, bool broken)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject crate = Level.Box("Crate", -30, 2, new Vector3(4, 4, 20), false);
				GameObject rock = Level.Box("Rock", -30, 5 + height, new Vector3(2, 2, 2), true);
				GameObject barrier = Level.Box("Barrier", -40, 10, new Vector3(2, 20, 20), false);
				if (kind == "hard")
				{
					BreakOnHardCollision hard = crate.AddComponent<BreakOnHardCollision>();
					hard.force = 50;
					hard.deathTime = 0.2f;
					hard.spawnParticles = (GameObject)Resources.Load("Particles_StarSplash");
				}
				else
				{
					Breakable breakable = crate.AddComponent<Breakable>();
					breakable.destroyTrigger = barrier;
					breakable.destroyList = new GameObject[] { barrier };
				}
				run.Do("wait 150");
				Assert.True(rock.transform.position.y < 6);
				Assert.Equal(broken, crate == null);
				Assert.False(barrier == null);
				Assert.Equal(broken && kind == "hard", GameObject.Find("Particles_StarSplash(Clone)") != null);
			}
		}

		/// <summary>
		/// Fix2D keeps a tumbling body in the plane; a plank is solid only near level; the body
		/// stripper removes the joint first, then the body and itself.
		/// </summary>
		[Fact]
		public void PlaneKeepersAndStrippersKeepTheirRules()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject tumbler = Level.Box("Tumbler", -30, 30, new Vector3(4, 4, 4), true);
				tumbler.rigidbody.useGravity = false;
				tumbler.rigidbody.velocity = new Vector3(0, 0, 5);
				tumbler.rigidbody.angularVelocity = new Vector3(1, 1, 1);
				tumbler.AddComponent<Fix2D>();
				GameObject plank = Level.Box("Plank", -40, 30, new Vector3(10, 1, 20), false);
				plank.AddComponent<OnlyActiveWhenHorizontal>();
				GameObject hinge = Level.Box("Hinge", -50, 30, new Vector3(2, 2, 2), true, true);
				hinge.AddComponent<ConfigurableJoint>();
				RemoveRigidbody stripper = hinge.AddComponent<RemoveRigidbody>();
				run.Do("wait 3");
				Assert.True(hinge.GetComponent<ConfigurableJoint>() == null && hinge.rigidbody == null && stripper == null);

				plank.transform.rotation = Quaternion.Euler(0, 0, 45);
				run.Do("wait 30");
				Assert.True(plank.collider.isTrigger);
				// Pinned before each physics step, so at most one step's drift shows.
				Assert.True(Mathf.Abs(tumbler.transform.position.z) < 0.1f);
				Vector3 euler = tumbler.transform.eulerAngles;
				Assert.True(Flat(euler.x) && Flat(euler.y) && !Flat(euler.z), "turned " + euler);
				plank.transform.rotation = Quaternion.Euler(0, 0, 185);
				run.Do("wait 1");
				Assert.False(plank.collider.isTrigger);
			}
		}
	}
}
