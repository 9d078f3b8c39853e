using UnityEngine;

/// <summary>
/// The "specialevent" level: marks the special stage's event as seen, then goes on to its battle.
/// </summary>
public class csSpecialEvent : MonoBehaviour
{
	void Start()
	{
		// EnterBattle plays this while SPECIAL_EVENT is Special - 1, so once per special stage.
		csData.Inst.Set(csWords.SPECIAL_EVENT, csData.Inst.Special);

		csData.Inst.sceneName = "special";
		Application.LoadLevel("load");
	}
}
