// Stand-in for the Unity engine: MonoBehaviour (script life cycle, coroutines) and the by-name message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool live;
		internal bool started;
		internal MessageSet messageSet;

		protected MonoBehaviour()
		{
		}

		internal MessageSet messages
		{
			get
			{
				if (messageSet == null)
				{
					messageSet = Messages.For(GetType());
				}
				return messageSet;
			}
		}

		bool Runs
		{
			get
			{
				GameObject go = gameObjectRef;
				return !destroyed && go != null && go.inScene && !go.isAsset && !go.destroyed && !go.wakeDeferred;
			}
		}

		// The object is active: Awake the first time, then OnEnable if enabled.
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Host.pendingStart.Add(this);
				Messages.Invoke(this, messages.awake);
			}
			if (destroyed || !gameObjectRef.activeFlag)
			{
				return;
			}
			if (enabledFlag && !live)
			{
				live = true;
				Messages.Invoke(this, messages.onEnable);
			}
		}

		internal void EnabledChanged()
		{
			if (!Runs || !awoken || !gameObjectRef.activeFlag)
			{
				return;
			}
			if (enabledFlag && !live)
			{
				live = true;
				Messages.Invoke(this, messages.onEnable);
			}
			else if (!enabledFlag && live)
			{
				live = false;
				Messages.Invoke(this, messages.onDisable);
			}
		}

		internal void SendDestroyMessages()
		{
			if (live)
			{
				live = false;
				Messages.Invoke(this, messages.onDisable);
			}
			if (awoken)
			{
				awoken = false;
				Messages.Invoke(this, messages.onDestroy);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines(this);
		}

		/// <summary>
		/// Unity's CancelInvoke stops pending Invoke calls of the named method; this stub ignores
		/// the name and does nothing.
		/// </summary>
		public void CancelInvoke(string methodName)
		{
			// Nothing in the game schedules MonoBehaviour.Invoke, so there is never a pending call to cancel.
		}
	}

	// The engine messages a script type answers, looked up once per type.
	internal sealed class MessageSet
	{
		internal MethodInfo awake;
		internal MethodInfo onEnable;
		internal MethodInfo onDisable;
		internal MethodInfo start;
		internal MethodInfo fixedUpdate;
		internal MethodInfo update;
		internal MethodInfo lateUpdate;
		internal MethodInfo onGUI;
		internal MethodInfo onDestroy;
	}

	internal static class Messages
	{
		static readonly Dictionary<Type, MessageSet> sets = new Dictionary<Type, MessageSet>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		static readonly object[] noArgs = new object[0];

		internal static MessageSet For(Type type)
		{
			MessageSet set;
			if (!sets.TryGetValue(type, out set))
			{
				set = new MessageSet();
				set.awake = Plain(type, "Awake");
				set.onEnable = Plain(type, "OnEnable");
				set.onDisable = Plain(type, "OnDisable");
				set.start = Plain(type, "Start");
				set.fixedUpdate = Plain(type, "FixedUpdate");
				set.update = Plain(type, "Update");
				set.lateUpdate = Plain(type, "LateUpdate");
				set.onGUI = Plain(type, "OnGUI");
				set.onDestroy = Plain(type, "OnDestroy");
				sets[type] = set;
			}
			return set;
		}

		static MethodInfo Plain(Type type, string name)
		{
			foreach (MethodInfo m in Candidates(type, name))
			{
				if (m.GetParameters().Length == 0)
				{
					return m;
				}
			}
			return null;
		}

		// The methods of that name on the most-derived class that declares one (public or not, 0 or 1 parameter).
		internal static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						list.Add(m);
					}
				}
				if (list.Count > 0)
				{
					break;
				}
			}
			found = list.ToArray();
			methods[(type, name)] = found;
			return found;
		}

		// Calls a parameterless engine message; returns what it returned (an IEnumerator Start), or null.
		internal static object Invoke(MonoBehaviour target, MethodInfo method)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, noArgs, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		// Calls a parameterless message by name (OnApplicationQuit …).
		internal static object Call(MonoBehaviour target, string name)
		{
			return Invoke(target, Plain(target.GetType(), name));
		}

		// SendMessage to one script: true when it has a method of that name.
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo[] candidates = Candidates(target.GetType(), name);
			// The console's native layer calls a script method by name with several values
			// (PS3SystemNotificationHandler.OnSystemNotification): an object[] fills that many parameters.
			object[] values = value as object[];
			if (values != null && values.Length > 1)
			{
				for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && candidates.Length == 0; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == values.Length)
						{
							candidates = new MethodInfo[] { m };
						}
					}
				}
			}
			if (candidates.Length == 0)
			{
				return false;
			}
			MethodInfo chosen = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					chosen = m;
					break;
				}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in candidates)
				{
					if (m.GetParameters().Length == 0)
					{
						chosen = m;
						break;
					}
				}
			}
			if (chosen == null)
			{
				chosen = candidates[0];
			}
			object[] args = noArgs;
			ParameterInfo[] parameters = chosen.GetParameters();
			if (parameters.Length == 1)
			{
				object arg = value;
				Type pt = parameters[0].ParameterType;
				if (arg == null && pt.IsValueType)
				{
					arg = Activator.CreateInstance(pt);
				}
				else if (arg != null && !pt.IsInstanceOfType(arg))
				{
					try
					{
						arg = Convert.ChangeType(arg, pt);
					}
					catch (Exception)
					{
						Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with a parameter of the wrong type.");
						return true;
					}
				}
				args = new object[] { arg };
			}
			else if (parameters.Length > 1)
			{
				args = new object[parameters.Length];
				for (int i = 0; i < args.Length; i++)
				{
					args[i] = Convert.ChangeType(values[i], parameters[i].ParameterType);
				}
			}
			try
			{
				object result = chosen.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					Host.StartCoroutine(target, routine);
				}
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			// As Unity prints it: the exception and the game's own frames, without the dispatch below them.
			List<string> lines = new List<string>();
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
			{
				if (line.Contains("System.Reflection.") || line.Contains("UnityEngine.Messages.") || line.Contains("UnityEngine.Host.") || line.Contains("UnityEngine.Coroutine."))
				{
					break;
				}
				lines.Add(line.TrimEnd('\r'));
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", lines));
		}

		// A component class by name: the engine's own first, then the game's (any loaded assembly).
		internal static Type FindComponentType(string name)
		{
			Type found;
			if (componentTypes.TryGetValue(name, out found) && found != null)
			{
				return found;
			}
			found = Search(typeof(Object).Assembly, name);
			if (found == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a == typeof(Object).Assembly || a.IsDynamic)
					{
						continue;
					}
					found = Search(a, name);
					if (found != null)
					{
						break;
					}
				}
			}
			if (found != null)
			{
				componentTypes[name] = found;
			}
			return found;
		}

		static Type Search(Assembly a, string name)
		{
			Type[] types;
			try
			{
				types = a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type t in types)
			{
				if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
				{
					return t;
				}
			}
			return null;
		}

		// The types a [RequireComponent] names, whatever its fields are called.
		internal static List<Type> RequiredTypes(Attribute attribute)
		{
			List<Type> list = new List<Type>();
			Type at = attribute.GetType();
			foreach (FieldInfo f in at.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.FieldType == typeof(Type))
				{
					Type t = (Type)f.GetValue(attribute);
					if (t != null && !list.Contains(t))
					{
						list.Add(t);
					}
				}
			}
			foreach (PropertyInfo p in at.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 && p.CanRead)
				{
					Type t = (Type)p.GetValue(attribute);
					if (t != null && !list.Contains(t))
					{
						list.Add(t);
					}
				}
			}
			return list;
		}
	}
}
