/*
 * On each enable, finds "Main Camera" and runs its CamMouseOrbit SetRotation(82) coroutine, hosted
 * on this component.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class rotateToCar : MonoBehaviour
{
	public GameObject camGO;

	public CamMouseOrbit cam;

	public virtual void OnEnable()
	{
		camGO = GameObject.Find("Main Camera");
		cam = (CamMouseOrbit)camGO.GetComponent(typeof(CamMouseOrbit));
		StartCoroutine_Auto(cam.SetRotation(82.0f));
	}

	public virtual void Update()
	{
	}
}
