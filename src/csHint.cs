/*
 * Shows a random gameplay tip on a loading or menu screen when the current language is English.
 */
using UnityEngine;

public class csHint : MonoBehaviour {
	
	public GameObject hintGo;
	public UILabel hintLbl;
	
	/// <summary>
	/// Only English gets a tip; other languages keep hintGo in its scene state.
	/// </summary>
	void Awake(){
		if(Linguist.Inst.currentLanguage == LanguageUID.ENGLISH)
		{
			// Unity's integer Random.Range excludes its upper bound, so the result is 0 to 15.
			// This matches the sixteen numbered cases, so the empty default branch is not reached
			// from here.
			hintLbl.text = GetHint(Random.Range(0, 16));
			hintGo.SetActive(true);
		}
	}
	
	/// <summary>
	/// Maps a tip index to a fixed English string. Any index outside 0 to 15 falls through to the
	/// default and yields an empty label.
	/// </summary>
	string GetHint(int i){
		switch(i){
			default:
				return string.Empty;
			case 0:
				return "Tap on the correct column to attack";
			case 1:
				return "Enemies will attack if you tap on the wrong column";
			case 2:
				return "If you don’t tap, enemies will attack after a certain period of time";
			case 3:
				return "Skills are activated automatically when the skill gauge meter is full";
			case 4:
				return "Status effects explanation are available by pausing the battle and choose help menu";
			case 5:
				return "Your knight will be randomly promoted into a different class";
			case 6:
				return "Hire a sellsword by sharing your statistic on Twitter";
			case 7:
				return "Sellswords are unique mercenaries with above average equipment and statistics";
			case 8:
				return "Different classes have different innate abilities when promoted";
			case 9:
				return "Don’t forget to upgrade your skills and weapon";
			case 10:
				return "Buying any value of IAP will remove all ads and give you gems";
			case 11:
				return "Secret merchant sells hard to find upgrade items and more";
			case 12:
				return "Sell your excess items if you need gold";
			case 13:
				return "Scrolls contains valuable information";
			case 14:
				return "A hint about the game’s secret can only be found on a scroll";
			case 15:
				return "Visit the shop and earn free gems";
		}
	}
}
