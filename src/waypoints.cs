/*
 * While the Fire3 axis reads above 0.2, places a copy of prefab one unit above this object, at
 * most once per fireRate seconds.
 */
using UnityEngine;
[System.Serializable]
public class waypoints : MonoBehaviour {
	
	public Transform prefab;
	public float fireRate = 0.5f;
	float nextFire = 0.0f;
	public int count = 0;

        public virtual void Update () {
                if (Time.time > nextFire && Input.GetAxisRaw("Fire3") > 0.2f)
                {
                     // The next drop is allowed only after fireRate seconds, so holding the button
                     // at 0.5 places two copies per second.
                     nextFire = Time.time + fireRate;
					
					var currentPosition = transform.position;
					currentPosition.y = currentPosition.y + 1;	
                
					var instance  = Instantiate(prefab, currentPosition, transform.rotation) as Transform;
					// Copies are named "0", "1", "2" and so on in placement order.
					instance.name = count.ToString();
					count++;
                }
                
        }
}
