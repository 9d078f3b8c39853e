/*
 * Runs the dungeon lobby panel. It shows today's dungeon character and reward, a countdown to
 * midnight, and a key count capped at 10 that gains one key every keySpan seconds (900). Init must
 * be called to fill the labels, restore keys through SetKey and start both coroutines; End stops
 * them. The recharge start time is saved as six separate fields by SaveNow. Buying keys waits for
 * the balance request's isConnect flag before gems are charged.
 */
using UnityEngine;
using System.Collections;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class csDungeon : MonoBehaviour
{
	public UISprite iconSpr;
	
	public UISprite infoIconSpr;
	
	public UILabel classLbl;
	
	public UILabel keyLbl;

	public UILabel remainLbl;

	public UILabel addKeyLbl;

	public UILabel addKeyPriceLbl;

	public UILabel classNameLbl;
	
	public UILabel hpLbl;
	
	public UILabel atkLbl;
	
	public UILabel defLbl;
	
	public UILabel lckLbl;
	
	/// <summary>
	/// The setter caps the value at 10; low or negative values are not checked.
	/// </summary>
	public int DungeonKey
	{
		get { return dungeonKey; }
		set 
		{
			dungeonKey = value;
			if (dungeonKey > 10)
			{
				dungeonKey = 10;
			}
		}
	}
	
	public void End()
	{
		StopAllCoroutines();
	}
	
	int keySpan = 900;
	
	ObscuredInt dungeonKey;
	
	public void Init()
	{
		SetChara();
		
		SetReward();
		
		SetKey();
		
		StartCoroutine("SetRemaining");
		StartCoroutine("SetChargingKey");
	}
	
	public void ShowCharaInfo(GameObject go)
	{
		if (go.activeSelf)
		{
			go.SetActive(false);
		}
		else
		{
			go.SetActive(true);
		}
	}
	
	public void ShowKeyPurchaseWindow(GameObject go)
	{	
		if (go.activeSelf)
		{
			go.SetActive(false);
		}
		else
		{
			// With 10 or more keys the window does not open. The price is the missing keys times
			// DungeonKeyPrice, so 7 keys cost 3 × DungeonKeyPrice.
			if (dungeonKey >= 10)
			{
				return;
			}	 
			else 
			{
				go.SetActive(true);
				
				int addNum = 10 - (int)dungeonKey;
				addKeyLbl.text = "x " + addNum;
	
				int totalPrice = addNum * csInfo.Inst.DungeonKeyPrice;
				
				addKeyPriceLbl.text = totalPrice + csInfo.Inst.GetGemLetter();
			}
		}
	}
	
	/// <summary>
	/// When offline, a toast is shown and nothing else happens. Otherwise isConnect is reset to 0,
	/// the balance is requested, and AddingKey polls for the reply behind a preloader.
	/// </summary>
	public void AddKey()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable ) 
		{
			string netWord = csInfo.Inst.GetInternetReachablilty();
			AndroidToast.ShowToastNotification(netWord, AndroidToast.LENGTH_SHORT);
			csLobbyManager.Inst.UnavailableSound();
		}
		else
		{
			csTapjoy.Inst.isConnect = 0;
			csTapjoy.Inst.GetCurrencyBalance();
			
			AndroidNativeUtility.ShowPreloader(string.Empty, csInfo.Inst.GetGemCheckWord());
			
			StartCoroutine("AddingKey");	
		}
	}
	
	IEnumerator AddingKey()
	{
		// Checks once per frame until the flag reads Success or Failure, then sets it back to
		// Wait; with neither result it keeps waiting.
		while (true)
		{
			if (csTapjoy.Inst.isConnect == (int)csTapjoyIsConnect.Success)
			{
				csTapjoy.Inst.isConnect = (int)csTapjoyIsConnect.Wait;
				AndroidNativeUtility.HidePreloader();
				
				AddedKey();
				
				break;
			}
			else if (csTapjoy.Inst.isConnect == (int)csTapjoyIsConnect.Failure)
			{
				csTapjoy.Inst.isConnect = (int)csTapjoyIsConnect.Wait;
				AndroidNativeUtility.HidePreloader();
				AndroidMessage.Create(string.Empty, csInfo.Inst.GetGemFailWord());
				break;
			}
			yield return null;
		}
	}

	void AddedKey()
	{
		// The price is worked out again at charge time. Too few gems leaves the keys unchanged;
		// otherwise keys fill to 10, are saved, and the object named "KeyPanel1" is hidden.
		int priceNum = (10 - (int)dungeonKey) * csInfo.Inst.DungeonKeyPrice;
		if (csData.Inst.Gem < priceNum)
		{
			csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
			csLobbyManager.Inst.UnavailableSound();
			return;
		}
		csData.Inst.Gem -= priceNum;
		csTapjoy.Inst.SpendCurrency(priceNum);
		
		DungeonKey = 10;
		
		DungeonKeyUpdate();
		csData.Inst.Set(csWords.DUNGEON_KEY, (int)dungeonKey);
		
		GameObject go = GameObject.Find("KeyPanel1");
		go.SetActive(false);	
	}
	
	IEnumerator SetChargingKey()
	{
		while (true)
		{
			// The loop ends once keys reach 10. It is restarted only through Init.
			if (dungeonKey == 10) break;
			
			yield return new WaitForSeconds(2f);
			
			SetChargeKey();
			
			yield return new WaitForSeconds(1f);
			
			DungeonKeyUpdate();
		}
	}
	
	/// <summary>
	/// The label shows time left to the next key in mm:ss, which is keySpan minus the time since
	/// past. When a full span has passed, past becomes now, which is saved, and one key is added.
	/// </summary>
	void SetChargeKey()
	{
		DateTime now = DateTime.Now;

		TimeSpan ts = now - past;
		
		TimeSpan ts2 = TimeSpan.FromSeconds(keySpan);
		
		TimeSpan ts3 = ts2.Subtract(ts);
		
		string str = string.Format("{0:D2}:{1:D2}", ts3.Minutes, ts3.Seconds);
		keyLbl.text = str;
		
		if (ts.TotalSeconds >= keySpan)
		{
			past = now;
			SaveNow(past);
			
			++DungeonKey;
			
			csData.Inst.Set(csWords.DUNGEON_KEY, (int)dungeonKey);
		}
	}
	
	IEnumerator SetRemaining()
	{
		while (true)
		{
			SetRemain();
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	void SetRemain()
	{
		DateTime now = DateTime.Now;
		// The target is midnight starting the next day, shown as hours:minutes:seconds left.
		DateTime tmrTime = now.AddDays(1);
		DateTime targetTime = new DateTime(tmrTime.Year, tmrTime.Month, tmrTime.Day);
		TimeSpan ts = targetTime - now;
		string str = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds); 
		remainLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Dungeon Refreshes In [ffff00]" + str + "[-]" : "[ffff00]" + str + "[-] 남음";
	}
	
	void SetChara()
	{
		int idx = csInfo.Inst.TodayOfDungeonID();
		classNameLbl.text = csInfo.Inst.GetClassName(idx);
		infoIconSpr.spriteName = csWords.clsStr + idx;
		hpLbl.text = csInfo.Inst.GetHPLetter() + csInfo.Inst.GetCharaStats(idx)[0];
		atkLbl.text = csInfo.Inst.GetATLetter() + csInfo.Inst.GetCharaStats(idx)[1];
		defLbl.text = csInfo.Inst.GetDFLetter() + csInfo.Inst.GetCharaStats(idx)[2];
		lckLbl.text = csInfo.Inst.GetLKLetter() + csInfo.Inst.GetCharaStats(idx)[3];
	}
	
	void SetReward()
	{
		int idx = csInfo.Inst.TodayOfDungeonID();
		iconSpr.spriteName = csWords.clsStr + idx;
		classLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Defeat the dungeon and\r\n[ffff00]"+csInfo.Inst.GetClassName(idx)+"[-] might join you!" : "던전을 정복하면 [ffff00]"+csInfo.Inst.GetClassName(idx)+"[-]을(를) 확률적으로 얻을 수 있습니다";
	}
	
	DateTime past;
	
	void SetKey()
	{
		// Adds the keys earned while away, one per full keySpan, stopping at 10. With 5 keys and
		// 2000 s elapsed: 2000 ≥ 900 gives 6 (1100 left), 1100 ≥ 900 gives 7 (200 left), then the
		// loop stops. past becomes now minus 200 s, so the next key comes in 700 s. Reaching 10
		// sets the remainder to zero.
		DungeonKey = csData.Inst.GetInt(csWords.DUNGEON_KEY);
		
		int year = csData.Inst.GetInt("YEAR");
		int month = csData.Inst.GetInt("MONTH");
		int day = csData.Inst.GetInt("DAY");
		int hour = csData.Inst.GetInt("HOUR");
		int minute = csData.Inst.GetInt("MINUTE");
		int second = csData.Inst.GetInt("SECOND");
		
		past = new DateTime(year, month, day, hour, minute, second);
		DateTime now = DateTime.Now;
		TimeSpan ts = now - past;
		TimeSpan ts2 = TimeSpan.FromSeconds(keySpan);
		while(true)
		{
			if (ts.TotalSeconds >= keySpan)
			{
				++DungeonKey;
			}
			else
			{
				break;
			}

			if (DungeonKey >= 10)
			{
				ts = TimeSpan.Zero;
				break;
			}
			ts = ts.Subtract(ts2);
		}

		past = now.Subtract(ts);
		SaveNow(past);
		
		DungeonKeyUpdate();
			
		csData.Inst.Set(csWords.DUNGEON_KEY, (int)dungeonKey);	
	}

	void DungeonKeyUpdate()
	{
		keyLbl.text = DungeonKey.ToString() + "/10";
	}
	
	/// <summary>
	/// Each part of the date is saved as its own integer, and SetKey rebuilds the date from them.
	/// </summary>
	public void SaveNow(DateTime now)
	{
		csData.Inst.Set("YEAR", now.Year);
		csData.Inst.Set("MONTH", now.Month);
		csData.Inst.Set("DAY", now.Day);
		csData.Inst.Set("HOUR", now.Hour);
		csData.Inst.Set("MINUTE", now.Minute);
		csData.Inst.Set("SECOND", now.Second);
	}
	
	static csDungeon inst;
	
	public static csDungeon Inst { get { return inst; } }
	
	/// <summary>
	/// Inst is set in Awake and stays null until a csDungeon has woken.
	/// </summary>
	void Awake()
	{
		inst = this;
	}
}
