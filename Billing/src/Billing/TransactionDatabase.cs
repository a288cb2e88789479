/*
 * Loads the billing configuration and keeps per-product purchase counts in a preference store.
 * When receipt verification is on, ConfigLoader prefers a cached copy of the configuration from
 * storage. It falls back to the bundled text if that copy throws while parsing or has no products.
 * It then starts a background download that only refreshes the cache. TransactionLog keeps a count
 * per product under prefixed keys and a short list of recent consumable transaction ids to reject
 * repeats.
 */
using System;
using System.Collections.Generic;
using Unibill.Impl;
using UnityEngine;
using App.Billing;
namespace Billing {

    public class ConfigLoader {
        private const string CachedConfigKey = "com.mivatro.unibill.cached.config";

        private IPreferenceStore storage;

        public string ConfigText;

        public ProductCatalog Catalog { get; private set; }

        public ConfigLoader(IReaderFactory readerFactory, IPreferenceStore storage, ILogger logger, RuntimePlatform platform, List<ProductDefinition> additionalProducts = null) {
            this.storage = storage;
            logger.SetName(BillingStrings.GetString47());

            this.ConfigText = readerFactory.OpenReader(BillingStrings.GetString48()).ReadToEnd();
            this.Catalog = new ProductCatalog(this.ConfigText, platform, logger, additionalProducts);
            // The catalog built above is read only to check this flag and the cache. The download
            // started below only writes storage, so new configuration text takes effect when a
            // later ConfigLoader is built.
            if (this.Catalog.VerifyReceipts) {
                var text = storage.GetString(BillingStrings.GetString49(), string.Empty);
                if (string.IsNullOrEmpty(text)) {
                    logger.Log(BillingStrings.GetString50());
                } else {
                    logger.Log(BillingStrings.GetString51());
                    try {
                        this.Catalog = new ProductCatalog(text, platform, logger, additionalProducts);
                        // A cache that parses but yields zero products counts as bad. ConfigText
                        // is replaced only when the cached catalog is accepted, so it always holds
                        // the text the final Catalog came from.
                        if (this.Catalog.Products.Count == 0) {
                            logger.LogError(BillingStrings.GetString52());
                            this.Catalog = new ProductCatalog(this.ConfigText, platform, logger, additionalProducts);
                        } else {
                            logger.Log(string.Format(BillingStrings.GetString53(), this.Catalog.Products.Count));
                            this.ConfigText = text;
                        }
                    } catch (Exception ex) {
                        logger.LogError(BillingStrings.GetString54(), ex.Message);
                        this.Catalog = new ProductCatalog(this.ConfigText, platform, logger, additionalProducts);
                    }
                }
                this.FetchRemoteConfig(this.Catalog.LicenseKey, logger);
                return;
            }
            // Without verification, the catalog is rebuilt from the same bundled text and replaces
            // the one built above.
            logger.Log(BillingStrings.GetString55());
            this.Catalog = new ProductCatalog(this.ConfigText, platform, logger, additionalProducts);
        }
        private void FetchRemoteConfig(string url, ILogger logger) {
            logger.Log(BillingStrings.GetString56());
            // Uses the catalog's LicenseKey as the download URL and stores the result under the
            // same key read in the constructor. The new GameObject survives scene loads through
            // RemoteConfigFetcher.Start.
            new GameObject().AddComponent<RemoteConfigFetcher>().StartDownload(this.storage, this.Catalog.LicenseKey, BillingStrings.GetString49());
        }
    }
    public class TransactionLog {
        private const string TransactionLogKey = "com.mivatro.unibill.transactionlog";

        private IPreferenceStore storage;

        private ILogger logger;
        private List<object> receipts;

        public string KeyPrefix { get; set; }

        public TransactionLog(IPreferenceStore storage, ILogger logger) {
            this.storage = storage;
            this.logger = logger;
            this.KeyPrefix = BillingStrings.GetString57();
            // Recent transaction ids are loaded once here and then kept in memory. RecordPurchase
            // writes the list back to storage whenever it changes.
            var text = storage.GetString(BillingStrings.GetString58(), BillingStrings.GetString59());
            receipts = ProductFieldReader.ParseList(text);
        }
        public int GetPurchaseCount(Product product) {
            return this.storage.GetInt(this.GetKey(product.Id()), 0);
        }
        /// <summary>
        /// Returns false without changing the count for a non-consumable already owned, or for a
        /// consumable whose transaction id was already seen. A null id skips the repeat check, and
        /// other kinds are always counted.
        /// </summary>
        public bool RecordPurchase(Product product, string transactionId) {
            var num = this.GetPurchaseCount(product);
            if (product.Kind() == ProductKind.NonConsumable && num != 0) {
                logger.LogWarning(BillingStrings.GetString60(), product.Id());
                return false;
            }
            if (product.Kind() == ProductKind.Consumable && transactionId != null) {
                if (receipts.Contains(transactionId)) {
                    logger.LogFormat(BillingStrings.GetString61(), transactionId);
                    return false;
                }
                // Removes the oldest id when more than 20 are held, so the list tops out at 21.
                // For example, with 21 stored, one is removed and one is added.
                if (receipts.Count > 20) {
                    receipts.RemoveAt(0);
                }
                receipts.Add(transactionId);
                this.storage.SetString(BillingStrings.GetString58(), JsonReader.ToJson(receipts));
            }
            this.storage.SetInt(this.GetKey(product.Id()), num + 1);
            return true;
        }
        public void ResetPurchases(Product product) {
            this.storage.SetInt(this.GetKey(product.Id()), 0);
        }
        public void DecrementPurchase(Product product) {
            var num = this.GetPurchaseCount(product);
            // Clamped so that a count of 0 stays at 0 instead of going to -1.
            num = System.Math.Max(0, num - 1);
            this.storage.SetInt(this.GetKey(product.Id()), num);
        }
        /// <summary>
        /// Each product's count lives under its own key built from KeyPrefix and the id. Changing
        /// KeyPrefix after purchases points to other keys, so earlier counts read as 0.
        /// </summary>
        private string GetKey(string productId) {
            return string.Format(BillingStrings.GetString62(), this.KeyPrefix, productId);
        }
    }
}
