/*
 * Creates the store-facing service objects from a product catalog and a Unity GameObject. Most
 * getters build a new object on every call. The scheduler and the event tracker are created on
 * first request and cached in fields, so later calls share one instance. GetTransactionManager
 * throws NotSupportedException.
 */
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

        public IStoreCallbacks GetStoreCallbacks() {
            return new GooglePlayPlugin();
        }
        public IProductCatalog GetProductCatalog() {
            return new AmazonPlugin(this.catalog);
        }
        public ITransactionManager GetTransactionManager() {
            throw new NotSupportedException();
        }
        public IStoreErrorHandler GetErrorHandler() {
            return new SamsungPlugin();
        }
        /// <summary>
        /// The listener component is added to the stored GameObject only on the first call, so
        /// repeated calls never attach extra components.
        /// </summary>
        public IScheduler GetScheduler() {
            if (this.scheduler == null) {
                this.scheduler = this.gameObject.AddComponent<UnityLevelLoadListener>();
            }
            return this.scheduler;
        }

        /// <summary>
        /// Only the deviceInfo from the first call is kept; once the tracker is cached, later
        /// arguments have no effect.
        /// </summary>
        public IEventTracker GetEventTracker(IDeviceInfo deviceInfo) {
            if (this.eventTracker == null) {
                this.eventTracker = new LogEventTracker(deviceInfo);
            }
            return this.eventTracker;
        }
    }
}
