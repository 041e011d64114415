// Stand-in for the Unity engine: Material, the colors, textures and texture offsets/scales a renderer holds by property name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every property lives in four name-keyed tables with no shader behind them, and Unity's
	/// Material(Shader) constructor is absent. An unset name reads back a default: white color,
	/// null texture, zero offset and unit scale.
	/// </summary>
	public class Material : Object
	{
		const string MainColor = "_Color";
		const string MainTex = "_MainTex";

		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		int renderQueueValue = 2000;

		// The renderer whose own copy this is (Renderer.material hands out one copy per renderer).
		internal Renderer owner;

		internal Material()
		{
		}

		public Material(Material source)
		{
			if (source == null)
			{
				return;
			}
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			renderQueueValue = source.renderQueueValue;
		}

		public Color color
		{
			get
			{
				Color c;
				return colors.TryGetValue(MainColor, out c) ? c : new Color(1f, 1f, 1f, 1f);
			}
			set
			{
				colors[MainColor] = value;
			}
		}

		public Texture mainTexture
		{
			get
			{
				return GetTexture(MainTex);
			}
			set
			{
				textures[MainTex] = value;
			}
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				return GetTextureOffset(MainTex);
			}
			set
			{
				SetTextureOffset(MainTex, value);
			}
		}

		public Vector2 mainTextureScale
		{
			get
			{
				Vector2 s;
				return scales.TryGetValue(MainTex, out s) ? s : new Vector2(1f, 1f);
			}
			set
			{
				SetTextureScale(MainTex, value);
			}
		}

		public int renderQueue
		{
			get
			{
				return renderQueueValue;
			}
			set
			{
				renderQueueValue = value;
			}
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 o;
			return offsets.TryGetValue(propertyName, out o) ? o : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		// A renderer's own copy of a shared material, named as Unity names it.
		internal Material InstanceFor(Renderer renderer)
		{
			Material copy = new Material(this);
			copy.name = name + " (Instance)";
			copy.owner = renderer;
			return copy;
		}
	}
}
