using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end of a game (J17), pause (J18), ocean and terrain (J19) and the HUD and effects (J20) through the host's
/// level 2, and the rules they rest on: medal bands, timer penalty, survival's ends, the ocean's branches, the bounds countdown.</summary>
[Collection("engine")]
public class Level2EndTests
{
	static string folder;

	/// <summary>A fresh start (the jet's statics as a new process has them) with a profile folder of its own.</summary>
	static LevelSetupManager Boot(string saved = null)
	{
		folder = Directory.CreateTempSubdirectory().FullName;
		if (saved != null) File.WriteAllText(Path.Combine(folder, "gameprofile.txt"), saved);
		Host.Boot(folder);
		moveairplane.speed = 0;
		groundtrigger.triggered = sensorfront.iy = sensorrear.ja = sensorfrontup.iz = 0;
		return GameObject.FindWithTag("LSM").GetComponent<LevelSetupManager>();
	}

	/// <summary>Level 2 as the menu leaves LSM: a mission (level) or survival (level 0, difficulty).</summary>
	static GameManager Play(int level, int difficulty = 1, string saved = null)
	{
		var lsm = Boot(saved);
		(lsm.Missions, lsm.Survival, lsm.levelToLoad, lsm.difficulty) = (level > 0, level == 0, level, difficulty);
		Host.Command("load 2");
		Engine.Run(0.5f);
		return GM;
	}

	/// <summary>The wave cut to n level-1 fighters released half a second apart; returns them once all are up.</summary>
	static GameObject[] Wave(int n, bool navy = false)
	{
		var sm = Get<SpawnManager>("SpawnManager");
		(sm.BattleshipToSpawn, sm.SubmarineToSpawn, sm.EnemyLevel2ToSpawn, sm.EnemyLevel3ToSpawn) = (0, 0, 0, 0);
		(sm.PatrolBoatToSpawn, sm.EnemyLevel1ToSpawn, sm.timeSpawn, sm.timetemp, sm.Enabled) = (navy ? n : 0, navy ? 0 : n, 0.5f, Time.time, true);
		Engine.Run(0.6f * n);
		return GameObject.FindGameObjectsWithTag(navy ? "EnemyNavy" : "Enemy");
	}

	/// <summary>A hit as a projectile gives one.</summary>
	static void Hit(GameObject unit, int damage) { unit.BroadcastMessage("Damage", damage); }

	static void Taps(params string[] tags) { foreach (var t in tags) Host.Tap(t); }
	static T Get<T>(string tag) where T : Component { return Host.Find(tag).GetComponent<T>(); }
	static bool Shown(string name) { return Host.Find(name) != null; }
	static string Sprite(string name) { return Host.Find(name).GetComponent<SpriteDisplay>().sprite; }
	static Transform Child(GameObject go, string name) { return go.transform.Cast<Transform>().First(t => t.name == name); }
	static GameManager GM { get { return Get<GameManager>("GameManager"); } }
	static string Saved { get { var f = Path.Combine(folder, "gameprofile.txt"); return File.Exists(f) ? File.ReadAllText(f) : null; } }

	[Fact]
	public void J17_TheLastKillWinsTheMissionAndTheMenuShowsTheNewRecord()
	{
		Boot();
		Taps("Btn_Play", "Btn_Missions", "MissionA", "Btn_Start");
		Engine.Run(2.5f);
		var enemy = Wave(1).Single();
		enemy.transform.position = new Vector3(0, 14.5f, -40);	// flown into the guns, as its absent flight AI would
		Taps("SelectBullets");
		Host.Tap(Host.Find("FireWeapon"));
		Engine.Run(1);
		var gm = GM;
		Assert.Equal((100, 1), (gm.currentScore, gm.currentKills));
		Assert.False(enemy.active);
		Assert.True(Shown("VictoryScreen") && !Shown("DeathScreen"));
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(("D1", "D0", "D0", "D1"), (Sprite("ScoreNumber4"), Sprite("ScoreNumber5"), Sprite("ScoreNumber6"), Sprite("KillsNumber6")));
		Assert.False(Shown("ScoreNumber3") || Shown("KillsNumber5"));
		Assert.Equal("SetupSprite", Sprite("MedalLabel"));
		Assert.Contains("gui: label 100 |", Host.Show());
		Assert.Equal("000100000001", Saved);

		Taps("BackToMenu");
		Engine.Run(1);
		Taps("Btn_Play", "Btn_Missions", "MissionA");
		Assert.Equal(("D1", "D0", "D0"), (Sprite("ScoreNumber4"), Sprite("ScoreNumber5"), Sprite("ScoreNumber6")));
	}

	[Theory]
	[InlineData(499, 5, "SetupSprite")]
	[InlineData(500, 5, "AwardBronze")]
	[InlineData(1499, 5, "AwardSilver")]
	[InlineData(1500, 5, "AwardGold")]
	[InlineData(1500, 101, "AwardSpecial1")]
	[InlineData(0, 201, "AwardSpecial2")]
	[InlineData(-1, 5, "AwardLose")]
	public void TheMedalFollowsTheScoreBandsThenTheKillMedals(int score, int kills, string medal)
	{
		var gm = Play(1);
		var unit = Wave(1).Single();
		(gm.currentScore, gm.currentKills) = (score - 100, kills - 1);
		Hit(unit, 100);
		Assert.Equal(medal, Sprite("MedalLabel"));
		Assert.Equal((score, kills), (gm.currentScore, gm.currentKills));
	}

	[Theory]
	[InlineData(1, 299, 100)]
	[InlineData(1, 299.5f, -1400)]
	[InlineData(30, 270.5f, -7900)]
	public void GoingOverTheTimeLimitCostsPointsMoreFromLevel30(int level, float timer, int score)
	{
		var gm = Play(level, 1, string.Join(",", Enumerable.Repeat("000000000000", level - 1)));	// level - 1 missions done
		var unit = Wave(1).Single();
		Get<GlobalTimer>("Timer").timer = timer;
		Hit(unit, 100);
		Assert.Equal(score, gm.currentScore);
		Assert.True(Shown("VictoryScreen"));
	}

	[Fact]
	public void AMissionGoesOnWhileAUnitIsLeftAndScoreGUIShowsEachChange()
	{
		var gm = Play(1);
		var units = Wave(2);
		Hit(units[0], 100);
		Assert.Equal((100, 1, 100), (gm.currentScore, gm.currentKills, gm.SG.Score));
		Assert.False(Shown("VictoryScreen"));
		Hit(units[1], 60);
		Assert.Equal(1, gm.currentKills);
		Hit(units[1], 40);
		Assert.Equal((200, 2), (gm.currentScore, gm.currentKills));
		Assert.True(Shown("VictoryScreen"));
		Assert.Equal(200, gm.SG.Score);
		Assert.Equal("D2", Sprite("KillsNumber6"));
	}

	[Theory]
	[InlineData(1, 20000, false)]
	[InlineData(0, 5001, true)]
	[InlineData(0, 5000, false)]
	public void DeathShowsTheDeathScreenThenStopsTimeButSurvivalAboveBronzeIsAWin(int level, int score, bool won)
	{
		var gm = Play(level);
		gm.currentScore = score;
		Hit(Host.Find("F16"), 100);
		Assert.False(Shown("F16"));
		Assert.Equal(won, Shown("VictoryScreen"));
		Assert.Equal(!won, Shown("DeathScreen"));
		Engine.Run(0.9f);
		Assert.Equal(won ? 0.1f : 1, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(won ? "000000000000" : null, Saved);
	}

	[Fact]
	public void Survival300thKillWinsWithTheKillMedalAndLeavesTheMissionRecords()
	{
		var gm = Play(0);
		var unit = Wave(1).Single();
		gm.currentKills = 299;
		Hit(unit, 100);
		Assert.True(Shown("VictoryScreen"));
		Assert.Equal("AwardSpecial2", Sprite("MedalLabel"));
		Assert.Equal(("D3", "D0", "D0"), (Sprite("KillsNumber4"), Sprite("KillsNumber5"), Sprite("KillsNumber6")));
		Assert.Equal("000000000000", Saved);
	}

	[Fact]
	public void AnEndRightAfterATapStillTakesTapsOnceTheCooldownRunsOutAtATenth()
	{
		var gm = Play(1);
		var unit = Wave(1).Single();
		Host.Tap(Host.Find("SelectBullets"));
		Hit(unit, 100);
		Engine.Run(2);
		Host.Tap("Restart");
		Assert.Equal(2, Application.loadedLevel);
		Engine.Run(2);
		Assert.True(Shown("VictoryScreen"));
		Engine.Run(1.5f);
		Taps("Restart");
		Assert.NotSame(gm, GM);
		Assert.False(Shown("VictoryScreen"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J18_EscapePausesAtATenthWithTheMenuAndNoSoundAndEscapeOrUnPauseResumes()
	{
		Play(1);
		var timer = Get<GlobalTimer>("Timer");
		Host.Command("key escape");
		Assert.Equal((0.1f, 0f), (Time.timeScale, AudioListener.volume));
		Assert.Contains("pause menu", Host.Show());
		float t = timer.timer;
		Engine.Run(1);
		Assert.InRange(timer.timer - t, 0.09f, 0.11f);
		Host.Command("key escape");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.False(Shown("PauseMenu"));
		Engine.Frame();
		Host.Command("key escape");
		Taps("UnPause");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.False(Shown("PauseMenu"));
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
		Host.Command("wait 9");
		Host.Command("hold DpadUp 1.3");
		Host.Command("wait 1");
		Assert.False(jet.activeInHierarchy);
		Assert.True(oc.collided);
		Assert.Equal((jet.transform.position.x, jet.transform.position.z), (oc.transform.position.x, oc.transform.position.z));
		Assert.True(jet.transform.position.z > 160);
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
		Assert.Equal(0.25f + 1.25f * Mathf.Sin(Time.time), ocean.position.y, 3);
		Engine.Run(2);
		Assert.Equal(0.25f + 1.25f * Mathf.Sin(Time.time), ocean.position.y, 3);

		var pm = Get<PoolingManager>("PoolManager");
		var unit = Wave(1).Single();
		unit.transform.position = new Vector3(0, 2, 50);	// falling, as its absent flight AI would let it
		Engine.Frame();
		Assert.False(unit.active);
		Assert.Equal(new Vector3(0, 2, 50), pm.SP.Single(s => s.gameObject.active).position);
		Assert.Equal(0, gm.currentKills + gm.currentScore);

		Taps("SelectTorpedo");
		Host.Tap(Host.Find("FireWeapon"));
		var torpedo = pm.T.Single(t => t.gameObject.active);
		float y = 0;
		while (!torpedo.GetComponent<cs>().torpedo) { y = torpedo.position.y; Engine.Frame(); }
		Assert.True(y > 1.5f);	// the sea took it under at its surface trigger, before the torpedo reached y 0 itself
		Assert.Equal(0, torpedo.position.y);
	}

	[Fact]
	public void AShipsWakeFollowsItsTargetAndBuildsATrailWhileItMoves()
	{
		Play(1);
		var ship = Wave(1, true).Single();
		var wake = Child(ship, "Wake");
		Assert.Same(Child(ship, "TargetForWake").gameObject, wake.GetComponent<FollowObject>().t);
		wake.position += new Vector3(5, 2, 5);
		var moved = wake.position;
		Engine.Frame();
		Assert.Equal(new Vector3(moved.x - 5, moved.y, moved.z - 5), wake.position);
		for (int i = 0; i < 5; i++) { ship.transform.position += new Vector3(0, 0, 2); Engine.Frame(); }	// sailing, as its absent AI would
		var mesh = wake.GetComponent<MeshFilter>().mesh;
		Assert.True(mesh.vertices.Length >= 10);
		Assert.Equal((mesh.vertices.Length / 2 - 1) * 6, mesh.triangles.Length);
		Engine.Run(2.1f);
		Assert.Empty(wake.GetComponent<MeshFilter>().mesh.vertices);
	}

	[Fact]
	public void LeavingTheBoundsStartsAnEightSecondCountdownThatEndsInGameOver()
	{
		Play(1);
		var bounds = Get<leavingLevelBounds>("LevelBounds");
		Host.Find("Player").transform.position = new Vector3(2000, 900, 0);	// the Player flown out (the jet, sinking at speed 0, with it)
		Engine.Frame();
		Assert.True(bounds.PlayerLeftBounds && bounds.timer);
		Assert.InRange(bounds.time, 7.9f, 8);
		Engine.Run(7.8f);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("GAME OVER"));
		Engine.Run(0.2f);
		Assert.Contains(Engine.Log, l => l.Contains("GAME OVER"));
		Assert.Contains("out of bounds True", Host.Show());
	}

	[Fact]
	public void TheDeckHoldsTheJetsSensorsUntilTakeOffAndPutsTheJetBackWhenItFallsThrough()
	{
		Play(1);
		var jet = Host.Find("F16").transform;
		Assert.Equal((1, 1, 1, 0), (groundtrigger.triggered, sensorfront.iy, sensorrear.ja, sensorfrontup.iz));
		Host.Tap("SpeedUp");
		Host.Command("wait 3");
		Assert.Equal((0, 0, 0, 0), (groundtrigger.triggered, sensorfront.iy, sensorrear.ja, sensorfrontup.iz));
		Host.Command("hold DpadUp 0.5");
		float z = jet.position.z;
		while (jet.position.z >= z) { z = jet.position.z; Engine.Frame(); }
		Assert.True(z > -20);
		Assert.InRange(jet.position.z, -100, -98);	// back at the start, having flown one frame on
	}
}
