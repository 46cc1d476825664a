/*
 * Spawns dropped and fired weapons at spawn transforms, and fires a raycast machine gun that
 * overheats. Each drop or fire method compares the time since the shared lastShot with its own
 * wait time, and it refuses to fire when its ammo is zero or less. On success it spawns the
 * prefab, stamps lastShot and spends one round. Each machine-gun shot adds heat, and Update cools
 * the gun and switches overheat on and off.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSystem : MonoBehaviour 
{
	public  int  ammoIRFlare;
	public  GameObject  IRFlare;
	/// <summary>
	/// All drop and rocket methods share this value, so any successful shot restarts every weapon's
	/// cooldown, not just its own.
	/// </summary>
	public  float  lastShot;
	public  Transform  dropSpot;
	public  float  IRFlareWaitTime;
	public  float  BombDropWaitTime;
	public  int  ammoBomb;
	public  GameObject  Bomb;
	public  int  ammoTorpedo;
	public  float  TorpedoDropWaitTime;
	public  GameObject  Torpedo;
	public  Transform  rocketbay;
	public  Transform  rocketbay1;
	public  Transform  rocketbay2;
	public  int  ammoRocket;
	public  float  RocketWaitTime;
	public  GameObject  Rocket;
	public  float  HMWaitTime;
	public  int  ammoHM;
	public  GameObject  HomingMissile;
	public  bool  overheat;
	public  float  MGheat;
	public  float  spreadFactor;
	public  GameObject  GunTracer;
	public  Transform  MGbulletSpawner;
	public  GameObject  metalHit;
	public  GameObject  waterSplash;
	public  GameObject  dirtHit;

	public virtual void DropIRFlare () 
	{	
		// With lastShot at 10.0 and IRFlareWaitTime at 0.5, a call at 10.4 returns because 0.4 <=
		// 0.5, while a call at 10.6 drops a flare.
		if ((Time.time - lastShot <= IRFlareWaitTime) || (ammoIRFlare <= 0)) 
		{ // limit the shot to a certain time, dont allow if not enough ammo
			return; 
		}
		
		Instantiate (IRFlare, dropSpot.transform.position, dropSpot.transform.rotation);
		lastShot = Time.time;
		ammoIRFlare--;	
	}
	public virtual void DropBomb ()
	{
		if ((Time.time - lastShot <= BombDropWaitTime) || (ammoBomb <= 0)) 
		{ // limit the shot to a certain time, dont allow if not enough ammo
			return; 
		}
		
		
		Instantiate (Bomb, dropSpot.transform.position, dropSpot.transform.rotation);
		lastShot = Time.time;
		ammoBomb--;
	}
	public virtual void DropTorpedo ()
	{
		if ((Time.time - lastShot <= TorpedoDropWaitTime) || (ammoTorpedo <= 0)) 
		{ // limit the shot to a certain time, dont allow if not enough ammo
			return; 
		}
		
		Instantiate (Torpedo, dropSpot.transform.position, dropSpot.transform.rotation);
		lastShot = Time.time;
		ammoTorpedo--;
	}
	public virtual void FireRocket ()
	{
		if ((Time.time - lastShot <= RocketWaitTime) || (ammoRocket <= 0)) 
		{ // limit the shot to a certain time, dont allow if not enough ammo
			return; 
		}
		
		
		// Integer Random.Range excludes its upper bound, so it yields 1 to 9: values 5 to 9 pick
		// rocketbay1 (5 of 9) and 1 to 4 pick rocketbay2.
		if (Random.Range(1,10) >= 5) rocketbay = rocketbay1;
		else rocketbay = rocketbay2;
		
		Instantiate (Rocket, rocketbay.transform.position, rocketbay.transform.rotation);
		lastShot = Time.time;
		ammoRocket--;
	}
	public virtual void FireHomingMissile (Transform targ)
	{
		if ((Time.time - lastShot <= HMWaitTime) || (ammoHM <= 0)) 
		{ // limit the shot to a certain time, dont allow if not enough ammo
			return; 
		}
		
		if (Random.Range(1,10) >= 5) rocketbay = rocketbay1;
		else rocketbay = rocketbay2;
		
		GameObject homingmissile = (GameObject) Instantiate (HomingMissile, rocketbay.transform.position, rocketbay.transform.rotation);
		// The clone's HomingMissile component is fetched by name, then marked as the player's and
		// given the target.
		HomingMissile h = (HomingMissile) homingmissile.transform.gameObject.GetComponent("HomingMissile");
		h.PlayerMissile = true;
		h.SetTarget(targ);
		lastShot = Time.time;
		ammoHM--;
	}
	public virtual void ShootMachineGun()
	{
		if (!overheat)
		{
			// The tighter spread applies only while heat is exactly zero, that is, on the first
			// shot after a full cooldown.
			if (MGheat == 0) {
				spreadFactor = 0.02f;
			} else {
				spreadFactor = 0.0215f;
			}
		
			// Only 8 and 9 pass, so about 2 of every 9 shots spawn a tracer, and collisions
			// between the tracer and this object are ignored.
			if (Random.Range(1,10) >= 8)
			{
				GameObject tracer = (GameObject) Instantiate (GunTracer, MGbulletSpawner.transform.position, MGbulletSpawner.transform.rotation);
				Physics.IgnoreCollision(tracer.collider, this.collider);
			}
		
			Vector3 shotDir = transform.forward;
			// Each axis of the forward vector shifts by up to ±spreadFactor, and the direction is
			// not renormalised.
			shotDir.x += Random.Range(-spreadFactor,spreadFactor);
			shotDir.y += Random.Range(-spreadFactor,spreadFactor);
			shotDir.z += Random.Range(-spreadFactor,spreadFactor);
		
		
		
			RaycastHit hit;
			float dist = Mathf.Infinity ;
			// The ray has unlimited length. The tag of the hit object picks the effect prefab and
			// its lifetime before Destroy, and a Player hit spawns nothing.
			if (Physics.Raycast (transform.position, shotDir, out hit, dist))
			{ 
				if (hit.transform.tag == "Player")
				{
				}
				if (hit.transform.tag == "Enemy")
				{
					GameObject hitEffect = (GameObject) Instantiate (metalHit, hit.point, hit.transform.rotation);
					Destroy(hitEffect, 1.8f);
				}
				if (hit.transform.tag == "Ocean")
				{
					GameObject hitEffect = (GameObject) Instantiate (waterSplash, hit.point, hit.transform.rotation);
					Destroy(hitEffect, 1);
				}
				if (hit.transform.tag == "Ground")
				{
					GameObject hitEffect = (GameObject) Instantiate (dirtHit, hit.point, hit.transform.rotation);
					Destroy(hitEffect, 0.8f);
				}
				if (hit.transform.tag == "EnemyBoat")
				{
					GameObject hitEffect = (GameObject) Instantiate (metalHit, hit.point, hit.transform.rotation);
					Destroy(hitEffect, 0.7f);
				}
			}
			MGheat += 1;
		}
	}

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	//if too many rounds fired, gun goes into cooldown
	public virtual void Update () 
	{
		// Heat rises by 1 per shot. While overheated it falls 0.2 per frame (0.15 here plus 0.05
		// below), so from 33 it takes about 160 frames to reach (0, 1].
		if(MGheat >= 33f)
		{
			overheat = true;
		}
		
		if(overheat == true)
		{
			MGheat -= 0.15f;
		}
		
		// This fires only while overheated, once heat falls into (0, 1].
		if(MGheat > 0 && MGheat <= 1 && overheat == true)
		{
			overheat = false;
			MGheat = 0;
		}
		
		if(MGheat <= 0)
		{
			if(overheat == true)
			{
				overheat = false;
			}
			MGheat = 0;
		}
		else
		{
			// While not overheated, heat decays by 0.05 per frame, and at 0 or below it is clamped
			// to zero.
			MGheat -= 0.05f;
		}
	}
}
