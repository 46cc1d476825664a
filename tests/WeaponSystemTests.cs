/*
 * Tests WeaponSystem and PlayerHeli by calling their public methods on objects built in code.
 * Weapons() and Heli() each reset the engine, build a parent at the origin with child spawn points
 * at fixed offsets and empty prefabs, then run the engine briefly before any call. Clones() finds
 * spawned copies by the "(Clone)" suffix that Unity's Instantiate gives them, so position and
 * count checks see instances and never the prefabs. The tests cover spawn points, ammo, the shared
 * cooldown, hit effects and their lifetimes, machine-gun heat, speed steps and drift, magazine
 * reloads and missile locking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J27: WeaponSystem and PlayerHeli, which no script calls; the tests are their callers, on objects built as a scene would hold them.</summary>
[Collection("engine")]
public class WeaponSystemTests
{
	static GameObject Prefab(string name, bool collider = false)
	{
		var go = new GameObject(name);
		// Only GunTracer asks for a collider.
		if (collider) go.AddComponent<BoxCollider>();
		return Engine.Prefab(go);
	}

	static GameObject Spot(string name, GameObject parent, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The parent sits at the origin, so this world position is also the child's offset.
		go.transform.position = at;
		return go;
	}

	static GameObject[] Clones(string name)
	{
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name == name + "(Clone)").ToArray();
	}

	static WeaponSystem Weapons()
	{
		Engine.Reset();
		var jet = new GameObject("Jet");
		jet.AddComponent<BoxCollider>();
		var w = jet.AddComponent<WeaponSystem>();
		w.dropSpot = Spot("DropSpot", jet, new Vector3(0, -2, 0)).transform;
		w.rocketbay1 = Spot("Bay1", jet, new Vector3(-3, 0, 0)).transform;
		w.rocketbay2 = Spot("Bay2", jet, new Vector3(3, 0, 0)).transform;
		w.MGbulletSpawner = Spot("Gun", jet, new Vector3(0, -2, 1)).transform;
		w.IRFlare = Prefab("IRFlare"); w.Bomb = Prefab("Bomb"); w.Torpedo = Prefab("Torpedo"); w.Rocket = Prefab("Rocket");
		w.HomingMissile = Prefab("HomingMissile");
		w.HomingMissile.AddComponent<HomingMissile>();
		w.GunTracer = Prefab("GunTracer", true);
		w.metalHit = Prefab("metalHit"); w.waterSplash = Prefab("waterSplash"); w.dirtHit = Prefab("dirtHit");
		// All wait times are 0.5, so the 0.6-second runs between shots in the first test always
		// clear the cooldown.
		w.IRFlareWaitTime = w.BombDropWaitTime = w.TorpedoDropWaitTime = w.RocketWaitTime = w.HMWaitTime = 0.5f;
		// With two of each, one shot leaves 1 and a second shot uses the last of it.
		w.ammoIRFlare = w.ammoBomb = w.ammoTorpedo = w.ammoRocket = w.ammoHM = 2;
		Engine.Run(1);
		return w;
	}

	[Fact]
	public void EachWeaponSpawnsItsPrefabAndUsesAmmo()
	{
		var w = Weapons();
		w.DropIRFlare(); Engine.Run(0.6f);
		w.DropBomb(); Engine.Run(0.6f);
		w.DropTorpedo(); Engine.Run(0.6f);
		w.FireRocket(); Engine.Run(0.6f);
		var target = new GameObject("Target").transform;
		// No run follows this call, so the missile must be spawned during the call itself.
		w.FireHomingMissile(target);
		foreach (var name in new[] { "IRFlare", "Bomb", "Torpedo" })
			Assert.Equal(new Vector3(0, -2, 0), Clones(name).Single().transform.position);
		// A rocket may leave from either bay, at x = -3 or x = 3, so only the distance is checked.
		Assert.Equal(3, Mathf.Abs(Clones("Rocket").Single().transform.position.x));
		var missile = Clones("HomingMissile").Single();
		Assert.Equal(3, Mathf.Abs(missile.transform.position.x));
		Assert.Same(target, missile.GetComponent<HomingMissile>().target);
		Assert.True(missile.GetComponent<HomingMissile>().PlayerMissile);
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { w.ammoIRFlare, w.ammoBomb, w.ammoTorpedo, w.ammoRocket, w.ammoHM });
	}

	[Fact]
	public void TheCooldownIsSharedAndNoAmmoRefuses()
	{
		var w = Weapons();
		// The bomb's own wait is 1 second and is counted from the flare, the last shot of any
		// weapon: it is refused at 0.6 seconds and allowed at 1.2.
		w.BombDropWaitTime = 1;
		w.DropIRFlare();
		Engine.Run(0.6f);
		w.DropBomb();
		Assert.Empty(Clones("Bomb"));
		Engine.Run(0.6f);
		w.DropBomb();
		// Fired straight after the bomb, this flare is refused, which is why only one flare exists
		// on the next lines.
		w.DropIRFlare();
		Assert.Single(Clones("Bomb"));
		Assert.Single(Clones("IRFlare"));
		Engine.Run(0.6f);
		w.DropIRFlare();
		Engine.Run(0.6f);
		// Ammo ran out with the second flare, so this call spawns nothing even though the cooldown
		// has passed.
		w.DropIRFlare();
		Assert.Equal(2, Clones("IRFlare").Length);
		Assert.Equal(0, w.ammoIRFlare);
	}

	[Theory]
	[InlineData("Enemy", "metalHit", 1.8f)]
	[InlineData("EnemyBoat", "metalHit", 0.7f)]
	[InlineData("Ocean", "waterSplash", 1f)]
	[InlineData("Ground", "dirtHit", 0.8f)]
	public void TheMachineGunSpawnsTheHitEffectForWhatItHitsForItsTime(string tag, string effect, float life)
	{
		var w = Weapons();
		var hit = new GameObject("Hit") { tag = tag };
		hit.transform.position = new Vector3(0, 0, 50);
		// A box 10 wide centred at z = 50 has its near face at z = 45, in front of the gun at z =
		// 1.
		hit.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		w.ShootMachineGun();
		Assert.Equal(45, Clones(effect).Single().transform.position.z, 3);	// where the ray meets the box, not its centre
		// The effect is still there 0.1 seconds before its lifetime ends and gone 0.1 seconds
		// after it.
		Engine.Run(life - 0.1f);
		Assert.Single(Clones(effect));
		Engine.Run(0.2f);
		Assert.Empty(Clones(effect));
	}

	[Fact]
	public void TheMachineGunOverheatsAt33AndCoolsDownInUpdate()
	{
		var w = Weapons();
		for (int i = 0; i < 32; i++) w.ShootMachineGun();
		// The flag is read after a frame, since the test expects Update to act on the heat.
		Engine.Frame();
		Assert.False(w.overheat);
		w.ShootMachineGun();
		w.ShootMachineGun();
		Engine.Frame();
		Assert.True(w.overheat);
		float heat = w.MGheat;
		// While overheated, a shot adds no heat.
		w.ShootMachineGun();
		Assert.Equal(heat, w.MGheat);
		// After 3.4 seconds of updates the heat is back to 0 and the flag is clear.
		Engine.Run(3.4f);
		Assert.False(w.overheat);
		Assert.Equal(0, w.MGheat);
	}

	static PlayerHeli Heli()
	{
		Engine.Reset();
		var cam = new GameObject("Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		var holder = cam.AddComponent<ControlHolder>();
		holder.ReloadingGroupP = new GameObject("ReloadingGroupP");
		holder.ReloadingGroupL = new GameObject("ReloadingGroupL") { active = false };
		var ts = cam.AddComponent<TargetingSystem>();
		ts.Seeker = true; ts.EnemyTag = "Enemy"; ts.DistanceLock = 500; ts.AimDirection = 0.5f;
		ts.lockedsound = new GameObject("LockedSound");
		ts.lockedsound.AddComponent<AudioSource>();
		new GameObject("Speedometer") { tag = "Speedometer" }.AddComponent<SpriteDisplay>();
		new GameObject("Player") { tag = "Player" }.AddComponent<WeaponControl>();
		var go = new GameObject("PlayerHeli") { tag = "PlayerHeli" };
		var h = go.AddComponent<PlayerHeli>();
		// Normal speed is 10, the range is 4 to 20, the bullet magazine holds 3 and every other
		// magazine holds 4.
		h.Speed = h.SpeedNormal = 10; h.SpeedMax = 20; h.SpeedMin = 4;
		h.Bullets = Prefab("Bullet"); h.Rocket = Prefab("Rocket"); h.Torpedo = Prefab("Torpedo"); h.Counter = Prefab("Counter");
		h.Missile = Prefab("Missile");
		h.Missile.AddComponent<HomingMissile>();
		h.bulletsmagazine = 3; h.rocketsmagazine = h.missilesmagazine = h.torpedomagazine = h.countermagazine = 4;
		h.BulletSpawnPoint = Spot("BulletSpawn", go, new Vector3(0, 0, 2));
		h.RocketSpawnPoint = Spot("RocketSpawn", go, new Vector3(-3, 0, 0));
		h.RocketSpawnPoint2 = Spot("RocketSpawn2", go, new Vector3(3, 0, 0));
		h.TorpedoSpawnPoint = Spot("TorpedoSpawn", go, new Vector3(0, -2, 0));
		h.CounterSpawnPoint = Spot("CounterSpawn", go, new Vector3(0, -1, -2));
		Engine.Run(0.2f);
		return h;
	}

	static string Speedometer() { return GameObject.FindWithTag("Speedometer").GetComponent<SpriteDisplay>().sprite; }

	[Fact]
	public void PlayerHeliStepsItsSpeedAndFiresTheChosenWeapon()
	{
		var h = Heli();
		// Up from 10 gives 12, and down from 12 gives 11; each step sets the speedometer sprite by
		// name.
		h.SpeedUp();
		Assert.Equal(12, h.Speed);
		Assert.Equal("SpeedUp", Speedometer());
		h.SpeedDown();
		Assert.Equal(11, h.Speed);
		Assert.Equal("SpeedDown", Speedometer());

		h.CombatBullets(); h.FireWeapon();
		h.CombatTorpedo(); h.FireWeapon();
		h.CombatCounter(); h.FireWeapon();
		h.CombatRocket(); h.FireWeapon();
		Assert.Equal(new Vector3(0, 0, 2), Clones("Bullet").Single().transform.position);
		Assert.Equal(new Vector3(0, -2, 0), Clones("Torpedo").Single().transform.position);
		Assert.Equal(new Vector3(0, -1, -2), Clones("Counter").Single().transform.position);
		Assert.Equal(3, Mathf.Abs(Clones("Rocket").Single().transform.position.x));
		// Counter and rocket each call Reload(1).
		Assert.Equal(2, h.ws.ReloadingTimer);
		// A frame passes with the reload timer still running, so this shot spawns no second
		// rocket.
		Engine.Frame();
		h.FireWeapon();
		Assert.Single(Clones("Rocket"));
	}

	[Fact]
	public void SpeedDriftsBackToNormalAndQuickPressesJumpToTheLimit()
	{
		var h = Heli();
		h.SpeedUp();
		// The speed drifts back toward normal: from 12 to 11.5 in 1.5 seconds, and to 10 after 3
		// seconds, when the sprite returns to SpeedNormal.
		Engine.Run(1.5f);
		Assert.Equal(11.5f, h.Speed, 1);
		Engine.Run(1.5f);
		Assert.Equal(10, h.Speed, 1);
		Assert.Equal("SpeedNormal", Speedometer());
		// Quick presses stop at the limits: five presses up reach 20, then two presses down drop
		// to 4.
		for (int i = 0; i < 5; i++) h.SpeedUp();
		Assert.Equal(20, h.Speed);
		for (int i = 0; i < 2; i++) h.SpeedDown();
		Assert.Equal(4, h.Speed);
	}

	[Fact]
	public void AFullMagazineReloadsBeforeTheNextShot()
	{
		var h = Heli();
		h.CombatBullets();
		// The third shot fills the 3-round magazine, which sets the reload timer to 4 and the
		// fired count back to 0.
		for (int i = 0; i < 3; i++) h.FireWeapon();
		Assert.Equal(4, h.ws.ReloadingTimer);
		Assert.Equal(0, h.bulletsfired);
		Engine.Frame();
		// A shot during the reload spawns nothing, and the next shot works once 4.1 seconds have
		// passed.
		h.FireWeapon();
		Assert.Equal(3, Clones("Bullet").Length);
		Engine.Run(4.1f);
		h.FireWeapon();
		Assert.Equal(4, Clones("Bullet").Length);
	}

	[Fact]
	public void MissilesFireOnlyWithALockAndGetTheTarget()
	{
		var h = Heli();
		var enemy = new GameObject("Enemy") { tag = "Enemy" };
		enemy.transform.position = new Vector3(0, 0, 100);
		h.CombatMissile();
		// With no lock yet, the call spawns no missile and does not start a reload.
		h.FireWeapon();
		Assert.Empty(Clones("Missile"));
		Assert.Equal(0, h.ws.ReloadingTimer);
		// After 0.1 seconds the targeting system has locked the enemy 100 ahead, well inside the
		// 500 lock distance, and shows its HUD.
		Engine.Run(0.1f);
		Assert.True(h.TargetSystem.ShowHUD);
		h.FireWeapon();
		Assert.Same(enemy.transform, Clones("Missile").Single().GetComponent<HomingMissile>().target);
		Assert.Equal(1, h.missilesfired);
		Assert.Equal(1, h.ws.ReloadingTimer);
	}
}
