using UnityEngine;

// Every level of the game; the order of registration is the level index.
public static partial class Scenes {

	public static void RegisterAll(){
		RegisterLobby();
		RegisterLoad();
		RegisterBattles();
		for(int i = 0; i < 5; i++)
			Engine.RegisterLevel("map" + i, () => { });
	}
}
