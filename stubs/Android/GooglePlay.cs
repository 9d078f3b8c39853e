// Stand-in for the Android native plug-in's game service: local sign-in, achievements and scores kept in memory, UI calls logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GPAchievementState { STATE_REVEALED, STATE_UNLOCKED }

public class GooglePlayConnectionResult {
	public bool IsSuccess;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static GPConnectionState State { get; private set; }

	static GooglePlayConnection(){
		Engine.OnReset += () => { ActionConnectionResultReceived = null; State = GPConnectionState.STATE_DISCONNECTED; };
	}

	// Signs in on the device itself; nothing leaves the machine.
	public void Connect(){
		if(State == GPConnectionState.STATE_CONNECTED)
			return;
		State = GPConnectionState.STATE_CONNECTED;
		Engine.Log("[gameservice] signed in");
		if(ActionConnectionResultReceived != null)
			ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
	}
}

public class GPAchievement {
	public GPAchievementState State = GPAchievementState.STATE_REVEALED;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
	readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public void SubmitScoreById(string id, long score){
		long best;
		if(!scores.TryGetValue(id, out best) || score > best)
			scores[id] = score;
		Engine.Log("[gameservice] score " + score + " submitted to " + id);
	}

	public GPAchievement GetAchievement(string id){
		GPAchievement a;
		if(!achievements.TryGetValue(id, out a))
			achievements[id] = a = new GPAchievement();
		return a;
	}

	public void UnlockAchievementById(string id){
		GetAchievement(id).State = GPAchievementState.STATE_UNLOCKED;
		Engine.Log("[gameservice] achievement unlocked: " + id);
	}

	/// <summary>
	/// Only logs here. The plug-in fetches the player's achievements from Google Play, while here
	/// their states come only from UnlockAchievementById.
	/// </summary>
	public void LoadAchievements(){
		Engine.Log("[gameservice] achievements loaded");
	}

	public void ShowAchievementsUI(){
		int n = 0;
		foreach(GPAchievement a in achievements.Values)
			if(a.State == GPAchievementState.STATE_UNLOCKED)
				n++;
		Engine.Log("[gameservice] achievements shown: " + n + " unlocked");
	}

	public void ShowLeaderBoardById(string id){
		long best;
		scores.TryGetValue(id, out best);
		Engine.Log("[gameservice] leaderboard " + id + " shown: best " + best);
	}
}
