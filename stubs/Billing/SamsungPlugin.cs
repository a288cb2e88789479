// Stand-in for the Samsung Apps billing plug-in. It takes no payment: asked to sell, it always
// declines; asked to restore, it has nothing to restore.
namespace Billing.Adapters {
    class SamsungPlugin : IStoreErrorHandler {
        private BillingFailure store;

        public void OnError(BillingFailure failure) {
            this.store = failure;
            this.store.Service.SetEnabled(true);
        }

        public void OnMessage(string message) {
            this.store.Service.Cancel(message);
        }

        public void OnWarning(string message) {
        }

        public void Reset() {
            this.store.Service.RestorePurchases();
        }
    }
}
