/*
 * Registers level builders and prefab factories with Engine, so that loading a level name or a
 * prefab path runs code that assembles the objects, components and field links a scene would hold.
 * RegisterBattles maps five level names and the unit and weapon paths to builder delegates.
 * BuildBattle builds a battle level in one of two variants chosen by its flag. The small factories
 * BattleUnit, BattlePanel, BattleHUD, BattleCoin and BattleChest make the objects it hands to
 * csObjectPool. BuildEvent and BuildInvite set up the story levels, wiring animators and
 * transforms into csEvent, csEnding, csFollowCamera and csInvite. Private fields are filled by
 * name through Set, so each string must match its component's field exactly.
 */
using UnityEngine;

// The battle levels ("battle", "special"), the story levels ("event", "specialevent", "invite")
// and the prefabs the battles load by path ("Unit/p", "Weapon/w_N"), wired as their scene files
// would hold them. Missing art is a blank placeholder.
public static partial class Scenes {

	static void RegisterBattles(){
		Engine.RegisterLevel("battle", () => BuildBattle(false));
		Engine.RegisterLevel("special", () => BuildBattle(true));
		Engine.RegisterLevel("event", BuildEvent);
		// specialevent has no builder method of its own; its only object is the holder of
		// csSpecialEvent.
		Engine.RegisterLevel("specialevent", () => Add<csSpecialEvent>(Obj("SpecialEvent")));
		Engine.RegisterLevel("invite", BuildInvite);

		// The player prefab shares BattleUnit with the pooled boss and enemy and differs only in
		// its object name.
		Engine.RegisterPrefab("Unit/p", () => BattleUnit("Player"));
		// weapon sprites 1..10 are star 1, each star adds 10, and level 99 caps the weapon at star 10
		for(int i = 1; i <= 100; i++){
			// The name is copied into a loop-local variable so each lambda captures its own value,
			// because a lambda capturing i would see the loop's final value. With i = 7 the path
			// is "Weapon/" + csWords.wpnStr + "7", and the object gets the same name.
			string name = csWords.wpnStr + i;
			Engine.RegisterPrefab("Weapon/" + name, () => Obj(name));
		}
	}

	// One battle level: csBattleManager for normal stages, csSpecial for specials and dungeons.
	static void BuildBattle(bool special){
		Add<Camera>(Obj("Main Camera", null, true, "MainCamera"));
		Label("loading", Obj("LoadingCover", null, true, "Destroy"), "Loading");

		GameObject map = Obj("Map");
		Sprite("ground", map, "map");
		Add<csMapManager>(map);
		Add<csGrid>(Obj("Grid"));
		Add<csHUDManager>(Obj("HUDManager"));
		Add<csPanelHolder>(Obj("PanelHolder"));
		GameObject gpGo = Obj("GooglePlay");
		Add<csGooglePlay>(gpGo);
		// csUpdate shares the GooglePlay object with csGooglePlay, the same layout the lobby uses.
		Add<csUpdate>(gpGo);

		GameObject sndGo = Obj("SoundManager");
		Add<AudioSource>(sndGo);
		// The array order fixes each clip's index for csSoundManager, and the same sound sits at a
		// different index in each level: click is 6 here but 0 in the lobby's list.
		Add<csSoundManager>(sndGo).clips = new AudioClip[] { new AudioClip("right"), new AudioClip("wrong"), new AudioClip("sfx2"), new AudioClip("sfx3"),
			new AudioClip("victory"), new AudioClip("loss"), new AudioClip("click"), new AudioClip("unavailable"), new AudioClip("event"), new AudioClip("back"), new AudioClip("hit") };
		GameObject mscGo = Obj("Music");
		Add<AudioSource>(mscGo);
		// The flag picks the music: a special level plays the "special" clip and a normal one
		// plays "battle".
		Add<csMusic>(mscGo).clip = new AudioClip(special ? "special" : "battle");

		// pool: 0 panel, 1 damage number, 2 coin, 3 boss, 6 chest, 7 enemy (4, 5 unused)
		Add<csObjectPool>(Obj("ObjectPool")).prefabs = new GameObject[] { Prefab(BattlePanel), Prefab(BattleHUD), Prefab(BattleCoin),
			Prefab(() => BattleUnit("Boss")), null, null, Prefab(BattleChest), Prefab(() => BattleUnit("Enemy")) };

		GameObject ui = Obj("UI Root");
		GameObject hud = Obj("HUD", ui);
		// csBattleStat gets its labels and sprites from the HUD here, and the result box and next
		// button further down.
		csBattleStat stat = Add<csBattleStat>(Obj("BattleStat"));
		stat.goldLabel = Label("gold", hud);
		stat.turnLabel = Label("combo", hud);
		stat.tappedPanel = Sprite("tappedPanel", hud, "tapped");
		csGaugeManager gauge = Add<csGaugeManager>(Obj("GaugeManager"));
		gauge.timeGauge = Sprite("timeGauge", hud, "gauge_time");
		gauge.skillGauge = Sprite("skillGauge", hud, "gauge_skill");
		GameObject coinDesti = Obj("CoinDestination", hud);
		// The coin destination sits at (-2, 4) inside the HUD.
		coinDesti.transform.localPosition = new Vector3(-2, 4, 0);
		Add<csCoinDestination>(coinDesti);
		stat.victoryLbl = Label("result", ui, "", false);
		stat.awardLbl = Label("award", ui, "", false);

		GameObject controller = Obj(special ? "Special" : "BattleManager");
		// spc stays null in a normal battle, and every later use of it is inside the special
		// branch. csSkillAttack goes on the controller in both variants.
		csSpecial spc = special ? Add<csSpecial>(controller) : null;
		if(!special)
			Add<csBattleManager>(controller);
		Add<csSkillAttack>(controller);

		// the result box: this battle's gold, the rewards, and the ways out
		GameObject resultBox = Obj("resultBox", ui, false);
		stat.resultBox = resultBox;
		stat.resultGDLabel = Label("gold", resultBox);
		// There are eight treasure slots, each a sprite with a count label as its child. The
		// arrays go to csSpecial in a special battle and to a new csTreasureManager otherwise.
		UISprite[] sprs = new UISprite[8];
		UILabel[] lbls = new UILabel[8];
		for(int i = 0; i < sprs.Length; i++){
			sprs[i] = Sprite("treasure" + i, resultBox);
			lbls[i] = Label("count", sprs[i].gameObject);
		}
		if(special){
			// csSpecial's fields are set by name through Set, while csTreasureManager's fields
			// below are assigned directly.
			Set(spc, "treasureSprs", sprs);
			Set(spc, "treasureLbls", lbls);
			// All of the result box's and pause box's buttons call into csSpecial. Here
			// stat.nextBtn is the BackBtn object.
			stat.nextBtn = Button("BackBtn", resultBox, spc, "BackBtn").gameObject;
			Set(spc, "replayBtn", Button("ReplayBtn", resultBox, spc, "ReplayBtn").gameObject);
			Set(spc, "waveLbl", Label("wave", hud));
			GameObject pauseBox = Obj("pauseBox", ui, false);
			Button("ResumeBtn", pauseBox, spc, "ResumeBtn");
			Button("BackBtn", pauseBox, spc, "BackBtn");
			Set(spc, "pauseBox", pauseBox);
		} else {
			csTreasureManager treasure = Add<csTreasureManager>(Obj("TreasureManager"));
			treasure.treasureSprs = sprs;
			treasure.treasureLbls = lbls;
			// In a normal battle both Next and Home call csBattleStat.GoSetting, but stat.nextBtn
			// refers only to the Next button.
			stat.nextBtn = Button("NextBtn", resultBox, stat, "GoSetting").gameObject;
			Button("HomeBtn", resultBox, stat, "GoSetting");
		}

		// the battle tutorial, until it has been read once
		if(!csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE)){
			GameObject tutGo = Obj("BattleTutorial", ui);
			csBattleTutorial tut = Add<csBattleTutorial>(tutGo);
			Set(tut, "tutorLbl", Label("text", tutGo));
			Button("Continue", tutGo, tut, "Continue");
		}
	}

	// A fighter: body sprite and animation, stats, the hand a weapon hangs from, the HP number.
	static GameObject BattleUnit(string name){
		GameObject go = Obj(name);
		Add<tk2dSprite>(go);
		tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(go);
		csStat st = Add<csStat>(go);
		csUnit unit = Add<csUnit>(go);
		// csUnit's animator and stats come from the same object. The hand is an empty child
		// transform, and the HP text lives on a child named "HP".
		Set(unit, "tkAnim", anim);
		Set(unit, "statSc", st);
		Set(unit, "rightHand", Obj("RightHand", go).transform);
		Set(unit, "hpTxt", Add<tk2dTextMesh>(Obj("HP", go)));
		return go;
	}

	static GameObject BattlePanel(){
		GameObject go = Obj("Panel");
		csPanel panel = Add<csPanel>(go);
		// The panel's two blocks, left then right, both use the "block" sprite and reach csPanel
		// in that order.
		Set(panel, "blocks", new GameObject[] { Sprite("left", go, "block").gameObject, Sprite("right", go, "block").gameObject });
		return go;
	}

	static GameObject BattleHUD(){
		GameObject go = Obj("HUDText");
		Add<tk2dTextMesh>(go);
		Add<csHUD>(go);
		return go;
	}

	static GameObject BattleCoin(){
		GameObject go = Obj("Coin");
		// The coin's animator is added and assigned to csCoin in one expression.
		Add<csCoin>(go).anim = Add<tk2dSpriteAnimator>(go);
		return go;
	}

	static GameObject BattleChest(){
		GameObject go = Obj("Chest");
		Add<tk2dSprite>(go).SetSprite("chest");
		return go;
	}

	// The chapter's story: the knight meets the queen, two enemies take her away.
	static void BuildEvent(){
		Add<Camera>(Obj("Main Camera", null, true, "MainCamera"));
		GameObject root = Obj("Event");
		csEvent ev = Add<csEvent>(root);
		// The three arrays are parallel: entry i names the child object and the two csEvent fields
		// that receive its animator and transform. For example, i = 2 builds Enemy1 into enemy1Ani
		// and e1Tf.
		string[] names = { "Player", "Queen", "Enemy1", "Enemy2" };
		string[] anis = { "playerAni", "queenAni", "enemy1Ani", "enemy2Ani" };
		string[] tfs = { "playerTf", "queenTf", "e1Tf", "e2Tf" };
		for(int i = 0; i < names.Length; i++){
			GameObject go = Obj(names[i], root);
			tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(go);
			Set(ev, anis[i], anim);
			Set(ev, tfs[i], go.transform);
			// Only the queen (i = 1) starts an animation at build time.
			if(i == 1)
				anim.Play("queen" + csWords.ani);
			// The player and queen (i = 0, 1) each get an inactive emotion child whose sprite goes
			// to playerEmo or queenEmo; the enemies get none.
			if(i < 2){
				GameObject emo = Obj("emotion", go, false);
				Set(ev, i == 0 ? "playerEmo" : "queenEmo", Add<tk2dSprite>(emo));
			}
		}
	}

	// After the first win over Special 6: the knight walks past the queen, who turns to him.
	static void BuildInvite(){
		GameObject knight = Obj("Knight");
		knight.transform.localPosition = new Vector3(-4, 2, 0);
		tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(knight);
		// The knight's clip comes from save data. The id stored at LOCATION + 0 selects the value
		// at CLASS + id, and that number followed by csWords.ani names the clip.
		int id = csData.Inst.GetInt(csWords.LOCATION + 0);
		anim.Play(csData.Inst.GetInt(csWords.CLASS + id) + csWords.ani);

		GameObject queen = Obj("Queen");
		queen.transform.localPosition = new Vector3(0, 2, 0);
		// The queen stands at (0, 2), facing back toward the knight at (-4, 2) because of the
		// 180-degree turn about Y.
		queen.transform.localEulerAngles = new Vector3(0, 180, 0);
		Add<tk2dSpriteAnimator>(queen).Play("queen" + csWords.ani);
		Add<csEnding>(queen).chara = knight.transform;

		GameObject cam = Obj("Main Camera", null, true, "MainCamera");
		Add<Camera>(cam);
		// The knight's transform goes to csEnding, the camera's follower and csInvite.
		Add<csFollowCamera>(cam).target = knight.transform;

		Set(Add<csInvite>(Obj("Invite")), "chara", knight.transform);
	}
}
