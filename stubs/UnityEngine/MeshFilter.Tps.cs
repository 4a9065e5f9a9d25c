// Stand-in for UnityEngine.MeshFilter (Unity engine, not rebuilt): the shared mesh that the TPS battle reads, the same mesh as the filter's own.
namespace UnityEngine
{
	public partial class MeshFilter
	{
		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}
	}
}
