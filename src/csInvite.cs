using UnityEngine;

/// <summary>
/// The "invite" level after the first win over Special 6: the queen is saved and the ending opens.
/// The knight walks past her (csEnding turns her, csFollowCamera follows him), then the lobby.
/// </summary>
public class csInvite : MonoBehaviour
{
	[SerializeField]
	Transform chara;

	void Start()
	{
		csData.Inst.Set(csWords.SAVE_QUEEN, true);
		csData.Inst.Set(csWords.ENDING, true);

		LeanTween.moveLocalX(chara.gameObject, chara.localPosition.x + 8, 3).setOnComplete(End);
	}

	void End()
	{
		csData.Inst.Special = 0;
		csData.Inst.sceneName = "setting";
		Application.LoadLevel("load");
	}
}
