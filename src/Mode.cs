using UnityEngine;

/// <summary>
/// One difficulty mode, with separate names for display, saved preferences and the database table.
/// </summary>
[System.Serializable]
public class Mode {
	// The name displayed in the Label, Text in UI. Eg. Easy
	public string displayName;
	// The name of the PlayerPrefs data. Eg. Easy
	public string playerPrefsName;
	// The table name of database.
	public string databaseName;

	public Mode(){
		displayName = "Easy";
		playerPrefsName =  "Easy";
		databaseName = "Easy";
	}


}
