// Stand-in for the analytics service behind csAnalysis: every event logged.
using UnityEngine;

public static class AnalyticsService {
	public static void LogEvent(string category, params string[] fields){
		Engine.Log("[analytics] " + category + (fields.Length > 0 ? " " + string.Join(" ", fields) : ""));
	}
}
