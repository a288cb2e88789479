/*
 * Enum of error codes with implicit values counting from zero: None is 0, NoneAlt 1, Other 32, so
 * inserting or reordering a member shifts every value after it.
 */
namespace Billing
{
	public enum ErrorCode
	{
		None,
		NoneAlt,
		NetworkError,
		NetworkErrorAlt,
		Timeout,
		TimeoutAlt,
		ServiceUnavailable,
		ServiceUnavailableAlt,
		InvalidProduct,
		InvalidProductAlt,
		UserCancelled,
		UserCancelledAlt,
		PaymentDeclined,
		PaymentDeclinedAlt,
		AlreadyOwned,
		AlreadyOwnedAlt,
		NotOwned,
		NotOwnedAlt,
		VerificationFailed,
		VerificationFailedAlt,
		Unknown,
		UnknownAlt,
		Configuration,
		ConfigurationAlt,
		Internal,
		InternalAlt,
		Cancelled,
		CancelledAlt,
		Deferred,
		DeferredAlt,
		Rejected,
		RejectedAlt,
		Other,
	}
}
