// Stand-in for the game's billing event states that its Prime31 event listener (GoogleIABEventListener, in the plugin folder) reports to PaymentControlManager.
public partial class PaymentControl
{
	public enum EVENT
	{
		NONE,
		CHECK_OK,
		CHECK_NG,
		GET_PRODUCT_LIST_OK,
		GET_PRODUCT_LIST_NG,
		PURCHASE_OK,
		PURCHASE_NG,
		PURCHASE_CANCEL,
		PURCHASE_EXCEPITION,
		CONSUME_OK,
		CONSUME_NG,
	}
}
