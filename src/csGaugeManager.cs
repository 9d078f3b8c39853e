/*
 * Runs the battle time gauge, the skill gauge and the combo record. TimeCal is a coroutine that
 * drains limitTime each frame into timeGauge. When time runs out it clears the skill gauge, keeps
 * the turn's combo in casheHighest, and starts EnemyAttack on whichever battle manager exists.
 * UpdateHighest saves and submits casheHighest when it beats the stored record.
 */
using UnityEngine;
using System.Collections;

public class csGaugeManager : MonoBehaviour
{
	float skillTime;
	public UISprite timeGauge;
	public UISprite skillGauge;
	
	float limitTime = 0.5f;
	public float LimitTime { get { return limitTime; } set { limitTime = value; } }
	
	public float SkillTime { get { return skillTime; } set { skillTime = value; } }
	
	static csGaugeManager inst;
	public static csGaugeManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType(typeof(csGaugeManager)) as csGaugeManager;
			}
			return inst;
		}
	}
	
	bool isAtk;
	
	int preHighest;
	
	public int casheHighest;
	
	void Start()
	{
		preHighest = csData.Inst.GetInt(csWords.HIGHEST);
	}
	
	public void SkillGaugeUpdate(out float stime)
	{
		// Each call adds 1/16, so 16 calls fill the gauge to 1.
		skillTime += 0.0625f;
		skillGauge.fillAmount = skillTime;
		stime = skillTime;
	}
	
	public void SkillGuageInit()
	{
		skillTime = 0;
		skillGauge.fillAmount = skillTime;
	}
	
	public void CalculateHighest()
	{
		// The turn's combo is kept only if it beats both the stored record and the best so far.
		// The turn value is reset to 0 either way.
		if (csBattleStat.Inst.Highest > preHighest && csBattleStat.Inst.Highest > casheHighest)
		{
			casheHighest = csBattleStat.Inst.Highest;
		}
		csBattleStat.Inst.Highest = 0;
		csBattleStat.Inst.TurnUpdate();
	}
	
	public void UpdateHighest()
	{
		if (casheHighest > preHighest)
		{
			csGooglePlay.Inst.SummitScores("YOUR_LEADERBOARD_ID", casheHighest);
			csData.Inst.Set(csWords.HIGHEST, casheHighest);	
			
			// If the Twitter account is authorized, a message with the new record is posted.
			if (AndroidTwitterManager.Instance.IsAuthed)
			{
				string s = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ?  "Highest combo! " + casheHighest + " in Tales of Clicker Knight RPG " + csWords.APP_HOMEPAGE + " #talesofclickerknightrpg" : "나의 최고 기록! " + casheHighest + " 테일즈 오브 클리커 나이트 RPG " + csWords.APP_HOMEPAGE + " #talesofclickerknightrpg";
				AndroidTwitterManager.Instance.Post(s);
			}
		}
	}
	
	public IEnumerator TimeCal()
	{
		while (true)
		{
			yield return null;
			TimeGaugeUpdate();
		}
	}
	
	void TimeGaugeUpdate()
	{
		limitTime -= Time.deltaTime;
		
		timeGauge.fillAmount = limitTime/csData.Inst.MaxLimitTime;
		
		// limitTime is not refilled here, so this branch runs every frame until other code sets
		// LimitTime. The isAtk flag limits enemy attacks to one start per 0.25 s.
		if (limitTime <= 0)
		{
			SkillGuageInit();
			CalculateHighest();
			EnemyAttack();
		}
	}
	
	void EnemyAttack()
	{
		if ( isAtk ) return;
		
		isAtk = true;
		if (csBattleManager.Inst)
		{
			csBattleManager.Inst.StartCoroutine("EnemyAttack");
		}
		else if (csSpecial.Inst)
		{
			csSpecial.Inst.StartCoroutine("EnemyAttack");
		}
		Invoke("SetIsAtkFalse", 0.25f);
	}
	
	void SetIsAtkFalse()
	{
		isAtk = false;
	}
}
