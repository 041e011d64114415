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
				return (Rigidbody)gameObjectRef.GetComponent(typeof(Rigidbody));
			}
		}

		public Renderer renderer
		{
			get
			{
				return (Renderer)gameObjectRef.GetComponent(typeof(Renderer));
			}
		}

		public Collider collider
		{
			get
			{
				return (Collider)gameObjectRef.GetComponent(typeof(Collider));
			}
		}

		public AudioSource audio
		{
			get
			{
				return (AudioSource)gameObjectRef.GetComponent(typeof(AudioSource));
			}
		}

		public Animation animation
		{
			get
			{
				return (Animation)gameObjectRef.GetComponent(typeof(Animation));
			}
		}

		public Camera camera
		{
			get
			{
				return (Camera)gameObjectRef.GetComponent(typeof(Camera));
			}
		}

		public ConstantForce constantForce
		{
			get
			{
				return (ConstantForce)gameObjectRef.GetComponent(typeof(ConstantForce));
			}
		}

		public ParticleEmitter particleEmitter
		{
			get
			{
				return (ParticleEmitter)gameObjectRef.GetComponent(typeof(ParticleEmitter));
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
			Component[] all = gameObjectRef.GetComponents(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)(object)all[i];
			}
			return result;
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
