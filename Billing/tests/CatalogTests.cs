/*
 * Checks that ProductCatalog reads the bundled inventory for each platform, merges added
 * definitions, and maps product ids to store ids and back. It also checks that store listings and
 * product info parse from JSON.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Billing;
using Unibill.Impl;
using UnityEngine;
using Xunit;

public class CatalogTests {
	/// <summary>
	/// Read from Resources beside the test binary; StoreTests reuses it.
	/// </summary>
	internal static readonly string Inventory = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "s48.json"));

	[Fact]
	public void CatalogueReadsEachPlatformAndSerializesBack() {
		var added = new List<ProductDefinition> { new ProductDefinition("gold.small", ProductKind.NonConsumable), new ProductDefinition("coins", ProductKind.Subscription) };
		var android = new ProductCatalog(Inventory, RuntimePlatform.Android, new ConfigProvider(), added);
		Assert.Equal(BillingPlatform.GooglePlay, android.Platform);
		Assert.Equal(6, android.Products.Count);
		// The inventory's kind for gold.small wins over the NonConsumable kind passed in added,
		// while the new coins entry gets its own id as its store id.
		Assert.Equal(ProductKind.Consumable, android.FindProduct("gold.small").Kind());
		Assert.Equal("coins", android.FindProduct("coins").StoreId());
		Assert.Equal("com.game.no.ads", android.FindProduct("no.ads").StoreId());
		Assert.Equal(1000m, android.FindPriceSet("gold").Amounts()["gold.large"]);
		Assert.Null(android.FindPriceSet("gems"));
		Assert.Equal(ProductKind.Consumable, android.AddProduct().Kind());

		Assert.Equal(BillingPlatform.AppleAppStore, new ProductCatalog(Inventory, RuntimePlatform.IPhonePlayer, new ConfigProvider()).Platform);
		var editor = new ProductCatalog(Inventory, RuntimePlatform.WindowsEditor, new ConfigProvider());
		Assert.Equal(BillingPlatform.UnityEditor, editor.Platform);
		// In the editor the store id is the product id itself, where Android gives
		// com.game.no.ads.
		Assert.Equal("no.ads", editor.FindProduct("no.ads").StoreId());

		var json = JsonReader.ToJson(android.Serialize());
		var again = new ProductCatalog(json, RuntimePlatform.Android, new ConfigProvider());
		// A second serialization matches the first, so the written form is stable, and the catalog
		// now counts 7 products against 6.
		Assert.Equal(json, JsonReader.ToJson(again.Serialize()));
		Assert.Equal(7, again.Products.Count);
		Assert.Equal(ProductKind.Subscription, again.FindProduct("coins").Kind());
	}

	[Fact]
	public void PlatformIdMapMapsBothWaysAndRefusesUnknownProducts() {
		var catalog = new ProductCatalog(Inventory, RuntimePlatform.Android, new ConfigProvider());
		var ids = new PlatformIdMap(catalog);
		Assert.Equal("com.game.vip.month", ids.GetStoreId(catalog.FindProduct("vip.month")));
		Assert.Equal("vip.month", ids.GetProduct("com.game.vip.month").Id());
		Assert.Equal(5, ids.GetStoreIds().Length);
		// ContainsStoreId takes store ids, so the bare product id is not found.
		Assert.False(ids.ContainsStoreId("vip.month"));
		Assert.Throws<System.ArgumentException>(() => ids.GetStoreId(new Product()));
	}

	[Fact]
	public void StoreListingsAndProductInfoAreRead() {
		// A listing is a JSON object keyed by store id, whose s82 member holds the price as text,
		// read here as decimal 0.99.
		var listing = ProductCatalogIO.LoadProducts("{\"com.game.gold.small\": {\"s82\": \"0.99\"}}");
		Assert.Equal("com.game.gold.small", listing.Single().Id);
		Assert.Equal(0.99m, listing.Single().Price);

		var info = new ProductInfo("{\"s43\": \"gold.small\", \"s44\": \"Subscription\", \"s45\": \"Gold\"}");
		Assert.Equal(ProductKind.Subscription, info.Type);
		Assert.Equal("Gold", info.Name);
		Assert.Equal(ProductKind.FreeAlt, new ProductInfo("{\"s43\": \"gold.small\", \"s44\": \"Gift\"}").Type);
	}
}
