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
	static LevelSetupManager Boot()
	{
		folder = Directory.CreateTempSubdirectory().FullName;
		Host.Boot(folder);
		moveairplane.speed = 0;
		groundtrigger.triggered = sensorfront.iy = sensorrear.ja = sensorfrontup.iz = 0;
		return GameObject.FindWithTag("LSM").GetComponent<LevelSetupManager>();
	}

	/// <summary>Level 2 as the menu leaves LSM: a mission (level) or survival (level 0, difficulty).</summary>
	static GameManager Play(int level, int difficulty = 1)
	{
		var lsm = Boot();
		(lsm.Missions, lsm.Survival, lsm.levelToLoad, lsm.difficulty) = (level > 0, level == 0, level, difficulty);
		Host.Command("load 2");
		Engine.Run(0.5f);
		return GM;
	}

	/// <summary>The wave cut to n level-1 fighters released half a second apart; returns them once all are up.</summary>
	static GameObject[] Wave(int n)
	{
		var sm = Get<SpawnManager>("SpawnManager");
		(sm.PatrolBoatToSpawn, sm.EnemyLevel1ToSpawn, sm.EnemyLevel2ToSpawn, sm.timeSpawn, sm.timetemp, sm.Enabled) = (0, n, 0, 0.5f, Time.time, true);
		Engine.Run(0.6f * n);
		return GameObject.FindGameObjectsWithTag("Enemy");
	}

	/// <summary>A hit as a projectile gives one.</summary>
	static void Hit(GameObject unit, int damage) { unit.BroadcastMessage("Damage", damage); }

	static void Taps(params string[] tags) { foreach (var t in tags) Host.Tap(t); }
	static T Get<T>(string tag) where T : Component { return Host.Find(tag).GetComponent<T>(); }
	static bool Shown(string name) { return Host.Find(name) != null; }
	static string Sprite(string name) { return Host.Find(name).GetComponent<SpriteDisplay>().sprite; }
	static GameManager GM { get { return Get<GameManager>("GameManager"); } }
	static string Saved { get { return File.ReadAllText(Path.Combine(folder, "gameprofile.txt")); } }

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

	[Fact]
	public void Scratch()
	{
		Play(1);
		var e = Wave(1).Single();
		Host.Tap(Host.Find("SelectBullets"));
		Engine.Run(0.2f);
		Hit(e, 1000);
		Assert.True(Shown("VictoryScreen"));
		Engine.Run(3);
		Taps("BackToMenu");
		Engine.Run(1.2f);
		Assert.Equal(1, Application.loadedLevel);
	}
}
