/*
 * Holds the labels for the daily and all-time score scopes, which default to Daily and Global.
 */
using UnityEngine;

[System.Serializable]
public class ScoreScopeSettings {
	
	public string dailyName;
	public string allTimeName;

	public ScoreScopeSettings(){
		dailyName = "Daily";
		allTimeName = "Global";
	}

}
