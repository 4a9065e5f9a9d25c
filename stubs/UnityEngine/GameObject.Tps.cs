// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt): the tag, Unity 4's shortcuts and SetActiveRecursively that the TPS battle calls.
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		public string tag { get; set; } = "Untagged";

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// Unity 4: sets this object and every child the same way.
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}
	}
}
