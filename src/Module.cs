/*
 * Holds on/off display switches, all defaulting to true. Being serializable, they can be edited in
 * the Inspector of an owning component.
 */
using UnityEngine;

[System.Serializable]
public class Module {

	public bool showStatus;
	public bool showScores;
	public bool showUserScore;
	public bool showSendScore;

	public bool showDifficultySwitch;
	public bool showScopeSwitch;

	public Module(){
		showStatus = true;
		showScores = true;
		showUserScore = true;
		showSendScore = true;

		showDifficultySwitch = true;
		showScopeSwitch = true;
	}

}
