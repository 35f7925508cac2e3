// Stand-in for InAppPurchaseControl (in-app purchase plug-in's control component, origin unknown): the product list the game shows,
// filled from the store (InAppPurchase) on request.
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseControl : MonoBehaviour
{
	public class ProductInfo
	{
		public string productId = "";
		public string title = "";
		public string description = "";
		public string price = "";
	}

	public delegate void ProductListCallback(List<ProductInfo> products);

	public static InAppPurchaseControl instance;
	public List<ProductInfo> productList = new List<ProductInfo>();

	protected virtual void Awake() { instance = this; }

	protected virtual void OnDestroy() { if (instance == this) instance = null; }

	// Asks the store for these products and keeps its answer in productList.
	public void RequestProductList(string[] productIds, ProductListCallback callback)
	{
		InAppPurchase.RequestProducts(productIds, delegate(List<InAppPurchase.ProductInfo> found)
		{
			productList = new List<ProductInfo>();
			foreach (InAppPurchase.ProductInfo p in found)
				productList.Add(new ProductInfo { productId = p.productId, title = p.title, description = p.description, price = p.price });
			if (callback != null) callback(productList);
		});
	}
}
