using UnityEngine;

/// <summary>
/// State of a gem balance request, polled through csTapjoy.isConnect.
/// </summary>
public enum csTapjoyIsConnect
{
	Wait = 0,
	Success = 1,
	Failure = -1,
}

/// <summary>
/// The program's side of the offer wall and its currency: gems are the service's balance.
/// </summary>
public class csTapjoy : MonoBehaviour
{
	/// <summary>
	/// Callers clear it to Wait before GetCurrencyBalance and poll for Success or Failure.
	/// </summary>
	public int isConnect;

	static csTapjoy inst;
	public static csTapjoy Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("csTapjoy");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<csTapjoy>();
			}
			return inst;
		}
	}

	public void GetCurrencyBalance()
	{
		CurrencyService.GetBalance(OnBalance, OnFail);
	}

	public void SpendCurrency(int amount)
	{
		CurrencyService.Spend(amount, SetGem, OnSpendFail);
	}

	// Adds gems to the service's balance (a purchase's).
	public void AwardCurrency(int amount)
	{
		CurrencyService.Award(amount, SetGem, OnSpendFail);
	}

	public void ShowOffer()
	{
		CurrencyService.ShowOffers();
	}

	public void ShowReward()
	{
		CurrencyService.ShowRewardVideo(OnEarned);
	}

	// A watched video: the new balance as for a fetch, the award shown in an open battle.
	void OnEarned(int amount)
	{
		GetCurrencyBalance();
		if (csBattleStat.Inst)
		{
			csBattleStat.Inst.DisplayAward(amount);
		}
	}

	void OnBalance(int balance)
	{
		SetGem(balance);
		isConnect = (int)csTapjoyIsConnect.Success;
	}

	void OnFail(string error)
	{
		isConnect = (int)csTapjoyIsConnect.Failure;
	}

	// A failed spend or award leaves the local count; the next balance puts it right.
	void OnSpendFail(string error)
	{
	}

	void SetGem(int balance)
	{
		csData.Inst.Gem = balance;
		if (csLobbyManager.Inst)
		{
			csLobbyManager.Inst.GemUpdate(balance);
		}
	}
}
