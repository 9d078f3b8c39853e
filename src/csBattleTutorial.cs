/*
 * Pauses the battle for a tutorial message by setting the TUTORIAL state and a zero time scale,
 * with the text chosen by language. Continue restores normal time, saves completion, returns to
 * MOVE and removes this object.
 */
using UnityEngine;

public class csBattleTutorial : MonoBehaviour {

	[SerializeField]
	UILabel tutorLbl;

	void Start()
	{
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.TUTORIAL;

		Time.timeScale = 0;

		// English shows the English text; every other language shows the Korean text.
		tutorLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Read this information to help you defeat the monster king!" : "허허 어쩌다보니 여기까지 따라 왔군\r\n도움되는 내용을 좀 적어봤네\r\n스킬 게이지는 콤보로 채울 수 있네\r\n건투를 비네";
	}

	public void Continue()
	{
		Time.timeScale = 1;

		csData.Inst.Set (csWords.TUTORIAL_COMPLETE, true);

		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;

		Destroy (gameObject);
	}
}
