// Stand-in for UnityEngine.RaycastHit (Unity engine, not rebuilt): no ray hits anything here, so a hit names no collider.
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Collider collider { get { return null; } }
		public Transform transform { get { return null; } }
		public Rigidbody rigidbody { get { return null; } }
	}
}
