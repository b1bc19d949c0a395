/*
 * Sets up a race scene from saved PlayerPrefs. Awake applies the player's stored car upgrades when
 * chooseCar is set, and when startRace is set it scatters gems and power-ups and starts setCars.
 * setCars enables the saved route and the car slots, moves four cars onto named start spots,
 * randomizes each Player-tagged car's stats around AILevel, and runs a timed 3-2-1-GO countdown on
 * the countDown text. Cars are held without input until GO, then AI control is switched on and the
 * player car moves to joystick input. On the first race ever, the game is nearly frozen and the
 * tutorial is shown.
 */
using UnityEngine;
using System.Collections;

public class GameMain : MonoBehaviour {
	public GameObject[] carsR1Rightpos;
	public GameObject[] carsR1Leftpos;
	public GameObject[] carsRight;
	public GameObject[] carsLeft;
	public GameObject[] cars;
	public GameObject[] carTimers;
	public GameObject[] GemPoints;
	public GameObject[] GemGroups;
	public GameObject PowerUpGroup;
	public GameObject[] PowerUpPoints;
	public TextMesh countDown;
	public CarCustomization selectCar;
	public GameObject pauseButton;
	public GameObject resetCarButton;
	/// <summary>
	/// Awake checks chooseCar and startRace separately, so both may run in the same scene.
	/// </summary>
	public bool chooseCar;
	public bool startRace;
	public bool gameIsOver;
	/// <summary>
	/// Index into routes, overwritten by the saved Route preference when setCars runs.
	/// </summary>
	public int route = 1;
	public int AILevel;
	public GameObject[] routes;
	/// <summary>
	/// Indexed in step with cars, so it needs at least as many entries as there are Player-tagged
	/// cars.
	/// </summary>
	public CarPosition[] carPosition;
	public GameObject tutorial;
	public GameObject tiltDisplay;
	public GameObject tiltBG;

	public virtual void Awake() {
		this.AILevel = PlayerPrefs.GetInt("AILevel");
		this.tiltDisplay = GameObject.Find("GuiCam/tiltDisplay");
		this.tiltBG = GameObject.Find("GuiCam/tiltBG");
		// Time scale carries over between scenes, so a near-zero scale left by an earlier tutorial
		// is cleared here.
		Time.timeScale = 1;
		if (chooseCar) {
			this.ChooseCar();
		}
		if (startRace) {
			StartCoroutine(setCars());
			this.setGems();
			this.setPowerUps();
		}
	}

	public virtual void Update() {
	}

	/// <summary>
	/// Applies the same saved upgrade levels that setCars later applies to selectCar, and keys
	/// never saved read as 0.
	/// </summary>
	public virtual void ChooseCar() {
		this.selectCar.changeCarColor(PlayerPrefs.GetInt("BuggyColor"));
		this.selectCar.changeCarEngine(PlayerPrefs.GetInt("CarAcceleration"), PlayerPrefs.GetInt("CarTopspeed"), PlayerPrefs.GetInt("CarHandling"), PlayerPrefs.GetInt("CarHealth"));
		this.selectCar.changeMissile(PlayerPrefs.GetInt("MissileDamage"), PlayerPrefs.GetInt("MissileLifespan"), PlayerPrefs.GetInt("MissileAccuracy"));
		this.selectCar.changeLaser(PlayerPrefs.GetInt("MinigunDamage"), PlayerPrefs.GetInt("MinigunAmmo"), PlayerPrefs.GetInt("MinigunAccuracy"));
		this.selectCar.changeBoost(PlayerPrefs.GetInt("BoostForce"), PlayerPrefs.GetInt("BoostFuel"), PlayerPrefs.GetInt("BoostDamage"));
	}

	public virtual IEnumerator setCars() {
		CarSettings carSettings;
		CarControl carControl;
		CarExternalInputMobileJoystick carExternal;
		this.route = PlayerPrefs.GetInt("Route");
		this.routes[this.route].SetActive(true);
		// The loop count comes from carsR1Rightpos, so carsRight and carsLeft need at least that
		// many entries.
		for (int i = 0; i < this.carsR1Rightpos.Length; i++) {
			this.carsRight[i].SetActive(true);
			this.carsLeft[i].SetActive(true);
		}
		GameObject playerSpot = GameObject.Find("playerSpot");
		GameObject BackSpotLeft = GameObject.Find("leftBackSpot");
		GameObject FrontSpotLeft = GameObject.Find("leftFrontSpot");
		GameObject BackSpotRight = GameObject.Find("rightBackSpot");
		// Only the first two entries on each side are placed, and slot 1 on the right goes to
		// playerSpot.
		this.carsLeft[0].transform.position = BackSpotLeft.transform.position;
		this.carsLeft[1].transform.position = FrontSpotLeft.transform.position;
		this.carsRight[0].transform.position = BackSpotRight.transform.position;
		this.carsRight[1].transform.position = playerSpot.transform.position;
		this.carsLeft[0].transform.rotation = BackSpotLeft.transform.rotation;
		this.carsLeft[1].transform.rotation = FrontSpotLeft.transform.rotation;
		this.carsRight[0].transform.rotation = BackSpotRight.transform.rotation;
		this.carsRight[1].transform.rotation = playerSpot.transform.rotation;
		this.countDown.text = "3";

		// FindGameObjectsWithTag returns only active objects, so this lookup and the next one see
		// what is active at this point.
		this.carTimers = GameObject.FindGameObjectsWithTag("Position");

		//AI customization
		this.cars = GameObject.FindGameObjectsWithTag("Player");
		// Each car's timer at the same index is hidden until GO, so carTimers must hold at least
		// as many entries as cars.
		for (int i = 0; i < this.cars.Length; i++) {
			this.carTimers[i].SetActive(false);
			CarCustomization sca = this.cars[i].GetComponent(typeof(CarCustomization)) as CarCustomization;
			sca.changeCarColor(Random.Range(0, sca.materials.Length - 1));
			// Integer Random.Range excludes its upper bound, so with AILevel 3 each stat comes out
			// as 2 or 3.
			sca.changeCarEngine(Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1));
			sca.changeMissile(Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1));
			sca.changeLaser(Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1), Random.Range(this.AILevel-1, this.AILevel+1));
			// AI cars get no boost upgrades.
			sca.changeBoost(0, 0, 0);
			CarControl cc = this.cars[i].GetComponent(typeof(CarControl)) as CarControl;
			// Both input flags stay off for every car in this loop through the countdown.
			cc.readUserInput = false;
			CarSettings cs = this.cars[i].GetComponent(typeof(CarSettings)) as CarSettings;
			cs.externalInput = false;
		}
		//player customization
		this.selectCar.changeCarColor(PlayerPrefs.GetInt("BuggyColor"));
		this.selectCar.changeCarEngine(PlayerPrefs.GetInt("CarAcceleration"), PlayerPrefs.GetInt("CarTopspeed"), PlayerPrefs.GetInt("CarHandling"), PlayerPrefs.GetInt("CarHealth"));
		this.selectCar.changeMissile(PlayerPrefs.GetInt("MissileDamage"), PlayerPrefs.GetInt("MissileLifespan"), PlayerPrefs.GetInt("MissileAccuracy"));
		this.selectCar.changeLaser(PlayerPrefs.GetInt("MinigunDamage"), PlayerPrefs.GetInt("MinigunAmmo"), PlayerPrefs.GetInt("MinigunAccuracy"));
		this.selectCar.changeBoost(PlayerPrefs.GetInt("BoostForce"), PlayerPrefs.GetInt("BoostFuel"), PlayerPrefs.GetInt("BoostDamage"));
		yield return new WaitForSeconds(1.0f);
		this.countDown.text = "2";
		// Cars are enabled one every 0.125 seconds while 2 is shown, so with four cars the 2 stays
		// up for half a second.
		for (int i = 0; i < this.cars.Length; i++) {
			yield return new WaitForSeconds(0.125f);
			this.cars[i].SetActive(true);
		}
		this.countDown.text = "1";
		yield return new WaitForSeconds(1.0f);
		// At GO every car gets its input flags on, and its timer and position tracking start.
		for (int i = 0; i < this.cars.Length; i++) {
			carControl = this.cars[i].GetComponent(typeof(CarControl)) as CarControl;
			carControl.readUserInput = true;
			carSettings = this.cars[i].GetComponent(typeof(CarSettings)) as CarSettings;
			carSettings.externalInput = true;
			this.carTimers[i].SetActive(true);
			this.carPosition[i].enabled = true;
		}
		// These lines must follow the loop above, so that the player car ends with joystick input
		// rather than the flags the loop gave it.
		carSettings = selectCar.GetComponent(typeof(CarSettings)) as CarSettings;
		carSettings.externalInput = false;
		carControl = selectCar.GetComponent(typeof(CarControl)) as CarControl;
		carControl.readUserInput = false;
		carExternal = selectCar.GetComponent(typeof(CarExternalInputMobileJoystick)) as CarExternalInputMobileJoystick;
		carExternal.getInput = true;
		this.countDown.text = "GO";
		yield return new WaitForSeconds(0.5f);
		this.countDown.text = "";
		this.tiltDisplay.SetActive(true);
		this.tiltBG.SetActive(true);

		// GetInt returns 0 for an unsaved key, so the tutorial appears once, on the first race.
		if (PlayerPrefs.GetInt("FirstRace") == 0)
		{
			// A near-zero scale rather than zero keeps the race almost frozen while the tutorial
			// shows, and the tilt display is hidden under it.
			Time.timeScale = 0.0000001f;
			PlayerPrefs.SetInt("FirstRace", 1);
			tutorial.SetActive(true);
			tiltDisplay.SetActive(false);
			tiltBG.SetActive(false);
		}
		this.pauseButton.SetActive(true);
		this.resetCarButton.SetActive(true);
		yield break;
	}

	public virtual void setGems() {
		GemPoints = GameObject.FindGameObjectsWithTag("GemPoint");
		for (int i = 0; i < GemPoints.Length; i++){
			// Integer Random.Range excludes its maximum, so any group index from 0 to Length-1 can
			// be picked: with three groups, 0, 1 or 2.
			int group = Random.Range(0, GemGroups.Length);
			Instantiate(GemGroups[group], GemPoints[i].transform.position, GemPoints[i].transform.rotation);
		}
	}

	public virtual void setPowerUps() {
		PowerUpPoints = GameObject.FindGameObjectsWithTag("PowerUpPoint");
		// Every power-up point gets a copy of the single PowerUpGroup prefab.
		for (int i = 0; i < PowerUpPoints.Length; i++){
			int group = Random.Range(0, GemGroups.Length);
			Instantiate(PowerUpGroup, PowerUpPoints[i].transform.position, PowerUpPoints[i].transform.rotation);
		}
	}
}
