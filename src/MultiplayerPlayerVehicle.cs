/*
 * Handles a player's throttle and weapons, passing throttle state to the plane or heli mover and
 * spawning projectiles over the legacy network. SpeedUp and SpeedDown change Speed, set the
 * mover's flags and add time to SpeedoTimer. Update counts that timer down, lets Speed drift back
 * toward SpeedNormal, and once Speed is within 0.5 of it clears the flags and broadcasts
 * SpeedNormal to S. The Combat methods choose SelectedWeapon, and FireWeapon compares it with the
 * prefab fields to pick the projectile, counting shots against each magazine size; bullets come in
 * timed bursts from the GunFire coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MultiplayerPlayerVehicle : MonoBehaviour
{
    public AudioSource mySound;
    public GameObject S;
    /// <summary>
    /// Raised by 3 on each throttle press and drained at 3 per second; Speed drifts back to
    /// SpeedNormal only while this is 0.
    /// </summary>
    public float SpeedoTimer;
    public float Speed;
    public float SpeedMax;
    public float SpeedMin;
    public float SpeedNormal;
    public GameObject SelectedWeapon;
    public GameObject Bullets;
    public GameObject Rocket;
    public GameObject Missile;
    public GameObject Torpedo;
    public GameObject Counter;
    public MultiplayerPlaneMove moveplane;
    public int bulletsfired;
    public int rocketsfired;
    public int counterfired;	
    public int missilesfired;
    public int torpedofired;
    public int bulletsmagazine;
    public int rocketsmagazine;
    public int countermagazine;
    public int missilesmagazine;
    public int torpedomagazine;
    public WeaponControl ws;
    public GameObject BulletSpawnPoint;
    public GameObject RocketSpawnPoint;
    public GameObject RocketSpawnPoint2;
    public GameObject TorpedoSpawnPoint;
    public GameObject CounterSpawnPoint;
    public TargetingSystem TargetSystem;
	public GameObject ThisVehicle;
    /// <summary>
    /// Chooses which mover, helimove or moveplane, receives the SpeedUp and SpeedDown flags.
    /// </summary>
    public bool heli;
    public MultiplayerHeliMove helimove;	
	/// <summary>
	/// True while a burst is under way; FireWeapon starts GunFire only while this is false.
	/// </summary>
	public bool firingbullets;
	/// <summary>
	/// Grows with each FireWeapon call during a burst; GunFire checks it before each extra bullet
	/// and resets it afterwards.
	/// </summary>
	public float bulletsfirecount;
	
	
	/// <summary>
	/// Update calls this when a call on S throws, so that S is found again by its tag.
	/// </summary>
	public void ResetControls()
	{
		S = GameObject.FindWithTag("Speedometer");
	}
	
	public void lgfoldup() {}
	
	public void Start() 
	{	
		// Uses the TargetingSystem on the MainCamera object if there is one, otherwise control.T
		// from the ControlHolder there; Update and FireWeapon read TargetSystem, so one of the two
		// must be present.
		TargetSystem = (TargetingSystem)GameObject.FindWithTag("MainCamera").GetComponent("TargetingSystem");
		
		if(TargetSystem == null)
		{
			
			ControlHolder control = (ControlHolder)GameObject.FindWithTag("MainCamera").GetComponent("ControlHolder");
			TargetSystem = control.T;
		}
		
		SpeedoTimer = 0;
		S = GameObject.FindWithTag("Speedometer");
	}

	public void Update() 
	{
		// The targeting HUD shows only while missiles are selected.
		if(SelectedWeapon == Missile)
			TargetSystem.ShowHUD = true;
		else
			TargetSystem.ShowHUD = false;
		
		// Counts down at 3 per second; the else turns a negative value into exactly 0 one frame
		// later, which the == 0 checks below need.
		if(SpeedoTimer > 0)
			SpeedoTimer -= 3 * Time.deltaTime;
		else
			SpeedoTimer = 0;
		
		// With the timer empty, Speed drifts toward SpeedNormal at 1 unit per second from either
		// side, after being clamped to the range SpeedMin to SpeedMax.
		if(SpeedoTimer == 0 && Speed >= SpeedNormal)
			Speed -= 1 * Time.deltaTime;

		if(Speed > SpeedMax)
			Speed = SpeedMax;
		
		if(Speed < SpeedMin)
			Speed = SpeedMin;

		if(SpeedoTimer == 0 && Speed >= SpeedMin && Speed < SpeedNormal)
			Speed += 1 * Time.deltaTime;
		
		// Within 0.5 of SpeedNormal this runs every frame, rebroadcasting and clearing the mover
		// flags. If the call on S throws, for instance because S has been destroyed, S is looked
		// up again by tag and the broadcast is retried once.
		if(SpeedoTimer == 0 && Speed >= SpeedNormal - 0.5f && Speed <= SpeedNormal + 0.5f)
		{
			
			try
			{
				S.gameObject.BroadcastMessage("SpeedNormal", SendMessageOptions.DontRequireReceiver);
			}
			catch(Exception)
			{
				ResetControls();
				S.gameObject.BroadcastMessage("SpeedNormal", SendMessageOptions.DontRequireReceiver);
			}
			
			if(heli == false)
			{
				moveplane.SpeedUp = false;
				moveplane.SpeedDown = false;
			}
			
			if(heli == true)
			{
				helimove.SpeedUp = false;
				helimove.SpeedDown = false;
			}
		}
	}

	/// <summary>
	/// Each press adds SpeedMax / 10 and adds 3 to the timer while the timer is at most 10. With
	/// SpeedMax 10, four quick presses raise Speed by 4 and the timer to 12, and a fifth press
	/// jumps Speed straight to SpeedMax.
	/// </summary>
	public void SpeedUp()
	{
		S.gameObject.BroadcastMessage("SpeedUp");
		
		if(heli == false)
			moveplane.SpeedUp = true;
		
		if(heli == true)
			helimove.SpeedUp = true;		
		
		if(SpeedoTimer <= 10)
		{
			SpeedoTimer += 3;
			Speed += SpeedMax/10;
		}
		else
			Speed = SpeedMax;
	}
	
	/// <summary>
	/// Works like SpeedUp, but each press removes SpeedMin / 4 and a fifth quick press sets Speed
	/// to SpeedMin.
	/// </summary>
	public void SpeedDown()
	{
		S.gameObject.BroadcastMessage("SpeedDown");
		
		if(heli == false)
			moveplane.SpeedDown = true;
		
		if(heli == true)
			helimove.SpeedDown = true;
		
		if(SpeedoTimer <= 10)
		{
			SpeedoTimer += 3;
			Speed -= SpeedMin/4;
		}
		else
			Speed = SpeedMin;
	}
	
	/// <summary>
	/// FireWeapon tests SelectedWeapon by comparing it with these prefab fields, so each field must
	/// hold a different object.
	/// </summary>
	public void CombatBullets()
	{
		SelectedWeapon = Bullets;
	}

	public void CombatRocket()
	{
		SelectedWeapon = Rocket;
	}

	public void CombatMissile()
	{
		SelectedWeapon = Missile;
	}

	public void CombatCounter()
	{
		SelectedWeapon = Counter;
	}
		
	public void CombatTorpedo()
	{
		SelectedWeapon = Torpedo;
	}
	
	/// <summary>
	/// Spawns the first bullet at once and waits 0.15 s after each bullet. Bullets two, three and
	/// four fire only if bulletsfirecount is at most 1, 2 and 3 when checked, and a fifth only at 4
	/// or more. FireWeapon's first call leaves the count at 0.45, that is 0.2 plus 0.25 added right
	/// after the coroutine starts, so with no further calls bullets one to four fire and the fifth
	/// is skipped.
	/// </summary>
	public IEnumerator GunFire()
	{	
		firingbullets = true;
		
		if(firingbullets == true && SelectedWeapon == Bullets)
		{
			GameObject bullet1 = (GameObject)Network.Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation, 1);
            // Each projectile is told which object fired it: the parent of this object.
            bullet1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			yield return new WaitForSeconds (0.15f);		

			if(bulletsfirecount <= 1)
			{
				GameObject bullet2 = (GameObject)Network.Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation, 1);
           		bullet2.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
				yield return new WaitForSeconds (0.15f);		
			}

			if(bulletsfirecount <= 2)
			{
				GameObject bullet3 = (GameObject)Network.Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation, 1);
           		bullet3.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
				yield return new WaitForSeconds (0.15f);					
			}

			if(bulletsfirecount <= 3)
			{
				GameObject bullet4 = (GameObject)Network.Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation, 1);
           		bullet4.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
				yield return new WaitForSeconds (0.15f);					
			}

			if(bulletsfirecount >= 4)
			{
				GameObject bullet5 = (GameObject)Network.Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation, 1);
           		bullet5.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
				yield return new WaitForSeconds (0.15f);					
			}	
			
		}
		
		// The burst is over, so the next one counts its shots from 0 again.
		if(bulletsfirecount > 0)
			bulletsfirecount = 0;
		else
			firingbullets = false;
		
		firingbullets = false;
			
	}

	
	public void FireWeapon() 
	{         
		
		// bulletsfired counts FireWeapon calls, not spawned bullets; reaching bulletsmagazine
		// resets it and calls ws.Reload(4).
		if(SelectedWeapon == Bullets && ws.Reloading == false) 
		{
			if(firingbullets == false)
			{
				firingbullets = true;
				bulletsfirecount += 0.2f;
				StartCoroutine("GunFire");
			}
			
			if(firingbullets == true)
				if(bulletsfirecount > 0)
					bulletsfirecount += 0.25f;
			
			bulletsfired += 1;
			
			if(bulletsfired == bulletsmagazine) 
			{
				bulletsfired = 0;
				ws.Reload(4);
			}
		}

		if(SelectedWeapon == Rocket && ws.Reloading == false) 
		{	
			// Random.Range with floats includes both ends, so a roll from 5 to 10 picks
			// RocketSpawnPoint and anything below 5 picks RocketSpawnPoint2, about half of the
			// time each.
			float roll = UnityEngine.Random.Range(0f, 10f);		
			GameObject rocket1 = null;
			
			if(roll >= 5) 
			{
				rocket1 = (GameObject)Network.Instantiate(SelectedWeapon, RocketSpawnPoint.transform.position, RocketSpawnPoint.transform.rotation, 1);
            	rocket1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			}
			else
			{
				rocket1 = (GameObject)Network.Instantiate(SelectedWeapon, RocketSpawnPoint2.transform.position, RocketSpawnPoint2.transform.rotation, 1);
            	rocket1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			}
			
			rocketsfired += 1;
			// Every rocket calls ws.Reload(1), and the last rocket of a magazine also calls
			// ws.Reload(5) in the same call.
			ws.Reload(1);
			
			if(rocketsfired == rocketsmagazine) 
			{
				rocketsfired = 0;
				ws.Reload(5);	
			}
		}
		
		// Missiles fire only with a target lock.
		if(SelectedWeapon == Missile && ws.Reloading == false && TargetSystem.TARGETLOCKED == true) 
		{
			float roll = UnityEngine.Random.Range(0f, 10f);		
			GameObject missile1 = null;
			
			if(roll >= 5) 
			{
				missile1 = (GameObject)Network.Instantiate(SelectedWeapon, RocketSpawnPoint.transform.position, RocketSpawnPoint.transform.rotation, 1);
            	missile1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			}
			else
			{
				missile1 = (GameObject)Network.Instantiate(SelectedWeapon, RocketSpawnPoint2.transform.position, RocketSpawnPoint2.transform.rotation, 1);
            	missile1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			}

			missilesfired += 1;
			ws.Reload(1);
			
			// The target is sent after spawning, so the new missile receives it through a
			// SetTarget message in the same frame.
			missile1.BroadcastMessage("SetTarget", TargetSystem.target.transform);
			
			if(missilesfired == missilesmagazine) 
			{
				missilesfired = 0;
				ws.Reload(6);	
			}
		}
		
		if(SelectedWeapon == Torpedo && ws.Reloading == false) 
		{			
           	// Torpedoes leave from the torpedo spawn point and reload only when the magazine is
           	// spent.
           	GameObject torpedo1 = (GameObject)Network.Instantiate(SelectedWeapon, TorpedoSpawnPoint.transform.position, TorpedoSpawnPoint.transform.rotation, 1);
            torpedo1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			
			torpedofired += 1;

			if(torpedofired == torpedomagazine) 
			{
				torpedofired = 0;
				ws.Reload(6);			
			}	
		}

		// Counter shots follow the rocket pattern: Reload(1) on every shot and Reload(5) when the
		// magazine is used up.
		if(SelectedWeapon == Counter && ws.Reloading == false) 
		{			
           	GameObject counter1 = (GameObject)Network.Instantiate(SelectedWeapon, CounterSpawnPoint.transform.position, CounterSpawnPoint.transform.rotation, 1);
            counter1.BroadcastMessage("CreatedBy", transform.parent.transform.gameObject);
			
			counterfired += 1;
			ws.Reload(1);
			
			if(counterfired == countermagazine) 
			{
				counterfired = 0;
				ws.Reload(5);			
			}	
		}		
	}
}
