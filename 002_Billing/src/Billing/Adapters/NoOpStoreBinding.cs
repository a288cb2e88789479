using Unibill.Impl;
namespace Billing.Adapters {
	/// <summary>
	/// This recorder accepts every purchase and records nothing.
	/// </summary>
	public class NoOpStoreBinding : IPurchaseRecorder {
		public void RecordPurchase(string c, decimal d, string e, string f, string g) {
		}
	}
}
