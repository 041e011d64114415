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
				Level.Start(run);
				PulleyTrigger left = Platform("PlatformL", 200);
				PulleyTrigger right = Platform("PlatformR", 240);
				GameObject wheel = Level.Asleep("Pulley", 220, 40);
				Pulley pulley = wheel.AddComponent<Pulley>();
				pulley.platformL = left;
				pulley.platformR = right;
				pulley.stopper = new GameObject("Stopper");
				pulley.stopper.transform.position = new Vector3(200, 10, 0);
				Level.Wake(left.gameObject, right.gameObject, wheel);
				run.Do("wait 30");
				Assert.Equal(20, left.transform.position.y);
				Assert.Equal(20, right.transform.position.y);

				Level.Drawn(200, 30, 30);
				run.Do("wait 180");
				Assert.Equal(40, left.weight);
				Assert.InRange(left.transform.position.y, 9.8f, 10);
				Assert.Equal(40 - left.transform.position.y, right.transform.position.y, 3);
				Assert.InRange(Drawing.drawings[0].transform.position.y, 11.9f, 12.1f);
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
