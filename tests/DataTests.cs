/*
 * Checks the save data, tables and services that the lobby and battles rely on; each test boots
 * the game itself on its own temporary save path. Values are read back either straight from
 * PlayerPrefs or through csData and csInfo. Two tests look again after a reboot or a level reload
 * to see what persists.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The save, the rules and the services the lobby and battles rest on.
public class DataTests : IDisposable {

	readonly string save = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N") + ".txt");

	public void Dispose(){
		// The gem balance test turns the net off; it is switched back on here so the shared engine
		// state does not carry it into later tests.
		Engine.NetworkReachable = true;
		File.Delete(save);
	}

	[Fact]
	public void NewGameIsPlayableAndTheNextRunFindsItsProgress(){
		Game.Boot(save, null);

		// A new game holds units 1 to 6, each with 55 HP, and slot id - 1 holds unit id: slot 0
		// has unit 1.
		for(int id = 1; id <= 6; id++){
			Assert.Equal(1, PlayerPrefs.GetInt(csWords.TRUE_ID + id));
			Assert.Equal(55f, PlayerPrefs.GetFloat(csWords.HP + id));
			Assert.Equal(id, PlayerPrefs.GetInt(csWords.LOCATION + (id - 1)));
		}
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, csData.Inst.Locs);
		Assert.Equal(1, PlayerPrefs.GetInt(csWords.CLEAR_STAGE));
		Assert.Equal(10, PlayerPrefs.GetInt(csWords.DUNGEON_KEY));
		// The year is saved alongside the other time keys that the key refill test writes.
		Assert.Equal(DateTime.Now.Year, PlayerPrefs.GetInt("YEAR"));
		Assert.Equal(10, csData.Inst.MaxChar);
		Assert.True(csData.Inst.Gold > 0);

		// the six deployed units can start the first stage
		Game.Exec("call csDeployBoxManager StartBtn");
		// A new game has no EVENT, so starting goes to the event level first.
		Game.Exec("wait 0.2");
		Assert.Contains("[level] event", Engine.Events);

		// Read before the gold change and the reboot; getting the same value back shows that the
		// second boot keeps the first boot's setup.
		int sprite = PlayerPrefs.GetInt(csWords.WEAPON_SPRITE + 3);
		csData.Inst.Set(csWords.GOLD, 1234);
		Game.Boot(save, null);
		Assert.Equal(1234, csData.Inst.Gold);
		Assert.Equal(sprite, csData.Inst.GetInt(csWords.WEAPON_SPRITE + 3));
	}

	[Fact]
	public void StarsFollowTheClassTreeAndWeaponSprites(){
		Game.Boot(save, null);
		// A class's star is its tens digit up to 5 (47 gives 4, 69 gives 5); 70, 76 and the king's
		// -1 give -1.
		int[] classes = { 0, 10, 11, 20, 23, 30, 33, 40, 47, 50, 69, 70, 76, -1 };
		int[] stars = { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, -1, -1, -1 };
		for(int i = 0; i < classes.Length; i++)
			Assert.Equal(stars[i], csData.Inst.GetStar(classes[i]));

		// Weapon stars change after each multiple of ten: 10 is still star 1 and 11 is star 2.
		Assert.Equal(1, csData.Inst.GetWeaponStar(1));
		Assert.Equal(1, csData.Inst.GetWeaponStar(10));
		Assert.Equal(2, csData.Inst.GetWeaponStar(11));
		Assert.Equal(5, csData.Inst.GetWeaponStar(50));
	}

	[Fact]
	public void CostsRiseWithStarAndLevel(){
		Game.Boot(save, null);
		// nine resource costs then gold, as csTransformer.SetValue reads them
		Assert.Equal("2,0,0,0,0,0,0,0,0,500", csData.Inst.GetUnitValue(0));
		// For argument 2 the third resource cost is 6 and the gold 1500, against 2 and 500 for
		// argument 0.
		string[] v = csData.Inst.GetUnitValue(2).Split(',');
		Assert.Equal(10, v.Length);
		Assert.Equal("6", v[2]);
		Assert.Equal("0", v[3]);
		Assert.Equal("1500", v[9]);

		// Only the direction is checked: level 10 costs more than level 1 for units and for
		// weapons, and argument 3 costs more gems than 0.
		Assert.True(csData.Inst.GetUnitLevelUpCost(10) > csData.Inst.GetUnitLevelUpCost(1));
		Assert.True(csData.Inst.GetWeaponLevelUpCost(10) > csData.Inst.GetWeaponLevelUpCost(1));
		Assert.True(csInfo.Inst.GemValueForChara(3) > csInfo.Inst.GemValueForChara(0));
	}

	[Fact]
	public void StatRowsHoldEveryFieldTheBattlesParse(){
		Game.Boot(save, null);
		int last = 0;
		// Enemy rows 0 to 329 each have 22 fields, and the first field rises strictly from row to
		// row; the seven special boss rows have 17 fields each.
		for(int row = 0; row < 330; row++){
			string[] s = csData.Inst.GetEnemyStat(row);
			Assert.Equal(22, s.Length);
			Assert.True(int.Parse(s[0]) > last);
			last = int.Parse(s[0]);
		}
		for(int row = 0; row < 7; row++)
			Assert.Equal(17, csData.Inst.GetSpecialBossStat(row).Length);
	}

	[Fact]
	public void MedalsAreGrantedOnceForTheKillTotal(){
		Game.Boot(save, null);
		// 250 kills earn medals 1 and 2 but not 3, and calling DiscoverMedal twice still leaves
		// each of them at 1.
		csData.Inst.Set(csWords.KILL, 250);
		csData.Inst.DiscoverMedal();
		csData.Inst.DiscoverMedal();
		Assert.Equal(1, csData.Inst.GetInt(csWords.MEDA_QUANT + 1));
		Assert.Equal(1, csData.Inst.GetInt(csWords.MEDA_QUANT + 2));
		Assert.Equal(0, csData.Inst.GetInt(csWords.MEDA_QUANT + 3));
	}

	[Fact]
	public void GemBalanceComesFromTheCurrencyServiceOrFails(){
		Game.Boot(save, null);
		CurrencyService.CreditForTest(300);

		// isConnect is reset before each fetch, so the assertion sees that fetch's own result.
		csTapjoy.Inst.isConnect = 0;
		csTapjoy.Inst.GetCurrencyBalance();
		Assert.Equal((int)csTapjoyIsConnect.Success, csTapjoy.Inst.isConnect);
		Assert.Equal(300, csData.Inst.Gem);
		Assert.Equal("300", csLobbyManager.Inst.redgemLbl.text);

		// Spending goes through the service and lowers the local balance to 200.
		csTapjoy.Inst.SpendCurrency(100);
		Assert.Equal(200, csData.Inst.Gem);

		// With the net off, the fetch reports Failure and the local balance stays at 200.
		Game.Exec("net off");
		csTapjoy.Inst.isConnect = 0;
		csTapjoy.Inst.GetCurrencyBalance();
		Assert.Equal((int)csTapjoyIsConnect.Failure, csTapjoy.Inst.isConnect);
		Assert.Equal(200, csData.Inst.Gem);
	}

	[Fact]
	public void FailedPurchaseChangesNothingAndAnApprovedOneAddsGemsAndRemovesAds(){
		Game.Boot(save, null);
		Assert.True(csPay.Inst.isInited);
		int gem = csData.Inst.Gem;

		// Without an approval, buying item 0 leaves the gems and both ad flags unchanged.
		Game.Exec("call csLobbyManager BuyGem 0");
		Assert.Equal(gem, csData.Inst.Gem);
		Assert.False(csData.Inst.GetBool(csWords.AD_BANNER_REMOVED));
		Assert.False(csData.Inst.GetBool(csWords.AD_POPUP_REMOVED));

		// The approval covers only the next purchase; item 1 then adds 500 gems and removes both
		// the banner and the pop-up ads.
		AndroidInAppPurchaseManager.ApproveNextPurchaseForTest();
		Game.Exec("call csLobbyManager BuyGem 1");
		Assert.Equal(gem + 500, csData.Inst.Gem);
		Assert.Equal((gem + 500).ToString(), csLobbyManager.Inst.redgemLbl.text);
		Assert.True(csData.Inst.GetBool(csWords.AD_BANNER_REMOVED));
		Assert.True(csData.Inst.GetBool(csWords.AD_POPUP_REMOVED));

		// A later lobby entry fetches the balance: the bought gems are in it, the banner stays off.
		Application.LoadLevel("setting");
		// One engine frame lets the reloaded lobby set its labels and ads before they are read.
		Engine.Frame();
		Assert.Equal((gem + 500).ToString(), csLobbyManager.Inst.redgemLbl.text);
		// The latest ad event must not be one that shows an ad.
		Assert.DoesNotContain("shown", Engine.Events.FindLast(e => e.StartsWith("[ad]")));
	}
}
