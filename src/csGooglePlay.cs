/*
 * Bridges the game to Google Play Games sign-in, leaderboards and achievements. Awake subscribes
 * to the connection-result event, Start connects after a half-second delay, and OnDestroy
 * unsubscribes. A successful connection loads achievements, submits the stored best score and, on
 * the first success only, starts an unlock pass on csUpdate. Every public call acts only while
 * connected. Its exceptions are swallowed, and a dialog shows them only in debug builds.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;
public class csGooglePlay : MonoBehaviour {
	private static csGooglePlay inst;
	public static csGooglePlay Inst{
		get{
			if(inst == null){
				inst = FindObjectOfType<csGooglePlay>();
			}
			return inst;
		}
	}
	
	/// <summary>
	/// Skips unsubscribing when the connection singleton reports itself destroyed, so shutdown
	/// order does not matter.
	/// </summary>
	void OnDestroy(){
		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed){
			GooglePlayConnection.ActionConnectionResultReceived-=ActionConnectionResultReceived;
		}
	}
	
	void Awake() {
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	}
	
	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		GooglePlayConnection.Instance.Connect();
	}
	
	
	/// <summary>
	/// Scores sent while disconnected are dropped, not queued. The connection callback resubmits
	/// the saved best score instead.
	/// </summary>
	public void SummitScores(string str, int score){
		try {
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				GooglePlayManager.Instance.SubmitScoreById(str, score);
			} 
		} catch(Exception e) {
			if(Debug.isDebugBuild) {
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}
	
	public void UnlockAchievement(string str){
		try {
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				// Only achievements in the revealed state are unlocked, so hidden ones and ones
				// already unlocked are skipped.
				if(GooglePlayManager.Instance.GetAchievement(str).State == GPAchievementState.STATE_REVEALED) {
					GooglePlayManager.Instance.UnlockAchievementById(str);
				} 
			} 
		} catch(Exception e) {
			if(Debug.isDebugBuild) {
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}
	
	public void ShowAchievement(){
		try {
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				GooglePlayManager.Instance.ShowAchievementsUI();
			} else {
				GooglePlayConnection.Instance.Connect();
			}
		}catch(Exception e) {
			if(Debug.isDebugBuild) {
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}
	
	public void ShowLeaderBoards(){
		try {
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				GooglePlayManager.Instance.ShowLeaderBoardById("YOUR_LEADERBOARD_ID");
			} else {
				GooglePlayConnection.Instance.Connect();
			}
		}catch(Exception e) {
			if(Debug.isDebugBuild) {
				AndroidMessage.Create("ERROR", e.ToString());
			}
		}
	}
	
	
	void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		
		if(result.IsSuccess) {
			GooglePlayManager.Instance.LoadAchievements();
			SummitScores("YOUR_LEADERBOARD_ID", csData.Inst.GetInt(csWords.HIGHEST));
			
			// The GOOGLEPLAY flag is saved as 1 before the coroutine starts, so the UnlockAch pass
			// runs once per saved data, not once per login. It needs a csUpdate component on this
			// same GameObject.
			if(csData.Inst.GetInt("GOOGLEPLAY") == 0){
				csData.Inst.Set("GOOGLEPLAY", 1);
				csUpdate up = GetComponent<csUpdate>();
				up.StartCoroutine("UnlockAch");
			}
		} 
		
	}
}
