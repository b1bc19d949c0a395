using UnityEngine;

[System.Serializable]
public class loadIntro : MonoBehaviour {
	
	//Skip to main menu
	public virtual void load () {
	// Loads the scene by name, so it must be listed in the build settings.
	Application.LoadLevel("0CarSelect");
	
	}
	
	public virtual void Update () {
	
	}
}
