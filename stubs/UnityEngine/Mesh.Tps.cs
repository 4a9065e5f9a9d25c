// Stand-in for UnityEngine.Mesh (Unity engine, not rebuilt): the normals that the TPS battle sets and reads, kept as set.
namespace UnityEngine
{
	public partial class Mesh
	{
		public Vector3[] normals { get; set; } = new Vector3[0];
	}
}
