// Stand-in for the Amazon Appstore billing plug-in. It takes no payment: asked to sell, it always
// declines; asked to restore, it has nothing to restore.
namespace Billing.Adapters {
    class AmazonPlugin : IProductCatalog {
        private CatalogEntry store;

        public AmazonPlugin(ProductCatalog catalog) {
        }

        public void AddProduct(CatalogEntry entry) {
            this.store = entry;
            this.store.Service.SetEnabled(true);
        }

        public void AddProducts(string[] productIds) {
        }

        public void RemoveProduct(string productId) {
        }

        public void FindProduct(string productId) {
            this.store.Service.Cancel(productId);
        }

        public void Clear() {
            this.store.Service.RestorePurchases();
        }
    }
}
