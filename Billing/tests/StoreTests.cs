/*
 * Builds a BillingService for a given store platform and runtime platform, and checks its start,
 * declines, restores and errors. It then checks that ConfigLoader downloads a hosted inventory,
 * keeps the bundled one for the current start, stores the download, and reads it on the next
 * start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Billing;
using Billing.Adapters;
using Unibill.Impl;
using UnityEngine;
using Xunit;

public class StoreTests {
	static readonly string Inventory = CatalogTests.Inventory;

	/// <summary>
	/// Returns Value whatever name is asked for.
	/// </summary>
	class Text : IReaderFactory {
		public string Value;
		public TextReader OpenReader(string name) { return new StringReader(this.Value); }
	}

	static BillingService Service(string storePlatform, RuntimePlatform platform) {
		// Swaps the inventory's "GooglePlay", entry for the given store name; only text followed
		// by a comma is replaced.
		var catalog = new ProductCatalog(Inventory.Replace("\"GooglePlay\",", "\"" + storePlatform + "\","), platform, new ConfigProvider());
		var host = new GameObject();
		return new BillingCoordinator(new NativeStoreBridge(), new ConfigProvider(), new ReceiptVerifier(), new UnityBillingFactory(catalog, host),
			catalog, host.AddComponent<UnibillUnityUtil>(), new NoOpStoreBinding()).CreateService();
	}

	[Theory]
	[InlineData("AmazonAppstore")]
	[InlineData("SamsungApps")]
	public void EachStoreStartsDeclinesAndRestores(string storePlatform) {
		var service = Service(storePlatform, RuntimePlatform.Android);
		var heard = new List<string>();
		service.AddReadyHandler((bool ready) => heard.Add("ready " + ready));
		service.AddErrorHandler((ErrorCode code) => heard.Add(code.ToString()));
		service.AddFailedHandler((Product product) => heard.Add("failed " + product.Id()));
		service.AddRestoredHandler((bool restored) => heard.Add("restored " + restored));
		service.AddListener(() => heard.Add("state " + service.State()));
		service.CallbackRegistry().Initialize();
		service.StartPurchase("gold.large", "payload");
		service.Restore();
		// Start, ready, decline and restore are heard in this order for either store.
		Assert.Equal(new[] { "state Succeeded", "ready True", "PaymentDeclined", "failed gold.large", "restored True" }, heard);
	}

	[Fact]
	public void PlatformWithoutStoreNeverBecomesReady() {
		var service = Service("GooglePlay", RuntimePlatform.IPhonePlayer);
		var modes = new List<RestoreMode>();
		Action<RestoreMode> onMode = modes.Add;
		BillingFacade.AddAvailabilityHandler(onMode);
		try {
			BillingFacade.BindCallbacks(service, null);
			service.Start();
		} finally {
			BillingFacade.RemoveAvailabilityHandler(onMode);
		}
		// An inventory naming GooglePlay, run on IPhonePlayer, has no store. The mode is
		// Automatic, the state is Failed, and a purchase adds ServiceUnavailable after the
		// Configuration error.
		Assert.Equal(new[] { RestoreMode.Automatic }, modes);
		Assert.Equal(Billing.PurchaseOutcome.Failed, service.State());
		service.StartPurchase("no.ads", "");
		Assert.Equal(new[] { ErrorCode.Configuration, ErrorCode.ServiceUnavailable }, service.ErrorCodes());
	}

	[Fact]
	public void HostedInventoryIsDownloadedAndUsedNextStart() {
		// Binding to port 0 takes a free loopback port; stopping at once leaves nothing listening
		// on it until HttpListener starts below.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		// With s69 true and s70 holding the address, the loader tries the download.
		var bundled = new Text { Value = Inventory.Replace("\"s69\": false", "\"s69\": true").Replace("\"s70\": \"\"", "\"s70\": \"http://127.0.0.1:" + port + "/s48\"") };
		// Renaming vip.month to vip.year shows which text a catalog came from.
		var hosted = bundled.Value.Replace("\"vip.month\"", "\"vip.year\"");
		var storage = new ReceiptVerifier();
		storage.SetString("s49", string.Empty);

		// Nothing listens yet: the failed download is logged and changes nothing.
		var output = new StringWriter();
		// Console output is captured to see the logged failure, and the original writer is
		// restored even if the loader throws.
		var console = Console.Out;
		Console.SetOut(output);
		try {
			new ConfigLoader(bundled, storage, new ConfigProvider(), RuntimePlatform.Android);
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("s46s144 ", output.ToString());
		Assert.Equal(string.Empty, storage.GetString("s49", string.Empty));

		using (var server = new HttpListener()) {
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			// GetContext blocks, so one request is served on a background task, and the wait below
			// caps it at 10 seconds.
			var serve = Task.Run(() => {
				var context = server.GetContext();
				using (var writer = new StreamWriter(context.Response.OutputStream)) {
					writer.Write(hosted);
				}
			});
			var first = new ConfigLoader(bundled, storage, new ConfigProvider(), RuntimePlatform.Android);
			// The start that downloads still uses the bundled catalog.
			Assert.NotNull(first.Catalog.FindProduct("vip.month"));
			Assert.True(serve.Wait(TimeSpan.FromSeconds(10)));
		}
		Assert.Equal(hosted, storage.GetString("s49", string.Empty));
		var next = new ConfigLoader(bundled, storage, new ConfigProvider(), RuntimePlatform.Android);
		Assert.Equal(hosted, next.ConfigText);
		Assert.NotNull(next.Catalog.FindProduct("vip.year"));
	}
}
