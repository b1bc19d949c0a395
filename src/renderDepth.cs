/*
 * Sets this renderer's material render queue to rDepth at start and in renderFront, and to 3000 in
 * renderNormal; higher queues draw later.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class renderDepth : MonoBehaviour
{
	public int rDepth;

	public renderDepth()
	{
		rDepth = 3001;
	}

	public virtual void Start()
	{
		renderer.material.renderQueue = rDepth;
	}

	public virtual void renderFront()
	{
		renderer.material.renderQueue = rDepth;
	}

	public virtual void renderNormal()
	{
		renderer.material.renderQueue = 3000;
	}
}
