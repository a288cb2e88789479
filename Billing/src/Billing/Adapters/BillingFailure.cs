/*
 * Adapts BillingService's calls to the plug-in's error handler. BillingService.Start calls
 * OnPurchaseChanged, which keeps the service and registers this adapter with the plug-in.
 * StartPurchase arrives as OnPurchaseFailed with the store id, each finished sale as
 * OnProductChanged, and Restore as OnRestoreCompleted.
 */
namespace Billing.Adapters {
    /// <summary>
    /// The Samsung Apps store, over the Samsung plug-in's error handler.
    /// </summary>
    public class BillingFailure : IPurchaseObserver {
        private IStoreErrorHandler plugin;
        private PlatformIdMap ids;

        public BillingFailure(IStoreErrorHandler plugin, PlatformIdMap ids) {
            this.plugin = plugin;
            this.ids = ids;
        }

        /// <summary>
        /// What the plug-in reports to.
        /// </summary>
        public IPurchaseService Service { get; private set; }

        /// <summary>
        /// Service is assigned before the plug-in is handed this adapter, so it is already in place
        /// once the plug-in holds it.
        /// </summary>
        public void OnPurchaseChanged(IPurchaseService service) {
            this.Service = service;
            this.plugin.OnError(this);
        }

        public void OnPurchaseFailed(string productId, string reason) {
            this.plugin.OnMessage(productId);
        }

        /// <summary>
        /// The catalogue product is translated back to its store id, because the plug-in works in
        /// store ids.
        /// </summary>
        public void OnProductChanged(Product product, string receipt) {
            this.plugin.OnWarning(this.ids.GetStoreId(product));
        }

        public void OnRestoreCompleted() {
            this.plugin.Reset();
        }
    }
}
