using UnityEngine;
using System.Collections;

/// <summary>
/// Battle controller for the normal stages (level "battle"): the deployed party against a fixed
/// number of waves of six enemies from the stage's enemy row. Taps answer the panel queue, each
/// cleared wave may drop a chest, and the last one wins the stage and opens the next.
/// </summary>
public class csBattleManager : MonoBehaviour
{
	const int maxWave = 3;

	bool isReady = false;
	int wave = 0;
	public int Wave { get { return wave; } }

	[HideInInspector]
	public csPanel[] panelScs = new csPanel[6]; // maxpanel
	readonly Vector2[] panelVecs = { new Vector2(0, 36), new Vector2(0, -36), new Vector2(0, -108), new Vector2(0, -180), new Vector2(0, -252), new Vector2(0, -324) };
	readonly Vector2[] panelVecs2 = { new Vector2(0, -252), new Vector2(0, -180), new Vector2(0, -108), new Vector2(0, -36), new Vector2(0, 36), new Vector2(0, 108) };

	csSkillAttack skAtkSc;

	static csBattleManager inst;
	public static csBattleManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csBattleManager>();
			}
			return inst;
		}
	}

	void Awake()
	{
		skAtkSc = GetComponent<csSkillAttack>();
	}

	void Start()
	{
		DeployEnemy();
		DeployPlayer();
	}

	void DeployPlayer()
	{
		// A LOCATION above 0 is the id of the unit placed in that slot.
		for (int i = 0; i < csData.Inst.Locs.Length; i++)
		{
			int loc = csData.Inst.GetInt(csWords.LOCATION + i);

			if (loc > 0)
			{
				csBattleStat.Inst.NumOfPlayer++;

				int classId = csData.Inst.GetInt(csWords.CLASS + loc);
				int weaponSprite = csData.Inst.GetInt(csWords.WEAPON_SPRITE + loc);

				GameObject chara = (GameObject)Instantiate(Resources.Load("Unit/p"));
				Transform charaTf = chara.transform;
				charaTf.localPosition = csGrid.Inst.GridVecs[i];
				csUnit charaSc = charaTf.GetComponent<csUnit>();
				csGrid.Inst.GridUnits[i] = charaSc;
				charaSc.TkAnim.Play(classId + csWords.ani);
				charaSc.loc = i;

				GameObject weapon = (GameObject)Instantiate(Resources.Load("Weapon/" + csWords.wpnStr + weaponSprite));
				Transform weaponTf = weapon.transform;
				weaponTf.parent = charaSc.GetRightHand();
				weaponTf.localPosition = Vector3.zero;

				charaSc.classID = classId;
				charaSc.GetStatSc().SetStat(loc);
				charaSc.UpdateHP();

				csBattleStat.Inst.TotalAtkOfChara += charaSc.GetStatSc().ATK;
			}
		}
	}

	/// <summary>
	/// Six enemies of the stage's row (Chapter * 10 + Stage) set right of the enemy slots; they
	/// walk in on their own and the first to arrive starts the fight.
	/// </summary>
	void DeployEnemy()
	{
		string[] eachStats = csData.Inst.GetEnemyStat(csData.Inst.Chapter * 10 + csData.Inst.Stage);

		int hp = int.Parse(eachStats[0]);
		int atk = int.Parse(eachStats[1]);
		int def = int.Parse(eachStats[2]);
		int lck = int.Parse(eachStats[3]);
		int gold = int.Parse(eachStats[4]);
		int sleep = int.Parse(eachStats[5]);
		int paral = int.Parse(eachStats[6]);
		int berser = int.Parse(eachStats[7]);
		float addDmg = float.Parse(eachStats[8]);
		float cri = float.Parse(eachStats[9]);
		float heal = float.Parse(eachStats[10]);
		float poison = float.Parse(eachStats[11]);
		float bleed = float.Parse(eachStats[12]);
		int douatk = int.Parse(eachStats[13]);
		int rowatk = int.Parse(eachStats[14]);
		int colatk = int.Parse(eachStats[15]);
		int ignatk = int.Parse(eachStats[16]);
		int vnpatk = int.Parse(eachStats[17]);
		int trhatk = int.Parse(eachStats[18]);
		int excatk = int.Parse(eachStats[19]);
		int gutatk = int.Parse(eachStats[20]);
		int allatk = int.Parse(eachStats[21]);

		for (int i = csData.Inst.Locs.Length; i < csData.Inst.Locs.Length + 6; i++)
		{
			Transform enemyTf = csObjectPool.Inst.GetObj(7); // enemy
			enemyTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 10;
			enemyTf.gameObject.SetActive(true);

			// The chapter's ten looks, 1000 + chapter * 10 + 0..9, as its event shows them.
			int look = csData.Inst.Chapter * 10 + Random.Range(0, 10);

			csUnit enemySc = enemyTf.GetComponent<csUnit>();
			enemySc.TkAnim.Play((look + 1000) + csWords.ani);
			enemySc.loc = i;

			enemySc.GetStatSc().SetStat(hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk, vnpatk, trhatk, excatk, gutatk, allatk);
			enemySc.UpdateHP();

			csBattleStat.Inst.NumOfEnemy++;
		}
	}

	/// <summary>
	/// Called by each enemy as it reaches its slot; only the first call of a wave starts the fight.
	/// </summary>
	public void ReadyToBattle()
	{
		if (isReady == true)
			return;

		isReady = true;

		// Panels left from the last wave keep their place; empty slots get new ones.
		for (int i = 0; i < panelScs.Length; i++)
		{
			if (!panelScs[i])
			{
				csBattleStat.Inst.TurnUpdate();

				csPanel tempCreattedPanelSc;
				CreatePanel(i, out tempCreattedPanelSc);
				panelScs[i] = tempCreattedPanelSc;
			}
		}

		// The party stops walking to fight.
		for (int i = 0; i < 6; i++)
		{
			if (csGrid.Inst.GridUnits[i])
				csGrid.Inst.GridUnits[i].TkAnim.Stop();
		}

		csGaugeManager.Inst.StartCoroutine("TimeCal");
		csMapManager.Inst.StopCoroutine("MapMove");
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
	}

	/// <summary>
	/// Started by the wave's last enemy as it falls. Each cleared wave may drop a chest; after the
	/// last the stage is won, else the party walks on to the next wave.
	/// </summary>
	IEnumerator MoveForward()
	{
		wave++;

		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
		csGaugeManager.Inst.StopCoroutine("TimeCal");

		csTreasureManager.Inst.CreateTreasure(wave);

		yield return new WaitForEndOfFrame();

		if (wave >= maxWave)
		{
			csBattleStat.Inst.ShowResult("Victory");

			OpenNextStage();
		}
		else
		{
			for (int i = 0; i < 6; i++)
			{
				if (csGrid.Inst.GridUnits[i])
					csGrid.Inst.GridUnits[i].TkAnim.Play();
			}

			csMapManager.Inst.StartCoroutine("MapMove");

			DeployEnemy();

			isReady = false;
		}
	}

	/// <summary>
	/// CLEAR_STAGE holds the chapter in its tens and the stages open in its units (up to 7). Winning
	/// the newest open stage opens the next one; past the chapter's seventh, the next chapter's
	/// first. Example: 17 won at stage 7 gives 21.
	/// </summary>
	void OpenNextStage()
	{
		int clr = csData.Inst.GetInt(csWords.CLEAR_STAGE);

		if (csData.Inst.Chapter * 10 + csData.Inst.Stage + 1 != clr)
			return;

		if (csData.Inst.Stage + 1 < 7)
			clr++;
		else
			clr = (csData.Inst.Chapter + 1) * 10 + 1;

		csData.Inst.Set(csWords.CLEAR_STAGE, clr);
	}

	void Update()
	{
		if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.OVER)
			return;

		TouchBlock();
	}

	void TouchBlock()
	{
		// Taps count only while fighting (not while walking, nor during the tutorial).
		if (csBattleStat.Inst.gState != csBattleStat.GAME_STATE.FIGHT)
			return;

		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Vector2 mPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);
				// The top 30% of the screen is the HUD.
				if (mPos.y > 0.7f)
					return;

				if (mPos.x < 0.5f)
					ExcuteBlock(csPanel.BLOCKLOC.LEFT);
				else
					ExcuteBlock(csPanel.BLOCKLOC.RIGHT);
			}
		}
	}

	void CreatePanel(int i, out csPanel csp)
	{
		Transform panelTf = csObjectPool.Inst.GetObj(0);
		panelTf.parent = csPanelHolder.Inst.GetPanelHolderTf();
		panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i] : panelVecs[i];
		panelTf.localScale = Vector3.one;
		panelTf.gameObject.SetActive(true);

		csp = panelTf.GetComponent<csPanel>();
	}

	/// <summary>
	/// The front panel decides: the right half tapped makes its party strike, fills the skill
	/// gauge and refills the time; a wrong one breaks the combo and lets the enemies strike.
	/// </summary>
	void ExcuteBlock(csPanel.BLOCKLOC blockLoc)
	{
		csBattleStat.Inst.Turn++;

		csPanel panelSc = panelScs[0];
		if (blockLoc == panelSc.blockLoc)
		{
			csBattleStat.Inst.Highest++;

			csBattleStat.Inst.TurnUpdate();
			csBattleStat.Inst.SccssTap++;
			csSoundManager.Inst.PlaySound(0);

			if (csBattleStat.Inst.tappedPanel.color != Color.green)
				csBattleStat.Inst.tappedPanel.color = Color.green;

			csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;

			float skGaugeNow;
			csGaugeManager.Inst.SkillGaugeUpdate(out skGaugeNow);

			if (skGaugeNow >= 1)
			{
				skAtkSc.StartCoroutine("SkillAttack");
				csGaugeManager.Inst.SkillGuageInit();
			}

			StartCoroutine("PlayerAttack", panelSc);
		}
		else
		{
			csSoundManager.Inst.PlaySound(1);
			csGaugeManager.Inst.SkillGuageInit();
			csGaugeManager.Inst.CalculateHighest();

			if (csBattleStat.Inst.tappedPanel.color != Color.red)
				csBattleStat.Inst.tappedPanel.color = Color.red;

			StartCoroutine("EnemyAttack");
		}

		// The answered panel goes back to the pool; the queue moves up and gets a new tail.
		panelSc.gameObject.SetActive(false);

		BlockArrange();
		csPanel tempCreattedPanelSc;
		CreatePanel(panelScs.Length - 1, out tempCreattedPanelSc);
		panelScs[panelScs.Length - 1] = tempCreattedPanelSc;
	}

	void BlockArrange()
	{
		for (int i = 1; i < panelScs.Length; i++)
		{
			csPanel tempSc = panelScs[i];
			panelScs[i - 1] = tempSc;
			tempSc.panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i - 1] : panelVecs[i - 1];
		}
	}

	void Attack(int pore, csUnit cu)
	{
		if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
			return;

		// pore 0: a party member strikes an enemy; 1: the other way. -1: nobody left to hit.
		int target = csBattleStat.Inst.GetTarget(pore);

		if (target == -1)
			return;

		cu.Attack(target);
	}

	/// <summary>
	/// Started by a wrong tap and by csGaugeManager when the time runs out: every enemy on the grid
	/// strikes, one a frame.
	/// </summary>
	IEnumerator EnemyAttack()
	{
		yield return new WaitForEndOfFrame();

		for (int i = 6; i < 12; i++)
		{
			if (csGrid.Inst.GridUnits[i])
			{
				Attack(1, csGrid.Inst.GridUnits[i]);
				yield return 2;
			}
		}
	}

	IEnumerator PlayerAttack(csPanel panelSc)
	{
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < panelSc.playerScs.size; i++)
		{
			Attack(0, panelSc.playerScs[i]);
			yield return new WaitForEndOfFrame();
		}
	}
}
