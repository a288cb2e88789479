/*
 * Callbacks for purchase changes, failures with a reason, product updates with a receipt, and
 * restore completion.
 */
namespace Billing
{
	public interface IPurchaseObserver
	{
		void OnPurchaseChanged(IPurchaseService service);
		void OnPurchaseFailed(string productId, string reason);
		void OnProductChanged(Product product, string receipt);
		void OnRestoreCompleted();
	}
}
