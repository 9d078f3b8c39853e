using UnityEngine;

// The "load" level: a tip (English only) while csLoading waits, then the level csData.sceneName names.
public static partial class Scenes {

	static void RegisterLoad(){
		Engine.RegisterLevel("load", () => {
			GameObject root = Obj("Loading");
			GameObject hintGo = Obj("Hint", root, false);
			csHint hint = Add<csHint>(root);
			hint.hintGo = hintGo;
			hint.hintLbl = Label("HintLabel", hintGo);
			Add<csLoading>(root);
		});
	}
}
