/*
 * Translates between catalog product ids and store ids using two dictionaries built from the
 * catalog's products. The constructor sets Catalog before calling BuildIdMaps, which reads
 * products from that field, so the order matters. Rebuilding replaces both maps. ProductInfo is
 * separate: it reads an id, a kind and a name from a JSON object, defaulting each missing string
 * to empty.
 */
using System.Collections.Generic;
using Unibill.Impl;
using UnityEngine;
using App.Billing;
namespace Billing {
    public class PlatformIdMap {
        private Dictionary<string, string> storeIdsById;

        private Dictionary<string, string> idsByStoreId;

        public ProductCatalog Catalog;
        public PlatformIdMap(ProductCatalog catalog) {
            this.Catalog = catalog;
            this.BuildIdMaps(catalog.Platform);
        }
        /// <summary>
        /// Indexer assignment lets a later product overwrite an earlier entry instead of throwing,
        /// so when two products share a store id, the reverse map keeps only the last one.
        /// </summary>
        public void BuildIdMaps(BillingPlatform platform) {
            this.storeIdsById = new Dictionary<string, string>();
            this.idsByStoreId = new Dictionary<string, string>();
            foreach (var current in this.Catalog.Products) {
                this.storeIdsById[current.Id()] = current.StoreId();
                this.idsByStoreId[current.StoreId()] = current.Id();
            }
        }
        /// <summary>
        /// Goes through ProductList, a copy of the catalog's list, so a product whose id was not
        /// present when the maps were built makes GetStoreId throw ArgumentException.
        /// </summary>
        public string[] GetStoreIds() {
            var list = new List<string>();
            foreach (var current in this.Catalog.ProductList) {
                list.Add(this.GetStoreId(current));
            }
            return list.ToArray();
        }
        public string GetStoreId(Product product) {
            if (!this.storeIdsById.ContainsKey(product.Id())) {
                throw new System.ArgumentException(BillingStrings.GetString42() + product.Id());
            }
            return this.storeIdsById[product.Id()];
        }
        /// <summary>
        /// Unlike GetStoreId, an unknown store id throws KeyNotFoundException from the dictionary
        /// lookup, so check ContainsStoreId first.
        /// </summary>
        public Product GetProduct(string storeId) {
            string productId = this.idsByStoreId[storeId];
            return this.Catalog.FindProduct(productId);
        }
        public bool ContainsStoreId(string storeId) {
            return this.idsByStoreId.ContainsKey(storeId);
        }
    }
}
namespace Billing {
    public class ProductInfo {
        public ProductInfo(string json) {
            var dictionary = ProductFieldReader.ParseObject(json);
            this.Id = ProductFieldReader.GetString(dictionary, BillingStrings.GetString43(), string.Empty);
            var text = ProductFieldReader.GetString(dictionary, BillingStrings.GetString44(), string.Empty);
            // IsDefined with a string matches member names case-sensitively, so empty or unmatched
            // text falls back to FreeAlt instead of reaching Enum.Parse and throwing.
            if (System.Enum.IsDefined(typeof(ProductKind), text)) {
                this.Type = (ProductKind)System.Enum.Parse(typeof(ProductKind), text);
            } else {
                this.Type = ProductKind.FreeAlt;
            }
            this.Name = ProductFieldReader.GetString(dictionary, BillingStrings.GetString45(), string.Empty);
        }
        public ProductInfo(string id, ProductKind type, string name) {
            this.Id = id;
            this.Type = type;
            this.Name = name;
        }
        public string Id { get; private set; }

        public ProductKind Type { get; private set; }

        public string Name { get; private set; }
    }
}
