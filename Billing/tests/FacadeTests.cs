/*
 * Drives the static BillingFacade through the shipped inventory: readiness, product lists,
 * purchases and their failures, balances, restores and refunds, and logged errors. The facade is
 * initialized once in the static constructor, and its state carries from test to test. So each
 * test removes, in a finally block, every handler it adds. The store side is played by casting the
 * facade's state to IPurchaseService and calling it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using Xunit;

// The facade and PlayerPrefs are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FacadeTests {
	static readonly List<RestoreMode> readyModes = new List<RestoreMode>();

	/// <summary>
	/// The handler is added before Initialize so that the one ready notice is caught, then removed
	/// so that later tests add nothing to readyModes.
	/// </summary>
	static FacadeTests() {
		Action<RestoreMode> ready = readyModes.Add;
		BillingFacade.AddAvailabilityHandler(ready);
		BillingFacade.Initialize();
		BillingFacade.RemoveAvailabilityHandler(ready);
	}

	// What a paying store reports to.
	static IPurchaseService Store {
		get { return (IPurchaseService)BillingFacade.GetState(); }
	}

	static string[] Ids(Product[] products) {
		return products.Select(p => p.Id()).ToArray();
	}

	[Fact]
	public void StartsFromTheShippedInventory() {
		Assert.Equal(new[] { RestoreMode.Default }, readyModes);
		Assert.True(BillingFacade.IsReady());
		Assert.Equal(Unibill.Impl.BillingPlatform.GooglePlay, BillingFacade.Platform());
	}

	[Fact]
	public void ListsProductsByKindAndId() {
		Assert.Equal(5, BillingFacade.GetPurchasedItems().Length);
		Assert.Equal(new[] { "no.ads", "level.pack" }, Ids(BillingFacade.GetProducts()));
		Assert.Equal(new[] { "gold.small", "gold.large" }, Ids(BillingFacade.GetUnpurchasedProducts()));
		Assert.Equal(new[] { "vip.month" }, Ids(BillingFacade.GetRefundedProducts()));
		Assert.Equal(ProductKind.Subscription, BillingFacade.GetProduct("vip.month").Kind());
		Assert.Null(BillingFacade.GetProduct("sword"));
	}

	[Fact]
	public void BuyingIsDeclinedByTheStoreAndCountedWhenPaid() {
		BillingFacade.Refresh();
		var failed = new List<string>();
		var errors = new List<ErrorCode>();
		var sold = new List<string>();
		Action<Product> onFailed = p => failed.Add(p.Id());
		Action<ErrorCode> onError = errors.Add;
		// AddAvailabilityHandler is overloaded by delegate type, so the ErrorCode and
		// PurchaseOutcome handlers below go to different events.
		Action<global::PurchaseOutcome> onSold = o => sold.Add(o.Product().Id() + " " + o.Receipt());
		BillingFacade.AddProductFailedHandler(onFailed);
		BillingFacade.AddAvailabilityHandler(onError);
		BillingFacade.AddAvailabilityHandler(onSold);
		try {
			var gold = BillingFacade.GetProduct("gold.small");
			// The purchase fails before StartPurchase returns: the failed notice and
			// PaymentDeclined are already in, and the count stays 0.
			BillingFacade.StartPurchase(gold);
			Assert.Equal(new[] { "gold.small" }, failed);
			Assert.Equal(new[] { ErrorCode.PaymentDeclined }, errors);
			Assert.Equal(0, BillingFacade.GetProductCount(gold));

			Store.PurchaseWithReceipt("com.game.gold.small", "receipt-1", "signature");
			// The repeated receipt-1 is ignored, so one sale is heard and the count is 1;
			// receipt-2 then makes it 2.
			Store.PurchaseWithReceipt("com.game.gold.small", "receipt-1", "signature");
			Assert.Equal(new[] { "gold.small receipt-1" }, sold);
			Assert.Equal(1, BillingFacade.GetProductCount(gold));
			Store.PurchaseWithReceipt("com.game.gold.small", "receipt-2", "signature");
			Assert.Equal(2, BillingFacade.GetCountById("gold.small"));

			Store.Purchase("com.game.no.ads");
			Store.Purchase("com.game.no.ads");
			Assert.Equal(1, BillingFacade.GetCountById("no.ads"));
			BillingFacade.ConfirmPurchase("no.ads");
			BillingFacade.ConfirmPurchase("sword");
			Store.Purchase("com.game.sword");
			// By here no.ads has brought AlreadyOwned and one failed notice. The unknown sword,
			// asked for by id and by store id, has brought InvalidProduct twice.
			Assert.Equal(new[] { ErrorCode.PaymentDeclined, ErrorCode.AlreadyOwned, ErrorCode.InvalidProduct, ErrorCode.InvalidProduct }, errors);
			Assert.Equal(new[] { "gold.small", "no.ads" }, failed);
		} finally {
			BillingFacade.RemoveProductFailedHandler(onFailed);
			BillingFacade.RemoveAvailabilityHandler(onError);
			BillingFacade.RemoveAvailabilityHandler(onSold);
		}
	}

	[Fact]
	public void BalancesAreCreditedDebitedAndPaidInto() {
		var start = BillingFacade.GetPrice("gold");
		BillingFacade.SetPrice("gold", 50);
		Assert.Equal(start + 50, BillingFacade.GetPrice("gold"));
		// SetPrice adds to the balance and TrySetPrice takes away: start + 50 less start + 20
		// leaves 30. Then 31 is more than 30, so that debit is refused and changes nothing.
		Assert.True(BillingFacade.TrySetPrice("gold", start + 20));
		Assert.False(BillingFacade.TrySetPrice("gold", 31));
		Assert.Equal(30, BillingFacade.GetPrice("gold"));
		// A fresh Guid receipt is never a repeat; gold.large credits 1000 from the gold price set,
		// giving 1030.
		Store.PurchaseWithReceipt("com.game.gold.large", Guid.NewGuid().ToString(), "signature");
		Assert.Equal(1030, BillingFacade.GetPrice("gold"));
	}

	[Fact]
	public void RestoresRefundsAndRefreshes() {
		var restored = new List<bool>();
		var refunded = new List<string>();
		Action<bool> onRestored = restored.Add;
		Action<Product> onRefunded = p => refunded.Add(p.Id());
		BillingFacade.AddAvailabilityHandler(onRestored);
		BillingFacade.AddProductRefundedHandler(onRefunded);
		try {
			BillingFacade.RestorePurchases();
			Assert.Equal(new[] { true }, restored);

			BillingFacade.Refresh();
			Store.Purchase("com.game.level.pack");
			Store.Purchase("com.game.vip.month");
			Store.QueryProduct("com.game.level.pack");
			Assert.Equal(new[] { "level.pack" }, refunded);
			Assert.Equal(0, BillingFacade.GetCountById("level.pack"));
			// Only level.pack was reported refunded; vip.month is cleared by the Refresh that
			// follows, not by QueryProduct.
			Assert.Equal(1, BillingFacade.GetCountById("vip.month"));
			BillingFacade.Refresh();
			Assert.Equal(0, BillingFacade.GetCountById("vip.month"));
		} finally {
			BillingFacade.RemoveAvailabilityHandler(onRestored);
			BillingFacade.RemoveProductRefundedHandler(onRefunded);
		}
	}

	[Fact]
	public void ErrorsAreLoggedAndHeardByListeners() {
		var heard = new List<string>();
		Action<string> listener = heard.Add;
		BillingFacade.GetState().AddListener(listener);
		try {
			BillingFacade.ConfirmPurchase("shield");
			Store.Consume("com.game.gold.large");
		} finally {
			BillingFacade.GetState().RemoveListener(listener);
		}
		// Each listener line is the error code name, then the product id. The same lines end the
		// recent logs, and the same codes end the transactions.
		Assert.Equal(new[] { "InvalidProduct shield", "UserCancelled gold.large" }, heard);
		Assert.Equal(heard, BillingFacade.GetRecentLogs().TakeLast(2));
		Assert.Equal(new[] { ErrorCode.InvalidProduct, ErrorCode.UserCancelled }, BillingFacade.GetTransactions().TakeLast(2));
	}
}
