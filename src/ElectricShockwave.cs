/*
 * Hides the shockwave object and all of its children a set number of seconds after each enable,
 * two by default.
 */
using UnityEngine;
using System.Collections;

public class ElectricShockwave : MonoBehaviour {
	public float autoDisableAfter = 2.0f;

	public virtual void OnEnable() {
		StartCoroutine(DeactivateCoroutine(this.autoDisableAfter));
	}
	
	public virtual IEnumerator DeactivateCoroutine(float t) {
		yield return new WaitForSeconds(t);
		this.gameObject.SetActiveRecursively(false);
	}
}
