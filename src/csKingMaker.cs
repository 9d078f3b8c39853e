using UnityEngine;

/// <summary>
/// Lobby box, beside csMercManager, that turns a max-level unit into the king (class -1). Promote
/// opens it only while all nine jewels (MISC_QUANT + 9..17) are held and no king exists yet.
/// </summary>
public class csKingMaker : MonoBehaviour
{
	public UISprite[] changeSprs;

	[SerializeField]
	UILabel statLbl;
	[SerializeField]
	GameObject box;

	int trID;
	float[] stats;

	csMercManager mercSc;

	void Awake()
	{
		mercSc = GetComponent<csMercManager>();
	}

	/// <summary>
	/// The unit's class beside the king's.
	/// </summary>
	public void SetUnitSprite(int cls)
	{
		changeSprs[0].spriteName = csWords.clsStr + cls;
		changeSprs[1].spriteName = csWords.clsStr + (-1);
	}

	public void PreSetUnit(int id, float[] stts)
	{
		trID = id;
		stats = stts;
		statLbl.text = csInfo.Inst.GetHPLetter() + stats[0].ToString("0") + " " + csInfo.Inst.GetATLetter() + stats[1].ToString("0") + " " + csInfo.Inst.GetDFLetter() + stats[2].ToString("0") + " " + csInfo.Inst.GetLKLetter() + stats[3].ToString("0");
	}

	public void SetActive(bool b)
	{
		box.SetActive(b);
	}

	/// <summary>
	/// The box's button: one of each jewel is spent, the unit's class becomes -1 and the king is
	/// recorded, which opens the king's road and lets the king level past MaxULevel.
	/// </summary>
	public void MakeKing()
	{
		for (int i = 9; i <= 17; i++)
		{
			csData.Inst.Set(csWords.MISC_QUANT + i, csData.Inst.GetInt(csWords.MISC_QUANT + i) - 1);
		}
		csData.Inst.Set(csWords.CLASS + trID, -1);
		csData.Inst.Set(csWords.IS_THERE_KING, 1);

		csMercTemplate row = mercSc.CasheMrcTmplt;
		row.SetClass(-1);
		row.SetStar(csData.Inst.GetStar(-1));
		row.SetDisplay();
		mercSc.SetClass(-1);
		mercSc.SetStar(row.GetStar());
		mercSc.SetUnitCost(row.GetLevel());

		SetActive(false);
		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
		csLobbyManager.Inst.OpenKingsload();
		csLobbyManager.Inst.EventSound();
	}
}
