using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RopesTests
	{
		// Two platforms hung over a pulley, each weighing what rests on it: the side a drawing lands
		// on sinks to the stopper while the other rises as far.
		[Fact]
		public void ADrawingOnOnePulleyPlatformLowersItAndRaisesTheOther()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				PulleyTrigger left = Platform("PlatformL", -50);
				PulleyTrigger right = Platform("PlatformR", -25);
				GameObject wheel = Level.Asleep("Pulley", -37, 40);
				Pulley pulley = wheel.AddComponent<Pulley>();
				pulley.platformL = left;
				pulley.platformR = right;
				pulley.stopper = new GameObject("Stopper");
				pulley.stopper.transform.position = new Vector3(-50, 10, 0);
				Level.Wake(left.gameObject, right.gameObject, wheel);
				run.Do("wait 30");
				Assert.Equal(20, left.transform.position.y);
				Assert.Equal(20, right.transform.position.y);

				Drawing drawing = Level.Draw(run, -54, 30, -50, 30, -46, 30);
				run.Do("wait 180");
				// The weight steps by 5 toward the platform's mass and the drawing's.
				Assert.InRange(left.weight, 10 + drawing.rigidbody.mass - 5, 10 + drawing.rigidbody.mass + 5);
				Assert.InRange(left.transform.position.y, 9.8f, 10);
				Assert.Equal(40 - left.transform.position.y, right.transform.position.y, 3);
			}
		}

		// Anything lying just under the heavier platform holds the pulley still until it is taken
		// away.
		[Fact]
		public void PulleyIsHeldByWhatLiesUnderTheHeavierSide()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				PulleyTrigger left = Platform("PlatformL", 200);
				PulleyTrigger right = Platform("PlatformR", 240);
				GameObject wheel = Level.Asleep("Pulley", 220, 40);
				Pulley pulley = wheel.AddComponent<Pulley>();
				pulley.platformL = left;
				pulley.platformR = right;
				pulley.stopper = new GameObject("Stopper");
				pulley.stopper.transform.position = new Vector3(200, 10, 0);
				GameObject rock = Level.Box(new GameObject("Rock"), 4, 2).gameObject;
				rock.transform.position = new Vector3(200, 17.5f, 0);
				Level.Wake(left.gameObject, right.gameObject, wheel);

				Level.Drawn(200, 30, 30);
				run.Do("wait 90");
				Assert.Equal(40, left.weight);
				Assert.Equal(20, left.transform.position.y);
				Assert.Equal(20, right.transform.position.y);

				Object.Destroy(rock);
				run.Do("wait 180");
				Assert.InRange(left.transform.position.y, 9.8f, 10);
				Assert.Equal(40 - left.transform.position.y, right.transform.position.y, 3);
			}
		}

		// A drawing swinging into the hook is hung on a hinge from the hook's holder; the hook takes
		// no other drawing until its drawing is gone.
		[Fact]
		public void HookHangsOneDrawingAtATime()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject holder = Level.Asleep("Crane", 220, 40);
				holder.AddComponent<Rigidbody>().isKinematic = true;
				GameObject hook = Level.Asleep("Hook", 220, 37, holder);
				Level.Box(hook, 4, 4).isTrigger = true;
				hook.AddComponent<HookTrigger>();
				Level.Wake(holder, hook);

				Drawing first = Level.Drawn(220, 50, 5);
				string log = run.Do("wait 30");
				Assert.Contains("we have got a drawing!!", log);
				HingeJoint hinge = holder.GetComponent<HingeJoint>();
				Assert.True(hinge.connectedBody == first.rigidbody);
				Assert.Equal(new Vector3(0, -3, 0), hinge.anchor);
				Assert.Equal(Vector3.forward, hinge.axis);
				Assert.True(hinge.useLimits);
				Assert.Equal(-45, hinge.limits.min);
				Assert.Equal(45, hinge.limits.max);

				Level.Drawn(220, 50, 5);
				run.Do("wait 30");
				Assert.Single(holder.transform.GetComponents(typeof(HingeJoint)));
				Assert.True(holder.GetComponent<HingeJoint>().connectedBody == first.rigidbody);

				first.Delete(false);
				Drawing third = Level.Drawn(220, 50, 5);
				run.Do("wait 30");
				Assert.Single(holder.transform.GetComponents(typeof(HingeJoint)));
				Assert.True(holder.GetComponent<HingeJoint>().connectedBody == third.rigidbody);
			}
		}

		// A scale: a pan whose weight sinks drives its side down and the other up, faster each step
		// up to MAX_SPEED; when the weights even out, returnToCenter brings the pans level again.
		[Fact]
		public void ScaleTipsTowardTheHeavierPanAndComesBackLevel()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject arms = Level.Asleep("Scale", 220, 20);
				GameObject ls = Level.Asleep("LeftPan", 200, 20, arms);
				GameObject rs = Level.Asleep("RightPan", 240, 20, arms);
				WeightHandler leftWeight = Level.Asleep("LeftSpring", 200, 22, ls).AddComponent<WeightHandler>();
				WeightHandler rightWeight = Level.Asleep("RightSpring", 240, 22, rs).AddComponent<WeightHandler>();
				ScaleHandler scale = arms.AddComponent<ScaleHandler>();
				scale.leftScale = leftWeight;
				scale.rightScale = rightWeight;
				scale.LS = ls.transform;
				scale.RS = rs.transform;
				scale.returnToCenter = true;
				Level.Wake(arms, ls, rs, leftWeight.gameObject, rightWeight.gameObject);
				run.Do("wait 30");
				Assert.Equal(20, ls.transform.position.y);

				// A load presses the left spring down by 1.
				leftWeight.transform.localPosition -= Vector3.up;
				run.Do("wait 6");
				// About ten steps of 0.01 s: 0.01 + 0.02 + ... + 0.1 = 0.55 each way.
				Assert.Equal(1, leftWeight.weight, 3);
				Assert.InRange(ls.transform.position.y, 19.3f, 19.6f);
				run.Do("wait 60");
				Assert.Equal(20 + (20 - ls.transform.position.y), rs.transform.position.y, 3);
				Assert.True(ls.transform.position.y < 10);

				leftWeight.transform.localPosition += Vector3.up;
				run.Do("wait 120");
				Assert.InRange(rs.transform.position.y - ls.transform.position.y, -1, 1);
			}
		}

		// A hook trolley's rope scrolls and its wheels turn with the hook's speed along x; a mirrored
		// trolley turns its wheels the other way. Everything holds still in freeze mode.
		[Theory]
		[InlineData(0, -100, -1.5f)]
		[InlineData(180, 100, 1.5f)]
		public void HookTrolleyWheelsAndRopeFollowTheHook(float turned, float wheelDegrees, float ropeOffset)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject trolley = Level.Asleep("Trolley", 220, 40);
				trolley.transform.rotation = Quaternion.Euler(0, turned, 0);
				HookAnimateRopeAndWheels animate = trolley.AddComponent<HookAnimateRopeAndWheels>();
				animate.rope = new GameObject("Rope");
				animate.rope.AddComponent<MeshRenderer>().material = (Material)Resources.Load("mat/rope", typeof(Material));
				animate.wheel1 = new GameObject("Wheel1");
				animate.wheel2 = new GameObject("Wheel2");
				animate.hook = new GameObject("Hook");
				Rigidbody hook = animate.hook.AddComponent<Rigidbody>();
				hook.useGravity = false;
				hook.velocity = new Vector3(10, 0, 0);
				Level.Wake(trolley);
				run.Do("wait 60");
				Assert.Equal(Quaternion.Euler(0, 0, wheelDegrees).eulerAngles.z, animate.wheel1.transform.eulerAngles.z, 0);
				Assert.Equal(animate.wheel1.transform.rotation, animate.wheel2.transform.rotation);
				Assert.Equal(ropeOffset, animate.rope.renderer.material.GetTextureOffset("_MainTex").x, 1);

				run.Do("press Space");
				Assert.True(GameHandler.instance.freezeMode);
				Quaternion frozen = animate.wheel1.transform.rotation;
				run.Do("wait 30");
				Assert.Equal(frozen, animate.wheel1.transform.rotation);
			}
		}

		// Rope sections are capsule children with bodies; a rope set not to collide turns collisions
		// off on every child, and deActivate makes all of them kinematic until it is cleared.
		[Fact]
		public void RopeSectionsStopAndGoWithDeActivate()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject go = Level.Asleep("Rope", 220, 60);
				Rope rope = go.AddComponent<Rope>();
				rope.detectCollisions = false;
				Rigidbody[] parts = new Rigidbody[4];
				for (int i = 0; i < 4; i++)
				{
					GameObject part = Level.Asleep(i < 3 ? "Section" + i : "Controller", 220, 60 - 4 * i, go);
					parts[i] = part.AddComponent<Rigidbody>();
					parts[i].useGravity = false;
					if (i < 3)
					{
						part.AddComponent<CapsuleCollider>().height = 4;
					}
				}
				Level.Wake(go);
				Level.Wake(parts[0].gameObject, parts[1].gameObject, parts[2].gameObject, parts[3].gameObject);
				run.Do("wait 5");
				Assert.All(parts, p => Assert.False(p.detectCollisions));
				Assert.All(parts, p => Assert.False(p.isKinematic));
				rope.deActivate = true;
				run.Do("wait 2");
				Assert.All(parts, p => Assert.True(p.isKinematic));
				rope.deActivate = false;
				run.Do("wait 2");
				Assert.All(parts, p => Assert.False(p.isKinematic));
			}
		}

		// Near Max the wheel's angular drag rises as he closes in, up to maxAngularDrag; farther
		// than startDistance it is spun at distance * divider, up to maxPushForce.
		[Theory]
		[InlineData(40, 3, 0)]
		[InlineData(150, 0.05f, 7.5f)]
		[InlineData(400, 0.05f, 10)]
		public void RollingWheelBrakesNearMaxAndSpinsFarFromHim(float distance, float drag, float spin)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				Vector3 max = GameHandler.instance.max.transform.position;
				GameObject wheel = Level.Asleep("Wheel", max.x, max.y + distance);
				Rigidbody body = wheel.AddComponent<Rigidbody>();
				body.useGravity = false;
				RollingWheelElastic elastic = wheel.AddComponent<RollingWheelElastic>();
				elastic.maxPushForce = 10;
				Level.Wake(wheel);
				run.Do("wait 1");
				Assert.Equal(drag, body.angularDrag, 2);
				Assert.Equal(spin, body.angularVelocity.z, 1);
			}
		}

		// A kinematic platform 12 wide that weighs itself (mass 10).
		static PulleyTrigger Platform(string name, float x)
		{
			GameObject go = Level.Asleep(name, x, 20);
			Level.Box(go, 12, 2);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.mass = 10;
			return go.AddComponent<PulleyTrigger>();
		}
	}
}
