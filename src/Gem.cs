/*
 * Keeps the object's Animation component off from Start until Animate turns it on; DeAnimate turns
 * it off again.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Gem : MonoBehaviour
{
	public virtual void Start()
	{
		animation.enabled = false;
	}

	public virtual void Update()
	{
	}

	public virtual void Animate()
	{
		animation.enabled = true;
	}

	public virtual void DeAnimate()
	{
		animation.enabled = false;
	}
}
