// Stand-in for the Unity engine: GameObject (components, Unity 3 per-object active flag, messages, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live scene object (active or not); never prefab assets, never destroyed ones.
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		// While a scene is being built, new objects wait here for their Awake/OnEnable.
		internal static bool deferWake;
		internal static List<GameObject> deferredWake = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		internal bool inScene;
		internal bool wakeDeferred;
		internal string tagValue = "Untagged";
		Transform m_transform;
		int m_layer;

		public GameObject(string name)
			: this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.gameObjectRef = this;
			components.Add(m_transform);
			if (register)
			{
				Register();
				WakeIfActive();
			}
		}

		// A prefab asset object: not in the scene, runs nothing until instantiated.
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name, false);
			go.isAsset = true;
			return go;
		}

		internal void Register()
		{
			inScene = true;
			sceneObjects.Add(this);
			foreach (Component c in components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Host.behaviours.Add(mb);
				}
			}
		}

		internal void WakeIfActive()
		{
			if (deferWake)
			{
				wakeDeferred = true;
				deferredWake.Add(this);
				return;
			}
			if (activeFlag)
			{
				Activate();
			}
		}

		// The object became active: Awake (first time) and OnEnable of its scripts, script by script.
		internal void Activate()
		{
			foreach (Component c in components.ToArray())
			{
				if (!activeFlag || destroyed)
				{
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
				{
					mb.Wake();
				}
			}
		}

		void Deactivate()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Host.StopCoroutines(mb);
					if (mb.live)
					{
						mb.live = false;
						Messages.Invoke(mb, mb.messages.onDisable);
					}
				}
			}
		}

		bool Runs
		{
			get
			{
				return inScene && !isAsset && !destroyed && !wakeDeferred;
			}
		}

		public bool active
		{
			get
			{
				return activeFlag;
			}
			set
			{
				if (value == activeFlag)
				{
					return;
				}
				activeFlag = value;
				if (!Runs)
				{
					return;
				}
				if (value)
				{
					Activate();
				}
				else
				{
					Deactivate();
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in m_transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public string tag
		{
			get
			{
				return tagValue;
			}
			set
			{
				// This stub stores any string, while Unity gives an error for a tag that is not
				// defined in the project's tag list.
				tagValue = value;
			}
		}

		public int layer
		{
			get
			{
				return m_layer;
			}
			set
			{
				// This stub stores any int, while Unity accepts only layers 0 to 31 and logs an
				// error for any other value.
				m_layer = value;
			}
		}

		public GameObject gameObject
		{
			get
			{
				return this;
			}
		}

		public Transform transform
		{
			get
			{
				return m_transform;
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				return (Rigidbody)GetComponent(typeof(Rigidbody));
			}
		}

		public Renderer renderer
		{
			get
			{
				return (Renderer)GetComponent(typeof(Renderer));
			}
		}

		public Collider collider
		{
			get
			{
				return (Collider)GetComponent(typeof(Collider));
			}
		}

		public AudioSource audio
		{
			get
			{
				return (AudioSource)GetComponent(typeof(AudioSource));
			}
		}

		public Animation animation
		{
			get
			{
				return (Animation)GetComponent(typeof(Animation));
			}
		}

		public Camera camera
		{
			get
			{
				return (Camera)GetComponent(typeof(Camera));
			}
		}

		public ConstantForce constantForce
		{
			get
			{
				return (ConstantForce)GetComponent(typeof(ConstantForce));
			}
		}

		public ParticleEmitter particleEmitter
		{
			get
			{
				return (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
			}
		}

		public HingeJoint hingeJoint
		{
			get
			{
				return (HingeJoint)GetComponent(typeof(HingeJoint));
			}
		}

		// ---- Components ----

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if (componentType.IsAbstract)
			{
				Debug.LogError("Cannot add component of type '" + componentType.Name + "' because it is abstract.");
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return m_transform;
			}
			if (!isAsset)
			{
				foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach (Type needed in Messages.RequiredTypes(req))
					{
						if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
						{
							AddComponent(needed);
						}
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectRef = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && inScene)
			{
				Host.behaviours.Add(mb);
				if (activeFlag && Runs)
				{
					mb.Wake();
				}
			}
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = Messages.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: class '" + className + "' not found");
				return null;
			}
			return AddComponent(t);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			Type t = Messages.FindComponentType(type);
			return t == null ? null : GetComponent(t);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// <summary>
		/// Internal in this stub, while Unity's GameObject.GetComponents(Type) is public; scripts
		/// outside this assembly can reach it only through Component.GetComponents.
		/// </summary>
		internal Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			AddOwn(type, list);
			return ToTyped(list, type);
		}

		void AddOwn(Type type, List<Component> list)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
		}

		internal static Component[] ToTyped(List<Component> list, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component[] typed = (Component[])Array.CreateInstance(type, list.Count);
				list.CopyTo(typed);
				return typed;
			}
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (activeFlag)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			foreach (Transform child in m_transform.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, list);
			return ToTyped(list, type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return ToArray<T>(GetComponentsInChildren(typeof(T)));
		}

		internal static T[] ToArray<T>(Component[] all)
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)(object)all[i];
			}
			return result;
		}

		void CollectInChildren(Type type, List<Component> list)
		{
			if (activeFlag)
			{
				AddOwn(type, list);
			}
			foreach (Transform child in m_transform.children)
			{
				child.gameObject.CollectInChildren(type, list);
			}
		}

		// ---- Messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
				{
					if (Messages.Send(mb, methodName, value))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- Find ----

		public static GameObject Find(string name)
		{
			// This stub compares only whole names, while Unity's GameObject.Find also treats a
			// name containing '/' as a path through the hierarchy.
			foreach (GameObject go in sceneObjects)
			{
				if (go.activeFlag && !go.destroyed && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		// The live components of type T on the active scene objects whose layer is in the mask (~0: every layer).
		internal static IEnumerable<T> SceneComponents<T>(int layerMask) where T : Component
		{
			foreach (GameObject go in sceneObjects)
			{
				if (!go.active || go.destroyed || ((1 << go.layer) & layerMask) == 0)
				{
					continue;
				}
				foreach (Component comp in go.components)
				{
					T c = comp as T;
					if (c != null && !c.destroyed)
					{
						yield return c;
					}
				}
			}
		}

		// ---- Destroy ----

		internal void DestroyHierarchy()
		{
			if (destroyed)
			{
				return;
			}
			foreach (Transform child in m_transform.children.ToArray())
			{
				child.gameObject.DestroyHierarchy();
			}
			bool wasRunning = Runs;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && wasRunning)
				{
					mb.SendDestroyMessages();
				}
			}
			foreach (Component c in components)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Host.StopCoroutines(mb);
				}
			}
			destroyed = true;
			inScene = false;
			sceneObjects.Remove(this);
			if (m_transform.parentValue != null)
			{
				m_transform.parentValue.children.Remove(m_transform);
			}
		}
	}
}
