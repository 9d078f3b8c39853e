using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on csGooglePlay's object: on the first sign-in, unlocks the achievements the save had
/// already earned.
/// </summary>
public class csUpdate : MonoBehaviour
{
	IEnumerator UnlockAch()
	{
		// lets the achievement states load first
		yield return new WaitForSeconds(1f);

		int kill = csData.Inst.GetInt(csWords.KILL);
		if (kill >= 100) csGooglePlay.Inst.UnlockAchievement("ach_kill_100");
		if (kill >= 1000) csGooglePlay.Inst.UnlockAchievement("ach_kill_1000");
		if (kill >= 10000) csGooglePlay.Inst.UnlockAchievement("ach_kill_10000");

		int combo = csData.Inst.GetInt(csWords.HIGHEST);
		if (combo >= 50) csGooglePlay.Inst.UnlockAchievement("ach_combo_50");
		if (combo >= 200) csGooglePlay.Inst.UnlockAchievement("ach_combo_200");

		int stage = csData.Inst.GetInt(csWords.CLEAR_STAGE);
		if (stage >= 91) csGooglePlay.Inst.UnlockAchievement("ach_chapter_9");
		if (stage >= 331) csGooglePlay.Inst.UnlockAchievement("ach_chapter_33");

		if (csData.Inst.GetInt(csWords.SPECIAL_CLEAR) >= 6) csGooglePlay.Inst.UnlockAchievement("ach_special_6");
		if (csData.Inst.GetInt(csWords.IS_THERE_KING) > 0) csGooglePlay.Inst.UnlockAchievement("ach_king");
	}
}
