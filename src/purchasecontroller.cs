/*
 * Unity component whose public handlers gems30, gems10, removeAds and Main do nothing when called;
 * Start only sets a local key string.
 */
using UnityEngine;

[System.Serializable]
public class purchasecontroller : MonoBehaviour {

	public purchasecontroller() {
	}
	public virtual void  Start (){
		string key = "YOUR_STORE_LICENSE_PUBLIC_KEY";
	}
	public virtual void  gems30 (){
	}
	public virtual void  gems10 (){
	}
	public virtual void  removeAds (){
	}

	public virtual void  Main (){
	}
}
