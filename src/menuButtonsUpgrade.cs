/*
 * Handles one menu button, whose role comes from its Select and startRace flags. Start finds scene
 * objects, applies the saved buggy colour and, on a colour button, lists the colour ids unlocked
 * by saved level progress. A click plays a sound, then either shows the loading screen or hides
 * power-ups and menus. It then shows the objects for each set flag and, on a colour button, steps
 * to the next unlocked colour and saves it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class menuButtonsUpgrade : MonoBehaviour
{
	public bool missileSelect;

	public bool minigunSelect;

	public bool boostSelect;

	public bool shieldSelect;

	public bool mineSelect;

	public bool bodySelect;

	public bool colorSelect;

	public bool carSelect;

	public bool startRace;

	public GameObject missileLauncher;

	public GameObject minigun;

	public GameObject boost;

	public GameObject shield;

	public GameObject mine;

	public GameObject menuBoost;

	public GameObject menuMine;

	public GameObject menuMinigun;

	public GameObject menuMissile;

	public GameObject menuShield;

	public GameObject menuCar;

	public GameObject menus;

	public GameObject powerUps;

	public CarCustomization selectCar;

	public GameObject clickEnter;

	public int currentColor;

	public int colorsLength;

	public UnityScript.Lang.Array arr;

	public GameObject loadingScreen;

	public virtual void Start()
	{
		loadingScreen = GameObject.Find("GuiCamera/LoadingBG");
		clickEnter = GameObject.Find("clickEnter");
		// Without selectCar, currentColor stays 0 and colorsLength is left unset.
		if (selectCar)
		{
			currentColor = PlayerPrefs.GetInt("BuggyColor");
			selectCar.changeCarColor(currentColor);

			colorsLength = selectCar.materials.Length;
		}
		menus = GameObject.FindWithTag("Menus");
		if (colorSelect)
		{
			// Ids 0 and 1 are always listed; each other id is added only when its level key
			// exceeds its threshold, so arr stays in ascending id order.
			arr = new UnityScript.Lang.Array();
			arr.Push(0);
			arr.Push(1);
			if (PlayerPrefs.GetInt("T2MAXLVL") > 2)
				arr.Push(2);
			if (PlayerPrefs.GetInt("T1MAXLVL") > 0)
				arr.Push(3);
			if (PlayerPrefs.GetInt("T3MAXLVL") > 4)
				arr.Push(4);
			if (PlayerPrefs.GetInt("T2MAXLVL") > 5)
				arr.Push(5);
			if (PlayerPrefs.GetInt("T1MAXLVL") > 3)
				arr.Push(6);
			if (PlayerPrefs.GetInt("T3MAXLVL") > 7)
				arr.Push(7);
			if (PlayerPrefs.GetInt("T4MAXLVL") > 6)
				arr.Push(8);
			if (PlayerPrefs.GetInt("T4MAXLVL") > 9)
				arr.Push(9);
			// The saved value is a colour id; the cycle below counts positions in arr.
			for (int i = 0; i < arr.length; i++)
				if ((int)arr[i] == currentColor)
				{
					currentColor = i;
					break;
				}
		}
	}

	public virtual void OnMouseDown()
	{
		clickEnter.audio.Play();
		if (startRace)
		{
			// The loading screen moves to local x and y zero; z is kept.
			Vector3 pos = loadingScreen.transform.localPosition;
			pos.x = 0;
			loadingScreen.transform.localPosition = pos;
			pos = loadingScreen.transform.localPosition;
			pos.y = 0;
			loadingScreen.transform.localPosition = pos;
			int track = PlayerPrefs.GetInt("Track");
			int route = PlayerPrefs.GetInt("Route");
			if (track == 0)
				Application.LoadLevel(2);
		}
		else
		{
			// Deactivating recursively and then reactivating only the root leaves each parent
			// active with its children hidden, so the blocks below pick which children show.
			powerUps.SetActiveRecursively(false);
			powerUps.SetActive(true);
			menus.SetActiveRecursively(false);
			menus.SetActive(true);
		}
		if (missileSelect)
		{
			missileLauncher.SetActive(true);
			menuMissile.SetActiveRecursively(true);
		}
		if (minigunSelect)
		{
			minigun.SetActiveRecursively(true);
			menuMinigun.SetActiveRecursively(true);
		}
		if (boostSelect)
		{
			boost.SetActiveRecursively(true);
			menuBoost.SetActiveRecursively(true);
		}
		if (shieldSelect)
		{
			shield.SetActive(true);
			menuShield.SetActiveRecursively(true);
		}
		if (mineSelect)
		{
			mine.SetActive(true);
			menuMine.SetActiveRecursively(true);
		}
		if (carSelect)
			menuCar.SetActiveRecursively(true);
		if (colorSelect)
			if (currentColor < arr.length - 1)
			{
				currentColor++;
				PlayerPrefs.SetInt("BuggyColor", (int)arr[currentColor]);
				selectCar.changeCarColor((int)arr[currentColor]);
			}
			else
			{
				currentColor = 0;
				PlayerPrefs.SetInt("BuggyColor", (int)arr[currentColor]);
				selectCar.changeCarColor((int)arr[currentColor]);
			}
	}
}
