// Stand-in for the Android native plug-in's +1 share button: shown/hidden state, logged as the player sees it.
using UnityEngine;

public enum AN_PlusBtnSize { SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_NONE }

public class AN_PlusButton {
	readonly string url;
	TextAnchor gravity;

	public bool IsShowed { get; private set; }

	public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation){
		this.url = url;
		IsShowed = true;
		Engine.Log("[plusbutton] shown: " + url);
	}

	public void SetGravity(TextAnchor gravity){
		this.gravity = gravity;
	}

	public void Show(){
		IsShowed = true;
		Engine.Log("[plusbutton] shown: " + url);
	}

	public void Hide(){
		IsShowed = false;
		Engine.Log("[plusbutton] hidden");
	}
}
