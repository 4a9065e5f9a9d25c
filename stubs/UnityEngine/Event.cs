// Stand-in for UnityEngine.Event (Unity engine, not rebuilt): the host calls OnGUI once a frame, and that call is the repaint.
namespace UnityEngine
{
	public enum EventType { Repaint = 7 }

	public sealed class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}
}
