// Stand-in for Unity's touch input (Unity engine, not rebuilt): the host's tap is one finger, touching the screen at the tap's point in
// one frame (Began) and leaving it in the next (Ended), as the mouse button goes down and up.
namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static partial class Input
	{
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
			return new Touch { position = mousePosition, deltaTime = Time.deltaTime, tapCount = 1, phase = GetMouseButtonDown(0) ? TouchPhase.Began : TouchPhase.Ended };
		}
	}
}
