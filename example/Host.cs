using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part of Unity's player: registers the level builders, loads level 0 and turns
/// commands into input and frames. Tests use the same calls.
/// </summary>
public static partial class Host
{
	/// <summary>Starts from level 0 with the profile folder given (a fresh temporary one if null).</summary>
	public static void Boot(string dataPath)
	{
		Engine.Reset();
		Engine.Levels.Clear();
		Engine.Levels[0] = Level0;
		Engine.Levels[1] = Level1;
		Engine.Levels[2] = Level2;
		Engine.Levels[3] = Level3;
		Engine.Levels[4] = Radar;
		if (dataPath == null) { dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")); }
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Engine.Load(0);
		Engine.Frame();
		Engine.Frame();
	}

	// ---- building blocks for the level builders ----

	/// <summary>A new object under parent (or a root), with the tag given ("" keeps Untagged).</summary>
	public static GameObject Make(string name, string tag = "", GameObject parent = null)
	{
		var go = new GameObject(name);
		if (tag != "") go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	/// <summary>A tappable control: a box collider at a free screen spot, tagged with its button name.</summary>
	public static GameObject Button(string tag, GameObject parent, string name = null)
	{
		var go = Make(name ?? tag, tag, parent);
		go.transform.position = NextSpot();
		go.Add<BoxCollider>().size = new Vector3(10, 10, 1);
		return go;
	}

	static int spot;
	/// <summary>Screen spots on a grid in front of a camera at the origin looking along +z.</summary>
	static Vector3 NextSpot()
	{
		int n = spot++ % 1000;
		return new Vector3(-380 + (n % 50) * 15, -220 + (n / 50) * 15, 10);
	}

	/// <summary>A blank placeholder texture (missing art).</summary>
	public static Texture2D Tex(string name) { return new Texture2D { name = name }; }
	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	// ---- driving ----

	/// <summary>The active object with that tag, or its object named so.</summary>
	public static GameObject Find(string tagOrName)
	{
		return GameObject.FindWithTag(tagOrName) ?? GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == tagOrName);
	}

	/// <summary>Puts the finger on the object's screen point with Fire1 held for one frame.</summary>
	public static void Tap(GameObject go)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		Input.Press("Fire1");
		Engine.Frame();
	}

	public static void Tap(string tag)
	{
		var go = Find(tag);
		if (go == null) throw new ArgumentException("no active object tagged " + tag);
		Tap(go);
		Engine.Run(0.6f);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line and returns what it shows.</summary>
	public static string Command(string line)
	{
		var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "tap": Tap(w[1]); return "";
			case "hold":
				{
					var go = Find(w[1]);
					Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
					Input.SetKey("Fire1", true);
					Engine.Run(F(w[2]));
					Input.SetKey("Fire1", false);
					Engine.Frame();
					return "";
				}
			case "key": Input.Press(string.Join(" ", w.Skip(1))); Engine.Frame(); return "";
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), 0); Engine.Frame(); return "";
			case "screen": Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2])); Engine.Frame(); return "";
			case "wait": Engine.Run(F(w[1])); return "";
			case "click": GUI.Click(int.Parse(w[1]), w.Length > 2 ? F(w[2]) : 0); Engine.Frame(); return "";
			case "load": Application.LoadLevel(int.Parse(w[1])); Engine.Frame(); return "";
			case "join": remotes.Add(Network.RemoteJoin()); Engine.Frame(); return "";
			case "leave": Network.RemoteLeave(remotes[remotes.Count - 1]); remotes.RemoveAt(remotes.Count - 1); Engine.Frame(); return "";
			case "lobby": MasterServer.HostElsewhere(Lobby, w.Length > 1 ? w[1] : "Game"); return "";
			case "show": return Show();
			default: return "unknown command: " + w[0];
		}
	}

	static readonly List<NetworkPlayer> remotes = new List<NetworkPlayer>();
	/// <summary>The game type the online lobby lists (the one MultiplayerManager registers).</summary>
	public static string Lobby = "";

	static int logShown;
	/// <summary>Loaded level, active groups, LSM, score and kills, sprites, GUI and new log lines.</summary>
	public static string Show()
	{
		var o = new List<string> { "level " + Application.loadedLevel + "  time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "  timeScale " + Time.timeScale };
		var groups = GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith("Group_") || g.name.EndsWith("Group") || g.name.EndsWith("Screen")).Select(g => g.name).ToList();
		o.Add("active groups: " + string.Join(" ", groups));
		var lsm = GameObject.FindWithTag("LSM")?.GetComponent<LevelSetupManager>();
		if (lsm != null)
			o.Add($"LSM: level {lsm.levelToLoad} vehicle {lsm.Vehicle} camo {lsm.CamoTex} difficulty {lsm.difficulty} missions {lsm.Missions} survival {lsm.Survival} multiplayer {lsm.Multiplayer} sound {lsm.Sound} gyro {lsm.Gyro} alien {lsm.AlienInvasionOption} bought {lsm.AlienInvasion}/{lsm.NuclearTorpedo} medals {lsm.ScoreForBronze}/{lsm.ScoreForSilver}/{lsm.ScoreForGold}");
		var gp = GameObject.FindWithTag("GP")?.GetComponent<ch>();
		if (gp != null)
			o.Add($"profile: LevelComplete {gp.LevelComplete} TotalScore {gp.TotalScore} TotalKills {gp.TotalKills} records {string.Join(",", gp.LevelRecordScore)} / {string.Join(",", gp.LevelRecordKills)}");
		var gm = GameObject.FindWithTag("GameManager")?.GetComponent<GameManager>();
		if (gm != null) o.Add($"score {gm.currentScore} kills {gm.currentKills}");
		foreach (var extra in Extras) { var s = extra(); if (!string.IsNullOrEmpty(s)) o.Add(s); }
		var sprites = GameObject.FindObjectsOfType(typeof(SpriteDisplay)).Cast<SpriteDisplay>().Where(s => s.sprite != "").Select(s => s.name + "=" + s.sprite);
		o.Add("sprites: " + string.Join(" ", sprites));
		o.Add("gui: " + string.Join(" | ", Engine.Drawn));
		o.Add("log since last show: " + (Engine.Log.Count - logShown) + " lines");
		logShown = Engine.Log.Count;
		return string.Join(Environment.NewLine, o);
	}

	/// <summary>Lines the level builders add to show (multiplayer scores, radar, ...).</summary>
	public static readonly List<Func<string>> Extras = new List<Func<string>>();

	/// <summary>Level 0: the persistent root with LSM, GP (ch + GameProfile), AMM, APPBILLING and AwardsManager; then the menu.</summary>
	static void Level0()
	{
		var root = Make("Persistent", "Persistent");
		Make("LSM", "LSM", root).Add<LevelSetupManager>().NukePrefab = Engine.Prefab(Make("Nuke"));
		var gp = Make("GP", "GP", root);
		gp.Add<ch>();
		gp.Add<GameProfile>();
		Make("AMM", "AMM", root).Add<Social>();
		Make("APPBILLING", "APPBILLING", root).Add<Billing>();
		Make("AwardsManager", "AwardsManager", root).Add<Social>();
		Application.LoadLevel(1);
	}
}
