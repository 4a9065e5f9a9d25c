// Stand-in for Unity's Application.internetReachability and NetworkReachability (Unity engine, not rebuilt): this machine reaches its servers over its local network
// unless the host (a test) sets it out of reach, as a device that loses its signal.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public static partial class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
