// Stand-in for Metaps Analytics (an analytics service's Unity SDK, not rebuilt): nothing is sent; each event is printed.
using UnityEngine;

public partial class MetapsAnalyticsScript : MonoBehaviour
{
	public static void TrackEvent(string category, string name) { Debug.Log("[Analytics] " + category + "/" + name); }

	public static void TrackEvent(string category, string name, int value) { Debug.Log("[Analytics] " + category + "/" + name + " " + value); }

	public static void TrackPurchase(string productId, double price, string currencyCode) { Debug.Log("[Analytics] purchase " + productId); }
}
