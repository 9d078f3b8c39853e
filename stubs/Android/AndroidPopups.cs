// Stand-in for the Android native plug-in's toasts, preloader and dialogs: each logged as the player would see it.
using UnityEngine;

public static class AndroidToast {
	public const int LENGTH_SHORT = 0;
	public const int LENGTH_LONG = 1;

	public static void ShowToastNotification(string text, int duration = LENGTH_SHORT){
		Engine.Log("[toast] " + text);
	}
}

public static class AndroidNativeUtility {
	public static void ShowPreloader(string title, string message){
		Engine.Log("[preloader] " + Join(title, message));
	}

	public static void HidePreloader(){
		Engine.Log("[preloader] hidden");
	}

	internal static string Join(string title, string message){
		return string.IsNullOrEmpty(title) ? message : title + ": " + message;
	}
}

public static class AndroidMessage {
	public static void Create(string title, string message){
		Engine.Log("[dialog] " + AndroidNativeUtility.Join(title, message));
	}
}
