using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MiniGamesTests
	{
		// The strongman game: a drawing dropped on the plate knocks the counter up its pole to the
		// bell, which rings and throws out the reward.
		[Fact]
		public void DrawingDroppedOnTheHammerPlateRingsTheBellAndReleasesTheReward()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject plate = Level.Asleep("HammerPlate", -40, 1);
				Level.Box(plate, 16, 2);
				HammerGimickActivation activation = plate.AddComponent<HammerGimickActivation>();
				activation.force = 60;
				GameObject counter = Level.Asleep("PushCounter", -20, 5);
				counter.AddComponent<Rigidbody>();
				HammerGimickFloat floater = counter.AddComponent<HammerGimickFloat>();
				GameObject bell = Level.Asleep("Bell", -20, 70);
				bell.AddComponent<AudioSource>().clip = Level.Clip("bell");
				HammerGimickBell ringer = bell.AddComponent<HammerGimickBell>();
				GameObject reward = Level.Asleep("RewardPickup", -20, 75);
				Level.Box(reward, 4, 4);
				reward.AddComponent<Rigidbody>();
				reward.AddComponent<Pickup>();
				activation.pushCounter = counter;
				floater.bell = bell;
				ringer.pushCounter = counter;
				ringer.rewardPickup = reward;
				ringer.spawnVelocity = new Vector3(40, 60, 0);
				Level.Wake(plate, counter, bell, reward);

				run.Do("wait 30");
				Assert.False(reward.active);
				Assert.Equal(5, counter.transform.position.y, 2);

				// A stroke drawn just above the plate only taps it: the counter stays put.
				Assert.NotNull(Level.Draw(run, -46, 6, -40, 6, -34, 6));
				run.Do("wait 60");
				Assert.Equal(5, counter.transform.position.y, 2);
				Assert.False(ringer.spawned);
				run.Do("press X", "wait 70");

				Assert.NotNull(Level.Draw(run, -46, 40, -40, 40, -34, 40));
				string log = run.Do("wait 90");
				Assert.True(ringer.spawned);
				Assert.Contains("NAME: Bell", log);
				Assert.True(bell.audio.isPlaying);
				Assert.True(reward.active);
				Assert.True(reward.rigidbody.velocity.x > 0);
				run.Do("wait 120");
				// The counter falls back and stays put under its start.
				Assert.InRange(counter.transform.position.y, 0, 5);
				Assert.Equal(Vector3.zero, counter.rigidbody.velocity);
			}
		}

		// Four moles, each a trigger that pops up on the gimmick's timer; a drawing must strike with
		// momentum above the mole's force to count, and the fourth strike throws out the reward.
		[Fact]
		public void FourHardHitsOnTheMolesReleaseTheReward()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject game = Level.Asleep("WackAMole", 220, 0);
				game.AddComponent<AudioSource>();
				WackAMoleGimick wack = game.AddComponent<WackAMoleGimick>();
				GameObject reward = Level.Asleep("RewardPickup", 0, 0);
				Level.Box(reward, 4, 4);
				reward.AddComponent<Rigidbody>();
				reward.AddComponent<Pickup>();
				wack.rewardPickup = reward;
				wack.pickUpPos = new Vector3(0, 20, 0);
				wack.spawnVelocity = new Vector3(0, 50, 0);
				wack.sndClips = Level.Clips(4);
				wack.moles = new GameObject[4];
				Level.Wake(game);
				Mole[] moles = new Mole[4];
				for (int i = 0; i < 4; i++)
				{
					GameObject go = Level.Asleep("Mole" + i, 205 + 10 * i, 6);
					Level.Box(go, 4, 4).isTrigger = true;
					moles[i] = go.AddComponent<Mole>();
					moles[i].myParent = game;
					moles[i].force = 300;
					moles[i].deathParticles = new GameObject("MoleDeath");
					wack.moles[i] = go;
				}
				Level.Wake(wack.moles);
				Level.Wake(reward);

				// Awake sends every mole 4 units down; the timer pops them up again.
				run.Do("wait 10");
				Assert.False(reward.active);
				Assert.InRange(moles[0].transform.position.y, 1.5f, 2.5f);
				bool rose = false;
				for (int i = 0; i < 150 && !rose; i++)
				{
					run.Do("wait 1");
					rose = System.Array.Exists(moles, m => m.imActive && m.transform.position.y > 4);
				}
				Assert.True(rose);

				// A light drawing only knocks its mole down.
				Level.Drawn(205, 30, 1);
				run.Do("wait 60");
				Assert.True(moles[0] != null);
				Assert.False(moles[0].imActive);
				for (int i = 0; i < 3; i++)
				{
					Level.Drawn(205 + 10 * i, 30, 10);
					run.Do("wait 60");
					Assert.True(moles[i] == null);
					Assert.False(reward.active);
				}
				Level.Drawn(235, 30, 10);
				Level.Until(run, () => reward.active, 60);
				Assert.True(moles[3] == null);
				Assert.Equal(220, reward.transform.position.x, 1);
				Assert.InRange(reward.transform.position.y, 20, 21);
				Assert.InRange(reward.rigidbody.velocity.y, 45, 50);
			}
		}

		// Drawings dropped into the cannon are fired up after 2 s; only a drawing flying up faster
		// than 100 downs an invader, and the third downed invader throws out the reward.
		[Fact]
		public void TheCannonShootsDrawingsAtTheInvadersAndTheThirdHitReleasesTheReward()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject game = Level.Asleep("SpaceInvaders", 220, 0);
				SpaceInvadersGimmick invaders = game.AddComponent<SpaceInvadersGimmick>();
				// Max stands in the camera trigger, which turns the camera to the game.
				GameObject low = Level.Asleep("Space Camera Trigger", 0, 10);
				Level.Box(low, 40, 20).isTrigger = true;
				low.AddComponent<CameraTargetAttributes>();
				low.AddComponent<CameraChangeTrigger>();
				GameObject reward = Level.Asleep("RewardPickup", 0, 0);
				Level.Box(reward, 4, 4);
				reward.AddComponent<Rigidbody>();
				reward.AddComponent<Pickup>();
				invaders.rewardPickup = reward;
				invaders.cameraTriggerLow = low;
				invaders.pickUpPos = new Vector3(0, 30, 0);
				invaders.goboHitSounds = Level.Clips(3);
				GameObject row = Level.Asleep("Invaders", 220, 60, game);
				GameObject[] gobos = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					gobos[i] = Level.Asleep("Invader" + i, 220, 60 + 20 * i, row);
					Level.Box(gobos[i], 6, 4).isTrigger = true;
					gobos[i].AddComponent<SpaceInvaderTrigger>().explosion = new GameObject("Explosion");
				}
				GameObject cannon = Level.Asleep("SpaceInvaderCannon", 220, 4);
				Level.Box(cannon, 10, 8).isTrigger = true;
				SpaceInvaderCannon gun = Level.Sounding<SpaceInvaderCannon>(cannon);
				gun.cannonBoom = Level.Clip("boom");
				gun.cannonFuse = Level.Clip("fuse");
				Level.Wake(game, low, reward, row, cannon);
				Level.Wake(gobos);
				run.Do("wait 10");
				Assert.False(reward.active);
				Assert.True(GameHandler.instance.camScroller.target == low.transform);

				// The first falls down through the invaders into the cannon without harm.
				Drawing first = Level.Drawn(220, 110, 10);
				run.Do("wait 90");
				Assert.Equal(0, invaders.hits);
				Assert.Single(gun.shootObjects);
				Assert.True(gobos[0] != null);
				run.Do("wait 120");
				Assert.Equal(1, invaders.hits);
				Assert.True(gobos[0] == null);
				Assert.True(first == null);
				Level.Drawn(220, 20, 10);
				run.Do("wait 180");
				Assert.Equal(2, invaders.hits);
				Assert.False(reward.active);
				Level.Drawn(220, 20, 10);
				Level.Until(run, () => reward.active, 180);
				Assert.True(gobos[2] == null);
				Assert.Equal(new Vector3(220, 30, 0), reward.transform.position);
			}
		}
	
		// The organ raises its next key on each half measure from measure 2; a key stops where it
		// strikes what lies above it (here a ledge at a set height), which picks its tone. The half
		// measure after the last key judges the attempt: every tone right throws out the reward.
		[Theory]
		[InlineData(21, true)]
		[InlineData(31, false)]
		[InlineData(26, false)]
		public void AnOrganKeyStoppedAtItsNoteWinsTheReward(float stop, bool wins)
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject organ = Level.Asleep("Organ", 220, 10);
				MusicGimmickScript music = organ.AddComponent<MusicGimmickScript>();
				music.keyNotes = new int[] { 2 };
				music.sounds = Level.Asleep("OrganSounds", 220, 10, organ);
				music.sounds.AddComponent<AudioSource>();
				music.soundFiles = Level.Clips(5);
				music.goboWhistle = Level.Asleep("GoboWhistle", 220, 10, organ);
				music.goboWhistle.AddComponent<AudioSource>().clip = Level.Clip("whistle");
				music.reward = Level.Asleep("RewardPickup", 220, 10, organ);
				Level.Box(music.reward, 4, 4);
				music.reward.AddComponent<Rigidbody>();
				music.reward.AddComponent<Pickup>();
				GameObject key = Level.Asleep("Key", 210, 10, organ);
				Level.Box(key, 4, 2);
				key.AddComponent<Rigidbody>().useGravity = false;
				MusicPipeCollider pipe = key.AddComponent<MusicPipeCollider>();
				pipe.organ = organ;
				music.keys = new GameObject[] { key };
				Level.Box(new GameObject("Ledge"), 4, 2).transform.position = new Vector3(210, 12 + stop, 0);
				Level.Wake(organ, music.sounds, music.goboWhistle, music.reward, key);
				Metronom metronome = Metronom.getInstance();
				Level.Until(run, () => metronome.measure == 2, 300);
				Assert.False(music.reward.active);
				Level.Until(run, () => metronome.beatSub8Counter == 3, 60);
				Assert.Equal(stop, key.transform.localPosition.y, 1);
				Level.Until(run, () => metronome.beatSub8Counter == 4, 30);
				run.Do("wait 2");
				Assert.Equal(wins, run.log.ToString().Contains("You Win!"));
				Assert.Equal(wins, music.reward.active);
				// The key goes back down for the next attempt.
				Assert.Equal(0, key.transform.localPosition.y);
			}
		}
	
		// Three chests by id under the pirate's head: each counts once while inside and a chest
		// taken out is subtracted; with all three in, the eye patch drops back and the secret shows,
		// after which nothing counts any more.
		[Fact]
		public void ThreeChestsUnderThePirateHeadRevealTheSecret()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject head = Level.Asleep("PirateHead", 220, 5);
				Level.Box(head, 30, 10).isTrigger = true;
				head.AddComponent<AudioSource>();
				PirateHeadGimick pirate = head.AddComponent<PirateHeadGimick>();
				pirate.hitSounds = Level.Clips(4);
				pirate.eyePatch = Level.Asleep("EyePatch", 220, 30, head).transform;
				GameObject secret = Level.Asleep("Secret", 220, 40);
				GameObject shine = Level.Asleep("Shine", 220, 40, secret);
				pirate.secretPickup = secret.transform;
				Level.Wake(head, pirate.eyePatch.gameObject, secret, shine);
				GameObject[] chests = new GameObject[4];
				for (int i = 0; i < 4; i++)
				{
					chests[i] = Level.Asleep("Chest" + i, 180, 3);
					Level.Box(chests[i], 4, 4);
					chests[i].AddComponent<Rigidbody>();
					chests[i].AddComponent<ChestScript>().id = i % 3;
				}
				Level.Wake(chests);
				run.Do("wait 5");
				Assert.False(secret.active);
				Assert.False(shine.active);
				Assert.Equal(1000, pirate.eyePatch.localPosition.y);

				chests[0].transform.position = new Vector3(210, 3, 0);
				chests[1].transform.position = new Vector3(215, 3, 0);
				// A second chest with id 0 does not count again.
				chests[3].transform.position = new Vector3(220, 3, 0);
				run.Do("wait 5");
				Assert.Equal(2, pirate.chestsFound);
				chests[1].transform.position = new Vector3(180, 3, 0);
				run.Do("wait 5");
				Assert.Equal(1, pirate.chestsFound);
				chests[2].transform.position = new Vector3(225, 3, 0);
				run.Do("wait 5");
				Assert.Equal(2, pirate.chestsFound);
				Assert.False(secret.active);
				chests[1].transform.position = new Vector3(230, 3, 0);
				string log = run.Do("wait 5");
				Assert.Contains("TADDA!!", log);
				Assert.True(secret.active);
				Assert.True(shine.active);
				Assert.Equal(new Vector3(0, 25, 0), pirate.eyePatch.localPosition);
				chests[1].transform.position = new Vector3(180, 3, 0);
				run.Do("wait 5");
				Assert.Equal(-1, pirate.chestsFound);
			}
		}
	
		// Max walking into the ship's trigger starts the sequence: the camera looks at the cannon
		// ball, which is fired after 3 s while the pickups hide; 4 s later the ship tilts to its sink
		// angle to its sinking sound, and once the monster is gone the pickups come back and the camera returns to Max.
		[Fact]
		public void MaxSetsOffTheShipSinkingAndThePickupsComeBackAfter()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject monster = Level.Asleep("MonsterDummy", 60, 5);
				Level.Box(monster, 6, 10);
				monster.AddComponent<ConfigurableJoint>();
				MonsterDummyScript dummy = Level.Sounding<MonsterDummyScript>(monster);
				// It laughs on the spot for as long as the test needs.
				dummy.state = MonsterDummyScript.States.DEAD;
				dummy.actionState = MonsterDummyScript.States.KICK;
				dummy.beforeActionIdleTime = 1000;
				dummy.monsterLaughSounds = Level.Clips(4);
				dummy.meshAnimHolder = Level.Asleep("MeshHolder", 60, 5, monster).transform;
				dummy.meshAnim = Level.Animation(dummy.meshAnimHolder.gameObject, "monster", "Laugh");
				GameObject sinker = Level.Asleep("ShipSinker", 0, 5);
				Level.Box(sinker, 10, 10).isTrigger = true;
				sinker.AddComponent<CameraTargetAttributes>();
				ShipSinker ship = sinker.AddComponent<ShipSinker>();
				ship.monster = monster;
				ship.sinkingShip = Level.Asleep("Ship", 80, 5);
				ship.cannonBall = Level.Asleep("CannonBall", 40, 20);
				ship.watchSinkingShip = Level.Asleep("WatchShip", 80, 20);
				ship.watchSinkingShip.AddComponent<CameraTargetAttributes>();
				ship.pickupHolder = Level.Asleep("Pickups", 100, 5);
				GameObject coin = Level.Asleep("Coin", 100, 5, ship.pickupHolder);
				ship.sinkRotation = 30;
				ship.rotationTime = 1;
				ship.sinkingShipSound = Level.Clip("sinking");
				Level.Wake(monster, dummy.meshAnimHolder.gameObject, sinker, ship.sinkingShip, ship.watchSinkingShip, ship.pickupHolder, coin);
				CameraScroller camera = GameHandler.instance.camScroller;

				string log = run.Do("wait 5");
				Assert.Contains("LookAtCannonBall", log);
				Assert.True(camera.target == ship.cannonBall.transform);
				Assert.False(ship.cannonBall.active);
				log = run.Do("wait 185");
				Assert.Contains("FireCannon", log);
				Assert.True(ship.cannonBall.active);
				Assert.False(coin.active);
				log = run.Do("wait 240");
				Assert.Contains("SinkShip", log);
				Assert.True(camera.target == ship.watchSinkingShip.transform);
				Assert.True(GameObject.Find("sinkingshipSound").audio.isPlaying);
				run.Do("wait 90");
				Assert.Null(GameObject.Find("sinkingshipSound"));
				Assert.Equal(30, ship.sinkingShip.transform.eulerAngles.z, 0);
				Assert.True(camera.target == monster.transform);
				Assert.False(coin.active);

				Object.Destroy(monster);
				log = run.Do("wait 5");
				Assert.Contains("rotating ship DONE", log);
				Assert.True(ship == null);
				Assert.True(coin.active);
				run.Do("wait 60");
				Assert.True(camera.target == GameHandler.instance.max.transform);
			}
		}
	
		// The pirate ship rocks by a fixed angle a frame and turns back at a tilt of about 2.3
		// degrees; the flying saucer shuttles to its end point and back, turning round at each end.
		// The ship holds still in freeze mode.
		[Fact]
		public void PirateShipRocksAndFlyingSaucerShuttles()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject ship = Level.Asleep("PirateShip", 220, 20);
				PirateShip rocking = ship.AddComponent<PirateShip>();
				GameObject route = Level.Asleep("SaucerRoute", 220, 60);
				GameObject saucer = Level.Asleep("FlyingSaucer", 220, 60, route);
				FlyingSaucerScript flying = saucer.AddComponent<FlyingSaucerScript>();
				flying.endPositionX = 40;
				flying.movementSpeed = 0.5f;
				Level.Wake(ship, route, saucer);

				float most = 0;
				for (int i = 0; i < 120; i++)
				{
					run.Do("wait 1");
					most = Mathf.Max(most, Mathf.Abs(ship.transform.rotation.z));
				}
				Assert.InRange(most, 0.019f, 0.0205f);
				Assert.True(rocking.rotSpeed < 0);
				Assert.Equal(40, saucer.transform.localPosition.x, 0);
				Assert.Equal(180, saucer.transform.eulerAngles.y, 0);
				run.Do("wait 60");
				Assert.Equal(20, saucer.transform.localPosition.x, 0);

				run.Do("press Space");
				Quaternion frozen = ship.transform.rotation;
				run.Do("wait 10");
				Assert.Equal(frozen, ship.transform.rotation);
			}
		}
	}
}
