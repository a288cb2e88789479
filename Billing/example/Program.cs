/*
 * Runs a console demonstration of the billing facade. It first registers handlers that print each
 * readiness, sale, error, failed-product and restore event. It then initializes the facade, prints
 * the platform, the readiness flag and three product lists, and buys every product id given on the
 * command line. It finishes by exercising the price calls on "gold", restoring purchases, and
 * printing per-id counts, error codes and recent log lines.
 */
using System;
using System.Linq;
using Billing;

// The Unity host's part: handlers that print, then the calls a game makes.
// Usage: dotnet run --project Billing/example -- <product ids...>
BillingFacade.AddAvailabilityHandler((RestoreMode mode) => Console.WriteLine("ready: " + mode));
// global:: pins the parameter to the top-level PurchaseOutcome class shown here, whose Product()
// and Receipt() the handler reads.
BillingFacade.AddAvailabilityHandler((global::PurchaseOutcome sold) => Console.WriteLine("sold: " + sold.Product().Id() + " receipt " + sold.Receipt()));
BillingFacade.AddAvailabilityHandler((ErrorCode code) => Console.WriteLine("error: " + code));
BillingFacade.AddProductFailedHandler(product => Console.WriteLine("failed: " + product.Id()));
BillingFacade.AddAvailabilityHandler((bool restored) => Console.WriteLine("restored: " + restored));

// Initialize comes before the queries and purchases below, so they run against a facade that has
// been set up.
BillingFacade.Initialize();
Console.WriteLine("platform: " + BillingFacade.Platform() + ", ready: " + BillingFacade.IsReady());
Console.WriteLine("consumables: " + Ids(BillingFacade.GetUnpurchasedProducts()));
Console.WriteLine("non-consumables: " + Ids(BillingFacade.GetProducts()));
Console.WriteLine("subscriptions: " + Ids(BillingFacade.GetRefundedProducts()));

// With no command-line arguments this loop and the count loop below print nothing.
foreach (var id in args) {
	Console.WriteLine("buying " + id);
	BillingFacade.ConfirmPurchase(id);
}

BillingFacade.SetPrice("gold", 250);
Console.WriteLine("gold after crediting 250: " + BillingFacade.GetPrice("gold"));
Console.WriteLine("debit 100: " + BillingFacade.TrySetPrice("gold", 100) + ", debit 1000: " + BillingFacade.TrySetPrice("gold", 1000) + ", gold: " + BillingFacade.GetPrice("gold"));

BillingFacade.RestorePurchases();
foreach (var id in args) {
	Console.WriteLine("count of " + id + ": " + BillingFacade.GetCountById(id));
}
Console.WriteLine("error codes: " + string.Join(", ", BillingFacade.GetTransactions()));
Console.WriteLine("recent logs:");
foreach (var line in BillingFacade.GetRecentLogs()) {
	Console.WriteLine("  " + line);
}

// Joins the products' ids with ", "; an empty array gives an empty string.
static string Ids(Product[] products) {
	return string.Join(", ", products.Select(p => p.Id()));
}
