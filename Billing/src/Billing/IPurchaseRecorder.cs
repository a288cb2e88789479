/*
 * Records a purchase by product id, decimal price, currency, receipt and signature.
 */
namespace Billing
{
	public interface IPurchaseRecorder
	{
		void RecordPurchase(string productId, decimal price, string currency, string receipt, string signature);
	}
}
