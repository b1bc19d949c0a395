/*
 * Gives the car a random power-up when it drives into a trigger tagged "PickUp", then restores
 * that pickup after three seconds. Start reads whether the root car is the player and, only then,
 * finds the crosshair texture.
 */
using System;
using UnityEngine;

[Serializable]
public class CarPowerUps : MonoBehaviour
{
    public GameObject PowerUps;
    public GameObject MiniGunLaser;
    public GameObject MissileLauncher;
    public GameObject Boost;
    GUITexture crossHairs;
    float collectRate = 0.01f;
    /// <summary>
    /// Earliest Time.time at which another pickup counts; each collect sets it collectRate seconds
    /// ahead.
    /// </summary>
    float nextCollect;
    bool isPlayer;
    GameObject crossHairObject;

    public virtual void Start()
    {
        CarSettings carSettings = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
        isPlayer = carSettings.isPlayer;

        if (isPlayer)
        {
            crossHairObject = GameObject.Find("CrossHair");
            // AI cars leave crossHairs null, so the crosshair step below is skipped for them.
            crossHairs = (GUITexture)crossHairObject.GetComponent(typeof(GUITexture));
        }
    }

    public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "PickUp" && Time.time > nextCollect)
        {
            nextCollect = Time.time + collectRate;

            if (crossHairs)
            {
                Rect inset = crossHairs.pixelInset;
                // An x inset of -999 moves the crosshair off screen.
                inset.x = -999;
                crossHairs.pixelInset = inset;
            }
            other.gameObject.SetActive(false);
            // Turns every child power-up off, then re-enables only the parent, so just the one
            // chosen below ends up active.
            PowerUps.gameObject.SetActiveRecursively(false);
            PowerUps.gameObject.SetActive(true);
            audio.Play();
            // The integer maximum is exclusive, so this yields 1, 2 or 3.
            int random = UnityEngine.Random.Range(1, 4);
            if (random == 1)
            {
                MiniGunLaser.gameObject.SetActiveRecursively(true);
            }
            else if (random == 2)
            {
                MissileLauncher.gameObject.SetActiveRecursively(true);
            }
            else if (random == 3)
            {
                Boost.gameObject.SetActiveRecursively(true);
            }

            yield return new WaitForSeconds(3);

            other.gameObject.SetActive(true);
        }
    }
    
        public virtual void Main() { }
}
