/*
 * While anything stays inside this trigger, sends onObstacleDetect with 1 to Buggy on each physics
 * step.
 */
using UnityEngine;

[System.Serializable]
public class Sensor : MonoBehaviour {
	
	//Parent Object
	public GameObject Buggy;
	

	public virtual void Start () {
	
	}
	
	public virtual void OnTriggerStay (Collider other) {
	
	
	Buggy.SendMessage("onObstacleDetect", 1);
	
	}
}
