/*
 * Builds the lobby level "setting" in code. BuildLobby first creates the manager objects, then
 * each box under the UI root, connecting buttons to manager methods through EventDelegates. At the
 * end it hands the boxes, special buttons and lock list to csLobbyManager by field name.
 * BuildLobbyMercBox and BuildLobbyDungeonBox build the two largest boxes and return their roots
 * for that final step. LobbyDeployTemplate and LobbyRosterRow become pool entries 0 and 1, and the
 * small Lobby helpers make self-passing buttons, localized back buttons, locks with colliders,
 * star rows and numbered label arrays.
 */
using System.Collections.Generic;
using UnityEngine;

// The lobby, level "setting": its objects with the real components and their serialized fields
// wired as the scene file holds them. Managers sit on objects active from the start; their boxes
// are children that start inactive. Every box has a "back" button (csLobbyManager.Quit: the back key).
public static partial class Scenes {

	static void RegisterLobby(){
		Engine.RegisterLevel("setting", BuildLobby);
	}

	static void BuildLobby(){
		Add<Camera>(Obj("Main Camera", null, true, "MainCamera"));

		// managers
		GameObject lobbyGo = Obj("LobbyManager");
		csLobbyManager lobby = Add<csLobbyManager>(lobbyGo);
		// csSkillManager shares the LobbyManager object with csLobbyManager.
		csSkillManager skill = Add<csSkillManager>(lobbyGo);
		GameObject mercGo = Obj("MercManager");
		csMercManager merc = Add<csMercManager>(mercGo);
		// csMercManager, csTransformer and csKingMaker share MercManager; their boxes are built
		// later under mercBox.
		csTransformer trans = Add<csTransformer>(mercGo);
		csKingMaker king = Add<csKingMaker>(mercGo);
		csDeployBoxManager deploy = Add<csDeployBoxManager>(Obj("DeployBoxManager"));
		csDungeon dungeon = Add<csDungeon>(Obj("Dungeon"));
		csStatistic stat = Add<csStatistic>(Obj("Statistic"));
		csSellsword sell = Add<csSellsword>(Obj("Sellsword"));
		GameObject gpGo = Obj("GooglePlay");
		Add<csGooglePlay>(gpGo);
		Add<csUpdate>(gpGo);
		Add<csGooglePlusButton>(Obj("GooglePlus"));
		Add<csGajja>(Obj("Gajja"));
		Add<csFacebook>(Obj("Facebook"));
		GameObject sndGo = Obj("SoundManager");
		Add<AudioSource>(sndGo);
		// Only four sounds go to the lobby's manager, so click is index 0 here.
		Add<csSoundManager>(sndGo).clips = new AudioClip[] { new AudioClip("click"), new AudioClip("unavailable"), new AudioClip("event"), new AudioClip("back") };
		GameObject mscGo = Obj("Music");
		Add<AudioSource>(mscGo);
		Add<csMusic>(mscGo).clip = new AudioClip("lobby");
		Add<csObjectPool>(Obj("ObjectPool")).prefabs = new GameObject[] { Prefab(LobbyDeployTemplate), Prefab(LobbyRosterRow) };

		GameObject ui = Obj("UI Root");

		// title and the two panels the first entry fades in
		Label("title", Obj("TitlePanel-1", ui), "Tap Battle");
		GameObject info = Obj("InfoPanel10", ui);
		Add<UIPanel>(info);
		lobby.goldLbl = Label("gold", info);
		lobby.redgemLbl = Label("redgem", info);
		lobby.infoLbl = Label("info", info, "", false);
		lobby.awardLbl = Label("award", info, "", false);
		// The award icon is a child of the award label, so it shows and hides with that label.
		lobby.awardSpr = Sprite("awardIcon", lobby.awardLbl.gameObject);
		GameObject btns = Obj("ButtonPanel-1", ui);
		Add<UIPanel>(btns);
		Button("chapter", btns, lobby, "ChapterBtn");
		Button("dungeon", btns, lobby, "DungeonChapterBtn");
		Button("merc", btns, lobby, "MercBtn");
		Button("item", btns, lobby, "ItemBtn");
		Button("skill", btns, lobby, "SkillBtn");
		Button("sound", btns, lobby, "SoundBtn");
		Button("stat", btns, lobby, "StatisticBtn");
		Button("redgem", btns, lobby, "RedgemBtn");
		Button("sellsword", btns, lobby, "SellswordBtn");
		// s8 starts inactive and passes its own object to SpecialBtn, like the specials on the
		// chapter pages. s9 calls csDeployBoxManager.KingsLoad. Both reach csLobbyManager as
		// infiniteBtn and kingsload at the end.
		GameObject infinite = LobbySelfButton("s8", btns, lobby, "SpecialBtn", false);
		GameObject kingsload = Button("s9", btns, deploy, "KingsLoad", null, false).gameObject;
		LobbyBack(btns, lobby);
		Label("tutorial", Obj("Tutorial", ui, true, "Tutorial"), "Tap a chapter to begin");

		// chapters: four pages of chapter buttons (named by chapter) and specials s1..s7, s2..s7
		// each with its lock (locks 7..12); the stand-in's tabs switch nothing, so all pages show
		GameObject chapterBox = Obj("chapterBox", ui, false);
		List<GameObject> locks = new List<GameObject>();
		List<GameObject> specialLocks = new List<GameObject>();
		// firstChapter holds the page bounds: page p gets chapters firstChapter[p] up to
		// firstChapter[p + 1] - 1. Page 0 therefore holds 0..8 and page 3 holds 27..32.
		int[] firstChapter = { 0, 9, 18, 27, 33 };
		// specials[p] lists the special numbers placed on page p; page 3 holds s4 to s7.
		int[][] specials = { new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 4, 5, 6, 7 } };
		Transform[] tabs = new Transform[4];
		for(int p = 0; p < 4; p++){
			GameObject tab = Obj("tab" + p, chapterBox);
			tabs[p] = tab.transform;
			GameObject page = Obj("page" + p, chapterBox);
			// Each tab toggles its own page through UIToggledObjects.
			Add<UIToggledObjects>(tab).activate.Add(page);
			for(int c = firstChapter[p]; c < firstChapter[p + 1]; c++)
				LobbySelfButton(c.ToString(), page, lobby, "SelectStage");
			foreach(int s in specials[p]){
				GameObject special = LobbySelfButton("s" + s, page, lobby, "SpecialBtn");
				// s1 gets no lock. The locks of s2..s7 are collected separately so they can follow
				// the seven stage locks.
				if(s > 1)
					specialLocks.Add(LobbyLock("lock", special));
			}
		}
		lobby.chapterTfs = tabs;
		// Index 0 of the pointers is the new-chapter marker and index 1 the new-stage marker.
		lobby.newStagePointers = new GameObject[] { Sprite("newChapter", chapterBox, "new").gameObject, Sprite("newStage", chapterBox, "new").gameObject };
		LobbyBack(chapterBox, lobby);

		// stages 1..7 (the button's label is its number) with their locks 0..6
		GameObject stageBox = Obj("stageBox", ui, false);
		for(int s = 1; s <= 7; s++){
			// The stage button is the label itself, and its text is the stage number.
			UILabel l = Label("stage" + s, stageBox, s.ToString());
			LobbyLabelButton(l, lobby, "SelectStage2");
			// Stage s gets lock index s - 1, so stage 1's lock is locks[0].
			locks.Add(LobbyLock("lock" + (s - 1), l.gameObject));
		}
		// After this append, locks has 13 entries: stage locks at 0..6, then the special locks in
		// the order s2, s3, s4, s5, s6, s7.
		locks.AddRange(specialLocks);
		LobbyBack(stageBox, lobby);

		// deploy: six slots l0..l5, the unit grid under a clipping panel, start
		GameObject deployBox = Obj("deployBox", ui, false);
		UISprite[] slots = new UISprite[6];
		for(int i = 0; i < 6; i++){
			slots[i] = Sprite("l" + i, deployBox, "empty");
			// Each slot sprite is its own button and passes itself to SelectLoc.
			LobbySelfButton(slots[i].gameObject, deploy, "SelectLoc");
		}
		deploy.iconSprs = slots;
		Set(deploy, "highlightBox", Sprite("highlightBox", deployBox, "highlight", false).gameObject);
		GameObject dplPanel = Obj("charaPanel", deployBox);
		Add<UIPanel>(dplPanel);
		// charaInDplBx is the transform under the clipping panel that csDeployBoxManager gets as
		// the grid's parent.
		Set(deploy, "charaInDplBx", Obj("charas", dplPanel).transform);
		// The start button's caption comes from csLocalize with StringUID.START, not from fixed
		// text.
		LobbyLocalized(Button("start", deployBox, deploy, "StartBtn").gameObject, StringUID.START);
		LobbyBack(deployBox, lobby);

		GameObject mercBox = BuildLobbyMercBox(ui, lobby, merc, trans, king);

		// items (the box's own script lists and equips)
		GameObject itemBox = Obj("itemBox", ui, false);
		csItemManager items = Add<csItemManager>(itemBox);
		// The slot template is made through Prefab and given to csItemManager by field name,
		// together with the parent of the item list.
		Set(items, "itemTemplate", Prefab(LobbyItemSlot));
		Set(items, "itemInDplBx", Obj("items", itemBox).transform);
		LobbyBack(itemBox, lobby);

		// skills: one icon per class 0..76
		GameObject skillBox = Obj("skillBox", ui, false);
		GameObject skillList = Obj("skills", skillBox);
		UISprite[] skillSprs = new UISprite[77];
		for(int i = 0; i < 77; i++)
			skillSprs[i] = Sprite("skill" + i, skillList, "", false);
		Set(skill, "skillSprs", skillSprs);
		Set(skill, "countLbl", Label("count", skillBox));
		// The skill transformer box starts inactive under the skill box.
		Set(skill, "transformerBox", Obj("skillTransformer", skillBox, false));
		LobbyBack(skillBox, lobby);

		// statistics
		GameObject statBox = Obj("statBox", ui, false);
		foreach(string f in new[] { "killLbl", "deathLbl", "tapLbl", "successLbl", "highestLbl", "stageLbl" })
			Set(stat, f, Label(f.Substring(0, f.Length - 3), statBox));
		LobbyBack(statBox, lobby);

		// sellswords: one icon (with its name) per class 0..76
		GameObject sellBox = Obj("sellswordBox", ui, false);
		GameObject sellList = Obj("classes", sellBox);
		UISprite[] classSprs = new UISprite[77];
		for(int i = 0; i < 77; i++){
			classSprs[i] = Sprite("class" + i, sellList, "", false);
			// Each class icon gets a child label named "name", which is not stored in any field
			// here.
			Label("name", classSprs[i].gameObject);
		}
		Set(sell, "classSprs", classSprs);
		Set(sell, "countLbl", Label("count", sellBox));
		LobbyBack(sellBox, lobby);

		// sound and links
		GameObject soundBox = Obj("soundBox", ui, false);
		lobby.sfxSpr = Sprite("sfx", soundBox);
		// These three sprites are both lobby fields and buttons, each calling its own lobby
		// method.
		Add<UIButton>(lobby.sfxSpr.gameObject).onClick.Add(new EventDelegate(lobby, "SFXSpeaker"));
		lobby.mscSpr = Sprite("music", soundBox);
		Add<UIButton>(lobby.mscSpr.gameObject).onClick.Add(new EventDelegate(lobby, "MusicSpeaker"));
		lobby.blockDirSpr = Sprite("blockDir", soundBox);
		Add<UIButton>(lobby.blockDirSpr.gameObject).onClick.Add(new EventDelegate(lobby, "BlockDirection"));
		// Each link button is named after the csLobbyManager method it calls.
		foreach(string m in new[] { "CreditBtn", "Acheivement", "Leaderboard", "Homepage", "Instagram", "Twitter", "Facebook", "GooglePlayStore", "TormeVexHomepage", "TormeVexFacebook", "TormeVexTwitter" })
			Button(m, soundBox, lobby, m);
		LobbyBack(soundBox, lobby);
		GameObject creditBox = Obj("creditBox", ui, false);
		// The credit text sits 800 units below the box's origin.
		Label("Label", creditBox, "Made by the studio. Thanks for playing!").transform.localPosition = new Vector3(0, -800, 0);

		// quit and its warning
		GameObject quitBox = Obj("quitBox", ui, false);
		Label("ask", quitBox, "Quit the game?");
		Button("quitYes", quitBox, lobby, "QuitYes");
		// No calls Quit, the same method every back button calls.
		Button("quitNo", quitBox, lobby, "Quit");
		// The warning box starts inactive inside the quit box.
		GameObject warningBox = Obj("warningBox", quitBox, false);
		Label("warning", warningBox, "Your progress is saved on this device only.");
		Button("neverShow", warningBox, lobby, "OnNeverShowAgain", true);

		// gems: prices 0..5 and their buy buttons (named by product index)
		GameObject redgemBox = Obj("redgemBox", ui, false);
		UILabel[] pays = new UILabel[6];
		for(int i = 0; i < 6; i++){
			pays[i] = Label("pay" + i, redgemBox, "-");
			// The buy buttons are named 0..5 and pass themselves to BuyGem, and their price labels
			// start as "-".
			LobbySelfButton(i.ToString(), redgemBox, lobby, "BuyGem");
		}
		lobby.payLbls = pays;
		Button("offerWall", redgemBox, lobby, "ShowOfferWall");
		Button("rewardAd", redgemBox, lobby, "ShowAd");
		LobbyBack(redgemBox, lobby);

		GameObject dungeonBox = BuildLobbyDungeonBox(ui, lobby, dungeon);

		// The boxes go to csLobbyManager by field name only after all of them are built, including
		// mercBox and dungeonBox from the helpers. The lock list becomes an array of its 13
		// entries.
		Set(lobby, "deployBox", deployBox);
		Set(lobby, "mercBox", mercBox);
		Set(lobby, "chapterBox", chapterBox);
		Set(lobby, "stageBox", stageBox);
		Set(lobby, "itemBox", itemBox);
		Set(lobby, "creditBox", creditBox);
		Set(lobby, "quitBox", quitBox);
		Set(lobby, "soundBox", soundBox);
		Set(lobby, "skillBox", skillBox);
		Set(lobby, "statBox", statBox);
		Set(lobby, "redgemBox", redgemBox);
		Set(lobby, "infiniteBtn", infinite);
		Set(lobby, "kingsload", kingsload);
		Set(lobby, "warningBox", warningBox);
		Set(lobby, "sellswordBox", sellBox);
		Set(lobby, "dungeonChapterBox", dungeonBox);
		Set(lobby, "locks", locks.ToArray());
	}

	// The roster box, the unit's info box, the transformer and the king maker.
	static GameObject BuildLobbyMercBox(GameObject ui, csLobbyManager lobby, csMercManager merc, csTransformer trans, csKingMaker king){
		GameObject mercBox = Obj("mercBox", ui, false);
		// charaInMrcBx is the transform csMercManager gets as the parent of roster entries.
		Set(merc, "charaInMrcBx", Obj("units", mercBox).transform);
		LobbyLocalized(Button("hire", mercBox, merc, "HireBtn").gameObject, StringUID.HIRE);
		merc.addUnitGoldLbl = Label("hirePrice", mercBox);
		Button("expand", mercBox, merc, "ExpandBtn");
		merc.expandLbl = Label("count", mercBox);
		merc.expandPriceLbl = Label("expandPrice", mercBox);
		LobbyBack(mercBox, lobby);

		// The info box starts inactive under mercBox, and its window holds the unit and weapon
		// panels.
		GameObject infoBox = Obj("charaInfoBox", mercBox, false);
		Set(merc, "charaInfoBox", infoBox);
		GameObject window = Obj("window", infoBox);
		Set(merc, "windowTf", window.transform);
		GameObject unit = Obj("unit", window);
		merc.iconSpr = Sprite("icon", unit);
		merc.classLbl = Label("class", unit);
		merc.lvLbl = Label("level", unit);
		merc.hpLbl = Label("hp", unit);
		merc.atkLbl = Label("atk", unit);
		merc.defLbl = Label("def", unit);
		merc.lckLbl = Label("lck", unit);
		GameObject[] stars = new GameObject[5];
		for(int i = 0; i < 5; i++)
			stars[i] = Sprite("star" + i, unit, "star").gameObject;
		Set(merc, "stars", stars);
		Set(merc, "traitLbls", LobbyLabels("trait", unit, 5));
		// The five accessory slots keep a fixed order (ring, ring2, neck, medal, potion), and each
		// starts with the "empty" sprite.
		merc.accesorySprs = new UISprite[] { Sprite("ring", unit, "empty"), Sprite("ring2", unit, "empty"), Sprite("neck", unit, "empty"), Sprite("medal", unit, "empty"), Sprite("potion", unit, "empty") };
		Button("promote", unit, merc, "Promote");
		merc.ugoldLbl = Label("unitCost", unit);
		GameObject wpn = Obj("weapon", window);
		// The weapon panel sits 1500 units to the right within the same window.
		wpn.transform.localPosition = new Vector3(1500, 0, 0);
		merc.weaponSpr = Sprite("weaponIcon", wpn);
		merc.wpLvlLbl = Label("weaponLevel", wpn);
		merc.wpStarLbl = Label("weaponStar", wpn);
		merc.wpAtkLbl = Label("weaponAtk", wpn);
		merc.wpDefLbl = Label("weaponDef", wpn);
		Set(merc, "wpnTraitLbls", LobbyLabels("weaponTrait", wpn, 9));
		Button("upgrade", wpn, merc, "WeaponUpgrade");
		merc.wpgoldLbl = Label("weaponCost", wpn);
		GameObject[] resets = new GameObject[6];
		// Six reset buttons named 0..5 start inactive and pass themselves to ReadyToResetSkill.
		for(int i = 0; i < 6; i++)
			resets[i] = LobbySelfButton(i.ToString(), wpn, merc, "ReadyToResetSkill", false);
		Set(merc, "resetBtns", resets);
		Set(merc, "rltLbls", LobbyLabels("result", infoBox, 6));
		merc.stanceSpr = Sprite("stance", infoBox);
		Add<UIButton>(merc.stanceSpr.gameObject).onClick.Add(new EventDelegate(merc, "StanceChangeBtn"));
		Button("equip", infoBox, lobby, "ItemBoxOpen");
		GameObject fireBox = Obj("fireBox", infoBox, false);
		Button("fire", infoBox, merc, "FireBtn", fireBox);
		Button("fireYes", fireBox, merc, "FireYes");
		GameObject resetBox = Obj("resetBox", infoBox, false);
		// The reset confirmation box, holding Yes and No, goes to the field resetBtn.
		Set(merc, "resetBtn", resetBox);
		Button("resetYes", resetBox, merc, "ResetSkill");
		Button("resetNo", resetBox, merc, "ResetCancel");
		LobbyBack(infoBox, lobby);

		GameObject transBox = Obj("transformerBox", mercBox, false);
		Set(trans, "box", transBox);
		trans.changeSprs = new UISprite[] { Sprite("from", transBox), Sprite("to", transBox) };
		UISprite[] res = new UISprite[9];
		for(int i = 0; i < 9; i++)
			res[i] = Sprite("res" + i, transBox, "misc" + i);
		Set(trans, "valueSprs", res);
		Set(trans, "valueLbls", LobbyLabels("cost", transBox, 10));
		Set(trans, "gemLbl", Label("gemCost", transBox));
		Button("transform", transBox, trans, "Transformer");
		Button("gemTransform", transBox, trans, "GemTransformer");
		LobbyBack(transBox, lobby);

		GameObject kingBox = Obj("kingBox", mercBox, false);
		Set(king, "box", kingBox);
		// The king maker's box mirrors the transformer's: a from and to sprite pair, plus one
		// stats label.
		king.changeSprs = new UISprite[] { Sprite("from", kingBox), Sprite("to", kingBox) };
		Set(king, "statLbl", Label("stats", kingBox));
		Button("makeKing", kingBox, king, "MakeKing");
		LobbyBack(kingBox, lobby);
		return mercBox;
	}

	// Today's dungeon: stages 1..7 with locks, the hero's card, the keys and their purchase window.
	static GameObject BuildLobbyDungeonBox(GameObject ui, csLobbyManager lobby, csDungeon dungeon){
		GameObject box = Obj("dungeonChapterBox", ui, false);
		GameObject[] dlocks = new GameObject[7];
		for(int s = 1; s <= 7; s++){
			UILabel l = Label("dungeon" + s, box, s.ToString());
			LobbyLabelButton(l, lobby, "SelectDungeon");
			// Dungeon stage s gets lock index s - 1 in dungeonLocks, separate from the chapter and
			// stage locks.
			dlocks[s - 1] = LobbyLock("dlock" + (s - 1), l.gameObject);
		}
		Set(lobby, "dungeonLocks", dlocks);
		dungeon.iconSpr = Sprite("reward", box);
		dungeon.classLbl = Label("rewardText", box);
		dungeon.keyLbl = Label("keys", box);
		dungeon.remainLbl = Label("refresh", box);
		GameObject hero = Obj("heroInfo", box, false);
		Button("hero", box, dungeon, "ShowCharaInfo", hero);
		dungeon.infoIconSpr = Sprite("icon", hero);
		dungeon.classNameLbl = Label("class", hero);
		dungeon.hpLbl = Label("hp", hero);
		dungeon.atkLbl = Label("atk", hero);
		dungeon.defLbl = Label("def", hero);
		dungeon.lckLbl = Label("lck", hero);
		GameObject keyPanel = Obj("KeyPanel1", box, false);
		// The key purchase window starts inactive inside the dungeon box, beside the hero card.
		Button("buyKeys", box, dungeon, "ShowKeyPurchaseWindow", keyPanel);
		dungeon.addKeyLbl = Label("addKeys", keyPanel);
		dungeon.addKeyPriceLbl = Label("price", keyPanel);
		Button("addKey", keyPanel, dungeon, "AddKey");
		LobbyBack(box, lobby);
		return box;
	}

	// Pool 0: a unit cell of the deploy grid.
	static GameObject LobbyDeployTemplate(){
		GameObject go = Obj("chara");
		csDeployTemplate t = Add<csDeployTemplate>(go);
		Add<UIButton>(go);
		t.iconSpr = Sprite("icon", go);
		t.highlightSpr = Sprite("highlight", go, "highlight", false);
		// highlightGo is the highlight sprite's own object, kept alongside the sprite.
		t.highlightGo = t.highlightSpr.gameObject;
		Set(t, "lvLbl", Label("level", go));
		Set(t, "starGos", LobbyStars(go));
		return go;
	}

	// Pool 1: a roster row.
	static GameObject LobbyRosterRow(){
		GameObject go = Obj("row");
		csMercTemplate t = Add<csMercTemplate>(go);
		Add<UIButton>(go);
		Set(t, "iconSpr", Sprite("icon", go));
		Set(t, "lvLbl", Label("level", go));
		Set(t, "statLbl", Label("stats", go));
		Set(t, "traitLbl", Label("traits", go));
		Set(t, "weaponSpr", Sprite("weapon", go));
		Set(t, "wpLvLbl", Label("weaponLevel", go));
		Set(t, "starGos", LobbyStars(go));
		return go;
	}

	// Five hidden star sprites, one per star, for a unit cell or a roster row.
	static GameObject[] LobbyStars(GameObject go){
		GameObject[] stars = new GameObject[5];
		for(int i = 0; i < 5; i++)
			stars[i] = Sprite("star" + i, go, "star", false).gameObject;
		return stars;
	}

	// A lock drawn over its button: while it shows, its collider takes the touch.
	static GameObject LobbyLock(string name, GameObject button){
		GameObject go = Sprite(name, button, "lock").gameObject;
		Add<BoxCollider>(go);
		return go;
	}

	// The item box's slot: the item's sprite, its count, a button.
	static GameObject LobbyItemSlot(){
		GameObject go = Obj("item");
		Add<UISprite>(go);
		Add<UIButton>(go);
		Label("count", go);
		return go;
	}

	// A button (on a new object or on go) that passes its own object.
	static GameObject LobbySelfButton(string name, GameObject parent, MonoBehaviour target, string method, bool active = true){
		return LobbySelfButton(Obj(name, parent, active), target, method);
	}

	static GameObject LobbySelfButton(GameObject go, MonoBehaviour target, string method){
		// A UIButton already on the object is reused rather than a second one being added.
		UIButton b = go.GetComponent<UIButton>() ?? Add<UIButton>(go);
		EventDelegate d = new EventDelegate(target, method);
		// The delegate's first parameter is the object itself, so the target method receives the
		// pressed object.
		d.parameters[0].obj = go;
		EventDelegate.Add(b.onClick, d);
		return go;
	}

	// A button on the label's object that passes the label.
	static void LobbyLabelButton(UILabel l, MonoBehaviour target, string method){
		EventDelegate d = new EventDelegate(target, method);
		// The label fills the first parameter, so SelectStage2 and SelectDungeon receive the label
		// whose text is the stage number.
		d.parameters[0].obj = l;
		EventDelegate.Add(Add<UIButton>(l.gameObject).onClick, d);
	}

	static void LobbyBack(GameObject box, csLobbyManager lobby){
		// Every back button calls csLobbyManager.Quit and shows the localized BACK text.
		LobbyLocalized(Button("back", box, lobby, "Quit").gameObject, StringUID.BACK);
	}

	static void LobbyLocalized(GameObject button, StringUID id){
		// The caption is a child label named "Label" that carries csLocalize with the given id.
		Add<csLocalize>(Label("Label", button).gameObject).id = id;
	}

	static UILabel[] LobbyLabels(string name, GameObject parent, int n){
		UILabel[] ls = new UILabel[n];
		// Labels are named with the prefix plus an index, so n = 5 with "trait" gives
		// trait0..trait4.
		for(int i = 0; i < n; i++)
			ls[i] = Label(name + i, parent);
		return ls;
	}
}
