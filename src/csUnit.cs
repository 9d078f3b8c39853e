using UnityEngine;
using System.Collections;

/// <summary>
/// A fighter on the battle grid: slots 0..5 are the party, 6..11 the enemies. Hits the unit in a
/// grid slot, shows its HP, and leaves the grid when it falls.
/// </summary>
public class csUnit : MonoBehaviour
{
	[HideInInspector]
	public int loc;
	[HideInInspector]
	public int classID;

	[SerializeField]
	tk2dSpriteAnimator tkAnim;
	[SerializeField]
	csStat statSc;
	[SerializeField]
	Transform rightHand;
	[SerializeField]
	tk2dTextMesh hpTxt;

	public tk2dSpriteAnimator TkAnim { get { return tkAnim; } }

	public Transform GetRightHand()
	{
		return rightHand;
	}

	public csStat GetStatSc()
	{
		return statSc;
	}

	public void UpdateHP()
	{
		hpTxt.text = statSc.HP.ToString();
	}

	void OnEnable()
	{
		StartCoroutine("WalkIn");
	}

	/// <summary>
	/// A wave's enemy is set right of its slot before its loc is given, so this looks a frame
	/// later: one not yet on the grid walks into its slot, takes it and starts the fight. Bosses
	/// are put on the grid by their deployer and come in by its own tween.
	/// </summary>
	IEnumerator WalkIn()
	{
		yield return null;

		if (loc < 6 || csGrid.Inst.GridUnits[loc] == this || transform.localPosition.x <= csGrid.Inst.GridVecs[loc].x)
			yield break;

		LeanTween.move(gameObject, csGrid.Inst.GridVecs[loc], 2).setEase(csBattleStat.Inst.easeMoveType).setOnComplete(Arrive);
	}

	void Arrive()
	{
		csGrid.Inst.GridUnits[loc] = this;

		if (csBattleManager.Inst)
			csBattleManager.Inst.ReadyToBattle();
		else
			csSpecial.Inst.ReadyToBattle();
	}

	/// <summary>
	/// Damage is the attacker's ATK less the target's DEF, at least 1. A fallen unit does not
	/// strike.
	/// </summary>
	public void Attack(int target)
	{
		if (statSc.HP <= 0)
			return;

		csUnit targetSc = csGrid.Inst.GridUnits[target];
		int dmg = Mathf.Max(1, statSc.ATK - targetSc.GetStatSc().DEF);

		csBattleStat.Inst.HitSound();
		targetSc.Damaged(dmg);
	}

	void Damaged(int dmg)
	{
		statSc.HP = Mathf.Max(0, statSc.HP - dmg);
		UpdateHP();

		if (statSc.HP > 0)
		{
			// Run on this unit: the number is dropped if the unit falls before it shows.
			StartCoroutine(csHUDManager.Inst.HUDUpdate(transform, (loc < 6) ? Color.red : Color.white, dmg.ToString()));
			return;
		}

		csGrid.Inst.GridUnits[loc] = null;
		gameObject.SetActive(false);

		if (loc >= 6)
		{
			csBattleStat.Inst.Kill++;
			csBattleStat.Inst.gold += statSc.Gold;
			csBattleStat.Inst.GoldUpdate();

			Transform coinTf = csObjectPool.Inst.GetObj(2);
			coinTf.position = transform.position;
			coinTf.gameObject.SetActive(true);

			// The wave's last enemy sends the party on.
			csBattleStat.Inst.NumOfEnemy--;
			if (csBattleStat.Inst.NumOfEnemy == 0)
				Controller().StartCoroutine("MoveForward");
		}
		else
		{
			csBattleStat.Inst.Death++;

			csBattleStat.Inst.NumOfPlayer--;
			if (csBattleStat.Inst.NumOfPlayer == 0)
				csBattleStat.Inst.ShowResult("Loss");
		}
	}

	MonoBehaviour Controller()
	{
		if (csBattleManager.Inst)
			return csBattleManager.Inst;
		return csSpecial.Inst;
	}
}
