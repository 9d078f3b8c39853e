// Stand-in for the Android native plug-in's Twitter manager: signed out unless a test signs in; posts logged.
using UnityEngine;

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager> {
	public bool IsAuthed { get; private set; }

	// Only tests call this: there is no Twitter account on this machine.
	public static void SignInForTest(){
		Instance.IsAuthed = true;
		Engine.Log("[twitter] signed in");
	}

	public void Post(string text){
		Engine.Log("[twitter] posted: " + text);
	}
}
