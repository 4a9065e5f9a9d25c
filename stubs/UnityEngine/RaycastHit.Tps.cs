// Stand-in for UnityEngine.RaycastHit (Unity engine, not rebuilt): the collider that a ray found (Physics.cs, Collider.Raycast).
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		internal Collider m_Collider;
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return null; } }
	}
}
