/*
 * Each frame, when a random draw exceeds 0.5, mirrors the object by negating its x scale.
 */
using UnityEngine;

[System.Serializable]
public class FlipSprite : MonoBehaviour {
	
	//Random flipping for sprites
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		if (Random.value > 0.5f)
		{
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}
	}
}
