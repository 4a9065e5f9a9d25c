// Stand-in for Prime31's GoogleIABEventListener (Google IAB plugin for Android, not served) as the game uses it: listens to GoogleIABManager's events and keeps the last one as a PaymentControl.EVENT with its results.
using System.Collections.Generic;

public partial class GoogleIABEventListener
{
	/// <summary>Response code of a purchase that the user canceled (the store's BILLING_RESPONSE_RESULT_USER_CANCELED).</summary>
	private const int USER_CANCELED_RESPONSE = 1;

	public PaymentControl.EVENT paymentEvent = PaymentControl.EVENT.NONE;
	public GooglePurchase googlePurchase;
	public string googleSignature;
	public List<GoogleSkuInfo> skusList;
	public List<GooglePurchase> googlePurchaseList;

	public void Initial()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	public void Final()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void billingSupportedEvent()
	{
		paymentEvent = PaymentControl.EVENT.CHECK_OK;
	}

	void billingNotSupportedEvent(string error)
	{
		paymentEvent = PaymentControl.EVENT.CHECK_NG;
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		googlePurchaseList = purchases;
		skusList = skus;
		paymentEvent = PaymentControl.EVENT.GET_PRODUCT_LIST_OK;
	}

	void queryInventoryFailedEvent(string error)
	{
		paymentEvent = PaymentControl.EVENT.GET_PRODUCT_LIST_NG;
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		googlePurchase = purchase;
		googleSignature = purchase.signature;
		paymentEvent = PaymentControl.EVENT.PURCHASE_OK;
	}

	void purchaseFailedEvent(string error, int response)
	{
		paymentEvent = (response == USER_CANCELED_RESPONSE) ? PaymentControl.EVENT.PURCHASE_CANCEL : PaymentControl.EVENT.PURCHASE_NG;
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		paymentEvent = PaymentControl.EVENT.CONSUME_OK;
	}

	void consumePurchaseFailedEvent(string error)
	{
		paymentEvent = PaymentControl.EVENT.CONSUME_NG;
	}
}
