/*
 * Forwards particle hits to the hit object's root rigidbody. A root tagged "Player" gets
 * CDamage.ParticleCollision, and one tagged "Missile" gets Missile.ParticleCollision, each with
 * this root and damage.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ParticleCollision : MonoBehaviour
{
	public int damage;

	public ParticleCollision()
	{
		damage = 1;
	}

	public virtual void OnParticleCollision(GameObject other)
	{
		Rigidbody whatIgot = other.transform.root.rigidbody;
		if (whatIgot && whatIgot.tag == "Player")
		{
			CDamage script = (CDamage)whatIgot.GetComponent(typeof(CDamage));
			script.ParticleCollision(transform.root.gameObject, damage);
		}
		else if (whatIgot && whatIgot.tag == "Missile")
		{
			Missile script2 = (Missile)whatIgot.GetComponent(typeof(Missile));
			script2.ParticleCollision(transform.root.gameObject, damage);
		}
	}
}
