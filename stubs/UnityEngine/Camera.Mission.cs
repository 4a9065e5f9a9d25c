// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): Camera.main and the sort mode that the mission's results set, kept as set.
namespace UnityEngine
{
	public partial class Camera
	{
		public TransparencySortMode transparencySortMode { get; set; }

		/// <summary>The first enabled camera tagged "MainCamera", as in Unity; null when there is none.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.tag == "MainCamera") return camera;
				}
				return null;
			}
		}
	}
}
