// Stand-in for Unity's Renderer family, MeshFilter, Mesh and TextMesh: they keep materials, meshes and text, and give world bounds from the transform.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		Material[] shared = new Material[1], inst;
		int owner;	// the renderer that made inst; a copied renderer makes its own

		bool Owned { get { return inst != null && owner == GetInstanceID(); } }

		public Material[] sharedMaterials { get { return Owned ? inst : shared; } set { shared = value; inst = null; } }
		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials = new Material[] { value }; } }
		public Material[] materials {
			get {
				if (!Owned) {
					inst = Array.ConvertAll(shared, m => m == null ? new Material((Shader)null) : new Material(m));
					owner = GetInstanceID();
				}
				return inst;
			}
			set { sharedMaterials = value; }
		}
		public Material material { get { return materials[0]; } set { sharedMaterial = value; } }

		protected virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds {
			get {
				Bounds l = localBounds;
				Vector3 e = l.extents;
				Bounds b = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(l.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer {
		protected override Bounds localBounds {
			get {
				MeshFilter mf = GetComponent<MeshFilter>();
				return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : base.localBounds;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		protected override Bounds localBounds { get { return sprite != null ? sprite.bounds : base.localBounds; } }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		int owner;

		// Like Unity, the first read of mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh {
			get {
				int me = GetInstanceID();
				if (sharedMesh != null && owner != me) { sharedMesh = new Mesh(sharedMesh); owner = me; }
				return sharedMesh;
			}
			set { sharedMesh = value; owner = GetInstanceID(); }
		}
	}

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		int[] tris = new int[0];
		public Bounds bounds;

		public Mesh() { }
		public Mesh(Mesh m) { name = m.name; verts = m.vertices; norms = m.normals; tris = m.triangles; bounds = m.bounds; }

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		/// <summary>
		/// Setting triangles here leaves bounds unchanged, unlike Unity, which recalculates the
		/// bounds when triangles are assigned.
		/// </summary>
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		public void RecalculateBounds() {
			bounds = new Bounds(verts.Length > 0 ? verts[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in verts) bounds.Encapsulate(v);
		}

		public void RecalculateNormals() {
			norms = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				Vector3 n = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
				for (int k = 0; k < 3; k++) norms[tris[i + k]] += n;
			}
			for (int i = 0; i < norms.Length; i++) norms[i] = norms[i].normalized;
		}
	}

	public class TextMesh : Component {
		public string text;
	}
}
