/*
 * Builds level 3's networked match and reads it back as a status line. Level3 sets up the camera's
 * targeting and follow scripts, a game manager with a ring of spawn points, the controls object
 * whose two pads and pause menu hang under the camera, and the ocean trigger. PlayerPrefab builds
 * the player and its projectiles through Rocket, Shot and Spot, and takes each template out of the
 * scene with Engine.Prefab. Pad fills fields by reflection from a name plus a P or L suffix, and
 * Control lays buttons out in one numbered row.
 */
using System;
using System.Linq;
using UnityEngine;

public static partial class Host
{
	/// <summary>Level 3, the multiplayer match: the game manager with six spawn points and the player
	/// prefab, the camera (follow, targeting, control holder) carrying the on-screen controls, the
	/// controls manager (BC), machine-gun audio, score display and the ocean collider.</summary>
	static void Level3()
	{
		// Checked first so that loading level 3 again does not register Match a second time.
		if (!Extras.Contains(Match)) Extras.Add(Match);
		var cam = Make("MainCamera", "MainCamera");
		cam.Add<Camera>();
		cam.Add<CameraSmoothFollow>();
		var ts = cam.Add<TargetingSystem>();
		ts.EnemyTag = "Enemy"; ts.Seeker = true; ts.DistanceLock = 400; ts.TimeToLock = 1; ts.AimDirection = 0.8f;
		ts.TargetLockOnTexture = Tex("TargetLockOn"); ts.TargetLockedTexture = Tex("TargetLocked");
		ts.lockedsound = Make("LockedSound", "", cam);
		ts.lockedsound.Add<AudioSource>().clip = Clip("locked");
		var holder = cam.Add<ControlHolder>();
		holder.T = ts;

		var gmo = Make("MultiplayerGameManager", "GameManager");
		gmo.Add<NetworkView>();
		var gm = gmo.Add<MultiplayerGameManager>();
		gm.spawnDelay = 3;
		// Tilt input starts off; Accelero reads the accelerometer only while enabled, since a
		// disabled behaviour gets no Update.
		gm.accelero = gmo.Add<Accelero>();
		gm.accelero.enabled = false;
		var sp = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// Six points 60 degrees apart on a circle of radius 300 at height 80, each turned to
			// face the centre: i = 1 gives a = π/3 and about (150, 80, 259.8).
			float a = i * Mathf.PI / 3;
			sp[i] = Make("SP" + (i + 1), "", gmo);
			sp[i].transform.position = new Vector3(300 * Mathf.Cos(a), 80, 300 * Mathf.Sin(a));
			sp[i].transform.LookAt(new Vector3(0, 80, 0));
		}
		gm.SP1 = sp[0]; gm.SP2 = sp[1]; gm.SP3 = sp[2]; gm.SP4 = sp[3]; gm.SP5 = sp[4]; gm.SP6 = sp[5];
		// The explosion becomes a prefab before it is passed on, so it serves only as a template
		// for the player and its shots.
		var explosion = Make("Explosion");
		explosion.Add<Multiplayer_Explode>().secondsAlive = 2;
		Engine.Prefab(explosion);
		gm.playerPrefab = PlayerPrefab(explosion);
		// A game joined elsewhere: its server's copy of this manager takes the newcomer (PlayerConnected,
		// from that server's OnPlayerConnected) and spawns its aircraft.
		if (Network.isClient) Network.AsServer(() => gm.PlayerConnected(Network.player));

		// The controls ride on the camera so they stay under the finger.
		var bc = Make("BC", "BC");
		var c = bc.Add<MultiplayerControlsManager>();
		c.ia = bc.Add<ao>();
		c.GM = gm;
		gm.VControls = Make("VControls", "", cam);
		// Only the landscape pad starts active; the portrait one is built the same way but hidden,
		// and each Pad call fills its own P- or L-suffixed fields.
		Pad("P", gm.VControls, c, holder).active = false;
		Pad("L", gm.VControls, c, holder);
		gm.RespawningScreen = Make("RespawningScreen", "", cam);
		gm.RespawningScreen.active = false;
		var pause = bc.Add<Pause>();
		pause.PauseMenu = Make("PauseMenu", "", cam);
		pause.PauseMenu.active = false;
		c.MenuLevel = pause.MenuLevel = Make("MenuLevel", "", pause.PauseMenu);
		c.GyroLevel = pause.GyroLevel = Make("GyroLevel", "", pause.PauseMenu);
		c.GyroLevel.active = false;
		c.Pause = pause;
		// Slots 16 to 20 follow the pads' slots 0 to 15 in Control's row, so the menu buttons sit
		// to their right: slot 16 lands at x = -370 + 16 * 30 = 110.
		Control("UnPause", c.MenuLevel, 16);
		c.AudioBtn = Control("Audio", c.MenuLevel, 17);
		c.AudioBtn.Add<SpriteDisplay>();
		c.GyroBtn = Control("GyroMenu", c.MenuLevel, 18);
		c.GyroBtn.Add<SpriteDisplay>();
		Control("Restart", c.MenuLevel, 19);
		Control("BackToMenu", c.MenuLevel, 20);

		var mg = Make("MGAudio", "MGAudio");
		var mga = mg.Add<MultiplayerMachineGunAudio>();
		mga.mySound = mg.Add<AudioSource>();
		mga.mySound.clip = Clip("machinegun");
		Make("ScoreGUI", "ScoreGUI").Add<ScoreGUI>().MyFont = new Font();

		var ocean = Make("MultiplayerOceanCollider", "OceanCollider");
		var box = ocean.Add<BoxCollider>();
		// A flat trigger 4000 units across and 2 high; the kinematic rigidbody keeps physics from
		// moving it while it still takes part in trigger contacts.
		box.size = new Vector3(4000, 2, 4000);
		box.isTrigger = true;
		ocean.Add<Rigidbody>().isKinematic = true;
		var splash = Make("OceanSplash");
		splash.Add<OceanSplashMultiplayer>().secondsAlive = 2;
		ocean.Add<MultiplayerOceanCollider>().splashPrefab = Engine.Prefab(splash);
		Make("SplashSound", "SplashSound").Add<AudioSource>().clip = Clip("splash");
	}

	/// <summary>The show line for a match: this peer, each player's copy, the rankings.</summary>
	static string Match()
	{
		// No active GameManager object, or one without a MultiplayerGameManager, gives an empty
		// line.
		var gm = GameObject.FindWithTag("GameManager")?.GetComponent<MultiplayerGameManager>();
		if (gm == null) return "";
		// One entry per active MultiplayerScore; the vehicle label tests Heli, then Raptor, and
		// falls back to F16, and the F16 mesh's material name is shown beside it.
		var players = GameObject.FindObjectsOfType(typeof(MultiplayerScore)).Cast<MultiplayerScore>().Select(p => "player " + p.Owner
			+ (p.Activated ? " (own) " : " ") + (p.Heli.active ? "Heli" : p.Raptor.active ? "Raptor" : "F16") + " " + p.F16Mesh.renderer.material.name + " at " + p.transform.position + " facing " + p.transform.eulerAngles
			+ " HP " + p.GetComponent<MultiplayerDamageManager>().HP + " score " + p.score);
		// Spawned shots and effects are counted as root objects whose names end in (Clone) and
		// that are not players, grouped by base name: three root Bullet(Clone) objects give "3
		// Bullet".
		var shots = GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)") && !t.GetComponent<MultiplayerScore>())
			.GroupBy(t => t.name.Replace("(Clone)", "")).Select(g => g.Count() + " " + g.Key);
		return "network: " + Network.peerType + " as player " + Network.player + (gm.dead ? ", respawning" : "") + "; gyro " + gm.gyro + ", audio off " + gm.audioOff + "; shots and effects: " + string.Join(", ", shots) + Environment.NewLine
			+ "players: " + string.Join(" | ", players) + Environment.NewLine
			+ "rankings: " + string.Join(", ", gm.rankings.Select(r => "player " + r.Owner + " " + r.score));
	}

	/// <summary>One orientation's virtual controls: d-pad, speed, weapon and fire buttons, speedometer,
	/// glows and reload markers (the controls manager's fields ending in P or L).</summary>
	static GameObject Pad(string s, GameObject parent, MultiplayerControlsManager c, ControlHolder holder)
	{
		var pad = Make("VC" + s, "", parent);
		var dpad = Make("Dpad" + s, "", pad);
		// i runs on across both loops, so the eight d-pad buttons take slots 0 to 7 and the other
		// eight take 8 to 15.
		int i = 0;
		foreach (var t in new[] { "DpadUp", "DpadDown", "DpadLeft", "DpadRight", "DpadUpLeft", "DpadUpRight", "DpadDownLeft", "DpadDownRight" })
			Control(t, dpad, i++);
		foreach (var t in new[] { "SpeedUp", "SpeedDown", "SelectBullets", "SelectRocket", "SelectMissile", "SelectTorpedo", "SelectCounter", "FireWeapon" })
			Control(t, pad, i++);
		Make("Speedometer", "Speedometer", pad).Add<SpriteDisplay>();
		// Each marker goes into the field named by the marker plus the suffix, as GlowUp and L
		// give GlowUpL; a name with no such public field makes GetField return null and SetValue
		// throw.
		foreach (var n in new[] { "GlowUp", "GlowDown", "GlowLeft", "GlowRight", "BulletsGlow", "RocketGlow", "MissileGlow", "TorpedoGlow", "CounterGlow", "BulletsReload", "RocketReload", "MissileReload", "TorpedoReload", "CounterReload" })
			typeof(MultiplayerControlsManager).GetField(n + s).SetValue(c, Make(n + s, "", pad));
		typeof(MultiplayerControlsManager).GetField("VC" + s).SetValue(c, pad);
		typeof(MultiplayerControlsManager).GetField("Dpad" + s).SetValue(c, dpad);
		typeof(ControlHolder).GetField("ReloadingGroup" + s).SetValue(holder, Make("ReloadingGroup" + s, "", pad));
		return pad;
	}

	/// <summary>The networked player: the root moves (plane or heli script) and takes damage; its child
	/// collider (tagged Enemy, Player on the own copy) carries the weapons; F16, Raptor and Heli are
	/// the vehicle models, one shown.</summary>
	static GameObject PlayerPrefab(GameObject explosion)
	{
		var p = Make("Player");
		p.Add<NetworkView>();
		p.Add<Rigidbody>().useGravity = false;
		p.Add<AudioSource>().clip = Clip("engine");
		var acc = p.Add<Accelero>();
		var ms = p.Add<MultiplayerScore>();
		ms.expPrefab = explosion;
		var dm = p.Add<MultiplayerDamageManager>();
		dm.HitSound = new[] { Clip("hit") };
		// Plane and heli movers share the Accelero and MultiplayerScore; the heli mover starts
		// disabled, matching F16 being the only model shown, and both go to VehicleSetupManager
		// below.
		var pm = ms.pm = p.Add<MultiplayerPlaneMove>();
		pm.MS = ms; pm.Accelero = acc;
		var hm = ms.hm = p.Add<MultiplayerHeliMove>();
		hm.MS = ms; hm.Accelero = acc; hm.enabled = false;
		hm.acceleration = 10; hm.acceleration2 = 10; hm.maxtur = 10; hm.mintur = -10; hm.turn = 30;

		ms.F16 = Make("F16", "", p);
		ms.F16Mesh = Make("F16Mesh", "", ms.F16);
		ms.Raptor = Make("Raptor", "", p);
		ms.Raptor.active = false;
		ms.RaptorMesh = Make("RaptorMesh", "", ms.Raptor);
		ms.Heli = Make("Heli", "", p);
		ms.Heli.active = false;
		ms.HeliMesh = Make("HeliMesh", "", ms.Heli);
		foreach (var mesh in new[] { ms.F16Mesh, ms.RaptorMesh, ms.HeliMesh }) mesh.Add<Renderer>();
		var tilt = ms.Heli.Add<MultiplayerHeliTiltMove>();
		tilt.hm = hm; tilt.MS = ms; tilt.rs = 30;
		var rotor = Make("Rotor", "", ms.Heli).Add<MultiplayerRotor>();
		rotor.hm = hm; rotor.turn = 10; rotor.acceleration = 10;
		rotor.gameObject.Add<AudioSource>();
		var camo = new Material[7];
		for (int i = 0; i < 7; i++) camo[i] = new Material { name = "Camo" + (i + 1), mainTexture = Tex("camo" + (i + 1)) };
		ms.CamoMat1 = camo[0]; ms.CamoMat2 = camo[1]; ms.CamoMat3 = camo[2]; ms.CamoMat4 = camo[3]; ms.CamoMat5 = camo[4]; ms.CamoMat6 = camo[5]; ms.CamoMat7 = camo[6];

		ms.pt = Make("PlayerCollider", "Enemy", p);
		ms.pt.Add<BoxCollider>().size = new Vector3(4, 2, 6);
		var pv = ms.pv = ms.pt.Add<MultiplayerPlayerVehicle>();
		var wc = ms.wc = pv.ws = ms.pt.Add<WeaponControl>();
		pv.moveplane = pm; pv.helimove = hm;
		pv.SpeedMax = 10; pv.SpeedMin = 4; pv.SpeedNormal = pv.Speed = 7;
		pv.bulletsmagazine = 40; pv.rocketsmagazine = 4; pv.missilesmagazine = 2; pv.torpedomagazine = 2; pv.countermagazine = 4;
		// Launch points are local to the collider: bullets 4 ahead, rockets 1.5 to each side and 2
		// ahead, torpedo 2 below and 1 behind, counter-measures 1 below and 4 behind.
		pv.BulletSpawnPoint = Spot("BulletSpawnPoint", ms.pt, 0, 0, 4);
		pv.RocketSpawnPoint = Spot("RocketSpawnPoint", ms.pt, 1.5f, 0, 2);
		pv.RocketSpawnPoint2 = Spot("RocketSpawnPoint2", ms.pt, -1.5f, 0, 2);
		pv.TorpedoSpawnPoint = Spot("TorpedoSpawnPoint", ms.pt, 0, -2, -1);
		pv.CounterSpawnPoint = Spot("CounterSpawnPoint", ms.pt, 0, -1, -4);
		// Bullets do 10 damage at speed 150 without exploding; rockets 50 at 80 and torpedoes 100
		// at 30 explode, and Rocket already makes each of them a prefab.
		pv.Bullets = Rocket("Bullet", "", 10, 150, false, explosion);
		pv.Rocket = Rocket("Rocket", "", 50, 80, true, explosion);
		pv.Torpedo = Rocket("Torpedo", "Torpedo", 100, 30, true, explosion);
		pv.Missile = Shot("Missile", "HomingMissile");
		var missile = pv.Missile.Add<Multiplayer_HomingMissile>();
		missile.Speed = 40; missile.maxSpeed = 200; missile.timeDrop = 6; missile.explosive = true; missile.expPrefab = explosion;
		pv.Counter = Shot("Flare", "");
		var flare = pv.Counter.Add<Multiplayer_IRFlare>();
		flare.fallSpeed = 5; flare.radius = 100; flare.lifetimemin = 3; flare.lifetimemax = 4; flare.expPrefab = explosion;
		// Missile and flare come from Shot, which leaves them in the scene, so they are made
		// prefabs here after their scripts are added.
		Engine.Prefab(pv.Missile);
		Engine.Prefab(pv.Counter);

		var v = p.Add<VehicleSetupManager>();
		v.F16o = ms.F16; v.Raptoro = ms.Raptor; v.Helio = ms.Heli;
		v.PlaneMove = pm; v.HeliMove = hm; v.Wc = wc; v.MPV = pv; v.MPDM = dm;
		// Taking the whole tree out of the scene makes the player a template: neither it nor its
		// children are found or updated until copied.
		return Engine.Prefab(p);
	}

	/// <summary>An on-screen control in the upper half of the screen: rays from the lower half of the
	/// camera's (orthographic) screen can start at or under the sea while the aircraft flies low.</summary>
	static GameObject Control(string tag, GameObject parent, int i)
	{
		var go = Button(tag, parent);
		// Slots run left to right 30 units apart, 25 to a row from (-370, 40): slot 7 sits at
		// (-160, 40), and slot 25 would start a second row at (-370, 70).
		go.transform.position = new Vector3(-370 + i % 25 * 30, 40 + i / 25 * 30, 10);
		return go;
	}

	static GameObject Spot(string name, GameObject parent, float x, float y, float z)
	{
		var go = Make(name, "", parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A networked projectile with a trigger sphere and a body moved by its velocity.</summary>
	static GameObject Shot(string name, string tag)
	{
		var go = Make(name, tag);
		go.Add<NetworkView>();
		go.Add<Rigidbody>().useGravity = false;
		var sphere = go.Add<SphereCollider>();
		sphere.radius = 0.5f;
		sphere.isTrigger = true;
		return go;
	}

	static GameObject Rocket(string name, string tag, float damage, float speed, bool explosive, GameObject explosion)
	{
		var go = Shot(name, tag);
		var r = go.Add<MultiplayerRocket>();
		r.Damage = damage; r.initialVelocity = speed; r.explosive = explosive; r.expPrefab = explosion;
		r.lifetimemin = 3; r.lifetimemax = 4; r.timeDrop = 3;
		r.TheTrail = Make("Trail", "", go);
		return Engine.Prefab(go);
	}
}
