// Stand-in for Prime31's GoogleSkuInfo (Google IAB plugin for Android, not served): a product as the store lists it, plain data.
public partial class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;
	public string priceCurrencyCode;
}
