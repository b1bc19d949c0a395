/*
 * Keeps a car's gem score from trigger pickups and shows it on a TextMesh counter as "x" plus
 * three digits. Start must run before any trigger, because it fetches settings and countMesh.
 * sendGems adds gems with a ticking display and counts a kill. setGemsToZero banks the current
 * total and counts a death.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarGemPickUp : MonoBehaviour
{
	public int gemsStolen;
	public int gemsHadStolen;
	public int deathCount;
	public int killCount;
	public int gemCount;

	public GameObject gemCountDisplay;
	public TextMesh countMesh;
	
	private float collectRate = .01f;
	private float nextCollect;
	
	public CarSettings settings; 
	
	public virtual void Start()
	{
		settings  = ((CarSettings) transform.parent.GetComponent(typeof(CarSettings)));
		if(settings.isPlayer){
			gemCountDisplay = GameObject.Find("gemCount");
		}
		// Non-player cars skip the lookup, so gemCountDisplay must already be assigned before
		// Start.
		countMesh = ((TextMesh) gemCountDisplay.GetComponent(typeof(TextMesh)));
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter( Collider other ) 
	{
		if((other.tag == "Gem") && (Time.time > nextCollect)){
			// Pickups are throttled to one per 0.01 seconds, so overlapping gem triggers within
			// that window add once.
			nextCollect = Time.time + collectRate;
			other.gameObject.SetActiveRecursively(false);
			
			// Gem values come from object names: 5, 10 or 15. A "Gem"-tagged object with another
			// name is hidden but adds nothing.
			if(other.name == "1Gem"){
				gemCount+=5;
			}
			
			if(other.name == "2Gem"){
				gemCount+=10;
			}

			if(other.name == "5Gem"){
				gemCount+=15;
			}
			// {0:000} pads to three digits, so 7 shows as "x007".
			countMesh.text = string.Format("x{0:000}",gemCount);
			audio.Play();
		}

		if((settings.isPlayer) && (other.tag == "GemGroup")){
			other.gameObject.BroadcastMessage( "Animate", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public virtual void OnTriggerExit( Collider other )
	{

		if((settings.isPlayer) && (other.tag == "GemGroup")){
			other.gameObject.BroadcastMessage( "DeAnimate" ,  SendMessageOptions.DontRequireReceiver );
		}
	}

	public virtual IEnumerator sendGems(int numGems)
	{
		// countDown starts at the old total and rises one per 0.03-second step. For example, 20
		// plus 3 shows x021, x022, x023, then the final line shows gemCount.
		int countDown = gemCount;
		killCount++;
		gemsStolen+=numGems;
		gemCount+=numGems;

		for(int gem=0;gem<numGems;gem++){
			countDown++;
			countMesh.text = string.Format("x{0:000}",countDown);
			audio.Play();
			yield return new WaitForSeconds(.03f);
		}
		countMesh.text = string.Format("x{0:000}",gemCount);
	}

	public virtual void setGemsToZero()
	{
		// The total held at each death is added to gemsHadStolen before it is cleared.
		gemsHadStolen+=gemCount;
		deathCount++;
		gemCount=0;
		countMesh.text = string.Format("x{0:000}",gemCount);
	}
}
