// Stand-in for the Unity engine: TextAsset, a text file loaded from Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content = "";

		internal TextAsset()
		{
		}

		internal TextAsset(string name, string text)
		{
			this.name = name;
			content = text ?? "";
		}

		public string text
		{
			get { return content; }
		}

		public override string ToString()
		{
			return content;
		}
	}
}
