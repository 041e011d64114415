using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Music and sound (J22): the level's metronome and music looper, the music triggers placed in
	/// a level, and the music and sound options.
	/// </summary>
	public class MusicTests
	{
		[Fact]
		public void TheMusicKeepsTheBeatChangesLoopAndTempoOnItsTriggersAndTheOptionsMuteIt()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				// The level's tempo, where Max stands: a measure of 240 bpm lasts the one second
				// of the loop clips.
				Level.Zone("TempoTrigger", 0, 5, 4, 20).AddComponent<ChangeMusicTempo>().newTempo = 240;
				MusicTriggerWii change = Level.Zone("MusicTrigger", 20, 5, 4, 20).AddComponent<MusicTriggerWii>();
				change.changeToLoop = Level.Clip("caveLoop");
				change.secondaryLoop = Level.Clip("caveLoop2");
				GameObject waterfall = new GameObject("waterfall");
				waterfall.AddComponent<AudioSource>();
				waterfall.AddComponent<SoundOnOffHandler>().audioSources = new AudioSource[0];

				Metronom metronom = Metronom.getInstance();
				MusicLooperWii looper = (MusicLooperWii)Object.FindObjectOfType(typeof(MusicLooperWii));
				run.Do("press Space", "wait 150");
				Assert.True(metronom.musicPlay);
				Assert.Equal(1f, metronom.secondsPerMeasure);
				AudioSource music = looper.musicPlayers[looper.activePlayer].audio;
				Assert.True(music.isPlaying);
				Assert.Equal(0.8f, music.volume, 2);

				// Each eighth of the loop is a beat; eight make a measure.
				System.Collections.Generic.SortedSet<int> beats = new System.Collections.Generic.SortedSet<int>();
				int measure = metronom.measure;
				for (int i = 0; i < 60; i++)
				{
					run.Do("wait 1");
					beats.Add(metronom.beatSub8Counter);
				}
				Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, beats);
				Assert.Equal((measure + 1) % 4, metronom.measure);

				run.Do("hold D", "wait 40", "release D");
				Assert.Equal(2, metronom.measure);
				Assert.Equal("caveLoop", looper.tempMusicLoop.name);
				// Max passed it in measure 2, so measure 0 comes first: there the looper queues its
				// secondary loop, which the trigger has set, and the players cross-fade to it.
				run.Do("wait 150");
				AudioSource cave = looper.musicPlayers[looper.activePlayer].audio;
				Assert.NotSame(music, cave);
				Assert.Equal("caveLoop2", cave.clip.name);
				Assert.True(cave.isPlaying);
				Assert.False(music.isPlaying);

				// The options turn the music off and mute the sound.
				SaveHandler.Instance.backgroundMusic = false;
				SaveHandler.Instance.mute = true;
				run.Do("wait 2");
				Assert.Equal(0f, cave.volume);
				Assert.Equal(0f, waterfall.audio.volume);
				Assert.Equal(0f, AudioListener.volume);
				SaveHandler.Instance.backgroundMusic = true;
				SaveHandler.Instance.mute = false;
				run.Do("wait 2");
				Assert.Equal(0.8f, cave.volume, 2);
				Assert.Equal(1f, waterfall.audio.volume);
				Assert.Equal(1f, AudioListener.volume);

				// At the next loop start the players cross-fade back: the silent one fades in.
				int active = looper.activePlayer;
				Level.Until(run, () => looper.activePlayer != active, 300);
				run.Do("wait 1");
				Assert.InRange(looper.musicPlayers[looper.activePlayer].audio.volume, 0.01f, 0.3f);
				Assert.DoesNotContain("Error:", run.log.ToString());
			}
		}

		// The pen's suck sound loops while the delete key is held, stops while the pause menu is up
		// and goes on after.
		[Fact]
		public void ThePensSuckSoundStopsWhileTheGameIsPaused()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				AudioSource suck = GameObject.Find("suckSound").audio;
				suck.clip = Level.Clip("suck");
				run.Do("hold Q", "wait 10");
				PausesWithTheGame(run, suck);
			}
		}

		// A sound playing in a level stops while the pause menu is up and goes on once it resumes.
		internal static void PausesWithTheGame(Run run, AudioSource sound)
		{
			Assert.True(sound.isPlaying);
			run.Do("press Escape", "wait 90");
			Assert.False(sound.isPlaying);
			run.Do("mouse 960 780", "wait 5", "click left", "wait 90");
			Assert.True(sound.isPlaying);
		}

		// With no active player (-1) the looper plays nothing, from the music's start on.
		[Fact]
		public void WithNoActivePlayerTheLooperStaysSilent()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				MusicLooperWii looper = (MusicLooperWii)Object.FindObjectOfType(typeof(MusicLooperWii));
				looper.activePlayer = -1;
				run.Do("press Space", "wait 150");
				Assert.True(Metronom.getInstance().musicPlay);
				Assert.False(looper.musicPlayers[0].audio.isPlaying || looper.musicPlayers[1].audio.isPlaying);
				Assert.DoesNotContain("Error:", run.log.ToString());
			}
		}

		// The layered looper's mid2 layer, heard while Max runs, is muted with the others when the
		// options turn the music off.
		[Fact]
		public void TheMusicOffOptionMutesEveryLayerOfTheLoops()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				GameObject.Find("soundController").AddComponent<MusicLooper>();
				run.Do("hold D", "wait 30");
				AudioSource mid2 = GameObject.Find("mid21").audio;
				Assert.Equal(AudioMixer.Instance.MusicLvl, mid2.volume);
				SaveHandler.Instance.backgroundMusic = false;
				run.Do("wait 30", "release D");
				Assert.Equal(0f, GameObject.Find("bas1").audio.volume);
				Assert.Equal(0f, mid2.volume);
			}
		}

		// The music code is the prefix and digits whose first and last add up to 7; anything else
		// is no code.
		[Fact]
		public void MusicCodesAreCheckedByTheirFirstAndLastDigits()
		{
			Assert.True(MusicCodeGenerator.CheckCode(MusicCodeGenerator.CreateCode()));
			Assert.True(MusicCodeGenerator.CheckCode("HARD PLASTIC - 34"));
			Assert.False(MusicCodeGenerator.CheckCode("HARD PLASTIC - 35"));
			Assert.False(MusicCodeGenerator.CheckCode("HARD PLASTIC - "));
			Assert.False(MusicCodeGenerator.CheckCode("HARD PLASTIC - x4"));
			Assert.False(MusicCodeGenerator.CheckCode("HARD PLASTIC - 3x"));
		}

		// A trigger's ambience fades in on slot 0 while Max is inside and out when he leaves; coming
		// back before it is silent takes the same slot up again, and leaving silences it.
		[Fact]
		public void AnAmbienceTriggerFadesItsSoundInAndOutOnOneSlot()
		{
			using (Run run = new Run())
			{
				Level.Play(run);
				new GameObject("Ambience").AddComponent<AmbiencePlayer>();
				GameObject zone = Level.Zone("AmbienceTrigger", 25, 5, 40, 20);
				zone.AddComponent<AudioSource>().clip = Level.Clip("birds");
				zone.AddComponent<EnviromentSoundTrigger>().soundVolume = 0.8f;
				AudioSource slot0 = GameObject.Find("ambience2").audio;
				AudioSource slot1 = GameObject.Find("ambience3").audio;
				Level.WalkTo(run, 50);
				Assert.True(slot0.isPlaying);
				run.Do("hold LeftArrow");
				Level.Until(run, () => GameHandler.instance.max.transform.position.x < 40, 60);
				Assert.True(slot0.volume > 0);
				Assert.False(slot1.isPlaying);
				Level.Until(run, () => GameHandler.instance.max.transform.position.x < -5, 200);
				run.Do("release LeftArrow", "wait 60");
				Assert.False(slot0.isPlaying || slot1.isPlaying);
			}
		}
	}
}
