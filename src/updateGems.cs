/*
 * Each frame shows the saved "Currency" integer in this object's TextMesh, or 0 when the key is
 * unset.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class updateGems : MonoBehaviour
{
	public TextMesh gemCount;

	public virtual void Start()
	{
		gemCount = (TextMesh)GetComponent(typeof(TextMesh));
	}

	public virtual void Update()
	{
		gemCount.text = PlayerPrefs.GetInt("Currency") + string.Empty;
	}
}
