/*
 * Runs purchases end to end. Start hands this service to the platform's store observer. The store
 * reports back through LoadProducts, which enables the service, and through PurchaseWithReceipt,
 * Consume, Cancel and QueryProduct, which take store ids and map them to catalogue products.
 * Purchases and restores are refused until the state becomes Succeeded or SucceededCached. Every
 * error goes through Log, which records the code and message and then notifies error handlers and
 * message listeners. Balances live in the preference store under a prefixed key, while listings
 * and prices stay in memory, keyed by store id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Unibill.Impl;

namespace Billing.Adapters {
    /// <summary>
    /// The core of the plug-in: it starts the store, sells through it, counts what is sold, keeps
    /// the balances of the price sets and logs each error code. The store reports back through
    /// IPurchaseService, with the products' ids in the store.
    /// </summary>
    public class BillingService : IPurchaseService, ICallbackRegistry {
        /// <summary>
        /// A price set named "gold" keeps its balance under the key "balance.gold".
        /// </summary>
        private const string BalanceKeyPrefix = "balance.";

        private ProductCatalog catalog;
        private PlatformIdMap ids;
        private TransactionLog transactions;
        private IPurchaseObserver store;
        private IPreferenceStore storage;
        private ILogger logger;
        private IPurchaseRecorder recorder;
        /// <summary>
        /// Starts as Pending; IsReady accepts only Succeeded or SucceededCached, so purchases and
        /// restores fail until SetEnabled(true) runs.
        /// </summary>
        private PurchaseOutcome state = PurchaseOutcome.Pending;
        private bool started;
        /// <summary>
        /// codes and messages are appended in step by Log; ErrorCodes hands out this live list,
        /// while RecentLogs returns a copy of messages.
        /// </summary>
        private List<ErrorCode> codes = new List<ErrorCode>();
        private List<string> messages = new List<string>();
        /// <summary>
        /// listing and prices are keyed by the store's ids, as given in ProductDescription.Id and
        /// by the store's callbacks.
        /// </summary>
        private Dictionary<string, ProductDescription> listing = new Dictionary<string, ProductDescription>();
        private Dictionary<string, decimal> prices = new Dictionary<string, decimal>();

        /// <summary>
        /// Multicast delegates are null until their first Add call, which is why each one is
        /// invoked with ?.
        /// </summary>
        private Action<bool> readyHandlers;
        private Action<global::PurchaseOutcome> soldHandlers;
        private Action<ErrorCode> errorHandlers;
        private Action<Product> refundedHandlers;
        private Action<Product> failedHandlers;
        private Action<bool> restoredHandlers;
        private Action<string> messageListeners;
        private Action stateListeners;

        public BillingService(ProductCatalog catalog, PlatformIdMap ids, TransactionLog transactions, IPurchaseObserver store, IPreferenceStore storage, ILogger logger, IPurchaseRecorder recorder) {
            this.catalog = catalog;
            this.ids = ids;
            this.transactions = transactions;
            this.store = store;
            this.storage = storage;
            this.logger = logger;
            this.recorder = recorder;
        }

        public ProductCatalog Catalog() {
            return this.catalog;
        }

        public PurchaseOutcome State() {
            return this.state;
        }

        /// <summary>
        /// Starts the store once; without a store the service fails.
        /// </summary>
        public void Start() {
            // Later calls return at once; started is set even when there is no store, so a failed
            // start is not retried.
            if (this.started) {
                return;
            }
            this.started = true;
            // With no store the Configuration error is logged with the platform, and
            // SetEnabled(false) sets state Failed and tells ready handlers false.
            if (this.store == null) {
                this.Log(ErrorCode.Configuration, this.catalog.Platform);
                this.SetEnabled(false);
            } else {
                // From here the store is expected to answer through LoadProducts, which is where
                // SetEnabled(true) is called.
                this.store.OnPurchaseChanged(this);
            }
        }

        /// <summary>
        /// SetEnabled reads this list's Count, so changing the returned list changes the state
        /// chosen there.
        /// </summary>
        public List<ErrorCode> ErrorCodes() {
            return this.codes;
        }

        public string[] RecentLogs() {
            return this.messages.ToArray();
        }

        public void StartPurchase(Product product, string payload) {
            // The checks run in this order: an unknown or null product is InvalidProduct, a
            // service that is not ready is ServiceUnavailable, and a non-consumable with one or
            // more counted purchases is AlreadyOwned. A null product is logged with a null id and
            // no failed handler runs.
            if (product == null || !this.ids.ContainsStoreId(product.StoreId())) {
                this.Fail(ErrorCode.InvalidProduct, product == null ? null : product.Id(), product);
            } else if (!this.IsReady()) {
                this.Fail(ErrorCode.ServiceUnavailable, product.Id(), product);
            } else if (product.Kind() == ProductKind.NonConsumable && this.PurchaseCount(product) > 0) {
                this.Fail(ErrorCode.AlreadyOwned, product.Id(), product);
            } else {
                // The store receives the store id, not the catalogue id, along with the caller's
                // payload.
                this.store.OnPurchaseFailed(this.ids.GetStoreId(product), payload);
            }
        }

        public void StartPurchase(string productId, string payload) {
            var product = this.catalog.FindProduct(productId);
            if (product == null) {
                // Passing a null product means the failed handlers are not called for an id the
                // catalogue lacks; the error is only logged.
                this.Fail(ErrorCode.InvalidProduct, productId, null);
            } else {
                this.StartPurchase(product, payload);
            }
        }

        public int PurchaseCount(Product product) {
            return this.transactions.GetPurchaseCount(product);
        }

        public int PurchaseCount(string productId) {
            var product = this.catalog.FindProduct(productId);
            // An id the catalogue does not know counts as 0 purchases.
            return product == null ? 0 : this.PurchaseCount(product);
        }

        /// <summary>
        /// The balance named by a price set, kept in the preference store.
        /// </summary>
        public decimal Balance(string name) {
            // A missing key reads as "0" and so gives 0; stored text that is not an
            // invariant-culture number makes decimal.Parse throw FormatException.
            return decimal.Parse(this.storage.GetString(BalanceKeyPrefix + name, "0"), CultureInfo.InvariantCulture);
        }

        public void Credit(string name, decimal amount) {
            // This is a read-modify-write: a balance of 250 credited 100 is stored as "350".
            this.storage.SetString(BalanceKeyPrefix + name, (this.Balance(name) + amount).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Debits the balance, unless that would take it below zero.
        /// </summary>
        public bool TryDebit(string name, decimal amount) {
            // With a balance of 250, debiting 100 leaves 150 and returns true, while debiting 1000
            // returns false and leaves 250; a debit down to exactly 0 is allowed.
            if (this.Balance(name) - amount < 0) {
                return false;
            }
            this.Credit(name, -amount);
            return true;
        }

        public void Restore() {
            if (this.IsReady()) {
                this.store.OnRestoreCompleted();
            } else {
                // When the service is not ready, nothing reaches the store; the logged code still
                // reaches the error handlers.
                this.Log(ErrorCode.ServiceUnavailable);
            }
        }

        public void ResetPurchases() {
            // Counts are cleared only for products in the catalogue; balances are not touched.
            foreach (var product in this.catalog.Products) {
                this.transactions.ResetPurchases(product);
            }
        }

        public ICallbackRegistry CallbackRegistry() {
            return this;
        }

        public void AddReadyHandler(Action<bool> handler) { this.readyHandlers += handler; }
        public void AddPurchaseHandler(Action<global::PurchaseOutcome> handler) { this.soldHandlers += handler; }
        public void AddErrorHandler(Action<ErrorCode> handler) { this.errorHandlers += handler; }
        public void AddRefundedHandler(Action<Product> handler) { this.refundedHandlers += handler; }
        public void AddFailedHandler(Action<Product> handler) { this.failedHandlers += handler; }
        public void AddRestoredHandler(Action<bool> handler) { this.restoredHandlers += handler; }

        public void AddListener(Action<string> listener) { this.messageListeners += listener; }
        public void RemoveListener(Action<string> listener) { this.messageListeners -= listener; }
        public void AddListener(Action listener) { this.stateListeners += listener; }
        public void RemoveListener(Action listener) { this.stateListeners -= listener; }

        /// <summary>
        /// Same as Start, so calling it again does nothing.
        /// </summary>
        public void Initialize() {
            this.Start();
        }

        /// <summary>
        /// The store has started, or failed to. Errors logged while starting make a success a
        /// cached one.
        /// </summary>
        public void SetEnabled(bool enabled) {
            // The state is set before ready handlers run, so they see it. For example, if
            // LoadProducts logged one InvalidProduct and then called SetEnabled(true), codes.Count
            // is 1 and the state becomes SucceededCached. Any code logged earlier counts the same
            // way.
            this.SetState(!enabled ? PurchaseOutcome.Failed : this.codes.Count > 0 ? PurchaseOutcome.SucceededCached : PurchaseOutcome.Succeeded);
            this.readyHandlers?.Invoke(enabled);
        }

        /// <summary>
        /// The store's listing: a catalogue product that it lacks is an invalid product.
        /// </summary>
        public void LoadProducts(List<ProductDescription> products) {
            foreach (var description in products) {
                // A repeated id overwrites the earlier entry, and the listed price replaces any
                // value that SetPrice stored for that id.
                this.listing[description.Id] = description;
                this.prices[description.Id] = description.Price;
            }
            foreach (var product in this.catalog.Products) {
                // A catalogue product missing from the listing is logged under its catalogue id
                // before SetEnabled, so such a gap turns a success into SucceededCached.
                if (!this.listing.ContainsKey(this.ids.GetStoreId(product))) {
                    this.Log(ErrorCode.InvalidProduct, product.Id());
                }
            }
            // The service is enabled even when every catalogue product is missing from the
            // listing.
            this.SetEnabled(true);
        }

        /// <summary>
        /// A sale. When the transaction log counts it, the price sets credit their amounts for the
        /// product and the sold handlers hear of it; the store finishes the transaction either way.
        /// </summary>
        public void PurchaseWithReceipt(string productId, string receipt, string signature) {
            // productId here is the store id; an unknown one is logged by FromStore and the store
            // is not told to finish anything.
            var product = this.FromStore(productId);
            if (product == null) {
                return;
            }
            if (this.transactions.RecordPurchase(product, receipt)) {
                foreach (var priceSet in this.catalog.PriceSets) {
                    // For example, a price set "gold" with amount 100 for product "coins" credits
                    // gold 100 on each counted sale of coins.
                    if (priceSet.Amounts().TryGetValue(product.Id(), out var amount)) {
                        this.Credit(priceSet.Name(), amount);
                    }
                }
                // A missing listing leaves price at 0 and description null, so the recorder then
                // gets 0 and an empty currency.
                this.prices.TryGetValue(productId, out var price);
                this.listing.TryGetValue(productId, out var description);
                this.recorder.RecordPurchase(product.Id(), price, description == null ? string.Empty : description.Currency, receipt, signature);
                this.soldHandlers?.Invoke(new global::PurchaseOutcome(product, receipt));
            }
            // Runs whether or not the sale was counted, so the store finishes every transaction
            // for a known product.
            this.store.OnProductChanged(product, receipt);
        }

        public void Purchase(string productId) {
            // Takes the PurchaseWithReceipt path with a null receipt and a null signature.
            this.PurchaseWithReceipt(productId, null, null);
        }

        public void HandleResponse(ProductInfo product) {
            // The lookup uses the catalogue id, not the store id, and only logs; nothing else
            // changes.
            if (this.catalog.FindProduct(product.Id) == null) {
                this.Log(ErrorCode.InvalidProduct, product.Id);
            }
        }

        /// <summary>
        /// The buyer cancelled the purchase.
        /// </summary>
        public void Consume(string productId) {
            var product = this.FromStore(productId);
            if (product != null) {
                // Logs UserCancelled under the catalogue id and passes the product to the failed
                // handlers.
                this.Fail(ErrorCode.UserCancelled, product.Id(), product);
            }
        }

        public void RestorePurchases() {
            // Only notifies restore handlers with true; state and counts stay as they are.
            this.restoredHandlers?.Invoke(true);
        }

        /// <summary>
        /// The purchase was refunded.
        /// </summary>
        public void QueryProduct(string productId) {
            var product = this.FromStore(productId);
            if (product != null) {
                // Decrements the count before the refund handlers run, so they already see the
                // lower count.
                this.transactions.DecrementPurchase(product);
                this.refundedHandlers?.Invoke(product);
            }
        }

        public void SetPrice(string productId, string price) {
            // NumberStyles.Number accepts group separators, so "1,250.50" stores 1250.50; text
            // that does not parse is ignored.
            if (decimal.TryParse(price, NumberStyles.Number, CultureInfo.InvariantCulture, out var value)) {
                this.prices[productId] = value;
            }
        }

        /// <summary>
        /// The store declined the payment.
        /// </summary>
        public void Cancel(string productId) {
            var product = this.FromStore(productId);
            if (product != null) {
                // Logs PaymentDeclined under the catalogue id and passes the product to the failed
                // handlers.
                this.Fail(ErrorCode.PaymentDeclined, product.Id(), product);
            }
        }

        public void Log(ErrorCode code, params object[] args) {
            // The message is the code's text, a space, then the args joined by spaces; with no
            // args it ends in that space, and a null arg adds nothing.
            var message = code + " " + string.Join(" ", args);
            // The code and message are recorded before any handler runs, so handlers that read
            // ErrorCodes or RecentLogs already see them.
            this.codes.Add(code);
            this.messages.Add(message);
            this.logger.Log(message);
            this.errorHandlers?.Invoke(code);
            this.messageListeners?.Invoke(message);
        }

        public void LogEvent(ErrorCode code) {
            this.Log(code);
        }

        private bool IsReady() {
            // Pending and Failed both count as not ready.
            return this.state == PurchaseOutcome.Succeeded || this.state == PurchaseOutcome.SucceededCached;
        }

        private void SetState(PurchaseOutcome state) {
            this.state = state;
            // State listeners get no arguments and must read State() for the new value.
            this.stateListeners?.Invoke();
        }

        private void Fail(ErrorCode code, string productId, Product product) {
            this.Log(code, productId);
            // A null product still logs the error but skips the failed handlers.
            if (product != null) {
                this.failedHandlers?.Invoke(product);
            }
        }

        /// <summary>
        /// The catalogue's product for a store id; an unknown one is an invalid product.
        /// </summary>
        private Product FromStore(string storeId) {
            // Unknown store ids are logged as InvalidProduct and yield null, which every caller
            // checks.
            if (this.ids.ContainsStoreId(storeId)) {
                return this.ids.GetProduct(storeId);
            }
            this.Log(ErrorCode.InvalidProduct, storeId);
            return null;
        }
    }
}
