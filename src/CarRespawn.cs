using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on the object "CarRespawn"; CDamage sends it the car that was knocked out, just before the
/// car deactivates itself.
/// </summary>
[System.Serializable]
public class CarRespawn : MonoBehaviour {
	
	public float respawnTime = 2.0f;
	
	//Back into the race where it was knocked out; CDamage.OnEnable reattaches its HUD
	public virtual IEnumerator Respawn (GameObject car) {
	yield return new WaitForSeconds(respawnTime);
	car.SetActive(true);
	}
	
	//Back at its start position
	public virtual IEnumerator RespawnAtStart (GameObject car) {
	yield return new WaitForSeconds(respawnTime);
	car.SetActive(true);
	CDamage damage = (CDamage)car.GetComponent(typeof(CDamage));
	damage.respawnAtStart();
	}
}
