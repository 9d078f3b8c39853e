// Stand-in for the Android native plug-in's billing: the store connects but answers unpaid; only a test may approve a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BillingResult {
	public bool IsSuccess;
	public string message;
	public string Sku;
}

public class GoogleProductTemplate {
	public string SKU;
	public string LocalizedPrice;
}

public class AndroidInventory {
	internal readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

	// Null for a product the store was not asked about.
	public GoogleProductTemplate GetProductDetails(string sku){
		GoogleProductTemplate p;
		products.TryGetValue(sku, out p);
		return p;
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static event Action<BillingResult> ActionBillingSetupFinished, ActionProductPurchased;
	static bool approveNext;

	static AndroidInAppPurchaseManager(){
		Engine.OnReset += () => { ActionBillingSetupFinished = null; ActionProductPurchased = null; approveNext = false; };
	}

	readonly List<string> skus = new List<string>();
	public AndroidInventory Inventory = new AndroidInventory();

	// Only tests call this: the next purchase is paid.
	public static void ApproveNextPurchaseForTest(){
		approveNext = true;
	}

	public void AddProduct(string sku){
		skus.Add(sku);
	}

	// The stand-in store prices each product by the number in its id, in won ("p5000": ₩5000).
	public void LoadStore(){
		foreach(string sku in skus)
			Inventory.products[sku] = new GoogleProductTemplate { SKU = sku, LocalizedPrice = "₩" + new string(Array.FindAll(sku.ToCharArray(), char.IsDigit)) };
		Engine.Log("[billing] store connected");
		if(ActionBillingSetupFinished != null)
			ActionBillingSetupFinished(new BillingResult { IsSuccess = true, message = "connected" });
	}

	public void Purchase(string sku){
		Engine.Log("[billing] purchase " + sku);
		bool paid = approveNext;
		approveNext = false;
		Engine.Log("[billing] " + sku + (paid ? " paid" : " unpaid"));
		if(ActionProductPurchased != null)
			ActionProductPurchased(new BillingResult { IsSuccess = paid, message = paid ? "paid" : "unpaid", Sku = sku });
	}
}
