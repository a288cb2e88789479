/*
 * Parses a JSON configuration into store settings, a list of products and named price sets, and
 * can write them back as a dictionary. The constructor reads the scalar settings first. It then
 * picks the active billing platform from the runtime platform, because every Product is built with
 * that platform. Products from the JSON go in before any extra definitions, which are added only
 * when their id is new. Lookups and the kind-filtered lists search the live Products list, while
 * ProductList hands out a copy.
 */
using Unibill.Impl;
using System.Collections.Generic;


using App.Billing;

using UnityEngine;

namespace Billing {
    public class ProductCatalog {
        private ILogger logger;
        public List<Product> Products;
        public List<PriceSet> PriceSets;
        /// <summary>
        /// The root object and its products entry are read with casts and the dictionary indexer. A
        /// configuration that lacks the products entry, or holds a non-object value there, throws.
        /// The other settings go through ProductFieldReader helpers.
        /// </summary>
        public ProductCatalog(string json, RuntimePlatform platform, ILogger logger, List<ProductDefinition> additionalProducts = null) {
            this.Products = new List<Product>();
            this.PriceSets = new List<PriceSet>();
            this.logger = logger;
            var dictionary = (Dictionary<string, object>)JsonReader.Parse(json);
            this.AppKey = ProductFieldReader.GetString(dictionary, BillingStrings.GetString63(), string.Empty);
            this.SecretKey = ProductFieldReader.GetString(dictionary, BillingStrings.GetString64(), string.Empty);
            this.StorePlatform = ProductFieldReader.GetEnum<BillingPlatform>(dictionary, BillingStrings.GetString65());
            this.PublicKey = ProductFieldReader.GetValue<string>(dictionary, BillingStrings.GetString66());
            this.UseSandbox = ProductFieldReader.GetBool(dictionary, BillingStrings.GetString67());
            this.EnableLogging = ProductFieldReader.GetBool(dictionary, BillingStrings.GetString68());
            this.VerifyReceipts = ProductFieldReader.GetBool(dictionary, BillingStrings.GetString69());
            this.LicenseKey = ProductFieldReader.GetValue<string>(dictionary, BillingStrings.GetString70());
            this.AllowUnverified = ProductFieldReader.GetBool(dictionary, BillingStrings.GetString71());
            this.SamsungMode = ProductFieldReader.GetEnum<SamsungAppsMode>(dictionary, BillingStrings.GetString72());
            this.SamsungGroupId = ProductFieldReader.GetString(dictionary, BillingStrings.GetString73(), string.Empty);
            // Only Android takes the platform from the configuration's store setting; each other
            // listed runtime gets a fixed platform. Unlisted runtimes fall back to UnityEditor, so
            // an iPhone build ignores the store setting entirely.
            switch (platform) {
                case RuntimePlatform.Android:
                    {
                        this.Platform = this.StorePlatform;
                        break;
                    }
                case RuntimePlatform.IPhonePlayer:
                    {
                        this.Platform = BillingPlatform.AppleAppStore;
                        break;
                    }
                case RuntimePlatform.WP8Player:
                    {
                        this.Platform = BillingPlatform.WindowsPhone8;
                        break;
                    }
                case RuntimePlatform.MetroPlayerARM:
                case RuntimePlatform.MetroPlayerX86:
                case RuntimePlatform.MetroPlayerX64:
                    {
                        this.Platform = BillingPlatform.Windows8_1;
                        break;
                    }
                case RuntimePlatform.WindowsEditor:
                    {
                        this.Platform = BillingPlatform.UnityEditor;
                        break;
                    }
                case RuntimePlatform.OSXPlayer:
                    {
                        this.Platform = BillingPlatform.MacAppStore;
                        break;
                    }
                case RuntimePlatform.OSXEditor: {
                        this.Platform = BillingPlatform.UnityEditor;
                        break;
                    }
                default: {
                        this.Platform = BillingPlatform.UnityEditor;
                        break;
                    }
            }
            // Each key in the products object becomes a product id and its value becomes that
            // product's data. The order follows the dictionary's enumeration.
            var productsData = (Dictionary<string, object>)dictionary[BillingStrings.GetString74()];
            using (var productEnumerator = productsData.GetEnumerator()) {
                while (productEnumerator.MoveNext()) {
                    var current = productEnumerator.Current;
                    var item = new Product(current.Key, (Dictionary<string, object>)current.Value, this.Platform);
                    this.Products.Add(item);
                }
            }
            // Each extra definition becomes a minimal data dictionary that holds only its kind
            // string. Because Exists compares ids, a definition whose id already came from the
            // JSON is skipped and the JSON version wins. A repeated id within the definitions
            // keeps the first.
            if (additionalProducts != null) {
                using (var definitionEnumerator = additionalProducts.GetEnumerator()) {
                    while (definitionEnumerator.MoveNext()) {
                        var definition = definitionEnumerator.Current;
                        var product = new Product(definition.Id(), new Dictionary<string, object> {
                            {
                                BillingStrings.GetString9(),
                                definition.Kind().ToString()
                            }
                        }, this.Platform);
                        if (!this.Products.Exists(p => p.Id() == product.Id())) {
                            this.Products.Add(product);
                        }
                    }
                }
            }
            // Runs last; LoadPriceSets replaces the empty PriceSets list created at the top of the
            // constructor.
            this.LoadPriceSets(dictionary);
        }
        public BillingPlatform Platform { get; set; }

        public string AppKey { get; set; }

        public string SecretKey { get; set; }

        public BillingPlatform StorePlatform { get; set; }

        public string PublicKey { get; set; }

        public bool UseSandbox { get; set; }

        public bool EnableLogging { get; set; }

        public bool VerifyReceipts { get; set; }

        public string LicenseKey { get; set; }

        public bool AllowUnverified { get; set; }

        public SamsungAppsMode SamsungMode { get; set; }

        public string SamsungGroupId { get; set; }

        /// <summary>
        /// Unlike products, the price set section is optional, and a missing one leaves PriceSets
        /// empty. Each price is turned into text and parsed as a decimal, so a JSON value of 1.99
        /// becomes 1.99m. A value that is not numeric throws FormatException.
        /// </summary>
        private void LoadPriceSets(Dictionary<string, object> addData) {
            this.PriceSets = new List<PriceSet>();
            var priceSetsData = ProductFieldReader.GetDictionary(addData, BillingStrings.GetString75());
            if (priceSetsData != null) {
                using (var priceSetEnumerator = priceSetsData.GetEnumerator()) {
                    while (priceSetEnumerator.MoveNext()) {
                        var current = priceSetEnumerator.Current;
                        var prices = new Dictionary<string, decimal>();
                        using (var priceEnumerator = ((Dictionary<string, object>)current.Value).GetEnumerator()) {
                            while (priceEnumerator.MoveNext()) {
                                var price = priceEnumerator.Current;
                                prices.Add(price.Key, decimal.Parse(price.Value.ToString()));
                            }
                        }
                        this.PriceSets.Add(new PriceSet(current.Key, prices));
                    }
                }
            }
        }
        /// <summary>
        /// Appends a blank product for the caller to fill in. A PlatformIdMap built earlier is not
        /// updated, so it won't know this product.
        /// </summary>
        public Product AddProduct() {
            var item = new Product();
            this.Products.Add(item);
            return item;
        }
        /// <summary>
        /// Writes under the same keys the constructor reads, with enums stored as their names. The
        /// derived Platform is not written. Dictionary.Add throws ArgumentException if two products
        /// share an id.
        /// </summary>
        public Dictionary<string, object> Serialize() {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add(BillingStrings.GetString63(), this.AppKey);
            dictionary.Add(BillingStrings.GetString64(), this.SecretKey);
            dictionary.Add(BillingStrings.GetString65(), this.StorePlatform.ToString());
            dictionary.Add(BillingStrings.GetString66(), this.PublicKey);
            dictionary.Add(BillingStrings.GetString67(), this.UseSandbox);
            dictionary.Add(BillingStrings.GetString68(), this.EnableLogging);
            dictionary.Add(BillingStrings.GetString69(), this.VerifyReceipts);
            dictionary.Add(BillingStrings.GetString70(), this.LicenseKey);
            dictionary.Add(BillingStrings.GetString71(), this.AllowUnverified);
            dictionary.Add(BillingStrings.GetString72(), this.SamsungMode.ToString());
            dictionary.Add(BillingStrings.GetString73(), this.SamsungGroupId);
            var productsData = new Dictionary<string, object>();
            using (var productEnumerator = this.Products.GetEnumerator()) {
                while (productEnumerator.MoveNext()) {
                    var current = productEnumerator.Current;
                    productsData.Add(current.Id(), current.Data());
                }
            }
            dictionary.Add(BillingStrings.GetString74(), productsData);
            var priceSetsData = new Dictionary<string, object>();
            using (var priceSetEnumerator = this.PriceSets.GetEnumerator()) {
                while (priceSetEnumerator.MoveNext()) {
                    var priceSet = priceSetEnumerator.Current;
                    var prices = new Dictionary<string, object>();
                    using (var priceEnumerator = priceSet.Amounts().GetEnumerator()) {
                        while (priceEnumerator.MoveNext()) {
                            var price = priceEnumerator.Current;
                            prices.Add(price.Key, price.Value);
                        }
                    }
                    priceSetsData.Add(priceSet.Name(), prices);
                }
            }
            dictionary.Add(BillingStrings.GetString75(), priceSetsData);
            return dictionary;
        }
        /// <summary>
        /// Returns the first product whose id matches. On no match it logs a warning and returns
        /// null, which callers must handle.
        /// </summary>
        public Product FindProduct(string productId) {
            Product product = this.Products.Find(p => p.Id() == productId);
            if (product == null) {
                this.logger.LogWarning(BillingStrings.GetString76(), productId);
            }
            return product;
        }
        /// <summary>
        /// Returns null with no warning when no price set has that name.
        /// </summary>
        public PriceSet FindPriceSet(string name) {
            return this.PriceSets.Find(p => p.Name() == name);
        }
        /// <summary>
        /// A new list on each access, so callers can add or remove entries without touching
        /// Products; the Product objects themselves are shared.
        /// </summary>
        public List<Product> ProductList {
            get {
                return new List<Product>(this.Products);
            }
        }
        /// <summary>
        /// FindAll also builds a new list on each access. NonSubscriptions includes every kind
        /// except Subscription, covering any kind beyond the three filtered here.
        /// </summary>
        public List<Product> NonConsumables {
            get {
                return this.Products.FindAll(p => p.Kind() == ProductKind.NonConsumable);
            }
        }
        public List<Product> Consumables {
            get {
                return this.Products.FindAll(p => p.Kind() == ProductKind.Consumable);
            }
        }
        public List<Product> Subscriptions {
            get {
                return this.Products.FindAll(p => p.Kind() == ProductKind.Subscription);
            }
        }
        public List<Product> NonSubscriptions {
            get {
                return this.Products.FindAll(p => p.Kind() != ProductKind.Subscription);
            }
        }
    }
}
