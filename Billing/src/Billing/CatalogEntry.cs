/*
 * Adapts BillingService's calls to the plug-in's catalogue. Start's OnPurchaseChanged stores the
 * service and adds this adapter to the plug-in. Starting a purchase is forwarded as FindProduct
 * with the store id, each finished sale as RemoveProduct with the product's store id, and a
 * restore as Clear.
 */
namespace Billing {
    /// <summary>
    /// The Amazon Appstore store, over the Amazon plug-in's catalogue.
    /// </summary>
    public class CatalogEntry : IPurchaseObserver {
        private IProductCatalog plugin;
        private PlatformIdMap ids;

        public CatalogEntry(IProductCatalog plugin, PlatformIdMap ids) {
            this.plugin = plugin;
            this.ids = ids;
        }

        /// <summary>
        /// What the plug-in reports to.
        /// </summary>
        public IPurchaseService Service { get; private set; }

        /// <summary>
        /// Service is set before the plug-in receives this adapter, so it is in place once the
        /// plug-in holds it.
        /// </summary>
        public void OnPurchaseChanged(IPurchaseService service) {
            this.Service = service;
            this.plugin.AddProduct(this);
        }

        public void OnPurchaseFailed(string productId, string reason) {
            this.plugin.FindProduct(productId);
        }

        /// <summary>
        /// The catalogue product is mapped back to its store id before it reaches the plug-in.
        /// </summary>
        public void OnProductChanged(Product product, string receipt) {
            this.plugin.RemoveProduct(this.ids.GetStoreId(product));
        }

        public void OnRestoreCompleted() {
            this.plugin.Clear();
        }
    }
}
