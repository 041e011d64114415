using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The blank level in play, driven as the player drives it, and level objects put into it as
	/// the level's inspector would hold them.
	/// </summary>
	static class Level
	{
		/// <summary>
		/// Boots to the main menu and starts a level with the calls the level selection makes on a
		/// press (LevelSelectionScreen.ExitScreen: the screens leave, LoadHandler.StartLevel, state
		/// LOADSCREEN), then runs frames until the level shows its HUD (still frozen). Returns the
		/// scenes passed.
		/// </summary>
		public static List<string> Start(Run run, int level = 1)
		{
			run.Do("wait 10", "press Space", "wait 120", "press Space", "wait 60");
			foreach (MenuScreen screen in MenuHandler.instance.GetComponents<MenuScreen>())
			{
				screen.Exit();
			}
			MenuHandler.instance.HideBackButton();
			LoadHandler.GetInstance().StartLevel(level);
			MenuHandler.instance.state = MenuHandler.MenuStates.LOADSCREEN;
			List<string> scenes = new List<string> { Application.loadedLevelName };
			for (int i = 0; i < 600 && !(GameHandler.instance != null && GameHandler.instance.inGame && MenuHandler.instance.GetComponent<HudScreen>() != null); i++)
			{
				run.Do("wait 1");
				if (scenes[scenes.Count - 1] != Application.loadedLevelName)
				{
					scenes.Add(Application.loadedLevelName);
				}
			}
			run.Do("wait 1");
			return scenes;
		}

		/// <summary>
		/// The first level started and Space pressed to play. Max stands at x 0 on the floor (top at
		/// y 0) and runs right with D.
		/// </summary>
		public static GameHandler Play(Run run)
		{
			Start(run);
			run.Do("press Space", "wait 60");
			Assert.Equal(1f, Time.timeScale);
			return GameHandler.instance;
		}

		/// <summary>
		/// Runs Max from the start through the pickup, the secret and into the end zone, then
		/// waits for the end screen to count up and show its buttons.
		/// </summary>
		public static string Finish(Run run)
		{
			string log = run.Do("press Space", "hold D", "wait 330", "release D");
			Assert.IsType<EndlevelScreen>(MenuHandler.instance.GetComponent<EndlevelScreen>());
			return log + run.Do("wait 400");
		}

		/// <summary>
		/// The mouse command that puts the pen on a point of the level.
		/// </summary>
		public static string Mouse(float x, float y)
		{
			Vector3 p = GameHandler.instance.cam.WorldToScreenPoint(new Vector3(x, y, 0));
			return string.Format(CultureInfo.InvariantCulture, "mouse {0:0} {1:0}", p.x, p.y);
		}

		/// <summary>
		/// A stroke with the left button through level points given as x, y pairs; returns the
		/// drawing it makes.
		/// </summary>
		public static Drawing Draw(Run run, params float[] xy)
		{
			run.Do(Mouse(xy[0], xy[1]), "mousedown left");
			for (int i = 2; i < xy.Length; i += 2)
			{
				run.Do(Mouse(xy[i], xy[i + 1]));
			}
			run.Do("mouseup left");
			return Drawing.lastDrawn;
		}

		public static void Walk(Run run, int frames)
		{
			run.Do("hold D", "wait " + frames, "release D");
		}

		/// <summary>
		/// Walks Max right (holding the arrow key) until he passes x, then lets go.
		/// </summary>
		public static void WalkTo(Run run, float x)
		{
			run.Do("hold RightArrow");
			for (int i = 0; i < 300 && GameHandler.instance.max.transform.position.x < x; i++)
			{
				run.Do("wait 1");
			}
			run.Do("release RightArrow");
		}

		/// <summary>
		/// Runs frames until the condition holds, at most the given number.
		/// </summary>
		public static void Until(Run run, System.Func<bool> condition, int frames)
		{
			for (int i = 0; i < frames && !condition(); i++)
			{
				run.Do("wait 1");
			}
			Assert.True(condition());
		}

		public static bool Dead(Max max)
		{
			return max.state.state == MaxStates.States.DEAD;
		}

		/// <summary>
		/// An object at a level point (under the parent, if one is given).
		/// </summary>
		public static GameObject Object(string name, float x, float y, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>
		/// An inactive object, so that its scripts wake only when Wake is called, after their fields
		/// are set, as when a level loads.
		/// </summary>
		public static GameObject Asleep(string name, float x, float y, GameObject parent = null)
		{
			GameObject go = Object(name, x, y, parent);
			go.active = false;
			return go;
		}

		public static void Wake(params GameObject[] objects)
		{
			foreach (GameObject go in objects)
			{
				go.active = true;
			}
		}

		public static GameObject Child(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		public static BoxCollider Box(GameObject go, float w, float h)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(w, h, 20);
			return box;
		}

		/// <summary>
		/// An object with a box collider; with a body, kinematic or not.
		/// </summary>
		public static GameObject Box(string name, float x, float y, Vector3 size, bool body, bool kinematic = false, GameObject parent = null)
		{
			GameObject go = Object(name, x, y, parent);
			go.AddComponent<BoxCollider>().size = size;
			if (body)
			{
				go.AddComponent<Rigidbody>().isKinematic = kinematic;
			}
			return go;
		}

		/// <summary>
		/// A trigger box on the Triggers layer, as the level's zones are (Max's wall and ground
		/// checks pass through it).
		/// </summary>
		public static GameObject Zone(string name, float x, float y, float w, float h)
		{
			GameObject go = Object(name, x, y);
			go.layer = LayerMask.NameToLayer("Triggers");
			Box(go, w, h).isTrigger = true;
			return go;
		}

		/// <summary>
		/// A zone across Max's path at x, as tall as he is.
		/// </summary>
		public static GameObject Zone(string name, float x)
		{
			return Zone(name, x, 5, 2, 10);
		}

		/// <summary>
		/// A drawing as the pen leaves it: the body on the Drawings layer with its Drawing script, the
		/// stroke a lying capsule on the DrawingColliders layer.
		/// </summary>
		public static Drawing Drawn(float x, float y, float mass, float length = 6)
		{
			GameObject go = Object("Drawing", x, y);
			go.layer = LayerMask.NameToLayer("Drawings");
			go.tag = "Drawings";
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.mass = mass;
			body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			GameObject stroke = Child("stroke", go);
			stroke.layer = LayerMask.NameToLayer("DrawingColliders");
			CapsuleCollider capsule = stroke.AddComponent<CapsuleCollider>();
			capsule.direction = 0;
			capsule.height = length;
			capsule.radius = 1;
			Drawing drawing = go.AddComponent<Drawing>();
			drawing.inkAmount = length;
			drawing.deleteEffect = GameHandler.instance.penScript.drawingAttributes.particleOnDeleteEffect;
			return drawing;
		}

		/// <summary>
		/// A prefab asset the level refers to: it runs nothing until instantiated (made as the
		/// player's level scene makes its assets).
		/// </summary>
		public static GameObject Asset(string name)
		{
			MethodInfo create = typeof(GameObject).GetMethod("CreateAsset", BindingFlags.NonPublic | BindingFlags.Static);
			return (GameObject)create.Invoke(null, new object[] { name });
		}

		/// <summary>
		/// The object with a particle emitter, as burbParticles and explosion parts are.
		/// </summary>
		public static GameObject Emitter(GameObject go)
		{
			go.AddComponent<ParticleEmitter>();
			return go;
		}

		public static T Sounding<T>(GameObject go) where T : Component
		{
			go.AddComponent<AudioSource>();
			go.AddComponent<Audio>();
			return go.AddComponent<T>();
		}

		public static MeshRenderer Renders(GameObject go, int materials)
		{
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			Material[] list = new Material[materials];
			for (int i = 0; i < materials; i++)
			{
				list[i] = Mat(go.name + i);
			}
			r.sharedMaterials = list;
			return r;
		}

		/// <summary>
		/// An Animation on the holder holding the named clips (one second each) of the anim resource.
		/// </summary>
		public static Animation Animation(GameObject holder, string resource, params string[] names)
		{
			Animation animation = holder.AddComponent<Animation>();
			AnimationClip clip = (AnimationClip)Resources.Load("anim/" + resource, typeof(AnimationClip));
			foreach (string name in names)
			{
				animation.AddClip(clip, name, 0, 30);
			}
			return animation;
		}

		public static Material Mat(string name)
		{
			return (Material)Resources.Load("mat/" + name, typeof(Material));
		}

		public static AudioClip Clip(string name)
		{
			return (AudioClip)Resources.Load("sound/" + name, typeof(AudioClip));
		}

		public static AudioClip[] Clips(int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
			{
				clips[i] = Clip("clip" + i);
			}
			return clips;
		}
	}
}
