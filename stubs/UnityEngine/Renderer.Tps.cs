// Stand-in for UnityEngine.Renderer (Unity engine, not rebuilt): the settings that the TPS battle sets and reads, and the world box of
// the mesh it draws; nothing is drawn.
namespace UnityEngine
{
	public partial class Renderer
	{
		public Material sharedMaterial { get; set; }
		public bool useLightProbes { get; set; }

		// The world-space box around the vertices of the object's mesh (or its position when it has none).
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				SkinnedMeshRenderer skinned = this as SkinnedMeshRenderer;
				Mesh mesh = skinned != null ? skinned.sharedMesh : filter != null ? filter.sharedMesh : null;
				if (mesh == null || mesh.vertexCount == 0) return new Bounds(transform.position, Vector3.zero);
				Vector3 lo = transform.TransformPoint(mesh.vertices[0]), hi = lo;
				foreach (Vector3 v in mesh.vertices)
				{
					Vector3 w = transform.TransformPoint(v);
					lo = new Vector3(Mathf.Min(lo.x, w.x), Mathf.Min(lo.y, w.y), Mathf.Min(lo.z, w.z));
					hi = new Vector3(Mathf.Max(hi.x, w.x), Mathf.Max(hi.y, w.y), Mathf.Max(hi.z, w.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}
}
