using UnityEngine;

/// <summary>
/// The program's side of the ad network: the lobby banner, the interstitial shown on quitting,
/// and rewarded videos.
/// </summary>
public class csAdManager : MonoBehaviour
{
	/// <summary>
	/// Set by the lobby's quit box; isCloseReady is set when the interstitial closes while it holds.
	/// </summary>
	public bool wantToExit;
	public bool isCloseReady;

	static csAdManager inst;
	public static csAdManager Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("csAdManager");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<csAdManager>();
			}
			return inst;
		}
	}

	public void CreateBannerBottomCenter()
	{
		AdNetwork.CreateBanner("BottomCenter");
	}

	public void ShowBanner()
	{
		AdNetwork.ShowBanner();
	}

	public void HideBanner()
	{
		AdNetwork.HideBanner();
	}

	public void BannerDestroy()
	{
		AdNetwork.DestroyBanner();
	}

	public void ShowInterstitialAd()
	{
		AdNetwork.ShowInterstitial(OnInterstitialClosed);
	}

	void OnInterstitialClosed()
	{
		if (wantToExit)
		{
			isCloseReady = true;
		}
	}

	public bool GetReadyToRewardAD()
	{
		return AdNetwork.IsRewardedReady();
	}

	public void ShowAd(string placement)
	{
		AdNetwork.ShowRewarded(placement, OnRewarded);
	}

	// A video watched to its end gives one rabbit's foot.
	void OnRewarded()
	{
		csData.Inst.Set(csWords.MISC_QUANT + 18, csData.Inst.GetInt(csWords.MISC_QUANT + 18) + 1);
		if (csLobbyManager.Inst)
		{
			csLobbyManager.Inst.DisplayFoot(1);
		}
	}
}
