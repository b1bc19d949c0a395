/*
 * Collects gems on trigger contact, adding 1, 2 or 5 by object name, and shows the total as "x"
 * followed by the unpadded number. Settings come from the root object, and only the player
 * animates gem groups.
 */
using UnityEngine;

[System.Serializable]
public class GemCollector : MonoBehaviour 
{
	public int  gemCount  ;
	public GameObject  gemCountDisplay  ;
	public TextMesh  countMesh  ;
	public GameObject  gui3d  ;
	private float  collectRate  = .01f;
	private float  nextCollect  ;
	public CarSettings  settings  ;

	public virtual void Start()
	{
		settings = ((CarSettings) transform.root.GetComponent(typeof(CarSettings)));
		if(settings.isPlayer){
			gemCountDisplay = GameObject.Find("gemCount");
			// The player hides gui3d. Non-player cars keep it and need gemCountDisplay assigned
			// beforehand.
			gui3d.SetActiveRecursively(false);
		} 
		countMesh = ((TextMesh) gemCountDisplay.GetComponent(typeof(TextMesh)));
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter( Collider other  )
	{

		if((other.tag == "Gem") && (Time.time > nextCollect)){
			// Throttles pickups to one per 0.01 seconds.
			nextCollect = Time.time + collectRate;
			other.gameObject.SetActiveRecursively(false);

			if(other.name == "1Gem"){
				gemCount++;
			}

			if(other.name == "2Gem"){
				gemCount+=2;
			}

			if(other.name == "5Gem"){
				gemCount+=5;
			}
			// There is no padding here, so 7 shows as "x7".
			countMesh.text =  "x" + gemCount;
		}

		if((settings.isPlayer) && (other.tag == "GemGroup")){
			other.gameObject.BroadcastMessage( "Animate"  );
		}
	}
	
	public virtual void OnTriggerExit( Collider other  )
	{
		if((settings.isPlayer) && (other.tag == "GemGroup")){
			other.gameObject.BroadcastMessage( "DeAnimate" ,  SendMessageOptions.DontRequireReceiver );
		}
	}
}
