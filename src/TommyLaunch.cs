/*
 * A coroutine started in Start waits 2.3 seconds, plays the attached audio and sets startLaunch.
 * From then on, Update pushes the rigidbody upward every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TommyLaunch : MonoBehaviour {
	
	
	//Let's Go Tommy
	public bool startLaunch;
	
	public virtual void Start () {
	StartCoroutine(launch());
	}
	
	public virtual IEnumerator launch () {	
	var audioDelay = 2.3f;
	yield return new WaitForSeconds(audioDelay);
	audio.Play();
	startLaunch = true;
	
	}
	
	public virtual void Update () {
	if (startLaunch)
	rigidbody.AddForce(0,4,0);
	}
}
