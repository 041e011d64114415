/*
 * Builds level objects with the visual helper components attached, advances the game with the
 * shared Run's wait and press commands, then checks where each helper left its object. Shown and
 * Add make each object: a position, a renderer from Level.Renders and a texture chosen by the
 * object's name, with the component added last. Each test starts a level first (Level.Start or
 * Level.Play), because several assertions read the game's own camera and instances.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The visual helpers (G7) a level holds: tweens, texture tilers, spinners, particles, pooled
	/// objects and timers.
	/// </summary>
	public class VisualsTests
	{
		/// <summary>
		/// An object in front of the camera with a renderer whose material shows a texture.
		/// </summary>
		static GameObject Shown(string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			// The loop below gives the texture to every shared material the returned renderer
			// holds, not only the first.
			MeshRenderer r = Level.Renders(go, 2);
			foreach (Material m in r.sharedMaterials)
			{
				// The name doubles as the resource path; when no texture of that name loads, the
				// cast null leaves the material without one.
				m.mainTexture = (Texture2D)Resources.Load("tex/" + name, typeof(Texture2D));
			}
			return go;
		}

		/// <summary>
		/// The component is added only after Shown, so it finds its renderer and texture already in
		/// place.
		/// </summary>
		static T Add<T>(string name, float x, float y) where T : Component
		{
			return Shown(name, x, y).AddComponent<T>();
		}

		[Fact]
		public void EachVisualHelperRunsInALevelWithoutAnError()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				Add<BackgroundMover>("planet", -20, 30);
				Add<BackgroundMoverUpdate>("cloud", -10, 30);
				Add<Layer>("layered", 0, 30).layers = new int[] { 3000 };
				Add<TextureManipulator>("mirrored", 10, 30).mirror = true;
				Add<TextureTiler>("tiled", 20, 30).transform.localScale = new Vector3(30, 1, 1);
				TileTexture tile = Shown("tile", 30, 30).AddComponent<TileTexture>();
				tile.tileX = 2;
				tile.tileY = 3;
				UvModder uv = Shown("uv", 40, 30).AddComponent<UvModder>();
				Add<NegateParentRotation>("upright", 50, 30).transform.Rotate(Vector3.forward, 40);
				Add<Pulsator>("pulse", 60, 30);

				GameObject fill = Shown("particleFill", -20, 20);
				fill.AddComponent<ParticleEmitter>();
				OutlinedParticles outlined = Add<OutlinedParticles>("outlined", -20, 20);
				// The outlined emitter gets 3 particles before its fill object is assigned.
				outlined.gameObject.AddComponent<ParticleEmitter>().Emit(3);
				outlined.particleFill = fill;
				GameObject sparks = Level.Asset("sparks");
				sparks.AddComponent<ParticleEmitter>();
				ColissionParticleScript crate = Add<ColissionParticleScript>("crate", -10, 20);
				crate.gameObject.AddComponent<BoxCollider>();
				crate.gameObject.AddComponent<Rigidbody>();
				crate.particleSystem = sparks;
				crate.minCollisionVelocity = 25;
				EndLevelParticles confetti = Shown("confetti", 0, 20).AddComponent<ParticleEmitter>().gameObject.AddComponent<EndLevelParticles>();
				confetti.waitTime = 1;
				Add<TimedDestruction>("shortLived", 10, 20).lifeTime = 50;
				Add<SelfRemover>("leaver", 20, 20).bounds = new Rect(-100, 30, 200, 100);

				AlphaTween alpha = Add<AlphaTween>("fader", 30, 20);
				alpha.playOnStart = true;
				alpha.targetAlpha = 1;
				PositionTween position = Add<PositionTween>("mover", 40, 20);
				position.duration = 1;
				position.targetPos = new Vector3(0, 10, 0);
				position.targetPosInRelationToStartPos = true;
				RotationTween rotation = Add<RotationTween>("turner", 50, 20);
				rotation.playOnStart = true;
				rotation.duration = 1;
				rotation.targetRot = 90;
				rotation.rotationAxis = Vector3.forward;
				ScaleTween scale = Add<ScaleTween>("grower", 60, 20);
				scale.duration = 1;
				scale.startScale = Vector3.one;
				scale.targetScale = new Vector3(2, 2, 2);

				GameObject bar = Shown("progress", -20, 10);
				Level.Renders(Level.Child("bar", bar), 1);
				Level.Renders(Level.Child("frame", bar), 1);
				Progressbar progress = bar.AddComponent<Progressbar>();
				PoolableObject pooled = Add<PoolableObject>("pooled", -10, 10);
				GameObject trail = new GameObject("trail");
				trail.AddComponent<TrailRenderer>().time = 0.5f;
				trail.AddComponent<PoolableTrailRenderer>();
				DelayedCall call = Shown("caller", 0, 10).AddComponent<DelayedCall>();
				call.delay = 1;
				// The call aims at the "tile" object by name, so Shown("tile", ...) must run
				// before this line.
				call.target = GameObject.Find("tile");
				call.message = "Nothing";

				// Do returns only what its own commands print, so log holds the output of the two
				// Do calls and not of the calls made between them.
				string log = run.Do("press Space", "wait 10");
				progress.FadeIn();
				progress.Fill(0, 0.5f);
				pooled.Create();
				log += run.Do("wait 200");
				Assert.DoesNotContain("Error:", log);
				Assert.Null(GameObject.Find("shortLived"));
				Assert.Null(GameObject.Find("leaver"));
				Assert.NotNull(GameObject.Find("sparks(Clone)"));
				Assert.NotEqual(0f, GameObject.Find("planet").transform.eulerAngles.z);
				// The object was turned 40 degrees above, yet its z angle is expected back at 0.
				Assert.Equal(0f, GameObject.Find("upright").transform.eulerAngles.z, 2);
				Assert.True(confetti.particleEmitter.emit);
				Assert.Null(call.GetComponent<DelayedCall>());
				Assert.Equal(30f, position.transform.position.y, 1);
				Assert.Equal(2f, scale.transform.localScale.y, 2);
				Assert.Equal(1f, alpha.renderer.material.color.a, 1);
				// Fill(0, 0.5f) should leave the bar's first child at half its width.
				Assert.Equal(0.5f, progress.transform.GetChild(0).localScale.x, 2);
				Assert.False(pooled.gameObject.active);
				Assert.False(trail.active);
			}
		}

		/// <summary>
		/// Tweens timed in real seconds last their duration: a 2 s fade is half way at 1 s, the
		/// secret pops after 300 steps (3 s) and bounces for its 1 s, and the flying bulp still closes
		/// on its corner after 3 s. Yoyo tweens stop at their target.
		/// </summary>
		[Fact]
		public void RealTimeTweensLastTheirDurationAndStopAtTheirTarget()
		{
			using (Run run = new Run())
			{
				// Level.Play is used here rather than Level.Start, and no press Space follows.
				Level.Play(run);
				AlphaTween alpha = Add<AlphaTween>("fader", 30, 20);
				alpha.duration = 2;
				alpha.targetAlpha = 1;
				alpha.yoyo = true;
				alpha.playOnStart = true;
				RotationTween rotation = Add<RotationTween>("turner", 50, 20);
				rotation.duration = 1;
				rotation.targetRot = 90;
				rotation.rotationAxis = Vector3.forward;
				rotation.yoyo = true;
				rotation.playOnStart = true;
				SecretFeedbackDestroy secret = Add<SecretFeedbackDestroy>("secretPop", 40, 20);
				secret.duration = 1;
				secret.targetScale = Vector3.one;
				secret.particleSystemRed = Level.Asset("red");
				PickupGotoBulp bulp = new GameObject("bulp").AddComponent<PickupGotoBulp>();
				// Only 60 waits have passed, so the 2 s fade should be part way, not at its
				// target.
				run.Do("wait 60");
				Assert.InRange(alpha.renderer.material.color.a, 0.6f, 0.9f);

				// The bulp has reached its corner; one unit off it (as when the view scrolls), it
				// closes in again.
				run.Do("wait 150");
				Camera cam = GameHandler.instance.penCam;
				// Passing minus the camera's z as the depth puts the point on the z = 0 plane;
				// with a camera at z -10 that depth is 10. The corner is 40 pixels in from the
				// right and top edges.
				Vector3 corner = cam.ScreenToWorldPoint(new Vector3(Screen.width - 40, Screen.height - 40, -cam.transform.position.z));
				bulp.transform.position = corner + Vector3.left;
				run.Do("wait 1");
				Assert.InRange((bulp.transform.position - corner).magnitude, 0f, 1f);
				// After 211 waits the secret still exists; after 60 more it is destroyed.
				Assert.True(secret != null);
				run.Do("wait 60");
				Assert.True(secret == null);
				// Yoyo tweens are expected to end at their target, alpha 1 and 90 degrees, and not
				// swing back.
				Assert.Equal(1f, alpha.renderer.material.color.a, 3);
				Assert.Equal(90f, rotation.transform.eulerAngles.z, 1);
			}
		}

		/// <summary>
		/// A trail told to fade goes back to the pool once faded; the spark holder shows one
		/// particle a spark; the tiler keeps one copy of its material.
		/// </summary>
		[Fact]
		public void TrailFadesSparksCountAndTilerKeepsOneMaterial()
		{
			using (Run run = new Run())
			{
				Level.Start(run);
				GameObject trail = new GameObject("trail");
				trail.AddComponent<TrailRenderer>().time = 0.5f;
				// With autodestroy off, the trail stays out of the pool until Fade is called.
				trail.AddComponent<PoolableTrailRenderer>().autodestroy = false;
				TextureTiler tiler = Add<TextureTiler>("tiled", 20, 30);
				PickupTempHolder sparks = Level.Emitter(new GameObject("sparks")).AddComponent<PickupTempHolder>();
				run.Do("press Space", "wait 30");
				Material tiled = tiler.renderer.sharedMaterial;
				trail.GetComponent<PoolableTrailRenderer>().Fade(null, 1);
				sparks.AddSpark();
				sparks.AddSpark();
				sparks.AddSpark();
				sparks.RemoveSpark();
				// Three sparks added and one removed leave 2 particles.
				Assert.Equal(2, sparks.particleEmitter.particleCount);
				sparks.RemoveAllSparks();
				Assert.Equal(0, sparks.particleEmitter.particleCount);
				run.Do("wait 90");
				Assert.False(trail.active);
				// The same material object must still be on the renderer after 90 waits.
				Assert.Same(tiled, tiler.renderer.sharedMaterial);
			}
		}
	}
}
