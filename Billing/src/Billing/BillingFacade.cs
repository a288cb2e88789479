/*
 * Wraps one shared billing service behind static methods: Initialize builds it lazily, and the
 * other methods forward queries and commands to it. Most methods first check the static service
 * for null and return a neutral value (false, zero, null, an empty array) or do nothing before
 * Initialize has run. The catalog accessors, GetRecentLogs and GetState skip that check and need
 * Initialize first. BindCallbacks connects the service's events to private dispatchers, and those
 * invoke static multicast delegates that callers fill through Add/Remove handler pairs, picked by
 * delegate type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Unibill.Impl;

namespace Billing {
    public class BillingFacade {

        /// <summary>
        /// The one instance for the whole process, null until the first Initialize; every null
        /// check below depends on it.
        /// </summary>
        private static Adapters.BillingService service;

        public static BillingPlatform Platform() {
            if (service != null) {
                return service.Catalog().Platform;
            } else {
                // With no service the platform is reported as UnityEditor, not the player's real
                // platform.
                return BillingPlatform.UnityEditor;
            }
        }

        public static bool IsReady() {
            if (service != null) {
                // Only Succeeded or SucceededCached count as ready; any other state returns false.
                return service.State() == PurchaseOutcome.Succeeded || service.State() == PurchaseOutcome.SucceededCached;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Repeated calls build the service only once and reuse it after that, so purchasableItems
        /// passed on a later call are ignored. Each call still runs Start() on the existing service.
        /// </summary>
        public static void Initialize(List<ProductDefinition> purchasableItems = null) {
            if (service == null) {
                // purchasableItems may be null (its default) and is handed to the loader as is;
                // the loader's catalog is shared with the coordinator below.
                ConfigLoader loader = new ConfigLoader(new NativeStoreBridge(), new ReceiptVerifier(), new ConfigProvider(), Application.platform, purchasableItems);
                ProductCatalog catalog = loader.Catalog;

                GameObject gameObject = new GameObject();
                gameObject.name = App.Billing.BillingStrings.GetString77();
                // Keeping the object across scene loads keeps the attached util component and the
                // factory's object alive for the service's whole life.
                UnityEngine.Object.DontDestroyOnLoad(gameObject);

                UnibillUnityUtil util = gameObject.AddComponent<UnibillUnityUtil>();

                // The coordinator gets its own new bridge, provider and verifier instances,
                // separate from the loader's, and NoOpStoreBinding as recorder, so recorded
                // purchases go nowhere.
                BillingCoordinator coordinator = new BillingCoordinator(
                    new NativeStoreBridge(),
                    new ConfigProvider(),
                    new ReceiptVerifier(),
                    new Adapters.UnityBillingFactory(catalog, gameObject),
                    catalog,
                    util,
                    new Adapters.NoOpStoreBinding());
                service = coordinator.CreateService();
                // Callbacks are bound only here, once per created service, so repeated Initialize
                // calls do not add duplicate dispatchers.
                BindCallbacks(service, coordinator);
            }
            // Start runs on every call, including calls that reuse an existing service.
            service.Start();
        }

        public static ErrorCode[] GetTransactions() {
            if (service != null) {
                // Copies the service's error codes into a new array; before Initialize the result
                // is an empty array.
                return service.ErrorCodes().ToArray();
            } else {
                return new ErrorCode[0];
            }
        }

        /// <summary>
        /// Needs Initialize first; these accessors use the service without a null check. Each
        /// returns a new array built from the named catalog list.
        /// </summary>
        public static Product[] GetPurchasedItems() {
            return service.Catalog().ProductList.ToArray();
        }

        public static Product[] GetProducts() {
            return service.Catalog().NonConsumables.ToArray();
        }

        public static Product[] GetUnpurchasedProducts() {
            return service.Catalog().Consumables.ToArray();
        }

        public static Product[] GetRefundedProducts() {
            return service.Catalog().Subscriptions.ToArray();
        }

        public static string[] GetRecentLogs() {
            return service.RecentLogs();
        }

        /**
         * Gets a definition by product id.
         */
        public static Product GetProduct(string productId) {
            // Before Initialize this returns null; after it, whatever FindProduct gives for the
            // id.
            if (service != null) {
                return service.Catalog().FindProduct(productId);
            } else {
                return null;
            }
        }

        public static void StartPurchase(Product item, string purchaseData = "") {
            if (service != null) {
                service.StartPurchase(item, purchaseData);
            }
        }

        /// <summary>
        /// Forwards to the service's StartPurchase overload that takes an id, with the same default
        /// empty purchaseData.
        /// </summary>
        public static void ConfirmPurchase(string productId, string purchaseData = "") {
            if (service != null) {
                service.StartPurchase(productId, purchaseData);
            }
        }

        public static int GetProductCount(Product item) {
            if (service != null) {
                return service.PurchaseCount(item);
            } else {
                return 0;
            }
        }

        public static int GetCountById(string productId) {
            if (service != null) {
                return service.PurchaseCount(productId);
            } else {
                return 0;
            }
        }

        public static decimal GetPrice(string productId) {
            if (service != null) {
                // Returns the service's Balance for the id, or zero before Initialize.
                return service.Balance(productId);
            } else {
                return decimal.Zero;
            }
        }

        public static void SetPrice(string productId, decimal amount) {
            if (service != null) {
                // Credits the amount to the id; before Initialize the call has no effect.
                service.Credit(productId, amount);
            }
        }

        public static bool TrySetPrice(string productId, decimal amount) {
            if (service == null) {
                return false;
            }
            // A false result means either no service or a failed TryDebit; the caller cannot tell
            // which.
            return service.TryDebit(productId, amount);
        }

        public static void RestorePurchases() {
            if (service != null) {
                service.Restore();
            }
        }

        public static void Refresh() {
            if (service != null) {
                // Calls ResetPurchases on the service, not a reload of the catalog.
                service.ResetPurchases();
            }
        }

        public static ICallbackRegistry GetState() {
            // Needs Initialize first; there is no null check here.
            return service.CallbackRegistry();
        }

        public static void BindCallbacks(Adapters.BillingService billing, BillingCoordinator coordinator) {
            billing.AddReadyHandler((bool success) => {
                if (stateHandlers != null) {
                    if (success) {
                        // Success with state Succeeded maps to Default, success with any other
                        // state (e.g. SucceededCached) maps to Manual, and failure maps to
                        // Automatic.
                        stateHandlers(billing.State() == PurchaseOutcome.Succeeded ? RestoreMode.Default : RestoreMode.Manual);
                    } else {
                        stateHandlers(RestoreMode.Automatic);
                    }
                }
            });

            // The dispatchers read the static delegate fields when an event fires, so handlers
            // added after binding still receive events.
            billing.AddPurchaseHandler(OnPurchaseOutcome);
            billing.AddErrorHandler(OnBillingError);
            billing.AddRefundedHandler(OnProductRefunded);
            billing.AddFailedHandler(OnProductFailed);
            billing.AddRestoredHandler(OnStatus);
        }


        /// <summary>
        /// The completed handlers receive res.Product() before the outcome handlers receive the full
        /// result.
        /// </summary>
        static void OnPurchaseOutcome(global::PurchaseOutcome res) {

            if (purchaseCompletedHandlers != null) {
                // A multicast delegate with no subscribers is null, so each dispatcher checks
                // before invoking.
                purchaseCompletedHandlers(res.Product());
            }

            if (purchaseOutcomeHandlers != null) {
                purchaseOutcomeHandlers(res);
            }
        }

        static void OnBillingError(ErrorCode res) {

            if (errorHandlers != null) {
                errorHandlers(res);
            }
        }

        static void OnProductRefunded(Product res) {
            if (refundedHandlers != null) {
                refundedHandlers(res);
            }
        }

        static void OnProductFailed(Product res) {
            if (failedHandlers != null) {
                failedHandlers(res);
            }
        }

        static void OnStatus(bool res) {
            if (statusHandlers != null) {
                statusHandlers(res);
            }
        }

        /// <summary>
        /// Each field holds every handler added through the matching Add method, in order of
        /// addition; it is null once all are removed.
        /// </summary>
        static Action<RestoreMode> stateHandlers;
        static Action<global::PurchaseOutcome> purchaseOutcomeHandlers;
        static Action<Product> purchaseCompletedHandlers;
        static Action<ErrorCode> errorHandlers;
        static Action<Product> refundedHandlers;
        static Action<Product> failedHandlers;
        static Action<bool> statusHandlers;

        /// <summary>
        /// AddAvailabilityHandler is overloaded for five events, and the delegate's parameter type
        /// picks the list: for example an Action&lt;ErrorCode&gt; goes to errorHandlers and an
        /// Action&lt;bool&gt; to statusHandlers.
        /// </summary>
        public static void AddAvailabilityHandler(Action<RestoreMode> handler) { stateHandlers += handler; }
        public static void RemoveAvailabilityHandler(Action<RestoreMode> handler) { stateHandlers -= handler; }

        public static void AddAvailabilityHandler(Action<global::PurchaseOutcome> handler) { purchaseOutcomeHandlers += handler; }
        public static void RemoveAvailabilityHandler(Action<global::PurchaseOutcome> handler) { purchaseOutcomeHandlers -= handler; }

        /// <summary>
        /// An Action&lt;Product&gt; passed here receives purchased products; refunded and failed
        /// products use the separately named methods below.
        /// </summary>
        public static void AddAvailabilityHandler(Action<Product> handler) { purchaseCompletedHandlers += handler; }
        public static void RemoveAvailabilityHandler(Action<Product> handler) { purchaseCompletedHandlers -= handler; }

        public static void AddAvailabilityHandler(Action<ErrorCode> handler) { errorHandlers += handler; }
        public static void RemoveAvailabilityHandler(Action<ErrorCode> handler) { errorHandlers -= handler; }

        public static void AddProductRefundedHandler(Action<Product> handler) { refundedHandlers += handler; }
        /// <summary>
        /// Removing a handler that was never added leaves the list unchanged.
        /// </summary>
        public static void RemoveProductRefundedHandler(Action<Product> handler) { refundedHandlers -= handler; }

        public static void AddProductFailedHandler(Action<Product> handler) { failedHandlers += handler; }
        public static void RemoveProductFailedHandler(Action<Product> handler) { failedHandlers -= handler; }

        public static void AddAvailabilityHandler(Action<bool> handler) { statusHandlers += handler; }
        public static void RemoveAvailabilityHandler(Action<bool> handler) { statusHandlers -= handler; }
    }



}
