/*
 * Plays the lobby's screens through Game.Exec lines (button calls, presses by object name, escape
 * keys, waits) and checks labels, sprites, the UI state and the saved values. The constructor
 * boots a new game on a fresh temporary save. Saved writes int values and boots again, so a test
 * can start from a prepared save. The helpers look objects up by name with GameObject.Find and use
 * whatever object of that name it returns.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The lobby's screens played from the start, and the roster's rules.
public class LobbyTests : IDisposable {
	readonly string save = Path.Combine(Path.GetTempPath(), "lobby-" + Guid.NewGuid().ToString("N") + ".txt");

	public LobbyTests(){
		Game.Boot(save, null);
	}

	public void Dispose(){
		// Resets the shared engine before the next test and removes this test's save.
		Engine.Reset();
		File.Delete(save);
	}

	// Writes saved values, then starts again from the lobby as a saved game.
	void Saved(params object[] kv){
		// Even indexes hold keys and odd ones values. Every value is cast to int, so only int
		// values may be passed; a float throws InvalidCastException.
		for(int i = 0; i < kv.Length; i += 2)
			PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
		Game.Boot(save, null);
	}

	static void X(params string[] lines){
		foreach(string l in lines)
			Game.Exec(l);
	}

	static GameObject Go(string name){ return GameObject.Find(name); }
	static bool Shown(string name){ return GameObject.Find(name) != null; }
	static string Text(string name){ return Go(name).GetComponent<UILabel>().text; }
	static string Spr(string name){ return Go(name).GetComponent<UISprite>().spriteName; }
	/// <summary>
	/// A missing key reads as 0, which the tests use for unset flags and empty counts.
	/// </summary>
	static int Int(string key){ return PlayerPrefs.GetInt(key, 0); }
	static float Flt(string key){ return PlayerPrefs.GetFloat(key, 0); }
	static bool Logged(string part){ return Engine.Events.Exists(e => e.Contains(part)); }
	static csLobbyManager.UISTATE State { get { return csLobbyManager.Inst.uiState; } }

	[Fact]
	public void NewLobbyShowsTheSaveAndFadesIn(){
		// A new game shows 1000 gold, no gems and sound on; specials 8 and 9 stay hidden.
		Assert.Equal("1000", Text("gold"));
		Assert.Equal("0", Text("redgem"));
		Assert.Equal("audioOn", csLobbyManager.Inst.sfxSpr.spriteName);
		Assert.False(Shown("s8"));
		Assert.False(Shown("s9"));
		Assert.True(Logged("[ad]"));
		// The info panel starts transparent and reaches full alpha within 2 seconds, and the title
		// panel settles at y 235, compared to one decimal place.
		Assert.Equal(0f, Go("InfoPanel10").GetComponent<UIPanel>().alpha);
		X("wait 2");
		Assert.True(Go("InfoPanel10").GetComponent<UIPanel>().alpha >= 1f);
		Assert.Equal(235f, Go("TitlePanel-1").transform.localPosition.y, 1);
	}

	[Fact]
	public void SavedLobbyOpensEndingKingsRoadAndSpecialLocks(){
		// ENDING and the king show s8 and s9, TUTORIAL_COMPLETE hides the tutorial, SFX 1 turns
		// sound off, and SPECIAL_CLEAR 2 opens specials up to 3.
		Saved(csWords.ENDING, 1, csWords.IS_THERE_KING, 1, csWords.SPECIAL_CLEAR, 2, csWords.TUTORIAL_COMPLETE, 1, csWords.SFX, 1);
		Assert.True(Shown("s8"));
		Assert.True(Shown("s9"));
		Assert.False(Shown("Tutorial"));
		X("call csLobbyManager ChapterBtn");
		Assert.Equal("audioOff", csLobbyManager.Inst.sfxSpr.spriteName);
		// s1 has no lock child at all, s3's lock is inactive and s4's is active.
		Assert.Null(Go("s1").transform.Find("lock"));
		Assert.False(Go("s3").transform.Find("lock").gameObject.activeSelf);
		Assert.True(Go("s4").transform.Find("lock").gameObject.activeSelf);
		// Chapter 0 still locks stage 2 because CLEAR_STAGE stays at 1, and s3 keeps its lock off.
		X("press 0");
		Assert.True(Shown("lock1"));
		Assert.False(Go("s3").transform.Find("lock").gameObject.activeSelf);
	}

	[Fact]
	public void BackClosesPanelsThenQuitsAfterTheAd(){
		// Escape steps back one level at a time: from the unit's info to the roster, and, once
		// Quit has closed the roster, from the lobby to the quit box.
		X("call csLobbyManager MercBtn", "press row 1");
		Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, State);
		X("key escape");
		Assert.False(Shown("charaInfoBox"));
		X("call csLobbyManager Quit");
		Assert.False(Shown("mercBox"));
		// The first quit box also shows the warning box; neverShow keeps it out of later quit
		// boxes.
		X("key escape", "wait 0.2");
		Assert.True(Shown("quitBox"));
		Assert.True(Shown("warningBox"));
		X("press neverShow", "key escape");
		Assert.False(Shown("quitBox"));
		X("key escape", "wait 0.2");
		Assert.True(Shown("quitBox"));
		Assert.False(Shown("warningBox"));
		X("press quitYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SettingsToggleAndSave(){
		// Each toggle saves 1 and changes its sprite; pressing sfx again saves 0 and shows
		// audioOn.
		X("call csLobbyManager SoundBtn", "press sfx", "press music", "press blockDir");
		Assert.Equal("audioOff", Spr("sfx"));
		Assert.Equal("musicOff", Spr("music"));
		Assert.Equal("arrowDown", Spr("blockDir"));
		Assert.Equal(1, Int(csWords.SFX));
		Assert.Equal(1, Int(csWords.MUSIC));
		Assert.Equal(1, Int(csWords.BLOCK_DIR));
		X("press sfx");
		Assert.Equal(0, Int(csWords.SFX));
		Assert.Equal("audioOn", Spr("sfx"));
	}

	[Fact]
	public void CreditsScrollUntilATap(){
		X("call csLobbyManager SoundBtn", "press CreditBtn");
		// The label's y is taken before and after a second of scrolling; a tap then closes the box
		// and returns to the SOUND state.
		Transform lbl = Go("creditBox").transform.Find("Label");
		float y = lbl.localPosition.y;
		X("wait 1");
		Assert.True(lbl.localPosition.y > y);
		X("tap 0.5 0.5");
		Assert.False(Shown("creditBox"));
		Assert.Equal(csLobbyManager.UISTATE.SOUND, State);
	}

	[Fact]
	public void ChapterStageAndDeploy(){
		X("call csLobbyManager ChapterBtn");
		// For a new game the new-chapter and new-stage markers sit under tab0 and under the stage
		// named 0.
		Assert.Equal("tab0", Go("newChapter").transform.parent.name);
		Assert.Equal("0", Go("newStage").transform.parent.name);
		X("press 0");
		Assert.True(Shown("stageBox"));
		Assert.False(Shown("lock0"));
		Assert.True(Shown("lock1"));
		// stage2 is locked (lock1 is shown), so pressing it opens nothing; stage1 opens deploy,
		// hides the chapter box and sets Stage to 0.
		X("press stage2");
		Assert.False(Shown("deployBox"));
		X("press stage1");
		Assert.True(Shown("deployBox"));
		Assert.False(Shown("chapterBox"));
		Assert.Equal(0, csData.Inst.Stage);
		Assert.Equal(csLobbyManager.UISTATE.DEPLOY, State);
	}

	[Fact]
	public void SpecialsFollowClearStageAndTheKing(){
		// A new game cannot enter special 1: Special stays 0 and no deploy box opens.
		X("call csLobbyManager ChapterBtn", "press s1");
		Assert.Equal(0, csData.Inst.Special);
		Assert.False(Shown("deployBox"));
		// CLEAR_STAGE 91 moves the new-stage marker under s1 and opens it, while s2 stays shut.
		Saved(csWords.CLEAR_STAGE, 91, csWords.IS_THERE_KING, 1);
		X("call csLobbyManager ChapterBtn");
		Assert.Equal("s1", Go("newStage").transform.parent.name);
		X("press s2");
		Assert.False(Shown("deployBox"));
		X("press s1");
		Assert.Equal(1, csData.Inst.Special);
		Assert.True(Shown("deployBox"));
		// With the king present, s9 sets Special 9 and the load level is already loaded.
		X("key escape", "press s9");
		Assert.Equal(9, csData.Inst.Special);
		Assert.Contains("load", Engine.LoadedLevels);
	}

	[Fact]
	public void DungeonNeedsTheNetAndKeys(){
		// With the net off, the dungeon chapter shows a toast and does not open.
		X("net off", "call csLobbyManager DungeonChapterBtn");
		Assert.True(Logged("[toast]"));
		Assert.False(Shown("dungeonChapterBox"));
		X("net on", "call csLobbyManager DungeonChapterBtn");
		// Keys are full at 10/10, dungeon 1 is open and dungeon 2 locked, and the reward text
		// names today's class.
		Assert.Equal("10/10", Text("keys"));
		Assert.False(Shown("dlock0"));
		Assert.True(Shown("dlock1"));
		Assert.Contains(csInfo.Inst.GetClassName(csInfo.Inst.TodayOfDungeonID()), Text("rewardText"));
		// With every key held, buyKeys opens no key panel.
		X("press buyKeys");
		Assert.False(Shown("KeyPanel1"));
		X("press dungeon2");
		// The locked dungeon 2 leaves IsDungeon false; dungeon 1 sets it and opens deploy.
		Assert.False(csData.Inst.IsDungeon);
		X("press dungeon1");
		Assert.True(csData.Inst.IsDungeon);
		Assert.True(Shown("deployBox"));
	}

	[Fact]
	public void DungeonKeysRefillAndAreBoughtWithGems(){
		DateTime past = DateTime.Now.AddSeconds(-1000);
		// One key and a saved clock 1000 seconds back: entering the chapter counts 2 keys. Clear
		// progress 4 opens dungeon 5, but 2 keys are too few for it.
		Saved(csWords.DUNGEON_KEY, 1, csWords.DUNGEON_CLEAR_STAGE + csInfo.Inst.TodayOfDungeonID(), 4, "YEAR", past.Year, "MONTH", past.Month, "DAY", past.Day, "HOUR", past.Hour, "MINUTE", past.Minute, "SECOND", past.Second);
		X("call csLobbyManager DungeonChapterBtn");
		Assert.Equal("2/10", Text("keys"));
		X("press dungeon5");
		Assert.Equal("Not enough keys", Text("info"));
		X("press buyKeys");
		// The offer is the 8 keys up to 10; of the 90 gems credited, 10 remain, so the 8 keys cost
		// 80.
		Assert.Equal("x 8", Text("addKeys"));
		CurrencyService.CreditForTest(90);
		X("press addKey", "wait 0.1");
		Assert.Equal(10, Int(csWords.DUNGEON_KEY));
		Assert.Equal(10, csData.Inst.Gem);
		Assert.False(Shown("KeyPanel1"));
	}

	[Fact]
	public void DeploySlotsAndStart(){
		// CLEAR_STAGE 2 opens stage 2 of chapter 0.
		Saved(csWords.CLEAR_STAGE, 2);
		X("call csLobbyManager ChapterBtn", "press 0", "press stage2");
		Assert.Equal("ch_0", Spr("l0"));
		// Pressing a filled slot empties it, and start refuses while any slot is empty.
		X("press l0");
		Assert.Equal("empty", Spr("l0"));
		X("press start");
		Assert.Equal("Deploy a unit in every slot", Text("info"));
		// After these presses slot 1 holds unit 2 and slot 0 holds unit 1 again, and the chara
		// entry's highlight has the red tint.
		X("press chara 1", "press l1");
		Assert.Equal(2, csData.Inst.Locs[1]);
		X("press l0");
		Assert.Equal(1, csData.Inst.Locs[0]);
		Assert.Equal(new Color(.78f, .19f, .19f), Go("chara").GetComponent<csDeployTemplate>().highlightSpr.color);
		// Escape saves the slots, so LOCATION0 holds unit 1.
		X("key escape");
		Assert.Equal(1, Int(csWords.LOCATION + 0));
		// With every slot filled, start sets the scene name to battle and brings up the load
		// level.
		X("call csLobbyManager ChapterBtn", "press 0", "press stage2", "press start", "wait 0.1");
		Assert.Equal("battle", csData.Inst.sceneName);
		Assert.Contains("load", Engine.LoadedLevels);
	}

	[Fact]
	public void DismissedUnitsLeaveTheirSlotEmpty(){
		// Firing unit 1 clears its TRUE_ID and leaves slot 0 at 0, so start does not load.
		X("call csLobbyManager MercBtn", "press row 1", "press fire", "press fireYes");
		Assert.Equal(0, Int(csWords.TRUE_ID + 1));
		X("key escape", "call csLobbyManager ChapterBtn", "press 0", "press stage1");
		Assert.Equal(0, csData.Inst.Locs[0]);
		X("press start");
		Assert.False(Engine.LoadedLevels.Contains("load"));
	}

	[Fact]
	public void RosterListsHiresAndExpands(){
		X("call csLobbyManager MercBtn");
		// Six of ten roster places are used, and a hire with 1000 gold is refused.
		Assert.Equal("6/10", Text("count"));
		X("press hire");
		Assert.Equal("Not enough gold", Text("info"));
		// With 4000 gold a hire costs 3000, leaving 1000, and adds unit 7 at level 1 with 55 HP.
		Saved(csWords.GOLD, 4000);
		X("call csLobbyManager MercBtn", "press hire");
		Assert.Equal(1000, Int(csWords.GOLD));
		Assert.Equal(1, Int(csWords.TRUE_ID + 7));
		Assert.Equal("7/10", Text("count"));
		X("press row 7");
		Assert.Equal("Lv.1", Text("level"));
		Assert.Equal("HP 55", Text("hp"));
		// Stance slides the window to x -1500 within a second.
		X("press stance", "wait 1");
		Assert.Equal(-1500f, Go("window").transform.localPosition.x, 1);
		// Expanding costs 100 of the 150 gems and raises the cap from 10 to 15.
		CurrencyService.CreditForTest(150);
		X("key escape", "press expand", "wait 0.1");
		Assert.Equal(15, Int(csWords.MAX_CHAR));
		Assert.Equal(50, csData.Inst.Gem);
	}

	[Fact]
	public void PromoteLevelsThenTransformsTheClass(){
		Saved(csWords.GOLD, 5000, csWords.MISC_QUANT + 0, 5, csWords.MISC_QUANT + 18, 1);
		// With the rabbit foot on, one promote raises level 1 to 2 and HP from 55 to 77, and uses
		// up misc 18.
		X("call csLobbyManager MercBtn", "press row 1", "call csMercManager SetRabbitFoot true", "press promote");
		Assert.Equal(2, Int(csWords.LEVEL + 1));
		Assert.Equal(77f, Flt(csWords.HP + 1));
		Assert.Equal(0, Int(csWords.MISC_QUANT + 18));
		// Three plain promotes reach level 5; the next one opens the transformer instead, with an
		// empty target sprite.
		X("call csMercManager SetRabbitFoot false", "press promote", "press promote", "press promote");
		Assert.Equal(5, Int(csWords.LEVEL + 1));
		X("press promote");
		Assert.True(Shown("transformerBox"));
		Assert.Equal("empty", Spr("to"));
		// Transforming gives class 10 or 11, restarts at level 1 and marks that class's skill as
		// found.
		X("press transform");
		Assert.Contains(Int(csWords.CLASS + 1), new[] { 10, 11 });
		Assert.Equal(1, Int(csWords.LEVEL + 1));
		Assert.Equal(1, Int(csWords.SKILL_DISCV + Int(csWords.CLASS + 1)));
	}

	// Issue 5: making the king
	[Fact]
	public void KingMakerSpendsTheJewelsAndOpensKingsRoad(){
		object[] kv = { csWords.GOLD, 5000, csWords.LEVEL + 1, 50, csWords.CLASS + 1, 50, csWords.TUTORIAL_COMPLETE, 1 };
		// Adds each jewel, misc 9 to 17, with two of misc 9 so that one is left after the king is
		// made.
		for(int j = 9; j <= 17; j++)
			kv = Append(kv, csWords.MISC_QUANT + j, j == 9 ? 2 : 1);
		Saved(kv);
		// A promote at level 50 in class 50 opens the king maker, whose target sprite is ch_-1.
		X("call csLobbyManager MercBtn", "press row 1", "press promote");
		Assert.Equal(csLobbyManager.UISTATE.KINGMAKER, State);
		Assert.Equal("ch_-1", csMercManager.Inst.KingBox.changeSprs[1].spriteName);
		// Making the king sets class -1 and IS_THERE_KING, spends one of each jewel, shows s9 and
		// returns to the unit view.
		X("press makeKing");
		Assert.Equal(-1, Int(csWords.CLASS + 1));
		Assert.Equal(1, Int(csWords.IS_THERE_KING));
		Assert.Equal(1, Int(csWords.MISC_QUANT + 9));
		Assert.Equal(0, Int(csWords.MISC_QUANT + 17));
		Assert.True(Shown("s9"));
		Assert.False(Shown("kingBox"));
		Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, State);
		Assert.Equal("ch_-1", Spr("icon"));
		Assert.Equal(-1, csMercManager.Inst.CasheMrcTmplt.GetClass());
		// The king can level past 50.
		X("press promote");
		Assert.Equal(51, Int(csWords.LEVEL + 1));
	}

	[Fact]
	public void KingMakerStaysShutWithoutEveryJewel(){
		// Misc 9 is the only jewel held, so promote opens no king box and the class stays 50.
		Saved(csWords.LEVEL + 1, 50, csWords.CLASS + 1, 50, csWords.MISC_QUANT + 9, 1);
		X("call csLobbyManager MercBtn", "press row 1", "press promote");
		Assert.False(Shown("kingBox"));
		Assert.Equal(50, Int(csWords.CLASS + 1));
	}

	// The weapon upgrade's threshold
	[Fact]
	public void WeaponLevelsForGoldUpToItsStarThenTransforms(){
		Saved(csWords.GOLD, 5000, csWords.WEAPON_SPRITE + 1, 3, csWords.WEAPON_LEVEL + 1, 8);
		X("call csLobbyManager MercBtn", "press row 1", "press upgrade");
		// One upgrade to level 9 costs 240 gold and gives ATK 7 and DEF 2, which the label shows.
		Assert.Equal(9, Int(csWords.WEAPON_LEVEL + 1));
		Assert.Equal(5000 - 240, Int(csWords.GOLD));
		Assert.Equal(7f, Flt(csWords.WEAPON_ATK + 1));
		Assert.Equal(2f, Flt(csWords.WEAPON_DEF + 1));
		Assert.Equal("ATK 7", Text("weaponAtk"));
		X("press upgrade");
		Assert.Equal(10, Int(csWords.WEAPON_LEVEL + 1));
		// At level 10 sprite 3 is at its cap: the upgrade keeps the level and opens the
		// transformer from w_3 to w_13.
		X("press upgrade");
		Assert.Equal(10, Int(csWords.WEAPON_LEVEL + 1));
		Assert.True(Shown("transformerBox"));
		Assert.Equal(csLobbyManager.UISTATE.TRANSFORM, State);
		Assert.Equal("w_3", Spr("from"));
		Assert.Equal("w_13", Spr("to"));
		// With no resources the transform is refused, and escape closes the box back to the unit
		// view.
		X("press transform");
		Assert.Equal("Not enough resources", Text("info"));
		X("key escape");
		Assert.False(Shown("transformerBox"));
		Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, State);
	}

	[Fact]
	public void WeaponTransformAddsStarTraitAndReachesTheSkillReroll(){
		// 99 each of misc 0 to 4 and ample gold; sprite 31 at level 40 is at its cap, so upgrade
		// opens the transformer.
		Saved(csWords.GOLD, 99999, csWords.MISC_QUANT + 0, 99, csWords.MISC_QUANT + 1, 99, csWords.MISC_QUANT + 2, 99, csWords.MISC_QUANT + 3, 99, csWords.MISC_QUANT + 4, 99,
			csWords.WEAPON_SPRITE + 1, 31, csWords.WEAPON_LEVEL + 1, 40);
		PlayerPrefs.SetString(csWords.WEAPON_TRAIT + 1, "1/11/21");
		X("call csLobbyManager MercBtn", "press row 1", "press upgrade", "press transform");
		// The transform moves sprite 31 to 41, adds a fourth trait between 31 and 40, and shows
		// star 5.
		Assert.Equal(41, Int(csWords.WEAPON_SPRITE + 1));
		string[] traits = PlayerPrefs.GetString(csWords.WEAPON_TRAIT + 1, "").Split('/');
		Assert.Equal(4, traits.Length);
		Assert.InRange(int.Parse(traits[3]), 31, 40);
		Assert.Equal("5", Text("weaponStar"));
		// The trait string is set by hand before the unit is reopened, where the reroll button
		// named 0 appears.
		PlayerPrefs.SetString(csWords.WEAPON_TRAIT + 1, "1/11/21/40");
		X("key escape", "press row 1");
		Assert.True(Shown("0"));
		// 100 gems pay for one reroll; the new trait stays in 31 to 40 and the balance drops to 0.
		CurrencyService.CreditForTest(100);
		X("press 0", "press resetYes", "wait 0.1");
		Assert.InRange(int.Parse(PlayerPrefs.GetString(csWords.WEAPON_TRAIT + 1, "").Split('/')[3]), 31, 40);
		Assert.Equal(0, csData.Inst.Gem);
	}

	[Fact]
	public void WeaponStopsAtLevel99(){
		// Sprite 95 at level 98: one upgrade reaches 99 and shows max, and a further press changes
		// nothing and opens no transformer.
		Saved(csWords.GOLD, 99999, csWords.WEAPON_SPRITE + 1, 95, csWords.WEAPON_LEVEL + 1, 98);
		X("call csLobbyManager MercBtn", "press row 1", "press upgrade");
		Assert.Equal(99, Int(csWords.WEAPON_LEVEL + 1));
		Assert.Equal("max", Text("weaponCost"));
		X("press upgrade");
		Assert.Equal(99, Int(csWords.WEAPON_LEVEL + 1));
		Assert.False(Shown("transformerBox"));
	}

	// The equipment rules
	[Fact]
	public void ItemBoxListsOwnedItemsWithCounts(){
		// Stock index and item name differ by one: RING_QUANT+3 is listed as ring2, and
		// SCRO_QUANT+0 as scro0 with the scroll sprite.
		Saved(csWords.RING_QUANT + 3, 2, csWords.MISC_QUANT + 18, 1, csWords.SCRO_QUANT + 0, 4);
		X("call csLobbyManager ItemBtn");
		Assert.Equal("ring2", Spr("ring2"));
		Assert.Equal("2", Go("ring2").GetComponentInChildren<UILabel>().text);
		Assert.True(Shown("misc18"));
		Assert.Equal("scroll", Spr("scro0"));
		Assert.False(Shown("neck0"));
		// Pressing an item in the plain item box changes no count.
		X("press ring2");
		Assert.Equal(2, Int(csWords.RING_QUANT + 3));
		X("key escape");
		Assert.False(Shown("itemBox"));
		Assert.Equal(csLobbyManager.UISTATE.LOBBY, State);
	}

	[Fact]
	public void EquippingShowsOnTheRosterAndReturnsTheReplacedItem(){
		Saved(csWords.RING_QUANT + 3, 1, csWords.RING_QUANT + 5, 2, csWords.NECK_QUANT + 2, 1, csWords.POTI_QUANT + 1, 1, csWords.MEDA_QUANT + 1, 1);
		X("call csLobbyManager MercBtn", "press row 1", "press equip");
		Assert.Equal(csLobbyManager.UISTATE.EQUIP, State);
		// Picking ring2 equips ring id 3, takes it from stock, closes the box and shows it on the
		// unit.
		X("press ring2");
		Assert.Equal(3, Int(csWords.RING + 1));
		Assert.Equal(0, Int(csWords.RING_QUANT + 3));
		Assert.False(Shown("itemBox"));
		Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, State);
		Assert.Equal("ring2", csMercManager.Inst.accesorySprs[0].spriteName);
		// Equipping ring4 twice fills both ring slots with id 5 and returns ring 3 to stock;
		// neck1, poti0 and meda0 follow.
		X("press equip", "press ring4", "press equip", "press ring4", "press equip", "press neck1", "press equip", "press poti0", "press equip", "press meda0");
		Assert.Equal(5, Int(csWords.RING2 + 1));
		Assert.Equal(5, Int(csWords.RING + 1));
		Assert.Equal(1, Int(csWords.RING_QUANT + 3));
		Assert.Equal(0, Int(csWords.RING_QUANT + 5));
		float[] shown = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
		float[] own = csMercManager.Inst.CasheMrcTmplt.GetTrueStats();
		// The unit's own stats stay 55, 10, 3, 5, 5, 1, while the shown ones add the gear (ATK 10
		// becomes 20, also on the roster row); the saved ATK stays 10.
		Assert.Equal(new float[] { 55, 10, 3, 5, 5, 1 }, own);
		Assert.Equal(new float[] { 65, 20, 5, 6, 5, 1 }, shown);
		Assert.Equal("ATK 20", Text("atk"));
		Assert.Contains("ATK 20", Go("row").transform.Find("stats").GetComponent<UILabel>().text);
		Assert.Equal(10f, Flt(csWords.ATK + 1));
		// Equipping ring2 again puts ring 3 back in the slot, takes it from stock and returns one
		// ring 5.
		X("press equip", "press ring2");
		Assert.Equal(3, Int(csWords.RING + 1));
		Assert.Equal(0, Int(csWords.RING_QUANT + 3));
		Assert.Equal(1, Int(csWords.RING_QUANT + 5));
	}

	[Fact]
	public void FiringReturnsTheGear(){
		// Unit 2 wears ring 4, necklace 6 and medal 1, and ring 4's stock starts at 0.
		Saved(csWords.RING + 2, 4, csWords.NECKLACE + 2, 6, csWords.MEDAL + 2, 1, csWords.RING_QUANT + 4, 0);
		X("call csLobbyManager MercBtn", "press row 2");
		Assert.Equal("ATK 14", Text("atk"));
		// Firing returns each item to stock and leaves 5 of the 10 roster places used.
		X("press fire", "press fireYes");
		Assert.Equal(1, Int(csWords.RING_QUANT + 4));
		Assert.Equal(1, Int(csWords.NECK_QUANT + 6));
		Assert.Equal(1, Int(csWords.MEDA_QUANT + 1));
		Assert.Equal("5/10", Text("count"));
	}

	[Fact]
	public void SkillBoxShowsDiscoveredSkills(){
		// Skills 10 and 23 are found, so both are listed, 11 is not, and the count reads 2/77.
		Saved(csWords.SKILL_DISCV + 10, 1, csWords.SKILL_DISCV + 23, 1);
		X("call csLobbyManager SkillBtn");
		Assert.True(Shown("skill10"));
		Assert.True(Shown("skill23"));
		Assert.False(Shown("skill11"));
		Assert.Equal("2/77", Go("skillBox").transform.Find("count").GetComponent<UILabel>().text);
		X("key escape");
		Assert.False(Shown("skillBox"));
	}

	[Fact]
	public void StatisticsShowTheSavedTotals(){
		// CLEAR_STAGE 45 shows as stage 4-5; pressing stat a second time closes the box.
		Saved(csWords.KILL, 120, csWords.DEATH, 7, csWords.TOTAL_TAP, 300, csWords.SUCCESS_TAP, 250, csWords.HIGHEST, 42, csWords.CLEAR_STAGE, 45);
		X("press stat");
		Assert.Equal("120", Text("kill"));
		Assert.Equal("7", Text("death"));
		Assert.Equal("300", Text("tap"));
		Assert.Equal("250", Text("success"));
		Assert.Equal("42", Text("highest"));
		Assert.Equal("4-5", Text("stage"));
		X("press stat");
		Assert.False(Shown("statBox"));
	}

	[Fact]
	public void SellswordBoxShowsTheClassesMet(){
		// One class has been met, 11: the box shows its icon, its name from csInfo and 1/77.
		Saved(csWords.CLASS_DISCV + 11, 1);
		X("press sellsword");
		Assert.Equal("ch_11", Spr("class11"));
		Assert.Equal(csInfo.Inst.GetClassName(11), Go("class11").GetComponentInChildren<UILabel>().text);
		Assert.Equal("1/77", Go("sellswordBox").transform.Find("count").GetComponent<UILabel>().text);
		X("key escape");
		Assert.False(Shown("sellswordBox"));
	}

	[Fact]
	public void GemsAreUnpaidAndAdsNeverReady(){
		// pay0 and pay5 show the prices; pressing 0 logs the purchase, but without an approval the
		// banner flag stays 0.
		X("press redgem");
		Assert.Equal("₩1000", Text("pay0"));
		Assert.Equal("₩50000", Text("pay5"));
		X("press 0");
		Assert.True(Logged("[billing] purchase p1000"));
		Assert.Equal(0, Int(csWords.AD_BANNER_REMOVED));
		// The reward ad is refused with the not-ready toast until the test makes it ready; it then
		// gives one misc 18 and shows +1.
		X("press offerWall", "press rewardAd");
		Assert.True(Logged("[currency]"));
		Assert.True(Logged("[toast] " + csInfo.Inst.GetReadyToAD()));
		AdNetwork.MakeRewardedReadyForTest();
		X("press rewardAd");
		Assert.Equal(1, Int(csWords.MISC_QUANT + 18));
		Assert.Equal("+1", Text("award"));
		Assert.Equal("itm_150", Spr("awardIcon"));
		X("key escape");
		Assert.False(Shown("redgemBox"));
		// DisplayAward shows any amount given and hides the award within 4 seconds.
		X("call csLobbyManager DisplayAward 30");
		Assert.Equal("+30", Text("award"));
		X("wait 4");
		Assert.False(Shown("award"));
	}

	[Fact]
	public void GameServiceSignsInSubmitsAndCatchesUpOnce(){
		// A best combo of 60 is submitted as a score and unlocks the combo-50 achievement, and the
		// sign-in flag is saved as 1.
		Saved(csWords.HIGHEST, 60, csWords.TUTORIAL_COMPLETE, 1);
		X("wait 2");
		Assert.True(Logged("[gameservice] score 60 submitted"));
		Assert.True(Logged("achievement unlocked: ach_combo_50"));
		Assert.Equal(1, Int("GOOGLEPLAY"));
		X("call csLobbyManager Acheivement", "call csLobbyManager Leaderboard");
		Assert.True(Logged("achievements shown: 1 unlocked"));
		Assert.True(Logged("[gameservice] leaderboard"));
		// After a reboot the unlock entry does not appear again.
		Game.Boot(save, null);
		X("wait 2");
		Assert.False(Logged("achievement unlocked"));
	}

	[Fact]
	public void LinksOpenTheirPages(){
		// Each link press logs its page, and the store link carries csInfo's package name.
		X("call csLobbyManager SoundBtn", "press Homepage", "press GooglePlayStore", "press TormeVexTwitter");
		Assert.True(Logged("[url] http://studio-site.example/game"));
		Assert.True(Logged("[url] https://play.google.com/store/apps/details?id=" + csInfo.Inst.PKGName));
		Assert.True(Logged("[url] https://twitter.com/examplepublisher"));
	}

	[Fact]
	public void LabelsAreLocalizedAndMessagesFade(){
		Assert.Equal("Back", Go("ButtonPanel-1").transform.Find("back").Find("Label").GetComponent<UILabel>().text);
		// SetInfoLabel takes a key name, and the message fades out within 2.5 seconds.
		X("call csLobbyManager SetInfoLabel INFO_GOLD");
		Assert.Equal("Not enough gold", Text("info"));
		X("wait 2.5");
		Assert.False(Shown("info"));
		// The language is shared engine state, so the finally block puts it back even when an
		// assertion fails.
		SystemLanguage was = Engine.Language;
		Engine.Language = SystemLanguage.Korean;
		try {
			Game.Boot(save, null);
			// A Korean boot localizes both the back label and the hire price.
			Assert.Equal("뒤로", Go("ButtonPanel-1").transform.Find("back").Find("Label").GetComponent<UILabel>().text);
			X("call csLobbyManager MercBtn");
			Assert.Contains("골드", Text("hirePrice"));
		} finally {
			Engine.Language = was;
		}
	}

	[Fact]
	public void PackageCheckFlagsAForeignPackage(){
		Assert.True(csGajja.isGajja);
	}

	/// <summary>
	/// Builds a new array two entries longer with k and v appended, leaving a unchanged.
	/// </summary>
	static object[] Append(object[] a, string k, int v){
		object[] b = new object[a.Length + 2];
		a.CopyTo(b, 0);
		b[a.Length] = k;
		b[a.Length + 1] = v;
		return b;
	}
}
