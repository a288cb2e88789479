using Unibill.Impl;

namespace Billing {
    /// <summary>
    /// Builds the billing service and the store for the catalogue's platform. The resources and the
    /// device are the host's; the service needs neither.
    /// </summary>
    public class BillingCoordinator {
        private ILogger logger;
        private IPreferenceStore storage;
        private IStoreFacade storeFacade;
        private ProductCatalog catalog;
        private IPurchaseRecorder recorder;

        public BillingCoordinator(IReaderFactory readerFactory, ILogger logger, IPreferenceStore storage, IStoreFacade storeFacade, ProductCatalog catalog, IDeviceInfo deviceInfo, IPurchaseRecorder recorder) {
            this.logger = logger;
            this.storage = storage;
            this.storeFacade = storeFacade;
            this.catalog = catalog;
            this.recorder = recorder;
        }

        public Adapters.BillingService CreateService() {
            var ids = new PlatformIdMap(this.catalog);
            var transactions = new TransactionLog(this.storage, this.logger);
            return new Adapters.BillingService(this.catalog, ids, transactions, this.Store(ids), this.storage, this.logger, this.recorder);
        }

        /// <summary>
        /// Null where this build has no store for the platform.
        /// </summary>
        private IPurchaseObserver Store(PlatformIdMap ids) {
            switch (this.catalog.Platform) {
                case BillingPlatform.GooglePlay:
                    return new RestoreRequest(this.storeFacade.GetStoreCallbacks(), ids);
                case BillingPlatform.AmazonAppstore:
                    return new CatalogEntry(this.storeFacade.GetProductCatalog(), ids);
                case BillingPlatform.SamsungApps:
                    return new Adapters.BillingFailure(this.storeFacade.GetErrorHandler(), ids);
                default:
                    return null;
            }
        }
    }
}
