/*
 * Reads and writes whole text files and turns a JSON object keyed by product id into
 * ProductDescription values. LoadProducts parses the text and passes the top-level dictionary to
 * ParseProducts, which builds one description per id from seven fields, each defaulting to an
 * empty string when missing.
 */
namespace Billing {
	using System.IO;
	using System.Collections.Generic;

	using Unibill.Impl;
	public class ProductCatalogIO {

		public static string ReadAllText(string path) {
			using (StreamReader reader = new StreamReader (path)) {
				return reader.ReadToEnd();
			}
		}
		
		public static void WriteAllText(string path, string text) {
			// StreamWriter opened on a path creates the file or overwrites any existing content.
			using (StreamWriter writer = new StreamWriter (path)) {
				writer.Write(text);
			}
		}
		
		public static List<ProductDescription> LoadProducts(string json) {
			
			// The top-level JSON value must parse to a dictionary; otherwise the cast throws.
			Dictionary<string, object> products = (Dictionary<string, object>) JsonReader.Parse(json);
			
			return ParseProducts(products);
		}
		
		public static List<ProductDescription> ParseProducts(Dictionary<string, object> products) {
			
			var result = new List<ProductDescription>();
			
			// Results follow the dictionary's key order; each key becomes the description's id.
			foreach (var productId in products.Keys) {
				
				// Each product's value must itself be a JSON object, or this cast throws.
				Dictionary<string, object> fields = (Dictionary<string, object>) products[productId];
				
				// The sixth field goes through decimal.Parse with the current culture; when it is
				// missing, its empty-string default makes the parse throw, so that field is
				// effectively required.
				var description = new ProductDescription(
					productId,
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString78(), string.Empty),
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString79(), string.Empty),
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString80(), string.Empty),
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString81(), string.Empty),
					decimal.Parse(ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString82(), string.Empty)),
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString83(), string.Empty),
					ProductFieldReader.GetString(fields, App.Billing.BillingStrings.GetString84(), string.Empty)
					);

				result.Add(description);
			}

			return result;
		}
	}


}
