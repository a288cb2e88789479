namespace Billing {
    /// <summary>
    /// A product that the game adds to the catalogue at run time.
    /// </summary>
    public class ProductDefinition {
        private string id;
        private ProductKind kind;

        public ProductDefinition(string id, ProductKind kind) {
            this.id = id;
            this.kind = kind;
        }

        public string Id() {
            return this.id;
        }

        public ProductKind Kind() {
            return this.kind;
        }
    }
}
