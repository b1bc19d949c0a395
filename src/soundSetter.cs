/*
 * Start restores the saved master volume, defaulting to 1. turnSound toggles between mute and full
 * volume and saves the result.
 */
using UnityEngine;

[System.Serializable]
public class soundSetter : MonoBehaviour {
	
	
	//global mute button
	
	public virtual void Start () {
	var sound = PlayerPrefs.GetFloat("Sound", 1.0f);	
	AudioListener.volume = sound;
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void turnSound () {
	
	// Any volume of at least 0.1 counts as on, so the toggle mutes it.
	if (AudioListener.volume >= 0.1f)
	AudioListener.volume = 0;
	else 
	AudioListener.volume = 1;
	
	PlayerPrefs.SetFloat("Sound", AudioListener.volume);
	
	}
}
