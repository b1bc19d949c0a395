/*
 * Builds each scene in code whenever Program's level loader calls Load. Load first clears every
 * static reference left by the previous scene, then makes the shared colour materials and the
 * missile prefab, and only then builds the intro, the menu or the race. Menu and race cars both
 * come from Car; race cars go through Racer, which adds the HUD, the pick-ups and, for AI cars,
 * the driver. The static properties hand Program the objects it drives: Level to branch on, Gas
 * and Fire to hold down, Locks to list open tracks, and Tutorial to watch. Obj, At, Sphere, Text
 * and Paint make the named, parented, tagged and placed objects.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The scenes, as the engine would load them: the intro ("Intro"), the menu (level 0,
/// "0CarSelect") and the race (level 2), built in code with the names, tags, components and inspector fields that the scripts
/// look up or are handed. Art is left as blank placeholders. The track runs straight along +z.
/// </summary>
public static class Scenes
{
	/// <summary>The last position waypoint; the warning line and the finish line lie before it.</summary>
	public const float Length = 1200;

	/// <summary>-1 for the intro, else the level's number.</summary>
	public static int Level { get; private set; }
	/// <summary>
	/// The current scene's GameMain. It stays null in the intro, because Load clears it and Intro
	/// never sets it.
	/// </summary>
	public static GameMain Main { get; private set; }

	// Menu
	public static CarCustomization PreviewCar { get; private set; }
	/// <summary>track1..track4, next, then the upgrade buttons: missile, minigun, boost, car, colour, start.</summary>
	public static GameObject[] Buttons { get; private set; }
	/// <summary>The lock overlays of track2..track4.</summary>
	public static GameObject[] Locks { get; private set; }

	// Race
	public static GameObject Player { get; private set; }
	public static GameObject[] AICars { get; private set; }
	/// <summary>
	/// Set only by Race and null in every other scene. Program tests it before holding the gas and
	/// fire taps each frame.
	/// </summary>
	public static Joystick Gas { get; private set; }
	public static Joystick Fire { get; private set; }
	public static GameObject Tutorial { get; private set; }

	/// <summary>
	/// Ten materials, made anew on each Load and shared by every car and the wreck for their
	/// colours.
	/// </summary>
	static Material[] colours;
	/// <summary>
	/// The missile prefab of the current scene, which Car hands to each launcher.
	/// </summary>
	static Missile missile;

	public static void Load(object level)
	{
		// Everything is cleared first, so a scene never exposes objects from the one before it.
		Main = null;
		PreviewCar = null;
		Player = Tutorial = null;
		Gas = Fire = null;
		// Locks gets a new array reference on every load. Program compares Locks by reference to
		// tell when a menu has been built and has run a frame.
		Buttons = Locks = AICars = new GameObject[0];
		// The colours and the missile are made before the level branch because Car reads both
		// fields.
		colours = new Material[10];
		for (int i = 0; i < colours.Length; i++) colours[i] = new Material();
		GameObject explosion = Obj("Explosion");
		explosion.AddComponent<EffectSequencer>();
		missile = MissilePrefab(Host.Prefab(explosion).GetComponent<EffectSequencer>());
		// The level is matched with Equals on the boxed value. The string "Intro" selects the
		// intro, the int 0 or the string "0CarSelect" selects the menu, and only the int 2 selects
		// the race. Host.LoadLevel(2) from Program therefore builds the race. Any other value
		// throws ArgumentException after the reset above has already run.
		if (level.Equals("Intro")) { Level = -1; Intro(); }
		else if (level.Equals(0) || level.Equals("0CarSelect")) { Level = 0; Menu(); }
		else if (level.Equals(2)) { Level = 2; Race(); }
		else throw new System.ArgumentException("No scene for level " + level);
	}

	//========================================
	/// <summary>Tommy, who launches after his sound, and the skip that loads the menu ("Skip": its load message).</summary>
	static void Intro()
	{
		// Program finds Tommy by this name and prints his height after 3 s of frames.
		GameObject tommy = Obj("Tommy");
		tommy.AddComponent<AudioSource>();
		tommy.AddComponent<Rigidbody>();
		tommy.AddComponent<TommyLaunch>();
		// Program finds "Skip" and sends it "load" to leave the intro.
		Obj("Skip").AddComponent<loadIntro>();
	}

	//========================================
	static void Menu()
	{
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		CamMouseOrbit orbit = cam.AddComponent<CamMouseOrbit>();
		// The menu's preview car is built as a non-player car with its damage component switched
		// off, and the orbit camera circles it.
		CarCustomization car = PreviewCar = Car("previewBuggy", false);
		car.selectCar = true;
		car.GetComponent<CDamage>().enabled = false;
		orbit.target = car.transform;

		// The upgrade menus, with the bars and price tags that the preview car sets.
		GameObject menus = Obj("Menus", null, "Menus");
		GameObject menuCar = Obj("menuCar", menus);
		menuCar.AddComponent<rotateToCar>();
		// Bar returns the price text and passes the bar object out. For "acceleration" that gives
		// accelerationPrice and accelerationBar under menuCar, and both go into the preview car's
		// fields.
		car.carAccelerationBT = Bar(menuCar, "acceleration", out car.carAcceleration);
		car.carTopSpeedBT = Bar(menuCar, "topSpeed", out car.carTopSpeed);
		car.carHandelingBT = Bar(menuCar, "handling", out car.carHandeling);
		car.carHealthBT = Bar(menuCar, "health", out car.carHealth);
		GameObject menuBoost = Obj("menuBoost", menus);
		car.BForceBuy = Bar(menuBoost, "boostForce", out car.boostAmount);
		car.BFuelBuy = Bar(menuBoost, "boostFuel", out car.boostFuel);
		car.BRamDamageBuy = Bar(menuBoost, "boostRamDamage", out car.boostRamDammage);
		GameObject menuMinigun = Obj("menuMinigun", menus);
		car.LaserDam = Bar(menuMinigun, "minigunDamage", out car.MinigunDamage);
		car.LaserAm = Bar(menuMinigun, "minigunAmmo", out car.MinigunAmmo);
		car.LaserAcc = Bar(menuMinigun, "minigunAccuracy", out car.MinigunAccuracy);
		GameObject menuMissile = Obj("menuMissile", menus);
		car.misDam = Bar(menuMissile, "missileDamage", out car.missileDamage);
		car.misLif = Bar(menuMissile, "missileLifespan", out car.missileLifespan);
		car.misAcc = Bar(menuMissile, "missileAccuracy", out car.missileAccuracy);
		// Only the car upgrade menu starts active.
		menuBoost.SetActive(false);
		menuMinigun.SetActive(false);
		menuMissile.SetActive(false);

		// Track select: the buttons, their lock overlays and the difficulty displays.
		GameObject trackSelect = Obj("TrackSelect");
		for (int i = 1; i <= 4; i++)
			Paint(Obj("track" + i + "difficulty", trackSelect)).gameObject.AddComponent<renderDepth>();
		GameObject trackButtons = Obj("TrackButtons");
		GameObject selectBuggy = Obj("selectBuggy");
		GameObject selectBuggyButtons = Obj("selectBuggyButtons");
		// These start hidden, and every track button gets a reference to them and to the button
		// container.
		selectBuggy.SetActive(false);
		selectBuggyButtons.SetActive(false);
		List<GameObject> buttons = new List<GameObject>();
		List<GameObject> locks = new List<GameObject>();
		// Five passes: i from 1 to 4 makes track1 to track4, and i = 5 makes "next". Exactly one
		// select flag is true per button. Locks are made only for i from 2 to 4, so Locks[0]
		// belongs to track2, which is why Program prints "track" + (index + 2) for an inactive
		// lock.
		for (int i = 1; i <= 5; i++)
		{
			GameObject button = Obj(i < 5 ? "track" + i : "next", trackButtons);
			Paint(button);
			menuButtonsTrackSelect select = button.AddComponent<menuButtonsTrackSelect>();
			select.track1 = i == 1;
			select.track2 = i == 2;
			select.track3 = i == 3;
			select.track4 = i == 4;
			select.next = i == 5;
			select.guiLevelSelectButtons = trackButtons;
			select.selectBuggy = selectBuggy;
			select.selectBuggyButtons = selectBuggyButtons;
			if (i >= 2 && i <= 4) locks.Add(select.unlockGO = Obj("lock" + i, button));
			buttons.Add(button);
		}

		// The upgrade buttons.
		GameObject upgradeButtons = Obj("UpgradeButtons");
		// Every upgrade button gets the preview car's PowerUps container, which Car created.
		GameObject powerUps = car.boost.PowerUps;
		menuButtonsUpgrade b = Upgrade("missile", upgradeButtons, powerUps, buttons);
		b.missileSelect = true;
		b.missileLauncher = car.missleLauncher.gameObject;
		b.menuMissile = menuMissile;
		b = Upgrade("minigun", upgradeButtons, powerUps, buttons);
		b.minigunSelect = true;
		b.minigun = car.miniGun.gameObject;
		b.menuMinigun = menuMinigun;
		b = Upgrade("boost", upgradeButtons, powerUps, buttons);
		b.boostSelect = true;
		b.boost = car.boost.gameObject;
		b.menuBoost = menuBoost;
		b = Upgrade("car", upgradeButtons, powerUps, buttons);
		b.carSelect = true;
		b.menuCar = menuCar;
		b = Upgrade("colour", upgradeButtons, powerUps, buttons);
		b.colorSelect = true;
		b.selectCar = car;
		Upgrade("start", upgradeButtons, powerUps, buttons).startRace = true;
		// Because Upgrade appends to the same list, Buttons holds track1 to track4 at 0 to 3, next
		// at 4, and then missile, minigun, boost, car, colour and start at 5 to 10.
		Buttons = buttons.ToArray();
		Locks = locks.ToArray();

		At(Obj("LoadingBG", Obj("GuiCamera")), 0, 1000, 0);
		Obj("clickEnter").AddComponent<AudioSource>();
		Text("Currency").gameObject.AddComponent<updateGems>();
		Obj("Sound").AddComponent<soundSetter>();

		// Score boards and the login form.
		HSController boards = Obj("HSController").AddComponent<HSController>();
		boards.Names0 = Text("Names0", boards.gameObject).gameObject;
		boards.Times0 = Text("Times0", boards.gameObject).gameObject;
		boards.Names1 = Text("Names1", boards.gameObject).gameObject;
		boards.Times1 = Text("Times1", boards.gameObject).gameObject;
		boards.Names2 = Text("Names2", boards.gameObject).gameObject;
		boards.Times2 = Text("Times2", boards.gameObject).gameObject;
		boards.Names3 = Text("Names3", boards.gameObject).gameObject;
		boards.Times3 = Text("Times3", boards.gameObject).gameObject;
		HighScores_js scores = Obj("HighScores").AddComponent<HighScores_js>();
		scores.login = true;
		scores.displayOptions = new Module();
		scores.difficultyModes = new Mode[] { new Mode() };
		scores.scoreScope = new ScoreScopeSettings();
		// The bad-names list is read from badNames.txt beside the program if that file exists;
		// otherwise the TextAsset is empty.
		string badNames = Path.Combine(System.AppContext.BaseDirectory, "badNames.txt");
		scores.badNamesList = new TextAsset(File.Exists(badNames) ? File.ReadAllText(badNames) : "");

		// GameMain is added last, once the preview car it points to is fully set up.
		Main = Obj("GameMain").AddComponent<GameMain>();
		Main.chooseCar = true;
		Main.selectCar = car;
	}

	//========================================
	static void Race()
	{
		// Four routes, all inactive, are handed to GameMain.
		GameObject[] routes = new GameObject[4];
		for (int i = 0; i < routes.Length; i++)
		{
			routes[i] = Obj("Route" + (i + 1));
			routes[i].SetActive(false);
		}
		GameObject playerSpot = At(Obj("playerSpot"), 0, 0, 10);
		GameObject rightBackSpot = At(Obj("rightBackSpot"), 5, 0, 0);
		GameObject leftBackSpot = At(Obj("leftBackSpot"), -5, 0, 0);
		GameObject leftFrontSpot = At(Obj("leftFrontSpot"), -5, 0, 5);
		// Spaced every 40 units, the position waypoints run from 0 to 1200, which makes 31 of
		// them. The lanes start at 10 and run up to 1600, so they stop at 1570 with 40 each and
		// reach past the last position waypoint.
		Waypoints("PositionWaypoints", 0, 40, Length);
		Waypoints("WaypointsRight0", 5, 10, Length + 400);
		Waypoints("WaypointsRight", 6, 10, Length + 400);
		Waypoints("WaypointsLeft0", -5, 10, Length + 400);
		// CarPosition opens the finish line 80 units before the last but one position waypoint,
		// and a car that has passed them all ranks by its way back to the first: so the finish
		// lies among the last ones, as on a lap, where the leader crosses it before the rest.
		Sphere(At(Obj("FinishLine", null, "FinishLine"), 0, 0, Length - 80), 12, true).enabled = false;
		// The warning line is at z = 880, which is 240 before the finish at z = 1120.
		Sphere(At(Obj("WarningLine", null, "Warning"), 0, 0, Length - 320), 12, true).gameObject.AddComponent<AudioSource>();
		// A solid sphere far behind the start, at z = -500.
		Sphere(At(Obj("Boundary", null, "Boundary"), 0, 0, -500), 5, false);
		// Gem points sit at z = 100, 300, … 1100, six in all; power-up points sit at 200, 600 and
		// 1000.
		for (int z = 100; z < Length; z += 200) At(Obj("GemPoint", null, "GemPoint"), 0, 0, z);
		for (int z = 200; z < Length; z += 400) At(Obj("PowerUpPoint", null, "PowerUpPoint"), 0, 0, z);
		Obj("CarRespawn").AddComponent<CarRespawn>();

		// The HUD.
		GameObject guiCam = Obj("GuiCam");
		guiCam.AddComponent<Camera>();
		Obj("tiltDisplay", guiCam);
		Obj("tiltBG", guiCam);
		GameObject hud = Obj("HUD", guiCam, "GuiMain");
		Obj("CrossHair", hud).AddComponent<GUITexture>();
		Text("WeaponDisplay", hud, "WeaponDisplay");
		Text("gemCount", hud);
		Obj("HealthBarMain", hud);
		Paint(Obj("PlaceDisplay", hud));
		Text("TimeDisplay", hud);
		Obj("SpedometerNeedle", hud);
		Text("fCountDown", hud, "fCountDownGO");
		TextMesh countDown = Text("countDown", hud);
		GameObject sticks = Obj("Dual Joysticks", guiCam);
		GameObject endMenu = Obj("EndMenu", guiCam, "EndMenu");
		endMenu.AddComponent<Animation>();
		// Program reads the text of the object named ResultsValues as the race results and ends
		// the run soon after it fills.
		Text("ResultsValues", endMenu, "ResultsValues");
		Obj("NotificationsMenu", guiCam, "NotificationsMenu");
		GameObject pause = Obj("PauseButton", guiCam);
		GameObject reset = Obj("ResetCarButton", guiCam);
		// Pause, reset and the tutorial start hidden; Program reloads the race if the tutorial
		// becomes active.
		Tutorial = Obj("Tutorial", guiCam);
		pause.SetActive(false);
		reset.SetActive(false);
		Tutorial.SetActive(false);

		// The cars: the player's on the centre line at the front, the AI on their lanes.
		Texture[] places = new Texture[4];
		// Every CarPosition shares these four place textures.
		for (int i = 0; i < places.Length; i++) places[i] = new Texture();
		// The wreck is passed to each Racer as its explosion prefab; the value Host.Prefab returns
		// here is not kept.
		GameObject wreck = Obj("BuggyExplosion");
		CarCustomization wreckCar = wreck.AddComponent<CarCustomization>();
		wreckCar.materials = colours;
		wreckCar.partsToColor = new GameObject[] { Paint(Obj("Body", wreck)).gameObject };
		Host.Prefab(wreck);
		// The player's car alone gets the joystick input, with five buttons under "Dual
		// Joysticks".
		CarCustomization player = Racer("_playerBuggy", playerSpot, true, false, places, wreck);
		CarExternalInputMobileJoystick joystick = player.gameObject.AddComponent<CarExternalInputMobileJoystick>();
		// Gas and Fire are kept so Program can hold their tapCount at 1 during the race.
		joystick.gasButton = Gas = Obj("gas", sticks).AddComponent<Joystick>();
		joystick.brakeButton = Obj("brake", sticks).AddComponent<Joystick>();
		joystick.fireButton = Fire = Obj("fire", sticks).AddComponent<Joystick>();
		joystick.leftButton = Obj("left", sticks).AddComponent<Joystick>();
		joystick.rightButton = Obj("right", sticks).AddComponent<Joystick>();
		// Only AIRight is given isRight = true.
		CarCustomization right = Racer("AIRight", rightBackSpot, false, true, places, wreck);
		CarCustomization leftBack = Racer("AILeftBack", leftBackSpot, false, false, places, wreck);
		CarCustomization leftFront = Racer("AILeftFront", leftFrontSpot, false, false, places, wreck);
		Player = player.gameObject;
		AICars = new GameObject[] { right.gameObject, leftBack.gameObject, leftFront.gameObject };

		GameObject camera = Obj("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		CameraControl control = camera.AddComponent<CameraControl>();
		// The race camera gets the player's car as both of its targets.
		control.Target = control.Target2 = Player.transform;

		Main = Obj("GameMain").AddComponent<GameMain>();
		Main.startRace = true;
		Main.routes = routes;
		// The right side holds AIRight and the player, and the left side holds both left AI cars.
		// The same arrays also serve as the route-1 positions.
		Main.carsR1Rightpos = Main.carsRight = new GameObject[] { right.gameObject, Player };
		Main.carsR1Leftpos = Main.carsLeft = new GameObject[] { leftBack.gameObject, leftFront.gameObject };
		Main.carPosition = new CarPosition[4];
		// Index 0 is the player and 1 to 3 follow AICars' order. Each entry is found by its PlPGem
		// child, which Racer creates under that name.
		for (int i = 0; i < 4; i++)
			Main.carPosition[i] = (i == 0 ? Player : AICars[i - 1]).transform.Find("PlPGem").GetComponent<CarPosition>();
		Main.countDown = countDown;
		Main.selectCar = player;
		Main.pauseButton = pause;
		Main.resetCarButton = reset;
		Main.tutorial = Tutorial;
		// GemsA holds three 1Gem pick-ups; GemsB holds 1Gem, 2Gem and 5Gem.
		Main.GemGroups = new GameObject[] { GemGroup("GemsA", "1Gem", "1Gem", "1Gem"), GemGroup("GemsB", "1Gem", "2Gem", "5Gem") };
		// The power-up pick-up is a trigger tagged PickUp, and GameMain gets it through
		// Host.Prefab.
		GameObject powerUp = Obj("PowerUp", null, "PickUp");
		Sphere(powerUp, 1, true);
		Main.PowerUpGroup = Host.Prefab(powerUp);
	}

	//========================================
	/// <summary>A car with what both scenes give it: body, settings, controls, damage and the power-ups (inactive).</summary>
	static CarCustomization Car(string name, bool player)
	{
		// Every car is tagged Player. MissileLauncher.nearestCar looks for targets by this tag,
		// and Program prefixes a text's name with its car's name when the text's root has it.
		GameObject car = Obj(name, null, "Player");
		Rigidbody body = car.AddComponent<Rigidbody>();
		// Each car has a solid sphere of radius 1.5 and a mass of 1000.
		body.mass = 1000;
		Sphere(car, 1.5f, false);
		car.AddComponent<CarSettings>().isPlayer = player;
		car.AddComponent<CarControl>();
		car.AddComponent<CarVisuals>();
		CarCustomization custom = car.AddComponent<CarCustomization>();
		custom.player = player;
		custom.materials = colours;
		custom.partsToColor = new GameObject[] { Paint(Obj("Body", car)).gameObject };
		custom.bodies = new GameObject[0];
		car.AddComponent<CDamage>();

		GameObject powerUps = Obj("PowerUps", car);
		powerUps.AddComponent<Animation>();
		GameObject gun = Obj("MiniGun", powerUps);
		gun.AddComponent<AudioSource>();
		miniGunLaser laser = custom.miniGun = gun.AddComponent<miniGunLaser>();
		laser.PowerUps = powerUps;
		// Aim is a child of the car rather than of the gun, 30 units ahead of it.
		laser.target = At(Obj("Aim", car), 0, 0, 30).transform;
		laser.LaserB = Laser("LaserB", gun, -0.5f, out laser.pColB);
		laser.LaserD = Laser("LaserD", gun, 0.5f, out laser.pColD);
		GameObject launcher = Obj("Missiles", powerUps);
		custom.missleLauncher = launcher.AddComponent<MissileLauncher>();
		custom.missleLauncher.prefab = missile;
		// Two spots, so each time the launcher is enabled it makes two missiles, one at each side.
		custom.missleLauncher.spots = new Transform[] { At(Obj("SpotL", launcher), -0.8f, 0.6f, 0).transform, At(Obj("SpotR", launcher), 0.8f, 0.6f, 0).transform };
		GameObject booster = Obj("Booster", powerUps);
		booster.AddComponent<AudioSource>();
		Boost boost = custom.boost = booster.AddComponent<Boost>();
		boost.Buggy = body;
		boost.PowerUps = powerUps;
		boost.exhaust = Obj("Exhaust", booster).AddComponent<ParticleSystem>();
		// All three power-ups start inactive. Their fields are set first, so the launcher's
		// OnEnable finds its spots and prefab when the object is enabled later.
		gun.SetActive(false);
		launcher.SetActive(false);
		booster.SetActive(false);
		return custom;
	}

	/// <summary>A race car on its grid spot: its damage's HUD, the position and gem pick-up child, the power-up pick-up, the AI's driver.</summary>
	static CarCustomization Racer(string name, GameObject spot, bool player, bool isRight, Texture[] places, GameObject wreck)
	{
		CarCustomization custom = Car(name, player);
		GameObject car = custom.gameObject;
		CDamage damage = car.GetComponent<CDamage>();
		damage.Gui3d = Obj("Gui3d", car);
		damage.healthBar = Obj("HealthBar", damage.Gui3d).transform;
		damage.pointDisplay = Obj("pointDisplay", car);
		damage.pointDisplayOutline = Obj("pointDisplayOutline", car);
		damage.playerPosition = Obj("playerPosition", car);
		// The grid spot is kept as the car's start position.
		damage.startPosition = spot.transform;
		damage.prefabBuggyExplosion = wreck;

		// The gem and position child is tagged Position; GameMain finds it by its name, PlPGem.
		GameObject gems = damage.gemPickupGO = Obj("PlPGem", car, "Position");
		Sphere(gems, 1.5f, true);
		gems.AddComponent<AudioSource>();
		CarPosition position = gems.AddComponent<CarPosition>();
		position.textures = places;
		position.carVisual = car.GetComponent<CarVisuals>();
		// CarPosition starts disabled.
		position.enabled = false;
		CarGemPickUp pickUp = gems.AddComponent<CarGemPickUp>();
		// Only AI cars show a gem count, on their own Gui3d.
		if (!player) pickUp.gemCountDisplay = Text("gems", damage.Gui3d).gameObject;

		GameObject collector = Obj("PowerUpCollector", car);
		Sphere(collector, 1.5f, true);
		collector.AddComponent<AudioSource>();
		CarPowerUps powerUps = collector.AddComponent<CarPowerUps>();
		// CarPowerUps gets the same power-up objects that Car created for this car.
		powerUps.PowerUps = custom.boost.PowerUps;
		powerUps.MiniGunLaser = custom.miniGun.gameObject;
		powerUps.MissileLauncher = custom.missleLauncher.gameObject;
		powerUps.Boost = custom.boost.gameObject;
		if (!player)
		{
			// AI cars get a driver that looks 2 units ahead through Front.
			CarExternalInputAI ai = car.AddComponent<CarExternalInputAI>();
			ai.isRight = isRight;
			ai.Front = At(Obj("Front", car), 0, 0, 2).transform;
		}
		// Last: a child takes its parent's world position as it is at the time.
		car.transform.position = spot.transform.position;
		return custom;
	}

	static ParticleEmitter Laser(string name, GameObject gun, float x, out ParticleCollision hits)
	{
		// The two beams sit 0.5 to either side and 1 ahead of the gun.
		GameObject beam = At(Obj(name, gun), x, 0, 1);
		hits = beam.AddComponent<ParticleCollision>();
		return beam.AddComponent<ParticleEmitter>();
	}

	static Missile MissilePrefab(EffectSequencer explosion)
	{
		// The missile is tagged Missile, and its rocket noise starts inactive.
		GameObject rocket = Obj("Missile", null, "Missile");
		rocket.AddComponent<AudioSource>();
		Missile m = rocket.AddComponent<Missile>();
		m.rocketNoise = Obj("rocketNoise", rocket);
		m.rocketNoise.AddComponent<AudioSource>();
		m.rocketNoise.SetActive(false);
		m.exhaust = Obj("exhaust", rocket).AddComponent<ParticleSystem>();
		m.explosion = explosion;
		// Launchers are given whatever Host.Prefab returns.
		return Host.Prefab(m);
	}

	static GameObject GemGroup(string name, params string[] gems)
	{
		// The group's trigger has a radius of 10. Its gems are spaced 4 apart along z, so in GemsB
		// 1Gem is at 0, 2Gem at 4 and 5Gem at 8.
		GameObject group = Obj(name, null, "GemGroup");
		Sphere(group, 10, true);
		for (int i = 0; i < gems.Length; i++)
		{
			GameObject gem = At(Obj(gems[i], group, "Gem"), 0, 0, 4 * i);
			Sphere(gem, 0.5f, true);
			gem.AddComponent<Animation>();
			gem.AddComponent<Gem>();
		}
		return Host.Prefab(group);
	}

	/// <summary>A container of waypoints along +z, every 40 units from start to end.</summary>
	static void Waypoints(string name, float x, float start, float end)
	{
		GameObject container = Obj(name);
		// Each child is named by its container plus its z, for example PositionWaypoints40. The
		// steps are whole numbers, so adding 40 each time lands exactly on the end value.
		for (float z = start; z <= end; z += 40) At(Obj(name + z, container), x, 0, z);
	}

	static menuButtonsUpgrade Upgrade(string name, GameObject parent, GameObject powerUps, List<GameObject> buttons)
	{
		GameObject button = Obj(name, parent);
		// Upgrade adds the button to the caller's list, which fixes the order of Buttons.
		buttons.Add(button);
		menuButtonsUpgrade upgrade = button.AddComponent<menuButtonsUpgrade>();
		upgrade.powerUps = powerUps;
		return upgrade;
	}

	/// <summary>An upgrade bar and its price tag.</summary>
	static TextMesh Bar(GameObject menu, string name, out GameObject bar)
	{
		bar = Obj(name + "Bar", menu);
		return Text(name + "Price", menu);
	}

	//========================================
	static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set through transform.parent, so a later At call places the object
		// relative to that parent.
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		// The position is local, so it is an offset from the parent; an object without a parent is
		// placed in world space.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return sphere;
	}

	static TextMesh Text(string name, GameObject parent = null, string tag = null)
	{
		// The text goes on a new object made through Obj, so it takes the same parent and tag
		// rules.
		return Obj(name, parent, tag).AddComponent<TextMesh>();
	}

	static Renderer Paint(GameObject go)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		// Each renderer gets its own new material.
		renderer.material = new Material();
		return renderer;
	}
}
