/*
 * Serializable container holding a single array of Vector3 positions.
 */
using UnityEngine;

[System.Serializable]
public class VertexData
{
	public Vector3[] permaVerts;
}
