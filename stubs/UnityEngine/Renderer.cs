// Stand-in for the Unity engine: Renderer (enabled, shared and per-renderer materials, world bounds) and MeshRenderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool enabledValue = true;

		// The shared materials. Never changed in place (always replaced), so a copied reference stays safe.
		// null until set: a renderer then reads as having one blank material.
		Material[] sharedMaterialsValue;

		internal Renderer()
		{
		}

		public bool enabled
		{
			get
			{
				return enabledValue;
			}
			set
			{
				enabledValue = value;
			}
		}

		Material[] Slots
		{
			get
			{
				if (sharedMaterialsValue == null)
				{
					Material blank = new Material();
					blank.name = "Default-Diffuse";
					sharedMaterialsValue = new Material[] { blank };
				}
				return sharedMaterialsValue;
			}
		}

		public Material sharedMaterial
		{
			get
			{
				Material[] slots = Slots;
				return slots.Length > 0 ? slots[0] : null;
			}
			set
			{
				SetSlot0(value);
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				return (Material[])Slots.Clone();
			}
			set
			{
				sharedMaterialsValue = value != null ? (Material[])value.Clone() : new Material[0];
			}
		}

		// As Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				Material[] slots = Slots;
				if (slots.Length == 0 || slots[0] == null)
				{
					return null;
				}
				if (!ReferenceEquals(slots[0].owner, this))
				{
					Material[] copy = (Material[])slots.Clone();
					copy[0] = slots[0].InstanceFor(this);
					sharedMaterialsValue = copy;
				}
				return sharedMaterialsValue[0];
			}
			set
			{
				SetSlot0(value);
			}
		}

		// As Unity: reading gives this renderer its own copies of all its materials.
		public Material[] materials
		{
			get
			{
				Material[] slots = Slots;
				Material[] copy = (Material[])slots.Clone();
				bool changed = false;
				for (int i = 0; i < copy.Length; i++)
				{
					if (copy[i] != null && !ReferenceEquals(copy[i].owner, this))
					{
						copy[i] = copy[i].InstanceFor(this);
						changed = true;
					}
				}
				if (changed)
				{
					sharedMaterialsValue = copy;
				}
				return (Material[])sharedMaterialsValue.Clone();
			}
			set
			{
				sharedMaterialsValue = value != null ? (Material[])value.Clone() : new Material[0];
			}
		}

		void SetSlot0(Material value)
		{
			Material[] slots = sharedMaterialsValue;
			Material[] copy = slots != null && slots.Length > 0 ? (Material[])slots.Clone() : new Material[1];
			copy[0] = value;
			sharedMaterialsValue = copy;
		}

		// World axis-aligned bounds: the mesh of a MeshFilter, or the text of a TextMesh, in the transform;
		// otherwise a box of the transform's scale around its position.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Bounds local;
				bool haveLocal = false;
				local = new Bounds(Vector3.zero, Vector3.zero);
				MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
				if (mf != null && mf.sharedMesh != null)
				{
					local = mf.sharedMesh.bounds;
					haveLocal = true;
				}
				else
				{
					TextMesh tm = (TextMesh)GetComponent(typeof(TextMesh));
					if (tm != null)
					{
						local = tm.LocalBounds();
						haveLocal = true;
					}
				}
				if (!haveLocal)
				{
					Vector3 s = t.lossyScale;
					return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				}
				Vector3 c = local.center;
				Vector3 e = local.extents;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3(
						c.x + ((i & 1) == 0 ? -e.x : e.x),
						c.y + ((i & 2) == 0 ? -e.y : e.y),
						c.z + ((i & 4) == 0 ? -e.z : e.z));
					Vector3 w = t.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// After LateUpdate: each enabled camera that sees an enabled renderer of an active object
		// sends OnWillRenderObject to that object's enabled scripts.
		internal static void SendWillRenderObject()
		{
			List<Camera> cameras = new List<Camera>();
			List<Renderer> renderers = new List<Renderer>();
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (!Object.IsAlive(go) || go.isAsset || !go.active)
				{
					continue;
				}
				Camera cam = go.GetComponent<Camera>();
				if (cam != null && cam.enabled)
				{
					cameras.Add(cam);
				}
				Renderer r = go.renderer;
				if (r != null && r.enabled)
				{
					renderers.Add(r);
				}
			}
			foreach (Camera cam in cameras)
			{
				foreach (Renderer r in renderers)
				{
					if (!Object.IsAlive(r) || !r.gameObject.active || !Sees(cam, r.bounds))
					{
						continue;
					}
					foreach (Component c in r.gameObject.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.live && mb.started && !mb.destroyed && mb.messages.onWillRenderObject != null)
						{
							Messages.Invoke(mb, mb.messages.onWillRenderObject);
						}
					}
				}
			}
		}

		static bool Sees(Camera cam, Bounds b)
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			bool inDepth = false;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					(i & 1) == 0 ? b.min.x : b.max.x,
					(i & 2) == 0 ? b.min.y : b.max.y,
					(i & 4) == 0 ? b.min.z : b.max.z);
				Vector3 p = cam.WorldToScreenPoint(corner);
				if (p.z < cam.nearClipPlane || p.z > cam.farClipPlane)
				{
					continue;
				}
				inDepth = true;
				minX = Math.Min(minX, p.x);
				minY = Math.Min(minY, p.y);
				maxX = Math.Max(maxX, p.x);
				maxY = Math.Max(maxY, p.y);
			}
			return inDepth && maxX >= 0f && maxY >= 0f && minX <= cam.pixelWidth && minY <= cam.pixelHeight;
		}
	}

	public class MeshRenderer : Renderer
	{
		internal MeshRenderer()
		{
		}
	}
}
