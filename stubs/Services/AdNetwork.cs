// Stand-in for the ad network behind csAdManager: one banner with its state, no ad ever ready, interstitials close at once.
using System;
using UnityEngine;

public static class AdNetwork {
	static string banner;   // the created banner's position, null when none
	static bool shown;

	static AdNetwork(){
		Engine.OnReset += () => { banner = null; shown = false; };
	}

	public static void CreateBanner(string position){
		banner = position;
		shown = true;
		Engine.Log("[ad] banner shown at " + position);
	}

	public static void ShowBanner(){
		if(banner == null || shown)
			return;
		shown = true;
		Engine.Log("[ad] banner shown at " + banner);
	}

	public static void HideBanner(){
		if(banner == null || !shown)
			return;
		shown = false;
		Engine.Log("[ad] banner hidden");
	}

	public static void DestroyBanner(){
		if(banner == null)
			return;
		banner = null;
		shown = false;
		Engine.Log("[ad] banner destroyed");
	}

	public static bool IsRewardedReady(){
		return false;
	}

	public static void ShowRewarded(string placement){
		Engine.Log("[ad] no rewarded ad for " + placement);
	}

	public static void ShowInterstitial(Action onClosed){
		Engine.Log("[ad] interstitial: no ad, closed");
		onClosed();
	}
}
