// Stand-in for the Unity engine: Mesh (vertex data and the bounds computed from it) and MeshFilter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verticesValue = new Vector3[0];
		Vector3[] normalsValue = new Vector3[0];
		Vector2[] uvValue = new Vector2[0];
		int[] trianglesValue = new int[0];

		// The local bounds; recomputed from the vertices when they are set (a prefab may set it for placeholder meshes).
		internal Bounds meshBounds;

		// The MeshFilter whose own copy this is (MeshFilter.mesh hands out one copy per filter).
		internal MeshFilter owner;

		public Mesh()
		{
		}

		public Vector3[] vertices
		{
			get
			{
				return (Vector3[])verticesValue.Clone();
			}
			set
			{
				verticesValue = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector3[] normals
		{
			get
			{
				return (Vector3[])normalsValue.Clone();
			}
			set
			{
				normalsValue = value != null ? (Vector3[])value.Clone() : new Vector3[0];
			}
		}

		public Vector2[] uv
		{
			get
			{
				return (Vector2[])uvValue.Clone();
			}
			set
			{
				uvValue = value != null ? (Vector2[])value.Clone() : new Vector2[0];
			}
		}

		public int[] triangles
		{
			get
			{
				return (int[])trianglesValue.Clone();
			}
			set
			{
				trianglesValue = value != null ? (int[])value.Clone() : new int[0];
			}
		}

		public Bounds bounds
		{
			get
			{
				return meshBounds;
			}
		}

		public void Clear()
		{
			verticesValue = new Vector3[0];
			normalsValue = new Vector3[0];
			uvValue = new Vector2[0];
			trianglesValue = new int[0];
			meshBounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		void RecalculateBounds()
		{
			if (verticesValue.Length == 0)
			{
				meshBounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = verticesValue[0];
			Vector3 max = verticesValue[0];
			foreach (Vector3 v in verticesValue)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			meshBounds = new Bounds((min + max) * 0.5f, max - min);
		}

		internal Mesh InstanceFor(MeshFilter filter)
		{
			Mesh copy = new Mesh();
			copy.name = name + " Instance";
			copy.verticesValue = verticesValue;
			copy.normalsValue = normalsValue;
			copy.uvValue = uvValue;
			copy.trianglesValue = trianglesValue;
			copy.meshBounds = meshBounds;
			copy.owner = filter;
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		Mesh sharedMeshValue;

		internal MeshFilter()
		{
		}

		public Mesh sharedMesh
		{
			get
			{
				return sharedMeshValue;
			}
			set
			{
				sharedMeshValue = value;
			}
		}

		// As Unity: the first read gives this filter its own copy of the shared mesh (a new empty mesh if there is none).
		public Mesh mesh
		{
			get
			{
				if (sharedMeshValue == null)
				{
					sharedMeshValue = new Mesh();
					sharedMeshValue.owner = this;
				}
				else if (!ReferenceEquals(sharedMeshValue.owner, this))
				{
					sharedMeshValue = sharedMeshValue.InstanceFor(this);
				}
				return sharedMeshValue;
			}
		}
	}
}
