// Stand-in for the ad network behind csAdManager: one banner with its state, no rewarded video ready unless a test makes one, interstitials close at once.
using System;
using UnityEngine;

public static class AdNetwork {
	static string banner;   // the created banner's position, null when none
	static bool shown;
	static bool rewardedReady;

	static AdNetwork(){
		Engine.OnReset += () => { banner = null; shown = false; rewardedReady = false; };
	}

	// Only tests call this: one rewarded video is ready.
	public static void MakeRewardedReadyForTest(){
		rewardedReady = true;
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
		return rewardedReady;
	}

	// A ready video is watched to its end at once, then onCompleted.
	public static void ShowRewarded(string placement, Action onCompleted){
		if(!rewardedReady){
			Engine.Log("[ad] no rewarded ad for " + placement);
			return;
		}
		rewardedReady = false;
		Engine.Log("[ad] rewarded ad watched: " + placement);
		onCompleted();
	}

	public static void ShowInterstitial(Action onClosed){
		Engine.Log("[ad] interstitial: no ad, closed");
		onClosed();
	}
}
