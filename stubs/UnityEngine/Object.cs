// Stand-in for the Unity engine: Object, the base of everything the engine owns (name, fake null, Instantiate, Destroy, Find*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;

		/// <summary>
		/// Ids here count up from 1 for every object made, assets and clones alike; Unity gives
		/// objects created at run time negative ids.
		/// </summary>
		int instanceId = ++nextInstanceId;
		string m_name = "";
		internal bool destroyed;
		internal bool destroyPending;

		internal Object()
		{
		}

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null)
				{
					return c.gameObjectRef != null ? c.gameObjectRef.name : "";
				}
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null)
				{
					if (c.gameObjectRef != null)
					{
						c.gameObjectRef.name = value;
					}
					return;
				}
				m_name = value;
			}
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!IsAlive(original))
			{
				// A null original logs this error and returns null in this stub, unlike Unity,
				// which throws an ArgumentException with this message.
				Debug.LogError("The thing you want to instantiate is null.");
				return null;
			}
			GameObject srcRoot = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null)
			{
				srcRoot = srcComp.gameObject;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcRoot == null)
			{
				// An asset (material, mesh …): an independent copy of all its fields.
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++nextInstanceId;
				copy.destroyed = false;
				copy.destroyPending = false;
				copy.m_name = original.m_name + "(Clone)";
				map[original] = copy;
				for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly || !f.FieldType.IsValueType)
						{
							f.SetValue(copy, CopyValue(f.GetValue(original), map, t.Assembly == engineAssembly));
						}
					}
				}
				return copy;
			}
			List<GameObject> sources = new List<GameObject>();
			CollectHierarchy(srcRoot, sources);
			List<GameObject> clones = new List<GameObject>();
			List<Component> sourceComponents = new List<Component>();
			foreach (GameObject src in sources)
			{
				GameObject dst = new GameObject(src.name, false);
				dst.activeFlag = src.activeFlag;
				dst.tagValue = src.tagValue;
				dst.layer = src.layer;
				map[src] = dst;
				clones.Add(dst);
				Transform st = src.transform;
				Transform dt = dst.transform;
				map[st] = dt;
				dt.localPositionValue = st.localPositionValue;
				dt.localRotationValue = st.localRotationValue;
				dt.localScaleValue = st.localScaleValue;
				if (src != srcRoot)
				{
					Transform parentClone = (Transform)map[st.parentValue];
					dt.parentValue = parentClone;
					parentClone.children.Add(dt);
				}
				foreach (Component c in src.components)
				{
					if (c is Transform)
					{
						continue;
					}
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.gameObjectRef = dst;
					dst.components.Add(nc);
					map[c] = nc;
					sourceComponents.Add(c);
				}
			}
			clones[0].name = srcRoot.name + "(Clone)";
			foreach (Component sc in sourceComponents)
			{
				CopyComponentFields(sc, (Component)map[sc], map);
			}
			Transform rootT = clones[0].transform;
			if (srcRoot.transform.parentValue != null)
			{
				// The copy of a child starts at the root, where the original is in the world.
				rootT.localPositionValue = srcRoot.transform.position;
				rootT.localRotationValue = srcRoot.transform.rotation;
			}
			if (place)
			{
				rootT.localPositionValue = position;
				rootT.localRotationValue = rotation;
			}
			foreach (GameObject dst in clones)
			{
				dst.Register();
			}
			foreach (GameObject dst in clones)
			{
				dst.WakeIfActive();
			}
			return (Object)map[original];
		}

		static void CollectHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				CollectHierarchy(child.gameObject, list);
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// The fields Instantiate copies: all instance fields of the engine's own component types,
		// and only the serialized ones (public, not [NonSerialized], of a serializable type) of the game's scripts.
		static FieldInfo[] FieldsToCopy(Type type)
		{
			FieldInfo[] result;
			if (copyFields.TryGetValue(type, out result))
			{
				return result;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == engineAssembly)
					{
						if (!f.IsInitOnly || !f.FieldType.IsValueType)
						{
							list.Add(f);
						}
					}
					else if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializableType(f.FieldType))
					{
						// Only public fields pass this test, so a private field marked
						// [SerializeField] stays at its default in the clone, unlike Unity, which
						// copies it.
						list.Add(f);
					}
				}
			}
			result = list.ToArray();
			copyFields[type] = result;
			return result;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.Assembly == engineAssembly)
			{
				return true;
			}
			if (t.IsValueType)
			{
				return false;
			}
			if (t.IsArray || t.IsInterface || t.IsAbstract || t.IsGenericType)
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyComponentFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null)
			{
				((Behaviour)dst).enabledFlag = sb.enabledFlag;
			}
			foreach (FieldInfo f in FieldsToCopy(src.GetType()))
			{
				bool engineField = f.DeclaringType.Assembly == engineAssembly;
				f.SetValue(dst, CopyValue(f.GetValue(src), map, engineField));
			}
		}

		// A field value for the clone: references into the copied hierarchy re-pointed, containers and
		// serialized game classes copied; engine-internal values copied deep (engine == true).
		static object CopyValue(object value, Dictionary<object, object> map, bool engine)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string) || value is Delegate || value is Type || value is MemberInfo)
			{
				return value;
			}
			object done;
			if (engine && map.TryGetValue(value, out done))
			{
				return done;
			}
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, engine), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, engine));
				}
				return copy;
			}
			if (!engine && t.Assembly != engineAssembly)
			{
				if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable))
				{
					object copy = Activator.CreateInstance(t, true);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializableType(f.FieldType))
						{
							f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
						}
					}
					return copy;
				}
				return value;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				object comparer = t.GetProperty("Comparer").GetValue(value);
				IDictionary copy = (IDictionary)Activator.CreateInstance(t, comparer);
				map[value] = copy;
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					copy[CopyValue(entry.Key, map, true)] = CopyValue(entry.Value, map, true);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
			{
				object copy = Activator.CreateInstance(t);
				map[value] = copy;
				MethodInfo add = t.GetMethod("Add");
				foreach (object item in (IEnumerable)value)
				{
					add.Invoke(copy, new object[] { CopyValue(item, map, true) });
				}
				return copy;
			}
			if (t.Assembly == engineAssembly)
			{
				// An engine helper object (an animation state, a style …): a copy of its own.
				object copy = memberwiseClone.Invoke(value, null);
				map[value] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly || !f.FieldType.IsValueType)
						{
							f.SetValue(copy, CopyValue(f.GetValue(value), map, true));
						}
					}
				}
				return copy;
			}
			return value;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			if (!IsAlive(obj) || obj.destroyPending)
			{
				return;
			}
			GameObject owner = obj as GameObject;
			if (obj is Component)
			{
				owner = ((Component)obj).gameObjectRef;
			}
			if (owner != null && owner.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			obj.destroyPending = true;
			Host.pendingDestroys.Add(obj);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			if (t <= 0f)
			{
				Destroy(obj);
				return;
			}
			Host.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		// Takes the object out of the game now: OnDisable/OnDestroy, removal from the scene and its parent.
		internal static void DestroyNow(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyHierarchy();
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					obj.destroyPending = false;
					return;
				}
				c.DestroyComponent();
				return;
			}
			obj.destroyed = true;
		}

		// As Unity: a null target throws.
		public static void DontDestroyOnLoad(Object target)
		{
			if (target == null)
			{
				throw new NullReferenceException("DontDestroyOnLoad: the target is null");
			}
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
			{
				go = c.gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (!go.activeFlag || go.destroyed)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
					continue;
				}
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Object[] result;
			if (typeof(Object).IsAssignableFrom(type))
			{
				result = (Object[])Array.CreateInstance(type, found.Count);
			}
			else
			{
				result = new Object[found.Count];
			}
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return FindObjectsOfType(type);
		}
	}
}
