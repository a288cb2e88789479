using System.Collections.Generic;

namespace Billing {
    /// <summary>
    /// A price set: its name and the amount it gives for each product id.
    /// </summary>
    public class o {
        private string name;
        private Dictionary<string, decimal> amounts;

        public o(string name, Dictionary<string, decimal> amounts) {
            this.name = name;
            this.amounts = amounts;
        }

        public string A() {
            return this.name;
        }

        public Dictionary<string, decimal> a() {
            return this.amounts;
        }
    }
}
