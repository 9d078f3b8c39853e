using UnityEngine;
using System.Collections;

/// <summary>
/// The skill attack a full skill gauge fires: every party member on the grid strikes once.
/// </summary>
public class csSkillAttack : MonoBehaviour
{
	IEnumerator SkillAttack()
	{
		for (int i = 0; i < 6; i++)
		{
			if (!csGrid.Inst.GridUnits[i])
				continue;

			// Stops once the wave is down or the fight is over.
			if (csBattleStat.Inst.gState != csBattleStat.GAME_STATE.FIGHT)
				yield break;

			int target = csBattleStat.Inst.GetTarget(0);
			if (target == -1)
				yield break;

			csGrid.Inst.GridUnits[i].Attack(target);
			yield return new WaitForEndOfFrame();
		}
	}
}
