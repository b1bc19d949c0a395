using UnityEngine;
using System.Collections;

/// <summary>
/// The menu camera circles its target at a set distance and height.
/// </summary>
[System.Serializable]
public class CamMouseOrbit : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	public float height = 3.0f;
	public float angle = 0.0f;
	public int turnFrames = 10;
	
	/// <summary>
	/// Run with StartCoroutine. Swings the camera round the target to the given angle over
	/// turnFrames frames.
	/// </summary>
	public virtual IEnumerator SetRotation (float toAngle) {
	float fromAngle = angle;
	for (int i = 1; i <= turnFrames; i++) {
		angle = Mathf.LerpAngle(fromAngle, toAngle, (float)i / turnFrames);
		transform.position = target.position + Quaternion.Euler(0, angle, 0) * new Vector3(0, height, -distance);
		transform.LookAt(target);
		yield return null;
	}
	}
}
