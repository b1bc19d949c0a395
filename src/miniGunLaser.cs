/*
 * Runs a minigun weapon that emits from two particle emitters only on frames after Fire was
 * called. Fire sets a one-frame flag and plays sound at most once per fireRate. Update consumes
 * the flag, emits, and spends one ammo per firing frame. At zero ammo, end hides the crosshair and
 * the PowerUps object. Start reads CarSettings on the root to decide whether to drive the player's
 * crosshair and ammo text, and OnEnable refills ammo for reuse.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class miniGunLaser : MonoBehaviour {
	public int accuracy = 1;
	public int damage = 1;
	public bool fire = false;
	public int ammoCount = 200;
	public int maxAmmoCount = 200;
	public ParticleEmitter LaserB;
	public ParticleEmitter LaserD;
	public ParticleCollision pColB;
	public ParticleCollision pColD;
	public GameObject PowerUps;
	public float fireRate = 0.5f;
	private float nextFire = 0.0f;
	private GameObject crossHairObject;
	public GUITexture crossHairs;
	public Transform target;
	private bool isPlayer;
	private bool ending;
	public GameObject weaponDisplayGO;
	public TextMesh weaponDisplay;
		
	public virtual void Start() {
		ammoCount = maxAmmoCount;
		// Random spread is 10 minus accuracy on x and y, so accuracy 1 gives a spread of 9.
		LaserB.rndVelocity = new Vector3(10 - accuracy,10 - accuracy,0);
		LaserD.rndVelocity = new Vector3(10 - accuracy,10 - accuracy,0);
		pColB.damage = damage;
		pColD.damage = damage;
		var carsettings = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
		isPlayer = carsettings.isPlayer;
		if( isPlayer ) {
			crossHairObject = GameObject.Find("CrossHair");
			crossHairs = (GUITexture)crossHairObject.GetComponent(typeof(GUITexture));
			weaponDisplayGO = GameObject.FindWithTag("WeaponDisplay");
			weaponDisplay = (TextMesh)weaponDisplayGO.GetComponent(typeof(TextMesh));
			weaponDisplay.text = "Minigun \n" + ammoCount;
		}
	}
		
	public virtual void OnEnable() {
		ammoCount = maxAmmoCount;
		ending = false;
		// On the first enable this can run before Start, when isPlayer is still false, so
		// weaponDisplay is not touched before it is found.
		if( isPlayer ) weaponDisplay.text = "Minigun \n" + ammoCount;
	}
		
	public virtual void Update() {
		if( crossHairs != null ) {
			// The crosshair inset is placed 32 pixels left of and below the target's screen point.
			Vector2 cScreenSpace = Camera.main.WorldToScreenPoint(target.position);
			Rect inset = crossHairs.pixelInset;
			inset.y = cScreenSpace.y - 32;
			inset.x = cScreenSpace.x - 32;
			crossHairs.pixelInset = inset;
		}
		if( fire ) {
			LaserB.emit = true;
			LaserD.emit = true;
			// Ammo falls once per firing frame, so 200 ammo lasts about 3.3 s of continuous fire
			// at 60 frames per second.
			ammoCount--;
			fire = false;
		} else {
			LaserB.emit = false;
			LaserD.emit = false;
		}
		// The ending flag keeps the end coroutine from starting again on later frames while ammo
		// stays at zero.
		if( ammoCount <= 0 && !ending ) { ending = true; StartCoroutine(end()); }
	}
		
	public virtual IEnumerator end() {
		if( isPlayer ) weaponDisplay.text = "None";
		PowerUps.animation.Play("LaserOut");
		yield return new WaitForSeconds(0.05f);
		if( crossHairs != null ) {
			Rect inset = crossHairs.pixelInset;
			// An x of -999 moves the crosshair off screen.
			inset.x = -999;
			crossHairs.pixelInset = inset;
		}
		if( isPlayer ) weaponDisplay.text = "None";
		PowerUps.gameObject.SetActiveRecursively(false);
	}
		
	public virtual void Fire() {
		if( isPlayer ) weaponDisplay.text = "Minigun \n" + ammoCount;
		fire = true;
		// The fire flag is set on every call, so emission and ammo use are not limited by
		// fireRate; only the sound is.
		if( Time.time <= nextFire ) return;
		nextFire = Time.time + fireRate;
		audio.Play();
	}
}
