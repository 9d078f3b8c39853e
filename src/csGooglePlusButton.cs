/*
 * Wraps a single Google +1 button that points at this app's store page. It is created lazily and
 * then shown or hidden on request.
 */
using UnityEngine;

public class csGooglePlusButton : MonoBehaviour {

	private AN_PlusButton PlusButton;
	
	private static csGooglePlusButton inst;
	public static csGooglePlusButton Inst{
		get{
			return inst;
		}
	}
	void Awake(){
		inst = this;
	}
	
	/// <summary>
	/// Repeated calls reuse the existing button and just show it, so only one native button is ever
	/// built.
	/// </summary>
	public void Create(){
		if(PlusButton != null){
			ShowBtn();
			return;
		}
		string url = "https://market.android.com/details?id=" + csInfo.Inst.PKGName;
		PlusButton = new AN_PlusButton(url, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_NONE);
		PlusButton.SetGravity(TextAnchor.UpperRight);
	}
	
	/// <summary>
	/// Create must run first, because PlusButton is only assigned there.
	/// </summary>
	public void ShowBtn(){
		if(!PlusButton.IsShowed){
			PlusButton.Show();
		}
	}
	
	public void HideBtn(){
		if(PlusButton.IsShowed){
			PlusButton.Hide();
		}
	}
}
