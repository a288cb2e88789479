/*
 * Outcomes with implicit values from 0 (Pending) to 4 (Failed).
 */
namespace Billing
{
	public enum PurchaseOutcome
	{
		Pending,
		PendingRetry,
		Succeeded,
		SucceededCached,
		Failed
	}
}
