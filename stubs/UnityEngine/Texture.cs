// Stand-in for the Unity engine: Texture and Texture2D, a size and (for Texture2D) a plain pixel array.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		// Placeholder art is 1x1 unless a texture is resized or packed.
		internal int widthValue = 1;
		internal int heightValue = 1;

		internal Texture()
		{
		}

		public int width
		{
			get
			{
				return widthValue;
			}
		}

		public int height
		{
			get
			{
				return heightValue;
			}
		}
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		internal Texture2D()
		{
		}

		// The pixels, row by row from the bottom left; a blank texture is white.
		Color[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != widthValue * heightValue)
				{
					pixels = Blank(widthValue, heightValue);
				}
				return pixels;
			}
		}

		static Color[] Blank(int w, int h)
		{
			Color[] p = new Color[Math.Max(0, w * h)];
			for (int i = 0; i < p.Length; i++)
			{
				p[i] = new Color(1f, 1f, 1f, 1f);
			}
			return p;
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				Debug.LogError("SetPixels: the array does not hold blockWidth * blockHeight colors");
				return;
			}
			Color[] p = Pixels;
			for (int j = 0; j < blockHeight; j++)
			{
				int py = y + j;
				if (py < 0 || py >= heightValue)
				{
					continue;
				}
				for (int i = 0; i < blockWidth; i++)
				{
					int px = x + i;
					if (px >= 0 && px < widthValue)
					{
						p[py * widthValue + px] = colors[j * blockWidth + i];
					}
				}
			}
		}

		// Uploads the pixels in Unity; nothing is drawn here.
		public void Apply()
		{
		}

		// As Unity: the new size is set and the contents are not kept.
		public bool Resize(int width, int height)
		{
			if (width <= 0 || height <= 0)
			{
				return false;
			}
			widthValue = width;
			heightValue = height;
			pixels = Blank(width, height);
			return true;
		}

		// Shelf packing: textures left to right in rows no wider than maximumAtlasSize (not scaled down if they do not fit); the atlas gets
		// power-of-two sides and the copied pixels; the result is each texture's rect in UV space (0..1).
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			if (textures == null)
			{
				return new Rect[0];
			}
			int n = textures.Length;
			int[] xs = new int[n];
			int[] ys = new int[n];
			int x = 0;
			int y = 0;
			int rowHeight = 0;
			int usedWidth = 0;
			for (int i = 0; i < n; i++)
			{
				Texture2D t = textures[i];
				int w = t != null ? t.widthValue : 0;
				int h = t != null ? t.heightValue : 0;
				if (x > 0 && x + w > maximumAtlasSize)
				{
					x = 0;
					y += rowHeight + padding;
					rowHeight = 0;
				}
				xs[i] = x;
				ys[i] = y;
				x += w + padding;
				rowHeight = Math.Max(rowHeight, h);
				usedWidth = Math.Max(usedWidth, x - padding);
			}
			int usedHeight = y + rowHeight;
			int atlasWidth = NextPowerOfTwo(Math.Max(1, usedWidth));
			int atlasHeight = NextPowerOfTwo(Math.Max(1, usedHeight));
			Resize(atlasWidth, atlasHeight);
			Rect[] rects = new Rect[n];
			for (int i = 0; i < n; i++)
			{
				Texture2D t = textures[i];
				if (t == null)
				{
					continue;
				}
				SetPixels(xs[i], ys[i], t.widthValue, t.heightValue, t.Pixels);
				rects[i] = new Rect((float)xs[i] / atlasWidth, (float)ys[i] / atlasHeight, (float)t.widthValue / atlasWidth, (float)t.heightValue / atlasHeight);
			}
			return rects;
		}

		static int NextPowerOfTwo(int v)
		{
			int p = 1;
			while (p < v)
			{
				p <<= 1;
			}
			return p;
		}
	}
}
