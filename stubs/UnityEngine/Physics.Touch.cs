// Part of the stand-in for Unity's physics (Unity engine, not rebuilt): no physics world runs here, so the one thing a ray finds is
// what the player's finger is on: a thing of the world (a collider with no script to take the touch, as the mission map's area
// targets are) that the player touched last, for as long as it is there and its layer is in the ray's mask.
namespace UnityEngine
{
	public static partial class Physics
	{
		private static Collider s_Touched;

		/// <summary>NGUI stand-in: the player's touch landed on this object; it counts if it is a thing of the world.</summary>
		public static void Touch(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && go.GetComponent<MonoBehaviour>() == null) s_Touched = collider;
		}

		private static bool RaycastTouched(out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (s_Touched == null || !s_Touched.gameObject.activeInHierarchy || (layerMask & (1 << s_Touched.gameObject.layer)) == 0) return false;
			hitInfo.m_Collider = s_Touched;
			hitInfo.point = s_Touched.transform.position;
			return true;
		}
	}
}
