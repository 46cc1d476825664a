/*
 * Fires an aircraft's enabled weapons at its current target and rations them with one shared
 * reload timer. While a target is set and no reload is running, FixedUpdate checks missile, rocket
 * and machine-gun fire against each weapon's range and ammo, and every weapon that fires adds 18
 * seconds through Reload. Update counts that timer down. Start must run before firing, because it
 * finds the pooling manager and records the starting ammo that Reset restores. Projectiles come
 * from the pool at spawn points, and missiles are handed the target.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class Weaponry : MonoBehaviour
{
	public bool MG;
	public bool Missile;
	public bool IRFlare;
	public bool Rocket;
	public bool Alien;
	public PoolingManager PM;
	public float delayShotMG;
	public GameObject MGBulletSpawn;
	public GameObject RocketSpawn1;
	public GameObject RocketSpawn2;
	public GameObject RocketSpawn;
	public float delayShotMissile;
	public bool reloading;
	public GameObject MuzzleFlashSpot;
	public GameObject DropSpot;
	public float reloadTimer;
	public Transform target;
	public float MissileAmmo;
	public float RocketAmmo;
	public float IRFlareAmmo;
	public float original_MissileAmmo;
	public float original_RocketAmmo;
	public float original_IRFlareAmmo;
	public bool original_reloading;

	public virtual void Warning()
	{
		// Each call drops at most one flare and spends one unit, so IRFlareAmmo 2 allows two
		// drops.
		if (IRFlare == true && IRFlareAmmo > 0)
		{
			PM.GetIRFlare(DropSpot.transform);
			IRFlareAmmo -= 1;
		}
		return;
	}

	public virtual IEnumerator GunFire()
	{
		if (Alien == true)
		{
			// Alien craft fire four plasma shots, each after waiting delayShotMG less 0.05–0.09 s.
			// With delayShotMG 0.2, each wait is 0.11–0.15 s.
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.05f, 0.09f));
			PM.GetPlasmaBullet(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.05f, 0.09f));
			PM.GetPlasmaBullet(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.05f, 0.09f));
			PM.GetPlasmaBullet(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.05f, 0.09f));
			PM.GetPlasmaBullet(MGBulletSpawn.transform);
		}
		else
		{
			// Other craft fire eight bullets, each with a muzzle flash, after waits shortened by
			// smaller random amounts than in the plasma branch.
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.05f, 0.09f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.05f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.05f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.07f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.07f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.07f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.08f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
			yield return new WaitForSeconds(delayShotMG - UnityEngine.Random.Range(0.04f, 0.08f));
			PM.GetBullet(MGBulletSpawn.transform);
			PM.GetMuzzleFlash(MGBulletSpawn.transform);
		}
		yield break;
	}

	public virtual void GotTarget( GameObject t )
	{
		target = t.transform;
		return;
	}

	public virtual void Start()
	{
		PM = ((PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager"));
		original_MissileAmmo = MissileAmmo;
		original_RocketAmmo = RocketAmmo;
		original_IRFlareAmmo = IRFlareAmmo;
		original_reloading = reloading;
		return;
	}

	public virtual void Reload()
	{
		// Adds to the timer rather than setting it, so several weapons firing in one step stack
		// their delays.
		reloadTimer += 18;
		reloading = true;
		return;
	}

	public virtual void Update()
	{
		if (reloadTimer > 0)
		{
			reloadTimer -= Time.deltaTime;
		}
		// Clears reloading whenever the timer is not positive. Nothing here refills ammo; Reset
		// restores the starting counts.
		if (reloadTimer <= 0)
		{
			reloading = false;
		}
		return;
	}

	public virtual void FixedUpdate()
	{
		// reloading is checked only once here, so every weapon whose conditions hold fires in the
		// same step. Missile, rocket and gun together at range 150, with ammo left, add 54
		// seconds.
		if ((bool)target && reloading == false)
		{
			var distance = Vector3.Distance(transform.position, target.transform.position);
			if (Missile && distance < 350 && Missile == true && (bool)target && target.tag != "BattleCenter" && MissileAmmo > 0)
			{
				MissileLaunch();
				Reload();
			}
			if (Rocket && distance < 350 && Rocket == true && (bool)target && target.tag != "BattleCenter" && RocketAmmo > 0)
			{
				RocketLaunch();
				Reload();
			}
			// The gun has the shorter 200-unit range and uses no ammo count. Each burst runs as a
			// coroutine started by name.
			if (MG && distance < 200 && MG == true && (bool)target && target.tag != "BattleCenter")
			{
				StartCoroutine("GunFire");
				Reload();
			}
		}
		return;
	}

	public virtual void RocketLaunch()
	{
		RocketAmmo -= 1;
		// The int overload gives 1 to 9, so rolls 1–5 use the first spawn point and 6–9 the
		// second.
		float roll = UnityEngine.Random.Range(1, 10);
		if (roll <= 5)
		{
			var rocket = PM.GetRocket(RocketSpawn1.transform);
			// Ignoring collision between this object's collider and the projectile keeps the
			// launch from hitting the shooter.
			Physics.IgnoreCollision(gameObject.transform.GetComponent<Collider>(), rocket.transform.GetComponent<Collider>());
		}
		if (roll > 5)
		{
			var rocket = PM.GetRocket(RocketSpawn2.transform);
			Physics.IgnoreCollision(gameObject.transform.GetComponent<Collider>(), rocket.transform.GetComponent<Collider>());
		}
		return;
	}

	public virtual void MissileLaunch()
	{
		MissileAmmo -= 1;
		float roll = UnityEngine.Random.Range(1, 10);
		if (roll <= 5)
		{
			Transform missile;
			if (Alien == true)
			{
				missile = PM.GetPlasmaMissile(RocketSpawn1.transform);
			}
			else
			{
				missile = PM.GetMissile(RocketSpawn1.transform);
			}
			// Sends the current target to every component on the missile and its children that
			// handles SetTargetE.
			missile.transform.BroadcastMessage("SetTargetE", target);
			Physics.IgnoreCollision(gameObject.transform.GetComponent<Collider>(), missile.transform.GetComponent<Collider>());
		}
		if (roll > 5)
		{
			Transform missile;
			if (Alien == true)
			{
				missile = PM.GetPlasmaMissile(RocketSpawn2.transform);
			}
			else
			{
				missile = PM.GetMissile(RocketSpawn2.transform);
			}
			missile.transform.BroadcastMessage("SetTargetE", target);
			Physics.IgnoreCollision(gameObject.transform.GetComponent<Collider>(), missile.transform.GetComponent<Collider>());
		}
		return;
	}

	public virtual void Reset()
	{
		MissileAmmo = original_MissileAmmo;
		RocketAmmo = original_RocketAmmo;
		IRFlareAmmo = original_IRFlareAmmo;
		// Calling Start again records the restored counts as the originals, leaving them
		// unchanged, and looks up the pool manager anew.
		Start();
		return;
	}
}
