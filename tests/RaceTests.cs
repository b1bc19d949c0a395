/*
 * Runs the race scene (level 2) through the test host. The constructor marks the first race as
 * done, so the tutorial pause stays off unless a test sets FirstRace back to 0. Go loads the level
 * and steps until the countdown shows GO. Tests seed PlayerPrefs before loading and feed input
 * through the scene's touch buttons and Input.acceleration. They also move cars directly and read
 * CarControl inputs, CarPosition places, CDamage and the results text. Finish fakes a ranking by
 * writing waypoint counts and then sends the finish-line trigger to the leader.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The race scene (level 2): start, AI, controls, position, finish, gems and power-ups.</summary>
public class RaceTests : GameTest
{
	public RaceTests()
	{
		// With FirstRace at 0 the tutorial freezes time after GO, as the start test shows, which
		// would stall every other test.
		PlayerPrefs.SetInt("FirstRace", 1);
	}

	static void Go()
	{
		Host.LoadLevel(2);
		RunUntil(() => Scenes.Main.countDown.text == "GO");
		// One frame past GO, so that the inputs enabled at GO are live.
		Host.Step(Frame);
	}

	static T Child<T>(GameObject car, string child) where T : Component
	{
		// Throws if the named child is missing, since Find then returns null.
		return car.transform.Find(child).GetComponent<T>();
	}

	static Vector3[] Positions(string tag)
	{
		// Positions come in FindGameObjectsWithTag order, so comparing two such arrays assumes
		// both tags are listed in matching order.
		return GameObject.FindGameObjectsWithTag(tag).Select(g => g.transform.position).ToArray();
	}

	/// <summary>Ranks the player at place (1..4) by waypoint progress, sends the finish line to the leader and returns the results.</summary>
	static string Finish(int place)
	{
		CarPosition[] all = Scenes.Main.carPosition;
		// The player gets 100 × (4 − place) + 50, and the AI cars get 100, 200 and 300. For place
		// 1 the player's 350 leads. For place 3 its 150 sits under 300 and 200. For place 4 its 50
		// is last.
		for (int i = 0; i < 4; i++) all[i].pointCount = i == 0 ? 100 * (4 - place) + 50 : 100 * i;
		Run(0.1f);
		// Place is zero-based, so 0 is the leader. Single throws unless exactly one car holds it.
		all.Single(p => p.place == 0).SendMessage("OnTriggerEnter", GameObject.FindWithTag("FinishLine").collider);
		return GameObject.Find("ResultsValues").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void RaceStart_RouteGridLevelsCountdownAndFirstRaceTutorial()
	{
		PlayerPrefs.SetInt("FirstRace", 0);
		PlayerPrefs.SetInt("Route", 2);
		PlayerPrefs.SetInt("AILevel", 3);
		PlayerPrefs.SetInt("MissileDamage", 6);
		PlayerPrefs.SetInt("MissileLifespan", 4);
		PlayerPrefs.SetInt("BuggyColor", 5);
		PlayerPrefs.SetInt("CarHealth", 4);
		string[] spots = { "playerSpot", "rightBackSpot", "leftBackSpot", "leftFrontSpot" };
		// After the normal load, all four grid spots are shifted by (1, 0, 2). The position check
		// below then shows that cars are placed from the spots and not at fixed points.
		Host.LevelLoader = level =>
		{
			Scenes.Load(level);
			foreach (string spot in spots) GameObject.Find(spot).transform.position += new Vector3(1, 0, 2);
		};
		List<int> aiLevels = new List<int>();
		for (int i = 0; i < 5; i++)
		{
			Host.LoadLevel(2);
			// Turns each AI weapon stat back into a level: damage / 5 − 8, lifespan − 10, missile
			// accuracy, minigun accuracy and ammo / 25 − 10. With AILevel 3, across five loads,
			// the set of levels found is exactly {2, 3}.
			aiLevels.AddRange(Scenes.AICars.Select(c => c.GetComponent<CarCustomization>()).SelectMany(c => new[]
				{ c.missleLauncher.damage / 5 - 8, c.missleLauncher.lifeSpan - 10, c.missleLauncher.trackAccuracy, c.miniGun.accuracy, c.miniGun.maxAmmoCount / 25 - 10 }));
		}
		Assert.Equal(new[] { 2, 3 }, aiLevels.Distinct().OrderBy(l => l));
		// Route 2 activates Route3, and Route1 is absent.
		Assert.NotNull(GameObject.Find("Route3"));
		Assert.Null(GameObject.Find("Route1"));
		GameObject[] cars = new[] { Scenes.Player }.Concat(Scenes.AICars).ToArray();
		for (int i = 0; i < 4; i++) Assert.Equal(GameObject.Find(spots[i]).transform.position, cars[i].transform.position);
		CarCustomization player = Scenes.Player.GetComponent<CarCustomization>();
		// MissileDamage 6 gives 5 × (6 + 8) = 70 and MissileLifespan 4 gives 10 + 4 = 14, the same
		// rules decoded for the AI. Accuracy is 0 because MissileAccuracy is unset.
		Assert.Equal(new[] { 70, 14, 0 }, new[] { player.missleLauncher.damage, player.missleLauncher.lifeSpan, player.missleLauncher.trackAccuracy });
		Assert.Same(player.materials[5], Child<Renderer>(Scenes.Player, "Body").material);
		// One gem group and one pickup appear at each of their marker points.
		Assert.Equal(Positions("GemPoint"), Positions("GemGroup"));
		Assert.Equal(Positions("PowerUpPoint"), Positions("PickUp"));

		CarExternalInputMobileJoystick stick = Scenes.Player.GetComponent<CarExternalInputMobileJoystick>();
		Assert.Equal("3", Scenes.Main.countDown.text);
		// The countdown shows "3" at load, "2" at 1.1 s, "1" at 1.6 s and "GO" at 2.6 s. No car
		// takes input until GO.
		Run(1.1f);
		Assert.Equal("2", Scenes.Main.countDown.text);
		Run(0.5f);
		Assert.Equal("1", Scenes.Main.countDown.text);
		Assert.False(stick.getInput);
		Assert.False(Scenes.AICars[0].GetComponent<CarSettings>().externalInput);
		Run(1);
		Assert.Equal("GO", Scenes.Main.countDown.text);
		Assert.True(stick.getInput);
		Assert.All(Scenes.AICars, c => Assert.True(c.GetComponent<CarSettings>().externalInput && c.GetComponent<CarControl>().readUserInput));
		// At GO the AI cars switch to external input while the player's car does not.
		Assert.False(Scenes.Player.GetComponent<CarSettings>().externalInput);
		CDamage damage = Scenes.Player.GetComponent<CDamage>();
		// CarHealth 4 starts the car at 200 health of 200.
		Assert.Equal(new double[] { 200, 200 }, new[] { damage.health, damage.totalHealth });
		Run(0.6f);
		// With FirstRace 0 the tutorial opens 0.6 s after GO, freezes time and saves FirstRace as
		// 1.
		Assert.True(Scenes.Tutorial.activeInHierarchy);
		Assert.True(Time.timeScale < 0.001f);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstRace"));

		// Reloading with FirstRace now 1 clears the countdown text and leaves time running.
		Go();
		Run(0.6f);
		Assert.Equal("", Scenes.Main.countDown.text);
		Assert.False(Scenes.Tutorial.activeInHierarchy);
		Assert.Equal(1, Time.timeScale);
		damage = Scenes.Player.GetComponent<CDamage>();
		damage.ParticleCollision(Scenes.AICars[0], 50);
		// 50 damage of 200 leaves 150, and 150 / 200 = 0.75 of the bar.
		Assert.Equal(0.75f, damage.healthBar.localScale.x, 3);
		// Out with the same car restores full health.
		damage.Out(Scenes.AICars[0]);
		Assert.Equal(200, damage.health);
	}

	[Fact]
	public void AIDriving_FollowsItsLaneFiresAndIsResetWhenStuck()
	{
		Host.LoadLevel(2);
		Host.Step(Frame);
		// Update must not throw before GO, when the AI is not yet driving.
		Assert.Null(Record.Exception(Scenes.AICars[0].GetComponent<CarExternalInputAI>().Update));
		Go();
		GameObject car = Scenes.AICars[1];
		CarControl control = car.GetComponent<CarControl>();
		int passed = car.GetComponent<CarExternalInputAI>().pointCount;
		// The car is pushed 10 m left of its lane. On the next frame it steers right with gas and
		// fires, and within 6 s it passes at least two more waypoints and is back at x −6 to −4.
		car.transform.position += new Vector3(-10, 0, 0);
		Host.Step(Frame);
		Assert.True(control.steerInput > 0 && control.motorInput > 0);
		Assert.Equal(1, control.fireInput);
		Run(6);
		Assert.True(car.GetComponent<CarExternalInputAI>().pointCount >= passed + 2);
		Assert.InRange(car.transform.position.x, -6, -4);

		// With CarControl off and the car turned sideways at x 40 it stays stuck. After 8.2 s it
		// has been reset onto its lane at x −5 and y 0.3, at z = 10 + 40k, facing +z.
		control.enabled = false;
		car.rigidbody.velocity = Vector3.zero;
		car.transform.position = new Vector3(40, 0, car.transform.position.z);
		car.transform.localEulerAngles = new Vector3(0, 90, 0);
		Run(8.2f);
		Vector3 at = car.transform.position;
		Assert.Equal(new Vector3(-5, 0.3f, 0), new Vector3(at.x, at.y, (at.z - 10) % 40));
		Assert.Equal(1, car.transform.forward.z, 3);
	}

	/// <summary>The car stands (its CarControl off) while a blocker lies on its right ray, then close ahead.</summary>
	[Fact]
	public void AIDriving_SteersAwayFromItsRightRayAndReversesFromAHitAhead()
	{
		Go();
		GameObject car = Scenes.AICars[1];
		CarControl control = car.GetComponent<CarControl>();
		control.enabled = false;
		car.rigidbody.velocity = Vector3.zero;
		Host.Step(Frame);
		float free = control.steerInput;
		Transform front = car.transform.Find("Front");
		GameObject blocker = new GameObject("Blocker");
		blocker.AddComponent<SphereCollider>().radius = 0.5f;
		// The blocker sits 4 m out along the front's forward-right diagonal, where the right ray
		// looks.
		blocker.transform.position = front.position + front.TransformDirection(new Vector3(0.5f, 0, 0.5f)) * 4;
		Host.Step(Frame);
		// The steering must drop more than 0.1 below the value it had with nothing in the way.
		Assert.True(control.steerInput < free - 0.1f);
		// Moved 1.5 m straight ahead, the blocker makes the car reverse within 0.5 s.
		blocker.transform.position = front.position + front.forward * 1.5f;
		Run(0.5f);
		Assert.True(control.motorInput < 0);

		Object.Destroy(blocker);
		// Turned backwards with the blocker gone, the car brakes at 0.9 and turns tc off.
		car.transform.localEulerAngles += new Vector3(0, 180, 0);
		Host.Step(Frame);
		Assert.Equal(0.9f, control.brakeInput);
		Assert.False(car.GetComponent<CarSettings>().tc);
	}

	[Fact]
	public void PlayerControls_TiltGasAndFireDriveTheCarAndTheGauge()
	{
		Go();
		// A tilt of 0.8 gives steer 0.2 at the default sensitivity.
		Input.acceleration = new Vector3(0.8f, 0, 0);
		Scenes.Gas.tapCount = 1;
		Scenes.Fire.tapCount = 1;
		Run(1);
		CarControl control = Scenes.Player.GetComponent<CarControl>();
		Assert.Equal(new[] { 0.2f, 1, 1 }, new[] { control.steerInput, control.motorInput, control.fireInput });
		Assert.True(Scenes.Player.transform.position.z > 12 && Scenes.Player.transform.position.x > 0);
		// The tilt gauge sits at viewport x 0.5 + 0.2 × 0.155 = 0.531.
		Vector3 gauge = GameObject.Find("GuiCam").camera.ViewportToWorldPoint(new Vector3(0.5f + 0.2f * 0.155f, 0.1f, 1));
		Assert.Equal(gauge, GameObject.Find("GuiCam/tiltDisplay").transform.position);
	}

	[Theory]
	[InlineData(0, 1, false, false, 0, 0.4f, 0, 0)]
	[InlineData(1, 0, false, false, 0, 0.5f, 1, 0)]
	[InlineData(0, 0, true, true, 0, 0.2f, -1, 0)]
	[InlineData(0, 0, true, true, 30, 0.2f, 1, 1)]
	public void PlayerControls_SteeringModeSensitivityAndBrakeOrReverse(int steering, int high, bool gas, bool brake, float speed, float steer, float motor, float brakeInput)
	{
		// Row 1 shows that high sensitivity doubles the tilt's 0.2 to 0.4. Row 2 shows that
		// steering mode 1 takes the right button instead, giving 0.5 with motor 1. Rows 3 and 4
		// press gas and brake together: standing still gives reverse (−1), while at speed 30 the
		// car goes forward with full brake.
		PlayerPrefs.SetInt("Steering", steering);
		PlayerPrefs.SetInt("TiltSensitivity", high);
		Go();
		CarExternalInputMobileJoystick stick = Scenes.Player.GetComponent<CarExternalInputMobileJoystick>();
		Input.acceleration = new Vector3(0.8f, 0, 0);
		stick.rightButton.tapCount = 1;
		stick.gasButton.tapCount = gas ? 1 : 0;
		stick.brakeButton.tapCount = brake ? 1 : 0;
		Scenes.Player.rigidbody.velocity = Vector3.forward * speed;
		Run(0.5f);
		CarControl control = Scenes.Player.GetComponent<CarControl>();
		Assert.Equal(new[] { steer, motor, brakeInput }, new[] { control.steerInput, control.motorInput, control.brakeInput });
	}

	[Fact]
	public void Position_PlaceTimerAndFlipOnReturn()
	{
		Go();
		Run(4);
		CarPosition position = Child<CarPosition>(Scenes.Player, "PlPGem");
		// After 4 s the player is at place 3, the last, with the matching place texture and a
		// timer at 00:03 or 00:04. The finish line is still closed.
		Assert.Equal(3, position.place);
		Assert.Same(position.textures[3], GameObject.Find("PlaceDisplay").renderer.material.mainTexture);
		Assert.Matches(@"^00:0[34]:\d\d$", GameObject.Find("TimeDisplay").GetComponent<TextMesh>().text);
		Assert.False(GameObject.FindWithTag("FinishLine").collider.enabled);

		Scenes.Player.transform.position = new Vector3(30, 0, 20);
		for (int i = 0; i < 450; i++)
		{
			// Tilted, but upright for frame 200: never over 250 tilted frames in a row, so not flipped.
			Scenes.Player.transform.localEulerAngles = new Vector3(0, 90, i == 200 ? 0 : 180);
			Host.Step(Frame);
		}
		// Reaching this x shows that no flip reset moved the car.
		Assert.Equal(30, Scenes.Player.transform.position.x, 3);
		Scenes.Player.transform.localEulerAngles = new Vector3(0, 90, 180);
		// Return on a car lying on its roof resets it to (0, 0, 40), upright and facing forward.
		Host.KeysDown.Add(KeyCode.Return);
		Host.Step(Frame);
		Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 40), Scenes.Player.transform.position), 3);
		Assert.Equal(0, Vector3.Distance(Vector3.up, Scenes.Player.transform.rotation * Vector3.up), 3);
		Assert.Equal(0, Vector3.Distance(Vector3.forward, Scenes.Player.transform.forward), 3);
	}

	[Fact]
	public void FullRace_FinishOpensWarningCountsAndTheWinnersResultsAreSaved()
	{
		Go();
		Collider finish = GameObject.FindWithTag("FinishLine").collider;
		Assert.False(finish.enabled);
		TextMesh toFinish = GameObject.FindWithTag("fCountDownGO").GetComponent<TextMesh>();
		TextMesh results = GameObject.Find("ResultsValues").GetComponent<TextMesh>();
		HashSet<string> shown = new HashSet<string>();
		Scenes.Gas.tapCount = 1;
		Scenes.Fire.tapCount = 1;
		// Every warning text shown is recorded until the results appear, with up to 60 s allowed.
		RunUntil(() =>
		{
			shown.Add(toFinish.text);
			return results.text != "";
		}, 60);
		Assert.True(finish.enabled);
		Assert.Subset(shown, new HashSet<string> { "300m to Finish", "200m to Finish", "100m to Finish" });
		string[] lines = results.text.Split('\n');
		Assert.Equal(new[] { "1", "250" }, lines.Skip(2).Take(2));
		Assert.Equal(lines[7], PlayerPrefs.GetInt("Currency").ToString());
		Assert.Matches(@"^00:\d\d:\d\d$", lines[8]);
		Assert.Contains("You Unlocked A New Track", results.text);
		Assert.Equal(1, PlayerPrefs.GetInt("HighestLevel"));
	}

	[Theory]
	[InlineData(0, 0, 0, 1, "lightningSpider")]
	[InlineData(1, 2, 2, 3, "girlSpider")]
	[InlineData(2, 4, 4, 5, "nightSpider")]
	[InlineData(3, 6, 6, 7, "chocSpider")]
	[InlineData(0, 1, 3, 3, null)]
	[InlineData(1, 9, 9, 9, null)]
	[InlineData(3, 9, 9, 10, "goldSpider")]
	public void Win_UnlocksTheTracksNextLevelTrackAndCar(int route, int cur, int max, int newMax, string car)
	{
		string track = "T" + (route + 1);
		PlayerPrefs.SetInt("Route", route);
		PlayerPrefs.SetInt(track + "CURLVL", cur);
		PlayerPrefs.SetInt(track + "MAXLVL", max);
		PlayerPrefs.SetInt("HighestLevel", route);
		PlayerPrefs.SetInt("AILevel", 5);
		Go();
		string results = Finish(1);
		bool up = newMax > max;
		Assert.Equal(new[] { newMax, up ? newMax : cur, up ? 6 : 5, route + 1 },
			new[] { PlayerPrefs.GetInt(track + "MAXLVL"), PlayerPrefs.GetInt(track + "CURLVL"), PlayerPrefs.GetInt("AILevel"), PlayerPrefs.GetInt("HighestLevel") });
		if (car != null) Assert.Equal(1, PlayerPrefs.GetInt(car));
		Assert.Equal(up, results.Contains("You Unlocked A Difficulty Level"));
		// Every route except the fourth (route 3) reports a new track.
		Assert.Equal(route < 3, results.Contains("You Unlocked A New Track"));
		Assert.Equal(car != null, results.Contains("You Unlocked A New Car"));
	}

	[Theory]
	[InlineData(1, 0, "1\n250\n10\n1.1\n286\n1286\n")]
	[InlineData(2, 4, "2\n100\n10\n1.5\n165\n1165\n99:99:99")]
	[InlineData(3, 9, "3\n50\n10\n2\n120\n1120\n99:99:99")]
	[InlineData(4, 1, "4\n0\n10\n1.2\n12\n1012\n99:99:99")]
	public void Results_BonusByPlaceAndMultiplierByAILevel(int place, int aiLevel, string expected)
	{
		PlayerPrefs.SetInt("AILevel", aiLevel);
		PlayerPrefs.SetInt("Currency", 1000);
		Go();
		Child<CarGemPickUp>(Scenes.Player, "PlPGem").gemCount = 10;
		// StartsWith is used because the winner's own time varies.
		Assert.StartsWith("0\n0\n" + expected, Finish(place));
		Assert.Equal(expected.Split('\n')[5], PlayerPrefs.GetInt("Currency").ToString());
	}

	[Fact]
	public void Gems_PlayerDrivingThroughAGroupAnimatesAndCollectsIt()
	{
		Go();
		GameObject group = GameObject.FindGameObjectsWithTag("GemGroup").Single(g => g.transform.position.z == 100);
		Component[] gems = group.GetComponentsInChildren(typeof(Animation));
		Vector3 aiAt = Scenes.AICars[0].transform.position;
		// An AI car passing through the group for one frame does not start the gem animations.
		Scenes.AICars[0].transform.position = new Vector3(5, 0, 100);
		Host.Step(Frame);
		Scenes.AICars[0].transform.position = aiAt;
		Assert.All(gems, g => Assert.False(((Animation)g).enabled));
		Scenes.Gas.tapCount = 1;
		RunUntil(() => Scenes.Player.transform.position.z > 90, 30);
		Assert.All(gems, g => Assert.True(((Animation)g).enabled));
		// Moving the player back to z 60 stops them again.
		Scenes.Player.transform.position = new Vector3(0, 0, 60);
		Host.Step(Frame);
		Assert.All(gems, g => Assert.False(((Animation)g).enabled));
		RunUntil(() => Scenes.Player.transform.position.z > 115, 30);
		// A GemsA group is worth 15 and any other group 30.
		int worth = group.name.StartsWith("GemsA") ? 15 : 30;
		Assert.Equal(worth, Child<CarGemPickUp>(Scenes.Player, "PlPGem").gemCount);
		Assert.Equal("x0" + worth, GameObject.Find("gemCount").GetComponent<TextMesh>().text);
		Assert.Empty(group.GetComponentsInChildren(typeof(Gem)));
	}

	[Fact]
	public void Gems_KnockOutHandsTheLosersGemsToTheWinner()
	{
		Go();
		CarGemPickUp winner = Child<CarGemPickUp>(Scenes.Player, "PlPGem"), loser = Child<CarGemPickUp>(Scenes.AICars[0], "PlPGem");
		loser.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Gem").collider);
		int gems = loser.gemCount;
		Assert.True(gems > 0);
		// The gem count moves to the winner at once, but the display counts up one per frame,
		// "x001" then "x002", and shows the full count after 1 s.
		Scenes.AICars[0].GetComponent<CDamage>().ParticleCollision(Scenes.Player, 1000);
		Assert.Equal(new[] { gems, 1 }, new[] { winner.gemCount, winner.killCount });
		Assert.Equal("x001", winner.countMesh.text);
		Host.Step(Frame);
		Assert.Equal("x002", winner.countMesh.text);
		Run(1);
		Assert.Equal(string.Format("x{0:000}", gems), winner.countMesh.text);
		Assert.Equal(new[] { 0, 1 }, new[] { loser.gemCount, loser.deathCount });
		Assert.Equal("x000", loser.countMesh.text);
	}

	[Theory]
	[InlineData("1Gem", "x005", "x1")]
	[InlineData("2Gem", "x010", "x2")]
	[InlineData("5Gem", "x015", "x5")]
	public void Gems_WorthByNameInCarGemPickUpAndGemCollector(string name, string carShows, string collectorShows)
	{
		GameObject pickUp = null, gem = null;
		Host.LevelLoader = _ =>
		{
			GameObject car = new GameObject("Car");
			car.AddComponent<CarSettings>();
			pickUp = new GameObject("PlPGem");
			pickUp.transform.parent = car.transform;
			pickUp.AddComponent<AudioSource>();
			pickUp.AddComponent<CarGemPickUp>().gemCountDisplay = new GameObject("count").AddComponent<TextMesh>().gameObject;
			pickUp.AddComponent<GemCollector>().gemCountDisplay = new GameObject("collected").AddComponent<TextMesh>().gameObject;
			gem = new GameObject(name);
			gem.tag = "Gem";
			gem.AddComponent<SphereCollider>();
		};
		// Level 99 runs only the loader set here, so the car, pickup and gem are the whole scene.
		Host.LoadLevel(99);
		Host.Step(Frame);
		pickUp.SendMessage("OnTriggerEnter", gem.collider);
		Assert.False(gem.activeInHierarchy);
		Assert.Equal(carShows, pickUp.GetComponent<CarGemPickUp>().countMesh.text);
		Assert.Equal(collectorShows, pickUp.GetComponent<GemCollector>().countMesh.text);
	}

	[Fact]
	public void PowerUps_PickUpActivatesOneWeaponAndComesBackAfter3s()
	{
		Go();
		GameObject pickUp = GameObject.FindGameObjectsWithTag("PickUp").Single(g => g.transform.position.z == 200);
		Scenes.Gas.tapCount = 1;
		RunUntil(() => !pickUp.activeInHierarchy, 30);
		CarCustomization car = Scenes.Player.GetComponent<CarCustomization>();
		GameObject[] weapons = { car.miniGun.gameObject, car.missleLauncher.gameObject, car.boost.gameObject };
		Assert.Single(weapons, w => w.activeInHierarchy);
		// The pickup stays hidden at 2.8 s and is back by 3.1 s.
		Run(2.8f);
		Assert.False(pickUp.activeInHierarchy);
		Run(0.3f);
		Assert.True(pickUp.activeInHierarchy);
		GameObject collector = Scenes.Player.transform.Find("PowerUpCollector").gameObject;
		// Six more pickups in a row still leave exactly one weapon active.
		for (int i = 0; i < 6; i++)
		{
			collector.SendMessage("OnTriggerEnter", pickUp.collider);
			Host.Step(Frame);
			Assert.Single(weapons, w => w.activeInHierarchy);
		}
	}
}
