using System;
using UnityEngine;
namespace Billing.Adapters {
    using Uniject.Impl;
    class UnityBillingFactory : IStoreFacade {
        private ProductCatalog catalog;
        private GameObject gameObject;
        private IScheduler scheduler;
        private IEventTracker eventTracker;
        public UnityBillingFactory(ProductCatalog catalog, GameObject gameObject) {
            this.catalog = catalog;
            this.gameObject = gameObject;
        }

        public IStoreCallbacks GetRestoreCallbacks() {
            return new Z();
        }
        public IProductCatalog GetCallbacks() {
            return new x(this.catalog);
        }
        public ITransactionManager GetPurchaseService() {
            throw new NotSupportedException();
        }
        public IStoreErrorHandler GetErrorHandler() {
            return new z();
        }
        public IScheduler GetProductKind() {
            if (this.scheduler == null) {
                this.scheduler = this.gameObject.AddComponent<UnityLevelLoadListener>();
            }
            return this.scheduler;
        }

        public IEventTracker GetDeviceInfo(IDeviceInfo deviceInfo) {
            if (this.eventTracker == null) {
                this.eventTracker = new C(deviceInfo);
            }
            return this.eventTracker;
        }
    }
}
