// Stand-in for UnityEngine.Transform (Unity engine, not rebuilt): FindChild, the old name of Find that the mission's battle UI calls.
namespace UnityEngine
{
	public partial class Transform
	{
		public Transform FindChild(string name) { return Find(name); }
	}
}
