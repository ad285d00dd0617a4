// Stand-in for Google Analytics (the service cannot be had here): prints what it would send.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogEvent(string category, string action) { Debug.Log("Analytics: event " + category + " / " + action); }
	public void LogScreen(string name) { Debug.Log("Analytics: screen " + name); }
}
