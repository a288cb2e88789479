/*
 * Implements IPurchaseRecorder with a RecordPurchase that ignores every argument and records
 * nothing.
 */
using Unibill.Impl;
namespace Billing.Adapters {
	public class NoOpStoreBinding : IPurchaseRecorder {
		public void RecordPurchase(string productId, decimal price, string currency, string receipt, string signature) {
		}
	}
}
