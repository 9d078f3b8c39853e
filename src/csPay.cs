using UnityEngine;

/// <summary>
/// The program's side of billing: the gem products, bought through the store. A purchase adds its
/// gems to the currency service's balance and removes the ads.
/// </summary>
public class csPay : MonoBehaviour
{
	// product ids; the number is the price, a tenth of it the gems
	public string p1000 = "p1000";
	public string p5000 = "p5000";
	public string p10000 = "p10000";
	public string p20000 = "p20000";
	public string p30000 = "p30000";
	public string p50000 = "p50000";

	/// <summary>
	/// True once billing is connected; the lobby's prices are filled only then.
	/// </summary>
	public bool isInited;

	static csPay inst;
	public static csPay Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("csPay");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<csPay>();
				inst.Connect();
			}
			return inst;
		}
	}

	void Connect()
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

		AndroidInAppPurchaseManager.Instance.AddProduct(p1000);
		AndroidInAppPurchaseManager.Instance.AddProduct(p5000);
		AndroidInAppPurchaseManager.Instance.AddProduct(p10000);
		AndroidInAppPurchaseManager.Instance.AddProduct(p20000);
		AndroidInAppPurchaseManager.Instance.AddProduct(p30000);
		AndroidInAppPurchaseManager.Instance.AddProduct(p50000);
		AndroidInAppPurchaseManager.Instance.LoadStore();
	}

	void OnDestroy()
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
	}

	void OnBillingConnected(BillingResult result)
	{
		isInited = result.IsSuccess;
	}

	void OnProductPurchased(BillingResult result)
	{
		if (!result.IsSuccess)
		{
			return;
		}

		int gem = int.Parse(result.Sku.Substring(1)) / 10;
		csTapjoy.Inst.AwardCurrency(gem);

		csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
		csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
		csAdManager.Inst.BannerDestroy();

		if (csLobbyManager.Inst)
		{
			csLobbyManager.Inst.GemUpdate(csData.Inst.Gem);
			csLobbyManager.Inst.DisplayAward(gem);
		}
	}
}
