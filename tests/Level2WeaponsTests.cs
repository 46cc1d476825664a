/*
 * Drives the host's level 2 with taps, held buttons and engine steps, then checks weapons,
 * locking, projectiles, enemy fire and collisions against the game's own objects. Start boots,
 * sets survival and the chosen vehicle, then loads the level. Unit releases a pooled unit at a
 * spot through a pool's Get method and finds it again by position. Fire selects a weapon and fires
 * it. The static accessors look their object up by name on every use, so they resolve within
 * whichever level the current test loaded. Every test begins with Start because all of them share
 * one engine through the "engine" collection.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>Weapons, targeting, projectiles and the enemies' weapons (J13-J16) through the host's level 2, and the rules they
/// rest on: magazines and reload, the reload group, the lock's cone, range and delay, decoys, torpedo modes, ranges, flak, collisions.</summary>
[Collection("engine")]
public class Level2WeaponsTests
{
	static PoolingManager PM { get { return Get<PoolingManager>("PoolManager"); } }
	static PlayerVehicle PV { get { return Get<PlayerVehicle>("Player"); } }
	static WeaponControl WC { get { return Get<WeaponControl>("Player"); } }
	static TargetingSystem TS { get { return Get<TargetingSystem>("MainCamera"); } }
	static GameObject Jet { get { return Host.Find("F16"); } }

	/// <summary>Level 2 in survival (first unit after 35 s, so the tests' own units are alone and a kill ends nothing).</summary>
	static LevelSetupManager Start(bool alien = false, int vehicle = 1)
	{
		// The mode flags and vehicle are set after Boot and before Load, so the level loads with
		// them in place.
		var lsm = Level2Tests.Boot();
		(lsm.Survival, lsm.AlienInvasion, lsm.AlienInvasionOption, lsm.Vehicle) = (true, alien, alien, vehicle);
		Level2Tests.Load();
		return lsm;
	}

	/// <summary>A pooled unit released at a spot as SpawnManager releases them; yaw 180 faces the player's start.</summary>
	static GameObject Unit(Action<Transform> get, Func<Transform[]> pool, float x, float y, float z, float yaw = 0)
	{
		// The spot's transform is what the pool's Get method receives, so its position and yaw
		// become the unit's.
		var spot = Host.Make("Spot").transform;
		spot.position = new Vector3(x, y, z);
		spot.eulerAngles = new Vector3(0, yaw, 0);
		get(spot);
		// The unit is found as the active pool member standing exactly on the spot; First throws
		// if none matches.
		return pool().First(t => t.gameObject.active && t.position == spot.position).gameObject;
	}

	static Transform[] Up(Transform[] pool) { return pool.Where(t => t.gameObject.active).ToArray(); }
	static int HP(GameObject g) { return g.GetComponent<DamageManager>().HP; }
	/// <summary>
	/// Counts the recorded draws of one texture, matched as the exact string "texture " followed by
	/// its name.
	/// </summary>
	static int Drawn(string texture) { return Engine.Drawn.Count(d => d == "texture " + texture); }

	static void Fire(string weapon)
	{
		Host.Tap("Select" + weapon);
		Host.Tap("FireWeapon");
	}

	[Fact]
	public void J13_EachWeaponFiresByTapsFromItsSpawnPoint()
	{
		Start();
		Fire("Bullets");
		Assert.Single(GameObject.FindObjectsOfType(typeof(PlayerBullet)));	// a tap starts a burst of one
		Assert.Equal(1, PV.bulletsfired);
		Assert.False(WC.Reloading);

		Fire("Rocket");
		var rocket = Up(PM.R).Single();
		// Either pod may launch the rocket, at x -5 or x 5.
		Assert.Contains(rocket.position.x, new[] { -5f, 5f });
		Assert.True(WC.Reloading);
		Assert.NotNull(Host.Find("ReloadingGroupL"));
		// After half a second the rocket's reload and its landscape reload group are gone.
		Engine.Run(0.5f);
		Assert.False(WC.Reloading);
		Assert.Null(Host.Find("ReloadingGroupL"));

		// With no target locked, a missile tap launches nothing and the missile count stays at 0.
		Fire("Missile");
		Assert.Empty(Up(PM.M));
		Assert.Equal(0, PV.missilesfired);

		Fire("Torpedo");
		var torpedo = Up(PM.T).Single().position;
		// The torpedo leaves on the centre line at z -102, and the flare at z -108.
		Assert.Equal((0f, -102f), (torpedo.x, torpedo.z));
		Fire("Counter");
		Assert.Equal(-108f, Up(PM.IR).Single().position.z);
		Assert.Equal((1, 1, 1), (PV.rocketsfired, PV.torpedofired, PV.counterfired));
		Assert.Contains("weapons: fired bullets 1/30 rockets 1/8 missiles 0/4 torpedoes 1/2 flares 1/6, reloading True", Host.Show());
	}

	[Fact]
	public void HeldFireLengthensTheGunsBurst()
	{
		Start();
		Host.Tap("SelectBullets");
		Host.Command("hold FireWeapon 4");
		Engine.Run(1);
		Host.Tap("FireWeapon");
		Engine.Run(0.1f);
		Assert.Equal(2, GameObject.FindObjectsOfType(typeof(PlayerBullet)).Length);	// a tap alone fires one (J13)
	}

	[Theory]
	[InlineData("Bullets", "bullets", 4f)]
	[InlineData("Rocket", "rockets", 6f)]
	[InlineData("Torpedo", "torpedo", 6f)]
	[InlineData("Counter", "counter", 6f)]
	public void TheLastRoundOfAMagazineStartsALongReloadThatHoldsFire(string weapon, string field, float seconds)
	{
		Start();
		var fired = typeof(PlayerVehicle).GetField(field + "fired");
		// Reflection builds both field names from the row, for example "rockets" gives
		// rocketsfired and rocketsmagazine; the fired count is set one short of the magazine so
		// the next tap fires the last round.
		fired.SetValue(PV, (int)typeof(PlayerVehicle).GetField(field + "magazine").GetValue(PV) - 1);
		Fire(weapon);
		// Firing the last round resets the fired count to 0 rather than leaving it equal to the
		// magazine.
		Assert.Equal(0, fired.GetValue(PV));
		// The timer reads 0.55 to 0.65 s below the row's full reload, for example 5.35 to 5.45 for
		// the rockets' 6 s.
		Assert.InRange(WC.ReloadingTimer, seconds - 0.65f, seconds - 0.55f);
		// Counts live player projectiles of the four types, so a shot fired during the reload
		// would raise the count.
		Func<int> flying = () => GameObject.FindObjectsOfType(typeof(MonoBehaviour)).Count(b => b is PlayerBullet || b is Rocket || b is cs || b is IRFlare);
		int before = flying();
		// The tap goes to the button object itself with the weapon still selected; during the long
		// reload it adds no projectile and fires no round.
		Host.Tap(Host.Find("FireWeapon"));
		Assert.Equal(before, flying());
		Assert.Equal(0, fired.GetValue(PV));
	}

	[Fact]
	public void TheReloadShowsInTheOrientationsGroupAndARunningReloadTakesNoMoreTime()
	{
		Start();
		// A 480 by 800 screen is taller than wide, so the reload appears in the portrait group P
		// instead of L.
		Host.Command("screen 480 800");
		Fire("Rocket");
		Assert.NotNull(Host.Find("ReloadingGroupP"));
		Assert.Null(Host.Find("ReloadingGroupL"));
		float left = WC.ReloadingTimer;
		// Reload called while a reload runs leaves the remaining time unchanged.
		WC.Reload(5);
		Assert.Equal(left, WC.ReloadingTimer);
		Engine.Run(0.5f);
		Assert.Null(Host.Find("ReloadingGroupP"));
	}

	[Fact]
	public void RocketsLeaveFromEitherPod()
	{
		Start();
		Host.Tap("SelectRocket");
		// Seeding Random makes the sequence of pods repeatable.
		UnityEngine.Random.seed = 3;
		// Select is lazy, so the four taps only happen when the assertion below enumerates pods;
		// each reads the rocket at RNum, then waits 1.1 s so the 0.5 s reload is over.
		var pods = Enumerable.Range(0, 4).Select(i => { Host.Tap(Host.Find("FireWeapon")); float x = PM.R[PM.RNum].position.x; Engine.Run(1.1f); return x; });
		Assert.Equal(new[] { -5f, 5f }, pods.Distinct().OrderBy(x => x));
	}

	[Fact]
	public void AfterTakeOffAndATurnTheCameraIsBehindTheJetAndARocketLeavesFromItWithoutHittingIt()
	{
		Start();
		var jet = Jet.transform;
		Host.Tap("SpeedUp");
		// After 3.5 s with the speed up, the jet has taken off; holding right for half a second
		// turns it between 5 and 90 degrees of yaw.
		Engine.Run(3.5f);
		Host.Command("hold DpadRight 0.5");
		Engine.Run(1);
		Assert.True(jet.position.z > -20);
		Assert.InRange(jet.eulerAngles.y, 5, 90);
		var cam = Camera.main.transform;
		Assert.InRange(Vector3.Dot(jet.position - cam.position, jet.forward), 10, 20);	// 10 behind, and lagging as it eases after the jet
		Assert.InRange(Vector3.Dot(cam.forward, jet.forward), 0.9f, 1);
		Host.Tap("SelectRocket");
		Host.Tap(Host.Find("FireWeapon"));
		// The rocket appears 5 to 8 units from the jet, and after 1.5 s the jet still has all 100
		// HP.
		Assert.InRange(Vector3.Distance(Up(PM.R).Single().position, jet.position), 5, 8);
		Engine.Run(1.5f);
		Assert.Equal(100, HP(jet.gameObject));
	}

	[Fact]
	public void J14_WithMissilesSelectedTheNearestEnemyAheadIsLockedMarkedAndHit()
	{
		Start();
		// One unit sits straight ahead at z 150 and a nearer one at (20, 30, 60); the lock must
		// choose the nearer.
		var far = Unit(PM.GetEnemy1, () => PM.E1, 0, 14.5f, 150);
		var near = Unit(PM.GetEnemy1, () => PM.E1, 20, 30, 60);
		Engine.Run(1);
		// Before missiles are selected nothing is locked and no lock-on marker is drawn.
		Assert.Null(TS.target);
		Assert.Equal(0, Drawn("TargetLockOn"));
		Host.Tap("SelectMissile");
		Assert.Same(near, TS.target);
		Assert.True(TS.TARGETLOCKED);
		Assert.Equal(1, Drawn("TargetLocked"));
		Assert.NotEqual(0, Drawn("TargetLockOn"));
		Assert.True(TS.lockedsound.audio.isPlaying);
		Host.Tap("FireWeapon");
		var missile = Up(PM.M).Single().GetComponent<HomingMissile>();
		Assert.Same(near.transform, missile.target);
		Assert.Contains("targeting: hud True target Enemy1(Clone)(20.0, 30.0, 60.0) locked True", Host.Show());
		Engine.Run(3);
		Assert.False(missile.gameObject.active);
		// The far unit keeps 200, so the missile hit only the near one, which is left at 100.
		Assert.Equal((100, 200), (HP(near), HP(far)));
	}

	[Fact]
	public void APlayerMissileTurnsStraightOntoALockedUnitHighAboveAndAside()
	{
		// Vehicle 3 is the helicopter, and the unit sits 40 to the left, 70 up and 40 ahead.
		Start(vehicle: 3);
		var unit = Unit(PM.GetEnemy1, () => PM.E1, -40, 70, 40);
		Engine.Run(1);
		Host.Tap("SelectMissile");
		Assert.Same(unit, TS.target);
		Host.Tap("FireWeapon");
		Engine.Run(4);
		Assert.Equal(100, HP(unit));	// until its drop it looks straight at an enemy it chases, from any distance
	}

	[Fact]
	public void ALockNeedsRangeAndConeAndReturnsOnlyTimeToLockAfterItWasLost()
	{
		Start();
		// The first unit at z 500 is out of range and the second, off at (200, 14.5, -100), is
		// outside the cone, so neither locks.
		var e = Unit(PM.GetEnemy, () => PM.E, 0, 14.5f, 500);
		Unit(PM.GetEnemy, () => PM.E, 200, 14.5f, -100);
		Host.Tap("SelectMissile");
		Assert.Null(TS.target);
		Assert.Equal(0, Drawn("TargetLockOn"));
		// Moved into range straight ahead, the unit locks within a single frame.
		e.transform.position = new Vector3(0, 14.5f, 200);
		Engine.Frame();
		Assert.Same(e, TS.target);
		// Moved behind and aside, the unit loses the lock.
		e.transform.position = new Vector3(-200, 14.5f, -90);
		Engine.Frame();
		Assert.False(TS.TARGETLOCKED);
		e.transform.position = new Vector3(0, 14.5f, 200);
		// Back in range, the lock is still absent after 0.9 s and present by 1.1 s, so a lost lock
		// returns only after its delay.
		Engine.Run(0.9f);
		Assert.Null(TS.target);
		Engine.Run(0.2f);
		Assert.Same(e, TS.target);
	}

	[Fact]
	public void J15_BulletsAndARocketHitAnAirUnitAndATorpedoSinksAShip()
	{
		var lsm = Start();
		// The plane sits at the origin and the boat at z -40, both ahead of the jet.
		var plane = Unit(PM.GetEnemy1, () => PM.E1, 0, 14.5f, 0);
		var boat = Unit(PM.GetPatrolBoat, () => PM.PB, 0, 0, -40);
		Fire("Bullets");
		Engine.Run(0.2f);
		// A single bullet takes the plane from 200 to 175, and a bullet hit is pooled.
		Assert.Equal(175, HP(plane));
		Assert.NotEmpty(Up(PM.BH));
		Fire("Rocket");
		Engine.Run(1.5f);
		// The rocket takes a further 50, from 175 to 125, and is back in its pool after 1.5 s.
		Assert.Equal(125, HP(plane));
		Assert.Empty(Up(PM.R));
		Fire("Torpedo");
		Engine.Run(3);
		var torpedo = PM.T[0].GetComponent<cs>();
		Assert.True(torpedo.torpedo && torpedo.TorpedoSplash.active);
		Assert.False(torpedo.gameObject.active);
		// The torpedo leaves the boat at -250; it is released and one BE pool member becomes
		// active.
		Assert.Equal(-250, HP(boat));
		Assert.False(boat.active);
		Assert.Single(Up(PM.BE));
		Assert.False(lsm.NuclearTorpedo);
		Assert.Null(Host.Find("Nuke(Clone)"));
	}

	[Fact]
	public void ATorpedoOnTheSeaRunsOutItsLifetimeAndReturnsToThePool()
	{
		Start();
		Fire("Torpedo");
		var torpedo = Up(PM.T).Single().GetComponent<cs>();
		Engine.Run(2);
		Assert.True(torpedo.torpedo);
		// After 50 s in all the torpedo has returned to its pool without striking anything.
		Engine.Run(48);
		Assert.False(torpedo.gameObject.active);
	}

	[Fact]
	public void ABoughtNuclearTorpedoHitsAShipWithTenThousandAndANuke()
	{
		var lsm = Start();
		lsm.NuclearTorpedo = true;
		var ship = Unit(PM.GetBattleship, () => PM.BS, 0, 0, -40);
		Fire("Torpedo");
		Engine.Run(3);
		// The nuclear torpedo deals 10000, so the battleship's 1000 HP, also seen in the flak
		// test, falls to -9000, and a nuke replaces the pooled BE.
		Assert.Equal(-9000, HP(ship));
		Assert.NotNull(Host.Find("Nuke(Clone)"));
		Assert.Empty(Up(PM.BE));
	}

	[Fact]
	public void WithTheAlienOptionATorpedoLightsItsRocketAfterOnePointSixSeconds()
	{
		Start(true);
		Fire("Torpedo");
		var torpedo = Up(PM.T).Single().GetComponent<cs>();
		// With the alien option the torpedo starts in rocket mode; its jet and trail switch on
		// between 0.9 s and 1.1 s.
		Assert.True(torpedo.RocketMode);
		Engine.Run(0.9f);
		Assert.False(torpedo.RocketJetOn || torpedo.TheTrail.active);
		Engine.Run(0.2f);
		Assert.True(torpedo.RocketJetOn && torpedo.TheTrail.active);
		Engine.Run(1);
		Assert.True(torpedo.torpedo);
		// Once the rocket is lit the torpedo has entered the water with an acceleration above 10.
		Assert.True(torpedo.Acceleration > 10);
	}

	[Fact]
	public void ARocketThatMissesDropsIntoTheSeaAfterItsBurn()
	{
		Start();
		Fire("Rocket");
		var rocket = Up(PM.R).Single();
		Engine.Run(3);
		// After 3 s the missed rocket is at height 13.5, matched to one decimal.
		Assert.Equal(13.5f, rocket.position.y, 1);
		Engine.Run(1.5f);
		Assert.False(rocket.gameObject.active);
		// The rocket's drop leaves an SP splash beyond z 200.
		Assert.True(Up(PM.SP).Single().position.z > 200);
	}

	[Fact]
	public void AFlareDrawsAnEnemyMissileOffTheJet()
	{
		Start();
		var jet = Jet;
		Host.Tap("SelectCounter");
		// The unit at x -300 with yaw 90 faces along +x toward the jet; GotTarget makes it launch
		// at the jet.
		Unit(PM.GetEnemy1, () => PM.E1, -300, 14, -108, 90).SendMessage("GotTarget", jet);
		Engine.Frame();
		var missile = Up(PM.M).Single().GetComponent<HomingMissile>();
		while (Vector3.Distance(missile.transform.position, jet.transform.position) > 45) Engine.Frame();
		Host.Tap(Host.Find("FireWeapon"));
		// The freshly released flare becomes the missile's target.
		Assert.Same(Up(PM.IR).Single(), missile.target);
		Engine.Run(1.5f);
		Assert.False(missile.gameObject.active);
		Assert.Equal(100, HP(jet));
	}

	[Fact]
	public void J16_AnEnemyGivenTheJetAsTargetFiresAMissileThatHitsIt()
	{
		Start();
		var jet = Jet;
		// The enemy sits 150 ahead, facing the jet with yaw 180.
		var enemy = Unit(PM.GetEnemy1, () => PM.E1, 0, 40, 150, 180);
		enemy.SendMessage("GotTarget", jet);
		Engine.Frame();
		var w = enemy.GetComponent<Weaponry>();
		Assert.Equal(1, w.MissileAmmo);
		// One missile remains and the weapons reload for 18 s.
		Assert.InRange(w.reloadTimer, 17.9f, 18);
		var missile = Up(PM.M).Single();
		Assert.Same(jet.transform, missile.GetComponent<HomingMissile>().target);
		Assert.Contains("guns: Enemy1(Clone) at F16 missiles 1", Host.Show());
		Engine.Run(4.5f);
		Assert.False(missile.gameObject.active);
		// The enemy missile takes the jet from 100 to 0 within 4.5 s.
		Assert.Equal(0, HP(jet));
		Assert.Empty(Up(PM.M));
	}

	[Fact]
	public void AnEnemyMissileTurnsOntoTheHeliByDegrees()
	{
		Start(vehicle: 3);
		var heli = Host.Find("Heli");
		var enemy = Unit(PM.GetEnemy1, () => PM.E1, 150, 14.5f, -100);
		enemy.SendMessage("GotTarget", heli);
		Engine.Frame();
		var missile = Up(PM.M).Single();
		Engine.Frame();
		Assert.InRange(Vector3.Angle(missile.forward, heli.transform.position - missile.position), 30, 90);	// not snapped onto it from 150 away
	}

	[Fact]
	public void EnemyRocketsAreRockets()
	{
		Start();
		// Four E2 units sit in a row 150 ahead, facing the jet.
		var ws = new[] { -60, -20, 20, 60 }.Select(x => Unit(PM.GetEnemy2, () => PM.E2, x, 14.5f, 150, 180).GetComponent<Weaponry>()).ToArray();
		// With their missiles emptied, the units can fire only rockets.
		foreach (var w in ws) { w.MissileAmmo = 0; w.gameObject.SendMessage("GotTarget", Jet); }
		Engine.Frame();
		Assert.Equal((4, 0), (Up(PM.R).Length, Up(PM.M).Length));
		// Four rockets fly, no missiles, and each unit keeps 3 rockets.
		Assert.All(ws, w => Assert.Equal(3, w.RocketAmmo));
	}

	[Theory]
	[InlineData(250, 2, 1, 0, 18)]
	[InlineData(150, 2, 1, 8, 36)]
	[InlineData(150, 0, 0, 8, 18)]
	[InlineData(400, 2, 0, 0, 0)]
	public void EnemyGunsFireByRangeAndAmmoAndShareOneReload(float distance, int ammo, int missiles, int tracers, float reload)
	{
		Start();
		// The unit is placed distance ahead of z -100 along z and faces back; the 400 row is out
		// of range, so it fires nothing and starts no reload.
		var enemy = Unit(PM.GetEnemy1, () => PM.E1, 0, 14.5f, -100 + distance, 180);
		var w = enemy.GetComponent<Weaponry>();
		w.MissileAmmo = ammo;
		enemy.SendMessage("GotTarget", Jet);
		Engine.Frame();
		// The timer may sit up to 0.05 below the row's reload, clamped at 0 for the row that never
		// fires; firing both missile and guns at 150 gives 36, while either one alone gives 18.
		Assert.InRange(w.reloadTimer, Math.Max(0, reload - 0.05f), reload);
		Engine.Run(0.5f);
		Assert.Equal(missiles, Up(PM.M).Length);
		Assert.Equal(tracers, Up(PM.B).Length);
		// Every tracer starts at least 6 units in front of the unit and travels toward -z.
		Assert.All(Up(PM.B), b => Assert.True(b.position.z <= enemy.transform.position.z - 6 && b.rigidbody.velocity.z < 0));
		Assert.Equal(100, HP(Jet));
	}

	[Fact]
	public void AWarningDropsAFlareWhileFlaresLast()
	{
		Start();
		var enemy = Unit(PM.GetEnemy, () => PM.E, 0, 100, 0);
		// Four warnings yield three flares, so only three are available.
		for (int i = 0; i < 4; i++) enemy.SendMessage("Warning");
		Assert.Equal(3, Up(PM.IR).Length);
		// Each flare drops 2 below and 6 behind the unit at (0, 100, 0).
		Assert.All(Up(PM.IR), f => Assert.Equal(new Vector3(0, 98, -6), f.position));
	}

	[Fact]
	public void TheFlakTurretEmptiesItsMagazineAtATargetInRangeThenReloads()
	{
		Start(vehicle: 3);
		var heli = Host.Find("Heli");
		var ship = Unit(PM.GetBattleship, () => PM.BS, 0, 0, 250);
		var gun = Host.Find("FlakTurret").GetComponent<AAGun>();
		// The message reaches the flak turret on the ship, which then has the helicopter as its
		// target.
		ship.BroadcastMessage("TargetForAA", heli.transform);
		Engine.Run(0.2f);
		// At this distance the turret still holds all 10 rounds.
		Assert.Equal(10, gun.ammo);
		// Moving the helicopter 12 past the ship, 10 up, brings it into range.
		heli.transform.position = new Vector3(0, 10, 262);
		Engine.Run(0.22f);
		// The magazine empties within 0.22 s and starts a reload of about 20 s.
		Assert.Equal(0, gun.ammo);
		Assert.True(gun.reloading);
		Assert.InRange(gun.reloadtimer, 19.9f, 20);
		Assert.True(HP(heli) < 100);
		// The battleship's own flak leaves it at its full 1000.
		Assert.Equal(1000, HP(ship));
		Assert.NotEmpty(Up(PM.BF));
	}

	[Fact]
	public void ACollisionHurtsTheJetAndTheEnemyAndTheSecondDestroysTheEnemy()
	{
		Start();
		var jet = Jet;
		// The jet is put 5 behind the unit at the unit's height, so the next frame brings them
		// into contact.
		var enemy = Unit(PM.GetEnemy, () => PM.E, 0, 100, 0);
		jet.transform.position = new Vector3(0, 100, -5);
		Engine.Frame();
		// The first contact costs both 50; the unit's loss shows in AIDamageSystem, while its
		// DamageManager stays at 100.
		Assert.Equal((50, 50), (HP(jet), enemy.GetComponent<AIDamageSystem>().HP));
		Assert.Equal(100, HP(enemy));
		// Moving away and back produces a second, separate contact.
		jet.transform.position = new Vector3(0, 100, -50);
		Engine.Frame();
		jet.transform.position = new Vector3(0, 100, -5);
		Engine.Frame();
		// The comparison uses Unity's overloaded equality, which is true once the unit's object
		// has been destroyed.
		Assert.True(enemy == null);
		Assert.Equal(0, HP(jet));
	}
}
