/*
 * Receives a BillingFailure, messages and warnings, and can be reset.
 */
namespace Billing
{
	public interface IStoreErrorHandler
	{
		void OnError(global::Billing.Adapters.BillingFailure failure);
		void OnMessage(string message);
		void OnWarning(string message);
		void Reset();
	}
}
