/*
 * Drives level 2 through Host and Engine to check how a game ends, pauses, and draws its sea,
 * effects and HUD. Boot gives each test a new temporary profile folder. Play sets a mission level
 * or survival on LevelSetupManager, loads level 2 and fixes the seed. Wave clears every
 * SpawnManager count, sets one kind and runs until all of it is out. Most tests then deal damage
 * straight through Hit and read score, sprites, shown objects, time scale and the saved profile.
 * The static folder ties Saved to the latest Boot; the engine collection keeps xUnit from running
 * these tests in parallel, so that field is not overwritten mid-test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>The end of a game (J17), pause (J18), ocean and terrain (J19) and the HUD and effects (J20) through the host's
/// level 2, and the rules they rest on: medal bands, timer penalty, survival's ends, the ocean's branches, the bounds countdown.</summary>
[Collection("engine")]
public class Level2EndTests
{
	/// <summary>
	/// Set by each Boot and read by Saved, so Saved always looks at the profile written since the
	/// latest Boot.
	/// </summary>
	static string folder;

	/// <summary>A fresh start (the jet's statics as a new process has them) with a profile folder of its own.</summary>
	static LevelSetupManager Boot(string saved = null)
	{
		// A new temporary directory per boot means no profile carries over from an earlier test;
		// saved, when given, is written as the whole profile file before the host boots on it.
		folder = Directory.CreateTempSubdirectory().FullName;
		if (saved != null) File.WriteAllText(Path.Combine(folder, "gameprofile.txt"), saved);
		return Level2Tests.Boot(folder);
	}

	/// <summary>Level 2 as the menu leaves LSM: a mission (level) or easy survival (level 0).</summary>
	static GameManager Play(int level, string saved = null)
	{
		// Level 0 means survival and any positive level a mission; the tuple sets both flags from
		// it, so exactly one is true.
		var lsm = Boot(saved);
		(lsm.Missions, lsm.Survival, lsm.levelToLoad) = (level > 0, level == 0, level);
		Host.Command("load 2");
		Engine.Frame();
		Random.seed = 4;	// as in Level2Tests.Load
		// About half a second of play after the seed, so units spawned later draw from seed 4.
		Engine.Run(0.48f);
		return GM;
	}

	/// <summary>The wave cut to n units of one kind released half a second apart; returns them once all are up.</summary>
	static GameObject[] Wave(int n, string kind = "EnemyLevel1")
	{
		// Every count is zeroed first so only the requested kind spawns, whatever the level's own
		// wave set.
		var sm = Get<SpawnManager>("SpawnManager");
		(sm.BattleshipToSpawn, sm.SubmarineToSpawn, sm.PatrolBoatToSpawn, sm.EnemyLevel1ToSpawn, sm.EnemyLevel2ToSpawn, sm.EnemyLevel3ToSpawn) = (0, 0, 0, 0, 0, 0);
		// The field is found by name, so kind must match a SpawnManager field prefix such as
		// EnemyLevel2 or AlienFighter; an unknown kind makes GetField return null and SetValue
		// throw.
		typeof(SpawnManager).GetField(kind + "ToSpawn").SetValue(sm, n);
		(sm.timeSpawn, sm.timetemp, sm.Enabled) = (0.5f, Time.time, true);
		// At one unit per half second, 0.6 s per unit leaves room for the strictly exceeded
		// interval Level2Tests checks; for n = 2 that is 1.2 s.
		Engine.Run(0.6f * n);
		// Returns every object with the tag, not only this wave's, so callers rely on nothing else
		// with that tag being active.
		return GameObject.FindGameObjectsWithTag(kind == "PatrolBoat" ? "EnemyNavy" : "Enemy");
	}

	/// <summary>A hit as a projectile gives one.</summary>
	static void Hit(GameObject unit, int damage) { unit.BroadcastMessage("Damage", damage); }

	/// <summary>
	/// Scans every Transform for a direct child of go with that name; First throws if there is
	/// none.
	/// </summary>
	static Transform Child(GameObject go, string name) { return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().First(t => t.parent == go.transform && t.name == name); }
	static GameManager GM { get { return Get<GameManager>("GameManager"); } }
	/// <summary>
	/// Null when no profile file was ever written, which the death test tells apart from an empty
	/// profile.
	/// </summary>
	static string Saved { get { var f = Path.Combine(folder, "gameprofile.txt"); return File.Exists(f) ? File.ReadAllText(f) : null; } }

	[Fact]
	public void J17_TheLastKillWinsTheMissionAndTheMenuShowsTheNewRecord()
	{
		// J17 goes through the menus rather than Play, so the mission is picked exactly as a
		// player picks it.
		Boot();
		Taps("Btn_Play", "Btn_Missions", "MissionA", "Btn_Start");
		Engine.Run(2.5f);
		Random.seed = 4;	// as in Play
		// Seeded after the 2.5 s wait, so the wave spawns from the same draws as in Play.
		var enemy = Wave(1, "EnemyLevel2").Single();	// 200: a record above the tile's Bronze
		enemy.transform.position = new Vector3(0, 14.5f, -40);	// flown into the guns, as its absent flight AI would
		Taps("SelectBullets");
		Host.Command("hold FireWeapon 3.6");	// one round a tap until held fire builds the burst; 200 takes eight rounds
		// Three seconds after the hold ends, by which time the last round has landed and the end
		// has come.
		Engine.Run(3);	// the last tap's cooldown runs out at a tenth
		var gm = GM;
		// One EnemyLevel2 kill is worth 200 points here.
		Assert.Equal((200, 1), (gm.currentScore, gm.currentKills));
		Assert.False(enemy.active);
		Assert.True(Shown("VictoryScreen") && !Shown("DeathScreen"));
		// A tenth of normal speed is where every end this file checks leaves time.
		Assert.Equal(0.1f, Time.timeScale);
		// The score 200 fills only its three lowest digits (2, 0, 0) and the single kill the
		// lowest kills digit.
		Assert.Equal(("D2", "D0", "D0", "D1"), (Sprite("ScoreNumber4"), Sprite("ScoreNumber5"), Sprite("ScoreNumber6"), Sprite("KillsNumber6")));
		Assert.False(Shown("ScoreNumber3") || Shown("KillsNumber5"));
		Assert.Equal("AwardSilver", Sprite("MedalLabel"));
		Assert.Contains("gui: label 200 |", Host.Show());
		// The expected profile holds the record's 200 and its 1 kill as six digits each.
		Assert.Equal("000200000001", Saved);

		// Back at the menu, the mission tile and its record digits must come from the profile just
		// saved.
		Taps("BackToMenu");
		Engine.Run(1);
		Taps("Btn_Play", "Btn_Missions");
		Assert.Equal((1, "Bronze"), (Get<ch>("GP").LevelComplete, Sprite("MissionA")));	// as a new start reads the saved profile
		Taps("MissionA");
		Assert.Equal(("D2", "D0", "D0"), (Sprite("ScoreNumber4"), Sprite("ScoreNumber5"), Sprite("ScoreNumber6")));
	}

	[Theory]
	[InlineData(99, 5, "SetupSprite")]
	[InlineData(100, 5, "AwardBronze")]
	[InlineData(299, 5, "AwardSilver")]
	[InlineData(300, 5, "AwardGold")]
	[InlineData(300, 101, "AwardSpecial1")]
	[InlineData(0, 201, "AwardSpecial2")]
	[InlineData(-1, 5, "AwardLose")]
	public void TheMedalFollowsTheScoreBandsThenTheKillMedals(int score, int kills, string medal)
	{
		var gm = Play(1);
		var unit = Wave(1).Single();
		(gm.currentScore, gm.currentKills) = (score - 100, kills - 1);
		Hit(unit, 100);
		// Rows at five kills show the score bands at level 1: 99 is below Bronze, 100 Bronze, 299
		// Silver, 300 Gold, and a negative score loses. More than 100 kills gives AwardSpecial1
		// even at 300, and 201 gives AwardSpecial2 even at score 0.
		Assert.Equal(medal, Sprite("MedalLabel"));
		Assert.Equal((score, kills), (gm.currentScore, gm.currentKills));
	}

	[Theory]
	[InlineData(1, 299, 100)]
	[InlineData(1, 299.5f, -1400)]
	[InlineData(30, 270.5f, -7900)]
	public void GoingOverTheTimeLimitCostsPointsMoreFromLevel30(int level, float timer, int score)
	{
		// Level - 1 finished missions, comma-joined, so the level is open: for level 1 this is an
		// empty string, for level 30 twenty-nine empty records.
		var gm = Play(level, string.Join(",", Enumerable.Repeat("000000000000", level - 1)));	// level - 1 missions done
		var unit = Wave(1).Single();
		// The timer is set just before the kill, so the penalty is read at the moment the mission
		// ends.
		Get<GlobalTimer>("Timer").timer = timer;
		Hit(unit, 100);
		// At level 1, 299 s keeps the kill's 100 points, while 299.5 s ends at -1400, which is
		// 1500 under that.
		Assert.Equal(score, gm.currentScore);
		Assert.True(Shown("VictoryScreen"));
	}

	[Fact]
	public void AMissionGoesOnWhileAUnitIsLeftAndScoreGUIShowsEachChange()
	{
		var gm = Play(1);
		// Two units, so the first kill must not end the mission.
		var units = Wave(2);
		Hit(units[0], 100);
		Assert.Equal((100, 1, 100), (gm.currentScore, gm.currentKills, gm.SG.Score));
		Assert.False(Shown("VictoryScreen"));
		// An EnemyLevel1 unit starts at 100 HP, so 60 leaves it alive with 40 and no kill counted.
		Hit(units[1], 60);
		Assert.Equal(1, gm.currentKills);
		Hit(units[1], 40);
		Assert.Equal((200, 2), (gm.currentScore, gm.currentKills));
		Assert.True(Shown("VictoryScreen"));
		Assert.Equal(200, gm.SG.Score);
		// The lowest kills digit follows the second kill.
		Assert.Equal("D2", Sprite("KillsNumber6"));
	}

	[Fact]
	public void AKillAfterEveryExplosionWasUsedScoresOnceTheyHavePlayedAndTheyAreHandedOutAgain()
	{
		var gm = Play(1);
		var pm = Get<PoolingManager>("PoolManager");
		var unit = Wave(1).Single();
		// Draws from OE once per slot of its pool size, so no OE entry is left for the kill to use
		// yet.
		for (int i = 0; i < pm.OtherExplosionPoolSize; i++) pm.GetOtherExplosion(unit.transform);
		// 2.1 s later every OE entry is expected to be back, so the later kill can take one.
		Engine.Run(2.1f);
		Assert.DoesNotContain(pm.OE, e => e.gameObject.active);
		Hit(unit, 100);
		Assert.Equal((100, 1), (gm.currentScore, gm.currentKills));
		// The kill took an OE entry again, showing the pool hands them out once they have played.
		Assert.Contains(pm.OE, e => e.gameObject.active);
	}

	[Fact]
	public void AUnitKilledAtExactlyZeroScoresOnce()
	{
		var gm = Play(1);
		var units = Wave(2);
		var dm = units[0].GetComponent<DamageManager>();
		dm.MasterObj = new GameObject("Model");
		dm.MasterObj.transform.parent = units[0].transform;	// a unit that hides only its model on death stays hittable
		// 100 damage brings HP to exactly zero and scores the kill; the second hit lands on a unit
		// still active at zero HP.
		Hit(units[0], 100);
		Hit(units[0], 50);
		// Still one kill and 100 points, so the hit at or below zero scored nothing more.
		Assert.Equal((100, 1), (gm.currentScore, gm.currentKills));
		Assert.False(Shown("VictoryScreen"));
	}

	[Fact]
	public void AnAlienMissionIsWonOnlyOnceNoAlienIsStillToCome()
	{
		// Set by hand on LSM rather than through the menus, as both alien flags must be on for
		// alien waves.
		var lsm = Boot();
		(lsm.AlienInvasion, lsm.AlienInvasionOption, lsm.Missions, lsm.levelToLoad) = (true, true, true, 1);
		Host.Command("load 2");
		Engine.Run(0.5f);
		// Set after load, so the cruiser count is the only spawn still pending once the fighter is
		// out.
		Get<SpawnManager>("SpawnManager").AlienCruiserToSpawn = 1;
		Hit(Wave(1, "AlienFighter").Single(), 300);
		Assert.False(Shown("VictoryScreen"));	// the cruiser is still to come
		// One more spawn interval brings the cruiser, the only object tagged Enemy by then.
		Engine.Run(0.6f);
		Hit(GameObject.FindGameObjectsWithTag("Enemy").Single(), 600);
		Assert.True(Shown("VictoryScreen"));
	}

	[Theory]
	[InlineData(1, 20000, false)]
	[InlineData(0, 1001, true)]
	[InlineData(0, 1000, false)]
	public void DeathShowsTheDeathScreenThenStopsTimeButSurvivalAboveBronzeIsAWin(int level, int score, bool won)
	{
		// Level 1 with 20000 points still loses; survival (level 0) wins at 1001 but not at 1000.
		var gm = Play(level);
		gm.currentScore = score;
		Hit(Host.Find("F16"), 100);
		// The jet itself is hidden by the 100 damage.
		Assert.False(Shown("F16"));
		Assert.Equal(won, Shown("VictoryScreen"));
		Assert.Equal(!won, Shown("DeathScreen"));
		Engine.Run(0.9f);
		// On a loss the time scale is still normal 0.9 s after death and drops to a tenth by 1.1
		// s; a win drops it at once.
		Assert.Equal(won ? 0.1f : 1, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(0.1f, Time.timeScale);
		// A survival win writes an empty profile, while a loss writes no file at all.
		Assert.Equal(won ? "" : null, Saved);
	}

	[Fact]
	public void Survival300thKillWinsWithTheKillMedalAndLeavesTheMissionRecords()
	{
		var gm = Play(0);
		var unit = Wave(1).Single();
		// One short of 300, so the kill below makes the 300th.
		gm.currentKills = 299;
		Hit(unit, 100);
		Assert.True(Shown("VictoryScreen"));
		Assert.Equal("AwardSpecial2", Sprite("MedalLabel"));
		// The kills digits read 3, 0, 0 for 300.
		Assert.Equal(("D3", "D0", "D0"), (Sprite("KillsNumber4"), Sprite("KillsNumber5"), Sprite("KillsNumber6")));
		Assert.Equal("", Saved);	// a new profile still holds no level
	}

	[Fact]
	public void AnEndRightAfterATapStillTakesTapsOnceTheCooldownRunsOutAtATenth()
	{
		var gm = Play(1);
		var unit = Wave(1).Single();
		// The tap comes just before the mission ends, so its cooldown is still running when time
		// slows to a tenth.
		Host.Tap(Host.Find("SelectBullets"));
		Hit(unit, 100);
		Engine.Run(2);
		Host.Tap("Restart");
		Assert.Same(gm, GM);	// a quarter of the tap cooldown is left
		// The remaining cooldown runs at a tenth of real time, so 2.5 more seconds are needed
		// before Restart is taken.
		Engine.Run(2.5f);
		Taps("Restart");
		Assert.NotSame(gm, GM);
		Assert.False(Shown("VictoryScreen"));
		// The new level starts at normal time with no victory screen.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J18_EscapePausesAtATenthWithTheMenuAndNoSoundAndEscapeOrUnPauseResumes()
	{
		Play(1);
		var timer = Get<GlobalTimer>("Timer");
		Host.Command("key escape");
		// The time scale and volume are set by the same key press, before any frame runs.
		Assert.Equal((0.1f, 0f), (Time.timeScale, AudioListener.volume));
		var show = Host.Show();
		Assert.Contains("pause menu", show);
		Assert.Contains("volume 0", show);
		float t = timer.timer;
		Engine.Run(1);
		// One real second at a time scale of 0.1 adds about a tenth of a second to the game timer.
		Assert.InRange(timer.timer - t, 0.09f, 0.11f);
		Host.Command("key escape");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.False(Shown("PauseMenu"));
		// A frame passes between the second and third escape presses.
		Engine.Frame();
		Host.Command("key escape");
		Taps("UnPause");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.False(Shown("PauseMenu"));
		// The host shows the timer among the end readouts.
		Assert.Contains("end: timer", Host.Show());
	}

	[Fact]
	public void J19_AJetFlownIntoTheSeaSplashesSinksAndEndsTheGameWithTheOceanUnderIt()
	{
		Play(1);
		var pm = Get<PoolingManager>("PoolManager");
		var oc = Get<OceanCollider>("OceanCollider");
		var jet = Host.Find("F16");
		Host.Tap("SpeedUp");
		// Nine seconds at full throttle before the dive, then 1.3 s nose down and a second to land
		// in the sea.
		Host.Command("wait 9");
		Host.Command("hold DpadUp 1.3");
		Host.Command("wait 1");
		Assert.False(jet.activeInHierarchy);
		Assert.True(oc.collided);
		// The ocean trigger sits under the jet in x and z, so the crash is caught wherever the jet
		// falls.
		Assert.Equal((jet.transform.position.x, jet.transform.position.z), (oc.transform.position.x, oc.transform.position.z));
		Assert.True(jet.transform.position.z > 160);
		// Exactly one SP entry is out, for the single splash.
		Assert.Single(pm.SP, s => s.gameObject.active);
		Assert.True(Host.Find("SplashSound").audio.isPlaying);
		Assert.True(Shown("DeathScreen"));
		Engine.Run(1);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Contains("crash True", Host.Show());
	}

	[Fact]
	public void TheSeaSwellsAndSinksAFallingUnitButHoldsATorpedoOnlyUntilItRunsAtTheSurface()
	{
		var gm = Play(1);
		var ocean = Host.Find("Ocean").transform;
		Engine.Run(1);
		// The ocean rises and falls as 0.25 + 1.25 sin(t), so between -1 and 1.5; at t = 1 s that
		// is about 1.30.
		Assert.Equal(0.25f + 1.25f * Mathf.Sin(Time.time), ocean.position.y, 3);
		Engine.Run(2);
		Assert.Equal(0.25f + 1.25f * Mathf.Sin(Time.time), ocean.position.y, 3);

		var pm = Get<PoolingManager>("PoolManager");
		var unit = Wave(1).Single();
		unit.transform.position = new Vector3(0, 2, 50);	// falling, as its absent flight AI would let it
		// One frame is enough for the sea to take a unit at y 2 and put the splash at that exact
		// spot.
		Engine.Frame();
		Assert.False(unit.active);
		Assert.Equal(new Vector3(0, 2, 50), pm.SP.Single(s => s.gameObject.active).position);
		// A unit lost to the sea gives neither points nor a kill.
		Assert.Equal(0, gm.currentKills + gm.currentScore);

		Taps("SelectTorpedo");
		Host.Tap(Host.Find("FireWeapon"));
		var torpedo = pm.T.Single(t => t.gameObject.active);
		float y = 0;
		// Runs at most 200 frames until cs's torpedo flag is set, keeping in y the height from the
		// frame before it.
		for (int i = 0; i < 200 && !torpedo.GetComponent<cs>().torpedo; i++) { y = torpedo.position.y; Engine.Frame(); }
		Assert.True(y > 1.5f);	// the sea took it under at its surface trigger, before the torpedo reached y 0 itself
		Assert.Equal(0, torpedo.position.y);
	}

	[Fact]
	public void AShipsWakeFollowsItsTargetAndBuildsATrailWhileItMoves()
	{
		Play(1);
		var ship = Wave(1, "PatrolBoat").Single();
		var wake = Child(ship, "Wake");
		Assert.Same(Child(ship, "TargetForWake").gameObject, wake.GetComponent<FollowObject>().t);
		wake.position += new Vector3(5, 2, 5);
		var moved = wake.position;
		Engine.Frame();
		// One frame later x and z are back on the target while the raised y stays, so the wake
		// follows only across the surface.
		Assert.Equal(new Vector3(moved.x - 5, moved.y, moved.z - 5), wake.position);
		// Five frames of 2 units each give the trail points to build a mesh from.
		for (int i = 0; i < 5; i++) { ship.transform.position += new Vector3(0, 0, 2); Engine.Frame(); }	// sailing, as its absent AI would
		var mesh = wake.GetComponent<MeshFilter>().mesh;
		Assert.True(mesh.vertices.Length >= 10);
		// Vertices come in pairs across the trail and each pair after the first adds two triangles
		// of three indices: 10 vertices give 4 segments and 24 indices.
		Assert.Equal((mesh.vertices.Length / 2 - 1) * 6, mesh.triangles.Length);
		Engine.Run(2.1f);
		// After 2.1 s without new points the trail is empty.
		Assert.Empty(wake.GetComponent<MeshFilter>().mesh.vertices);
	}

	[Fact]
	public void LeavingTheBoundsStartsAnEightSecondCountdownThatEndsInGameOver()
	{
		Play(1);
		var bounds = Get<leavingLevelBounds>("LevelBounds");
		// Far outside the level, at 2000 across and 900 up.
		Host.Find("F16").transform.position = new Vector3(2000, 900, 0);	// the jet flown out, with the Player it carries
		Engine.Frame();
		Assert.True(bounds.PlayerLeftBounds && bounds.timer);
		// One frame in, the countdown stands just under 8 s.
		Assert.InRange(bounds.time, 7.9f, 8);
		Engine.Run(7.8f);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("GAME OVER"));
		// 7.8 s in there is no GAME OVER yet; at about 8 s there is.
		Engine.Run(0.2f);
		Assert.Contains(Engine.Log, l => l.Contains("GAME OVER"));
		Assert.Contains("out of bounds True", Host.Show());
	}

	[Fact]
	public void TheDeckHoldsTheJetsSensorsUntilTakeOffAndPutsTheJetBackWhenItFallsThrough()
	{
		Play(1);
		var jet = Host.Find("F16").transform;
		// On the deck, three of the four sensor statics read 1 and sensorfrontup reads 0.
		Assert.Equal((1, 1, 1, 0), (groundtrigger.triggered, sensorfront.iy, sensorrear.ja, sensorfrontup.iz));
		Host.Tap("SpeedUp");
		Host.Command("wait 3");
		// Three seconds of full throttle lift the jet off the deck and clear all four.
		Assert.Equal((0, 0, 0, 0), (groundtrigger.triggered, sensorfront.iy, sensorrear.ja, sensorfrontup.iz));
		Host.Command("hold DpadUp 0.5");
		float z = jet.position.z;
		// Steps frame by frame until z stops growing, up to 200 frames; z is the last height
		// before the jet was put back.
		for (int i = 0; i < 200 && jet.position.z >= z; i++) { z = jet.position.z; Engine.Frame(); }
		// The jet had flown past z -20 before it came back.
		Assert.True(z > -20);
		Assert.InRange(jet.position.z, -100, -98);	// back at the start, having flown one frame on
	}

	[Fact]
	public void TheDeckKeepsTheSensorsSetWhenAnotherBodyUnderTheJetLeaves()
	{
		Play(1);
		var unit = Wave(1).Single();
		// Sunk into the deck just under the jet, so the deck's trigger gets another body entering
		// and then leaving it.
		unit.transform.position = new Vector3(0, 9.6f, -100);	// sunk into the deck under the jet, as its absent flight AI could
		Engine.Frame();
		unit.transform.position = new Vector3(0, 120, 0);
		Engine.Frame();
		// The sensors stay at 1 after the unit leaves, so only the jet's leaving clears them.
		Assert.Equal((1, 1, 1), (groundtrigger.triggered, sensorfront.iy, sensorrear.ja));
	}

	[Fact]
	public void J20_TheDialsRadarAndShadowFollowTheFlight()
	{
		Play(1);
		var enemy = Wave(1).Single();
		enemy.transform.position = new Vector3(1000, 15, 0);	// far to the right, off the screen
		Host.Tap("SpeedUp");
		Host.Command("wait 3");
		var gui = Host.Show();
		Assert.Contains("rotate 128 | texture TachoNeedle", gui);
		Assert.Contains("rotate 0 | texture Horizon | texture HorizonBackground", gui);
		// The enemy far to the right puts the radar arrow at x 770, with y somewhere from 200 to
		// 299.
		Assert.Matches("texture RadarArrow at 770,2[0-9][0-9] ", gui);
		Host.Command("hold DpadLeft 0.4");
		var jet = Host.Find("F16").transform;
		// The horizon's rotation is the roll from moveairplane, rounded to a whole number.
		Assert.Contains("rotate " + Mathf.Round(moveairplane.rotationz) + " | texture Horizon ", Host.Show());
		Assert.InRange(moveairplane.rotationz, 5, 90);
		// Pitch is -210 minus rotationx, with 360 added when rotationx is 180 or more: 10 gives
		// -220, and 350 gives -200.
		Assert.Equal(-210 - moveairplane.rotationx + (moveairplane.rotationx < 180 ? 0 : 360), Get<guihorizon>("FlightInstruments").pitch);
		var shadow = Host.Find("BlobShadow").transform.eulerAngles;
		// The shadow lies flat, pitched 90 degrees, and turns with the jet's heading.
		Assert.Equal(90, shadow.x, 2);
		Assert.InRange(Mathf.DeltaAngle(jet.eulerAngles.y, shadow.y), -2, 2);	// the heading, a frame late
		// A left turn puts the heading between 5 and 90 degrees left of straight ahead.
		Assert.InRange(Mathf.DeltaAngle(0, shadow.y), -90, -5);
	}

	[Fact]
	public void ScoreGUIFadesThreeSecondsAfterAChangeAndTheVictoryScreenDrawsItsOwnLabel()
	{
		var gm = Play(1);
		var units = Wave(2);
		Hit(units[0], 100);
		Engine.Run(2.9f);
		// Still fully opaque 2.9 s after the change.
		Assert.Equal(1, gm.SG.myColor.a, 2);
		Engine.Run(0.6f);
		// About half faded at 3.5 s and gone by 4.1 s, which fits a one-second fade that starts at
		// three seconds.
		Assert.InRange(gm.SG.myColor.a, 0.4f, 0.6f);
		Engine.Run(0.6f);
		Assert.True(gm.SG.myColor.a <= 0);
		Hit(units[1], 100);
		Engine.Frame();
		Assert.Contains("gui: label 200 | label 0 |", Host.Show());	// VictoryDisplay's score: nothing gives it one
		Assert.Equal(1, Get<VictoryDisplay>("VictoryScreen").myColor.a);
	}

	[Fact]
	public void AMissileClosingOnThePlayerRaisesTheWarningUntilItIsGone()
	{
		Play(1);
		var enemy = Wave(1, "EnemyLevel2").Single();
		// 300 units ahead of the jet's start at z -100, at its height, turned to face it.
		enemy.transform.position = new Vector3(0, 14.5f, 200);
		enemy.transform.eulerAngles = new Vector3(0, 180, 0);
		enemy.SendMessage("GotTarget", Host.Find("F16"));	// facing and picking the player, as its absent AI would
		var pm = Get<PoolingManager>("PoolManager");
		// At most 400 frames for the enemy to fire and the warning to come up.
		for (int i = 0; i < 400 && !Shown("WarningScreen"); i++) Engine.Frame();
		Assert.True(Shown("WarningScreen"));
		var missile = pm.M.Single(m => m.gameObject.active);
		// The warning comes up when the missile is between 190 and 200 from the jet.
		Assert.InRange(Vector3.Distance(missile.position, Host.Find("F16").transform.position), 190, 200);
		for (int i = 0; i < 400 && missile.gameObject.active; i++) Engine.Frame();
		// One extra frame after the missile is gone, for the warning to be cleared.
		Engine.Frame();
		Assert.False(Shown("WarningScreen"));
		Assert.Contains("warning off", Host.Show());
	}

	[Fact]
	public void LightsPulseTheBoxSpinsAndTheRandomSoundsAndParticlesStart()
	{
		Play(1);
		var beacon = Get<Light>("Beacon");
		var box = Host.Find("ChamferBox").transform;
		// A rotation's angle is 2·acos(w); recorded here with the time, to measure how far the box
		// turns.
		float spin = (float)System.Math.Acos(box.rotation.w), t = Time.time;
		var jetLight = Host.Find("JetLight");
		var start = jetLight.transform.position;
		Engine.Run(1);
		// The beacon's intensity is sin(t) at each moment.
		Assert.Equal(Mathf.Sin(Time.time), beacon.intensity, 4);
		var c = jetLight.light.color.r;
		Assert.InRange(c, 0.8f, 1);
		// The jet light drifts, but by under 0.02 in one second.
		Assert.InRange((jetLight.transform.position - start).magnitude, 0.0001f, 0.02f);
		Engine.Frame();
		Assert.NotEqual(c, jetLight.light.color.r);
		// Ten degrees a second about each of three axes gives √300 ≈ 17.3 degrees a second of
		// total turn; the check holds only while that angle stays small.
		Assert.Equal(Mathf.Sqrt(300) * (Time.time - t), 2 * ((float)System.Math.Acos(box.rotation.w) - spin) * Mathf.Rad2Deg, 1);	// 10 degrees a second about each axis
		Assert.Matches("JetFlyIn[1-4]", Host.Find("JetFlyInSound").audio.clip.name);

		Taps("SelectRocket");
		Host.Tap(Host.Find("FireWeapon"));
		Engine.Frame();
		var rocket = Get<PoolingManager>("PoolManager").R.Single(r => r.gameObject.active);
		Assert.Matches("Rocket[12]", rocket.audio.clip.name);
		Assert.True(rocket.audio.isPlaying);

		var unit = Wave(1).Single();
		Hit(unit, 100);
		var explosion = Get<PoolingManager>("PoolManager").OE.First(e => e.gameObject.active);
		// The explosion is cleared once and then played as it is handed out.
		Assert.Equal(1, explosion.particleSystem.clears);
		Assert.True(explosion.particleSystem.isPlaying);
	}

	[Fact]
	public void EachStartOfTheLevelDrawsTheFlyInSoundFromAFreshSeed()
	{
		Boot();
		var draws = new float[2];
		// Each load is followed by one frame and one draw, so each draw comes from the seed that
		// load set.
		for (int i = 0; i < 2; i++) { Host.Command("load 2"); Engine.Frame(); draws[i] = Random.Range(0f, 1f); }
		Assert.NotEqual(draws[0], draws[1]);	// a seed from the date alone gave every start of the day the same clip and draws
	}

	[Theory]
	[InlineData(true, "NukeSprite")]
	[InlineData(false, "")]
	public void TheTorpedoButtonShowsTheNukeOnlyWhenItIsBought(bool bought, string sprite)
	{
		var lsm = Boot();
		lsm.NuclearTorpedo = bought;
		Host.Command("load 2");
		Engine.Run(0.2f);
		// Not bought, the button keeps SpriteDisplay's empty default, as it is never told to show
		// anything.
		Assert.Equal(sprite, Sprite("SelectTorpedo"));
	}

	[Theory]
	[InlineData(3, 2)]
	[InlineData(1, 0)]
	public void TheInstructionLabelsShowWithTheHelicopterOnly(int vehicle, int labels)
	{
		Boot().Vehicle = vehicle;
		Host.Command("load 2");
		Engine.Run(0.2f);
		// Counts the drawn labels that start with either instruction text; the helicopter (vehicle
		// 3) gets two, the F16 (vehicle 1) none.
		Assert.Equal(labels, Engine.Drawn.Count(d => d.StartsWith("label Use the W and S keys") || d.StartsWith("label Copyright")));
	}
}
