/*
 * Purchase service contract: enable, load product descriptions, buy with or without receipt and
 * signature, consume, restore, query and cancel by product id, and log by ErrorCode.
 */
using System.Collections.Generic;
using Unibill.Impl;

namespace Billing
{
	public interface IPurchaseService
	{
		void SetEnabled(bool enabled);
		void LoadProducts(List<ProductDescription> products);
		void PurchaseWithReceipt(string productId, string receipt, string signature);
		void Purchase(string productId);
		void HandleResponse(ProductInfo product);
		void Consume(string productId);
		void RestorePurchases();
		void QueryProduct(string productId);
		/// <summary>
		/// Price arrives as a string here, unlike the decimal taken by IPurchaseRecorder.
		/// </summary>
		void SetPrice(string productId, string price);
		void Cancel(string productId);
		void Log(ErrorCode code, params object[] args);
		void LogEvent(ErrorCode code);
	}
}
