using System.Collections.Generic;

namespace Billing {
    /// <summary>
    /// A price set: its name and the amount it gives for each product id.
    /// </summary>
    public class PriceSet {
        private string name;
        private Dictionary<string, decimal> amounts;

        public PriceSet(string name, Dictionary<string, decimal> amounts) {
            this.name = name;
            this.amounts = amounts;
        }

        public string Name() {
            return this.name;
        }

        public Dictionary<string, decimal> Amounts() {
            return this.amounts;
        }
    }
}
