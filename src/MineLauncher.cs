/*
 * On each enable, destroys any mines still parented here and spawns four new children at the
 * MineAT to MineDT points. Fire then launches them one per call, in A, B, C, D order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MineLauncher : MonoBehaviour
{
	public Transform MineAT;

	public Transform MineBT;

	public Transform MineCT;

	public Transform MineDT;

	public float fireRate;

	private float nextFire;

	private Mine MineA;

	private Mine MineB;

	private Mine MineC;

	private Mine MineD;

	public Mine prefab;

	public GUITexture crossHairs;

	public MineLauncher()
	{
		fireRate = 0.2f;
	}

	public virtual void OnEnable()
	{
		// BroadcastMessage reaches this object's empty Kill and every child Mine, so unlaunched
		// mines explode before replacements spawn; launched mines are detached and not reached.
		BroadcastMessage("Kill");
		StartCoroutine_Auto(inst());
	}

	public virtual IEnumerator inst()
	{
		MineA = (Mine)UnityEngine.Object.Instantiate(prefab, MineAT.position, MineAT.rotation);
		MineB = (Mine)UnityEngine.Object.Instantiate(prefab, MineBT.position, MineAT.rotation);
		MineC = (Mine)UnityEngine.Object.Instantiate(prefab, MineCT.position, MineAT.rotation);
		MineD = (Mine)UnityEngine.Object.Instantiate(prefab, MineDT.position, MineAT.rotation);
		MineA.transform.parent = transform;
		MineB.transform.parent = transform;
		MineC.transform.parent = transform;
		MineD.transform.parent = transform;
		yield return new WaitForSeconds(0.05f);
	}

	public virtual void Fire()
	{
		// Calls are throttled to one per fireRate seconds. With 0.2, a call at time 1.0 sets
		// nextFire to 1.2, and calls before then do nothing. After all four mines have fired,
		// calls only advance nextFire.
		if (Time.time > nextFire)
		{
			nextFire = Time.time + fireRate;
			if (!MineA.fire)
				StartCoroutine_Auto(MineA.FireMine());
			else if (!MineB.fire)
				StartCoroutine_Auto(MineB.FireMine());
			else if (!MineC.fire)
				StartCoroutine_Auto(MineC.FireMine());
			else if (!MineD.fire)
				StartCoroutine_Auto(MineD.FireMine());
		}
	}

	public virtual void Kill()
	{
	}
}
