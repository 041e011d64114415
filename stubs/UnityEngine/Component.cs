// Stand-in for the Unity engine: Component, the base of everything attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRef;

		internal Component()
		{
		}

		public GameObject gameObject
		{
			get
			{
				return gameObjectRef;
			}
		}

		public Transform transform
		{
			get
			{
				return gameObjectRef != null ? gameObjectRef.transform : null;
			}
		}

		public bool active
		{
			get
			{
				return gameObjectRef.active;
			}
			set
			{
				gameObjectRef.active = value;
			}
		}

		public string tag
		{
			get
			{
				return gameObjectRef.tag;
			}
			set
			{
				gameObjectRef.tag = value;
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				return gameObjectRef.rigidbody;
			}
		}

		public Renderer renderer
		{
			get
			{
				return gameObjectRef.renderer;
			}
		}

		public Collider collider
		{
			get
			{
				return gameObjectRef.collider;
			}
		}

		public AudioSource audio
		{
			get
			{
				return gameObjectRef.audio;
			}
		}

		public Animation animation
		{
			get
			{
				return gameObjectRef.animation;
			}
		}

		public Camera camera
		{
			get
			{
				return gameObjectRef.camera;
			}
		}

		public ConstantForce constantForce
		{
			get
			{
				return gameObjectRef.constantForce;
			}
		}

		public ParticleEmitter particleEmitter
		{
			get
			{
				return gameObjectRef.particleEmitter;
			}
		}

		public Component GetComponent(Type type)
		{
			return gameObjectRef.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObjectRef.GetComponent<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return gameObjectRef.GetComponentInChildren(type);
		}

		public Component[] GetComponents(Type type)
		{
			return gameObjectRef.GetComponents(type);
		}

		public T[] GetComponents<T>()
		{
			return GameObject.ToArray<T>(gameObjectRef.GetComponents(typeof(T)));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObjectRef.GetComponentsInChildren(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectRef.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObjectRef.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObjectRef.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObjectRef.SendMessage(methodName, value, options);
		}

		// Destroy of one component: OnDisable/OnDestroy of a script, then off the object.
		internal void DestroyComponent()
		{
			if (destroyed)
			{
				return;
			}
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null)
			{
				if (gameObjectRef.inScene && !gameObjectRef.isAsset && !gameObjectRef.wakeDeferred)
				{
					mb.SendDestroyMessages();
				}
				Host.StopCoroutines(mb);
			}
			destroyed = true;
			gameObjectRef.components.Remove(this);
		}
	}
}
