// Stand-in for the offer-wall/currency service behind csTapjoy: a balance read and spent through callbacks, needing the network.
using System;
using UnityEngine;

public static class CurrencyService {
	static int balance;
	static int video;   // what the available reward video earns, 0 when none

	static CurrencyService(){
		Engine.OnReset += () => { balance = 0; video = 0; };
	}

	// Only tests call this: one reward video is available and earns amount.
	public static void ProvideRewardVideoForTest(int amount){
		video = amount;
	}

	// Only tests call this: nothing else earns currency here.
	public static void CreditForTest(int amount){
		balance += amount;
	}

	// Every call fails offline (Spend also without the amount); true when it failed.
	static bool Refused(string call, bool notEnough, Action<string> fail){
		string error = !Engine.NetworkReachable ? "no network" : notEnough ? "not enough currency" : null;
		if(error == null)
			return false;
		Engine.Log("[currency] " + call + " failed: " + error);
		fail(error);
		return true;
	}

	public static void GetBalance(Action<int> ok, Action<string> fail){
		if(Refused("balance", false, fail))
			return;
		ok(balance);
	}

	public static void Spend(int amount, Action<int> ok, Action<string> fail){
		if(Refused("spend " + amount, amount > balance, fail))
			return;
		balance -= amount;
		Engine.Log("[currency] spent " + amount + ", balance " + balance);
		ok(balance);
	}

	public static void Award(int amount, Action<int> ok, Action<string> fail){
		if(Refused("award " + amount, false, fail))
			return;
		balance += amount;
		Engine.Log("[currency] awarded " + amount + ", balance " + balance);
		ok(balance);
	}

	public static void ShowOffers(){
		Engine.Log("[currency] offer wall shown");
	}

	// An available video is watched at once; its amount joins the balance, then earned(amount).
	public static void ShowRewardVideo(Action<int> earned){
		if(video == 0){
			Engine.Log("[currency] reward video: none available");
			return;
		}
		int amount = video;
		video = 0;
		balance += amount;
		Engine.Log("[currency] reward video watched, earned " + amount);
		earned(amount);
	}
}
