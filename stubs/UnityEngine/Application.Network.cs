// Stand-in for Unity's Application.internetReachability and NetworkReachability (Unity engine, not rebuilt): this machine reaches its servers over its local network.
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
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
	}
}
