/*
 * Controls the player helicopter's speed and weapons. Update eases Speed back toward SpeedNormal
 * once the SpeedoTimer hold set by SpeedUp or SpeedDown runs out, clamps it to SpeedMin..SpeedMax,
 * and messages the object tagged Speedometer when speed is near normal. The Combat methods pick
 * SelectedWeapon, and FireWeapon spawns it at the matching spawn point while WeaponControl is not
 * reloading, counting shots toward a magazine that triggers a longer Reload.
 */
using UnityEngine;

public class PlayerHeli : MonoBehaviour {
	public GameObject S;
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
	
	public GameObject landinggear;
	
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
	
	
	public void lgfoldup() {
		landinggear.active = false;
	}
	
	
	void Start () {
		ThisVehicle = GameObject.FindWithTag("PlayerHeli");

		SpeedoTimer = 0;
		
		S = GameObject.FindWithTag("Speedometer");
		
		ws = (WeaponControl)GameObject.FindWithTag("Player").GetComponent("WeaponControl");
		
		TargetSystem = (TargetingSystem)GameObject.FindWithTag("MainCamera").GetComponent("TargetingSystem");
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The targeting HUD is shown only while missiles are selected.
		if(SelectedWeapon == Missile)
			TargetSystem.ShowHUD = true;
		else
			TargetSystem.ShowHUD = false;
		
		// The timer drains 3 units per second and may dip below 0 for one frame before being set
		// to 0, so the drift steps below wait for that frame.
		if(SpeedoTimer > 0)
			SpeedoTimer -= 3*Time.deltaTime;
		else
			SpeedoTimer = 0;
		
		if(SpeedoTimer == 0 && Speed >= SpeedNormal)
			Speed -= 1*Time.deltaTime;
		
		if(Speed > SpeedMax)
			Speed = SpeedMax;
		
		if(Speed < SpeedMin)
			Speed = SpeedMin;
		
		// Drift is 1 unit per second upward below SpeedNormal, matching the downward drift above
		// it.
		if(SpeedoTimer == 0 && Speed < SpeedNormal && Speed >= SpeedMin)
			Speed+= 1*Time.deltaTime;
		
		if(SpeedoTimer == 0 && Speed >= SpeedNormal-0.5 && Speed <= SpeedNormal+0.5) {
			S.gameObject.BroadcastMessage("SpeedNormal");
		}
			
	}
	
	public void SpeedUp() {
		S.gameObject.BroadcastMessage("SpeedUp");
		// Each press adds 3 to the timer, so three quick presses reach 9 and a fourth reaches 12;
		// past 10 the next press jumps straight to SpeedMax. With SpeedMax 50, each earlier press
		// adds 5.
		if(SpeedoTimer <= 10) {
			SpeedoTimer += 3;
			Speed += SpeedMax/10;
		}
		else
			Speed = SpeedMax;
	}
	
	public void SpeedDown() {
		S.gameObject.BroadcastMessage("SpeedDown");
		if(SpeedoTimer <= 10) {
			SpeedoTimer += 3;
			// With SpeedMin 20, a press lowers Speed by 5; the next Update raises it back to
			// SpeedMin if it drops below.
			Speed -= SpeedMin/4;
		}
		else
			Speed = SpeedMin;
	}
	
	
	public void CombatBullets() {
		SelectedWeapon = Bullets;
	}
	
	public void CombatRocket() {
		SelectedWeapon = Rocket;
	}
	
	public void CombatMissile() {
		SelectedWeapon = Missile;
	}
	
	public void CombatCounter() {
		SelectedWeapon = Counter;
	}
	
	public void CombatTorpedo() {
		SelectedWeapon = Torpedo;
	}
	
	public void FireWeapon() {
		
		if(SelectedWeapon == Bullets) {
			if(!ws.Reloading) {
				Instantiate(SelectedWeapon, BulletSpawnPoint.transform.position, BulletSpawnPoint.transform.rotation);
				bulletsfired++;
				
				// Bullets fire with no pause between shots; only a full magazine calls
				// ws.Reload(4) and resets the count.
				if(bulletsfired == bulletsmagazine) {
					bulletsfired = 0;
					ws.Reload(4);
				}
			}
		}
		
		if(SelectedWeapon == Rocket) {
			if(!ws.Reloading) {
				// Random.Range with ints returns 0 to 9, so each spawn point is used about half
				// the time.
				if(Random.Range(0,10) < 5)
					Instantiate(SelectedWeapon, RocketSpawnPoint.transform.position, RocketSpawnPoint.transform.rotation);
				else
					Instantiate(SelectedWeapon, RocketSpawnPoint2.transform.position, RocketSpawnPoint2.transform.rotation);

				rocketsfired++;
				ws.Reload(1);
				
				if(rocketsfired == rocketsmagazine) {
					rocketsfired = 0;
					ws.Reload(5);
				}
			}
		}
		
		if(SelectedWeapon == Missile) {
			if(!ws.Reloading) {
				// Missiles fire only with a lock, and the new missile gets the locked target
				// through its SetTarget message.
				if(TargetSystem.TARGETLOCKED == true) {
					
					GameObject missile;
					
					if(Random.Range(0,10) < 5)
						 missile = (GameObject)Instantiate(SelectedWeapon, RocketSpawnPoint.transform.position, RocketSpawnPoint.transform.rotation);
					else
						 missile = (GameObject)Instantiate(SelectedWeapon, RocketSpawnPoint2.transform.position, RocketSpawnPoint2.transform.rotation);

					missilesfired++;
					ws.Reload(1);
					
					missile.BroadcastMessage("SetTarget", TargetSystem.target.transform);
					
					if(missilesfired == missilesmagazine) {
						missilesfired = 0;
						ws.Reload(6);
					}
				}
			}
		}
		
		if(SelectedWeapon == Torpedo) {
			if(!ws.Reloading) {
				Instantiate(SelectedWeapon, TorpedoSpawnPoint.transform.position, TorpedoSpawnPoint.transform.rotation);
				torpedofired++;
				
				if(torpedofired == torpedomagazine) {
					torpedofired = 0;
					ws.Reload(6);
				}
			}
		}
		
		if(SelectedWeapon == Counter) {
			if(!ws.Reloading) {
				Instantiate(SelectedWeapon, CounterSpawnPoint.transform.position, CounterSpawnPoint.transform.rotation);
				counterfired++;
				ws.Reload(1);
				
				if(counterfired == countermagazine) {
					counterfired = 0;
					ws.Reload(5);
				}
			}
		}
		
	}
	
}
