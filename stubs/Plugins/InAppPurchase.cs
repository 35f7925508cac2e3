// Stand-in for InAppPurchase (native store plug-in, origin unknown): the store side of in-app purchases. There is no store here:
// product queries list the asked ids without store data, and a purchase attempt always ends cancelled (unpaid). Only a test may
// arm a completed payment, with TestCompletePurchase.
using System.Collections.Generic;

public static class InAppPurchase
{
	public class ProductInfo
	{
		public string productId = "";
		public string title = "";
		public string description = "";
		public string price = "";
	}

	public delegate void ProductListCallback(List<ProductInfo> products);
	// purchased: whether the payment was made; error: why not ("cancelled").
	public delegate void PurchaseCallback(ProductInfo product, bool purchased, string transactionId, string receipt, string error);

	static readonly Dictionary<string, Queue<string[]>> testPayments = new Dictionary<string, Queue<string[]>>();

	// The store's data for these product ids: without a store catalogue each id is listed with its id as title and no price.
	public static void RequestProducts(string[] productIds, ProductListCallback callback)
	{
		List<ProductInfo> list = new List<ProductInfo>();
		if (productIds != null)
			foreach (string id in productIds) list.Add(new ProductInfo { productId = id, title = id });
		if (callback != null) callback(list);
	}

	// Starts the store's purchase of a product. No payment can be made here, so it ends in the callback with purchased = false and
	// error "cancelled" (as when the user backs out of the store dialog), unless a test armed a payment for this product.
	public static void BuyProduct(string productId, PurchaseCallback callback)
	{
		ProductInfo product = new ProductInfo { productId = productId, title = productId };
		Queue<string[]> armed;
		if (testPayments.TryGetValue(productId ?? "", out armed) && armed.Count > 0)
		{
			string[] payment = armed.Dequeue();
			if (callback != null) callback(product, true, payment[0], payment[1], null);
			return;
		}
		if (callback != null) callback(product, false, null, null, "cancelled");
	}

	// TEST ONLY: makes the next BuyProduct of this product report a completed payment with this transaction id and receipt.
	// Game code never calls it.
	public static void TestCompletePurchase(string productId, string transactionId, string receipt)
	{
		Queue<string[]> armed;
		if (!testPayments.TryGetValue(productId, out armed)) testPayments[productId] = armed = new Queue<string[]>();
		armed.Enqueue(new string[] { transactionId, receipt });
	}
}
