// Stand-in for the Google Play billing plug-in. It takes no payment: asked to sell, it always
// declines; asked to restore, it has nothing to restore.
namespace Billing.Adapters {
    class GooglePlayPlugin : IStoreCallbacks {
        private RestoreRequest store;

        public void Restore(RestoreRequest request, string message, string[] productIds) {
            this.store = request;
            this.store.Service.SetEnabled(true);
        }

        public void OnSuccess(string productId) {
            this.store.Service.Cancel(productId);
        }

        public void OnFailure(string productId) {
        }

        public void Notify() {
            this.store.Service.RestorePurchases();
        }
    }
}
