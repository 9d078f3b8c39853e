// Stand-in for NGUI's UIButton: a click (SendMessage("OnClick")) runs its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick(){
		EventDelegate.Execute(onClick);
	}
}
