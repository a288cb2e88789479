/*
 * Adds entries or ids, removes or finds by id, and clears; FindProduct returns void.
 */
using Unibill.Impl;
namespace Billing
{
	public interface IProductCatalog
	{
		void AddProduct(CatalogEntry entry);
		void AddProducts(string[] productIds);
		void RemoveProduct(string productId);
		void FindProduct(string productId);
		void Clear();
	}
}
