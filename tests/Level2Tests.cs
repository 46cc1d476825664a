/*
 * Boots the host, sets menu choices on LevelSetupManager and loads level 2 to check setup,
 * spawning, pools, flight and controls. Boot also zeroes the jet's static speed and the four deck
 * sensors, which would otherwise keep the last test's values within one process. Load runs the
 * first frame, fixes Random's seed and plays on to just under a second, so every test starts from
 * the same draws. The tests then step the engine, send commands and taps through Host, and read
 * components found by tag or name; other test files reuse Boot, and Level2EndTests reuses the same
 * seed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>The mission and survival level (J9-J12) through the host's level 2, and the rules they rest on: wave bands,
/// survival counts, the spawn interval and pool reuse.</summary>
[Collection("engine")]
public class Level2Tests
{
	/// <summary>A fresh start (the jet's statics as a new process has them) with the menu's choices set on LSM.</summary>
	internal static LevelSetupManager Boot(string folder = null)
	{
		// A folder given by the caller lets its profile be read back; otherwise a new temporary
		// one is used.
		Host.Boot(folder ?? Directory.CreateTempSubdirectory().FullName);
		moveairplane.speed = 0;
		// Statics outlive the scene, so each start sets them as a new process has them.
		groundtrigger.triggered = sensorfront.iy = sensorrear.ja = sensorfrontup.iz = 0;
		return GameObject.FindWithTag("LSM").GetComponent<LevelSetupManager>();
	}

	internal static void Load()
	{
		Host.Command("load 2");
		// The level's scripts start in this frame, before the seed is set below.
		Engine.Frame();
		Random.seed = 4;	// the level's scripts seed Random from the clock as they start; the tests draw from a fixed seed
		// 0.98 s after the first frame, so Load ends about one second into the level.
		Engine.Run(0.98f);
	}

	static SpawnManager SM { get { return Get<SpawnManager>("SpawnManager"); } }
	static PoolingManager PM { get { return Get<PoolingManager>("PoolManager"); } }

	[Fact]
	public void J9_SetUpFollowsTheChoicesCarriedInLSM()
	{
		var lsm = Boot();
		(lsm.CamoTex, lsm.Vehicle, lsm.Sound, lsm.Gyro) = (5, 2, false, true);
		Load();
		var gm = Get<GameManager>("GameManager");
		// Camo 5 gives the texture Camo5 on the shared material the Raptor's renderer uses.
		Assert.Equal("Camo5", gm.PlayerVehicleMaterial.mainTexture.name);
		Assert.Same(gm.PlayerVehicleMaterial, Get<Renderer>("Raptor").material);
		Assert.True(Shown("Raptor"));
		Assert.False(Shown("F16"));
		Assert.False(Shown("HeliGroup"));
		// The camera follows Player, not the vehicle group, so any vehicle works with it.
		Assert.Same(Host.Find("Player").transform, Get<CameraSmoothFollow>("MainCamera").target);
		// Sound off shows as a paused listener, and LSM's choice is left as it was.
		Assert.True(AudioListener.pause);
		Assert.False(lsm.Sound);
		Assert.True(gm.accelero.enabled);
		Assert.True(Get<moveairplane>("Raptor").Gyro);
	}

	[Theory]
	[InlineData(1, "F16", "PlayerJet")]
	[InlineData(3, "Heli", "PlayerHeli")]
	public void TheVehicleChoicePicksTheGroupAndLeavesSoundAndTiltAlone(int vehicle, string name, string tag)
	{
		Boot().Vehicle = vehicle;
		Load();
		Assert.Equal(name, GameObject.FindWithTag(tag).name);
		// Vehicle 3 is the helicopter; Player sits under the chosen group.
		Assert.Equal(vehicle == 3, Get<PlayerVehicle>("Player").heli);
		Assert.Equal(name, Host.Find("Player").transform.parent.name);
		Assert.Equal(-100, Host.Find("OceanCollider").transform.position.z);	// the sea trigger follows the vehicle at the start
		// With the defaults, sound is on and tilt off.
		Assert.False(AudioListener.pause);
		Assert.False(Get<GameManager>("GameManager").accelero.enabled);
	}

	[Fact]
	public void J10_AMissionReleasesItsWaveFromThePoolsAtSpawnSpots()
	{
		var lsm = Boot();
		(lsm.Missions, lsm.levelToLoad) = (true, 3);
		Load();
		var sm = SM;
		Assert.Equal(3, sm.PatrolBoatToSpawn);
		Assert.True(sm.Enabled);
		Assert.Equal(5, sm.timeSpawn);
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyNavy"));
		// With Load's second, 4.2 s more is 5.2 s in, just past the first 5 s interval.
		Engine.Run(4.2f);
		var boat = GameObject.FindGameObjectsWithTag("EnemyNavy").Single();
		Assert.Contains(boat.transform, PM.PB);
		// The boat comes from the PB pool and sits at the surface, y 0.
		Assert.Equal(0, boat.transform.position.y);
		Assert.Equal(2, sm.PatrolBoatToSpawn);
		Assert.Equal(1, sm.TotalUnitsSpawned);
		Assert.Contains("patrolboats 2 spawned 1 every 5s on", Host.Show());
	}

	[Theory]
	[InlineData(7)]
	[InlineData(12)]
	[InlineData(45)]
	[InlineData(70)]
	public void MissionWavesGrowOnePassPerLevelByBand(int level)
	{
		var lsm = Boot();
		(lsm.Missions, lsm.levelToLoad) = (true, level);
		Load();
		var sm = SM;
		int ships = sm.BattleshipToSpawn + sm.SubmarineToSpawn + sm.PatrolBoatToSpawn;
		// Under level 10 the wave is all patrol boats, one per level: level 7 gives 7.
		if (level < 10) Assert.Equal((level, 0), (sm.PatrolBoatToSpawn, ships - sm.PatrolBoatToSpawn + sm.EnemyLevel1ToSpawn));
		else if (level < 30) Assert.Equal((level, 0), (ships + sm.EnemyLevel1ToSpawn, sm.BattleshipToSpawn));
		else if (level < 60) Assert.Equal((level, 0), (ships + sm.EnemyLevel2ToSpawn / 2, sm.EnemyLevel3ToSpawn));
		else Assert.Equal((level, 0), (ships + sm.EnemyLevel3ToSpawn / 2, sm.EnemyLevel2ToSpawn));
		Assert.Equal(0, sm.AlienFighterToSpawn + sm.AlienCruiserToSpawn);
		// Without the alien edition, no alien count and no AF pool are made.
		Assert.Null(PM.AF);
	}

	[Theory]
	[InlineData(1, 50, 250, 0, 35)]
	[InlineData(2, 0, 50, 250, 20)]
	[InlineData(3, 0, 0, 300, 10)]
	public void SurvivalSetsItsCountsAndIntervalByDifficulty(int difficulty, int e1, int e2, int e3, float interval)
	{
		var lsm = Boot();
		(lsm.Survival, lsm.levelToLoad, lsm.difficulty) = (true, 0, difficulty);
		Load();
		var sm = SM;
		Assert.Equal((e1, e2, e3, interval), (sm.EnemyLevel1ToSpawn, sm.EnemyLevel2ToSpawn, sm.EnemyLevel3ToSpawn, sm.timeSpawn));
		// The silver score is 2000 per difficulty step, so 4000 at difficulty 2.
		Assert.Equal(2000 * difficulty, Get<GameManager>("GameManager").ScoreForSilver);
	}

	[Fact]
	public void TheBoughtAlienEditionSwapsWavesForAliensAndBuildsTheirPools()
	{
		var lsm = Boot();
		(lsm.AlienInvasion, lsm.AlienInvasionOption, lsm.Missions, lsm.levelToLoad) = (true, true, true, 3);
		Load();
		var sm = SM;
		// Mission 3 in the alien edition gives one to three alien fighters and no patrol boats or
		// level-1 enemies.
		Assert.InRange(sm.AlienFighterToSpawn, 1, 3);
		Assert.Equal(0, sm.PatrolBoatToSpawn + sm.EnemyLevel1ToSpawn);
		// The pools sized 270, 90 and 4 are built when the alien edition is on.
		Assert.Equal((270, 90, 4), (PM.AF.Length, PM.AC.Length, PM.PE.Length));

		lsm.Missions = false;
		(lsm.Survival, lsm.levelToLoad, lsm.difficulty) = (true, 0, 3);
		Load();
		// Hard survival in the alien edition: 250 fighters, 50 cruisers, no level-3 enemies, 20 s
		// apart.
		Assert.Equal((250, 50, 0, 20f), (SM.AlienFighterToSpawn, SM.AlienCruiserToSpawn, SM.EnemyLevel3ToSpawn, SM.timeSpawn));
	}

	[Fact]
	public void OneUnitPerStrictlyExceededIntervalInTypeOrderThenSpawningStops()
	{
		Boot();
		Load();
		var sm = SM;
		// A default boot gives neither a mission nor survival, so spawning starts off.
		Assert.False(sm.Enabled);
		(sm.EnemyLevel1ToSpawn, sm.PatrolBoatToSpawn, sm.timeSpawn, sm.timetemp, sm.Enabled) = (1, 1, 0.5f, Time.time, true);
		Engine.Run(0.4f);
		// At 0.4 s the half-second interval is not passed, so nothing spawns.
		Assert.Equal(0, sm.TotalUnitsSpawned);
		Engine.Run(0.2f);
		// At 0.6 s one unit, the patrol boat, which comes before the level-1 enemy.
		Assert.Single(GameObject.FindGameObjectsWithTag("EnemyNavy"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Engine.Run(0.6f);
		var enemy = GameObject.FindGameObjectsWithTag("Enemy").Single();
		// The air unit comes out at y 120, and with both counts used up spawning turns off.
		Assert.Equal(120, enemy.transform.position.y);
		Assert.False(sm.Enabled);
		Assert.Equal(2, sm.TotalUnitsSpawned);
	}

	[Fact]
	public void AFallenUnitGoesBackToItsPoolAndComesBackReset()
	{
		Boot();
		Load();
		var sm = SM;
		(sm.EnemyLevel1ToSpawn, sm.timeSpawn, sm.timetemp, sm.Enabled) = (2, 0.5f, Time.time, true);
		Engine.Run(0.6f);
		var first = GameObject.FindGameObjectsWithTag("Enemy").Single();
		// The first spawn takes E[0].
		Assert.Same(PM.E[0].gameObject, first);
		first.BroadcastMessage("Damage", 60);
		// 60 damage leaves 40 of 100 HP.
		Assert.Equal(40, first.GetComponent<DamageManager>().HP);
		// Made inactive by hand, as a unit that has fallen is.
		first.active = false;
		Engine.Run(0.6f);
		Assert.Same(first, GameObject.FindGameObjectsWithTag("Enemy").Single());
		// The same object comes back with its HP restored to 100, and counts as a second spawn.
		Assert.Equal(100, first.GetComponent<DamageManager>().HP);
		Assert.Equal(2, sm.TotalUnitsSpawned);
	}

	[Fact]
	public void AnExhaustedPoolHandsOutNothingAfterAnEarlierSuccessThenTheFreedCopy()
	{
		var lsm = Boot();
		(lsm.AlienInvasion, lsm.AlienInvasionOption) = (true, true);
		Load();
		var pm = PM;
		var spot = Host.Make("Spot").transform;
		// One take from each pool first, so the nulls below come after a success.
		pm.GetBullet(spot); pm.GetMissile(spot); pm.GetPlasmaBullet(spot); pm.GetRocket(spot); pm.GetEnemy1(spot);
		// Every entry of these five pools is made active by hand, so none is free.
		foreach (var t in pm.B.Concat(pm.M).Concat(pm.AB).Concat(pm.R).Concat(pm.E1)) t.active = true;
		// With nothing free, each of these calls returns null.
		Assert.Equal((null, null, null, null), (pm.GetBullet(spot), pm.GetMissile(spot), pm.GetPlasmaBullet(spot), pm.GetRocket(spot)));
		pm.GetEnemy1(spot);
		// Freeing E1[2] makes it the only free copy, which the next call hands out.
		pm.E1[2].active = false;
		pm.GetEnemy1(spot);
		Assert.True(pm.E1[2].active);
	}

	[Fact]
	public void J11_TheJetTakesOffFromTheThrottleAndTurnsFromTheStick()
	{
		Boot();
		Load();
		var jet = Host.Find("F16");
		// The jet starts on the deck with groundtrigger set.
		Assert.Equal(1, groundtrigger.triggered);
		Host.Tap("SpeedUp");
		Engine.Run(3.5f);
		// After 3.5 s of full throttle the speed is 800 and the jet is off the ground with its
		// gear up.
		Assert.Equal(800, moveairplane.speed);
		Assert.Equal(0, groundtrigger.triggered);
		Assert.False(Shown("LandingGear"));
		Assert.InRange(jet.transform.position.y, 16, 100);
		Assert.True(jet.transform.position.z > -20);
		Host.Command("hold DpadRight 0.5");
		// Half a second of right on the stick turns the heading between 1 and 90 degrees.
		Assert.InRange(jet.transform.eulerAngles.y, 1, 90);
		Host.Command("key 1");
		// Key 1 puts the jet at height 200 and speed 700.
		Assert.Equal((200f, 700f), (jet.transform.position.y, moveairplane.speed));
		Assert.Contains("jet F16 at", Host.Show());
	}

	[Fact]
	public void WithTiltOnTheJetSteersFromTheAccelerometer()
	{
		Boot().Gyro = true;
		Load();
		var jet = Host.Find("F16");
		Host.Command("key 1");
		// A tilt of -0.8 across, read through accelero since tilt was chosen at boot.
		Host.Command("tilt -0.8 0");
		Engine.Run(0.5f);
		Assert.Equal(-0.8f, Get<GameManager>("GameManager").accelero.GetAxisH);
		// The tilt rolls the jet by between 1 and 90 degrees.
		Assert.InRange(jet.transform.eulerAngles.z, 1, 90);
	}

	[Fact]
	public void F2ClearsTheSpeedAndStartsOverFromLevel0()
	{
		Boot();
		Load();
		Host.Command("key 1");
		Host.Command("key f2");
		// F2 zeroes the static speed at once; the level change shows one frame later.
		Assert.Equal(0, moveairplane.speed);
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheHelicopterFliesWithHeliMoveAndItsRotorSpinsWithTheThrottle()
	{
		Boot().Vehicle = 3;
		Load();
		var heli = Host.Find("Heli");
		var rotor = Get<Rotor>("Rotor");
		// The rotor does not turn until the throttle is raised.
		Assert.Equal(0, rotor.turn);
		Host.Tap("SpeedUp");
		Host.Command("hold DpadUp 1");
		Assert.Equal(1, Get<HeliMove>("Heli").throttle);
		Assert.True(heli.transform.position.z > -95);
		Assert.True(heli.transform.position.y > 15);
		// After a second of climb the rotor turns between 10 and 20, and its sound's pitch is
		// above 1.
		Assert.InRange(rotor.turn, 10, 20);
		Assert.True(rotor.audio.pitch > 1);
		Assert.NotEqual(Quaternion.identity, rotor.transform.localRotation);
	}

	[Fact]
	public void J12_TheDpadSpeedWeaponAndFireControlsWorkByTaps()
	{
		Boot();
		Load();
		var ia = Get<ao>("Player");
		Host.Tap(Host.Find("DpadUpLeft"));
		// The diagonal tap sets both axes for one frame and lights the two matching glows in the
		// landscape set.
		Assert.Equal((-1f, 1f), (ia.axisH, ia.axisV));
		Assert.True(Shown("GlowUpL") && Shown("GlowLeftL") && !Shown("GlowRightL"));
		Engine.Frame();
		// One frame later both axes are back at zero and the glow is off.
		Assert.Equal((0f, 0f), (ia.axisH, ia.axisV));
		Assert.False(Shown("GlowUpL"));
		// Left to run 0.6 s before the next taps.
		Engine.Run(0.6f);

		var pv = Get<PlayerVehicle>("Player");
		Host.Tap("SpeedUp");
		Assert.Equal("SpeedUp", Get<SpriteDisplay>("Speedometer").sprite);
		Assert.True(Get<moveairplane>("F16").SpeedUp);
		Host.Tap("SpeedDown");
		Assert.Equal("SpeedDown", Get<SpriteDisplay>("Speedometer").sprite);
		// Speed down after speed up leaves the player's speed between 108 and 110.
		Assert.InRange(pv.Speed, 108, 110);

		Host.Tap("SelectRocket");
		Assert.Same(pv.Rocket, pv.SelectedWeapon);
		Assert.True(Shown("RocketGlowL") && !Shown("BulletsGlowL"));
		Host.Tap(Host.Find("FireWeapon"));
		Engine.Frame();
		Assert.Single(PM.R, r => r.gameObject.active);
		// Firing shows the reloading group with the rocket's reload and not the bullets'.
		Assert.True(Shown("ReloadingGroupL") && Shown("RocketReloadL") && !Shown("BulletsReloadL"));
	}

	[Fact]
	public void ThePauseMenuTogglesAudioAndTiltAndRestarts()
	{
		var lsm = Boot();
		Load();
		var gm = Get<GameManager>("GameManager");
		Host.Command("key escape");
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0.1f, Time.timeScale);
		Host.Tap("Audio");
		Host.Tap("GyroMenu");
		// Audio and tilt are toggled in the pause menu; each is set in LSM as well as in the
		// running level.
		Assert.True(AudioListener.pause && !lsm.Sound && gm.gyro && lsm.Gyro && Get<moveairplane>("F16").Gyro);
		Assert.Equal("ChangeSprite", Get<SpriteDisplay>("Audio").sprite);
		Host.Tap("Gyro");
		Assert.True(Shown("GyroLevel") && !Shown("MenuLevel"));
		// Gyro and Menu swap the two menu pages.
		Host.Tap("Menu");
		Assert.True(Shown("MenuLevel") && !Shown("GyroLevel"));
		Host.Tap("UnPause");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PauseMenu"));
		Host.Command("key escape");
		Host.Tap("Restart");
		Assert.NotSame(gm, Get<GameManager>("GameManager"));
		// A restart builds a new GameManager, and the sound and tilt choices carry over from LSM.
		Assert.True(AudioListener.pause && Get<moveairplane>("F16").Gyro);
	}

	[Fact]
	public void BackToMenuLiftsThePauseAndLoadsTheMenuAfterASecond()
	{
		Boot();
		Load();
		Host.Command("key escape");
		Host.Tap(Host.Find("BackToMenu"));
		// Leaving the pause sets normal time at once, so the wait below is in real seconds.
		Assert.Equal(1, Time.timeScale);
		Engine.Run(0.9f);
		// Level 2 is still loaded at 0.9 s and the menu (level 1) at 1.1 s.
		Assert.Equal(2, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PortraitAndLandscapeSwitchTheControlSets()
	{
		Boot();
		Load();
		var gm = Get<GameManager>("GameManager");
		Host.Tap("SelectMissile");
		// A portrait screen swaps in the P control set, keeps the missile chosen and points Dpad
		// at its own pad.
		Host.Command("screen 480 800");
		Assert.True(Shown("VirtualControlsP") && !Shown("VirtualControlsL"));
		Assert.True(Shown("MissileGlowP"));
		Assert.Equal("DpadP", gm.Dpad.name);
		// The speedometer is shared between both control sets.
		Assert.Same(Host.Find("Speedometer"), Get<PlayerVehicle>("Player").S);
		Host.Command("screen 800 480");
		// Back in landscape the L set returns with the missile glow on.
		Assert.True(Shown("VirtualControlsL") && Shown("MissileGlowL") && !Shown("VirtualControlsP"));
	}
}
