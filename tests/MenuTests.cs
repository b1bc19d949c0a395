/*
 * Drives the menu scene (level 0) through the test host by seeding PlayerPrefs, loading the level,
 * firing button handlers by message and stepping frames. It then reads back saved prefs,
 * materials, active objects and the orbit camera's angle. Prefs are set before OpenMenu or
 * LoadLevel so that the loaded scene starts from them. A later pref change reaches only what the
 * scene reads again on each frame, as the currency display does.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu scene (level 0): track select, upgrade menu, garage preview, currency, sound, camera and intro.</summary>
public class MenuTests : GameTest
{
	static void OpenMenu()
	{
		// Runs 0.2 s after the load so that the scene's start-up work is done before any click.
		Host.LoadLevel(0);
		Run(0.2f);
	}

	static void Click(int button)
	{
		// Calls OnMouseDown by message, with no pointer involved, on the button at this index of
		// Scenes.Buttons. In these tests indices 0–3 are the tracks, 4 leads to car select, 9
		// cycles colours, 8 turns the camera to the car and 10 starts the race.
		Scenes.Buttons[button].SendMessage("OnMouseDown");
	}

	[Fact]
	public void TrackSelectSavesTheTrackAndShowsIt()
	{
		PlayerPrefs.SetInt("HighestLevel", 2);
		// Track 3 is button 2 and reads T3CURLVL, so the 5 here should come back as AILevel.
		// HighestLevel 2 leaves track 3 open.
		PlayerPrefs.SetInt("T3CURLVL", 5);
		OpenMenu();
		Click(2);
		Run(0.5f);
		// Track stays 0, Route takes the button index 2, and AILevel takes the track's saved
		// current level.
		Assert.Equal(new[] { 0, 2, 5 }, new[] { PlayerPrefs.GetInt("Track"), PlayerPrefs.GetInt("Route"), PlayerPrefs.GetInt("AILevel") });
		Assert.Equal(-62, Camera.main.GetComponent<CamMouseOrbit>().angle, 3);
		// Only the chosen track's difficulty label is raised to render queue 3001. The other three
		// stay at 3000.
		for (int i = 1; i <= 4; i++)
			Assert.Equal(i == 3 ? 3001 : 3000, GameObject.Find("TrackSelect/track" + i + "difficulty").renderer.material.renderQueue);
		Assert.Equal(Color.green, Scenes.Buttons[2].renderer.material.color);
		// An unselected button is dimmed to black at alpha .525, while the chosen one turns green.
		Assert.Equal(new Color(0, 0, 0, .525f), Scenes.Buttons[0].renderer.material.color);
		// Locks has one entry per track from 2 to 4 (index track − 2). With HighestLevel 2 only
		// track 4's lock is still active.
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(Scenes.Locks, l => l.activeInHierarchy));
		// GameObject.Find returns only active objects, so these checks show that car select
		// replaced the track select objects.
		Click(4);
		Assert.NotNull(GameObject.Find("selectBuggy"));
		Assert.NotNull(GameObject.Find("selectBuggyButtons"));
		Assert.Null(GameObject.Find("TrackSelect"));
		Assert.Null(GameObject.Find("TrackButtons"));
	}

	/// <summary>Tracks 2–4 open at HighestLevel 1–3; a locked one keeps its overlay, Route, AILevel and colour.</summary>
	[Theory]
	[InlineData(2, 0, false)]
	[InlineData(2, 1, true)]
	[InlineData(3, 1, false)]
	[InlineData(3, 2, true)]
	[InlineData(4, 2, false)]
	[InlineData(4, 3, true)]
	public void TrackOpensAtItsHighestLevel(int track, int highest, bool open)
	{
		// A track opens when highest ≥ track − 1. For example, track 3 with highest 1 stays
		// locked, so Route and AILevel stay 0 and the button is not green.
		PlayerPrefs.SetInt("HighestLevel", highest);
		PlayerPrefs.SetInt("T" + track + "CURLVL", 7);
		OpenMenu();
		Click(track - 1);
		Assert.Equal(open, !Scenes.Locks[track - 2].activeInHierarchy);
		Assert.Equal(open ? track - 1 : 0, PlayerPrefs.GetInt("Route"));
		Assert.Equal(open ? 7 : 0, PlayerPrefs.GetInt("AILevel"));
		Assert.Equal(open, Scenes.Buttons[track - 1].renderer.material.color.Equals(Color.green));
	}

	[Fact]
	public void UpgradeButtonsShowTheirWeaponAndStartTheRace()
	{
		OpenMenu();
		CarCustomization car = Scenes.PreviewCar;
		// After buttons 5 and 6, in that order, the minigun is the one weapon shown on the preview
		// car, and only its menu is open.
		Click(5);
		Click(6);
		Assert.True(car.miniGun.gameObject.activeInHierarchy);
		Assert.NotNull(GameObject.Find("Menus/menuMinigun"));
		Assert.False(car.missleLauncher.gameObject.activeInHierarchy);
		Assert.Null(GameObject.Find("Menus/menuMissile"));
		Assert.Null(GameObject.Find("Menus/menuCar"));
		GameObject loading = GameObject.Find("GuiCamera/LoadingBG");
		Click(10);
		// The loading background is moved to its local origin at once, but the switch to level 2
		// waits for the next frame.
		Assert.Equal(Vector3.zero, loading.transform.localPosition);
		Host.Step(Frame);
		Assert.Equal(2, Host.Level);
	}

	/// <summary>Only the colours whose T{n}MAXLVL threshold is passed are in the cycle; each click saves and paints the next.</summary>
	[Theory]
	[InlineData(0, 2, 4, 6, 0, "1 0")]
	[InlineData(3, 5, 7, 9, 0, "1 2 3 4 8 0")]
	[InlineData(4, 6, 8, 10, 0, "1 2 3 4 5 6 7 8 9 0")]
	[InlineData(1, 0, 5, 0, 3, "4 0 1 3")]
	public void ColourButtonCyclesTheUnlockedColours(int t1, int t2, int t3, int t4, int saved, string cycle)
	{
		// With all thresholds 0 only colours 0 and 1 cycle ("1 0"). In the last row the cycle
		// starts from saved colour 3, goes to 4, wraps to 0, then 1, and skips 2 and 5–9.
		int[] max = { t1, t2, t3, t4 };
		for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("T" + (i + 1) + "MAXLVL", max[i]);
		PlayerPrefs.SetInt("BuggyColor", saved);
		OpenMenu();
		CarCustomization car = Scenes.PreviewCar;
		foreach (string colour in cycle.Split(' '))
		{
			Click(9);
			Assert.Equal(int.Parse(colour), PlayerPrefs.GetInt("BuggyColor"));
			// Same checks identity: the first colourable part must hold the very material from
			// car.materials, not a copy.
			Assert.Same(car.materials[int.Parse(colour)], car.partsToColor[0].renderer.material);
		}
	}

	/// <summary>Each saved level sets its stat, its bar's width and its price tag: 200 × (level + 1), Max at 10.</summary>
	[Theory]
	[InlineData(9, "Upgrade\n2000")]
	[InlineData(10, "Upgrade\n Max")]
	public void GaragePreviewShowsTheSavedLevels(int level, string price)
	{
		// The 13 keys, bars and price tags pair up by position, so the three arrays must stay in
		// the same order.
		string[] keys = { "CarAcceleration", "CarTopspeed", "CarHandling", "CarHealth", "MissileDamage", "MissileLifespan", "MissileAccuracy", "MinigunDamage", "MinigunAmmo", "MinigunAccuracy", "BoostForce", "BoostFuel", "BoostDamage" };
		foreach (string key in keys) PlayerPrefs.SetInt(key, level);
		// No frame is run after the load, so the saved levels must already be applied by loading
		// alone.
		Host.LoadLevel(0);
		CarCustomization c = Scenes.PreviewCar;
		GameObject[] bars = { c.carAcceleration, c.carTopSpeed, c.carHandeling, c.carHealth, c.missileDamage, c.missileLifespan, c.missileAccuracy, c.MinigunDamage, c.MinigunAmmo, c.MinigunAccuracy, c.boostAmount, c.boostFuel, c.boostRamDammage };
		TextMesh[] prices = { c.carAccelerationBT, c.carTopSpeedBT, c.carHandelingBT, c.carHealthBT, c.misDam, c.misLif, c.misAcc, c.LaserDam, c.LaserAm, c.LaserAcc, c.BForceBuy, c.BFuelBuy, c.BRamDamageBuy };
		for (int i = 0; i < keys.Length; i++)
		{
			Assert.Equal(level, bars[i].transform.localScale.x);
			Assert.Equal(price, prices[i].text);
		}
		// Worked for level 9: missile lifespan 10 + 9 = 19 and motor peak 8 + 0.2 × 9 = 9.8. The
		// bar's x scale is 9 and the price tag is 200 × 10 = 2000.
		Assert.Equal(10 + level, c.missleLauncher.lifeSpan);
		Assert.Equal(8 + 0.2f * level, c.GetComponent<CarControl>().motorPerformancePeak, 4);
	}

	[Fact]
	public void CurrencyDisplayFollowsTheSavedCurrency()
	{
		PlayerPrefs.SetInt("Currency", 1234);
		OpenMenu();
		TextMesh text = GameObject.Find("Currency").GetComponent<TextMesh>();
		Assert.Equal("1234", text.text);
		// The text changes after one frame with no reload, so the display reads Currency again
		// each frame.
		PlayerPrefs.SetInt("Currency", 34);
		Host.Step(Frame);
		Assert.Equal("34", text.text);
	}

	[Fact]
	public void SoundToggleIsKeptAndReadBack()
	{
		OpenMenu();
		// turnSound toggles the listener volume and stores it as the float pref "Sound". The first
		// read defaults to 1, so an unset pref would not pass as 0.
		GameObject.Find("Sound").SendMessage("turnSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetFloat("Sound", 1));
		// Volume is forced back to 1 by hand, so the 0 after reloading can only come from the
		// saved pref.
		AudioListener.volume = 1;
		OpenMenu();
		Assert.Equal(0, AudioListener.volume);
		GameObject.Find("Sound").SendMessage("turnSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetFloat("Sound"));
	}

	[Fact]
	public void CameraTurnsToTheCarWhenItsMenuOpens()
	{
		OpenMenu();
		Run(0.5f);
		CamMouseOrbit cam = Camera.main.GetComponent<CamMouseOrbit>();
		// The angle is zeroed first, so the later 82 must come from button 8 and not from the −62
		// the track select sets.
		cam.angle = 0;
		Click(8);
		Run(0.5f);
		Assert.Equal(82, cam.angle, 3);
	}

	[Fact]
	public void IntroLaunchesTommyAndLoadsTheMenu()
	{
		Host.LoadLevel("Intro");
		GameObject tommy = GameObject.Find("Tommy");
		// For the first 2.1 s the object is silent and still. By 2.5 s its sound plays and its
		// upward speed grows from one frame to the next.
		Run(2.1f);
		Assert.False(tommy.audio.isPlaying);
		Assert.Equal(Vector3.zero, tommy.rigidbody.velocity);
		Run(0.4f);
		Assert.True(tommy.audio.isPlaying);
		float speed = tommy.rigidbody.velocity.y;
		Host.Step(Frame);
		Assert.True(speed > 0 && tommy.rigidbody.velocity.y > speed);
		GameObject.Find("Skip").SendMessage("load");
		Host.Step(Frame);
		// Skip's load goes to the level named "0CarSelect", which the scene registry counts as
		// level 0.
		Assert.Equal("0CarSelect", Host.Level);
		Assert.Equal(0, Scenes.Level);
	}
}
