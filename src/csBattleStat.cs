/*
 * Runs a battle scene's session statistics, sound cues and end-of-battle flow through a lazily
 * found singleton. During play, other code bumps the kill, death, turn, tap and gold counters.
 * ShowResult then sets the OVER state, folds those counters into the totals stored in csData,
 * sends an analytics event and, after a delay, opens the result box. GetTarget draws a random
 * occupied grid slot for either side from a shuffle buffer shared across calls.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class csBattleStat : MonoBehaviour
{
	public enum GAME_STATE
	{
		FIGHT,
		MOVE,
		OVER,
		SHOP,
		TUTORIAL,
		HELP,
		REDGEM,
	}
	
	public GAME_STATE gState = GAME_STATE.MOVE;
	public LeanTweenType easeMoveType = LeanTweenType.linear;

	public ObscuredInt gold;

	public GameObject resultBox;
	public GameObject nextBtn;

	public UISprite tappedPanel;

	public UILabel goldLabel;
	public UILabel resultGDLabel;
	public UILabel turnLabel;
	public UILabel victoryLbl;
	public UILabel awardLbl;

	private int numOfPlayer;
	private int numOfEnemy;

	private int kill;
	private int death;

	private int turn;
	private int sccssTap;

	private int highest;

	/// <summary>
	/// Shuffle buffer of side-relative slot numbers that GetTarget reorders in place and never
	/// resets.
	/// </summary>
	private int[] drawHolder = new int[6] {0, 1, 2, 3, 4, 5};

	private int totalAtkOfChara;

	private int trgtUnit;
	//------------------------

	private bool isHit;

	private const string comboStr = "[ffff00]combo[-]\r\n";
	//----------------------

	static csBattleStat inst;
	public static csBattleStat Inst
	{
		get {
			// Found once with FindObjectOfType and cached; stays null while no instance exists in
			// the scene.
			if(inst == null)
			{
				inst = FindObjectOfType(typeof(csBattleStat)) as csBattleStat;
			}
			return inst;
		}
	}

	//-----------Attribute--------------
	public int NumOfPlayer
	{
		get{ return numOfPlayer; }
		set { numOfPlayer = value; }
	}

	public int NumOfEnemy
	{
		get{ return numOfEnemy; }
		set{ numOfEnemy = value; }
	}

	public int Kill
	{
		get{ return kill; }
		set{ kill = value; }
	}

	public int Death
	{
		get{ return death; }
		set{ death = value; }
	}

	public int Turn
	{
		get{ return turn; }
		set{ turn = value; }
	}

	public int SccssTap
	{
		get{ return sccssTap; }
		set{ sccssTap = value; }
	}

	public int Highest
	{
		get{return highest;}
		set{highest = value;}
	}

	public int TotalAtkOfChara
	{
		get{return totalAtkOfChara;}
		set{totalAtkOfChara = value;}
	}
	//------------------------

	void Awake()
	{
		GameObject destroy = GameObject.FindWithTag("Destroy");
		destroy.SetActive(false);
	}

	void Start()
	{
		csAdManager.Inst.BannerDestroy();

		csMapManager.Inst.StartCoroutine("MapMove");

		if(csData.Inst.IsSFXMute)
		{
			csSoundManager.Inst.StopSound();
		}

		if(csData.Inst.IsDownward)
		{
			// With the downward option the tap panel is placed at local y -252.
			tappedPanel.transform.localPosition = Vector3.up * -252;
		}

		GoldUpdate();

		System.GC.Collect();
	}

	public void HitSound()
	{
		// isHit stays true until the end of the current frame, so several hits landing in one
		// frame play the sound only once.
		if(isHit)
			return;

		isHit = true;

		csSoundManager.Inst.PlaySound(10, false, 1);

		StartCoroutine(RestoreHit());
	}

	IEnumerator RestoreHit()
	{
		yield return new WaitForEndOfFrame();

		isHit = false;
	}

	public void ClickSound()
	{
		csSoundManager.Inst.PlaySound(6, false, 1);
	}

	public void UnavailableSound()
	{
		csSoundManager.Inst.PlaySound(7, false, 1);
	}

	public void EventSound()
	{
		csSoundManager.Inst.PlaySound(8, false, 1);
	}

	public void BackSound()
	{
		csSoundManager.Inst.PlaySound(9, false, 1);
	}

	public void DisplayAward(int num)
	{
		awardLbl.gameObject.SetActive(true);

		awardLbl.text = "+" + num.ToString();
		
		// The award animation chains four steps: slide to y 0 over 1s, hold for 1s (GemEnd1),
		// slide to y 1000 over 1s (GemEnd2), then hide (GemEnd3).
		LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
	}
	
	void GemEnd1()
	{
		Invoke("GemEnd2", 1);
	}
	
	void GemEnd2()
	{
		LeanTween.moveLocalY(awardLbl.gameObject, 1000, 1).setEase(LeanTweenType.easeSpring);

		Invoke("GemEnd3", 1);
	}
	
	void GemEnd3()
	{
		awardLbl.gameObject.SetActive(false);
	}

	public void GoldUpdate()
	{
		goldLabel.text = gold.ToString("0");
	}

	public void TurnUpdate()
	{
		// Once the battle is over, the combo label is frozen at its last value.
		if(gState == GAME_STATE.OVER)
			return;

		turnLabel.text = comboStr + highest;
	}

	//Victory or Loss
	public void ShowResult(string str)
	{
		// OVER is set first so TurnUpdate stops rewriting the combo label during the result flow.
		gState = GAME_STATE.OVER;

		// Stored gold before the reward. After the add, the difference is the amount earned: 500
		// stored plus 120 battle gold leaves 620, so goldInit becomes 120.
		long goldInit = csData.Inst.Gold;

		csGaugeManager.Inst.StopCoroutine ("TimeCal");
		csGaugeManager.Inst.CalculateHighest ();
		csGaugeManager.Inst.UpdateHighest ();

		// From here on, kill and death hold lifetime totals rather than this battle's counts.
		kill += csData.Inst.GetInt(csWords.KILL);
		csData.Inst.Set (csWords.KILL, kill);

		death += csData.Inst.GetInt(csWords.DEATH);
		csData.Inst.Set (csWords.DEATH, death);

		csData.Inst.DiscoverMedal();

		csData.Inst.Gold += gold;
		csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

		resultGDLabel.text = gold.ToString("0") + csInfo.Inst.GetGoldLetter();

		goldInit = csData.Inst.Gold - goldInit;

		if(csBattleManager.Inst)
		{
			csTreasureManager.Inst.TreasureResult ();

			if(str != "Victory")
			{
				nextBtn.SetActive(false);
			}
		}
		else if(csSpecial.Inst && csData.Inst.Special == 9)
		{
			csSpecial.Inst.CreateTreasure();
			csSpecial.Inst.DisplayTreasure();
		}

		if(csBattleManager.Inst)
		{
			csAnalysis.Inst.SendEvent(csData.Inst.Chapter + "/" + csData.Inst.Stage, "Unit : " + totalAtkOfChara,
			                          "Turn : " + turn, "Gold : " + goldInit, str);
		}
		else if(csSpecial.Inst)
		{
			csAnalysis.Inst.SendEvent("Special : " + csData.Inst.Special, "Unit : " + totalAtkOfChara,
			                          "Turn : " + turn, "Gold : " + goldInit, str);
		}

		// This step must run after the analytics event, so the event carries this battle's turn
		// count. Afterwards turn and sccssTap hold the lifetime totals.
		turn += csData.Inst.GetInt (csWords.TOTAL_TAP);
		csData.Inst.Set (csWords.TOTAL_TAP, turn);
		
		sccssTap += csData.Inst.GetInt (csWords.SUCCESS_TAP);
		csData.Inst.Set (csWords.SUCCESS_TAP, sccssTap);

		// Only "Victory" and "Loss" get a colour and a sound. Any other string is shown with the
		// label's current gradient and no sound.
		switch(str)
		{
		case "Victory":
			victoryLbl.gradientTop = Color.yellow;

			csSoundManager.Inst.PlaySound(4, false, 1);
			break;
			
		case "Loss":
			victoryLbl.gradientTop = Color.red;

			csSoundManager.Inst.PlaySound(5, false, 1);
			break;
		}
		
		victoryLbl.text = str;

		victoryLbl.gameObject.SetActive(true);

		// The result box opens 1.75 seconds later, once the victory label has had time on screen.
		Invoke("Result", 1.75f);
	}
	
	void Result()
	{
		resultBox.SetActive(true);

		if(csData.Inst.IsBoss)
		{
			// The boss flag is cleared before the reward is shown, so the reward appears once per
			// boss result.
			csData.Inst.IsBoss = false;
			
			csTapjoy.Inst.ShowReward();
		}
	}

	public void GoSetting()
	{
		csData.Inst.sceneName = "setting";

		Application.LoadLevel("load");
	}

	/// <summary>
	/// A pORe of 0 draws among grid slots 6-11; any other value draws among slots 0-5. The result
	/// is -1 when that side has no unit.
	/// </summary>
	public int GetTarget(int pORe)
	{
		int assignCnt = 0;

		//Player
		if(pORe == 0)
		{
			while(true)
			{
				// Partial Fisher-Yates draw: only the first Length - assignCnt entries are still
				// candidates. For example, with buffer {0,1,2,3,4,5}, pick 2 finds slot 8 empty,
				// so 2 swaps with the last entry to give {0,1,5,3,4,2}, and the next draw uses
				// indices 0-4.
				int pick = Random.Range(0, drawHolder.Length - assignCnt);
				trgtUnit = drawHolder[pick];
				
				if(csGrid.Inst.GridUnits[trgtUnit + 6])
				{
					return trgtUnit + 6;
				}
				else
				{
					// Once all six candidates have been drawn empty, a linear scan over slots 6-11
					// returns the first occupied slot, or -1 when there is none.
					if(assignCnt == 6)
					{
						int findcnt = 0;

						for(int i=6; i<(drawHolder.Length*2); ++i)
						{
							if(csGrid.Inst.GridUnits[i])
							{
								findcnt++;

								return i;
							}
						}

						if(findcnt == 0)
						{
							return -1;
						}
					}
					else
					{
						assignCnt++;
						
						int temp = drawHolder[drawHolder.Length - assignCnt];
						
						// Swaps by the drawn position; drawHolder stays a permutation of 0-5 that
						// persists across calls.
						drawHolder[drawHolder.Length - assignCnt] = trgtUnit;
						drawHolder[pick] = temp;
					}
				}
			}
		}
		//Enemy
		else
		{
			while(true)
			{
				// Same shrinking draw as the player branch, but the buffer values index grid slots
				// 0-5 directly.
				int pick = Random.Range(0, drawHolder.Length - assignCnt);
				trgtUnit = drawHolder[pick];
				
				if(csGrid.Inst.GridUnits[trgtUnit])
				{
					return trgtUnit;
				}
				else
				{
					// Once all six candidates are exhausted, a linear scan over slots 0-5 decides
					// the result.
					if(assignCnt == 6)
					{
						int findcnt = 0;
						
						for(int i=0; i<(drawHolder.Length); ++i)
						{
							if(csGrid.Inst.GridUnits[i])
							{
								return i;
							}
						}
						
						if(findcnt == 0)
						{
							return -1;
						}
					}
					else
					{
						assignCnt++;
						
						int temp = drawHolder[drawHolder.Length - assignCnt];
						
						drawHolder[drawHolder.Length - assignCnt] = trgtUnit;
						drawHolder[pick] = temp;
					}
				}
			}
		}
	}
}
