using UnityEngine;

/// <summary>
/// The statistics box: the totals the battles save (kills, deaths, taps, best combo) and the
/// furthest stage cleared.
/// </summary>
public class csStatistic : MonoBehaviour
{
	[SerializeField]
	UILabel killLbl, deathLbl, tapLbl, successLbl, highestLbl, stageLbl;

	static csStatistic inst;
	public static csStatistic Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csStatistic>();
			}
			return inst;
		}
	}

	/// <summary>
	/// CLEAR_STAGE shows as chapter-stage from its tens and units, so 45 reads "4-5".
	/// </summary>
	public void SetStatistic()
	{
		killLbl.text = csData.Inst.GetInt(csWords.KILL).ToString();
		deathLbl.text = csData.Inst.GetInt(csWords.DEATH).ToString();
		tapLbl.text = csData.Inst.GetInt(csWords.TOTAL_TAP).ToString();
		successLbl.text = csData.Inst.GetInt(csWords.SUCCESS_TAP).ToString();
		highestLbl.text = csData.Inst.GetInt(csWords.HIGHEST).ToString();
		int clr = csData.Inst.GetInt(csWords.CLEAR_STAGE);
		stageLbl.text = (clr / 10) + "-" + (clr % 10);
	}
}
