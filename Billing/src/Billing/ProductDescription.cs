/*
 * Describes one store listing as read-only values set once in the constructor.
 * BillingService.LoadProducts keys listings and prices by Id, a store id, and copies Price;
 * PurchaseWithReceipt reads Currency for the recorder.
 */
namespace Billing {
    /// <summary>
    /// A store's listing of one product.
    /// </summary>
    public class ProductDescription {
        /// <summary>
        /// All eight values are taken in this order and stored without checks, so any of the
        /// strings may be null.
        /// </summary>
        public ProductDescription(string id, string priceText, string title, string description, string currency, decimal price, string receipt, string transactionId) {
            this.Id = id;
            this.PriceText = priceText;
            this.Title = title;
            this.Description = description;
            this.Currency = currency;
            this.Price = price;
            this.Receipt = receipt;
            this.TransactionId = transactionId;
        }

        public string Id { get; private set; }

        public string PriceText { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public string Currency { get; private set; }

        public decimal Price { get; private set; }

        public string Receipt { get; private set; }

        public string TransactionId { get; private set; }
    }
}
