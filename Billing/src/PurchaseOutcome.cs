using Billing;

/// <summary>
/// A sold product and the store's receipt for it.
/// </summary>
public class PurchaseOutcome {
    private Product product;
    private string receipt;

    public PurchaseOutcome(Product product, string receipt) {
        this.product = product;
        this.receipt = receipt;
    }

    public Product Product() {
        return this.product;
    }

    public string Receipt() {
        return this.receipt;
    }
}
