/*
 * Adapts BillingService's calls to the plug-in's callbacks. OnPurchaseChanged stores the service,
 * then hands the plug-in this adapter, the catalogue's public key and every store id. Starting a
 * purchase becomes OnSuccess with the store id, a finished sale becomes OnFailure with the
 * product's store id, and a restore becomes Notify.
 */
namespace Billing {
    /// <summary>
    /// The Google Play store, over the Google Play plug-in's callbacks.
    /// </summary>
    public class RestoreRequest : IPurchaseObserver {
        private IStoreCallbacks plugin;
        private PlatformIdMap ids;

        public RestoreRequest(IStoreCallbacks plugin, PlatformIdMap ids) {
            this.plugin = plugin;
            this.ids = ids;
        }

        /// <summary>
        /// What the plug-in reports to.
        /// </summary>
        public IPurchaseService Service { get; private set; }

        /// <summary>
        /// Service is set first, and all the store ids are passed at once, when the store starts.
        /// </summary>
        public void OnPurchaseChanged(IPurchaseService service) {
            this.Service = service;
            this.plugin.Restore(this, this.ids.Catalog.PublicKey, this.ids.GetStoreIds());
        }

        public void OnPurchaseFailed(string productId, string reason) {
            this.plugin.OnSuccess(productId);
        }

        /// <summary>
        /// The catalogue product is mapped back to its store id for the plug-in.
        /// </summary>
        public void OnProductChanged(Product product, string receipt) {
            this.plugin.OnFailure(this.ids.GetStoreId(product));
        }

        public void OnRestoreCompleted() {
            this.plugin.Notify();
        }
    }
}
