/*
 * Restore with a request, message and ids; per-product success or failure; a bare Notify.
 */
namespace Billing
{
	public interface IStoreCallbacks
	{
		void Restore(RestoreRequest request, string message, string[] productIds);
		void OnSuccess(string productId);
		void OnFailure(string productId);
		void Notify();
	}
}
