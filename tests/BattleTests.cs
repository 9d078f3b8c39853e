using System;
using System.IO;
using UnityEngine;
using Xunit;

// The other levels and the battles played from the start, and the battle rules: damage and death,
// CLEAR_STAGE, a wave of six walking in, the chest rolls.
public class BattleTests : IDisposable {
	/// <summary>
	/// A fresh file name for each test instance, so no test reads another's save; Dispose deletes
	/// it.
	/// </summary>
	readonly string save = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N") + ".txt");

	public BattleTests(){
		Game.Boot(save, null);
	}

	public void Dispose(){
		// A test that pauses can leave the time scale changed, and the engine state is static, so
		// it is restored here before the next test.
		Time.timeScale = 1;
		Engine.Reset();
		File.Delete(save);
	}

	// Writes saved values (int or float), then starts again from the lobby as a saved game.
	void Saved(params object[] kv){
		// kv alternates keys and values: even indexes hold keys, odd ones values. A boxed float
		// goes to SetFloat and anything else is cast to int, so a value of another type, such as a
		// double literal, throws InvalidCastException.
		for(int i = 0; i < kv.Length; i += 2){
			if(kv[i + 1] is float)
				PlayerPrefs.SetFloat((string)kv[i], (float)kv[i + 1]);
			else
				PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
		}
		// The values are written before the boot so that the boot reads them as the saved game.
		Game.Boot(save, null);
		// Seeding after the boot makes the draws taken through UnityEngine.Random from here on
		// repeat between runs.
		UnityEngine.Random.InitState(7);
	}

	// The story and the tutorial already seen; with strong, every hit of the party kills.
	void Veteran(bool strong, params object[] kv){
		// There are four slots for EVENT and TUTORIAL_COMPLETE, plus twelve when strong for six
		// ATK pairs, and kv follows them. Example: Veteran(true, CLEAR_STAGE, 7) makes 18 slots,
		// with ATK1 to ATK6 at indexes 4 to 15 and CLEAR_STAGE at 16.
		object[] all = new object[kv.Length + (strong ? 16 : 4)];
		all[0] = csWords.EVENT; all[1] = 1;
		all[2] = csWords.TUTORIAL_COMPLETE; all[3] = 1;
		// id 1 fills indexes 4 and 5, and id 6 fills 14 and 15. Because 100000f is a float, Saved
		// stores it with SetFloat.
		for(int id = 1; strong && id <= 6; id++){
			all[2 + id * 2] = csWords.ATK + id;
			all[3 + id * 2] = 100000f;
		}
		// The caller's pairs go last and Saved writes them in order, so a repeated key takes the
		// caller's value: ChestRollsReachEveryBand passes EVENT 2, which overwrites the 1 written
		// first.
		kv.CopyTo(all, all.Length - kv.Length);
		Saved(all);
	}

	static void X(params string[] lines){
		foreach(string l in lines)
			Game.Exec(l);
	}

	/// <summary>
	/// Checks done between 0.1-second waits until about max seconds have passed. The final
	/// Assert.True makes a timeout fail the test instead of letting it carry on.
	/// </summary>
	static void Until(Func<bool> done, float max = 20){
		for(float t = 0; t < max && !done(); t += 0.1f)
			X("wait 0.1");
		Assert.True(done());
	}

	static csBattleStat Stat { get { return csBattleStat.Inst; } }
	/// <summary>
	/// Stat is tested first, so gState is not read while there is no battle instance.
	/// </summary>
	static bool Fighting(){ return Stat && Stat.gState == csBattleStat.GAME_STATE.FIGHT; }
	static bool Over(){ return Stat && Stat.gState == csBattleStat.GAME_STATE.OVER; }
	/// <summary>
	/// Several levels can be listed at once (the event level also lists map0), and the tests treat
	/// the first entry as the level in play.
	/// </summary>
	static string Level { get { return Engine.LoadedLevels[0]; } }
	static int Int(string key){ return PlayerPrefs.GetInt(key, 0); }
	/// <summary>
	/// A substring match over the whole event log, so any earlier matching entry counts.
	/// </summary>
	static bool Logged(string part){ return Engine.Events.Exists(e => e.Contains(part)); }
	static string Text(string path){ return Go(path).GetComponent<UILabel>().text; }

	// An active object by its path ("resultBox/treasure0"), the first of that name at each step.
	static GameObject Go(string path){
		// The first name goes to GameObject.Find. Each later name takes the first active child
		// with that name, in child order, and a step that finds none makes the result null and
		// ends the walk. Example: ObjectPool/Enemy/HUDText is the first active HUDText under the
		// first active Enemy under ObjectPool.
		string[] names = path.Split('/');
		GameObject go = GameObject.Find(names[0]);
		for(int i = 1; i < names.Length && go != null; i++){
			GameObject next = null;
			foreach(Transform c in go.transform)
				if(next == null && c.name == names[i] && c.gameObject.activeInHierarchy)
					next = c.gameObject;
			go = next;
		}
		return go;
	}

	static void Tap(csPanel[] queue, bool right = true){
		// The tap's side comes from the front panel. With right true, a LEFT panel gets the tap at
		// x 0.25 and any other panel gets it at 0.75; right false swaps the two.
		bool left = queue[0].blockLoc == csPanel.BLOCKLOC.LEFT;
		X(left == right ? "tap 0.25 0.3" : "tap 0.75 0.3");
	}

	// Answers the front panel rightly whenever the fight is on, until the battle is over or stop.
	static void Fight(Func<csPanel[]> queue, Func<bool> stop = null){
		// Capped at 3000 rounds. It returns without failing when the cap is reached, the battle is
		// over or stop holds, so callers assert the outcome afterwards. queue is called again on
		// every tap, so the current front panel is read.
		for(int i = 0; i < 3000 && !Over() && (stop == null || !stop()); i++){
			if(Fighting())
				Tap(queue());
			else
				X("wait 0.1");
		}
	}

	/// <summary>
	/// Each returns its manager's live panel array. They are passed to Fight as Func so the array
	/// is read fresh on every tap.
	/// </summary>
	static csPanel[] Normal(){ return csBattleManager.Inst.panelScs; }
	static csPanel[] Special(){ return csSpecial.Inst.panelScs; }

	static void NormalStage(int chapter, int stage){
		// The same order the lobby uses: the chapter, then the stage, then the deploy box's start
		// button.
		X("call csLobbyManager SelectStage " + chapter, "call csLobbyManager SelectStage2 " + stage, "call csDeployBoxManager StartBtn");
	}

	static void SpecialStage(int n){
		// The argument is the button's object name, s followed by the number, as the lobby names
		// s1 to s9.
		X("call csLobbyManager SpecialBtn s" + n, "call csDeployBoxManager StartBtn");
	}

	[Fact]
	public void LoadShowsATipThenTheLevel(){
		// EVENT and TUTORIAL_COMPLETE are both set, so no meeting is played before the battle.
		Veteran(false);
		NormalStage(0, 1);
		// The load level shows a tip first; 1.2 seconds later the battle level has replaced it.
		Assert.Equal("load", Level);
		Assert.NotEqual("", Text("HintLabel"));
		X("wait 1.2");
		Assert.Equal("battle", Level);
	}

	[Fact]
	public void EventPlaysTheChaptersMeetingThenTheBattle(){
		// EVENT is left at 0, so chapter 0's meeting plays before the battle.
		Saved(csWords.TUTORIAL_COMPLETE, 1);
		NormalStage(0, 1);
		Assert.Equal("event", Level);
		// The meeting loads its map alongside the event level, so map0 is in the list without
		// being first.
		Assert.Contains("map0", Engine.LoadedLevels);
		Assert.Equal("1003_ani", GameObject.Find("Enemy1").GetComponent<tk2dSpriteAnimator>().ClipName);
		X("wait 3");
		Assert.Equal("icon_blush", GameObject.Find("emotion").GetComponent<tk2dSprite>().SpriteName);
		X("wait 5");
		// About 8 seconds in, the meeting has saved EVENT 1, and 1.5 seconds later the battle is
		// up.
		Assert.Equal(1, Int(csWords.EVENT));
		X("wait 1.5");
		Assert.Equal("battle", Level);
	}

	[Fact]
	public void SpecialEventSavesItselfThenTheSpecialBattle(){
		// CLEAR_STAGE 91 opens special 1, as the lobby tests show, and SPECIAL_EVENT is left at 0
		// so the special's event plays.
		Veteran(false, csWords.CLEAR_STAGE, 91);
		SpecialStage(1);
		X("wait 0.1");
		// A tenth of a second in, the event has saved its own number, before the special level
		// loads.
		Assert.Equal(1, Int(csWords.SPECIAL_EVENT));
		Assert.Contains("[level] specialevent", Engine.Events);
		X("wait 1.2");
		Assert.Equal("special", Level);
		Assert.Equal("3001_ani", Go("ObjectPool/Boss").GetComponent<tk2dSpriteAnimator>().ClipName);
	}

	// Special 6: three falls of the boss, each return stronger; then the first win's way out.
	void WinSpecial6(){
		// SPECIAL_CLEAR 5 opens special 6 and SPECIAL_EVENT 6 marks its event as seen. With
		// strong, every party hit kills, so Fight can get through all three falls.
		Veteran(true, csWords.CLEAR_STAGE, 331, csWords.SPECIAL_CLEAR, 5, csWords.SPECIAL_EVENT, 6);
		SpecialStage(6);
		X("wait 1.2");
		Assert.Equal("special", Level);
		Fight(Special);
		Assert.Equal("Victory", Stat.victoryLbl.text);
		// Winning raises SPECIAL_CLEAR to the stage's own number.
		Assert.Equal(6, Int(csWords.SPECIAL_CLEAR));
	}

	[Fact]
	public void InviteSavesTheQueenAndReturnsToTheLobby(){
		WinSpecial6();
		// After the first win of special 6, BackBtn leads to the invite level instead of the
		// lobby.
		X("wait 2", "press BackBtn");
		Assert.Equal("invite", Level);
		Assert.Equal(1, Int(csWords.SAVE_QUEEN));
		Assert.Equal(1, Int(csWords.ENDING));
		Transform cam = GameObject.Find("Main Camera").transform;
		Transform queen = GameObject.Find("Queen").transform;
		// The camera's x is taken before the wait, so the later comparison shows that it moved
		// right.
		float camX = cam.position.x;
		// The queen starts turned 180 degrees on y and faces 0 after 2.5 seconds.
		Assert.Equal(180f, queen.localEulerAngles.y);
		X("wait 2.5");
		Assert.True(cam.position.x > camX);
		Assert.Equal(0f, queen.localEulerAngles.y);
		X("wait 2");
		Assert.Equal("setting", Level);
		// Back in the lobby level, the special selection is cleared to 0.
		Assert.Equal(0, csData.Inst.Special);
	}

	[Fact]
	public void NormalStageWonPaysOutAndOpensTheNextStage(){
		Veteran(false);
		NormalStage(0, 1);
		// Allows up to 5 seconds for the load and the walk-in before the party of six is counted.
		Until(Fighting, 5);
		Assert.Equal(6, Stat.NumOfPlayer);
		Fight(Normal);
		Assert.Equal("Victory", Stat.victoryLbl.text);
		// Wave reads 3 after the stage's three waves of six are cleared, which matches the 18
		// kills below.
		Assert.Equal(3, csBattleManager.Inst.Wave);
		Assert.True(Logged("[sound] victory"));
		Assert.Equal(2, Int(csWords.CLEAR_STAGE));
		Assert.Equal(18, Int(csWords.KILL));
		// 5 gold per kill: 18 kills pay 90, and the save holds at least the new game's 1000 plus
		// those 90, with csData's copy matching.
		Assert.Equal(18 * 5, (int)Stat.gold);
		Assert.True(Int(csWords.GOLD) >= 1000 + 18 * 5);
		Assert.Equal(Int(csWords.GOLD), csData.Inst.Gold);
		// Correct taps made during the fight are counted in SUCCESS_TAP.
		Assert.True(Int(csWords.SUCCESS_TAP) > 0);
		X("wait 2");
		// The result box appears two seconds after the win, and NextBtn then returns to the lobby
		// level.
		Assert.NotNull(GameObject.Find("resultBox"));
		X("press NextBtn", "wait 1.2");
		Assert.Equal("setting", Level);
	}

	// The loss rule: the party's last fall ends the fight
	[Fact]
	public void NormalStageLostWhenThePartyFalls(){
		Veteran(false);
		NormalStage(0, 1);
		Until(Fighting, 5);
		// This tap answers no panel, so Turn stays 0 and the enemies keep attacking until the
		// party is gone.
		X("tap 0.5 0.9");
		Assert.Equal(0, Stat.Turn);
		Until(Over, 30);
		Assert.Equal("Loss", Stat.victoryLbl.text);
		Assert.True(Logged("[sound] loss"));
		// All six falls count in DEATH, and CLEAR_STAGE stays at the new game's 1.
		Assert.Equal(6, Int(csWords.DEATH));
		Assert.Equal(1, Int(csWords.CLEAR_STAGE));
		// Slots 0 to 5 hold the party and are emptied as its units fall; the enemies use slots 6
		// to 11.
		for(int i = 0; i < 6; i++)
			Assert.Null(csGrid.Inst.GridUnits[i]);
		X("wait 2");
		// A loss offers no NextBtn; HomeBtn is the way back.
		Assert.Null(GameObject.Find("NextBtn"));
		X("press HomeBtn", "wait 1.2");
		Assert.Equal("setting", Level);
	}

	// Damage is ATK less DEF; a kill counts, pays the enemy's gold and pops a coin; the wave's
	// last enemy sends the party on to the next wave.
	[Fact]
	public void DamageKillsGoldAndTheWavesEnd(){
		// RING+2 and POTION+2 equip unit 2 in the save; the rest of the party is unequipped.
		Veteran(false, csWords.RING + 2, 3, csWords.POTION + 2, 2);
		NormalStage(0, 1);
		Until(Fighting, 5);
		csUnit hero = csGrid.Inst.GridUnits[0];
		csUnit foe = csGrid.Inst.GridUnits[6];
		// Worked damage: ATK 15 against the first enemy's 30 HP leaves 16, so its DEF is 1. The
		// second hit leaves 2 and the third kills.
		Assert.Equal(15, hero.GetStatSc().ATK);
		hero.Attack(6);
		Assert.Equal(30 - 14, foe.GetStatSc().HP);
		// The HP text mesh under the enemy is updated at the moment of the hit.
		Assert.Equal("16", foe.transform.Find("HP").GetComponent<tk2dTextMesh>().text);
		X("wait 0.1");
		// A damage number appears under the pooled enemy one tick later.
		Assert.NotNull(Go("ObjectPool/Enemy/HUDText"));
		hero.Attack(6);
		hero.Attack(6);
		// A kill empties the grid slot and deactivates the unit, counts one kill, adds the enemy's
		// 5 gold to the total and its label, and brings out a coin from the pool.
		Assert.Null(csGrid.Inst.GridUnits[6]);
		Assert.False(foe.gameObject.activeSelf);
		Assert.Equal(1, Stat.Kill);
		Assert.Equal(5, (int)Stat.gold);
		Assert.Equal("5", Stat.goldLabel.text);
		Assert.NotNull(Go("ObjectPool/Coin"));
		// Unit 2's ring and potion count as the roster shows them.
		csUnit ringed = csGrid.Inst.GridUnits[1];
		// 55 base HP plus 2 times 10, the same total the roster shows for unit 2's gear.
		Assert.Equal(55 + 2 * 10, ringed.GetStatSc().HP);
		ringed.Attack(7);
		// The equipped unit deals 17 to a 30-HP enemy.
		Assert.Equal(30 - 17, csGrid.Inst.GridUnits[7].GetStatSc().HP);
		// Hits each of slots 7 to 11 until its unit is gone; the loop ends because the slot is
		// emptied on death, as slot 6 showed.
		for(int i = 7; i < 12; i++)
			while(csGrid.Inst.GridUnits[i])
				hero.Attack(i);
		// Killing the wave's last enemy switches the state to MOVE at once; the next wave number
		// and six new enemies follow within 0.1 seconds.
		Assert.Equal(csBattleStat.GAME_STATE.MOVE, Stat.gState);
		X("wait 0.1");
		Assert.Equal(1, csBattleManager.Inst.Wave);
		Assert.Equal(6, Stat.NumOfEnemy);
		Until(Fighting, 5);
		csGrid.Inst.GridUnits[6].Attack(0);
		// The enemy in slot 6 hits the hero: 6 ATK less the hero's 4 DEF takes 2 from 55.
		Assert.Equal(55 - (6 - 4), hero.GetStatSc().HP);
	}

	// CLEAR_STAGE: tens the chapter, units the stages open; only the newest stage's win opens one
	[Fact]
	public void ClearStageOpensTheNextChapterAfterTheSeventhStage(){
		// CLEAR_STAGE 7 is chapter 0 with seven stages open.
		Veteran(true, csWords.CLEAR_STAGE, 7);
		NormalStage(0, 3);
		// Stage 3 is not the newest stage, so winning it leaves the value at 7.
		Fight(Normal);
		Assert.Equal("Victory", Stat.victoryLbl.text);
		Assert.Equal(7, Int(csWords.CLEAR_STAGE));
		X("wait 2", "press NextBtn", "wait 1.2");
		NormalStage(0, 7);
		Fight(Normal);
		// Winning stage 7, the newest, moves the value to 11: chapter 1 with one stage open.
		Assert.Equal(11, Int(csWords.CLEAR_STAGE));
	}

	// The chest's loot roll is its own draw, so every band of the table comes up (scrolls too).
	[Fact]
	public void ChestRollsReachEveryBand(){
		Veteran(true, csWords.CLEAR_STAGE, 11, csWords.EVENT, 2);
		NormalStage(1, 1);
		Until(Fighting, 5);
		// A manager on its own object, given 400 sprite and label slots to match the 400
		// CreateTreasure(1) calls below.
		csTreasureManager chests = new GameObject("chests").AddComponent<csTreasureManager>();
		chests.treasureSprs = new UISprite[400];
		chests.treasureLbls = new UILabel[400];
		for(int i = 0; i < 400; i++){
			chests.treasureSprs[i] = new GameObject("s").AddComponent<UISprite>();
			chests.treasureLbls[i] = new GameObject("l").AddComponent<UILabel>();
		}
		for(int i = 0; i < 400; i++)
			chests.CreateTreasure(1);
		int gold = csData.Inst.Gold;
		// TreasureResult pays the rolled chests into the save, as item counts and as gold.
		chests.TreasureResult();
		int scrolls = 0, rings = 0, necks = 0, potis = 0, runes = 0;
		// Adds up the saved counts for indexes 0 to 24 of each kind; MISC_QUANT is read only for 0
		// to 8, so later misc items are not counted as runes.
		for(int i = 0; i <= 24; i++){
			scrolls += Int(csWords.SCRO_QUANT + i);
			rings += Int(csWords.RING_QUANT + i);
			necks += Int(csWords.NECK_QUANT + i);
			potis += Int(csWords.POTI_QUANT + i);
			runes += i < 9 ? Int(csWords.MISC_QUANT + i) : 0;
		}
		// 400 rolls under seed 7 must reach all five bands at least once.
		Assert.True(scrolls > 0 && rings > 0 && necks > 0 && potis > 0 && runes > 0);
		Assert.True(Int(csWords.GOLD) > gold);
	}

	[Fact]
	public void TutorialFreezesTheBattleUntilContinue(){
		// EVENT 1 without TUTORIAL_COMPLETE skips the meeting but runs the battle tutorial.
		Saved(csWords.EVENT, 1);
		NormalStage(0, 1);
		X("wait 1.2");
		Assert.Equal(csBattleStat.GAME_STATE.TUTORIAL, Stat.gState);
		Assert.Equal("Read this information to help you defeat the monster king!", Text("BattleTutorial/text"));
		// The enemy's position is taken now and again after 3 seconds; equal values show that the
		// battle stands still during the tutorial.
		Vector3 at = Go("ObjectPool/Enemy").transform.position;
		X("wait 3");
		Assert.Equal(at, Go("ObjectPool/Enemy").transform.position);
		X("press Continue");
		// Continue saves the tutorial as done and removes its box, and the fight then starts.
		Assert.Equal(1, Int(csWords.TUTORIAL_COMPLETE));
		Assert.Null(GameObject.Find("BattleTutorial"));
		Until(Fighting, 5);
		// Booting again and replaying stage 1 shows that the saved flag keeps the tutorial from
		// coming back.
		Game.Boot(save, null);
		NormalStage(0, 1);
		X("wait 1.2");
		Assert.Null(GameObject.Find("BattleTutorial"));
	}

	// Special 5's boss falls, comes back with three times the HP, falls again
	[Fact]
	public void Special5BossReturnsStronger(){
		Veteran(true, csWords.CLEAR_STAGE, 331, csWords.SPECIAL_CLEAR, 4, csWords.SPECIAL_EVENT, 5);
		SpecialStage(5);
		X("wait 1.2");
		// The boss sits in grid slot 8 and shows 15000 HP on its text mesh.
		csUnit boss = csGrid.Inst.GridUnits[8];
		Assert.Equal("15000", boss.transform.Find("HP").GetComponent<tk2dTextMesh>().text);
		// Fights until the first kill, which is the boss's first fall, then waits for the fight to
		// resume.
		Fight(Special, () => Stat.Kill == 1);
		Until(Fighting, 5);
		// The same unit object returns in slot 8 with three times the HP, and the wave label reads
		// 2.
		Assert.Same(boss, csGrid.Inst.GridUnits[8]);
		Assert.Equal(45000, boss.GetStatSc().HP);
		Assert.Equal("2", Text("wave"));
		Fight(Special);
		Assert.Equal("Victory", Stat.victoryLbl.text);
		Assert.Equal(5, Int(csWords.SPECIAL_CLEAR));
		// 2500 gold for the first fall and three times that for the second: 2500 + 7500 = 10000,
		// so the save holds at least the starting 1000 plus 10000.
		Assert.Equal(2500 + 2500 * 3, (int)Stat.gold);
		Assert.True(Int(csWords.GOLD) >= 1000 + 10000);
	}

	// Endless waves of six walk in and keep coming until the party falls
	[Fact]
	public void EndlessWavesUntilThePartyFalls(){
		// ENDING 1 opens special 8; the lobby tests show s8 appearing with it.
		Veteran(true, csWords.ENDING, 1);
		SpecialStage(8);
		X("wait 1.2");
		Assert.Equal("special", Level);
		// The first pooled enemy starts to the right of its grid point and is not yet in the grid
		// while it walks in.
		csUnit first = Go("ObjectPool/Enemy").GetComponent<csUnit>();
		Assert.True(first.transform.position.x > csGrid.Inst.GridVecs[first.loc].x);
		Assert.Null(csGrid.Inst.GridUnits[first.loc]);
		Until(Fighting, 5);
		for(int i = 6; i < 12; i++)
			Assert.NotNull(csGrid.Inst.GridUnits[i]);
		// Once the fight is on, all six enemy slots are filled, the first enemy stands on its grid
		// point, and six panels wait in PanelHolder.
		Assert.Equal(csGrid.Inst.GridVecs[first.loc], first.transform.position);
		Assert.Equal(6, GameObject.Find("PanelHolder").transform.childCount);
		// Reaching wave label 3 takes two waves of six, which is 12 kills.
		Fight(Special, () => Text("wave") == "3");
		Assert.Equal(12, Stat.Kill);
		// With no more taps the party falls, and the gold earned is kept in csData and in the
		// save.
		Until(Over, 60);
		Assert.Equal("Loss", Stat.victoryLbl.text);
		Assert.Equal(6, Stat.Death);
		Assert.True(csData.Inst.Gold > 1000);
		Assert.Equal(csData.Inst.Gold, Int(csWords.GOLD));
	}

	// The king's road fields the king alone, and the fall pays its loot
	[Fact]
	public void KingsRoadFieldsTheKingAloneAndPaysLoot(){
		// Unit 1 is already king (class -1) and IS_THERE_KING is set; the king's road is entered
		// from the deploy box.
		Veteran(false, csWords.CLASS + 1, -1, csWords.IS_THERE_KING, 1);
		X("call csDeployBoxManager KingsLoad", "wait 1.2");
		Assert.Equal("special", Level);
		Assert.Equal(1, Stat.NumOfPlayer);
		// The king is fielded alone, in slot 4, playing the -1 class clip.
		Assert.Equal("-1_ani", csGrid.Inst.GridUnits[4].TkAnim.ClipName);
		// Without taps the king falls within 60 seconds, and the result box still shows a loot
		// sprite in treasure0.
		Until(Over, 60);
		Assert.Equal("Loss", Stat.victoryLbl.text);
		X("wait 2");
		Assert.NotEqual("", Go("resultBox/treasure0").GetComponent<UISprite>().spriteName);
	}

	// A dungeon stage: six waves, a key spent, the hero's clear progress
	[Fact]
	public void DungeonStageClearsSixWaves(){
		Veteran(true);
		X("call csLobbyManager DungeonChapterBtn", "call csLobbyManager SelectDungeon 1", "call csDeployBoxManager StartBtn", "wait 1.2");
		Assert.Equal("special", Level);
		// Starting spends one of the new game's 10 keys.
		Assert.Equal(9, Int(csWords.DUNGEON_KEY));
		// The label counts cleared waves out of six: 0/6 at the start and 6/6 at the win, after 36
		// kills for six waves of six.
		Assert.Equal("0/6", Text("wave"));
		Fight(Special);
		Assert.Equal("6/6", Text("wave"));
		Assert.Equal("Victory", Stat.victoryLbl.text);
		Assert.Equal(36, Stat.Kill);
		// Clear progress is saved for each dungeon id, here under today's id from csInfo.
		Assert.Equal(1, Int(csWords.DUNGEON_CLEAR_STAGE + csInfo.Inst.TodayOfDungeonID()));
	}

	// The dungeon boss, then the reward offer
	[Fact]
	public void DungeonBossWinOffersTheReward(){
		Veteran(true);
		X("call csLobbyManager DungeonChapterBtn", "call csLobbyManager SelectDungeon 7", "call csDeployBoxManager StartBtn", "wait 1.2");
		// Dungeon 7 leaves 6 of the 10 keys, and its boss in slot 8 has 18000 times 5 HP.
		Assert.Equal(6, Int(csWords.DUNGEON_KEY));
		Assert.Equal(18000 * 5, csGrid.Inst.GridUnits[8].GetStatSc().HP);
		// 10 gems are credited and a 25-gem reward video is queued before the fight; after the win
		// the video is watched and the balance ends at 35.
		CurrencyService.CreditForTest(10);
		CurrencyService.ProvideRewardVideoForTest(25);
		Fight(Special);
		Assert.Equal("Victory", Stat.victoryLbl.text);
		Assert.Equal("1/1", Text("wave"));
		X("wait 2");
		Assert.True(Logged("[currency] reward video watched"));
		Assert.Equal("+25", Stat.awardLbl.text);
		Assert.Equal(35, csData.Inst.Gem);
	}

	[Fact]
	public void PauseResumeBackAndReplay(){
		// SPECIAL_EVENT 1 marks special 1's event as seen, so the level is the special battle
		// itself.
		Veteran(false, csWords.CLEAR_STAGE, 91, csWords.SPECIAL_EVENT, 1);
		SpecialStage(1);
		X("wait 1.2");
		Until(Fighting, 5);
		// Escape during the fight opens the pause box, and a correct tap while paused leaves Turn
		// at 0.
		X("key escape");
		Assert.NotNull(GameObject.Find("pauseBox"));
		Tap(Special());
		Assert.Equal(0, Stat.Turn);
		X("press ResumeBtn");
		Assert.Null(GameObject.Find("pauseBox"));
		// Resume closes the box and puts the time scale back to 1.
		Assert.Equal(1f, Time.timeScale);
		// Replay loads the special level again, so it is logged twice, and the turn count restarts
		// at 0.
		X("call csSpecial ReplayBtn", "wait 0.1");
		Assert.Equal(2, Engine.Events.FindAll(e => e == "[level] special").Count);
		Assert.Equal(0, Stat.Turn);
		// From a second pause, BackBtn returns to the lobby level and clears the special
		// selection.
		X("wait 2.5", "key escape", "press BackBtn", "wait 1.2");
		Assert.Equal("setting", Level);
		Assert.Equal(0, csData.Inst.Special);
	}
}
