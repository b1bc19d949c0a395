using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Missile power-up: on enable it makes one missile per spot, held on the car until fired; each
/// accepted Fire sends the next one at the nearest other car.
/// </summary>
[Serializable]
public class MissileLauncher : MonoBehaviour
{
	public Transform[] spots;

	public Missile prefab;

	public float fireRate;

	private float nextFire;

	public int damage;

	public int lifeSpan;

	public int trackAccuracy;

	private Missile[] missiles;

	public MissileLauncher()
	{
		fireRate = 0.5f;
		missiles = new Missile[0];
	}

	/// <summary>
	/// Missiles left unfired from the last use are removed, then fresh ones are made and parented
	/// to the launcher; firing clears the parent.
	/// </summary>
	public virtual void OnEnable()
	{
		foreach (Missile old in missiles)
			if (old && old.transform.parent == transform)
				Destroy(old.gameObject);
		missiles = new Missile[spots.Length];
		for (int i = 0; i < spots.Length; i++)
		{
			missiles[i] = (Missile)Instantiate(prefab, spots[i].position, spots[i].rotation);
			missiles[i].transform.parent = transform;
		}
	}

	public virtual void Fire()
	{
		// Calls are ignored until fireRate seconds have passed since the last accepted shot.
		if (Time.time <= nextFire)
			return;
		nextFire = Time.time + fireRate;
		GameObject target = nearestCar();
		if (!target)
			return;
		foreach (Missile missile in missiles)
			if (missile && missile.transform.parent == transform)
			{
				missile.Fire(target, transform.root.gameObject, damage, lifeSpan, trackAccuracy);
				return;
			}
	}

	/// <summary>
	/// The closest car tagged Player other than this launcher's own.
	/// </summary>
	public virtual GameObject nearestCar()
	{
		GameObject nearest = null;
		float best = float.MaxValue;
		foreach (GameObject car in GameObject.FindGameObjectsWithTag("Player"))
		{
			float distance = (car.transform.position - transform.position).sqrMagnitude;
			if (car != transform.root.gameObject && distance < best)
			{
				best = distance;
				nearest = car;
			}
		}
		return nearest;
	}
}
