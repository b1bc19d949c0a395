/*
 * Sets up a race in which the cars stand still, arms one weapon at a time and checks its effect.
 * Race loads level 2, runs an optional build hook inside the level loader, turns the AI drivers
 * off, sets every tagged car to 100 health and runs past the countdown. Weapons are activated
 * under the car's PowerUps child and fired by holding Scenes.Fire for a number of frames. Results
 * are read from CDamage health and health bar, ammo counts and the WeaponDisplay text. Several
 * tests build a small scene of their own through a level-99 loader.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The race's weapons, damage and respawn, effects and the waypoint recorder.</summary>
public class WeaponTests : GameTest
{
	/// <summary>
	/// These are set by Race, so every test that uses them must call Race first.
	/// </summary>
	GameObject player, ahead;

	/// <summary>The race after GO (no tutorial), AI drivers off so the cars stand, every car at 100 health of 100, the first AI car moved 20 ahead of the player; build adds to the scene.</summary>
	void Race(Action build = null)
	{
		PlayerPrefs.SetInt("FirstRace", 1);
		// The build hook runs after the scene loads, so it can find scene objects such as the
		// player's PowerUps.
		Host.LevelLoader = level => { Scenes.Load(level); if (build != null) build(); };
		Host.LoadLevel(2);
		foreach (GameObject car in Scenes.AICars) car.GetComponent<CarExternalInputAI>().enabled = false;
		// With a total of 100, the bar's fraction equals health / 100, for example 52 health gives
		// 0.52.
		foreach (GameObject car in GameObject.FindGameObjectsWithTag("Player")) Damage(car).health = Damage(car).totalHealth = 100;
		// The countdown reaches GO at 2.6 s.
		Run(2.6f);
		player = Scenes.Player;
		ahead = Scenes.AICars[0];
		// The car is set at z 30 on the player's line x = 0.
		ahead.transform.position = new Vector3(0, 0, 30);
	}

	static GameObject Arm(GameObject car, string powerUp)
	{
		GameObject weapon = car.transform.Find("PowerUps/" + powerUp).gameObject;
		weapon.SetActiveRecursively(true);
		return weapon;
	}

	static void Hold(int frames)
	{
		// Fire stays down for exactly this many frames and is then released.
		Scenes.Fire.tapCount = 1;
		for (int i = 0; i < frames; i++) Host.Step(Frame);
		Scenes.Fire.tapCount = 0;
	}

	static CDamage Damage(GameObject car) { return car.GetComponent<CDamage>(); }

	static float Bar(GameObject car) { return Damage(car).healthBar.localScale.x; }

	static int Gems(GameObject car) { return car.transform.Find("PlPGem").GetComponent<CarGemPickUp>().gemCount; }

	static string Display() { return GameObject.FindWithTag("WeaponDisplay").GetComponent<TextMesh>().text; }

	static Missile Flying()
	{
		// A launched missile has no parent, while missiles still loaded keep their launcher as
		// parent.
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("Missile"))
			if (m.transform.parent == null) return m.GetComponent<Missile>();
		return null;
	}

	[Fact]
	public void MinigunFiredFromTheJoystickSpendsAmmoAndDamagesTheCarAhead()
	{
		Race();
		miniGunLaser gun = Arm(player, "MiniGun").GetComponent<miniGunLaser>();
		Hold(10);
		// Ten frames of fire spend 9 of the gun's 250 rounds. The display still shows 242, one
		// shot behind.
		Assert.Equal(241, gun.ammoCount);
		Assert.Equal("Minigun \n242", Display());
		Assert.Equal(52, Damage(ahead).health);
		Assert.Equal(0.52f, Bar(ahead), 3);
		Assert.Equal(100, Damage(player).health);
	}

	/// <summary>The car ahead, a little below the player's line of fire, launches one missile at the player.</summary>
	[Fact]
	public void MinigunDetonatesAMissileComingAtThePlayer()
	{
		PlayerPrefs.SetInt("AILevel", 10);
		Race();
		// The car is lowered 1.5 m and turned to face the player. It fires for one frame, and then
		// the player's minigun is held for 60 frames.
		ahead.transform.position = new Vector3(0, -1.5f, 30);
		ahead.transform.rotation = Quaternion.Euler(0, 180, 0);
		Arm(ahead, "Missiles");
		Arm(player, "MiniGun");
		CarControl shooter = ahead.GetComponent<CarControl>();
		shooter.fireInput = 1;
		Host.Step(Frame);
		shooter.fireInput = 0;
		Hold(60);
		Assert.Equal(100, Damage(player).health);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void MissileHomesOnTheNearestOtherCarAndDamagesIt()
	{
		PlayerPrefs.SetInt("MissileAccuracy", 10);
		Race();
		Arm(player, "Missiles");
		Hold(3);
		Missile missile = Flying();
		Run(2);
		Assert.False(missile);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// With accuracy 10 the missile hits AICars[2], not the car placed ahead, and takes 40 of
		// its 100 health.
		Assert.Equal(60, Damage(Scenes.AICars[2]).health);
		Assert.Equal(0.6f, Bar(Scenes.AICars[2]), 3);
		Assert.Equal(100, Damage(Scenes.AICars[1]).health);
		Assert.Equal(100, Damage(ahead).health);
		Assert.Equal(100, Damage(player).health);
	}

	[Theory]
	[InlineData(0, 0.2f, 1)]
	[InlineData(10, 10, 10.5f)]
	public void MissileThatStallsOrOutlivesItsLifespanExplodes(int accuracy, float alive, float gone)
	{
		PlayerPrefs.SetInt("MissileAccuracy", accuracy);
		Race();
		foreach (GameObject car in Scenes.AICars) car.transform.position += Vector3.forward * 5000;
		Arm(player, "Missiles");
		Hold(2);
		Missile missile = Flying();
		Run(alive);
		Assert.True(missile);
		Run(gone - alive);
		Assert.False(missile);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	/// <summary>A launcher on the player's car (not in the scenes); the struck car's CarControl is off, as the stand-in's would cancel the knock up.</summary>
	[Fact]
	public void MinesDroppedInTurnTakeTheBarAndTheSecondKnocksOut()
	{
		GameObject launcher = null;
		Race(() =>
		{
			GameObject boom = new GameObject("MineExplosion");
			Mine mine = new GameObject("Mine").AddComponent<Mine>();
			mine.tag = "Mine";
			mine.prefab = Host.Prefab(boom.AddComponent<EffectSequencer>());
			launcher = new GameObject("Mines");
			launcher.transform.parent = Scenes.Player.transform.Find("PowerUps");
			launcher.transform.localPosition = Vector3.zero;
			MineLauncher mines = launcher.AddComponent<MineLauncher>();
			mines.fireRate = 0.5f;
			mines.prefab = Host.Prefab(mine);
			Transform[] spots = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				spots[i] = new GameObject("Spot").transform;
				spots[i].parent = launcher.transform;
				// Four drop spots lie behind the launcher at z −3, −6, −9 and −12.
				spots[i].localPosition = new Vector3(0, 0, -3 - 3 * i);
			}
			mines.MineAT = spots[0];
			mines.MineBT = spots[1];
			mines.MineCT = spots[2];
			mines.MineDT = spots[3];
			// The launcher starts inactive and is armed only after the scene loads.
			launcher.SetActive(false);
		});
		launcher.SetActiveRecursively(true);
		Component[] dropped = launcher.GetComponentsInChildren(typeof(Mine));
		Assert.Equal(4, dropped.Length);
		// After 15 frames the first mine is unparented, meaning dropped, and the second is still
		// loaded. Ten more frames drop the second mine, which then has no collider.
		Hold(15);
		Assert.Null(dropped[0].transform.parent);
		Assert.Equal(launcher.transform, dropped[1].transform.parent);
		Hold(10);
		Assert.Null(dropped[1].transform.parent);
		Assert.Null(dropped[1].collider);
		Assert.Equal(launcher.transform, dropped[2].transform.parent);
		Run(0.3f);
		ahead.GetComponent<CarControl>().enabled = false;
		ahead.transform.position = dropped[0].transform.position;
		Run(2 * Frame);
		// The first mine takes 55 of 100 health, throws the car upward and destroys itself. The
		// second mine knocks the car out.
		Assert.Equal(0.45f, Bar(ahead), 3);
		Assert.True(ahead.rigidbody.velocity.y > 0);
		Assert.False(dropped[0]);
		Assert.NotNull(GameObject.Find("MineExplosion(Clone)"));
		ahead.transform.position = dropped[1].transform.position;
		Run(2 * Frame);
		Assert.False(ahead.activeInHierarchy);
	}

	[Fact]
	public void BoostPushesTheCarForwardAndSpendsFuel()
	{
		Race();
		Boost boost = Arm(player, "Booster").GetComponent<Boost>();
		Hold(10);
		Assert.True(player.rigidbody.velocity.z > 1);
		Assert.True(player.transform.position.z > 10);
		// Ten frames of boost spend 9 of its 200 fuel and push the car past z 10.
		Assert.Equal(191, boost.ammoCount);
		Assert.Equal("Boost \n191", Display());
	}

	[Fact]
	public void BoostWithoutASoundStillHidesThePowerUpsWhenItsFuelIsSpent()
	{
		GameObject powerUps = new GameObject("PowerUps");
		powerUps.AddComponent<CarSettings>();
		powerUps.AddComponent<Animation>();
		GameObject booster = new GameObject("Booster");
		booster.transform.parent = powerUps.transform;
		Boost boost = booster.AddComponent<Boost>();
		boost.PowerUps = powerUps;
		boost.exhaust = booster.AddComponent<ParticleSystem>();
		// With no fuel at all, the PowerUps object is hidden within 0.1 s even though the car has
		// no AudioSource.
		boost.ammoCountMax = 0;
		Run(0.1f);
		Assert.False(powerUps.activeInHierarchy);
	}

	[Theory]
	[InlineData("MiniGun", 250)]
	[InlineData("Booster", 200)]
	public void WeaponOutOfAmmoShowsNoneAndHidesThePowerUps(string powerUp, int ammo)
	{
		Race();
		GameObject weapon = Arm(player, powerUp);
		// Firing five frames short of the full ammo keeps the weapon up. Fifteen more frames empty
		// it, hide PowerUps and show "None".
		Hold(ammo - 5);
		Assert.True(weapon.activeInHierarchy);
		Hold(15);
		Assert.False(player.transform.Find("PowerUps").gameObject.activeInHierarchy);
		Assert.Equal("None", Display());
	}

	[Fact]
	public void KnockedOutCarExplodesHandsItsGemsOverAndRespawns()
	{
		Race();
		ahead.transform.Find("PlPGem").GetComponent<CarGemPickUp>().gemCount = 20;
		Arm(player, "MiniGun");
		Scenes.Fire.tapCount = 1;
		// Fire is held until the car ahead is knocked out, and its point display is detached at
		// that moment.
		RunUntil(() => !ahead.activeInHierarchy);
		Scenes.Fire.tapCount = 0;
		Assert.NotNull(GameObject.Find("BuggyExplosion(Clone)"));
		Assert.Null(Damage(ahead).pointDisplay.transform.parent);
		Run(1);
		Assert.False(ahead.activeInHierarchy);
		// The 20 gems move to the player. The car respawns between 2 and 3.1 s after the knockout,
		// with its display reattached and health back to 100.
		Assert.Equal(20, Gems(player));
		Assert.Equal(0, Gems(ahead));
		Assert.Equal("x020", GameObject.Find("gemCount").GetComponent<TextMesh>().text);
		Run(1.1f);
		Assert.True(ahead.activeInHierarchy);
		Assert.Equal(ahead.transform, Damage(ahead).pointDisplay.transform.parent);
		Assert.Equal(100, Damage(ahead).health);
		Assert.Equal(1, Bar(ahead));
	}

	[Fact]
	public void CarTouchingTheBoundaryRespawnsAtItsStart()
	{
		Race();
		Damage(ahead).ParticleCollision(player, 60);
		// z −497 touches the boundary, so the damaged car explodes and comes back at its start
		// position with full health.
		ahead.transform.position = new Vector3(0, 0, -497);
		Run(2 * Frame);
		Assert.False(ahead.activeInHierarchy);
		Assert.NotNull(GameObject.Find("BuggyExplosion(Clone)"));
		Run(2.1f);
		Assert.True(ahead.activeInHierarchy);
		Assert.Equal(Damage(ahead).startPosition.position, ahead.transform.position);
		Assert.Equal(100, Damage(ahead).health);
		Assert.Equal(1, Bar(ahead));
	}

	[Theory]
	[InlineData(100, false, 0, true)]
	[InlineData(101, false, 100, false)]
	[InlineData(101, true, 100, true)]
	public void ParticleDamageKnocksOutBelowZeroButNotTheShootersOwnCar(int damage, bool own, double health, bool active)
	{
		Race();
		GameObject shooter = own ? ahead : player;
		Arm(shooter, "MiniGun");
		Run(Frame);
		ParticleCollision laser = shooter.transform.Find("PowerUps/MiniGun/LaserB").GetComponent<ParticleCollision>();
		laser.damage = damage;
		laser.SendMessage("OnParticleCollision", ahead);
		Assert.Equal(health, Damage(ahead).health);
		Assert.Equal(health / 100, Bar(ahead), 3);
		Assert.Equal(active, ahead.activeInHierarchy);
	}

	[Fact]
	public void EffectsHideFlipAndSetRenderQueues()
	{
		Host.LevelLoader = _ =>
		{
			// The shockwave is still active at 0.4 s and off by the end, after its 0.5 s limit.
			new GameObject("Shockwave").AddComponent<ElectricShockwave>().autoDisableAfter = 0.5f;
			new GameObject("Sprite").AddComponent<FlipSprite>();
			GameObject display = new GameObject("Display");
			display.AddComponent<Renderer>();
			display.AddComponent<renderDepth>();
		};
		Host.LoadLevel(99);
		GameObject shockwave = GameObject.Find("Shockwave");
		Transform sprite = GameObject.Find("Sprite").transform;
		Renderer display = GameObject.Find("Display").renderer;
		Run(0.4f);
		Assert.True(shockwave.activeInHierarchy);
		// renderDepth starts the material at queue 3001, and the two messages switch it between
		// 3000 and 3001.
		Assert.Equal(3001, display.material.renderQueue);
		display.SendMessage("renderNormal");
		Assert.Equal(3000, display.material.renderQueue);
		display.SendMessage("renderFront");
		Assert.Equal(3001, display.material.renderQueue);
		int flips = 0;
		for (int i = 0; i < 300; i++)
		{
			float x = sprite.localScale.x;
			Host.Step(Frame);
			// A flip is counted when the x scale changes sign in one frame. Over 300 frames there
			// must be 100 to 200 flips.
			if (sprite.localScale.x == -x) flips++;
		}
		Assert.InRange(flips, 100, 200);
		Assert.False(shockwave.activeInHierarchy);
	}

	[Fact]
	public void WaypointRecorderDropsNumberedMarkersWhileFire3IsHeld()
	{
		Host.LevelLoader = _ =>
		{
			Transform marker = Host.Prefab(new GameObject("Marker").transform);
			GameObject recorder = new GameObject("Recorder");
			recorder.transform.position = new Vector3(3, 0, 7);
			recorder.AddComponent<waypoints>().prefab = marker;
		};
		Host.LoadLevel(99);
		Host.Axes["Fire3"] = 1;
		// Fire3 held for 1.25 s drops markers named "0", "1" and "2". The first sits 1 m above the
		// recorder, and none is added after release.
		Run(1.25f);
		Host.Axes["Fire3"] = 0;
		Run(1);
		Assert.Equal(new Vector3(3, 1, 7), GameObject.Find("0").transform.position);
		Assert.NotNull(GameObject.Find("2"));
		Assert.Null(GameObject.Find("3"));
	}
}
