// Stand-in for the game's level scenes: every level index gets the same blank level.
using UnityEngine;

namespace PlayerApp
{
	/// <summary>
	/// Stand-in for the game's level scenes: every level index gets the same blank level, holding
	/// only the objects the code looks up. A flat floor runs from x -150 to 300 with its top at y 0;
	/// Max stands at x 0, and to his right lie the ink pickup (x 30), the pickup (x 60), the secret
	/// (x 90) and the end zone (x 150), all at his height, so running right takes them in turn.
	/// </summary>
	public static class LevelScene
	{
		const float INK_X = 30;
		const float PICKUP_X = 60;
		const float SECRET_X = 90;
		const float END_X = 150;

		static int triggersLayer = LayerMask.NameToLayer("Triggers");

		public static void Build(int index)
		{
			Floor();
			GameObject max = Max();
			CameraRig(max.transform.position);
			Pen();
			new GameObject("ActivityArea").AddComponent<ActivityArea>();
			SoundController();

			GameObject ink = Trigger("InkPowerUp", INK_X, 4);
			ink.AddComponent<InkPowerUp>().amount = 100;
			Trigger("Pickup", PICKUP_X, 4).AddComponent<Pickup>();
			Trigger("PickupSecret", SECRET_X, 4).AddComponent<PickupSecret>();
			GameObject end = Trigger("EndTrigger", END_X, 20);
			end.GetComponent<BoxCollider>().isTrigger = true;
			end.AddComponent<EndTrigger>();
		}

		static void Floor()
		{
			GameObject floor = new GameObject("Floor");
			floor.transform.position = new Vector3(75, -5, 0);
			floor.AddComponent<BoxCollider>().size = new Vector3(450, 10, 20);
		}

		// A box on the Triggers layer at Max's height, so his ground and pen checks pass through it.
		static GameObject Trigger(string name, float x, float size)
		{
			GameObject go = new GameObject(name);
			go.layer = triggersLayer;
			go.transform.position = new Vector3(x, 5, 0);
			go.AddComponent<BoxCollider>().size = new Vector3(size, size, 20);
			Renders(go, name);
			return go;
		}

		// Max: a capsule 10 high with his feet on the floor, the children Max.Start finds, and the
		// 3D model ("max3D" with its bone "Bip01") that the render plane follows.
		static GameObject Max()
		{
			GameObject max = new GameObject("Max");
			max.layer = LayerMask.NameToLayer("Max");
			max.transform.position = new Vector3(0, 5, 0);
			Rigidbody rb = max.AddComponent<Rigidbody>();
			rb.mass = 10;
			rb.isKinematic = true;
			CapsuleCollider capsule = max.AddComponent<CapsuleCollider>();
			capsule.height = 10;
			capsule.radius = 2;
			Max script = max.AddComponent<Max>();
			script.maxCamera = Asset("maxCamera");
			script.max2ndRender = Asset("max2ndRender");
			script.inAirMaterial = new PhysicMaterial();
			script.onGroundMaterial = new PhysicMaterial();
			max.AddComponent<MaxSounds>();

			Renders(Child("FrozenMax", max), "frozenMax").enabled = false;
			Pane("MaxDieAnimation", max, "DeathAnimationComplete");
			Pane("MaxSpawnAnimation", max, "SpawnAnimationDone");
			GameObject plane = Child("RenderPlane", max);
			Renders(plane, "maxRenderPlane");
			plane.AddComponent<FollowTarget2D>();
			Child("HangArms", max).AddComponent<MaxHangArms>();
			GameObject model = Child("max3D", max);
			Animation animation = model.AddComponent<Animation>();
			AnimationClip clip = new AnimationClip();
			clip.lengthSeconds = 284 / 30f;
			animation.defaultClip = clip;
			model.AddComponent<MaxAnimator>();
			Renders(Child("Bip01", model), "max");
			return max;
		}

		static void Pane(string name, GameObject max, string message)
		{
			GameObject go = Child(name, max);
			Renders(go, name).enabled = false;
			PaneAnimation pane = go.AddComponent<PaneAnimation>();
			pane.messageOnComplete = message;
			pane.spriteSheet.colCount = 4;
			pane.spriteSheet.rowCount = 4;
			pane.spriteSheet.startCell = 0;
			pane.spriteSheet.endCell = 15;
		}

		// "CameraPlatform" (CameraScroller) holds the GameHandler object: the main camera 100
		// units in front of the floor, Score, the listener, the fade and the load-screen copy.
		static void CameraRig(Vector3 at)
		{
			GameObject platform = new GameObject("CameraPlatform");
			platform.transform.position = new Vector3(at.x, at.y, 0);
			platform.AddComponent<CameraScroller>();

			GameObject handlerObject = Child("GameHandler", platform);
			handlerObject.tag = "MainCamera";
			handlerObject.transform.localPosition = new Vector3(0, 0, -100);
			handlerObject.AddComponent<Camera>();
			handlerObject.AddComponent<AudioListener>();
			Score score = handlerObject.AddComponent<Score>();
			score.secretFeedbackPrefab = Asset("SecretFeedback");
			GameHandler handler = handlerObject.AddComponent<GameHandler>();

			GameObject penCam = Child("PenCamera", handlerObject);
			penCam.AddComponent<Camera>();
			handler.penCam = penCam.camera;

			GameObject fade = Child("FadeToBlack", handlerObject);
			fade.transform.localPosition = new Vector3(0, 0, 1);
			Renders(fade, "black");
			handler.fadeToBlack = fade.AddComponent<AlphaTween>();

			GameObject copy = Child("CopyScreen", handlerObject);
			copy.AddComponent<CopyScreen>();
		}

		// The pen with its end, tank and ink gauge; a stroke becomes a copy of the drawing prefab,
		// a kinematic body until the stroke ends.
		static void Pen()
		{
			GameObject penObject = new GameObject("Pen");
			Renders(penObject, "pen");
			penObject.AddComponent<AudioSource>();
			Pen pen = penObject.AddComponent<Pen>();
			penObject.AddComponent<PenDrawingSound>();
			pen.inkCapacity = 100;
			pen.penEnd = Child("penEnd", penObject);
			Renders(Child("tank", penObject), "tank");
			GameObject inkObject = Child("ink", penObject);
			inkObject.AddComponent<MeshFilter>();
			Renders(inkObject, "ink");
			pen.ink = inkObject.AddComponent<Ink>();
			pen.ink.pen = pen;

			GameObject drawing = Asset("Drawing");
			drawing.AddComponent<Rigidbody>().isKinematic = true;
			pen.drawingPrefab = drawing;
			pen.combineCircle = Asset("combineCircle");
			pen.inkSplash = Asset("inkSplash");
			pen.SplashBeginDraw = Asset("SplashBeginDraw");

			DrawingAttributes attributes = new DrawingAttributes();
			attributes.material = Mat("drawing");
			attributes.notPhysicalYet = Mat("drawingNotPhysical");
			attributes.physicsMaterial = new PhysicMaterial();
			attributes.particleEffect = Asset("drawingSparks");
			GameObject inkBack = Asset("inkBack");
			inkBack.AddComponent<InkFollowPen>().suckParticle = Asset("suckParticle");
			// MagicParticles is internal to the game: its emitter is set by name, as the inspector would.
			Component sparkles = inkBack.AddComponent("MagicParticles");
			sparkles.GetType().GetField("emitter").SetValue(sparkles, inkBack.AddComponent<ParticleEmitter>());
			attributes.particleOnDeleteEffect = inkBack;
			pen.drawingAttributes = attributes;
		}

		// Metronom (which the end screen stops) on "soundController", the music looper it starts on
		// "soundLooper" below it, and the "Microphone" it sits under.
		static void SoundController()
		{
			new GameObject("Microphone");
			GameObject sound = new GameObject("soundController");
			sound.AddComponent<Metronom>().bpm = 120;
			MusicLooperWii looper = Child("soundLooper", sound).AddComponent<MusicLooperWii>();
			looper.musicPlayer = Asset("musicPlayer");
			looper.musicPlayer.AddComponent<AudioSource>();
			looper.musicLoop = Clip("musicLoop");
			// The placeholder loop lasts whole measures (four at 120 bpm), as the game's music does.
			looper.musicLoop.lengthSeconds = 8f;
		}

		static GameObject Child(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		// A prefab asset the scene refers to: it runs nothing until instantiated.
		static GameObject Asset(string name)
		{
			return GameObject.CreateAsset(name);
		}

		static MeshRenderer Renders(GameObject go, string material)
		{
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			r.material = Mat(material);
			return r;
		}

		static Material Mat(string name)
		{
			return (Material)Resources.Load("mat/" + name, typeof(Material));
		}

		static AudioClip Clip(string name)
		{
			return (AudioClip)Resources.Load("sound/" + name, typeof(AudioClip));
		}
	}
}
