/*
 * Runs a boost pickup. Each Fire call pushes the buggy forward, spends one ammo and sets a flag.
 * Update turns that flag into exhaust emission and sound. Once ammo reaches zero, Update starts
 * end once, which plays "LaserOut" and deactivates the PowerUps object. OnEnable refills ammo and
 * clears ending, so a reactivated boost starts full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boost : MonoBehaviour
{
	public GameObject weaponDisplayGO;

	public TextMesh weaponDisplay;

	public bool fire;

	public Rigidbody Buggy;

	public GameObject PowerUps;

	public int ammoCount;

	public int ammoCountMax;

	public int boostAmount;

	public ParticleSystem exhaust;

	public GUITexture crossHairs;

	private bool isPlayer;

	private bool ending;

	private GameObject crossHairObject;

	public Boost()
	{
		ammoCount = 200;
		ammoCountMax = 200;
		boostAmount = 1111111;
	}

	public virtual void Start()
	{
		ammoCount = ammoCountMax;
		// The root object must carry a CarSettings component; its isPlayer decides whether the
		// tagged WeaponDisplay text is found and updated.
		CarSettings data = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
		isPlayer = data.isPlayer;
		if (isPlayer)
		{
			weaponDisplayGO = GameObject.FindWithTag("WeaponDisplay");
			weaponDisplay = (TextMesh)weaponDisplayGO.GetComponent(typeof(TextMesh));
			weaponDisplay.text = "Boost \n" + ammoCount;
		}
	}

	public virtual void OnEnable()
	{
		ammoCount = ammoCountMax;
		ending = false;
		if (isPlayer)
			weaponDisplay.text = "Boost \n" + ammoCount;
	}

	public virtual void Update()
	{
		if (fire)
		{
			exhaust.enableEmission = true;
			// The flag is cleared every frame, so emission and audio continue only while Fire is
			// called each frame.
			fire = false;
			if (audio && !audio.isPlaying)
				audio.Play();
		}
		else
		{
			exhaust.enableEmission = false;
			if (audio)
				audio.Stop();
		}
		// end starts once; the next enable allows it again.
		if (ammoCount <= 0 && !ending)
		{
			ending = true;
			StartCoroutine_Auto(end());
		}
	}

	public virtual IEnumerator end()
	{
		if (isPlayer)
			weaponDisplay.text = "None";
		PowerUps.animation.Play("LaserOut");
		yield return new WaitForSeconds(0.05f);
		ammoCount = 200;
		if (isPlayer)
			weaponDisplay.text = "None";
		PowerUps.gameObject.SetActiveRecursively(false);
	}

	public virtual void Fire()
	{
		// The force is applied along the buggy's local forward axis and scaled by boostAmount.
		Buggy.AddRelativeForce(Vector3.fwd * boostAmount);
		ammoCount--;
		fire = true;
		if (isPlayer)
			weaponDisplay.text = "Boost \n" + ammoCount;
	}
}
