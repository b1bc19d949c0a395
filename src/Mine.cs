/*
 * A mine waits scaled down under its launcher until FireMine detaches it and restores full scale.
 * After 0.3 seconds it gains a collider and a rotation-locked rigidbody. Kill spawns the effect
 * prefab at the mine and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Mine : MonoBehaviour
{
	public EffectSequencer prefab;

	private Transform tr;

	public bool fire;

	public Rigidbody rb;

	private Transform paren;

	public float fireRate;

	private float nextFire;

	public GameObject owner;

	public Mine()
	{
		fireRate = 0.5f;
	}

	public virtual void OnEnable()
	{
		transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
	}

	public virtual IEnumerator FireMine()
	{
		owner = transform.parent.gameObject;
		tr = transform;
		transform.parent = null;
		transform.localScale = new Vector3(1, 1, 1);
		yield return new WaitForSeconds(0.3f);
		gameObject.AddComponent("SphereCollider");
		gameObject.AddComponent("Rigidbody");
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		// fire becomes true only after the physics components exist; MineLauncher reads it to skip
		// mines already launched.
		fire = true;
	}

	public virtual void Kill()
	{
		UnityEngine.Object.Instantiate(prefab, transform.position, transform.rotation);
		UnityEngine.Object.Destroy(gameObject);
	}
}
