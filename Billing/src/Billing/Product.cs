using System;
using System.Collections.Generic;
using Unibill.Impl;
using App.Billing;

namespace Billing {
    /// <summary>
    /// One product of the catalogue: its id, its kind under GetString9 and its id in each store
    /// under the store's platform name.
    /// </summary>
    public class Product {
        private string id;
        private Dictionary<string, object> data;
        private BillingPlatform platform;

        public Product(string id, Dictionary<string, object> data, BillingPlatform platform) {
            this.id = id;
            this.data = data;
            this.platform = platform;
        }

        /// <summary>
        /// A new consumable with a fresh unique id.
        /// </summary>
        public Product() : this(Guid.NewGuid().ToString(), new Dictionary<string, object> {
            { BillingStrings.GetString9(), ProductKind.Consumable.ToString() }
        }, BillingPlatform.UnityEditor) {
        }

        public string Id() {
            return this.id;
        }

        public string StoreId() {
            return ProductFieldReader.GetString(this.data, this.platform.ToString(), this.id);
        }

        public ProductKind Kind() {
            return ProductFieldReader.GetEnum<ProductKind>(this.data, BillingStrings.GetString9());
        }

        public Dictionary<string, object> Data() {
            return new Dictionary<string, object>(this.data);
        }
    }
}
