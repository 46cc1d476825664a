/*
 * Drives an automated flak gun that fires at its assigned target on each physics step while the
 * target is within attackRange and no reload is running. Start must run first: it finds the
 * pooling manager and sets the accuracy factors, a 10-round magazine and a 20-second reload. Each
 * shot picks a random muzzle point and takes one round. Once ammo is empty, the next Shoot call
 * starts Reload, and FixedUpdate counts the timer down and then refills the magazine.
 */
using System;
using UnityEngine;

[Serializable]
public class AAGun : MonoBehaviour
{
	public Transform myTarget;
	public Transform myBullet;
	public float baseUnit;
	public float baseAccuracy;
	public float randomAccuracy;
	public float damagedAccuracy;
	public float playerMoveAccuracy;
	public float attackRange;
	public bool reloading;
	public float reloadTime;
	public float reloadtimer;
	public int ammo;
	public int ammoMax;
	public PoolingManager PM;
	public Transform firespot;
	public GameObject MuzzleFlash;
	public Transform gmuzspot1;
	public Transform gmuzspot2;
	public Transform gmuzspot3;
	public Transform gmuzspot4;

	public virtual void Start()
	{
		PM = ((PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager"));
		randomAccuracy = UnityEngine.Random.Range(1f, 2.5f);
		damagedAccuracy = 33;
		baseAccuracy = 40;
		baseUnit = 1;
		playerMoveAccuracy = 45;
		reloadTime = 20;
		ammo = 10;
		ammoMax = 10;
		return;
	}

	public virtual void TargetForAA( Transform t )
	{
		myTarget = t;
		return;
	}

	public virtual void AssignTarget( Transform t )
	{
		myTarget = t;
		return;
	}

	public virtual void RandomFireSpot()
	{
		// Reseeds Unity's shared generator with a value from 0 to 199, which also affects every
		// later Random call in the game.
		UnityEngine.Random.seed = UnityEngine.Random.Range(0, 200);
		// The int overload excludes the upper bound, so roll is a whole number from 1 to 11.
		float roll = UnityEngine.Random.Range(1, 12);
		// Rolls 1–3, 4–6 and 7–9 pick the first three muzzle points, and only 10–11 pick the
		// fourth, so the fourth is chosen least often.
		if (roll <= 3)
		{
			PM.GetMuzzleFlash(gmuzspot1.transform);
			firespot = gmuzspot1;
		}
		if (roll > 3 && roll <= 6)
		{
			PM.GetMuzzleFlash(gmuzspot2.transform);
			firespot = gmuzspot2;
		}
		if (roll > 6 && roll <= 9)
		{
			PM.GetMuzzleFlash(gmuzspot3.transform);
			firespot = gmuzspot3;
		}
		if (roll > 9)
		{
			PM.GetMuzzleFlash(gmuzspot4.transform);
			firespot = gmuzspot4;
		}
		return;
	}

	public virtual void Shoot()
	{
		if ((bool)myTarget)
		{
			if (ammo > 0)
			{
				// The round is spent before firing. With ammo at 1, this shot empties the
				// magazine, and the following call reloads instead of firing.
				ammo--;
				RandomFireSpot();
				var spread = baseUnit * baseAccuracy * randomAccuracy * damagedAccuracy * playerMoveAccuracy;
				var aimX = UnityEngine.Random.Range(myTarget.position.x - spread, myTarget.position.x + spread);
				var aimY = UnityEngine.Random.Range(myTarget.position.y - spread, myTarget.position.y + spread);
				var position = myTarget.position;
				var vector = new Vector3(aimX, aimY, position.z);
				if ((bool)firespot)
				{
					PM.GetBulletFlak(firespot.transform);
				}
				else
				{
					RandomFireSpot();
				}
			}
			else
			{
				Reload();
			}
		}
		return;
	}

	public virtual void FixedUpdate()
	{
		if (reloadtimer > 0)
		{
			reloadtimer -= Time.deltaTime;
		}
		if (reloadtimer <= 0 && reloading)
		{
			reloading = false;
			ammo = ammoMax;
		}
		if ((bool)myTarget && Vector3.Distance(transform.position, myTarget.transform.position) < attackRange && reloading == false)
		{
			Shoot();
		}
		return;
	}

	public virtual void Reload()
	{
		if (reloading == false)
		{
			reloading = true;
			// Adding rather than assigning keeps any overshoot below zero: a timer left at -0.01
			// becomes 19.99 seconds.
			reloadtimer += reloadTime;
		}
		return;
	}
}
