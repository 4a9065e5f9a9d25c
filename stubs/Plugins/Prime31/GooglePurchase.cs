// Stand-in for Prime31's GooglePurchase (Google IAB plugin for Android, not served): a purchase as the store reports it, plain data.
public partial class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public string type;
	public long purchaseTime;
	public GooglePurchaseState purchaseState;
	public string purchaseToken;
	public string signature;
	public string originalJson;
}
