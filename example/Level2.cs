using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Level 2, the mission and survival level: spawning, the jet fly-in sound, GameManager, timer, pools,
/// the plane and heli groups, the camera with the HUD and the on-screen controls, pause, the carrier
/// deck, ocean and bounds. SpawnManager's Start and RandomJetFlyInSound's Start seed Random with the clock
/// before GameManager's Start draws the mission's wave: so the wave and the spawn spots drawn after it
/// change from one start to the next. GameManager comes before
/// the rest, so its Start picks the vehicle group (each vehicle carries its own Player) before the
/// other scripts start and look for the Player.
/// The controls come before the vehicle groups, so on the first frame ControlsManager's switch to
/// landscape runs before WeaponControl's update and the landscape reload group ends up in use.
/// The effect prefabs (explosions, splash, hits, flashes) are blank stand-ins for effect art; EffectPlayTime (at the end of this
/// file) switches each off once its play time is over, as one-shot effect art ends, so the pools hand it out again.
/// </summary>
public static partial class Host
{
	static void Level2()
	{
		if (!Extras.Contains(Level2Show)) Extras.Add(Level2Show);
		if (!Extras.Contains(Level2Weapons)) Extras.Add(Level2Weapons);
		if (!Extras.Contains(Level2EndShow)) Extras.Add(Level2EndShow);
		var sm = Make("SpawnManager", "SpawnManager").Add<SpawnManager>();
		for (int i = 1; i <= 4; i++) Set(sm, "AIRspawnSpot" + i, Child("AIRspawnSpot" + i, sm.gameObject, 150 * (i % 2 * 2 - 1), 120, 150 * (i / 3 * 2 - 1)).transform);
		for (int i = 1; i <= 12; i++) Set(sm, "NAVYspawnSpot" + i, Child("NAVYspawnSpot" + i, sm.gameObject, 200 * Mathf.Sin(i * 0.5236f), 0, 200 * Mathf.Cos(i * 0.5236f)).transform);
		var flyIn = Make("JetFlyInSound");
		flyIn.Add<AudioSource>();
		var sound = flyIn.Add<RandomJetFlyInSound>();
		sound.JetFlyIn1 = Clip("JetFlyIn1");
		sound.JetFlyIn2 = Clip("JetFlyIn2");
		sound.JetFlyIn3 = Clip("JetFlyIn3");
		sound.JetFlyIn4 = Clip("JetFlyIn4");
		var gm = Make("GameManager", "GameManager").Add<GameManager>();
		var accelero = gm.gameObject.Add<Accelero>();
		accelero.enabled = false;
		gm.accelero = accelero;
		gm.TimerLimitMax = 300;
		gm.PlayerVehicleMaterial = new Material { name = "PlayerVehicle" };
		for (int i = 1; i <= 7; i++) Set(gm, "CamoTex" + i, Tex("Camo" + i));
		Make("GlobalTimer", "Timer").Add<GlobalTimer>().timerMax = 3600;

		var pm = Level2Pools();

		Level2Camera(gm);

		var start = new Vector3(0, 14.5f, -100);
		var plane = Make("PlaneGroup");
		gm.PlaneGroup = plane;
		gm.F16Plane = Level2Jet("F16", plane, gm, start);
		var f16Player = Level2Player(gm.F16Plane, false, pm);
		gm.RaptorPlane = Level2Jet("Raptor", plane, gm, start);
		Level2Player(gm.RaptorPlane, false, pm);
		var instruments = Make("FlightInstruments", "", plane);
		var horizon = instruments.Add<guihorizon>();
		horizon.mainskin = new GUISkin();
		horizon.bgImage = Tex("HorizonBackground");
		horizon.fgImage = Tex("Horizon");
		var tacho = instruments.Add<guitacho>();
		tacho.mainskin = horizon.mainskin;
		tacho.needleTexture = Tex("TachoNeedle");
		tacho.tacho_texture = Tex("Tacho");

		var heliGroup = Make("HeliGroup");
		gm.HeliGroup = heliGroup;
		var heli = Make("Heli", "PlayerHeli", heliGroup);
		heli.transform.position = start;
		heli.Add<HeliMove>().Accelero = accelero;
		Level2Body(heli, gm);
		heli.Add<BoxCollider>().size = new Vector3(6, 2, 10);
		Level2Player(heli, true, pm);
		var rotor = Make("Rotor", "", heli);
		rotor.transform.localPosition = new Vector3(0, 1.5f, 0);
		rotor.Add<AudioSource>().clip = Clip("Rotor");
		rotor.Add<Rotor>().acceleration = 10;
		Make("Instructions", "", heliGroup).Add<In_Game_Instruction_Script>();

		Level2World(gm, f16Player);
	}

	/// <summary>An on-screen control: a tapping spot one unit in front of the camera, so no world collider comes between.</summary>
	static GameObject Control(string tag, GameObject parent)
	{
		var b = Button(tag, parent);
		b.transform.localPosition = Vector3.Scale(b.transform.position, new Vector3(1, 1, 0.1f));
		return b;
	}

	static GameObject Child(string name, GameObject parent, float x, float y, float z, string tag = "")
	{
		var go = Make(name, tag, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>The Player object a vehicle carries: virtual stick, reload control, PlayerVehicle with the weapon spawn points (clear of
	/// the vehicle's own body, box and sensors, and out of its way in level flight), and the trigger the level bounds watch.</summary>
	static GameObject Level2Player(GameObject vehicle, bool heli, PoolingManager pm)
	{
		var p = Make("Player", "Player", vehicle);
		p.transform.localPosition = Vector3.zero;
		p.Add<ao>();
		p.Add<WeaponControl>();
		var pv = p.Add<PlayerVehicle>();
		pv.heli = heli;
		pv.SpeedMax = 200;
		pv.SpeedMin = 40;
		pv.SpeedNormal = 100;
		pv.Speed = 100;
		var bullet = Make("PlayerBullet", "Bullet").Add<PlayerBullet>();
		bullet.Damage = 25;
		bullet.initialVelocity = 150;
		bullet.lifetimemin = 1;
		bullet.lifetimemax = 1.5f;
		pv.Bullets = Level2Projectile(bullet.gameObject, 0.5f);
		pv.Rocket = pm.Rocket.gameObject;
		pv.Missile = pm.Missile.gameObject;
		pv.Torpedo = pm.Torpedo.gameObject;
		pv.Counter = pm.IRFlare.gameObject;
		pv.bulletsmagazine = 30;
		pv.rocketsmagazine = 8;
		pv.missilesmagazine = 4;
		pv.torpedomagazine = 2;
		pv.countermagazine = 6;
		pv.BulletSpawnPoint = Child("BulletSpawnPoint", p, 0, 0, 9);
		pv.RocketSpawnPoint = Child("RocketSpawnPoint", p, -5, -1, 4);
		pv.RocketSpawnPoint2 = Child("RocketSpawnPoint2", p, 5, -1, 4);
		pv.TorpedoSpawnPoint = Child("TorpedoSpawnPoint", p, 0, -5.5f, -2);
		pv.CounterSpawnPoint = Child("CounterSpawnPoint", p, 0, -1, -8);
		if (!heli) pv.landinggear = Child("LandingGear", p, 0, -1.5f, 0);
		p.Add<SphereCollider>().isTrigger = true;
		p.Add<Rigidbody>().isKinematic = true;
		return p;
	}

	/// <summary>A player jet in the plane group: flight, damage, collider, ground trigger and sensors, lights and blob shadow.</summary>
	static GameObject Level2Jet(string name, GameObject group, GameManager gm, Vector3 start)
	{
		var jet = Make(name, "PlayerJet", group);
		jet.transform.position = start;
		jet.Add<moveairplane>().Accelero = gm.accelero;
		jet.Add<AudioSource>().clip = Clip("JetEngine");
		Level2Body(jet, gm);
		jet.Add<SphereCollider>().radius = 3;
		Level2Sensor<groundtrigger>("GroundTrigger", jet, 0, -3.8f, 0);
		Level2Sensor<sensorfront>("SensorFront", jet, 0, -3.8f, 5);
		Level2Sensor<sensorrear>("SensorRear", jet, 0, -3.8f, -5);
		Level2Sensor<sensorfrontup>("SensorFrontUp", jet, 0, 3.8f, 6);
		var light = Child("JetLight", jet, 0, 0, -6);
		light.Add<Light>();
		light.Add<JetLight>();
		Child("BlobShadow", jet, 0, -2, 0).Add<blobshadowfacedownairplane>();
		return jet;
	}

	static void Level2Body(GameObject vehicle, GameManager gm)
	{
		var dm = vehicle.Add<DamageManager>();
		dm.player = dm.original_player = true;
		dm.HitSound = new AudioClip[0];
		vehicle.Add<Renderer>().material = gm.PlayerVehicleMaterial;
		vehicle.Add<Rigidbody>().useGravity = false;
		var onHit = vehicle.Add<FlightOnHit>();
		onHit.Tag = new[] { "Enemy" };
		onHit.Damage = 50;
		onHit.SoundOnHit = new[] { Clip("Crash") };
	}

	/// <summary>A small trigger under or in front of the jet, clear of its body sphere whatever the jet's attitude (the stand-in's
	/// colliders of one object tree are not one body); it meets the deck, which has a body as a ship does.</summary>
	static void Level2Sensor<T>(string name, GameObject jet, float x, float y, float z) where T : MonoBehaviour, new()
	{
		var s = Child(name, jet, x, y, z);
		s.Add<T>();
		s.Add<SphereCollider>().isTrigger = true;
	}

	/// <summary>PoolingManager with a prefab for every pool a script draws from. A unit pool holds the most of its kind that one
	/// mission's wave can hold (missions 1-90: enemy 29 at mission 29, enemy1 118 at 59, enemy2 180 at 90, patrol boats 9 at 9,
	/// submarines 29 at 29, battleships 90 at 90; alien fighters 270 and cruisers 90 at 90), which is also more than 10 minutes
	/// of Hard survival releases (60 enemy2, or 30 alien fighters); units without their AI stay up until killed.</summary>
	static PoolingManager Level2Pools()
	{
		var pm = Make("PoolingManager", "PoolManager").Add<PoolingManager>();
		pm.Enemy = Level2Unit("Enemy", "Enemy", 100, false).transform; pm.EnemyPoolSize = 29;
		pm.Enemy1 = Level2Unit("Enemy1", "Enemy", 200, false).transform; pm.Enemy1PoolSize = 118;
		pm.Enemy2 = Level2Unit("Enemy2", "Enemy", 300, false).transform; pm.Enemy2PoolSize = 180;
		pm.PatrolBoat = Level2Unit("PatrolBoat", "EnemyNavy", 250, false).transform; pm.PatrolBoatPoolSize = 9;
		pm.Submarine = Level2Unit("Submarine", "EnemyNavy", 500, false).transform; pm.SubmarinePoolSize = 29;
		pm.Battleship = Level2Unit("Battleship", "EnemyNavy", 1000, false).transform; pm.BattleshipPoolSize = 90;
		pm.AlienFighter = Level2Unit("AlienFighter", "Enemy", 300, true).transform; pm.AFPoolSize = 270;
		pm.AlienCruiser = Level2Unit("AlienCruiser", "Enemy", 600, true).transform; pm.ACPoolSize = 90;
		pm.AlienBullet = Level2Tracer("AlienBullet"); pm.ABPoolSize = 8;
		pm.Bullet = Level2Tracer("Bullet"); pm.BulletPoolSize = 8;
		pm.AlienMissile = Level2Missile("AlienMissile"); pm.AMPoolSize = 4;
		pm.Missile = Level2Missile("Missile"); pm.MissilePoolSize = 4;

		var rocket = Make("Rocket", "Rocket");
		var r = rocket.Add<Rocket>();
		r.initialVelocity = 20;
		r.Damage = 50;
		r.timeDrop = 4;
		r.lifetimemin = 4;
		r.lifetimemax = 5;
		r.TheTrail = Make("Trail", "", rocket);
		rocket.Add<AudioSource>();
		rocket.Add<RandomRocketSound>().clips = new[] { Clip("Rocket1"), Clip("Rocket2") };
		pm.Rocket = Level2Projectile(rocket, 1).transform; pm.RocketPoolSize = 8;

		var torpedo = Make("Torpedo", "Torpedo");
		var t = torpedo.Add<cs>();
		t.Speed = t.original_Speed = 10;
		t.Acceleration = t.original_Acceleration = 5;
		t.SpeedMax = t.original_SpeedMax = 40;
		t.Damage = 500;
		t.TorpedoObject = Make("TorpedoObject", "", torpedo);
		t.TorpedoSplash = Make("TorpedoSplash", "", torpedo);
		t.TorpedoSplash.active = false;
		t.TheTrail = Make("Trail", "", torpedo);
		t.TheTrail.active = false;
		pm.Torpedo = Level2Projectile(torpedo, 1).transform; pm.TorpedoPoolSize = 3;
		torpedo.rigidbody.useGravity = true;

		var flare = Make("IRFlare", "IRFlare");
		var f = flare.Add<IRFlare>();
		f.fallSpeed = 5;
		f.radius = 50;
		f.lifetimemin = 3;
		f.lifetimemax = 5;
		flare.Add<SphereCollider>().isTrigger = true;
		pm.IRFlare = Engine.Prefab(flare).transform; pm.IRFlarePoolSize = 6;

		var flak = Make("Flak");
		var fl = flak.Add<Flak>();
		fl.minradius = 5;
		fl.maxradius = 15;
		fl.mindamage = 5;
		fl.maxdamage = 15;
		fl.lifetime = 1;
		pm.BulletF = Engine.Prefab(flak).transform; pm.BulletFPoolSize = 10;

		pm.BulletHit = Level2Effect("BulletHit", 0.5f); pm.BulletHitPoolSize = 6;
		pm.MuzzleFlash = Level2Effect("MuzzleFlash", 0.1f); pm.MuzzleFlashPoolSize = 6;
		pm.Explosion = Level2Effect("Explosion", 2); pm.ExplosionPoolSize = 6;
		pm.OtherExplosion = Level2Effect("OtherExplosion", 2); pm.OtherExplosionPoolSize = 6;
		pm.BigExplosion = Level2Effect("BigExplosion", 3); pm.BigExplosionPoolSize = 4;
		pm.PlasmaExplosion = Level2Effect("PlasmaExplosion", 2); pm.PEPoolSize = 4;
		pm.Splash = Level2Effect("Splash", 2); pm.SplashPoolSize = 4;
		pm.Splash.gameObject.Add<OceanSplash>();
		return pm;
	}

	/// <summary>A projectile prefab: no-gravity rigidbody and a trigger collider.</summary>
	static GameObject Level2Projectile(GameObject go, float radius)
	{
		go.Add<Rigidbody>().useGravity = false;
		var c = go.Add<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
		return Engine.Prefab(go);
	}

	static Transform Level2Tracer(string name)
	{
		var go = Make(name, "Bullet");
		go.Add<TracerBullet>();
		return Level2Projectile(go, 0.5f).transform;
	}

	static Transform Level2Missile(string name)
	{
		var go = Make(name, "HomingMissile");
		var m = go.Add<HomingMissile>();
		m.Speed = m.original_Speed = 20;
		m.maxSpeed = 100;
		m.timeDrop = m.original_timeDrop = 8;
		return Level2Projectile(go, 1).transform;
	}

	static Transform Level2Effect(string name, float playTime)
	{
		var go = Make(name);
		go.Add<ParticleSystem>();
		go.Add<ResetParticleEmit>();
		go.Add<EffectPlayTime>().seconds = playTime;
		return Engine.Prefab(go).transform;
	}

	/// <summary>An enemy unit prefab: score value, weapons and collider; ships get a wake, the battleship a flak turret.
	/// The original_ values are set as the inspector holds them: a pooled copy gets Reset before its first Start.</summary>
	static GameObject Level2Unit(string name, string tag, int score, bool alien)
	{
		bool navy = tag == "EnemyNavy";
		var u = Make(name, tag);
		var dm = u.Add<DamageManager>();
		dm.HP = dm.original_HP = score;
		dm.updateScoreAmount = score;
		dm.HitSound = new AudioClip[0];
		dm.BigExplosions = alien;
		u.Add<BoxCollider>().size = navy ? new Vector3(20, 6, 60) : new Vector3(10, 3, 10);
		if (!navy) u.Add<Rigidbody>().isKinematic = true;	// moved by its (absent) AI, so it meets triggers such as the sea
		var w = u.Add<Weaponry>();
		w.MG = true;
		w.Missile = score >= 200;
		w.Rocket = score >= 300;
		w.IRFlare = !navy;
		w.Alien = alien;
		w.delayShotMG = 0.1f;
		w.MissileAmmo = w.original_MissileAmmo = 2;
		w.RocketAmmo = w.original_RocketAmmo = 4;
		w.IRFlareAmmo = w.original_IRFlareAmmo = 3;
		w.MGBulletSpawn = Child("MGBulletSpawn", u, 0, 0, navy ? 31 : 6);
		w.MuzzleFlashSpot = w.MGBulletSpawn;
		w.RocketSpawn1 = Child("RocketSpawn1", u, -4, 0, 4);
		w.RocketSpawn2 = Child("RocketSpawn2", u, 4, 0, 4);
		w.DropSpot = Child("DropSpot", u, 0, -2, -6);
		if (!navy)
		{
			var onHit = u.Add<AIFlightOnHit>();
			onHit.Tag = new[] { "PlayerJet", "PlayerHeli" };
			onHit.Damage = 50;
			onHit.SoundOnHit = new AudioClip[0];
			var ds = u.Add<AIDamageSystem>();
			ds.HP = 100;
			ds.HitSound = new AudioClip[0];
		}
		if (navy)
		{
			var wake = Child("Wake", u, 0, 0, -30);
			wake.Add<MeshFilter>();
			wake.Add<WakeTrail>();
			wake.Add<FollowObject>();
			var c = Child("TargetForWake", u, 0, 0, -30).Add<SphereCollider>();
			c.isTrigger = true;
		}
		if (name == "Battleship")
		{
			var turret = Child("FlakTurret", u, 0, 5, 10);
			turret.Add<AAGunSpot>();
			var gun = turret.Add<AAGun>();
			gun.attackRange = 300;
			for (int i = 1; i <= 4; i++) Set(gun, "gmuzspot" + i, Child("gmuzspot" + i, turret, i - 2.5f, 1, 2).transform);
		}
		return Engine.Prefab(u);
	}

	/// <summary>MainCamera with follow, targeting, control holder, warning, radar arrows and score; its children are the HUD screens and on-screen controls.</summary>
	static void Level2Camera(GameManager gm)
	{
		var cam = Make("MainCamera", "MainCamera");
		cam.Add<Camera>();
		cam.Add<CameraSmoothFollow>();
		var ts = cam.Add<TargetingSystem>();
		ts.EnemyTag = "Enemy";
		ts.DistanceLock = 400;
		ts.TimeToLock = 1;
		ts.AimDirection = 0.7f;
		ts.Seeker = true;
		ts.TargetLockOnTexture = Tex("TargetLockOn");
		ts.TargetLockedTexture = Tex("TargetLocked");
		ts.lockedsound = Make("LockedSound", "", cam);
		ts.lockedsound.Add<AudioSource>().clip = Clip("Locked");
		var holder = cam.Add<ControlHolder>();
		holder.T = ts;
		var warning = cam.Add<WarningScreen>();
		warning.wscreen = Make("WarningScreen", "", cam);
		warning.wscreen.active = false;
		cam.Add<RadarArrows>().arrow = Tex("RadarArrow");
		gm.SG = cam.Add<ScoreGUI>();

		gm.VictoryScreen = Make("VictoryScreen", "", cam);
		gm.VictoryScreen.Add<VictoryDisplay>();
		gm.MedalLabel = Make("MedalLabel", "", gm.VictoryScreen);
		gm.MedalLabel.Add<SpriteDisplay>();
		for (int i = 1; i <= 6; i++)
		{
			var s = Make("ScoreNumber" + i, "", gm.VictoryScreen);
			s.Add<SpriteDisplay>();
			Set(gm, "ScoreNumber" + i, s);
			var k = Make("KillsNumber" + i, "", gm.VictoryScreen);
			k.Add<SpriteDisplay>();
			Set(gm, "KillsNumber" + i, k);
		}
		gm.DeathScreen = Make("DeathScreen", "", cam);
		foreach (var screen in new[] { gm.VictoryScreen, gm.DeathScreen })
		{
			Control("Restart", screen);
			Control("BackToMenu", screen);
			screen.active = false;
		}

		var controls = Make("Controls");
		var cm = controls.Add<ControlsManager>();
		cm.GM = gm;
		cm.ButtonTimeCooldown = 1;	// end screens stop time; this lets ControlsManager slow it to a tenth instead, so their buttons cool down
		controls.Add<VirtualControlsSwitcher>();
		foreach (var s in new[] { "P", "L" })
		{
			var set = Make("VirtualControls" + s, "", cam);
			Set(cm, "VC" + s, set);
			Set(controls.GetComponent<VirtualControlsSwitcher>(), "VC" + s, set);
			var dpad = Make("Dpad" + s, "", set);
			Set(cm, "Dpad" + s, dpad);
			foreach (var d in new[] { "Up", "Down", "Left", "Right", "UpLeft", "UpRight", "DownLeft", "DownRight" }) Control("Dpad" + d, dpad);
			foreach (var d in new[] { "Up", "Left", "Right", "Down" }) Set(cm, "Glow" + d + s, Make("Glow" + d + s, "", set));
			Control("SpeedUp", set);
			Control("SpeedDown", set);
			Control("FireWeapon", set);
			Make("Speedometer", "Speedometer", set).Add<SpriteDisplay>();
			var reloading = Make("ReloadingGroup" + s, "", set);
			Set(holder, "ReloadingGroup" + s, reloading);
			foreach (var w in new[] { "Bullets", "Rocket", "Missile", "Torpedo", "Counter" })
			{
				var select = Control("Select" + w, set);
				if (w == "Torpedo")
				{
					select.Add<SpriteDisplay>();
					select.Add<TorpedoCheck>();
				}
				Set(cm, w + "Glow" + s, Make(w + "Glow" + s, "", set));
				Set(cm, w + "Reload" + s, Make(w + "Reload" + s, "", reloading));
			}
		}
		gm.Dpad = cm.DpadL;

		var pause = Make("Pause").Add<Pause>();
		cm.Pause = pause;
		pause.PauseMenu = Make("PauseMenu", "", cam);
		pause.MenuLevel = cm.MenuLevel = Make("MenuLevel", "", pause.PauseMenu);
		Control("UnPause", pause.MenuLevel);
		Control("Restart", pause.MenuLevel);
		Control("BackToMenu", pause.MenuLevel);
		cm.AudioBtn = Control("Audio", pause.MenuLevel);
		cm.AudioBtn.Add<SpriteDisplay>();
		cm.GyroBtn = Control("GyroMenu", pause.MenuLevel);
		cm.GyroBtn.Add<SpriteDisplay>();
		Control("Gyro", pause.MenuLevel);
		pause.GyroLevel = cm.GyroLevel = Make("GyroLevel", "", pause.PauseMenu);
		Control("Menu", pause.GyroLevel);
		pause.GyroLevel.active = false;
		pause.PauseMenu.active = false;
	}

	/// <summary>The carrier deck the player starts on, the fall-through reset under it, ocean, splash sound and level bounds.</summary>
	static void Level2World(GameManager gm, GameObject f16Player)
	{
		var deck = Make("Carrier", "Ground");
		deck.Add<BoxCollider>().size = new Vector3(40, 2, 300);
		deck.Add<Rigidbody>().isKinematic = true;
		var beacon = Child("Beacon", deck, 15, 3, 140);
		beacon.Add<Light>();
		beacon.Add<Light_Pulse_Script>();
		Child("ChamferBox", deck, -15, 2, 120).Add<chamferbox>();
		deck.transform.position = new Vector3(0, 10, 0);
		var reset = Make("FallThroughMeshReset");
		reset.transform.position = new Vector3(0, 7, 0);
		var box = reset.Add<BoxCollider>();
		box.size = new Vector3(40, 2, 300);
		box.isTrigger = true;
		reset.Add<FallThroughMeshReset>().Player = f16Player;

		Make("Ocean").Add<FakeOceanHeight>();
		var ocean = Make("OceanCollider", "OceanCollider");
		ocean.Add<OceanCollider>();
		box = ocean.Add<BoxCollider>();
		box.size = new Vector3(5000, 2, 5000);
		box.isTrigger = true;
		Make("SplashSound", "SplashSound").Add<AudioSource>().clip = Clip("Splash");

		var bounds = Make("LevelBounds");
		bounds.Add<leavingLevelBounds>();
		box = bounds.Add<BoxCollider>();
		box.size = new Vector3(3000, 2000, 3000);
		box.isTrigger = true;
	}

	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z); }

	/// <summary>The show lines of level 2: the vehicle, the waves and units up, the controls lit (without the vehicle's parts once it is gone).</summary>
	static string Level2Show()
	{
		var gmo = GameObject.FindWithTag("GameManager");
		if (Application.loadedLevel != 2 || !gmo) return "";
		var o = new List<string>();
		var p = GameObject.FindWithTag("Player");
		var ia = p ? p.GetComponent<ao>() : null;
		var pv = p ? p.GetComponent<PlayerVehicle>() : null;
		var gm = gmo.GetComponent<GameManager>();
		var target = Camera.main.GetComponent<CameraSmoothFollow>().target;
		o.Add($"set-up: camo {gm.PlayerVehicleMaterial.mainTexture?.name}, camera follows {target?.name} of {target?.parent.name}, audio paused {AudioListener.pause}, tilt {gm.accelero.enabled}");
		var jet = GameObject.FindWithTag("PlayerJet");
		var heli = GameObject.FindWithTag("PlayerHeli");
		if (jet && p)
			o.Add($"jet {jet.name} at {V(jet.transform.position)} angles {V(jet.transform.eulerAngles)} speed {moveairplane.speed:0} uplift {jet.GetComponent<moveairplane>().uplift:0} ground {groundtrigger.triggered} gear {(pv.landinggear.active ? "down" : "up")} gyro {jet.GetComponent<moveairplane>().Gyro} stick {ia.axisH}/{ia.axisV}");
		if (heli && p)
		{
			var hm = heli.GetComponent<HeliMove>();
			o.Add($"heli at {V(heli.transform.position)} angles {V(heli.transform.eulerAngles)} throttle {hm.throttle} speed {hm.speed:0.0} rotor {((Rotor)GameObject.FindObjectsOfType(typeof(Rotor))[0]).turn:0.0} gyro {hm.Gyro} stick {ia.axisH}/{ia.axisV}");
		}
		var sm = GameObject.FindWithTag("SpawnManager").GetComponent<SpawnManager>();
		o.Add($"waves: fighters {sm.AlienFighterToSpawn} cruisers {sm.AlienCruiserToSpawn} enemy1 {sm.EnemyLevel1ToSpawn} enemy2 {sm.EnemyLevel2ToSpawn} enemy3 {sm.EnemyLevel3ToSpawn} battleships {sm.BattleshipToSpawn} submarines {sm.SubmarineToSpawn} patrolboats {sm.PatrolBoatToSpawn} spawned {sm.TotalUnitsSpawned} every {sm.timeSpawn}s {(sm.Enabled ? "on" : "off")}; up: "
			+ string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("EnemyNavy")).Select(u => u.name + V(u.transform.position))));
		var lit = GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject.name).Where(n => n.Contains("Glow") || n.Contains("Reload"));
		o.Add($"controls: {(Find("VirtualControlsL") ? "landscape" : "portrait")}{(Find("PauseMenu") ? ", pause menu" : "")}{(pv ? $", weapon {(pv.SelectedWeapon ? pv.SelectedWeapon.name : "none")}, vehicle speed {pv.Speed:0.0}" : "")}, lit: {string.Join(" ", lit)}");
		return string.Join(System.Environment.NewLine, o);
	}

	/// <summary>The show lines of the weapons: magazines and reload (while the vehicle is up), the lock, what flies, hit points and the enemies' guns.</summary>
	static string Level2Weapons()
	{
		if (Application.loadedLevel != 2 || !GameObject.FindWithTag("GameManager")) return "";
		var p = GameObject.FindWithTag("Player");
		var ts = Camera.main.GetComponent<TargetingSystem>();
		var all = GameObject.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();
		var flying = all.Where(b => b is PlayerBullet || b is Rocket || b is HomingMissile || b is cs || b is IRFlare || b is Flak || b is TracerBullet).Select(b => b.name + V(b.transform.position));
		var hp = all.OfType<DamageManager>().Select(d => d.name + " " + d.HP).Concat(all.OfType<AIDamageSystem>().Select(d => d.name + " (collisions) " + d.HP));
		var guns = all.OfType<Weaponry>().Where(w => w.target).Select(w => $"{w.name} at {w.target.name} missiles {w.MissileAmmo} rockets {w.RocketAmmo} reload {w.reloadTimer:0.0}s")
			.Concat(all.OfType<AAGun>().Where(g => g.myTarget).Select(g => $"{g.name} at {g.myTarget.name} ammo {g.ammo} reload {g.reloadtimer:0.0}s"));
		var o = new List<string>();
		if (p)
		{
			var pv = p.GetComponent<PlayerVehicle>();
			var ws = p.GetComponent<WeaponControl>();
			o.Add($"weapons: fired bullets {pv.bulletsfired}/{pv.bulletsmagazine} rockets {pv.rocketsfired}/{pv.rocketsmagazine} missiles {pv.missilesfired}/{pv.missilesmagazine} torpedoes {pv.torpedofired}/{pv.torpedomagazine} flares {pv.counterfired}/{pv.countermagazine}, reloading {ws.Reloading} {ws.ReloadingTimer:0.0}s");
		}
		o.Add($"targeting: hud {ts.ShowHUD} target {(ts.target ? ts.target.name + V(ts.target.transform.position) : "none")} locked {ts.TARGETLOCKED} lock sound {ts.lockedsound.audio.isPlaying}");
		o.Add($"in flight: {string.Join(" ", flying)}");
		o.Add($"hit points: {string.Join(", ", hp)}; guns: {string.Join(", ", guns)}");
		return string.Join(System.Environment.NewLine, o);
	}
}

/// <summary>The host's blank effect art plays for its time: a pooled effect switches itself off once that time is over, and the pool's
/// Reset, sent when it is handed out again, starts the time anew.</summary>
public class EffectPlayTime : MonoBehaviour
{
	public float seconds;
	float played;

	public void Reset() { played = 0; }

	public void Update()
	{
		played += Time.deltaTime;
		if (played >= seconds) gameObject.active = false;
	}
}
