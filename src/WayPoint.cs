/*
 * A marker behaviour with no logic; Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class WayPoint : MonoBehaviour {
	
	public virtual void Start () {
	
	}

	public virtual void Update () {
	}
}
