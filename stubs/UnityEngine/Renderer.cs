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

		// After LateUpdate: OnWillRenderObject to each enabled renderer's object that an enabled camera
		// sees (its bounds in the camera's view), once a frame, as the stand-in's cameras have no
		// culling masks.
		internal static void SendWillRender()
		{
			List<Camera> cameras = new List<Camera>();
			List<Renderer> renderers = new List<Renderer>();
			foreach (Camera cam in GameObject.SceneComponents<Camera>(~0))
			{
				if (cam.enabled)
				{
					cameras.Add(cam);
				}
			}
			foreach (Renderer r in GameObject.SceneComponents<Renderer>(~0))
			{
				if (r.enabled)
				{
					renderers.Add(r);
				}
			}
			foreach (Renderer r in renderers)
			{
				if (!r.destroyed && r.gameObject.active && cameras.Exists(cam => !cam.destroyed && cam.Sees(r.bounds)))
				{
					r.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		internal MeshRenderer()
		{
		}
	}
}
