// Stand-in for the Unity engine: PrefabReader, which builds a prefab asset from its text form in Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	// The text form: one root object a file, the hierarchy by leading tabs.
	//   # comment (also after a value, outside quotes)
	//   object <Name>
	//   	<object member> = <value>      active, tag, layer, position, localPosition, eulerAngles,
	//   	                              localEulerAngles, localScale, rotation, localRotation
	//   	component <TypeName>
	//   		<field or property> = <value>
	//   	object <ChildName>
	// A value whose brackets are not closed at the end of a line goes on over the next lines.
	// Objects and components are built first, then the members are set in file order, so a
	// reference to any part of the file (&Child/Grandchild) can be resolved.
	internal static class PrefabReader
	{
		sealed class ReadError : Exception
		{
			public ReadError(string message)
				: base(message)
			{
			}
		}

		enum Kind
		{
			Number,
			Bool,
			Null,
			String,
			Word,
			Tuple,
			List,
			Fields,
			Part,
			Resource
		}

		sealed class Node
		{
			public Kind kind;
			public string text;
			public bool flag;
			public List<Node> items;
			public List<KeyValuePair<string, Node>> fields;
		}

		sealed class Assignment
		{
			public int line;
			public GameObject owner;
			public Component component;
			public string member;
			public Node value;
		}

		sealed class Context
		{
			public string file;
			public int line;
			public GameObject root;
			public readonly Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>(StringComparer.Ordinal);
		}

		// Builds the prefab in text. built is called with the root once the objects and components
		// exist and before the members are set (so the cache holds it for references back to it).
		internal static GameObject Read(string file, string text, Action<GameObject> built)
		{
			Context ctx = new Context();
			ctx.file = file;
			List<Assignment> assignments = new List<Assignment>();
			Build(ctx, Lines(ctx, text), assignments);
			if (ctx.root == null)
			{
				Error(ctx, 1, "no object in the file");
				return null;
			}
			if (built != null)
			{
				built(ctx.root);
			}
			foreach (Assignment a in assignments)
			{
				ctx.line = a.line;
				try
				{
					if (a.component != null)
					{
						SetMember(ctx, a.component, a.member, a.value);
					}
					else
					{
						SetObjectMember(ctx, a.owner, a.member, a.value);
					}
				}
				catch (ReadError e)
				{
					Error(ctx, a.line, a.member + ": " + e.Message);
				}
				catch (Exception e)
				{
					Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
					Error(ctx, a.line, a.member + ": " + inner.GetType().Name + ": " + inner.Message);
				}
			}
			return ctx.root;
		}

		static void Error(Context ctx, int line, string message)
		{
			Debug.LogError("Resources/" + ctx.file + ":" + line + ": " + message);
		}

		// ---- Lines ----

		struct Line
		{
			public int number;
			public int depth;
			public string text;
		}

		static List<Line> Lines(Context ctx, string text)
		{
			List<Line> lines = new List<Line>();
			string[] raw = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			Line pending = new Line();
			StringBuilder open = null;
			for (int i = 0; i < raw.Length; i++)
			{
				string s = raw[i];
				if (open != null)
				{
					open.Append(' ').Append(StripComment(s).Trim());
					if (Balanced(open.ToString()))
					{
						pending.text = open.ToString();
						lines.Add(pending);
						open = null;
					}
					continue;
				}
				int depth = 0;
				while (depth < s.Length && s[depth] == '\t')
				{
					depth++;
				}
				string body = StripComment(s.Substring(depth));
				if (body.Trim().Length == 0)
				{
					continue;
				}
				if (body[0] == ' ')
				{
					Error(ctx, i + 1, "indent with tabs, not spaces");
					continue;
				}
				pending = new Line { number = i + 1, depth = depth, text = body.Trim() };
				if (Balanced(pending.text))
				{
					lines.Add(pending);
				}
				else
				{
					open = new StringBuilder(pending.text);
				}
			}
			if (open != null)
			{
				Error(ctx, pending.number, "a bracket or quote opened here is never closed");
			}
			return lines;
		}

		// Calls each with the index of every character outside quotes (a quoted string and its
		// escapes skipped) until it returns false; tells whether a quote is left open.
		static bool OutsideQuotes(string s, Func<int, bool> each)
		{
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted)
				{
					if (c == '\\')
					{
						i++;
					}
					else if (c == '"')
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (!each(i))
				{
					break;
				}
			}
			return quoted;
		}

		// The line without a comment: '#' at the start or after a blank, outside quotes.
		static string StripComment(string s)
		{
			int end = s.Length;
			OutsideQuotes(s, i =>
			{
				if (s[i] == '#' && (i == 0 || char.IsWhiteSpace(s[i - 1])))
				{
					end = i;
				}
				return end == s.Length;
			});
			return s.Substring(0, end);
		}

		static bool Balanced(string s)
		{
			int level = 0;
			bool quoted = OutsideQuotes(s, i =>
			{
				level += "([{".IndexOf(s[i]) >= 0 ? 1 : ")]}".IndexOf(s[i]) >= 0 ? -1 : 0;
				return true;
			});
			return level <= 0 && !quoted;
		}

		// ---- Structure ----

		sealed class Scope
		{
			public int memberDepth;
			public GameObject owner;
			public Component component;
			public bool isComponent;
			public string path;
		}

		static void Build(Context ctx, List<Line> lines, List<Assignment> assignments)
		{
			List<Scope> stack = new List<Scope>();
			foreach (Line line in lines)
			{
				ctx.line = line.number;
				while (stack.Count > 0 && stack[stack.Count - 1].memberDepth > line.depth)
				{
					stack.RemoveAt(stack.Count - 1);
				}
				Scope scope = stack.Count > 0 ? stack[stack.Count - 1] : null;
				int expected = scope == null ? 0 : scope.memberDepth;
				if (line.depth != expected)
				{
					Error(ctx, line.number, "unexpected indentation (" + line.depth + " tabs, expected " + expected + ")");
					continue;
				}
				string member;
				string valueText;
				if (SplitAssignment(line.text, out member, out valueText))
				{
					if (scope == null)
					{
						Error(ctx, line.number, "a member outside an object: " + member);
						continue;
					}
					Node value;
					try
					{
						value = ParseValue(valueText);
					}
					catch (ReadError e)
					{
						Error(ctx, line.number, member + ": " + e.Message);
						continue;
					}
					assignments.Add(new Assignment { line = line.number, owner = scope.owner, component = scope.component, member = member, value = value });
					continue;
				}
				string keyword = line.text;
				string rest = "";
				int space = line.text.IndexOfAny(new char[] { ' ', '\t' });
				if (space > 0)
				{
					keyword = line.text.Substring(0, space);
					rest = line.text.Substring(space + 1).Trim();
				}
				if (keyword == "object")
				{
					if (rest.Length == 0)
					{
						Error(ctx, line.number, "an object needs a name");
						continue;
					}
					if (scope != null && scope.isComponent)
					{
						Error(ctx, line.number, "an object inside a component");
						continue;
					}
					if (scope == null && ctx.root != null)
					{
						Error(ctx, line.number, "a second root object: " + rest);
						continue;
					}
					GameObject go = GameObject.CreateAsset(rest);
					string path = "";
					if (scope == null)
					{
						ctx.root = go;
					}
					else
					{
						go.transform.parent = scope.owner.transform;
						path = scope.path.Length == 0 ? rest : scope.path + "/" + rest;
					}
					if (!ctx.parts.ContainsKey(path))
					{
						ctx.parts[path] = go;
					}
					stack.Add(new Scope { memberDepth = line.depth + 1, owner = go, path = path });
				}
				else if (keyword == "component")
				{
					if (scope == null || scope.isComponent)
					{
						Error(ctx, line.number, "a component outside an object: " + rest);
						continue;
					}
					Type type = Messages.FindComponentType(rest);
					Component c = null;
					if (type == null)
					{
						Error(ctx, line.number, "unknown component type " + rest);
					}
					else
					{
						c = scope.owner.AddComponent(type);
						if (c == null)
						{
							Error(ctx, line.number, "cannot add component " + rest);
						}
					}
					// Members of a component that could not be made are skipped (one error above).
					stack.Add(new Scope { memberDepth = line.depth + 1, owner = c == null ? null : scope.owner, component = c, isComponent = true, path = scope.path });
				}
				else
				{
					Error(ctx, line.number, "expected 'object <name>', 'component <type>' or '<member> = <value>': " + line.text);
				}
			}
			// Assignments to a component that failed are dropped.
			assignments.RemoveAll(a => a.owner == null);
		}

		static bool SplitAssignment(string text, out string member, out string value)
		{
			member = null;
			value = null;
			int i = 0;
			if (text.Length == 0 || !(char.IsLetter(text[0]) || text[0] == '_'))
			{
				return false;
			}
			while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
			{
				i++;
			}
			int j = i;
			while (j < text.Length && (text[j] == ' ' || text[j] == '\t'))
			{
				j++;
			}
			if (j >= text.Length || text[j] != '=')
			{
				return false;
			}
			member = text.Substring(0, i);
			value = text.Substring(j + 1).Trim();
			return true;
		}

		// ---- Values ----

		static Node ParseValue(string text)
		{
			int pos = 0;
			Node node = Parse(text, ref pos);
			SkipBlanks(text, ref pos);
			if (pos < text.Length)
			{
				throw new ReadError("unexpected text after the value: " + text.Substring(pos));
			}
			return node;
		}

		static void SkipBlanks(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		static Node Parse(string s, ref int pos)
		{
			SkipBlanks(s, ref pos);
			if (pos >= s.Length)
			{
				throw new ReadError("a value is missing");
			}
			char c = s[pos];
			if (c == '"')
			{
				return new Node { kind = Kind.String, text = ParseString(s, ref pos) };
			}
			if (c == '(' || c == '[')
			{
				char close = c == '(' ? ')' : ']';
				pos++;
				Node node = new Node { kind = c == '(' ? Kind.Tuple : Kind.List, items = new List<Node>() };
				SkipBlanks(s, ref pos);
				if (pos < s.Length && s[pos] == close)
				{
					pos++;
					return node;
				}
				while (true)
				{
					node.items.Add(Parse(s, ref pos));
					SkipBlanks(s, ref pos);
					if (pos >= s.Length)
					{
						throw new ReadError("'" + close + "' is missing");
					}
					if (s[pos] == close)
					{
						pos++;
						return node;
					}
					if (s[pos] != ',')
					{
						throw new ReadError("expected ',' or '" + close + "' at: " + s.Substring(pos));
					}
					pos++;
					SkipBlanks(s, ref pos);
					if (close == ']' && pos < s.Length && s[pos] == ']')
					{
						pos++;
						return node;
					}
				}
			}
			if (c == '{')
			{
				pos++;
				Node node = new Node { kind = Kind.Fields, fields = new List<KeyValuePair<string, Node>>() };
				while (true)
				{
					SkipBlanks(s, ref pos);
					if (pos >= s.Length)
					{
						throw new ReadError("'}' is missing");
					}
					if (s[pos] == '}')
					{
						pos++;
						return node;
					}
					int start = pos;
					while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_'))
					{
						pos++;
					}
					string name = s.Substring(start, pos - start);
					SkipBlanks(s, ref pos);
					if (name.Length == 0 || pos >= s.Length || s[pos] != '=')
					{
						throw new ReadError("expected 'field = value' at: " + s.Substring(start));
					}
					pos++;
					node.fields.Add(new KeyValuePair<string, Node>(name, Parse(s, ref pos)));
					SkipBlanks(s, ref pos);
					if (pos < s.Length && (s[pos] == ';' || s[pos] == ','))
					{
						pos++;
					}
					else if (pos < s.Length && s[pos] != '}')
					{
						throw new ReadError("expected ';' or '}' at: " + s.Substring(pos));
					}
				}
			}
			if (c == '&' || c == '@')
			{
				pos++;
				int start = pos;
				while (pos < s.Length && ",;)]}".IndexOf(s[pos]) < 0)
				{
					pos++;
				}
				string path = s.Substring(start, pos - start).Trim();
				if (c == '@' && path.Length == 0)
				{
					throw new ReadError("'@' needs a resource path");
				}
				return new Node { kind = c == '&' ? Kind.Part : Kind.Resource, text = path };
			}
			if (c == '-' || c == '+' || c == '.' || char.IsDigit(c))
			{
				int start = pos;
				pos++;
				while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '.' || ((s[pos] == '-' || s[pos] == '+') && (s[pos - 1] == 'e' || s[pos - 1] == 'E'))))
				{
					pos++;
				}
				string number = s.Substring(start, pos - start);
				if (number.EndsWith("f", StringComparison.OrdinalIgnoreCase))
				{
					number = number.Substring(0, number.Length - 1);
				}
				double check;
				if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out check))
				{
					throw new ReadError("not a number: " + s.Substring(start, pos - start));
				}
				return new Node { kind = Kind.Number, text = number };
			}
			if (char.IsLetter(c) || c == '_')
			{
				// A word: true, false, null or an enum value; "A | B" combines flags, "Type.Value" is Value.
				StringBuilder word = new StringBuilder();
				while (true)
				{
					int start = pos;
					while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.'))
					{
						pos++;
					}
					string part = s.Substring(start, pos - start);
					int dot = part.LastIndexOf('.');
					if (dot >= 0)
					{
						part = part.Substring(dot + 1);
					}
					if (part.Length == 0)
					{
						throw new ReadError("a name is missing at: " + s.Substring(start));
					}
					if (word.Length > 0)
					{
						word.Append(", ");
					}
					word.Append(part);
					int save = pos;
					SkipBlanks(s, ref pos);
					if (pos < s.Length && s[pos] == '|')
					{
						pos++;
						SkipBlanks(s, ref pos);
						continue;
					}
					pos = save;
					break;
				}
				string w = word.ToString();
				if (w == "true" || w == "false")
				{
					return new Node { kind = Kind.Bool, flag = w == "true" };
				}
				if (w == "null")
				{
					return new Node { kind = Kind.Null };
				}
				return new Node { kind = Kind.Word, text = w };
			}
			throw new ReadError("unexpected '" + c + "'");
		}

		static string ParseString(string s, ref int pos)
		{
			StringBuilder b = new StringBuilder();
			pos++;
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
				{
					return b.ToString();
				}
				if (c != '\\' || pos >= s.Length)
				{
					b.Append(c);
					continue;
				}
				b.Append(PlayerPrefs.Unescaped(s[pos++]));
			}
			throw new ReadError("a string is not closed");
		}

		// ---- Members ----

		static void SetObjectMember(Context ctx, GameObject go, string member, Node value)
		{
			switch (member)
			{
				case "active":
					go.active = (bool)Convert(ctx, value, typeof(bool));
					break;
				case "tag":
					go.tag = (string)Convert(ctx, value, typeof(string));
					break;
				case "layer":
					if (value.kind == Kind.Number)
					{
						go.layer = (int)Convert(ctx, value, typeof(int));
					}
					else
					{
						string name = value.kind == Kind.Word ? value.text : (string)Convert(ctx, value, typeof(string));
						int layer = LayerMask.NameToLayer(name);
						if (layer < 0)
						{
							throw new ReadError("unknown layer " + name);
						}
						go.layer = layer;
					}
					break;
				case "position":
				case "localPosition":
				case "eulerAngles":
				case "localScale":
				case "rotation":
				case "localRotation":
					SetMember(ctx, go.transform, member, value);
					break;
				case "localEulerAngles":
					SetMember(ctx, go.transform, "localRotation", value);
					break;
				default:
					throw new ReadError("unknown object member " + member + " (members of a script go under 'component <type>')");
			}
		}

		const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A field or a settable property of target's runtime type or a base, public or not.
		static void SetMember(Context ctx, object target, string member, Node value)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, MemberFlags);
				if (f != null && !f.IsLiteral)
				{
					WarnIfNotCopied(ctx, target, f);
					f.SetValue(target, Convert(ctx, value, f.FieldType));
					return;
				}
				PropertyInfo p = t.GetProperty(member, MemberFlags);
				if (p != null && p.GetIndexParameters().Length == 0)
				{
					MethodInfo setter = p.GetSetMethod(true);
					if (setter == null)
					{
						throw new ReadError(t.Name + "." + member + " cannot be set");
					}
					if (target is Component && t.Assembly != typeof(Object).Assembly)
					{
						Debug.LogWarning("Resources/" + ctx.file + ":" + ctx.line + ": " + t.Name + "." + member + " is a property; Instantiate does not copy it");
					}
					p.SetValue(target, Convert(ctx, value, p.PropertyType));
					return;
				}
			}
			throw new ReadError(target.GetType().Name + " has no member " + member);
		}

		// Instantiate copies only the serialized fields of the game's scripts: say so when the data
		// sets another one.
		static void WarnIfNotCopied(Context ctx, object target, FieldInfo f)
		{
			if (!(target is Component) || f.DeclaringType.Assembly == typeof(Object).Assembly)
			{
				return;
			}
			// A private field marked [SerializeField] still gets this warning in this stub, unlike
			// Unity, which serializes such a field and copies it on Instantiate. A public field of
			// a type Unity cannot serialize gets no warning here, though Unity would not copy it.
			if (!f.IsPublic || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly)
			{
				Debug.LogWarning("Resources/" + ctx.file + ":" + ctx.line + ": " + f.DeclaringType.Name + "." + f.Name + " is not serialized; Instantiate does not copy it");
			}
		}

		static object Convert(Context ctx, Node n, Type type)
		{
			Type under = Nullable.GetUnderlyingType(type);
			if (under != null)
			{
				return n.kind == Kind.Null ? null : Convert(ctx, n, under);
			}
			switch (n.kind)
			{
				case Kind.Null:
					if (type.IsValueType)
					{
						throw new ReadError("null for a " + type.Name);
					}
					return null;
				case Kind.Part:
					return PartValue(ctx, n.text, type);
				case Kind.Resource:
					return ResourceValue(n.text, type);
			}
			if (type == typeof(object))
			{
				switch (n.kind)
				{
					case Kind.Number:
						return float.Parse(n.text, NumberStyles.Float, CultureInfo.InvariantCulture);
					case Kind.Bool:
						return n.flag;
					case Kind.String:
						return n.text;
				}
				throw new ReadError("cannot tell the type of the value for a member of type object");
			}
			if (type.IsEnum)
			{
				if (n.kind == Kind.Number)
				{
					return Enum.ToObject(type, long.Parse(n.text, NumberStyles.Integer, CultureInfo.InvariantCulture));
				}
				if (n.kind == Kind.Word || n.kind == Kind.String)
				{
					foreach (string name in n.text.Split(new string[] { ", " }, StringSplitOptions.None))
					{
						if (!Enum.IsDefined(type, name))
						{
							throw new ReadError(type.Name + " has no value " + name);
						}
					}
					return Enum.Parse(type, n.text);
				}
				throw new ReadError("expected a " + type.Name + " value");
			}
			if (type == typeof(bool))
			{
				if (n.kind != Kind.Bool)
				{
					throw new ReadError("expected true or false");
				}
				return n.flag;
			}
			if (type == typeof(string))
			{
				if (n.kind != Kind.String)
				{
					throw new ReadError("expected a \"string\"");
				}
				return n.text;
			}
			if (type == typeof(char))
			{
				if (n.kind != Kind.String || n.text.Length != 1)
				{
					throw new ReadError("expected a one-character \"string\"");
				}
				return n.text[0];
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (n.kind != Kind.Number)
				{
					throw new ReadError("expected a number for a " + type.Name);
				}
				try
				{
					if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
					{
						return System.Convert.ChangeType(double.Parse(n.text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
					}
					return System.Convert.ChangeType(long.Parse(n.text, NumberStyles.Integer, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
					throw new ReadError("expected a whole number for a " + type.Name + ": " + n.text);
				}
				catch (OverflowException)
				{
					throw new ReadError("number out of range for a " + type.Name + ": " + n.text);
				}
			}
			if (n.kind == Kind.Tuple)
			{
				return TupleValue(ctx, n, type);
			}
			if (n.kind == Kind.List)
			{
				return ListValue(ctx, n, type);
			}
			if (n.kind == Kind.Fields)
			{
				return FieldsValue(ctx, n, type);
			}
			throw new ReadError("a " + n.kind.ToString().ToLowerInvariant() + " value does not fit a " + type.Name);
		}

		static float[] Numbers(Context ctx, Node n, int min, int max, string what)
		{
			if (n.items.Count < min || n.items.Count > max)
			{
				throw new ReadError("a " + what + " takes " + (min == max ? min.ToString() : min + " to " + max) + " numbers");
			}
			float[] v = new float[n.items.Count];
			for (int i = 0; i < v.Length; i++)
			{
				v[i] = (float)Convert(ctx, n.items[i], typeof(float));
			}
			return v;
		}

		static object TupleValue(Context ctx, Node n, Type type)
		{
			if (type == typeof(Vector2))
			{
				float[] v = Numbers(ctx, n, 2, 2, "Vector2");
				return new Vector2(v[0], v[1]);
			}
			if (type == typeof(Vector3))
			{
				float[] v = Numbers(ctx, n, 2, 3, "Vector3");
				return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
			}
			if (type == typeof(Vector4))
			{
				float[] v = Numbers(ctx, n, 2, 4, "Vector4");
				return new Vector4(v[0], v[1], v.Length > 2 ? v[2] : 0f, v.Length > 3 ? v[3] : 0f);
			}
			if (type == typeof(Color))
			{
				float[] v = Numbers(ctx, n, 3, 4, "Color");
				return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
			}
			if (type == typeof(Rect))
			{
				float[] v = Numbers(ctx, n, 4, 4, "Rect");
				return new Rect(v[0], v[1], v[2], v[3]);
			}
			if (type == typeof(Quaternion))
			{
				// Three numbers are euler angles in degrees, four the x, y, z, w of the quaternion.
				float[] v = Numbers(ctx, n, 3, 4, "Quaternion");
				if (v.Length == 3)
				{
					return Quaternion.Euler(v[0], v[1], v[2]);
				}
				return new Quaternion(v[0], v[1], v[2], v[3]);
			}
			if (type == typeof(Bounds) && n.items.Count == 2)
			{
				return new Bounds((Vector3)Convert(ctx, n.items[0], typeof(Vector3)), (Vector3)Convert(ctx, n.items[1], typeof(Vector3)));
			}
			throw new ReadError("a (...) value does not fit a " + type.Name);
		}

		static object ListValue(Context ctx, Node n, Type type)
		{
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, n.items.Count);
				for (int i = 0; i < n.items.Count; i++)
				{
					array.SetValue(Convert(ctx, n.items[i], element), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (Node item in n.items)
				{
					list.Add(Convert(ctx, item, element));
				}
				return list;
			}
			throw new ReadError("a [...] list does not fit a " + type.Name);
		}

		static object FieldsValue(Context ctx, Node n, Type type)
		{
			if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type) || type.IsPrimitive)
			{
				throw new ReadError("a {...} value does not fit a " + type.Name);
			}
			object value;
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				value = Activator.CreateInstance(type, true);
			}
			else
			{
				value = RuntimeHelpers.GetUninitializedObject(type);
			}
			foreach (KeyValuePair<string, Node> field in n.fields)
			{
				SetMember(ctx, value, field.Key, field.Value);
			}
			return value;
		}

		// &path: a part of this prefab ("" the root), as a GameObject, a Transform or a component of the member's type.
		static object PartValue(Context ctx, string path, Type type)
		{
			GameObject go;
			if (!ctx.parts.TryGetValue(path.Trim('/'), out go))
			{
				throw new ReadError("no part &" + path + " in this prefab");
			}
			return ObjectAs(go, type, "&" + path);
		}

		// @path: another resource; a prefab gives its GameObject (or the member type's component on it).
		static object ResourceValue(string path, Type type)
		{
			Object asset;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				asset = Resources.Load(path, typeof(GameObject));
			}
			else if (type == typeof(Object) || type == typeof(object))
			{
				asset = Resources.Load(path);
			}
			else if (typeof(Object).IsAssignableFrom(type))
			{
				asset = Resources.Load(path, type);
			}
			else
			{
				throw new ReadError("a resource @" + path + " does not fit a " + type.Name);
			}
			if (asset == null)
			{
				throw new ReadError("no resource @" + path + " for a " + type.Name);
			}
			GameObject go = asset as GameObject;
			if (go != null)
			{
				return ObjectAs(go, type, "@" + path);
			}
			if (!type.IsInstanceOfType(asset))
			{
				throw new ReadError("resource @" + path + " is a " + asset.GetType().Name + ", not a " + type.Name);
			}
			return asset;
		}

		static object ObjectAs(GameObject go, Type type, string what)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = go.GetComponent(type);
				if (c == null)
				{
					throw new ReadError(what + " has no " + type.Name);
				}
				return c;
			}
			throw new ReadError(what + " is a GameObject, not a " + type.Name);
		}
	}
}
